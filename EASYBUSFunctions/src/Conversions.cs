using System;
using System.Globalization;

namespace EASYBUSFunctions
{
    /// <summary>
    /// Conversions of the values that travel over the EASYBus: ID numbers, the 16 bit EASYBus
    /// integer of the EB3000 channel times, hex texts and the image keys of the structure tree.
    /// An ID number holds the device family in bits 27..20 and the serial in bits 19..0.
    /// </summary>
    public static class Conversions
    {
        #region ID-Nummern

        /// <summary>Device family of an ID number (bits 27..20).</summary>
        internal static int GetFamily(int param_i32_IDNumber)
        {
            return (param_i32_IDNumber >> 20) & 0xFF;
        }

        /// <summary>
        /// Display text of an ID number, eight hex digits ("01000123"). Negative error codes give
        /// their two's-complement pattern, so every value goes back through GetIDNumberFromString.
        /// </summary>
        public static string GetIDNumberAsString(int param_i32_IDNumber)
        {
            return param_i32_IDNumber.ToString("X8");
        }

        /// <summary>
        /// Inverse of GetIDNumberAsString. A leading "0x", spaces and dashes are ignored.
        /// Text that is no hex number gives -1.
        /// </summary>
        public static int GetIDNumberFromString(string param_str_IDNumber)
        {
            if (param_str_IDNumber == null) return -1;
            string l_str = param_str_IDNumber.Replace(" ", "").Replace("-", "");
            if (l_str.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) l_str = l_str.Substring(2);
            uint l_ui32;
            if (l_str.Length == 0 || l_str.Length > 8 || !uint.TryParse(l_str, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out l_ui32))
                return -1;
            return unchecked((int)l_ui32);
        }

        /// <summary>
        /// The channels of a multi-channel module have consecutive ID numbers after the head;
        /// the ID param_i16_Index channels further on.
        /// </summary>
        public static int GetFollowingIDNumber(int param_i32_IDNumber, short param_i16_Index)
        {
            return param_i32_IDNumber + param_i16_Index;
        }

        public static int GetPreviousIDNumber(int param_i32_IDNumber)
        {
            return GetPreviousIDNumber(param_i32_IDNumber, 1);
        }

        public static int GetPreviousIDNumber(int param_i32_IDNumber, short param_i16_Index)
        {
            return param_i32_IDNumber - param_i16_Index;
        }

        /// <summary>Loggers (EASYLOG family 0x23) keep measured data and can be started/stopped.</summary>
        public static bool IsLogger(int param_i32_IDNumber)
        {
            return param_i32_IDNumber >= 0 && GetFamily(param_i32_IDNumber) == 0x23;
        }

        #endregion

        #region EASYBus-Integer

        // bits 15..14: decimal places 0..3, bits 13..0: mantissa 0..16383
        private const int priv_i32_MaxMantissa = 0x3FFF;

        /// <summary>
        /// Packs a value into the 16 bit EASYBus integer with up to param_i32_DecimalPointPosition
        /// decimal places. Places are dropped as long as the mantissa does not fit; values beyond
        /// 16383 are capped. 8 s with one place gives 0x4050.
        /// </summary>
        public static int ConvertToEASYBusInteger(double param_dbl_Value, int param_i32_DecimalPointPosition)
        {
            int l_i32_DP = Math.Max(0, Math.Min(3, param_i32_DecimalPointPosition));
            double l_dbl_Value = Math.Abs(param_dbl_Value);
            double l_dbl_Mantissa = Math.Round(l_dbl_Value * Math.Pow(10, l_i32_DP), MidpointRounding.AwayFromZero);
            while (l_dbl_Mantissa > priv_i32_MaxMantissa && l_i32_DP > 0)
            {
                l_i32_DP--;
                l_dbl_Mantissa = Math.Round(l_dbl_Value * Math.Pow(10, l_i32_DP), MidpointRounding.AwayFromZero);
            }
            int l_i32_Mantissa = (int)Math.Min(l_dbl_Mantissa, priv_i32_MaxMantissa);
            return (l_i32_DP << 14) | l_i32_Mantissa;
        }

        public static double ConvertFromEASYBusInteger(ushort param_ui16_Value)
        {
            int l_i32_DP = param_ui16_Value >> 14;
            return (param_ui16_Value & priv_i32_MaxMantissa) / Math.Pow(10, l_i32_DP);
        }

        /// <summary>Four hex digits, as the layout file stores the serial number halves.</summary>
        public static string GetHexString(ushort param_ui16_Value)
        {
            return param_ui16_Value.ToString("X4");
        }

        #endregion

        #region ImageKeys (keys of the icons loaded by cl_EasyBusStruktur)

        public static string GetImageKeyFromIDNumber(int param_i32_IDNumber)
        {
            if (param_i32_IDNumber < 0) return "?";
            switch (GetFamily(param_i32_IDNumber))
            {
                case 0x10: return "T";
                case 0x11: return "F";
                case 0x12: return "D";
                case 0x13: return "NORMSIGNAL";
                case 0x14: return "IMPULS";
                case 0x20: return "REGLER";
                case 0x23: return "T";
                case 0x30: return "SWITCH";
                case 0x90: return "EB3000";
                default: return "?";
            }
        }

        public static string GetImageKeyFromUnitCode(short param_i16_UnitCode)
        {
            switch (param_i16_UnitCode)
            {
                case 1: case 2: case 3: return "°";
                case 4: return "F";
                case 5: case 6: case 7: case 8: return "D";
                case 9: case 10: case 11: return "NORMSIGNAL";
                case 12: return "%";
                case 13: case 14: case 20: case 21: return "IMPULS";
                case 15: case 16: case 17: return "DURCHFLUSS";
                case 18: return "PPM";
                case 22: return "R";
                default: return "?";
            }
        }

        public static string GetImageKeyFromMeasuringKind(short param_i16_MeasuringKind)
        {
            switch (param_i16_MeasuringKind)
            {
                case 1: return "T";
                case 2: return "F";
                case 3: return "TF";
                case 4: case 5: return "D";
                case 6: case 7: return "NORMSIGNAL";
                case 8: case 9: case 11: case 12: return "IMPULS";
                case 10: return "DURCHFLUSS";
                case 13: return "CO2";
                default: return "?";
            }
        }

        #endregion
    }
}
