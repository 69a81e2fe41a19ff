using System;
using System.Globalization;
using System.Windows.Forms;
using static ErrorLogging.ErrorLogging;

namespace Display {
    public class TextAnzeige : TextBox {
        #region Deklarationen

        const string SonderZeichen = "\b\r";
        const string ErlaubteZeichen = " 0123456789AbCcdEFgHhIJLoPqrStUuvY-_.,\\/^°" + SonderZeichen;
        const string str_Version = "0.0.0.1";


        int int_Digits;

        #endregion

        #region Methoden

        public TextAnzeige() {
            KeyPress += new KeyPressEventHandler(__KeyPress);

            Width = 40;
            InitializeComponents();
        }

        public string Version {
            get {
                return str_Version;
            }
        }

        /// <summary>
        /// Sets all private values to their default value. ReadOnly properties are changeable 
        /// internally in this method.
        /// </summary>
        private void InitializeComponents() {


            int_Digits = 2;
            // Setting the property here does nothing beyond the field assignment above, because
            // the setter performs no other checks.
            Digits = 2;

            AcceptsReturn = false;
            AcceptsTab = false;
        }

        private void __KeyPress(object sender, KeyPressEventArgs e) {

            if (e.KeyChar == '\r') {
                OnLeave(new EventArgs());
            }
            else {
                if (ErlaubteZeichen.Contains(e.KeyChar.ToString())) {
                    if (!SonderZeichen.Contains(e.KeyChar.ToString())) {  // Sonderzeichen= Return/Backspace
                        // When the box is full, a key replaces the text only if more than one
                        // character is selected. Otherwise it is refused. Backspace and Enter are
                        // never blocked.
                        if (Text.Length >= Digits) {
                            if (SelectionLength > 1) {
                                // Dafür gibt es keinen ersichtlichen Grund, aber ohne
                                // die If-Abfrage verhält sich das Feld waell sonderlich
                                // und nervig.

                                Text = "";
                                SelectionStart = 0;
                            }
                            else {
                                e.KeyChar = (char)0;
                            }

                        }
                    }
                }
                else {
                    e.KeyChar = (char)0;
                }
            }
        }

        public void SetText(string param_str_Text) {
            Text = param_str_Text;
        }
        #endregion

        #region Eigenschaften

        public int Digits {
            get {
                return int_Digits;
            }
            set {
                int_Digits = value;
            }
        }

        public short GetAsciiCodeOfDigit(int param_int_Digit) {
            // int Digit kann 0..Digits-1 betragen!


            if (Text != null) {
                // Positions outside 0 to Digits-1, or beyond the text, return 0 instead of
                // throwing.
                if (Digits > param_int_Digit) {
                    if (param_int_Digit >= 0) {
                        if (Text.Length > param_int_Digit) {
                            char[] ch_Char = Text.ToCharArray(param_int_Digit, 1);
                            return Convert.ToInt16(ch_Char[0]);
                        }
                    }
                }
            }
            return 0;
        }

        public char GetAsciiCharOfDigit(int param_int_Digit) {
            // int Digit kann 0..Digits-1 betragen!


            if (Text != null) {
                if (Digits > param_int_Digit) {
                    if (param_int_Digit >= 0) {
                        if (Text.Length > param_int_Digit) {
                            char[] ch_Char = Text.ToCharArray(param_int_Digit, 1);
                            return ch_Char[0];
                        }
                    }
                }
            }
            return (char)0;
        }

        /// <summary>
        /// GetValueOfText() interpretiert die ersten 2 Zeichen als eine hex-Zahl und wandelt sie in eine dezimal-Zahl um.
        /// </summary>
        /// <returns></returns>
        public short GetDecimalValueOfText() {
            if (Text != null) {
                if (Text.Length >= 2) {
                    char[] ch_Char = Text.ToCharArray();
                    short i16_Char1 = Convert.ToInt16(ch_Char[0]);
                    short i16_Char2 = Convert.ToInt16(ch_Char[1]);
                    // The second character's hex code comes first, so the first character is the
                    // low byte. Example: "AB" is 0x41, 0x42, which gives "4241" and 0x4241. Each
                    // code is padded to two hex digits, as SetDecimalValueOfText splits them.
                    string str_Hex = i16_Char2.ToString("x2") + i16_Char1.ToString("x2");
                    return short.Parse(str_Hex, System.Globalization.NumberStyles.HexNumber);

                }
            }
            return -1;
        }

        /// <summary>
        /// SetDecimalValueOfText interpretiert <paramref name="param_i16_DecimalValue"/> als die ersten 2 Zeichen einer hex-Zahl
        /// und wandelt sie in ASCII-Zeichen um. Diese wiederum werden gedreht, so das das erste Zeichen das niederwertigere ist.
        /// </summary>
        /// <param name="param_i16_DecimalValue"></param>
        /// <returns></returns>
        public string SetDecimalValueOfText(short param_i16_DecimalValue) {
            Text = "";
            string str_Hex = param_i16_DecimalValue.ToString("x4");
            char[] ch_Char = new char[2];
            short i16_Char;
            // This needs exactly four hex digits, so the hex string is padded to four digits.
            i16_Char = short.Parse(str_Hex.Remove(2, 2), System.Globalization.NumberStyles.HexNumber);
            ch_Char[0] = Convert.ToChar(i16_Char);
            i16_Char = short.Parse(str_Hex.Remove(0, 2), System.Globalization.NumberStyles.HexNumber);
            ch_Char[1] = Convert.ToChar(i16_Char);
            // The high byte comes first from the hex string, and the characters are swapped so the
            // first character holds the low byte. This is the reverse of GetDecimalValueOfText.
            str_Hex = ch_Char[1].ToString() + ch_Char[0].ToString();
            Text = str_Hex;
            return str_Hex;

        }

        #endregion
    }
}
