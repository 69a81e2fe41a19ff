/*
 * Wraps the native bus driver EASYB32E. Every read or write to a module, node or master goes
 * through EBTransmit or EBTransmitString, and the status comes back unchanged so callers can test
 * for negative codes. A caller opens a port with OpenCom, transmits, and closes it with CloseCom;
 * IsBusValid does all three for a quick presence check. Sysinit and NodeSysinit renumber the bus
 * and keep the IDs they found in static state for EBReadID and SearchIDAndAssignAddress. Static
 * tables translate ID families, unit codes and measuring codes without any bus traffic.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using EASYBUSCommands;

namespace EASYBUSFunctions
{
    /// <summary>
    /// The bus functions of the configurator. Everything is built on the few primitives of the
    /// driver EASYB32E (open/close port, Transmit of one function code with a Float and an
    /// Integer, TransmitString, delay, port list). Status results: >= 0 success (sometimes a
    /// count), &lt; 0 error code (-23 no answer, -38 not supported, -44 out of range ...).
    /// The class is created as an instance by cl_COMPort, but every member is static.
    /// </summary>
    public class Functions
    {
        /// <summary>
        /// Instances carry no state; all data lives in static fields shared by every instance.
        /// </summary>
        public Functions()
        {
        }

        #region Driver EASYB32E
        /// <summary>
        /// Every DllImport below loads this library by name on first use; ErrorReport.GetDLLInfo
        /// catches the resulting load failures.
        /// </summary>
        private const string priv_str_Driver = "EASYB32E.dll";

        [DllImport(priv_str_Driver)]
        private static extern Int16 EBOpenCom(Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, Int16 param_i16_ConverterType);

        [DllImport(priv_str_Driver)]
        private static extern Int16 EBCloseCom();

        /// <summary>
        /// Priority, Float and Integer go to the driver with the request and come back holding the
        /// answer, which is why every wrapper passes locals and reads them afterwards.
        /// </summary>
        [DllImport(priv_str_Driver)]
        private static extern Int16 EBTransmit(Int16 param_i16_Address, Int16 param_i16_Function, ref Int16 ref_i16_Priority, ref double ref_dbl_Float, ref Int32 ref_i32_Integer);

        /// <summary>
        /// The buffer size tells the driver how many bytes it may use; TransmitString sizes the
        /// buffer and reads the result up to the first zero byte.
        /// </summary>
        [DllImport(priv_str_Driver)]
        private static extern Int16 EBTransmitString(Int16 param_i16_Address, Int16 param_i16_Function, ref Int16 ref_i16_Priority, byte[] param_au8_Buffer, Int16 param_i16_BufferSize);

        [DllImport(priv_str_Driver)]
        private static extern Int16 EBSetAdditionalDelay(Int32 param_i32_Milliseconds);

        /// <summary>
        /// Internal so that ErrorReport.GetDLLInfo can probe the driver without opening a port.
        /// </summary>
        [DllImport(priv_str_Driver)]
        internal static extern Int32 EBGetAdditionalDelay();

        // writes up to param_i16_Capacity port numbers into consecutive shorts starting at the
        // given one and returns their count
        [DllImport(priv_str_Driver)]
        internal static extern Int16 EBEnumComPorts(out Int16 out_i16_FirstPort, Int16 param_i16_Capacity);
        #endregion

        #region Konstanten
        /// <summary>
        /// Baud rate used only by IsBusValid for its test open.
        /// </summary>
        private const Int16 priv_i16_BaudRate = 4800;
        /// <summary>
        /// Module broadcast address; IsBusValid, GetAddress and the parameterless ModulReset send
        /// to it.
        /// </summary>
        private const Int16 priv_i16_ModuleBroadcast = 255;
        /// <summary>
        /// Node broadcast for NodeSysinit and KnotenReset. Its low byte, 0x0FFC &amp; 0xFF = 252,
        /// matches the low byte of every node address that SysinitAddress builds.
        /// </summary>
        private const Int16 priv_i16_NodeBroadcast = 0x0FFC;
        /// <summary>
        /// Fixed address at which SearchEasyBusMaster sends its query.
        /// </summary>
        private const Int16 priv_i16_MasterAddress = 254;
        private const Int16 priv_i16_NodeCount = 14;
        /// <summary>
        /// Number of registry slots that EB3000IsModuleRegistered scans, indexes 0..25.
        /// </summary>
        private const Int16 priv_i16_RegistrySlots = 26;
        // EB3000 registry ("Reserve Alarm") slot s = 1..26, write = read + 0x10000
        private const int priv_i32_ADR_LeseRegistrierung1 = 0x2400;
        /// <summary>
        /// Selector arithmetic: slot index i reads at 0x2400 + i + 1 and writes at 0x12400 + i + 1.
        /// Index 0 gives 0x2401 and 0x12401, and index 25 gives 0x241A.
        /// </summary>
        private const int priv_i32_Schreiben = 0x10000;
        // master identification (EB_ChangeOutputControlLineReadAddress with Float 0)
        private const int priv_i32_MasterEBUW232 = 52;
        private const int priv_i32_MasterEB2000 = 176;
        /// <summary>
        /// Requested read size for the designator; TransmitString raises every buffer to at least
        /// 64 bytes anyway.
        /// </summary>
        private const Int16 priv_i16_NameLength = 17;
        /// <summary>
        /// Used for every text that goes to or comes from a device, in both directions, so written
        /// and read texts agree.
        /// </summary>
        private static readonly Encoding priv_Encoding = Encoding.GetEncoding(28591);
        #endregion

        #region Fehlermeldungen (IsBusValid)
        /// <summary>Result of IsBusValid; the names are the message keys of the label file.</summary>
        public enum ErrorMessages
        {
            /// <summary>
            /// The member names double as label keys; ErrorReport.ShowMessageBox(string) offers
            /// Retry for every name except NoError.
            /// </summary>
            NoError = 0,
            NoEASYBusModuleFound,
            ComPortNotFound,
            ComPortInUse,
        }
        #endregion

        #region COM-Port
        /// <summary>
        /// Serialises OpenCom, CloseCom and the Sysinit runs; plain Transmit calls do not take it.
        /// priv_i16_OpenedComPort remembers the port OpenCom opened, so CloseCom can tell which
        /// port it is asked to close.
        /// </summary>
        private static readonly object priv_Lock = new object();
        // port opened through OpenCom, -1 = none (or opened directly at the driver)
        private static Int16 priv_i16_OpenedComPort = -1;

        /// <summary>Opens the port; 1 (> 0) on success, -2 when a port is already open.</summary>
        public static Int16 OpenCom(Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, Int16 param_i16_ConverterType)
        {
            lock (priv_Lock)
            {
                // Only a successful open updates the remembered port; a failed one, such as -2 for
                // a port already open, keeps the previous value.
                Int16 l_i16_Result = EBOpenCom(param_i16_ComPortNumber, param_i16_BaudRate, param_i16_ConverterType);
                if (l_i16_Result >= 0)
                    priv_i16_OpenedComPort = param_i16_ComPortNumber;
                return l_i16_Result;
            }
        }

        /// <summary>
        /// Closes the open port. A port that is not the one opened here is left alone and gives 0,
        /// so closing twice or closing an unset port (-255) never fails.
        /// </summary>
        public static Int16 CloseCom(Int16 param_i16_ComPortNumber)
        {
            lock (priv_Lock)
            {
                // Example: with port 3 opened, CloseCom(4) returns 0 and leaves 3 open, while
                // CloseCom(3) forgets it and closes at the driver. With nothing remembered (-1),
                // the driver close is called whatever number is passed.
                if (priv_i16_OpenedComPort >= 0 && priv_i16_OpenedComPort != param_i16_ComPortNumber)
                    return 0;
                priv_i16_OpenedComPort = -1;
                return EBCloseCom();
            }
        }

        /// <summary>Milliseconds added to every bus turn; taken over at the next OpenCom.</summary>
        public static void SetAdditionalDelayTime(int param_i32_Delay)
        {
            EBSetAdditionalDelay(param_i32_Delay);
        }

        public static int GetAdditionalDelayTime()
        {
            return EBGetAdditionalDelay();
        }

        /// <summary>
        /// Fills the caller's buffer, starting at out_i16_FirstComPortNumber (an array element),
        /// with the numbers of the present ports; at most 256.
        /// </summary>
        public static void SearchForComPorts(out Int16 out_i16_FirstComPortNumber, out Int16 out_i16_ComPortCount)
        {
            // The caller passes an element of an Int16 array with at least 256 entries, because
            // the driver may write up to 256 consecutive shorts from there. A negative driver
            // result becomes a count of 0, and the count is capped at 256.
            out_i16_ComPortCount = (Int16)Math.Max(0, Math.Min(256, (int)EBEnumComPorts(out out_i16_FirstComPortNumber, 256)));
        }

        /// <summary>
        /// Opens the port, asks whether any EASYBus device answers and closes it again.
        /// </summary>
        public static bool IsBusValid(Int16 param_i16_ComPortNumber, Sprache param_Language, out ErrorMessages out_Message)
        {
            // The test open always uses the RS232 converter type and the fixed baud rate.
            Int16 l_i16_Result = OpenCom(param_i16_ComPortNumber, priv_i16_BaudRate, EasyBusConverter.RS232);
            // -2 means a port is already open at the driver and is reported as ComPortInUse. Any
            // other negative result becomes ComPortNotFound, and there is nothing to close.
            if (l_i16_Result == -2)
            {
                out_Message = ErrorMessages.ComPortInUse;
                return false;
            }
            if (l_i16_Result < 0)
            {
                out_Message = ErrorMessages.ComPortNotFound;
                return false;
            }
            Int16 l_i16_Priority = 0;
            double l_dbl_Float = 0;
            int l_i32_Integer = 0;
            // The presence query goes to the module broadcast, and the Integer comes back with a
            // value that must be above 0 for success.
            l_i16_Result = Transmit(priv_i16_ModuleBroadcast, EBTransmitFunktion.EB_BUS_PRESENCE, ref l_i16_Priority, ref l_dbl_Float, ref l_i32_Integer);
            // The port is closed before the result is judged, so no path after a successful open
            // leaves it open.
            CloseCom(param_i16_ComPortNumber);

            // Example: status 0 with Integer 3 gives NoError and true; status -23, or status 0
            // with Integer 0, gives NoEASYBusModuleFound and false.
            out_Message = (l_i16_Result < 0 || l_i32_Integer <= 0) ? ErrorMessages.NoEASYBusModuleFound : ErrorMessages.NoError;
            return out_Message == ErrorMessages.NoError;
        }
        #endregion

        #region Transmit
        public static Int16 Transmit(Int16 param_i16_Address, EBTransmitFunktion param_Function, ref Int16 ref_i16_Priority, ref double ref_dbl_Float, ref int ref_i32_Integer)
        {
            return EBTransmit(param_i16_Address, (Int16)param_Function, ref ref_i16_Priority, ref ref_dbl_Float, ref ref_i32_Integer);
        }

        /// <summary>
        /// Overload for raw function codes that have no EBTransmitFunktion member; the code is
        /// passed unchanged.
        /// </summary>
        public static Int16 Transmit(Int16 param_i16_Address, Int16 param_i16_Function, ref Int16 ref_i16_Priority, ref double ref_dbl_Float, ref int ref_i32_Integer)
        {
            return EBTransmit(param_i16_Address, param_i16_Function, ref ref_i16_Priority, ref ref_dbl_Float, ref ref_i32_Integer);
        }

        /// <summary>
        /// Sends or reads a text. ref_i16_Length is the buffer size for a read and the text length
        /// + 1 for a write. The text the device hands back (a read, or what it stored on a write)
        /// replaces ref_str_Data, cut at the first NUL.
        /// </summary>
        public static Int16 TransmitString(Int16 param_i16_Address, EBTransmitStringFunktion param_Function, ref Int16 ref_i16_Priority, ref string ref_str_Data, ref Int16 ref_i16_Length)
        {
            string l_str_Data = ref_str_Data ?? "";
            // Buffer size is the largest of the requested length, the text length + 1, and 64.
            // Example: writing "Kessel" with length 7 gives 64 bytes, and a read with length 200
            // gives 200.
            byte[] l_au8_Buffer = new byte[Math.Max(Math.Max((int)ref_i16_Length, l_str_Data.Length + 1), 64)];
            // Only the write function copies text in; for a read the buffer starts all zero, so
            // the result ends at the first zero byte the device leaves.
            if (param_Function == EBTransmitStringFunktion.EB_Schreibe_uhr_String)
                priv_Encoding.GetBytes(l_str_Data, 0, l_str_Data.Length, l_au8_Buffer, 0);

            Int16 l_i16_Result = EBTransmitString(param_i16_Address, (Int16)param_Function, ref ref_i16_Priority, l_au8_Buffer, (Int16)l_au8_Buffer.Length);
            // On -44 (out of range) the buffer is still read, because the device hands back the
            // text it kept. On any other error, ref_str_Data and ref_i16_Length stay as the caller
            // gave them.
            if (l_i16_Result >= 0 || l_i16_Result == -44)
            {
                int l_i32_End = Array.IndexOf(l_au8_Buffer, (byte)0);
                // Without a zero byte the whole buffer is the text, and ref_i16_Length becomes the
                // buffer size.
                if (l_i32_End < 0) l_i32_End = l_au8_Buffer.Length;
                ref_str_Data = priv_Encoding.GetString(l_au8_Buffer, 0, l_i32_End);
                ref_i16_Length = (Int16)l_i32_End;
            }
            return l_i16_Result;
        }

        private static Int16 Transmit(Int16 param_i16_Address, EBTransmitFunktion param_Function, ref double ref_dbl_Float, ref int ref_i32_Integer)
        {
            // Shorthand for the many calls that send priority 0 and ignore the priority that comes
            // back.
            Int16 l_i16_Priority = 0;
            return Transmit(param_i16_Address, param_Function, ref l_i16_Priority, ref ref_dbl_Float, ref ref_i32_Integer);
        }
        #endregion

        #region ID-Nummer, Adresse, Typ, Version, Bezeichner
        /// <summary>ID number of the device at the address, or the error (-23: nobody there).</summary>
        public static int GetIDNumber(Int16 param_i16_Address)
        {
            double l_dbl_Float = 0;
            int l_i32_Integer = 0;
            Int16 l_i16_Result = Transmit(param_i16_Address, EBTransmitFunktion.EB_GetID, ref l_dbl_Float, ref l_i32_Integer);
            // On success the ID comes back in Integer; on failure the status itself is returned,
            // so a negative result is an error code such as -23, not an ID.
            return l_i16_Result < 0 ? l_i16_Result : l_i32_Integer;
        }

        /// <summary>Bus address at which the device with this ID answers, or the error.</summary>
        public static Int16 GetAddress(int param_i32_IDNumber)
        {
            double l_dbl_Float = 0;
            // The ID goes out in Integer to the broadcast, and the device with that ID answers
            // with its address in the same field.
            int l_i32_Integer = param_i32_IDNumber;
            Int16 l_i16_Result = Transmit(priv_i16_ModuleBroadcast, EBTransmitFunktion.EB_SearchForID, ref l_dbl_Float, ref l_i32_Integer);
            return l_i16_Result < 0 ? l_i16_Result : (Int16)l_i32_Integer;
        }

        /// <summary>The device with this ID takes the new address (module, node or park address).</summary>
        public static Int16 SetAddress(int param_i32_IDNumber, Int16 param_i16_Address)
        {
            double l_dbl_Float = 0;
            int l_i32_Integer = param_i32_IDNumber;
            // The new address is the target address of the frame, and the ID in Integer selects
            // the device that takes it.
            return Transmit(param_i16_Address, EBTransmitFunktion.EB_SetAddressFromID, ref l_dbl_Float, ref l_i32_Integer);
        }

        #region Gerätefamilien
        /// <summary>
        /// One row of the family table: the family number compared against Conversions.GetFamily of
        /// an ID, the type name used as a prefix, and the bus load returned by GetBusPowerFromType.
        /// </summary>
        private struct st_Family
        {
            public int Family;
            public string Type;
            public double BusPower;
            public st_Family(int param_i32_Family, string param_str_Type, double param_dbl_BusPower)
            {
                Family = param_i32_Family; Type = param_str_Type; BusPower = param_dbl_BusPower;
            }
        }

        // family = bits 27..20 of the ID number; bus power in units of a standard module
        private static readonly st_Family[] priv_Families =
        {
            new st_Family(0x10, "EB-T", 1.0),
            new st_Family(0x11, "EB-RH", 1.0),
            new st_Family(0x12, "EB-P", 1.0),
            new st_Family(0x13, "EB-N", 1.5),
            new st_Family(0x14, "EB-IMP", 1.0),
            new st_Family(0x20, "GIA20EB", 2.0),
            new st_Family(0x23, "EASYLOG-T", 1.0),
            new st_Family(0x30, "EBB-OUT", 3.0),
            new st_Family(0x90, "EB3000", 0.0),
        };
        #endregion

        /// <summary>Type name from the ID number alone (no bus); "?" and -1 for an unknown family.</summary>
        public static Int16 GetType(int param_i32_IDNumber, out string out_str_TypeName)
        {
            int l_i32_Family = Conversions.GetFamily(param_i32_IDNumber);
            foreach (st_Family l_Family in priv_Families)
            {
                // The first row whose family matches wins. A negative ID, such as an error status
                // from GetIDNumber, never matches and gives "?" and -1.
                if (param_i32_IDNumber >= 0 && l_Family.Family == l_i32_Family)
                {
                    out_str_TypeName = l_Family.Type;
                    return 0;
                }
            }
            out_str_TypeName = "?";
            return -1;
        }

        /// <summary>Bus load of a device type; 0 for unknown types and the EB3000.</summary>
        public static double GetBusPowerFromType(string param_str_TypeName)
        {
            if (string.IsNullOrEmpty(param_str_TypeName)) return 0;
            foreach (st_Family l_Family in priv_Families)
            {
                // Case-insensitive prefix match in table order. Example: "eb-n 10" matches "EB-N"
                // and gives 1.5, "EB3000" gives 0.0, and a name matching no prefix gives 0.
                if (param_str_TypeName.StartsWith(l_Family.Type, StringComparison.OrdinalIgnoreCase))
                    return l_Family.BusPower;
            }
            return 0;
        }

        /// <summary>Firmware version (e.g. 1.5) of the device with this ID.</summary>
        public static Int16 GetVersionNumber(int param_i32_IDNumber, out double out_dbl_VersionNumber)
        {
            out_dbl_VersionNumber = 0;
            // Two bus turns: the ID is first resolved to an address, and an error there (e.g. -23)
            // is returned unchanged with version 0.
            Int16 l_i16_Address = GetAddress(param_i32_IDNumber);
            if (l_i16_Address < 0) return l_i16_Address;
            double l_dbl_Float = 0;
            int l_i32_Integer = 0;
            Int16 l_i16_Result = Transmit(l_i16_Address, EBTransmitFunktion.EB_Version_US, ref l_dbl_Float, ref l_i32_Integer);
            if (l_i16_Result >= 0)
                out_dbl_VersionNumber = l_dbl_Float / 10.0;
            return l_i16_Result;
        }

        public static Int16 GetDeviceDesignator(Int16 param_i16_Address, out string out_str_Designator)
        {
            Int16 l_i16_Priority = 0;
            // The read asks for 17 characters, but TransmitString enlarges the buffer to 64, and
            // the name is taken up to the first zero byte.
            Int16 l_i16_Length = priv_i16_NameLength;
            string l_str_Name = "";
            Int16 l_i16_Result = TransmitString(param_i16_Address, EBTransmitStringFunktion.EB_Abfrage_uhr_String, ref l_i16_Priority, ref l_str_Name, ref l_i16_Length);
            // On error the designator is empty rather than partial.
            out_str_Designator = l_i16_Result >= 0 ? l_str_Name : "";
            return l_i16_Result;
        }

        /// <summary>Writes the name; on -44 the name the device really stored is handed back.</summary>
        public static Int16 SetDeviceDesignator(Int16 param_i16_Address, ref string ref_str_Designator)
        {
            Int16 l_i16_Priority = 0;
            string l_str_Name = ref_str_Designator ?? "";
            // The length includes the terminating zero that the buffer provides.
            Int16 l_i16_Length = (Int16)(l_str_Name.Length + 1);
            Int16 l_i16_Result = TransmitString(param_i16_Address, EBTransmitStringFunktion.EB_Schreibe_uhr_String, ref l_i16_Priority, ref l_str_Name, ref l_i16_Length);
            if (l_i16_Result >= 0 || l_i16_Result == -44)
                ref_str_Designator = l_str_Name;
            return l_i16_Result;
        }
        #endregion

        #region Systeminitialisierung
        // IDs in address order of the last Sysinit (modules) or NodeSysinit (nodes)
        private static int[] priv_ai32_SysinitIDs = new int[0];
        /// <summary>
        /// priv_ai32_SysinitIDs holds the IDs of the last run in address order, and
        /// priv_b_SysinitNodes tells SearchIDAndAssignAddress which address scheme was used. The
        /// array is replaced as a whole and never changed in place.
        /// </summary>
        private static bool priv_b_SysinitNodes;

        /// <summary>
        /// All modules get new addresses 1..N in the order of their ID numbers. Returns N or the
        /// error; the IDs are kept for EBReadID/SearchIDAndAssignAddress.
        /// </summary>
        public static Int16 Sysinit(Int16 param_i16_Address)
        {
            return Sysinit(param_i16_Address, EBTransmitFunktion.EB_SYSINIT_MODULES, false);
        }

        /// <summary>
        /// All EB3000 nodes get the addresses (k &lt;&lt; 8) | 252, k = 1..M. Returns M, 0 when no node
        /// answers.
        /// </summary>
        public static Int16 NodeSysinit()
        {
            // -23 from the node broadcast means no node answered, which is reported as 0 nodes
            // rather than as an error.
            Int16 l_i16_Result = Sysinit(priv_i16_NodeBroadcast, EBTransmitFunktion.EB_SYSINIT_NODES, true);
            return l_i16_Result == -23 ? (Int16)0 : l_i16_Result;
        }

        private static Int16 Sysinit(Int16 param_i16_Address, EBTransmitFunktion param_Function, bool param_b_Nodes)
        {
            double l_dbl_Float = 0;
            int l_i32_Integer = 0;
            lock (priv_Lock)
            {
                // The old IDs are dropped first, so after a failed run EBReadID returns -23 for
                // every index.
                priv_ai32_SysinitIDs = new int[0];
                priv_b_SysinitNodes = param_b_Nodes;
                // The number of renumbered devices comes back in Integer and sizes the ID array.
                Int16 l_i16_Result = Transmit(param_i16_Address, param_Function, ref l_dbl_Float, ref l_i32_Integer);
                if (l_i16_Result < 0) return l_i16_Result;

                int[] l_ai32_IDs = new int[l_i32_Integer];
                for (Int16 i = 0; i < l_ai32_IDs.Length; i++)
                    l_ai32_IDs[i] = GetIDNumber(SysinitAddress(i, param_b_Nodes));
                priv_ai32_SysinitIDs = l_ai32_IDs;
                return (Int16)l_ai32_IDs.Length;
            }
        }

        private static Int16 SysinitAddress(Int16 param_i16_Index, bool param_b_Nodes)
        {
            // Modules: index i becomes address i + 1. Nodes: (i + 1) << 8 with low byte 252, so
            // index 0 gives 0x01FC (508) and index 1 gives 0x02FC (764).
            return param_b_Nodes ? (Int16)(((param_i16_Index + 1) << 8) | 252) : (Int16)(param_i16_Index + 1);
        }

        /// <summary>ID of the index-th device of the last (Node)Sysinit, -23 beyond.</summary>
        public static int EBReadID(Int16 param_i16_Index)
        {
            // A local copy of the reference, so a Sysinit that replaces the array meanwhile cannot
            // change it between the bounds check and the read.
            int[] l_ai32_IDs = priv_ai32_SysinitIDs;
            return (param_i16_Index >= 0 && param_i16_Index < l_ai32_IDs.Length) ? l_ai32_IDs[param_i16_Index] : -23;
        }

        /// <summary>
        /// In: 0-based index of the last (Node)Sysinit. Out: the address that device was given
        /// and its ID.
        /// </summary>
        public static Int16 SearchIDAndAssignAddress(ref Int16 ref_i16_Address, out int out_i32_IDNumber)
        {
            out_i32_IDNumber = EBReadID(ref_i16_Address);
            if (out_i32_IDNumber < 0)
                return (Int16)Math.Max(out_i32_IDNumber, Int16.MinValue);
            // Example: after Sysinit found 3 modules, index 2 becomes address 3 with the third ID;
            // after NodeSysinit, index 0 becomes 0x01FC.
            ref_i16_Address = SysinitAddress(ref_i16_Address, priv_b_SysinitNodes);
            return 0;
        }

        /// <summary>
        /// Looks for a master at 254 (EBUW232A/EBUW232 transformer or EB2000). No answer is no
        /// error: out_Master stays null and 0 is returned.
        /// </summary>
        public static Int16 SearchEasyBusMaster(out BusMaster out_Master)
        {
            out_Master = null;
            double l_dbl_Float = 0;
            int l_i32_Integer = 0;
            Int16 l_i16_Result = Transmit(priv_i16_MasterAddress, EBTransmitFunktion.EB_ChangeOutputControlLineReadAddress, ref l_dbl_Float, ref l_i32_Integer);
            // -23 means no master at all. Any status other than 0 and -38 is an error and is
            // returned unchanged.
            if (l_i16_Result == -23) return 0;
            if (l_i16_Result != 0 && l_i16_Result != -38) return l_i16_Result;

            // The version comes from tenths: Float 31 gives "3.1".
            string l_str_Version = ((int)l_dbl_Float / 10).ToString() + "." + ((int)l_dbl_Float % 10).ToString();
            if (l_i32_Integer == priv_i32_MasterEBUW232)
            {
                // -38 on this query: the transformer without alarm output
                bool l_b_AlarmCapable = l_i16_Result == 0;
                out_Master = new BusMaster();
                out_Master.Name = (l_b_AlarmCapable ? "EBUW232A" : "EBUW232") + " Version " + l_str_Version;
                out_Master.ProductRevision = l_dbl_Float / 10.0;
                out_Master.IsBusCapable = l_b_AlarmCapable;
                out_Master.SupportsRemoteInquiry = l_b_AlarmCapable;
                out_Master.AdditionalDelay = 12;
            }
            else if (l_i32_Integer == priv_i32_MasterEB2000 || l_i16_Result == -38)
            {
                // This branch is also taken for any -38 answer whose Integer is not the EBUW232
                // value. The MC name with its version needs the EB2000 Integer and a Float of at
                // least 31; otherwise the plain name is used.
                out_Master = new BusMaster();
                out_Master.Name = (l_i32_Integer == priv_i32_MasterEB2000 && l_dbl_Float >= 31) ? "EB2000 MC Version " + l_str_Version : "EB2000";
                out_Master.ProductRevision = l_dbl_Float / 10.0;
                out_Master.OverwriteConverterType = true;
                out_Master.ConverterType = Pegelwandler.EB2000;
            }
            return 0;
        }

        public static Int16 ModulReset()
        {
            // Without an address the reset goes to the module broadcast.
            return ModulReset(priv_i16_ModuleBroadcast);
        }

        public static Int16 ModulReset(Int16 param_i16_Address)
        {
            double l_dbl_Float = 0;
            int l_i32_Integer = 0;
            return Transmit(param_i16_Address, EBTransmitFunktion.EB_ResetModul, ref l_dbl_Float, ref l_i32_Integer);
        }

        public static Int16 KnotenReset()
        {
            // The same reset function code, sent to the node broadcast.
            return ModulReset(priv_i16_NodeBroadcast);
        }
        #endregion

        #region Dezimalpunkt
        public static Int16 GetDecimalPointPosition(Int16 param_i16_Address, out Int16 out_i16_DecimalPointPosition)
        {
            return ReadShort(param_i16_Address, EBTransmitFunktion.DISPLAY_DECIMALPOINT_READ, out out_i16_DecimalPointPosition);
        }

        public static Int16 SetDecimalPointPosition(Int16 param_i16_Address, Int16 param_i16_DecimalPointPosition)
        {
            double l_dbl_Float = 0;
            int l_i32_Integer = param_i16_DecimalPointPosition;
            return Transmit(param_i16_Address, EBTransmitFunktion.DISPLAY_DECIMALPOINT_WRITE, ref l_dbl_Float, ref l_i32_Integer);
        }

        /// <summary>Decimal places of the measuring range of the module.</summary>
        public static Int16 GetMeasurmentDecimalPointPosition(Int16 param_i16_Address, out Int16 out_i16_DecimalPointPosition)
        {
            return ReadShort(param_i16_Address, EBTransmitFunktion.DISPLAY_LENG_READ, out out_i16_DecimalPointPosition);
        }

        private static Int16 ReadShort(Int16 param_i16_Address, EBTransmitFunktion param_Function, out Int16 out_i16_Value)
        {
            double l_dbl_Float = 0;
            int l_i32_Integer = 0;
            Int16 l_i16_Result = Transmit(param_i16_Address, param_Function, ref l_dbl_Float, ref l_i32_Integer);
            // The Integer answer is truncated to Int16. On error the value is 0, so only the
            // status tells an error apart from a real 0.
            out_i16_Value = l_i16_Result >= 0 ? (Int16)l_i32_Integer : (Int16)0;
            return l_i16_Result;
        }
        #endregion

        #region Logger
        public static EASYBUSCommands.LoggerState LoggerState(Int16 param_i16_Address)
        {
            Int16 l_i16_State;
            Int16 l_i16_Result = ReadShort(param_i16_Address, EBTransmitFunktion.EASYLOG_STATE_READ, out l_i16_State);
            // -38 means the module does not support the logger query, which is reported as no
            // logger rather than as an error.
            if (l_i16_Result == -38) return EASYBUSCommands.LoggerState.loggerStatus_NoLogger;
            if (l_i16_Result < 0) return EASYBUSCommands.LoggerState.loggerStatus_Error;
            // State 0 is idle and 7 is stopped; every other value counts as running.
            switch (l_i16_State)
            {
                case 0: return EASYBUSCommands.LoggerState.Idle;
                case 7: return EASYBUSCommands.LoggerState.loggerStatus_Stopped;
                default: return EASYBUSCommands.LoggerState.loggerStatus_Running;
            }
        }

        public static Int16 StoppLogger(Int16 param_i16_Address)
        {
            double l_dbl_Float = 0;
            // The requested state travels in Integer; stopping sends nothing in Float.
            int l_i32_Integer = (int)EASYBUSCommands.LoggerState.loggerStatus_Stopped;
            return Transmit(param_i16_Address, EBTransmitFunktion.EASYLOG_STATE_WRITE, ref l_dbl_Float, ref l_i32_Integer);
        }

        /// <summary>Starts recording; loggerStart_Alles erases the stored records first.</summary>
        public static Int16 StartLogger(Int16 param_i16_Address, LoggerStartCase param_StartCase)
        {
            // The start case travels in Float and the running state in Integer, using the same
            // write function as StoppLogger.
            double l_dbl_Float = (double)param_StartCase;
            int l_i32_Integer = (int)EASYBUSCommands.LoggerState.loggerStatus_Running;
            return Transmit(param_i16_Address, EBTransmitFunktion.EASYLOG_STATE_WRITE, ref l_dbl_Float, ref l_i32_Integer);
        }
        #endregion

        #region EB3000 Kanäle
        // one parameter of a node: command 208 with the selector in Float, the value in Integer
        internal static Int16 EB3000Parameter(Int16 param_i16_NodeAddress, int param_i32_Selector, ref int ref_i32_Value)
        {
            // The selector goes in Float; Integer carries the value out and the node's answer
            // back.
            double l_dbl_Selector = param_i32_Selector;
            return Transmit(param_i16_NodeAddress, EBTransmitFunktion.au8_EB3000Parameter, ref l_dbl_Selector, ref ref_i32_Value);
        }

        /// <summary>Registry slot 0..25 of the node: address of the module (255 = empty).</summary>
        public static Int16 EB3000GetChannelAddres(Int16 param_i16_NodeAddress, out Int16 out_i16_ChannelAddress, Int16 param_i16_ChannelIndex)
        {
            int l_i32_Value = 0;
            // Indexes 0..25 map to selectors 0x2401..0x241A. On error the slot is reported as 255,
            // the empty marker.
            Int16 l_i16_Result = EB3000Parameter(param_i16_NodeAddress, priv_i32_ADR_LeseRegistrierung1 + param_i16_ChannelIndex + 1, ref l_i32_Value);
            out_i16_ChannelAddress = l_i16_Result >= 0 ? (Int16)l_i32_Value : (Int16)255;
            return l_i16_Result;
        }

        public static Int16 EB3000SetChannelAddres(Int16 param_i16_NodeAddress, Int16 param_i16_ChannelAddress, Int16 param_i16_ChannelIndex)
        {
            int l_i32_Value = param_i16_ChannelAddress;
            // The write selector is the read selector plus 0x10000, e.g. index 0 gives 0x12401.
            return EB3000Parameter(param_i16_NodeAddress, priv_i32_ADR_LeseRegistrierung1 + priv_i32_Schreiben + param_i16_ChannelIndex + 1, ref l_i32_Value);
        }

        /// <summary>
        /// Looks through the registry slots of the node at param_i16_EB3000Address for the module
        /// address (the caller, cl_COMPort, asks node by node). true: ref_i16_MemoryLocation tells the slot.
        /// </summary>
        public static bool EB3000IsModuleRegistered(Int16 param_i16_EB3000Address, Int16 param_i16_ModuleAddress, ref Int16 ref_i16_MemoryLocation)
        {
            // Up to 26 bus turns; the first matching slot wins, slots whose read fails are
            // skipped, and ref_i16_MemoryLocation is unchanged when nothing matches.
            for (Int16 s = 0; s < priv_i16_RegistrySlots; s++)
            {
                Int16 l_i16_Address;
                if (EB3000GetChannelAddres(param_i16_EB3000Address, out l_i16_Address, s) >= 0 && l_i16_Address == param_i16_ModuleAddress)
                {
                    ref_i16_MemoryLocation = s;
                    return true;
                }
            }
            return false;
        }

        public static Int16 EB3000GetChannelLED(Int16 param_i16_NodeAddress, Int16 param_i16_ChannelIndex, out Int16 out_i16_Value)
        {
            int l_i32_Value = 0;
            Int16 l_i16_Result = EB3000Parameter(param_i16_NodeAddress, GerätespezifischeCodes.EB3000.ADR_LeseKanalEinheitenLED1 + param_i16_ChannelIndex, ref l_i32_Value);
            // The value is set whatever the status, so read it only after checking the result.
            out_i16_Value = (Int16)l_i32_Value;
            return l_i16_Result;
        }

        public static Int16 EB3000SetChannelLED(Int16 param_i16_NodeAddress, Int16 param_i16_ChannelIndex, ref Int16 ref_i16_Value)
        {
            int l_i32_Value = ref_i16_Value;
            Int16 l_i16_Result = EB3000Parameter(param_i16_NodeAddress, GerätespezifischeCodes.EB3000.ADR_KanalEinheitenLED1 + param_i16_ChannelIndex, ref l_i32_Value);
            // On success or -44 the caller gets the value the node answered with, which on -44 can
            // differ from the one sent.
            if (l_i16_Result >= 0 || l_i16_Result == -44)
                ref_i16_Value = (Int16)l_i32_Value;
            return l_i16_Result;
        }

        /// <summary>Two characters of the auxiliary display; the low byte is the first one.</summary>
        public static Int16 EB3000GetChannelAuxDisplay(Int16 param_i16_NodeAddress, Int16 param_i16_ChannelIndex, out string out_str_Value)
        {
            int l_i32_Value = 0;
            Int16 l_i16_Result = EB3000Parameter(param_i16_NodeAddress, GerätespezifischeCodes.EB3000.ADR_LeseKanalHilfsDisplayAndLED1 + param_i16_ChannelIndex, ref l_i32_Value);
            out_str_Value = AuxText(l_i32_Value);
            return l_i16_Result;
        }

        public static Int16 EB3000SetChannelAuxDisplay(Int16 param_i16_NodeAddress, Int16 param_i16_ChannelIndex, ref string ref_str_Value)
        {
            string l_str = (ref_str_Value ?? "") + "\0\0";
            // Two NULs are appended so that empty or one-character input still has two characters;
            // only the first two count. Example: "AB" gives ('B' << 8) | 'A' = 0x4241.
            int l_i32_Value = (priv_Encoding.GetBytes(l_str.Substring(1, 1))[0] << 8) | priv_Encoding.GetBytes(l_str.Substring(0, 1))[0];
            Int16 l_i16_Result = EB3000Parameter(param_i16_NodeAddress, GerätespezifischeCodes.EB3000.ADR_SetzeKanalHilfsDisplayAndLED1 + param_i16_ChannelIndex, ref l_i32_Value);
            if (l_i16_Result >= 0 || l_i16_Result == -44)
                ref_str_Value = AuxText(l_i32_Value);
            return l_i16_Result;
        }

        private static string AuxText(int param_i32_Value)
        {
            // Low byte first: 0x4241 gives "AB", and zero bytes become NUL characters in the
            // result.
            return priv_Encoding.GetString(new byte[] { (byte)(param_i32_Value & 0xFF), (byte)((param_i32_Value >> 8) & 0xFF) });
        }

        /// <summary>Channel timeout in seconds.</summary>
        public static Int16 EB3000GetChannelTimeOut(Int16 param_i16_NodeAddress, Int16 param_i16_ChannelIndex, out double out_dbl_Value)
        {
            return EB3000GetTime(param_i16_NodeAddress, GerätespezifischeCodes.EB3000.ADR_LeseKanalTimeOut1 + param_i16_ChannelIndex, out out_dbl_Value);
        }

        public static Int16 EB3000SetChannelTimeOut(Int16 param_i16_NodeAddress, Int16 param_i16_ChannelIndex, ref double ref_dbl_Value)
        {
            return EB3000SetTime(param_i16_NodeAddress, GerätespezifischeCodes.EB3000.ADR_SetzeKanalTimeOut1 + param_i16_ChannelIndex, ref ref_dbl_Value);
        }

        /// <summary>Display time of the channel in seconds, 0 = off.</summary>
        public static Int16 EB3000GetChannelDisplayTime(Int16 param_i16_NodeAddress, Int16 param_i16_ChannelIndex, out double out_dbl_Value)
        {
            return EB3000GetTime(param_i16_NodeAddress, GerätespezifischeCodes.EB3000.ADR_LeseKanalAnzeigeDauer1 + param_i16_ChannelIndex, out out_dbl_Value);
        }

        public static Int16 EB3000SetChannelDisplayTime(Int16 param_i16_NodeAddress, Int16 param_i16_ChannelIndex, ref double ref_dbl_Value)
        {
            return EB3000SetTime(param_i16_NodeAddress, GerätespezifischeCodes.EB3000.ADR_SetzeKanalAnzeigeDauer1 + param_i16_ChannelIndex, ref ref_dbl_Value);
        }

        private static Int16 EB3000GetTime(Int16 param_i16_NodeAddress, int param_i32_Selector, out double out_dbl_Value)
        {
            int l_i32_Value = 0;
            Int16 l_i16_Result = EB3000Parameter(param_i16_NodeAddress, param_i32_Selector, ref l_i32_Value);
            // The answer is decoded from the bus integer format by Conversions after a cast to
            // ushort, so only its low 16 bits count. On error the time is 0.
            out_dbl_Value = l_i16_Result >= 0 ? Conversions.ConvertFromEASYBusInteger((ushort)l_i32_Value) : 0;
            return l_i16_Result;
        }

        private static Int16 EB3000SetTime(Int16 param_i16_NodeAddress, int param_i32_Selector, ref double ref_dbl_Value)
        {
            // Encoded with Conversions.ConvertToEASYBusInteger (second argument 1). After success
            // or -44, the time is decoded again from the node's answer.
            int l_i32_Value = Conversions.ConvertToEASYBusInteger(ref_dbl_Value, 1);
            Int16 l_i16_Result = EB3000Parameter(param_i16_NodeAddress, param_i32_Selector, ref l_i32_Value);
            if (l_i16_Result >= 0 || l_i16_Result == -44)
                ref_dbl_Value = Conversions.ConvertFromEASYBusInteger((ushort)l_i32_Value);
            return l_i16_Result;
        }
        #endregion

        #region Einheiten und Messarten
        // index = code; [0] German, [1] English; null = unknown code
        private static readonly string[][] priv_astr_Units =
        {
            null,
            new[] { "°C", "°C" }, new[] { "°F", "°F" }, new[] { "K", "K" }, new[] { "%r.F.", "%RH" },
            new[] { "mbar", "mbar" }, new[] { "bar", "bar" }, new[] { "Pa", "Pa" }, new[] { "hPa", "hPa" },
            new[] { "V", "V" }, new[] { "mV", "mV" }, new[] { "mA", "mA" }, new[] { "%", "%" },
            new[] { "Hz", "Hz" }, new[] { "1/min", "rpm" }, new[] { "m/s", "m/s" }, new[] { "l/min", "l/min" },
            new[] { "m³/h", "m³/h" }, new[] { "ppm", "ppm" }, new[] { "lx", "lx" }, new[] { "W", "W" },
            new[] { "kWh", "kWh" }, new[] { "Ω", "Ω" },
        };

        /// <summary>
        /// Same layout as the unit table: index = code, [0] German, [1] English, row 0 null. Codes
        /// 1..14 are defined; for example, 3 is the dew point row.
        /// </summary>
        private static readonly string[][] priv_astr_Measurements =
        {
            null,
            new[] { "Temperatur", "Temperature" }, new[] { "Rel. Feuchte", "Rel. humidity" },
            new[] { "Taupunkt", "Dew point" }, new[] { "Absolutdruck", "Absolute pressure" },
            new[] { "Relativdruck", "Gauge pressure" }, new[] { "Spannung", "Voltage" },
            new[] { "Strom", "Current" }, new[] { "Frequenz", "Frequency" },
            new[] { "Drehzahl", "Speed" }, new[] { "Durchfluss", "Flow" },
            new[] { "Zähler", "Counter" }, new[] { "Leistung", "Power" },
            new[] { "CO2", "CO2" }, new[] { "Beleuchtungsstärke", "Illuminance" },
        };

        private static string TableText(string[][] param_Table, int param_i32_Code, Sprache param_Language)
        {
            // Codes below 1 or beyond the table give "?", so the null row 0 is never indexed.
            // German is chosen for Deutsch and DE, English for every other language. Example: unit
            // code 4 gives "%r.F." or "%RH", 22 gives "Ω", and 23 gives "?".
            if (param_i32_Code <= 0 || param_i32_Code >= param_Table.Length)
                return "?";
            return param_Table[param_i32_Code][(param_Language == Sprache.Deutsch || param_Language == Sprache.DE) ? 0 : 1];
        }

        /// <summary>Unit text of the code in the program language; "?" and -1 when unknown.</summary>
        public static Int16 GetUnit(Int16 param_i16_UnitCode, out string out_str_Unit)
        {
            // The language comes from SystemInformation.SystemLanguage, not from a parameter. No
            // table entry is "?", so -1 only means an unknown code.
            out_str_Unit = TableText(priv_astr_Units, param_i16_UnitCode, SystemInformation.SystemLanguage);
            return out_str_Unit == "?" ? (Int16)(-1) : (Int16)0;
        }

        /// <summary>Display unit of the module with this ID, read from the bus.</summary>
        public static Int16 GetUnit(int param_i32_IDNumber, out string out_str_Unit)
        {
            Int16 l_i16_Code;
            // The argument type picks the overload: an Int16 selects the code overload, and an int
            // selects this ID overload, which reads the module's unit code from the bus.
            Int16 l_i16_Result = ReadByID(param_i32_IDNumber, EBTransmitFunktion.DISPLAY_VALUE_UNIT_READ, out l_i16_Code);
            // Preset to "?" so a bus error still leaves a defined text.
            out_str_Unit = "?";
            return l_i16_Result < 0 ? l_i16_Result : GetUnit(l_i16_Code, out out_str_Unit);
        }

        public static string GetUnitString(Int16 param_i16_UnitCode, Sprache param_Language)
        {
            return TableText(priv_astr_Units, param_i16_UnitCode, param_Language);
        }

        public static Int16 GetMeasurement(Int16 param_i16_MeasurmentCode, out string out_str_Measurement)
        {
            out_str_Measurement = TableText(priv_astr_Measurements, param_i16_MeasurmentCode, SystemInformation.SystemLanguage);
            return out_str_Measurement == "?" ? (Int16)(-1) : (Int16)0;
        }

        /// <summary>Measuring kind shown by the module with this ID, read from the bus.</summary>
        public static Int16 GetMeasurement(int param_i32_IDNumber, out string out_str_Measurement)
        {
            Int16 l_i16_Code;
            // Same overload rule as GetUnit: an int argument reads the measuring code from the
            // bus, and an Int16 argument looks up the table directly.
            Int16 l_i16_Result = ReadByID(param_i32_IDNumber, EBTransmitFunktion.DISPLAY_MEASURMENT_READ, out l_i16_Code);
            out_str_Measurement = "?";
            return l_i16_Result < 0 ? l_i16_Result : GetMeasurement(l_i16_Code, out out_str_Measurement);
        }

        public static string GetMeasurmentString(Int16 param_i16_MeasurmentCode, Sprache param_Language)
        {
            return TableText(priv_astr_Measurements, param_i16_MeasurmentCode, param_Language);
        }

        /// <summary>Code of a measuring kind text (any language); 0 when unknown.</summary>
        public static Int16 GetMeasurmentCode(string param_str_Measurement)
        {
            // Exact, case-sensitive match in either language column. Example: "Dew point" and
            // "Taupunkt" both give 3, while texts written any other way give 0.
            for (Int16 i = 1; i < priv_astr_Measurements.Length; i++)
            {
                if (Array.IndexOf(priv_astr_Measurements[i], param_str_Measurement) >= 0)
                    return i;
            }
            return 0;
        }

        private static Int16 ReadByID(int param_i32_IDNumber, EBTransmitFunktion param_Function, out Int16 out_i16_Value)
        {
            out_i16_Value = 0;
            // Two bus turns: address from ID, then the read. An address error is returned
            // unchanged with the value 0.
            Int16 l_i16_Address = GetAddress(param_i32_IDNumber);
            if (l_i16_Address < 0) return l_i16_Address;
            return ReadShort(l_i16_Address, param_Function, out out_i16_Value);
        }
        #endregion

        #region Fehlertexte
        /// <summary>Text of a bus status code, param_i16_Language = (short)Sprache.</summary>
        public static string GetErrorMessage(Int16 param_i16_ErrorCode, double param_dbl_Value, Int16 param_i16_Language)
        {
            // The language short is cast to Sprache unchanged, so it has to be one of that enum's
            // values.
            return EasyBusFehlerMeldungen.GetEasybusFehlermeldung(param_i16_ErrorCode, param_dbl_Value, (Sprache)param_i16_Language);
        }

        public static string GetErrorMessage(Int16 param_i16_ErrorCode, Int16 param_i16_Language)
        {
            // Without a value, the error text is built with 0.
            return GetErrorMessage(param_i16_ErrorCode, 0, param_i16_Language);
        }
        #endregion
    }
}
