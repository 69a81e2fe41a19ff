namespace EASYBUSModule
{
    /// <summary>
    /// Codes are short, and codes from 0x0080 up are not register offsets. Each commented offset is
    /// twice the code, e.g. Offset 0x000D gives 0x1A. Keep that rule when adding entries.
    /// </summary>
    public enum e_GIA20EB_GerätespezifischeFunktionen : short 
    { 
//        INPUT.SENSOR                        = 1      = (Bit0)              1
//        INPUT.DISPLAY UNIT                  = 2      = (Bit1)              2
//        OUTPUT                              = 11     = (Bit0+1+3)          11
//        OUTPUT.LIMIT                        = 8      = (Bit3)              8
       
        OffsetSchreiben                     = 0x100,	//Spezialfunktion

        /// <summary>
        /// Input and Sensor share offset 0x02, so writing one touches the same slot as the other.
        /// </summary>
        Input                               = (short)0x0000,    // Offset 0x02
        Sensor                              = (short)0x0001,    // Offset 0x02
        DisplayUnit                         = (short)0x0002,    // Offset 0x04
        InLow                               = (short)0x0003,    // Offset 0x06
        InHigh                              = (short)0x0004,    // Offset 0x08
        DecimalPointPosition                = (short)0x0005,    // Offset 0x0A
        DisplayLow                          = (short)0x0006,    // Offset 0x0C
        DisplayHigh                         = (short)0x0007,    // Offset 0x0E
        Limit                               = (short)0x0008,    // Offset 0x10
        Filter                              = (short)0x0009,    // Offset 0x12
        Prescaler                           = (short)0x000A,    // Offset 0x14
        Output                              = (short)0x000B,    // Offset 0x16
        /// <summary>
        /// Code 0x000C is skipped, so offset 0x18 has no entry here.
        /// </summary>
        Offset                              = (short)0x000D,    // Offset 0x1A
        Scale                               = (short)0x000E,    // Offset 0x1C
        Out1On                              = (short)0x000F,    // Offset 0x1E
        Out1Off                             = (short)0x0010,    // Offset 0x20
        Out1Delay                           = (short)0x0011,    // Offset 0x22
        Out1Mode                            = (short)0x0012,    // Offset 0x24
        Out1PreferredOutputPosition         = (short)0x0013,    // Offset 0x26
        Out2On                              = (short)0x0014,    // Offset 0x28
        Out2Off                             = (short)0x0015,    // Offset 0x2A
        Out2Delay                           = (short)0x0016,    // Offset 0x2C
        Out2Mode                            = (short)0x0017,    // Offset 0x2E
        Out2PreferredOutputPosition         = (short)0x0018,    // Offset 0x30
        /// <summary>
        /// Storing user data has its own code, apart from the parameter codes above.
        /// </summary>
        UserDatenSpeichern                  = 0x007A,

        /// <summary>
        /// Table entries are addressed by code from start to end, with input and output codes
        /// interleaved. The input codes run from 0x0082 to 0x00BC and the output codes from 0x0083
        /// to 0x00BD.
        /// </summary>
        EingangsTabellenWertStart			= 0x0082,
        AusgangsTabellenWert				= 0x0083,
        EingangsTabellenWertEnde			= 0x00BC,
        AusgangsTabellenWertEnde			= 0x00BD,
        /// <summary>
        /// Activating and deleting a table are separate codes, placed after the last table entry
        /// code.
        /// </summary>
        TabelleAktivieren					= 0x00BE,
		TabelleLöschen						= 0x00F0
    }
}
