namespace EASYBUSModule
{
    public enum e_OutputType : short
    {
        /// <summary>
        /// Values are grouped by kind: switching outputs from 1, relays from 10, analog outputs
        /// from 100.
        /// </summary>
        NPN             = 1,    // if switching output
        PNP             = 2,    // if switching output
        PushPull        = 3,    Switch_NPN = 4, Switch_NPN_PNP_PushPull = 5,    // if switching output
        Relais          = 10,
        SolidStateRelais= 11,
        Analog_0_20mA   = 100,  // if analog output
        Analog_4_20mA   = 101,   // if analog output
        Analog_0_10V    = 110    // if analog output
    }
}
