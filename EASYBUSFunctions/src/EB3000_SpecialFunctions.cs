using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using EASYBUSCommands;

namespace EASYBUSFunctions
{
    /// <summary>
    /// EB3000 node functions beyond the plain channel calls of Functions, and the virtual channel
    /// function files of the eb3vc folder.
    ///
    /// Virtual channel files: "EB3000VC&lt;channel&gt;_&lt;name&gt;.csc" holds the function (one "key;value" per line):
    ///   Function;&lt;number&gt;
    ///   Description;&lt;description&gt;
    ///   Parameter;&lt;VirtualChannel_ParameterTypes&gt;;&lt;value&gt;     (up to 8, in order)
    /// The same base name with a language extension (.ger, .eng, .fre, .spa, .cze) holds the texts of
    /// that language: Name;…  Description;…  Parameter;&lt;text&gt; (one per parameter, in order).
    /// </summary>
    public static class EB3000_SpecialFunctions
    {
        #region --> Node channels and outputs <--

        /// <summary>
        /// Empties display channel 0..19 of a node: no module (255, serial 0xFFFF), LEDs off, time out 8 s.
        /// </summary>
        public static short DeleteChannel(short param_i16_NodeAddress, short param_i16_Channel)
        {
            int[] l_i32_Selectors = { GerätespezifischeCodes.EB3000.ADR_SetzeAdresseKanal1, GerätespezifischeCodes.EB3000.ADR_SetzeSerienNummerLowKanal1, GerätespezifischeCodes.EB3000.ADR_SetzeSerienNummerHighKanal1 };
            int[] l_i32_Values = { 255, 0xFFFF, 0xFFFF };
            short l_i16_Result;
            for (int i = 0; i < l_i32_Selectors.Length; i++)
            {
                l_i16_Result = Write(param_i16_NodeAddress, EBTransmitFunktion.au8_EB3000Parameter, l_i32_Selectors[i] + param_i16_Channel, l_i32_Values[i]);
                if (l_i16_Result < 0)
                    return l_i16_Result;
            }
            short l_i16_LED = 0;
            l_i16_Result = Functions.EB3000SetChannelLED(param_i16_NodeAddress, param_i16_Channel, ref l_i16_LED);
            if (l_i16_Result < 0)
                return l_i16_Result;
            double l_dbl_TimeOut = 8;
            return Functions.EB3000SetChannelTimeOut(param_i16_NodeAddress, param_i16_Channel, ref l_dbl_TimeOut);
        }

        /// <summary>
        /// Empties switching output 0..3 of a node: no channel (255), function, points and delay 0.
        /// </summary>
        public static short DeleteOutput(short param_i16_NodeAddress, short param_i16_Output)
        {
            short l_i16_Result = Write(param_i16_NodeAddress, EBTransmitFunktion.au8_EB3000Parameter, GerätespezifischeCodes.EB3000.ADR_SetzeSchaltausgangKanal1 + param_i16_Output, 255);
            if (l_i16_Result < 0)
                return l_i16_Result;
            // the function takes the output in Float, the points and the delay take it in Integer
            l_i16_Result = Write(param_i16_NodeAddress, EBTransmitFunktion.au8_EB3000SetOutputFunction, param_i16_Output, 0);
            EBTransmitFunktion[] l_Points = { EBTransmitFunktion.au8_EB3000SetOutputTurnOnPoint, EBTransmitFunktion.au8_EB3000SetOutputTurnOffPoint, EBTransmitFunktion.au8_EB3000SetOutputDialTime };
            for (int i = 0; i < l_Points.Length && l_i16_Result >= 0; i++)
            {
                l_i16_Result = Write(param_i16_NodeAddress, l_Points[i], 0, param_i16_Output);
            }
            return l_i16_Result;
        }

        /// <summary>
        /// Function number (0 = none) of virtual channel 0..1 of a node.
        /// </summary>
        public static short GetVirtualChannelFunction(short param_i16_NodeAddress, short param_i16_VirtualChannel, out short out_i16_Function)
        {
            int l_i32_Value = 0;
            short l_i16_Result = Functions.EB3000Parameter(param_i16_NodeAddress, GerätespezifischeCodes.EB3000.ADR_LeseFunktionVirtuellerKanal1 + param_i16_VirtualChannel, ref l_i32_Value);
            out_i16_Function = (short)l_i32_Value;
            return l_i16_Result;
        }

        public static short SetVirtualChannelFunction(short param_i16_NodeAddress, short param_i16_VirtualChannel, short param_i16_Function)
        {
            return Write(param_i16_NodeAddress, EBTransmitFunktion.au8_EB3000Parameter, GerätespezifischeCodes.EB3000.ADR_SetzeFunktionVirtuellerKanal1 + param_i16_VirtualChannel, param_i16_Function);
        }

        /// <summary>
        /// Value of parameter 0..7 of virtual channel 0..1 of a node.
        /// </summary>
        public static short GetVirtualChannelParameter(short param_i16_NodeAddress, short param_i16_VirtualChannel, short param_i16_Parameter, out int out_i32_Value)
        {
            out_i32_Value = 0;
            return Functions.EB3000Parameter(param_i16_NodeAddress, GerätespezifischeCodes.EB3000.ADR_LeseParameterVirtuellerKanal1 + 8 * param_i16_VirtualChannel + param_i16_Parameter, ref out_i32_Value);
        }

        public static short SetVirtualChannelParameter(short param_i16_NodeAddress, short param_i16_VirtualChannel, short param_i16_Parameter, int param_i32_Value)
        {
            return Write(param_i16_NodeAddress, EBTransmitFunktion.au8_EB3000Parameter, GerätespezifischeCodes.EB3000.ADR_SetzeParameterVirtuellerKanal1 + 8 * param_i16_VirtualChannel + param_i16_Parameter, param_i32_Value);
        }

        /// <summary>
        /// Empties virtual channel 0..1 of a node: no function, its eight parameters 0.
        /// </summary>
        public static short DeleteVirtualChannel(short param_i16_NodeAddress, short param_i16_VirtualChannel)
        {
            short l_i16_Result = SetVirtualChannelFunction(param_i16_NodeAddress, param_i16_VirtualChannel, 0);
            for (short i = 0; i < 8 && l_i16_Result >= 0; i++)
            {
                l_i16_Result = SetVirtualChannelParameter(param_i16_NodeAddress, param_i16_VirtualChannel, i, 0);
            }
            return l_i16_Result;
        }

        private static short Write(short param_i16_Address, EBTransmitFunktion param_Function, double param_dbl_Float, int param_i32_Integer)
        {
            short l_i16_Priority = 0;
            return Functions.Transmit(param_i16_Address, param_Function, ref l_i16_Priority, ref param_dbl_Float, ref param_i32_Integer);
        }

        #endregion

        #region --> Virtual channel files <--

        public enum VirtualChannel_ParameterTypes
        {
            NoParameter = 0,
            ScaledParameter08Bit = 8,
            ScaledParameter16Bit = 16,
            ScaledParameter20Bit = 20
        }

        /// <summary>
        /// A text in each language ("" when the file has none for a language).
        /// </summary>
        public class VirtualChannel_Text
        {
            private Dictionary<Sprache, string> dic_Texts = new Dictionary<Sprache, string>();

            public string GetDescription(Sprache param_Language)
            {
                string l_str_Text;
                return dic_Texts.TryGetValue(param_Language, out l_str_Text) ? l_str_Text : "";
            }

            public void SetDescription(string param_str_Text, Sprache param_Language)
            {
                dic_Texts[param_Language] = param_str_Text;
            }
        }

        public class VirtualChannel_Parameter
        {
            internal VirtualChannel_Text Description = new VirtualChannel_Text();
            public VirtualChannel_ParameterTypes Type { get; set; } = VirtualChannel_ParameterTypes.NoParameter;
            // stays a plain object until the file or the user gives a value
            public object Value { get; set; } = new object();

            public string GetDescription(Sprache param_Language)
            {
                return Description.GetDescription(param_Language);
            }
        }

        public class VirtualChannel_Header
        {
            internal VirtualChannel_Text ChannelDescription = new VirtualChannel_Text();
            public ushort Channel { get; set; }
            public ushort Function { get; set; }
            public VirtualChannel_Text FunctionName { get; set; } = new VirtualChannel_Text();
            public VirtualChannel_Parameter[] vcp_Parameter { get; set; } = new VirtualChannel_Parameter[0];

            public string GetChannelDescription(Sprache param_Language)
            {
                return ChannelDescription.GetDescription(param_Language);
            }
        }

        private const string str_FilePrefix = "EB3000VC";
        private const string str_FileExtension = ".csc";
        private const short i16_NoDirectory = -627;
        private const short i16_InvalidFile = -628;

        /// <summary>
        /// Extension of the text file of a language; languages without texts of their own use English.
        /// </summary>
        public static string GetVirtualChannelFileExtensionFromLanguageInformation(Sprache param_Language)
        {
            switch (param_Language)
            {
                case Sprache.Deutsch: return ".ger";
                case Sprache.Français: return ".fre";
                case Sprache.Spanish: return ".spa";
                case Sprache.Czech: return ".cze";
                default: return ".eng";
            }
        }

        /// <summary>
        /// Names of the functions in the folder, without "EB3000VCn_" and ".csc" (each name once).
        /// </summary>
        public static short SearchVirtualChannelFileNames(out string[] param_str_FileNames, string param_str_Directory)
        {
            param_str_FileNames = new string[0];
            if (!Directory.Exists(param_str_Directory))
                return i16_NoDirectory;
            SortedSet<string> l_Names = new SortedSet<string>();
            foreach (string l_str_File in Directory.GetFiles(param_str_Directory, str_FilePrefix + "*" + str_FileExtension))
            {
                string l_str_Name = GetBaseName(l_str_File);
                int l_i32_Separator = l_str_Name.IndexOf('_');
                if (l_i32_Separator > str_FilePrefix.Length)
                    l_Names.Add(l_str_Name.Substring(l_i32_Separator + 1));
            }
            param_str_FileNames = new string[l_Names.Count];
            l_Names.CopyTo(param_str_FileNames);
            return (short)param_str_FileNames.Length;
        }

        /// <summary>
        /// Base name ("EB3000VCn_name") of the file of function number param_i16_Function on the
        /// channel; "0000" when no file has it.
        /// </summary>
        public static short VirtualChannel_GetFileName(short param_i16_Channel, short param_i16_Function, out string param_str_FileName, string param_str_Directory)
        {
            param_str_FileName = "0000";
            if (!Directory.Exists(param_str_Directory))
                return i16_NoDirectory;
            foreach (string l_str_File in Directory.GetFiles(param_str_Directory, str_FilePrefix + param_i16_Channel.ToString() + "_*" + str_FileExtension))
            {
                string l_str_Function = ReadValue(l_str_File, "Function");
                short l_i16_Function;
                if (l_str_Function != null && short.TryParse(l_str_Function, out l_i16_Function) && l_i16_Function == param_i16_Function)
                {
                    param_str_FileName = GetBaseName(l_str_File);
                    break;
                }
            }
            return 0;
        }

        public static void GetFunctionName(string param_str_FileName, out string param_str_Name)
        {
            param_str_Name = ReadValue(param_str_FileName, "Name") ?? "";
        }

        public static void GetFunctionDescription(string param_str_FileName, out string param_str_Description)
        {
            param_str_Description = ReadValue(param_str_FileName, "Description") ?? "";
        }

        /// <summary>
        /// Reads a .csc file with the texts of every language; header is null when the file is
        /// missing or not valid (no function number, an unknown parameter type or more than 8 parameters).
        /// </summary>
        public static bool IsVirtualChannelFileValid(string param_str_FileName, out VirtualChannel_Header param_Header)
        {
            param_Header = null;
            List<string[]> l_Lines = ReadLines(param_str_FileName);
            if (l_Lines == null)
                return false;

            VirtualChannel_Header l_Header = new VirtualChannel_Header();
            string l_str_Name = GetBaseName(param_str_FileName);
            ushort l_u16_Channel;
            if (l_str_Name.StartsWith(str_FilePrefix) && ushort.TryParse(l_str_Name.Substring(str_FilePrefix.Length, 1), out l_u16_Channel))
                l_Header.Channel = l_u16_Channel;

            bool l_b_FunctionFound = false;
            List<VirtualChannel_Parameter> l_Parameters = new List<VirtualChannel_Parameter>();
            foreach (string[] l_Line in l_Lines)
            {
                if (l_Line[0] == "Function")
                {
                    ushort l_u16_Function;
                    if (l_Line.Length < 2 || !ushort.TryParse(l_Line[1], out l_u16_Function))
                        return false;
                    l_Header.Function = l_u16_Function;
                    l_b_FunctionFound = true;
                }
                else if (l_Line[0] == "Parameter")
                {
                    VirtualChannel_Parameter l_Parameter = new VirtualChannel_Parameter();
                    VirtualChannel_ParameterTypes l_Type;
                    if (l_Line.Length < 2 || !Enum.TryParse(l_Line[1], out l_Type))
                        return false;
                    l_Parameter.Type = l_Type;
                    double l_dbl_Value;
                    if (l_Line.Length > 2 && double.TryParse(l_Line[2], NumberStyles.Float, CultureInfo.InvariantCulture, out l_dbl_Value))
                        l_Parameter.Value = l_dbl_Value;
                    l_Parameters.Add(l_Parameter);
                }
            }
            if (!l_b_FunctionFound || l_Parameters.Count > 8)
                return false;
            l_Header.vcp_Parameter = l_Parameters.ToArray();

            // texts of the five languages
            string l_str_Base = param_str_FileName.Substring(0, param_str_FileName.Length - Path.GetExtension(param_str_FileName).Length);
            for (short l_i16_Language = 0; l_i16_Language < 5; l_i16_Language++)
            {
                Sprache l_Language = (Sprache)l_i16_Language;
                List<string[]> l_Texts = ReadLines(l_str_Base + GetVirtualChannelFileExtensionFromLanguageInformation(l_Language));
                if (l_Texts == null)
                    continue;
                int l_i32_Parameter = 0;
                foreach (string[] l_Line in l_Texts)
                {
                    string l_str_Text = l_Line.Length > 1 ? l_Line[1] : "";
                    if (l_Line[0] == "Name")
                        l_Header.FunctionName.SetDescription(l_str_Text, l_Language);
                    else if (l_Line[0] == "Description")
                        l_Header.ChannelDescription.SetDescription(l_str_Text, l_Language);
                    else if (l_Line[0] == "Parameter" && l_i32_Parameter < l_Header.vcp_Parameter.Length)
                        l_Header.vcp_Parameter[l_i32_Parameter++].Description.SetDescription(l_str_Text, l_Language);
                }
            }
            param_Header = l_Header;
            return true;
        }

        // file name without folder and extension; the folders come with "\\" from the callers
        private static string GetBaseName(string param_str_Path)
        {
            string l_str_Name = param_str_Path.Substring(param_str_Path.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            int l_i32_Dot = l_str_Name.LastIndexOf('.');
            return l_i32_Dot < 0 ? l_str_Name : l_str_Name.Substring(0, l_i32_Dot);
        }

        // "key;value;…" lines of a file, null when it does not exist; empty lines and "#" comments skipped
        private static List<string[]> ReadLines(string param_str_FileName)
        {
            if (!File.Exists(param_str_FileName))
                return null;
            List<string[]> l_Lines = new List<string[]>();
            foreach (string l_str_Line in File.ReadAllLines(param_str_FileName))
            {
                string l_str_Trimmed = l_str_Line.Trim();
                if (l_str_Trimmed.Length > 0 && !l_str_Trimmed.StartsWith("#"))
                    l_Lines.Add(l_str_Trimmed.Split(';'));
            }
            return l_Lines;
        }

        // value of the first line with that key, null when there is none
        private static string ReadValue(string param_str_FileName, string param_str_Key)
        {
            List<string[]> l_Lines = ReadLines(param_str_FileName);
            if (l_Lines != null)
            {
                foreach (string[] l_Line in l_Lines)
                {
                    if (l_Line[0] == param_str_Key)
                        return l_Line.Length > 1 ? l_Line[1] : "";
                }
            }
            return null;
        }

        #endregion
    }
}
