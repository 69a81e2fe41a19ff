/*
 * Holds two fixed integer codes, a general one and a table-specific one.
 */
namespace EASYBUSModule
{
    public enum e_FreigabeKennungen : int
    {
        FreigabeKennung = 253,
        TabellenFreigabeKennung = 39585
    }
    
}
