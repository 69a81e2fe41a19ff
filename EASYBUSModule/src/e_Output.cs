namespace EASYBUSModule
{
    public enum e_Output : short
    {
        /// <summary>
        /// This enum lists output kinds and shares no values with e_GIA20EB_Output.
        /// </summary>
        SwitchingOutput         = 0,    // verfügbare Ausgänge übernehmen
        AlarmOutput             = 1,    // verfügbare Ausgänge übernehmen
        AnalogueOutput          = 2,    // Analogausgang
        SteadyOutput            = 3     // Steady Signal Output
    }
}
