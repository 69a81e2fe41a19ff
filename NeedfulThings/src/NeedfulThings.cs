using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace NeedfulThings
{
    #region Functions
    public static class Functions
    {
        /// <summary>
        /// Raises the event the way the project's own RaiseEvent methods do: the arguments travel
        /// as the sender (an object[]), the event arguments are null. Handlers cast the sender back,
        /// e.g. (object[])sender with the message text at index 0. Without subscribers nothing
        /// happens.
        /// </summary>
        public static void RaiseEvent(EventHandler param_Handler, params object[] param_Args)
        {
            EventHandler l_Handler = param_Handler;
            if (l_Handler != null)
            {
                l_Handler(param_Args, null);
            }
        }
    }
    #endregion

    #region Conversions
    public static class Conversions
    {
        /// <summary>
        /// Maps a number onto the enum with the same value. A number without a member is kept as
        /// it is (the enum then holds that value and ToString() gives the number), as a cast would.
        /// </summary>
        public static T NumToEnum<T>(int param_i32_Value)
        {
            return (T)Enum.ToObject(typeof(T), param_i32_Value);
        }

        /// <summary>
        /// The devices send 16-bit patterns; this reads one as signed value: 65436 becomes -100.
        /// </summary>
        public static short ConvertFromUInt16(ushort param_ui16_Value)
        {
            return unchecked((short)param_ui16_Value);
        }

        /// <summary>
        /// Counterpart of ConvertFromUInt16 before sending: -100 becomes 65436.
        /// </summary>
        public static int ConvertFromInt16(short param_i16_Value)
        {
            return unchecked((ushort)param_i16_Value);
        }

        public static bool IsBitSet(int param_i32_Value, int param_i32_Bit)
        {
            return ((param_i32_Value >> param_i32_Bit) & 1) == 1;
        }

        /// <summary>
        /// The two characters of a bus value, first character in the low byte: 0x4241 gives "AB".
        /// Zero bytes are no characters, so 0 gives "".
        /// </summary>
        public static string GetStringFromASCIIValue(int param_i32_Value)
        {
            StringBuilder l_Text = new StringBuilder();
            for (int i32_Byte = 0; i32_Byte < 2; i32_Byte++)
            {
                byte ui8_Char = (byte)(param_i32_Value >> (8 * i32_Byte));
                if (ui8_Char != 0)
                {
                    l_Text.Append((char)ui8_Char);
                }
            }
            return l_Text.ToString();
        }

        /// <summary>
        /// The ASCII bytes of the text; a text that was never set (null) has none.
        /// </summary>
        public static byte[] GetASCIIByteFromString(string param_str_Value)
        {
            if (param_str_Value == null)
            {
                return new byte[0];
            }
            return Encoding.ASCII.GetBytes(param_str_Value);
        }

        /// <summary>
        /// Reads a number written with SystemInfo.DecimalPointSeperator, i.e. in the current culture.
        /// </summary>
        public static double ConvertStringToDouble(string param_str_Value)
        {
            return Convert.ToDouble(param_str_Value, CultureInfo.CurrentCulture);
        }
    }
    #endregion

    #region SystemInfo
    public static class SystemInfo
    {
        /// <summary>
        /// The decimal separator of the current culture ("," in German, "." in English).
        /// </summary>
        public static string DecimalPointSeperator
        {
            get { return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; }
        }

        /// <summary>
        /// The working directory without a trailing separator; callers append "\\" and the file name.
        /// </summary>
        public static string CurrentDirectory
        {
            get { return Directory.GetCurrentDirectory(); }
        }
    }
    #endregion
}
