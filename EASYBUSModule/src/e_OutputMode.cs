/*
 * Encodes switching drive types and analog current or voltage ranges as codes 0 to 5.
 */
namespace EASYBUSModule
{
    public enum e_OutputMode : short
    {
        NPN         = 0,
        PNP         = 1,
        PushPull    = 2,
        mA_4_to_20  = 3,
        mA_0_to_20  = 4,
        V_0_to_10   = 5
    }
}
