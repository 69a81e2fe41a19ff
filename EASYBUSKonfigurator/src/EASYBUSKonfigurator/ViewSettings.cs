/*
 * Detail levels for the view, stored as short; UserDefined is 10, not 3.
 */
namespace EasybusKonfigurator
{
    public enum ViewSettings : short
    {
        Minimal = 0,
        Recommended,
        Detailed,
        UserDefined = 10
    }
}
