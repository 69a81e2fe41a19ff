/*
 * Gives short codes to three display and output formatting properties.
 */
namespace EASYBUSModule
{
    public enum e_GIA20EB_Properties : short
    {
        DisplayDigitCount   = 0x0004,

        OutputDigitCount    = 0x0003,

        OutputDecimalPointPosition = 0x0001
    }
}
