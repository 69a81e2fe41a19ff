namespace EASYBUSModule
{
    public enum e_GIA20EB_Output : short
    {
        /// <summary>
        /// Declaration order differs from value order: 3-point is 2 and 2-point with alarm is 3.
        /// Match by value, never by position.
        /// </summary>
        SwitchingOutput_None                        = 0,  // None
        SwitchingOutput_2_Point                     = 1,  // 2-Point
        SwitchingOutput_2_Point_With_Alarm          = 3,  // 2-Point With Alarm
        SwitchingOutput_3_Point                     = 2,  // 3-Point
        	                   
        AlarmOutput_Common                          = 4,  // Alarm Output - common
        AlarmOutput_Seperated                       = 5,  // Alarm Output - seperated
    }
}
