/*
 * Turns program errors, bus status codes and message keys into localized message boxes. A caller
 * either stores an error with SetErrorCode and shows it later through ShowMessageBox() or
 * ErrorMessageBoxMessage, or passes an error, message or key directly. Every box goes through
 * Show, which looks up the caption; the texts come from GetLabel through Text or ErrorText, and
 * InsertArguments fills in the placeholders. When a label is missing, bus status codes fall back
 * to the bus error texts of EASYBUSCommands, and everything else falls back to the enum or key
 * name. GetDLLInfo separately probes the bus driver and maps load failures to error codes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EASYBUSCommands;
using XML_Helper;

namespace EASYBUSFunctions
{
    /// <summary>
    /// Error and message boxes of the program. The texts come from the label file
    /// (XMLPathAndFileName, a file or the folder of HauptMenü.XML) in the language
    /// LanguageNameInEnglish: the key is the name of the error/message, the caption key is
    /// "CAPTION" + name; %/String1/%, %/String2/% ... are replaced by the arguments.
    /// </summary>
    public static class ErrorReport
    {
        #region Enums
        /// <summary>
        /// Program errors. The negative bus status codes keep their number, so a status can be
        /// turned into a ProgrammErrors value directly; the program's own errors lie below -255.
        /// </summary>
        public enum ProgrammErrors : int
        {
            /// <summary>
            /// NoError and Erfolgreich share the value 0, so both names mean success; comparisons
            /// and Enum.IsDefined work on the value only.
            /// </summary>
            NoError = 0,
            Erfolgreich = 0,

            #region Bus-Statuscodes (Treiber und Geräte)
            /// <summary>
            /// Values from -1 down to -255 are passed straight through from driver status codes.
            /// ErrorText asks EASYBUSCommands for the text of any unlabeled value in the Int16
            /// range that is not a program error, including values not listed here.
            /// </summary>
            COM_PortNotOpen = -1,
            COM_PortAlreadyOpen = -2,
            COM_PortNotFound = -5,
            COM_BaudRateNotSupported = -6,
            EB_FrameOrAddressError = -14,
            EB_NoAnswer = -23,
            MastersAndTestMasterFound = -25,
            EB_Busy = -26,
            EB_FunctionNotSupported = -38,
            EB_ValueOutOfRange = -44,
            EB_PriorityError = -47,
            #endregion

            #region Programmfehler
            /// <summary>
            /// Every value below -255 that is defined here counts as a program error in ErrorText
            /// and never gets a bus error text; without a label the enum name is shown.
            /// </summary>
            NoEASYBusModuleFound = -1001,
            TestMasterFound = -1002,
            SameModulesOnChannel = -1003,
            GetIDNumberProblemOccured = -1004,
            GUI_Converter_Busy = -1005,
            GUI_No_Module_On_Device = -1006,
            GUI_SubModule_Address_To_Low_So_Deleting = -1007,
            /// <summary>
            /// This value also lies below -255, so ErrorText handles it as a program error like the
            /// values around it.
            /// </summary>
            GUI_Submodule_IdMismatch = -65535,
            THREAD_BUSSCAN_USER_ABORT = -1009,
            Info_Msg_Kommunikationssuche_ohne_Alarmstatus = -1010,
            /// <summary>
            /// ShowMessageBox(ProgrammErrors, ...) shows only this error as a Yes/No question;
            /// callers read the answer from the returned DialogResult.
            /// </summary>
            Error_Msg_YesNo_Alarmstatus = -1011,
            EB3000AlarmnichtmöglichNochmalesSucheNachBustknoten = -1012,
            EB3000AlarmnichtmöglichRelaiswechsel = -1013,
            Ungültige_Adresse_im_Testmodus_noch_vorhanden = -1014,
            EASYBUS_EB2000ModBusIsNotInConverterMode = -1015,
            EASYBUS_EB2000NotReadyForUsageOnEBUW232AUpperAddressArea = -1016,
            GENERALERROR = -1017,
            // GetDLLInfo: driver EASYB32E missing / not answering
            DLL_NotFound = -1018,
            DLL_NotAnswering = -1019,
            // EB3000 nodes found behind an EBUW232A (cl_COMPort.InitializeNodesOnComPort)
            EB3000_Nodes_With_EBUW232A = -67009,
            #endregion
        }

        /// <summary>Function in which an error occurred; its name is printed with the error.</summary>
        public enum ProgrammFunctions
        {
            NoFunction = 0,
            CE2_OpenCom,
            CE2_CloseCom,
            ContextMenuPermanentNodeDisplay_GetModuleID,
            EB_ReadInModulesAndNodes,
            EasyBusGetIDNumber,
            Etikette_GetCombinedNodeModuleInformations,
            Masteradress,
            THREAD_SYS_INIT,
            TransformerAlarmmodulAdress,
            TransformerAlarmmodulSwitchOff,
            TransformerAlarmmodulSwitchOn,
            __COMPORT_Selected,
            __MODULE_Selected,
            __NODE_Selected,
        }

        /// <summary>
        /// The member name is both the label key and the suffix of the caption key "CAPTION" +
        /// name, so renaming a member changes which label entries are looked up.
        /// </summary>
        public enum ProgramMessages
        {
            IsReinitBus = 1,
            AdresseBereitsVorhandenAendern = 2,
            AdresseNichrVorhandenAendern = 3,
            UW232A_UserSeesNoAlarmModBusStateChangeError = 4,
            Message_14764 = 14764,
            Message_14765 = 14765,
            Message_14766 = 14766,
            Message_14768 = 14768,
            Message_14769 = 14769,
            Message_14770 = 14770,
        }
        #endregion

        #region Properties
        /// <summary>
        /// GetLabel appends this file name when XMLPathAndFileName is empty, ends in a separator,
        /// or names an existing folder.
        /// </summary>
        private const string priv_str_LabelFile = "HauptMenü.XML";
        /// <summary>
        /// SetErrorCode writes these three fields, and ErrorMessageBoxMessage and ShowMessageBox()
        /// read them. They are shared by all callers, so the last SetErrorCode wins.
        /// </summary>
        private static ProgrammErrors priv_Error = ProgrammErrors.NoError;
        private static double priv_dbl_Value;
        private static string priv_str_Function = "";

        /// <summary>Label file, or the folder that holds HauptMenü.XML.</summary>
        public static string XMLPathAndFileName { get; set; } = "";

        /// <summary>Language element of the label file (Sprache.ToString()).</summary>
        public static string LanguageNameInEnglish { get; set; } = Sprache.English.ToString();

        /// <summary>
        /// Fallback function name for ErrorMessageBoxMessage, used only when SetErrorCode was given
        /// no name (null or empty).
        /// </summary>
        public static ProgrammFunctions ErrorInFunctionCall { get; set; } = ProgrammFunctions.NoFunction;

        /// <summary>Text of the error last given to SetErrorCode, in the current language.</summary>
        public static string ErrorMessageBoxMessage
        {
            get
            {
                // The stored value goes into ErrorText so a bus error text can include it; no
                // placeholder arguments are inserted on this path.
                string l_str_Message = ErrorText(priv_Error, priv_dbl_Value, null);
                string l_str_Function = priv_str_Function;
                // Example: SetErrorCode(EB_NoAnswer, 0, null) with ErrorInFunctionCall =
                // CE2_OpenCom gives the text for -23, a new line, then "(CE2_OpenCom)".
                if (l_str_Function == "" && ErrorInFunctionCall != ProgrammFunctions.NoFunction)
                    l_str_Function = ErrorInFunctionCall.ToString();
                if (l_str_Function != "")
                    l_str_Message += "\n(" + l_str_Function + ")";
                return l_str_Message;
            }
        }
        #endregion

        #region Fehler setzen und anzeigen
        public static void SetErrorCode(ProgrammErrors param_Error, double param_dbl_Value, string param_str_Function)
        {
            // This only stores the error; nothing is shown until ShowMessageBox() or
            // ErrorMessageBoxMessage is used.
            priv_Error = param_Error;
            priv_dbl_Value = param_dbl_Value;
            priv_str_Function = param_str_Function ?? "";
        }

        /// <summary>Shows the error last given to SetErrorCode.</summary>
        public static DialogResult ShowMessageBox()
        {
            return Show(ErrorMessageBoxMessage, priv_Error.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult ShowMessageBox(ProgrammErrors param_Error)
        {
            return ShowMessageBox(param_Error, null);
        }

        public static DialogResult ShowMessageBox(ProgrammErrors param_Error, string[] param_astr_Arguments)
        {
            // Direct calls pass the value 0 to ErrorText; only the SetErrorCode path carries a
            // real value into the bus error text.
            bool l_b_Question = param_Error == ProgrammErrors.Error_Msg_YesNo_Alarmstatus;
            return Show(ErrorText(param_Error, 0, param_astr_Arguments), param_Error.ToString(),
                        l_b_Question ? MessageBoxButtons.YesNo : MessageBoxButtons.OK,
                        l_b_Question ? MessageBoxIcon.Question : MessageBoxIcon.Error);
        }

        public static DialogResult ShowMessageBox(ProgramMessages param_Message)
        {
            return ShowMessageBox(param_Message, null);
        }

        public static DialogResult ShowMessageBox(ProgramMessages param_Message, string[] param_astr_Arguments)
        {
            // Only these two messages are plain information with OK; every other ProgramMessages
            // member, including any new one, becomes a Yes/No question.
            bool l_b_Info = param_Message == ProgramMessages.Message_14766 || param_Message == ProgramMessages.Message_14770;
            return Show(Text(param_Message.ToString(), param_astr_Arguments), param_Message.ToString(),
                        l_b_Info ? MessageBoxButtons.OK : MessageBoxButtons.YesNo,
                        l_b_Info ? MessageBoxIcon.Information : MessageBoxIcon.Question);
        }

        /// <summary>
        /// Message by key. The keys of Functions.ErrorMessages (bus not usable) offer Retry.
        /// </summary>
        public static DialogResult ShowMessageBox(string param_str_Key)
        {
            Functions.ErrorMessages l_BusMessage;
            // Retry is offered only when the key parses as a Functions.ErrorMessages member other
            // than NoError, e.g. "ComPortInUse"; any other key gets OK.
            bool l_b_Retry = Enum.TryParse(param_str_Key, out l_BusMessage) && l_BusMessage != Functions.ErrorMessages.NoError;
            return Show(Text(param_str_Key, null), param_str_Key,
                        l_b_Retry ? MessageBoxButtons.RetryCancel : MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private static DialogResult Show(string param_str_Text, string param_str_Key, MessageBoxButtons param_Buttons, MessageBoxIcon param_Icon)
        {
            // A missing caption label falls back to the key itself, so every box has a caption.
            string l_str_Caption = GetLabel("CAPTION" + param_str_Key) ?? param_str_Key;
            return MessageBox.Show(param_str_Text, l_str_Caption, param_Buttons, param_Icon);
        }
        #endregion

        #region Texte
        /// <summary>Label text; null when the file or the key is missing.</summary>
        private static string GetLabel(string param_str_Key)
        {
            string l_str_File = XMLPathAndFileName ?? "";
            // Path rule: "" gives HauptMenü.XML in the current directory, and "C:\Cfg\" gives
            // "C:\Cfg\HauptMenü.XML". An existing folder "C:\Cfg" gets the separator first; any
            // other string is taken as the file itself.
            if (l_str_File == "" || l_str_File.EndsWith("\\") || l_str_File.EndsWith("/") || Directory.Exists(l_str_File))
            {
                if (l_str_File != "" && !l_str_File.EndsWith("\\") && !l_str_File.EndsWith("/"))
                    l_str_File += Path.DirectorySeparatorChar;
                l_str_File += priv_str_LabelFile;
            }
            string l_str_Text = null;
            try
            {
                // Any exception the XML helper throws becomes null, so callers fall back to the
                // key or enum name instead of failing while reporting an error.
                XML_Helper_Functions.GetLabelFromXMLFile(l_str_File, param_str_Key, LanguageNameInEnglish, out l_str_Text);
            }
            catch (Exception)
            {
                l_str_Text = null;
            }
            // An empty label is treated like a missing one, so the ?? fallbacks in Text, Show and
            // ErrorText also cover empty entries.
            return string.IsNullOrEmpty(l_str_Text) ? null : l_str_Text;
        }

        private static string Text(string param_str_Key, string[] param_astr_Arguments)
        {
            // Without a label the raw key is shown, and the arguments are still inserted or
            // appended.
            return InsertArguments(GetLabel(param_str_Key) ?? param_str_Key, param_astr_Arguments);
        }

        /// <summary>
        /// Text of an error; status codes without a label (other than the program's own named
        /// errors) get the bus error text of EASYBUSCommands.
        /// </summary>
        private static string ErrorText(ProgrammErrors param_Error, double param_dbl_Value, string[] param_astr_Arguments)
        {
            string l_str_Text = GetLabel(param_Error.ToString());
            // Example: -1001 without a label shows "NoEASYBusModuleFound", while -23 without a
            // label asks GetEasybusFehlermeldung. An undefined -300 goes there as well, and -67009
            // lies below Int16.MinValue, so it is excluded and shows its name.
            bool l_b_ProgramError = param_Error < (ProgrammErrors)(-255) && Enum.IsDefined(typeof(ProgrammErrors), param_Error);
            if (l_str_Text == null && !l_b_ProgramError && param_Error < 0 && param_Error >= (ProgrammErrors)Int16.MinValue)
            {
                Sprache l_Language;
                // An unknown language name falls back to English for the bus error text.
                if (!Enum.TryParse(LanguageNameInEnglish, out l_Language)) l_Language = Sprache.English;
                l_str_Text = EasyBusFehlerMeldungen.GetEasybusFehlermeldung((Int16)param_Error, param_dbl_Value, l_Language);
            }
            // An empty bus text falls back to the enum name, which for an undefined value is its
            // number.
            return InsertArguments(string.IsNullOrEmpty(l_str_Text) ? param_Error.ToString() : l_str_Text, param_astr_Arguments);
        }

        private static string InsertArguments(string param_str_Text, string[] param_astr_Arguments)
        {
            if (param_astr_Arguments == null) return param_str_Text;
            for (int i = 0; i < param_astr_Arguments.Length; i++)
            {
                // Placeholders are 1-based: argument i replaces every %/String(i+1)/%, and an
                // argument without its placeholder is appended on a new line. Example: "Port
                // %/String1/% busy" with {"COM3", "x"} gives "Port COM3 busy" followed by a line
                // "x".
                string l_str_Placeholder = "%/String" + (i + 1).ToString() + "/%";
                if (param_str_Text.Contains(l_str_Placeholder))
                    param_str_Text = param_str_Text.Replace(l_str_Placeholder, param_astr_Arguments[i]);
                else
                    param_str_Text += "\n" + param_astr_Arguments[i];
            }
            return param_str_Text;
        }
        #endregion

        #region Treiber
        /// <summary>
        /// Checks the bus driver EASYB32E: 0 when the library is there and answers, else
        /// DLL_NotFound or DLL_NotAnswering. The program does not start without it.
        /// </summary>
        public static int GetDLLInfo()
        {
            // The first call into EASYB32E loads the library, so the exceptions below separate a
            // missing or unloadable library from one that loads but does not answer.
            try
            {
                Int16 l_i16_FirstPort;
                // Both calls only read: the delay, and a single port number into a local short. A
                // negative result from either means the driver loaded but does not respond
                // properly.
                if (Functions.EBGetAdditionalDelay() < 0 || Functions.EBEnumComPorts(out l_i16_FirstPort, 1) < 0)
                    return (int)ProgrammErrors.DLL_NotAnswering;
                return (int)ProgrammErrors.NoError;
            }
            catch (DllNotFoundException)
            {
                return (int)ProgrammErrors.DLL_NotFound;
            }
            catch (BadImageFormatException)
            {
                return (int)ProgrammErrors.DLL_NotFound;
            }
            catch (EntryPointNotFoundException)
            {
                // The library loaded but lacks one of the two entry points called above.
                return (int)ProgrammErrors.DLL_NotAnswering;
            }
        }
        #endregion
    }
}
