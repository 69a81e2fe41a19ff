/*
 * Lists the kinds of input as short codes, one for each measured quantity or counting direction.
 */
namespace EASYBUSModule
{
    public enum e_GIA20EB_Input : short
    {
        Voltage                 = 0,
        Current                 = 1,
        /// <summary>
        /// Declared out of numeric order; its code is 12.
        /// </summary>
        Resistor                = 12,
        TemperatureResistor     = 2,
        TemperatureThermocouple = 3,
        Frequency               = 4,
        RPM                     = 5,
        CounterUp               = 6,
        CounterDown             = 7,
        SerialInterface         = 8
    }
}
