/*
 * Turns a WinForms TextBox into a fixed-width numeric display field with Digits digit places (four
 * by default) and an optional number of places after a decimal separator. Keystrokes are filtered
 * in the KeyPress handler. On Leave or Return, the text is parsed into a signed integer part
 * (int_Vorkomma) and a scaled fractional part (int_Nachkomma), then rebuilt from them, and the
 * Value getter recombines these two fields. Setting MaxValue above zero switches both handlers to
 * a plain integer mode capped at that value. The DecimalPointPosition setter (for values of zero
 * or more), the Digits setter, SetValue and a successful SetText each end by running the Leave
 * handler, so the text is normalized again after every programmatic change, and SetValue keeps the
 * requested number in dbl_Value, whose sign restores a minus that an integer part of zero cannot
 * carry.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using static ErrorLogging.ErrorLogging;

namespace Display {
    public class DigitAnzeigeAltMitDPErgänzung : TextBox {

        #region Deklarationen

        /// <summary>
        /// Backspace and Return pass the character filter but skip the editing rules in KeyPress;
        /// Return triggers the Leave handling instead.
        /// </summary>
        const string SonderZeichen = "\b\r";
        /// <summary>
        /// Digits plus the two special keys. InitializeComponents appends the current UI culture's
        /// number decimal separator and its plus and minus signs, so a '.' or ',' key is only
        /// accepted when that culture's separator contains it.
        /// </summary>
        string ErlaubteZeichen = "0123456789" + SonderZeichen;
        const string str_Version = "0.0.0.1";

        /// <summary>
        /// Working copy of the accepted text in SetText, from which the decimal point position is
        /// worked out.
        /// </summary>
        string str_Text;
        string str_DecimalPointSeparator;

        short i16_MaxLeadingDigitWhenNegative;

        /// <summary>
        /// Length limit used by the key and text checks: Digits, plus one for a separator and one
        /// more for a minus sign, e.g. 6 for "-12.34" with four digits. It is separate from the
        /// TextBox MaxLength, which only integer mode sets.
        /// </summary>
        int int_MaxLength;

        /// <summary>
        /// Integer part of the displayed number, including its sign; -12 for "-12.34".
        /// </summary>
        int int_Vorkomma;
        /// <summary>
        /// Fractional digits read as an integer, scaled to int_DecimalPointPosition places: 34 for
        /// "12.34" and 50 for "1.5" at two places. It carries no sign of its own.
        /// </summary>
        int int_Nachkomma;

        /// <summary>
        /// Number of digits after the separator, 0 for none; 2 corresponds to the mask "##.##".
        /// </summary>
        int int_DecimalPointPosition;

        int int_Digits;

        /// <summary>
        /// The constructor sets -1; any value above zero, set through MaxValue, switches KeyPress
        /// and Leave to integer mode.
        /// </summary>
        int int_MaxValue;
        /// <summary>
        /// Both counts are updated only by the DecimalPointPosition setter: the after-count equals
        /// the position, the before-count is Digits minus it.
        /// </summary>
        int int_DigitsAfterDecimalPoint;
        int int_DigitsBeforeDecimalPoint;
        /// <summary>
        /// Last number given to SetValue or ValueAsString; only its sign is read, by Value and
        /// ValueAsString, to put back a minus that is lost when the integer part is 0.
        /// </summary>
        double dbl_Value;

        /// <summary>
        /// Defaults to true; SetText with a mask update also forces it on for a negative number.
        /// </summary>
        bool b_AllowNegativeValues;

        #endregion

        #region Methoden

        /// <summary>
        /// Registers the key filter and the Leave normalization and leaves MaxValue at -1, so the
        /// control starts in decimal mode.
        /// </summary>
        public DigitAnzeigeAltMitDPErgänzung() {
            KeyPress += new KeyPressEventHandler(__KeyPress);
            Leave += new EventHandler(__Leave);

            Width = 40;
            int_MaxValue = -1;
            InitializeComponents();
        }

        public int DigitValue {
            get {
                try {
                    // Strips both separators and reads the digits as one integer, so "12.34" gives
                    // 1234 and "-1.5" gives -15; empty or non-numeric text makes the conversion
                    // throw and 0 is returned.
                    return Convert.ToInt32(Text.Replace(",", "").Replace(".", ""));
                } catch {
                    return 0;
                }
            }
        }

        private void EasyBusDisplay_Load(object sender, EventArgs e) {

        }
        public string Version {
            get {
                return str_Version;
            }
        }

        /// <summary>
        /// DigitsAfterDecimalPoint returns how many digits are allowed after the decimal point. It is not possible to set this value.
        /// </summary>
        public int DigitCountAfterDecimalPoint {
            get {
                return int_DigitsAfterDecimalPoint;
            }

        }

        /// <summary>
        /// DigitsBeforeDecimalPoint returns how many digits are allowed before the decimal point (not counting leading zeros). It is not possible to set this value.
        /// </summary>
        public int DigitCountBeforeDecimalPoint {
            get {
                return int_DigitsBeforeDecimalPoint;
            }

        }

        /// <summary>
        /// Returns the displayed value. The value is negative when the last value set was negative.
        /// </summary>
        public double Value {
            get {
                // Recombines the stored parts: the fraction is int_Nachkomma divided by 10 to the
                // power of the position, takes the integer part's sign and is added to it.
                // Example: int_Vorkomma -1, int_Nachkomma 5, position 1 gives 0.5, then -0.5, then
                // -1.5.
                double d = int_Nachkomma * Math.Pow(10, (-1 * int_DecimalPointPosition));
                if (int_Vorkomma < 0) {
                    d = -d;
                }
                d += int_Vorkomma;
                d = Math.Round(d, Digits);
                // An integer part of 0 has no sign, so the sign of the last set value decides.
                // Example: parts 0 and 5 at position 1 give 0.5, returned as -0.5 when SetValue
                // was given -0.5.
                if (dbl_Value < 0 && d > 0) {
                    return -1 * d;
                }
                return d;
            }
            set {
                // Picks the decimal places from the value's text: the unsigned digits are
                // left-padded with zeros to Digits (plus one for a separator), and with the
                // separator at index i, 4 minus i places are used. Example: 1.5 becomes "001.5",
                // the separator sits at index 3 and one place is used; 12.34 gives index 2 and two
                // places. When the configured separator is not found, the current position is
                // kept.
                string str = value.ToString();
                short i16_Digits = (short)Digits;

                if (str.IndexOf(DecimalPointSeperatorCharacter) >= 0) {
                    i16_Digits = (short)(Digits + 1);
                }
                str = str.Replace("-", "");
                while (str.Length < i16_Digits) {
                    str = "0" + str;
                }
                int i = str.IndexOf(DecimalPointSeperatorCharacter);
                if (i > 0) {
                    SetValue(value, (short)(4 - i));
                } else {
                    SetValue(value, (short)int_DecimalPointPosition);
                }

            }
        }
        /// <summary>
        /// When set to true, a negative value may be entered into the display cell.
        /// The default value is true.
        /// </summary>
        public bool AllowNegativeValues {
            get {
                return b_AllowNegativeValues;
            }

            set {
                b_AllowNegativeValues = value;
            }
        }

        /// <summary>
        /// Sets all private values to their default value. ReadOnly properties are changeable 
        /// internally in this method.
        /// </summary>
        private void InitializeComponents() {


            int_MaxLength = 4;

            int_Vorkomma = 0;
            int_Nachkomma = 0;

            int_DecimalPointPosition = 0;

            int_Digits = 4;
            ErlaubteZeichen += CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator.ToString() +
                             CultureInfo.CurrentUICulture.NumberFormat.PositiveSign.ToString() +
                             CultureInfo.CurrentUICulture.NumberFormat.NegativeSign.ToString();
            i16_MaxLeadingDigitWhenNegative = 1;

            b_AllowNegativeValues = true;
            str_Text = "0000";
            // The separator starts as the UI culture's currency decimal separator;
            // DecimalPointSeperatorString or DecimalPointSeperatorCharacter can change it later to
            // '.' or ','.
            str_DecimalPointSeparator = CultureInfo.CurrentUICulture.NumberFormat.CurrencyDecimalSeparator;

            AcceptsReturn = false;
            AcceptsTab = false;
        }

        /// <summary>
        /// Filters each typed character. Characters outside ErlaubteZeichen are refused and Return
        /// runs the Leave handling; in decimal mode the handler inserts the separator
        /// automatically, toggles the minus sign and enforces int_MaxLength and the number of
        /// decimal places. A key is refused by replacing it with (char)0.
        /// </summary>
        private void __KeyPress(object sender, KeyPressEventArgs e) {
            int i_SelStart;
            int i_DigitsMount;
            int i_DigitsAfter;

            if (ErlaubteZeichen.Contains(e.KeyChar.ToString())) {

                if (e.KeyChar != '\r') {
                    // Decimal mode; the other branch handles MaxValue above zero.
                    if (int_MaxValue <= 0) {
                        // Recomputed for each key: Digits, plus one while the text holds a
                        // separator.
                        int_MaxLength = int_Digits;
                        if (Text.Contains(str_DecimalPointSeparator)) {
                            int_MaxLength++;
                        }

                        if (ErlaubteZeichen.Contains(e.KeyChar.ToString())) {

                            // In decimal mode, backspace skips all editing rules and reaches the
                            // TextBox unchanged.
                            if (!SonderZeichen.Contains(e.KeyChar.ToString())) {
                                i_SelStart = SelectionStart;

                                // The caret index is reduced to count digits only, so it can be
                                // compared with DecimalPointPositionInString while a minus leads
                                // the text.
                                if (Text.Contains("-"))
                                {
                                    i_SelStart--;
                                }

                                //Insert decimal point

                                if (DecimalPointPositionInString != 0) {
                                    // With a decimal position set, a '.' or ',' key becomes the
                                    // configured separator if none is present yet, and a second
                                    // one is refused. On empty text a "0" is written first, so the
                                    // result reads "0." rather than starting with the separator.
                                    if (e.KeyChar == '.' || e.KeyChar == ',') {
                                        if (!Text.Contains(DecimalPointSeperatorString)) {
                                            e.KeyChar = DecimalPointSeperatorCharacter;
                                            if (Text.Length == 0) {
                                                Text = "0";
                                                SelectionStart = i_SelStart + 1;
                                            }
                                        }
                                        else {
                                            e.KeyChar = (char)0;
                                        }
                                    }
                                    else if (i_SelStart == DecimalPointPositionInString &&
                                        !Text.Contains(DecimalPointSeperatorString)) {
                                        // When the caret reaches the separator slot, the separator
                                        // is appended and the caret moved past it, one place
                                        // further when a minus leads. Example: four digits and one
                                        // place: after "123" the next digit lands behind an
                                        // automatic "." and gives "123.4".
                                        Text += DecimalPointSeperatorString;
                                        SelectionStart = Text.Contains("-") ? i_SelStart + 2 : i_SelStart + 1;
                                    }
                                }

                                //Allow - sign

                                if (b_AllowNegativeValues) {
                                    // Recomputes the limit: Digits, plus one when a decimal
                                    // position is set and one more while a minus is present.
                                    if (DecimalPointPositionInString > 0) {
                                        int_MaxLength = int_Digits + 1;
                                    }
                                    else {
                                        int_MaxLength = int_Digits;
                                    }

                                    if (Text.Contains("-")) {
                                        int_MaxLength++;
                                    }

                                    // The minus key toggles a leading minus without inserting
                                    // itself. Removal drops the first character, relying on the
                                    // minus being kept in front by the insertion here, and
                                    // int_MaxLength follows each change.
                                    if (e.KeyChar == '-') {
                                        if (!Text.Contains("-")) {
                                            Text = Text.Insert(0, "-");
                                            e.KeyChar = (char)0;
                                            SelectedText = null;
                                            SelectionStart = i_SelStart + 1;
                                            int_MaxLength++;
                                        }
                                        else {
                                            Text = Text.Remove(0, 1);
                                            e.KeyChar = (char)0;
                                            SelectedText = null;
                                            if ((i_SelStart - 1) >= 0) {
                                                SelectionStart = i_SelStart;
                                            }
                                            else {
                                                SelectionStart = 0;
                                            }
                                            int_MaxLength--;
                                        }
                                    }

                                    // Plus only removes an existing minus; otherwise it is
                                    // refused.
                                    if (e.KeyChar == '+') {
                                        if (Text.Contains("-")) {
                                            Text = Text.Remove(0, 1);
                                            e.KeyChar = (char)0;
                                            SelectedText = null;
                                            if ((i_SelStart - 1) >= 0) {
                                                SelectionStart = i_SelStart;
                                            }
                                            else {
                                                SelectionStart = 0;
                                            }
                                            int_MaxLength--;
                                        }
                                        else {
                                            e.KeyChar = (char)0;
                                        }
                                    }
                                }
                                else {
                                    // Both signs are refused when negative values are not allowed.
                                    if (e.KeyChar == '+' || e.KeyChar == '-') {
                                        e.KeyChar = (char)0;
                                    }

                                }

                                // With room left and a separator present, the caret's distance
                                // behind the separator must not exceed the allowed decimal places.
                                // Example: "12.3" with two places and the caret at 4 gives 4 - 2 =
                                // 2, so the digit is accepted and gives "12.34".
                                if (int_MaxLength > Text.Length) {
                                    if (Text.Contains(DecimalPointSeperatorString)) {
                                        i_DigitsMount = Text.IndexOf(DecimalPointSeperatorString);
                                        i_DigitsAfter = i_SelStart - i_DigitsMount;
                                        if (i_DigitsAfter > int_DigitsAfterDecimalPoint) {
                                            e.KeyChar = (char)0;
                                        }
                                    }
                                    else {
                                        // Without a separator, the same automatic insertion as
                                        // above applies when the caret is at the slot.
                                        if (i_SelStart == DecimalPointPositionInString && DecimalPointPositionInString > 0 &&
                                            !Text.Contains(DecimalPointSeperatorString)) {
                                            Text += DecimalPointSeperatorString;
                                            SelectionStart = i_SelStart + 1;
                                        }
                                    }

                                }
                                else {
                                    if (!SonderZeichen.Contains(e.KeyChar.ToString())) {
                                        // The text is full: a key is accepted only when the whole
                                        // text is selected, and then the text is cleared first so
                                        // the key replaces it.
                                        if (SelectionLength == Text.Length) {
                                            Text = "";
                                            SelectionStart = 0;
                                        }
                                        else {
                                            e.KeyChar = (char)0;
                                        }
                                    }
                                }
                            }

                        }
                        else {
                            e.KeyChar = (char)0;
                        }
                    }
                    else {
                        // In integer mode, MaxLength is the digit count of MaxValue. A candidate
                        // text above MaxValue is refused. The short parse limits this to values
                        // that fit in a short, and text that is not a number is refused.
                        MaxLength = int_MaxValue.ToString().Length;
                        if (e.KeyChar != 8) // Sonderzeichen= backspace
                        {
                            if (Text.Length >= MaxLength) {
                                e.KeyChar = (char)0;
                            }
                            else {
                                short i16_Neu;
                                if (!short.TryParse(Text + e.KeyChar.ToString(), out i16_Neu) || i16_Neu > int_MaxValue) {
                                    e.KeyChar = (char)0; ;
                                }
                            }
                        }
                    }
                }
                else {
                    // The Leave logic runs through OnLeave, so Return normalizes the text without
                    // focus leaving the control.
                    OnLeave(new EventArgs());
                }
            }
            else {
                e.KeyChar = (char)0;
            }
        }

        private void __Leave(object sender, EventArgs e) {
            // Decimal mode normalizes the text; integer mode only clamps it to MaxValue.
            if (int_MaxValue <= 0) {
                // Both '.' and ',' become the configured separator, so the parsing below sees a
                // single form.
                Text = Text.Replace(".", DecimalPointSeperatorString);
                Text = Text.Replace(",", DecimalPointSeperatorString);

                // Order matters: SetVorkomma appends the separator and a "0" when a position is
                // set but the separator is missing, and SetNachkomma needs that separator to find
                // the fraction.
                SetVorkomma();
                SetNachkomma();

                string i16_StringVorKomma = int_Vorkomma.ToString();

                // Digits minus the slot equals the number of decimal places when the position lies
                // between 1 and Digits minus 1; otherwise the slot is 0 and only the integer part
                // is written. Example: "1.5" at two places gives 1 and 50 and becomes "1.50".
                int i16_DigitsOnRightSide = int_Digits - DecimalPointPositionInString;
                string i16_StringNachKomma = int_Nachkomma.ToString();
                if (i16_DigitsOnRightSide < int_Digits) {
                    while (i16_StringNachKomma.Length < i16_DigitsOnRightSide) {
                        i16_StringNachKomma += "0";
                    }
                    Text = i16_StringVorKomma + DecimalPointSeperatorString + i16_StringNachKomma;
                }
                else {
                    Text = i16_StringVorKomma;
                }
            }
            else {
                try {
                    // Text above MaxValue is replaced by MaxValue and applied again through
                    // SetValue; that call runs this handler again, which stops because the text
                    // now equals MaxValue. Empty text or a number outside the short range makes
                    // Convert.ToInt16 throw and leads to the catch branch.
                    if (Convert.ToInt16(Text) > int_MaxValue) {
                        Text = int_MaxValue.ToString();
                        int_Vorkomma = int_MaxValue;
                        int_Nachkomma = 0;
                        SetValue(int_Vorkomma, 0);
                    }
                } catch {
                    // Unparsable text is rebuilt from the stored parts and applied again through
                    // SetValue with no decimal places.
                    Text = int_Vorkomma.ToString() + DecimalPointSeperatorString + int_Nachkomma.ToString();
                    SetValue(int_Vorkomma, 0);
                }
            }
        }


        /// <summary>
        /// Stores and returns the number of characters in front of the separator once minus signs
        /// are removed: "-12.5" gives 2, and text without '.' or ',' gives 0.
        /// </summary>
        int SetDecimalPointMaskFromString(string param_str_Text) {
            if (param_str_Text.Contains(",") || param_str_Text.Contains(".")) {
                string str1 = param_str_Text.Replace(".", str_DecimalPointSeparator);
                str1 = str1.Replace(",", str_DecimalPointSeparator);
                str1 = str1.Replace("-", "");
                int_DecimalPointPosition = (short)str1.IndexOf(str_DecimalPointSeparator);
            }
            else {
                int_DecimalPointPosition = 0;
            }
            return int_DecimalPointPosition;
        }

        /// <summary>
        /// Maximum value that the displayed value is allowed to have
        /// </summary>
        public int MaxValue {
            set {
                int_MaxValue = value;
            }
        }

        void SetVorkomma() {
            // Reads the integer part from Text and may change Text itself, appending the separator
            // and "0" when a position is set but the separator is missing.
            if (!Text.Contains(DecimalPointSeperatorString)) {
                if (DecimalPointPosition > 0) {
                    Text += DecimalPointSeperatorString + "0";
                }
            }
            try {
                // The cast truncates toward zero, so "-1.7" gives -1 and "-0.5" gives 0; any parse
                // failure leaves 0.
                int_Vorkomma = (int)Convert.ToDouble(Text);
                // The length limit below is skipped when every digit is a decimal place.
                if (DecimalPointPosition != Digits)     // decimal digits displayed & no leading zeros
                {
                    string str = int_Vorkomma.ToString();
                    if (Text.Contains("-") && !str.Contains("-")) {
                        str = "-" + str;
                    }

                    // Limits the integer part to Digits minus the position in characters, one more
                    // with a minus, keeping the leading characters: with four digits and two
                    // places, "123.4" gives 12 and "-123.4" gives -12.
                    int i_AnzahlVorKommaStellen = Digits - int_DecimalPointPosition;
                    if (int_Vorkomma < 0) {
                        i_AnzahlVorKommaStellen++;
                    }
                    if (str.Length > i_AnzahlVorKommaStellen) {
                        str = str.Remove(i_AnzahlVorKommaStellen);
                        int_Vorkomma = Convert.ToInt16(str);
                        if (Text.Contains("-") && int_Vorkomma > 0) {
                            int_Vorkomma *= -1;
                        }
                    }

                }
            } catch {
                int_Vorkomma = 0;
            }
        }

        void SetNachkomma() {
            string str = Text;

            if (int_DecimalPointPosition > 0) {
                short i16_Index = (short)Text.IndexOf(DecimalPointSeperatorString);
                // Everything after the separator, padded with trailing zeros to the position, is
                // parsed as an integer. Example: with position 2, "1.5" gives 50 and "1.05" gives
                // 5, which the Value getter reads as 0.50 and 0.05.
                str = str.Remove(0, i16_Index + 1);
                while (str.Length < int_DecimalPointPosition) {
                    str += "0";
                }
                // A fraction that is not a number, or too large for an int, leaves 0.
                try {
                    int_Nachkomma = Convert.ToInt32(str);
                } catch {
                    int_Nachkomma = 0;
                }
            }
            else {
                int_Nachkomma = 0;
            }

        }

        void _SetVorkomma() {
            Text = Text.Replace(".", DecimalPointSeperatorString);
            Text = Text.Replace(",", DecimalPointSeperatorString);
            short i16_Index = (short)Text.IndexOf(DecimalPointSeperatorString);
            if (i16_Index > 0) {
                if (Text.Contains("-")) {
                    i16_Index--;
                }
                if (i16_Index < 0) {
                    i16_Index = 0;
                }
                short i16_Value = 0;
                if (i16_Index == int_DecimalPointPosition) {
                    i16_Index = (short)Text.IndexOf(DecimalPointSeperatorString);
                    if (i16_Index > 0) {
                        string str1 = Text.Remove(i16_Index);
                    }
                    else {
                        string str2 = Text.Replace(DecimalPointSeperatorString, "");
                    }
                    try {
                        i16_Value = (short)Convert.ToDouble(Text);
                    } catch {
                        i16_Value = 0;
                    }
                }
                try {
                    i16_Value = (short)Convert.ToDouble(Text);
                } catch {
                    i16_Value = 0;

                }
                int_Vorkomma = i16_Value;
            }
            else {
                try {
                    int_Vorkomma = (short)Convert.ToDouble(Text);
                } catch {
                    int_Vorkomma = 0;
                }
            }

            short i16_MustLength = (short)int_DigitsBeforeDecimalPoint;
            if (i16_MustLength != Digits)     // decimal digits displayed
            {
                if (int_Vorkomma.ToString().Length > i16_MustLength) {
                    Text = int_Vorkomma.ToString();
                    // Richtige Stelle wird vorher berechnet
                    short i16_Pos = (short)DecimalPointPositionInString;
                    if (int_Vorkomma < 0) {
                        i16_Pos++;
                    }

                    Text = Text.Insert(i16_Pos, DecimalPointSeperatorString);
                    int_Vorkomma = (short)Convert.ToDouble(Text);

                }
                else {
                }
            }
            else {
                short i16_Pos = (short)DecimalPointPositionInString;
                if (int_Vorkomma < 0) {
                    i16_Pos++;
                }

                // Diese Vorgehensweise ist nicht schön, da prinzipiell die Vorkommaposition dafür sprechen würde
                // den letzten führenden Char zu entfernen z.Bp. bei: 123 bei 2 Ziffern vor dem Komma und 1 danach.
                // Da aber hier das Komma schon gesetzt wurde, ist die Lösung leider ein wenig kompliziert.
                try {
                    Text = Text.Remove(Digits);
                } catch {
                    Text = new string('0', Digits);
                }

            }
        }

        void _SetNachkomma() {
            Text = Text.Replace(".", DecimalPointSeperatorString);
            Text = Text.Replace(",", DecimalPointSeperatorString);

            short i16_Index = (short)Text.IndexOf(DecimalPointSeperatorString);
            if (i16_Index > 0) {
                if (Text.Contains("-")) {
                    i16_Index--;
                }
                if (i16_Index < 0) {
                    i16_Index = 0;
                }
                short i16_Value = 0;
                if (i16_Index == int_DecimalPointPosition) {
                    i16_Index = (short)Text.IndexOf(DecimalPointSeperatorString);
                    string str1;
                    if (i16_Index > 0) {
                        str1 = Text.Remove(0, i16_Index + 1);
                    }
                    else {
                        str1 = Text.Replace(DecimalPointSeperatorString, "");
                    }
                    try {
                        i16_Value = Convert.ToInt16(str1);
                    } catch {
                        i16_Value = 0;
                    }
                }
                int_Nachkomma = i16_Value;
            }

            int_Nachkomma = 0;

        }
        #endregion
        #region Eigenschaften

        /// <summary>
        /// Gets or sets the mask with number plus decimal point, so that leading and trailing zeroes are displayed.
        /// Only "###.#", "##.##" and "#.###" set a decimal point; any other value removes it.<BR />
        /// GetDecimalPointMask returns the current set DecimalPointMask string.
        /// </summary>
        public string GetDecimalPointMask {
            get {
                string str1 = "";
                for (short i16_Index = 0; i16_Index < Digits; i16_Index++) {
                    str1 += "#";
                }
                str1 = str1.Insert(Digits - DecimalPointPosition, ".");
                // The result comes from the position alone: 1, 2 and 3 give "###.#", "##.##" and
                // "#.###", and any other value gives "####". SetValue turns this mask into a
                // number format.
                switch (int_DecimalPointPosition) {
                    case 1:
                        str1 = "###.#";
                        break;
                    case 2:
                        str1 = "##.##";
                        break;
                    case 3:
                        str1 = "#.###";
                        break;
                    default:
                        str1 = "####";
                        break;
                }


                return str1;

            }
            set {

                // Writes the field directly, so unlike the DecimalPointPosition setter it neither
                // reformats the text nor updates DigitCountBeforeDecimalPoint and
                // DigitCountAfterDecimalPoint.
                switch (value) {
                    case "###.#":
                        this.int_DecimalPointPosition = 1;
                        break;
                    case "##.##":
                        this.int_DecimalPointPosition = 2;
                        break;
                    case "#.###":
                        this.int_DecimalPointPosition = 3;
                        break;
                    default:
                        this.int_DecimalPointPosition = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Set the position of the decimal point by a number of integer. Must be less than Digits! <BR />
        /// </summary>
        public int DecimalPointPosition {
            get {
                return int_DecimalPointPosition;
            }
            set {
                // Negative values are ignored. The text is rebuilt around the new slot before the
                // Leave logic parses it.
                if (value >= 0) {
                    bool b_Negative = false;
                    this.int_DecimalPointPosition = value;
                    // Setting 0 only removes the separator, so "12.5" becomes "125" before the
                    // Leave logic parses it.
                    Text = Text.Replace(DecimalPointSeperatorString, "");
                    if (value != 0) {
                        if (Text.Contains("-")) {
                            Text = Text.Replace("-", "");
                            b_Negative = true;
                        }
                        // The unsigned digits are left-padded to the slot, the separator is
                        // inserted there, the minus is put back, and the text is right-padded with
                        // zeros up to Digits characters. Example: four digits, text "5", position
                        // 1: "005" and then "005.", which the Leave logic turns into "5.0".
                        while (Text.Length < DecimalPointPositionInString) {
                            Text = "0" + Text;
                        }
                        Text = Text.Insert(DecimalPointPositionInString, DecimalPointSeperatorString);
                        if (b_Negative) {
                            Text = "-" + Text;
                        }
                        while (Text.Length < int_Digits) {
                            Text += "0";
                        }
                    }
                    // The public digit counts are derived here: four digits at position 1 give one
                    // digit after the separator and three before it.
                    int_DigitsAfterDecimalPoint = int_DecimalPointPosition;
                    int_DigitsBeforeDecimalPoint = Digits - int_DigitsAfterDecimalPoint;
                    __Leave(null, null);
                }

            }
        }

        private int DecimalPointPositionInString {
            get {
                // Index of the separator in the unsigned text, Digits minus the decimal places: 3
                // for four digits and one place; 0 means no separator.
                if (DecimalPointPosition > 0) {
                    return Digits - DecimalPointPosition;
                }
                else {
                    return 0;
                }
            }
        }


        /// <summary>
        /// The separator between leading integer digits and trailing decimal digits.
        /// The Value of this property can be either a dot or a comma.
        /// </summary>
        public string DecimalPointSeperatorString {
            get {
                return str_DecimalPointSeparator;
            }
            set {
                // Any value other than "." or "," is ignored, and the separator stays as it was.
                if (value == "." || value == ",") {
                    str_DecimalPointSeparator = value;
                }
            }
        }

        public char DecimalPointSeperatorCharacter {
            get {
                return Convert.ToChar(str_DecimalPointSeparator);
            }
            set {

                if ((value == '.' || value == ',')) {
                    str_DecimalPointSeparator = value.ToString();
                }
            }
        }

        /// <summary>
        /// ValueAsString can be either positive or negative. You have to check the presence of the minus sign
        /// yourself. If possible, use the Value() property instead.
        /// </summary>
        public string ValueAsString {
            get {
                // The getter may change Text: it prefixes a minus when the last set value was
                // negative and the text has none.
                if (!Text.Contains("-")) {
                    if (dbl_Value < 0) {
                        Text = "-" + Text;
                    }
                }
                return Text;
            }
            set {
                SetText(value, false);
                // The stored value is read back from the text after SetText has limited and
                // reformatted it.
                dbl_Value = Convert.ToDouble(Text);
            }
        }



        /// <summary>
        /// Applies a number with the given decimal places: sets the position, formats the number
        /// with a zero-padded mask, parses the result into the two parts and rebuilds the text from
        /// them, then records the number in dbl_Value and runs the Leave logic. The resulting text
        /// is returned.
        /// </summary>
        public string SetValue(double param_dbl_Value, short param_i16_EasyBusDecimalPointPosition) {
            // Setting the position first also reformats the old text through the Leave logic
            // before that text is overwritten.
            DecimalPointPosition = param_i16_EasyBusDecimalPointPosition;
            string str_Mask = GetDecimalPointMask;
            // '#' becomes '0' so that leading and trailing zeros are printed: 1.5 at one place
            // formats with "000.0" as "001.5", and 12.7 with no places formats with "0000" as
            // "0013".
            string str_Temp = param_dbl_Value.ToString(str_Mask.Replace("#", "0"));
            // The separator written by the format is replaced by the configured one.
            str_Temp = str_Temp.Replace(",", DecimalPointSeperatorString);
            str_Temp = str_Temp.Replace(".", DecimalPointSeperatorString);
            Text = str_Temp;
            if (DecimalPointPosition > 0) {
                if (!str_Temp.Contains(DecimalPointSeperatorString)) {
                    Text = str_Temp.Insert(DecimalPointPositionInString + 1, DecimalPointSeperatorString);
                };
            }
            // Parsing drops the padding: "001.5" gives 1 and 5, and "0013" gives 13.
            SetVorkomma();
            SetNachkomma();

            if (DecimalPointPosition > 0) {
                // The text is rebuilt from the two parts, with trailing zeros added up to the
                // number of decimal places.
                Text = int_Vorkomma.ToString() + DecimalPointSeperatorString + int_Nachkomma.ToString();
                for (short j = (short)int_Nachkomma.ToString().Length; j < int_DigitsAfterDecimalPoint; j++) {
                    Text += "0";
                }
            }
            else {
                Text = int_Vorkomma.ToString();
            }

            dbl_Value = param_dbl_Value;
            __Leave(null, null);
            // The Leave logic writes the integer part's own sign, which is lost for numbers
            // between -1 and 0, so the minus is restored from the argument: -0.5 at one place ends
            // as "-0.5".
            if (!Text.Contains("-")) {
                if (param_dbl_Value < 0) {
                    Text = "-" + Text;
                }
            }
            return Text;

        }


        public string __SetValue(double param_dbl_Value, short param_i16_EasyBusDecimalPointPosition) {
            DecimalPointPosition = param_i16_EasyBusDecimalPointPosition;
            string str;
            if (DecimalPointPosition > 0) {
                str = new string('0', Digits);
                str = str.Insert(DecimalPointPosition, ".");
                str = param_dbl_Value.ToString(str);
            }
            else {
                str = param_dbl_Value.ToString();
            }

            string str2 = str.Replace("-", "");
            str2 = str2.Replace(".", "");
            str2 = str2.Replace(",", "");
            int i_Count = Digits;
            if (str.Contains("-")) {
                i_Count++;
            }
            if (str.Contains(".") || str.Contains(",")) {
                i_Count++;
            }
            if (str2.Length > Digits) {
                str = str.Remove(i_Count);
                str2 = str.Replace("-", "");
                str2 = str2.Replace(".", "");
                str2 = str2.Replace(",", "");
            }
            str2 = str;
            int i_index = str.IndexOf(DecimalPointSeperatorString);
            if (i_index >= 0) {
                // decimal point exists
                str2 = str2.Remove(i_index);
                if (str2 == "") {
                    str2 = "0";
                }
                int_Vorkomma = Convert.ToInt16(str2);
                str2 = str.Remove(0, i_index);
                if (str2 == "") {
                    str2 = "0";
                }
                try {
                    str2 = str2.Replace(".", "");
                    str2 = str2.Replace(",", "");
                    int_Nachkomma = Convert.ToInt16(str2);
                } catch {
                    int_Nachkomma = 0;
                }
            }
            else {
                if (str2 == "") {
                    str2 = "0";
                }
                int_Vorkomma = Convert.ToInt16(str2);
                int_Nachkomma = 0;
            }
            if (param_i16_EasyBusDecimalPointPosition > 0) {
                Text = int_Vorkomma.ToString() + DecimalPointSeperatorString + int_Nachkomma.ToString();
            }
            else {
                Text = int_Vorkomma.ToString();
            }
            return Text;
        }

        public void SetText(string param_str_Text, bool param_b_UpdateMask) {
            if (param_b_UpdateMask)     // DecimalPointPosition finden & setzen; Maxlength=Digits+punkt+leading zero
            {
                try {
                    int_MaxLength = int_Digits;
                    // The integer digits of the absolute value are counted by dividing by 10 until
                    // it drops below 1: 12.5 gives 2, so with four digits the position becomes 2
                    // ("##.##"); values below 1 count 0 and make every digit a decimal place.
                    double dbl = Convert.ToDouble(param_str_Text);
                    double dbl1 = dbl;
                    if (dbl1 < 0) {
                        dbl1 = dbl1 * -1;
                    }
                    short i16_Count = 0;
                    while (dbl1 >= 1) {
                        dbl1 = dbl1 / 10;
                        i16_Count++;
                    }
                    if (i16_Count > 0) {
                        int_MaxLength++;  // Punkt
                    }
                    // A negative number turns negative values on.
                    if (dbl < 0) {
                        b_AllowNegativeValues = true;
                        int_MaxLength++;  // Vorzeichen
                    }

                    Text = dbl.ToString();
                    DecimalPointPosition = int_Digits - i16_Count;
                    SetVorkomma();
                    SetNachkomma();

                } catch (Exception e) {
                    // A failed conversion is logged through ErrorLogging, and the plain SetText
                    // below still runs.
                    ErrorLogging.ErrorLogging.ExceptionRaised(e);
                }

            }
            SetText(param_str_Text);


        }

        /// <summary>
        /// Set the text of the textbox. The decimal point position remains unchanged.
        /// </summary>
        /// <param name="param_str_Text">Text to set in DisplayCell</param>
        public void SetText(string param_str_Text) {
            try {
                // Parsed first only as a check: a string that is not a number throws here, is
                // logged, and leaves the text unchanged.
                double d = Convert.ToDouble(param_str_Text);

                // Limit: Digits, plus one for a separator and, when negatives are allowed, one
                // more for a minus.
                if (param_str_Text.Contains(".") || param_str_Text.Contains(",")) {
                    int_MaxLength = int_Digits + 1;
                }
                else {
                    int_MaxLength = int_Digits;
                }



                if (b_AllowNegativeValues) {
                    if (param_str_Text.Contains("-")) {
                        int_MaxLength++;
                    }
                    // Longer text is cut from the right: "12.345" with four digits keeps "12.34".
                    if (param_str_Text.Length > int_MaxLength) {
                        str_Text = param_str_Text.Remove(int_MaxLength, param_str_Text.Length - int_MaxLength);
                    }
                    else {
                        str_Text = param_str_Text;
                    }
                    base.Text = str_Text;
                }
                else {
                    // When negatives are not allowed, a negative or over-long string does not
                    // change the displayed text.
                    if (!param_str_Text.Contains("-")) {
                        if (param_str_Text.Length <= int_MaxLength) {

                            str_Text = param_str_Text;
                            base.Text = str_Text;
                        }
                    }
                }

                // With a separator, the decimal places are worked out from its index in the
                // unsigned text: "12.34" with four digits has it at 2 and gives 4 - 2 = 2 places,
                // while a leading separator gives 0. Assigning the position then reformats the
                // text.
                if (str_Text.Contains(".") || str_Text.Contains(",")) {
                    str_Text = str_Text.Replace(".", DecimalPointSeperatorString);
                    str_Text = str_Text.Replace(",", DecimalPointSeperatorString);
                    base.Text = str_Text;
                    // Richtiges DecimalPointPosition wird errechnet.
                    str_Text = str_Text.Replace("-", "");
                    int i_PointPosition = str_Text.IndexOf(DecimalPointSeperatorString);
                    if (i_PointPosition <= 0) {
                        i_PointPosition = 0;
                    }
                    else {
                        i_PointPosition = Digits - i_PointPosition;
                    }
                    DecimalPointPosition = (short)i_PointPosition;
                }

                // Runs the Leave logic to parse and normalize the final text.
                __Leave(null, null);
            } catch (Exception e) {
                ErrorLogging.ErrorLogging.ExceptionRaised(e);
            }
        }

        /// <summary>
        /// Returns the parsed integer part, not a count: 12 for "12.34".
        /// DigitCountBeforeDecimalPoint holds the count.
        /// </summary>
        public int DigitsBeforeDecimalPoint {
            get {
                return int_Vorkomma;
            }
        }

        /// <summary>
        /// Returns the fraction as an integer scaled to the decimal places: 34 for "12.34" at two
        /// places.
        /// </summary>
        public int DecimalDigits {
            get {
                return int_Nachkomma;
            }
        }

        public int Digits {
            get {
                return int_Digits;
            }
            // Changing the digit count reformats the text through the Leave logic, but
            // DigitCountBeforeDecimalPoint and DigitCountAfterDecimalPoint keep their values until
            // DecimalPointPosition is set again.
            set {
                int_Digits = value;
                __Leave(null, null);
            }
        }

        /// <summary>
        /// MaxLeadingDigitWhenNegative is the maximum first figure before the decimal point
        /// when the sign is negative.<BR />
        /// The default value is 1 (max -9). Values greater than 9 are ignored.
        /// </summary>
        public short MaxLeadingDigitWhenNegative {
            get {
                return i16_MaxLeadingDigitWhenNegative;
            }
            set {
                if (value <= 9) {

                    i16_MaxLeadingDigitWhenNegative = value;
                }
            }
        }
        #endregion

    }
}
