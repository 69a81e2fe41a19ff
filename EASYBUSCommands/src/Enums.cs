namespace EASYBUSCommands
{
    /// <summary>
    /// Program languages. 0..4 are the five real languages (callers loop over (Sprache)0..4);
    /// their names are the language elements of the label files (Sprache.ToString()).
    /// The other members are markers and have values of their own, so ToString() of a real
    /// language is never one of them.
    /// </summary>
    public enum Sprache
    {
        Uninit = -2,
        SP_NoValue = -1,
        Deutsch = 0,
        English = 1,
        Français = 2,
        Spanish = 3,
        Czech = 4,
        SystemDefault = 5,
        _Vorgabe = 6,
        // short form of Deutsch (texts are given in German)
        DE = 7,
    }

    /// <summary>
    /// Program errors and the named bus status codes. OK, RESULT_OK and NoError are the same
    /// success value. The names are the label keys of the texts (see EasyBusFehlerMeldungen).
    /// </summary>
    public enum Programmfehler : short
    {
        NoError = 0,
        OK = 0,
        RESULT_OK = 0,

        #region bus status codes (driver and devices)
        COM_NichtGeoeffnet = -1,
        COM_BereitsGeoeffnet = -2,
        COM_NichtVorhanden = -5,
        BaudrateUngueltig = -6,
        RahmenOderAdressfehler = -14,
        // no answer: no device at this address
        Datenuebertragungsfehler = -23,
        MasterUndTestmasterGefunden = -25,
        BusBelegt = -26,
        KeinEBW64E = -29,
        FunktionNichtUnterstuetzt = -38,
        WertAusserhalbDesBereichs = -44,
        Prioritaetsfehler = -47,
        #endregion

        #region program errors
        VerzoegerungszeitNegativ = -232,
        ConverterFehlt = -300,
        FILE_NOT_EXIST = -301,
        IO_DateiNichtGefunden = -302,
        GENERAL_EXCEPTION = -303,
        #endregion
    }

    /// <summary>Manufacturer, chooses the wording of program error texts.</summary>
    public enum Hersteller
    {
        HE_NoValue = -1,
    }

    /// <summary>Converter types; the values are the converter codes of OpenCom.</summary>
    public enum Pegelwandler : short
    {
        EB2000 = 0,
        // needed for EB3000 node communication
        EASYBUSKonverterTP = 1,
        EBU300 = 3,
        EASYBUSKonverterPC = 6,
        EBW64E = 7,
    }

    /// <summary>Converter codes compared with the short ConverterType of a COM port.</summary>
    public static class EasyBusConverter
    {
        public const short Not_Supported = -1;
        public const short EB2000 = 0;
        public const short EB3000 = 1;
        public const short RS232 = 6;
        public const short EBW64E = 7;
    }

    public enum EasyBusBaseBand : short
    {
        BB4800 = 4800,
    }

    /// <summary>ID header (bits masked with 0x0FF00000) of modules that need the version check.</summary>
    public enum EasyBusIDHead
    {
        EasyBusModuleDefeinition = 0x01000000,
    }

    public enum Strukturdefinitionen : short
    {
        // address of the master / PC side
        AddressPC = 254,
    }

    /// <summary>Logger state as read with EASYLOG_STATE_READ (0 or 7 = not recording).</summary>
    public enum LoggerState : short
    {
        loggerStatus_Error = -2,
        loggerStatus_NoLogger = -1,
        Idle = 0,
        loggerStatus_Running = 1,
        loggerStatus_Stopped = 7,
    }

    public enum LoggerStartCase : short
    {
        // erase the stored records and start anew
        loggerStart_Alles = 0,
        loggerStart_Weiter = 1,
    }

    /// <summary>Device specific parameter codes (selector in the Float argument).</summary>
    public static class GerätespezifischeCodes
    {
        /// <summary>
        /// EB3000 node, command 208: base selectors for channel / port / output 1, the index is
        /// added. A write selector is the read selector + 0x10000.
        /// </summary>
        public static class EB3000
        {
            public const int ADR_LeseAdresseKanal1 = 0x1000;
            public const int ADR_SetzeAdresseKanal1 = 0x11000;
            public const int ADR_LeseKanalEinheitenLED1 = 0x1100;
            public const int ADR_KanalEinheitenLED1 = 0x11100;
            public const int ADR_LeseKanalHilfsDisplayAndLED1 = 0x1200;
            public const int ADR_SetzeKanalHilfsDisplayAndLED1 = 0x11200;
            public const int ADR_LeseKanalTimeOut1 = 0x1300;
            public const int ADR_SetzeKanalTimeOut1 = 0x11300;
            public const int ADR_LeseKanalAnzeigeDauer1 = 0x1400;
            public const int ADR_SetzeKanalAnzeigeDauer1 = 0x11400;
            public const int ADR_LeseSerienNummerLowKanal1 = 0x1500;
            public const int ADR_SetzeSerienNummerLowKanal1 = 0x11500;
            public const int ADR_LeseSerienNummerHighKanal1 = 0x1600;
            public const int ADR_SetzeSerienNummerHighKanal1 = 0x11600;
            public const int ADR_ReadRepeaterKanal1 = 0x2000;
            public const int ADR_RepeaterKanal1 = 0x12000;
            public const int ADR_LeseSchaltausgangKanal1 = 0x3000;
            public const int ADR_SetzeSchaltausgangKanal1 = 0x13000;
            // virtual channel v = 0..1: its function (0 = none) at + v, its parameter p = 0..7 at + 8 v + p
            public const int ADR_LeseFunktionVirtuellerKanal1 = 0x1700;
            public const int ADR_SetzeFunktionVirtuellerKanal1 = 0x11700;
            public const int ADR_LeseParameterVirtuellerKanal1 = 0x1800;
            public const int ADR_SetzeParameterVirtuellerKanal1 = 0x11800;
        }
    }

    public static class Fehlermeldungen
    {
        public static class FelhlerCodes
        {
            /// <summary>Transmit results >= OK are success.</summary>
            public enum Bereich : short
            {
                OK = 0,
            }
        }
    }
}
