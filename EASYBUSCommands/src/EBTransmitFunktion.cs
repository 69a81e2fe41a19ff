/*
 * Lists the numeric function codes that callers pass to Functions.Transmit and
 * Functions.TransmitString, grouped by the kind of device they address. Many members are aliases
 * that share one value. Casting a code back to the enum and calling ToString() gives whichever
 * name the runtime picks for that value, not necessarily the one used at the call site. Read and
 * write pairs mostly follow the +80 rule (22 -> 102, 33 -> 113), while the parameter commands keep
 * one code and vary the Float selector. EBCommandsValues holds three values that callers cast to
 * EBTransmitFunktion.
 */
namespace EASYBUSCommands
{
    /// <summary>
    /// Function codes sent with Functions.Transmit. Names that mean the same command share one
    /// code. A write code is the read code + 80 (23 -> 103) where nothing else is implied; the
    /// parameter commands (208, 212/213, 220, 256) carry their selector in the Float argument.
    /// </summary>
    public enum EBTransmitFunktion : short
    {
        #region identity, addressing, system
        /// <summary>
        /// Two names for code 1. A switch over this enum can hold value 1 in only one case label,
        /// so both names always land in the same branch.
        /// </summary>
        EB_GetID = 1,
        Konflikt_Serialnummer_auslesen = 1,
        EB_ResetModul = 10,
        EB_SYSINIT_MODULES = 11,
        EB_SYSINIT_NODES = 12,
        // "BaseFunc 13": the device selected by the ID in Integer takes the address argument
        EB_SetAddressFromID = 13,
        EB_Adresse_setzen = 13,
        EB_Adresse_Zuweisen = 13,
        EB_SearchForID = 14,
        EB_Abfrage_IDnumLB_Zustand = 15,
        EB_BUS_PRESENCE = 16,
        /// <summary>
        /// A standalone code: this enum has no write code for it at 70 + 80.
        /// </summary>
        EBSendTEST_MASTER_FIND = 70,
        // Float = version * 10
        EB_Version_US = 254,
        // node system parameter (Float = parameter number 256/257); also sent as (Int16)256
        WatchDogTime = 256,
        #endregion

        #region measuring module
        /// <summary>
        /// Measuring-module reads sit at 20..44 and their writes at read + 80, e.g. ALARM_MIN_READ
        /// 33 -&gt; ALARM_MIN_WRITE 113. Each READ/Get name pair below is one code.
        /// </summary>
        DISPLAY_VALUE_READ = 20,
        EB_GetDisplayValue = 20,
        EB_GetDynAlarmState = 21,
        DISPLAY_DECIMALPOINT_READ = 22,
        EB_GetDecimalPoint = 22,
        DISPLAY_DECIMALPOINT_WRITE = 102,
        EB_SetDecimalPoint = 102,
        DISPLAY_VALUE_UNIT_READ = 24,
        EB_ANZEIGEEINHEIT = 24,
        /// <summary>
        /// By the +80 rule this pairs with DISPLAY_VALUE_UNIT_READ (24). DISPLAY_UNIT_READ (30) has
        /// no write code here.
        /// </summary>
        DISPLAY_UNIT_WRITE = 104,
        DISPLAY_MEASURMENT_READ = 25,
        DISPLAY_MEASURMENT_WRITE = 105,
        DISPLAY_VALUE_MIN_READ = 26,
        DISPLAY_VALUE_MIN_WRITE = 106,
        DISPLAY_VALUE_MAX_READ = 27,
        DISPLAY_VALUE_MAX_WRITE = 107,
        DISPLAY_MIN_READ = 28,
        EB_GetMinValue = 28,
        DISPLAY_MAX_READ = 29,
        EB_GetMaxValue = 29,
        DISPLAY_UNIT_READ = 30,
        DISPLAY_KIND_READ = 31,
        DISPLAY_LENG_READ = 32,
        ALARM_MIN_READ = 33,
        ALARM_MIN_WRITE = 113,
        ALARM_MAX_READ = 34,
        ALARM_MAX_WRITE = 114,
        ALARM_DELAY_TIME_READ = 35,
        ALARM_DELAY_TIME_WRITE = 115,
        // Float = flag number (48, 60, 61, 62), Integer = 0/1
        EB_GetFlags = 36,
        LOGGER_FLAGS_READ = 36,
        EB_SetFlags = 116,
        LOGGER_FLAGS_WRITE = 116,
        EASYLOG_STATE_READ = 37,
        EASYLOG_STATE_WRITE = 117,
        EASYLOG_COUNT_READ = 38,
        EB_EAE = 118,
        /// <summary>
        /// Code 39 carries two names, and its +80 partner is SET_OFFSET (119). Code 40 and
        /// SET_FORMULA2 (120) behave the same way, so go by the value rather than the name.
        /// </summary>
        EB_GetPulpWaitTime = 39,
        SET_MEASURING_SPAN = 39,
        SET_OFFSET = 119,
        EB_GetPulpWidth = 40,
        SET_FORMULA1 = 40,
        SET_FORMULA2 = 120,
        EB_GetWorkOffset = 41,
        EB_SetWorkOffset = 121,
        EB_GetWorkScale = 42,
        EB_SetWorkScale = 122,
        EB_IsModuleContainerModule = 43,
        EB_GetIsModuleConnected = 44,
        // "Basefunc 208": channel count of a container module
        EB_LESE_ANZAHL_MODULE = 208,
        EB_Set_Supervised_Module_To_High_Address = 241,
        #endregion

        #region EBB-OUT relay module
        /// <summary>
        /// Relay module reads are 45..47 and writes are 126 and 127 (46 + 80, 47 + 80). Code 45 has
        /// no write code.
        /// </summary>
        GetRelayBits = 45,
        GetValue = 46,
        EBBOUT_SETTINGS_READ = 47,
        ToggleState = 126,
        EBBOUT_SETTINGS_WRITE = 127,
        #endregion

        #region master at address 254 (Float = selector 0, 1 or 4)
        /// <summary>
        /// Sent to address 254 (Strukturdefinitionen.AddressPC). Codes 50 and 51 are plain reads
        /// without a selector.
        /// </summary>
        EB_DipSwitch = 50,
        EB_GetModuleCountInTotal = 51,
        /// <summary>
        /// Four names share 212, so the enum value alone cannot tell them apart. Only the Float
        /// selector sent with it does.
        /// </summary>
        EB_ReadOutputControlAddress = 212,
        EB_ChangeOutputControlLineReadAddress = 212,
        GetAlarmInvertedOutput = 212,
        Read = 212,
        EB_Change_Output_Control_Line = 213,
        Set = 213,
        #endregion

        #region EB3000 node
        // Float = selector (GerätespezifischeCodes.EB3000)
        EB_208 = 208,
        au8_EB3000Parameter = 208,
        ProduktspezifischeFunktionen = 208,
        /// <summary>
        /// BackGroundProcesses.SwitchRepeater sends this code with selector 0x0100 in Float to
        /// switch a node's repeater.
        /// </summary>
        EB_160_A4_ControlLogicalInterface = 160,
        /// <summary>
        /// The output switching point, delay and function use get codes 60..63 and set codes
        /// 140..143, that is get + 80.
        /// </summary>
        au8_EB3000GetOutputTurnOnPoint = 60,
        EinSchaltPunkt_lesen = 60,
        au8_EB3000SetOutputTurnOnPoint = 140,
        EinSchaltPunkt_setzen = 140,
        au8_EB3000GetOutputTurnOffPoint = 61,
        AusSchaltPunkt_lesen = 61,
        au8_EB3000SetOutputTurnOffPoint = 141,
        AusSchaltPunkt_setzen = 141,
        au8_EB3000GetOutputDialTime = 62,
        Verzoegerung_lesen = 62,
        au8_EB3000SetOutputDialTime = 142,
        Verzoegerung_setzen = 142,
        au8_EB3000GetOutputFunction = 63,
        au8_EB3000SetOutputFunction = 143,
        #endregion

        #region GIA20EB
        // Float = parameter selector
        iArt_EB_Get_Device_and_HW_Information = 220,
        iArt_EB_Get_Receiver_Configuration = 221,
        #endregion
    }

    /// <summary>Function codes of Functions.TransmitString (device name).</summary>
    public enum EBTransmitStringFunktion : short
    {
        /// <summary>
        /// The name read (23) and write (103) follow the +80 rule. The EB_Abfrage_uhr_String /
        /// EB_Schreibe_uhr_String names share these values.
        /// </summary>
        EB_Abfrage_uhr_String = 23,
        iArt_EB_GetName = 23,
        EB_Schreibe_uhr_String = 103,
        iArt_EB_SetName = 103,
    }

    /// <summary>Command values cast to EBTransmitFunktion.</summary>
    public enum EBCommandsValues : short
    {
        /// <summary>
        /// Casting keeps the number, so 23 and 103 become values that EBTransmitFunktion itself has
        /// no name for, and their ToString() is just the digits. 44 matches
        /// EB_GetIsModuleConnected.
        /// </summary>
        GetModuleName = 23,
        SetModuleName = 103,
        GetIsModuleConnected = 44,
    }
}
