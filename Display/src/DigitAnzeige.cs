using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using System.Globalization;

// 08.01.2010 ; 11:25

/// <summary>
/// Ab 30.09.2009 GUID immer gesetzt
/// </summary>
namespace Display
{
    /// <summary>
    /// TextBox Erweiterung zur Nahen Digitaldarstellung von Zahlen. 
    /// Vorzeitiges Abbrechen der Eingabe nicht möglich. 
    /// Einganswert wird danach aber auf letztes valides Fenster zurückgesetzt.
    /// </summary>
    /// Ältester Parameter ist Index 0
    ///
    public class DigitAnzeige : TextBox
    {
        public bool DebugActive = false;
        public DigitAnzeige()
            : base()
        {
            this.KeyPress += new KeyPressEventHandler(__KeyPress);
            this.Leave += new EventHandler(__Leave);
            this.Width = 40;
            // -1 turns the maximum check in __Leave off, because it only runs when MaxValue is
            // greater than 0.
            int_MaxValue = -1;
            InitializeComponents();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "DigitAnzeige";
            this.Size = new Size(56, 20);
            this.ResumeLayout(false);
        }

        #region private Variablen

        private String ErlaubteZeichen = "0123456789" + SonderZeichen + ".,";
        private const String SonderZeichen = "\b\r";
        private String str_Vorkomma, str_Nachkomma, str_Text, str_DecimalPointSeparator;
        private Int16 i16_MaxLeadingDigitWhenNegative;
        private Int32 int_MaxLength, int_Vorkomma, int_Nachkomma, int_DecimalPointPosition, int_Digits, int_MaxValue, int_DigitsAfterDecimalPoint, int_DigitsBeforeDecimalPoint;
        private Double dbl_Value;
        private Boolean b_AllowNegativeValues;
        #endregion

        #region Properties

        #region Statische Properties

        /// <summary>
        /// Gibt die GUID zurück.
        /// </summary>
        public Guid GUID
        {
            get
            {
                return new Guid("{ea12c3ff-6f14-4f68-884a-68c564ea54e7}");
            }
        }

        /// <summary>
        /// Gibt die Asembly Version zurück.
        /// </summary>
        public Version Version
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version;
            }
        }

        /// <summary>
        /// Gibt den Dateinamen zurück.
        /// </summary>
        public String Filename
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().FullName;
            }
        }

        #endregion

        #region DataExchange Properties

        /// <summary>
        /// Gibt den ohne Kommastelle angezeigten Wert zurück
        /// <br>z.B. TextBox Inhalt "12,34567" gibt 1234567 zurück</br>
        /// </summary>
        public Int32 DigitValue
        {
            get
            {
                try
                {
                    // Drops both separators and reads the remaining digits as one integer. Text
                    // that cannot be read, such as an empty box, gives 0.
                    return Convert.ToInt32(Text.Replace(",", "").Replace(".", ""));
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gibt die Inhaltsvariable zurück welche 
        /// </summary>
        public Int32 DigitCountAfterDecimalPoint
        {
            get { return int_DigitsAfterDecimalPoint; }
        }

        /// <summary>
        /// Gibt die Inhaltsvariable zurück 
        /// </summary>
        public Int32 DigitCountBeforeDecimalPoint
        {
            get { return int_DigitsBeforeDecimalPoint; }
        }

        public Double Value
        {
            get
            {
                Double dblValue = 0;
                try
                {
                    // Parses the text with the current culture. Empty or invalid text gives 0.
                    dblValue = Convert.ToDouble(Text);
                }
                catch { };
                return dblValue;
            }
            set
            {
                // Uses the current decimal position, so setting Value reformats the number into
                // the existing mask.
                SetValue(value, (Int16)int_DecimalPointPosition);
            }
        }




        #endregion

        #region Programmweite Properties
        /// <summary>
        /// Setzt ob negatove Werte zugelässig sind
        /// </summary>
        public Boolean AllowNegativeValues
        {
            set { b_AllowNegativeValues = value; }
            get { return b_AllowNegativeValues; }
        }

        #endregion
        #endregion
        #region private functions

        /// <summary>
        /// Startet die nachträglichen Initialisierungen
        /// </summary>
        private void InitializeComponents()
        {
            int_MaxLength = 4;
            int_Vorkomma = 0;
            int_Nachkomma = 0;
            int_DecimalPointPosition = 0;
            int_Digits = 4;
            i16_MaxLeadingDigitWhenNegative = 1;
            b_AllowNegativeValues = true;

            str_Text = "0000";
            //Cultur Decimalpoint
            str_DecimalPointSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToString();
            //Vorzeichenerlaubnis
            this.ErlaubteZeichen = this.ErlaubteZeichen + Thread.CurrentThread.CurrentCulture.NumberFormat.PositiveSign.ToString() + Thread.CurrentThread.CurrentCulture.NumberFormat.NegativeSign.ToString();
            this.AcceptsReturn = false;
            this.AcceptsTab = false;

            this.MouseClick += new MouseEventHandler(DigitAnzeige_MouseClick);

        }

        #region Debuging

        /// <summary>
        /// Zeigt Debugginginformationen in einer Message Box an
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DigitAnzeige_MouseClick(object sender, MouseEventArgs e)
        {
            if (DebugActive)
            {
                // Reads the static Control.MouseButtons, which is the current button state, not
                // the button of this event.
                switch (MouseButtons)
                {
                    case MouseButtons.Left:
                        return;
                    // This case only matches when the right and middle buttons are both held. A
                    // right click alone shows nothing.
                    case MouseButtons.Right | MouseButtons.Middle:
                        ShowDebugInformation();
                        break;
                }
            }
        }

        /// <summary>
        /// Zeigt Information zum Debuggen in einer MessageBox an
        /// </summary>
        public void ShowDebugInformation()
        {

            String sDebugInformation = "Version: " + Version.ToString()

                + "\nFileName: " + Filename.ToString()

                + "\nGUID: " + GUID.ToString()

                + "\nValidSings: " + ErlaubteZeichen.ToString()

                + "\nDecimalPointSeparator: " + DecimalPointSeperatorString.ToString()

                + "\nDecimalPointPosition" + int_DecimalPointPosition.ToString()

                + "\nFormatMask: " + GetDecimalPointMask.ToString()

                + "\nDigits: " + int_Digits.ToString()

                + "\nDoubleValue: " + dbl_Value.ToString()

                + "\nPrivateDoubleValue: " + dbl_Value.ToString()

                + "\nTextValue: " + Text.ToString()

                + "\nPrivateTextValue: " + str_Text.ToString();


            MessageBox.Show(sDebugInformation, Filename.ToString() + " DebugInfo");

        }
        #endregion

        #region Events

        /// <summary>
        /// Verarbeitet Tastendrücke
        /// </summary>
        private void __KeyPress(object sender, KeyPressEventArgs e)
        {
            //Maximale zeichenanzahl berechnen
            Int32 i32_MaxTextboxLength = int_Digits;
            // Allows one extra character for the separator and one for the sign, so the digit
            // count alone limits entry. With Digits 4 the text "-12,34" has a length of 6.
            if ((Text.Contains(".")) || (Text.Contains(",")))
            {
                i32_MaxTextboxLength++;
            }
            if (Text.Contains("-"))
            {
                i32_MaxTextboxLength++;
            }

            //Validieren 
            if (ErlaubteZeichen.Contains(e.KeyChar.ToString()))
            {
                switch (e.KeyChar)
                {
                    case '\b': //Backspace
                        break;
                    case '\r': //Enter     
                        //LeaveEvent auslösen
                        // Enter commits the input through the same formatting and maximum check
                        // that runs when focus leaves.
                        this.OnLeave(new EventArgs());
                        break;
                    case '-': //Negativ
                        if (!b_AllowNegativeValues)
                        {
                            e.KeyChar = '\0';
                            break;
                        }
                        int pos1 = this.SelectionStart;

                        // Minus toggles the sign wherever the caret is and does not insert a
                        // character. The caret is moved by one so it stays on the same digit.
                        if (SelectedText != "-")
                        {
                            if (Text.Contains("-"))
                            {
                                pos1--;
                                Text = Text.Replace("-", "");
                            }
                            else
                            {
                                pos1++;
                                Text = "-" + Text;
                            }
                            //Focus halten
                            if (pos1 < 0) { pos1 = 0; }
                            this.SelectionStart = pos1;
                            // Cancels the key itself, because the sign was already set directly on
                            // Text.
                            e.KeyChar = '\0';
                        }
                        break;
                    case '+': //Plus
                        int pos2 = this.SelectionStart;

                        if (SelectedText != "-")
                        {
                            if (Text.Contains("-"))
                            {
                                pos2--;
                                Text = Text.Replace("-", "");
                            }
                            //Focus halten
                            if (pos2 < 0) { pos2 = 0; }
                            this.SelectionStart = pos2;
                        }
                        else
                        {
                            // When the selection is the minus sign itself, plus removes it and
                            // clears the selection.
                            Text = Text.Replace("-", "");
                            base.SelectionLength = 0;
                        }
                        e.KeyChar = '\0';
                        break;
                    case ',':
                    case '.':
                        //Filtern nach doppelten Dezimalpunkten
                        if (Text.Contains(DecimalPointSeperatorString))
                        {
                            e.KeyChar = '\0';
                        }
                        else
                        {
                            // Both point and comma are typed as the culture's separator, and a
                            // second separator is blocked.
                            e.KeyChar = DecimalPointSeperatorCharacter;
                        }
                        break;
                    default: //sonstige Zeichentasten
                        //Filtern nach max Eingabezeichenanzahl(ohne Komma)
                        if (Text.Length >= i32_MaxTextboxLength)
                        {
                            //Eingabe nur an der Cursorposition
                            if (SelectedText == "")
                            {
                                e.KeyChar = '\0';
                            }
                        }
                        break;
                }

            }
            else
            {
                //ignorieren!!! - also blocken
                e.KeyChar = '\0';
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void __Leave(object sender, EventArgs e)
        {
            // Reformats the text on leaving through a mask whose "#" placeholders become "0", so
            // every digit position is filled. With Digits 4 and DecimalPointPosition 2 the mask is
            // "00.00", and 1.5 shows as "01.50".
            Text = Value.ToString(GetDecimalPointMask.Replace("#", "0"));


            // Formatting can produce an empty string. In that case the text is forced to "0" so
            // that SetVorkomma and SetNachkomma have a number to read.
            if (Text == "")
            {
                Text = "0";
                //Sicherstellungbahandlung
                SetVorkomma();
                SetNachkomma();
            }

            //MaxValueCheck only if used
            if (int_MaxValue > 0)
            {
                try
                {
                    // MaxValue counts the digits without the separator, as DigitValue does in every
                    // culture: 200 with two decimal places is 2.00.
                    if (DigitValue >= int_MaxValue)
                    {
                        if (DecimalPointPosition != 0)
                        {
                            // Puts the separator before the last DecimalPointPosition digits of the
                            // maximum, padded with leading zeros. With a maximum of 1234 and
                            // position 2 the text becomes "12,34" under a comma culture.
                            String str_MaxValue = int_MaxValue.ToString().PadLeft(DecimalPointPosition + 1, '0');
                            Text = str_MaxValue.Insert(str_MaxValue.Length - DecimalPointPosition, DecimalPointSeperatorString);
                        }
                        else
                        {
                            Text = int_MaxValue.ToString();
                        }
                        Value = Convert.ToDouble(Text);
                    }
                }
                catch (Exception)
                {
                    // Falls back to the integer part and fraction part last stored by SetVorkomma
                    // and SetNachkomma. Leading zeros of the fraction are lost here, so a fraction
                    // of "05" is rebuilt as "5".
                    Text = int_Vorkomma.ToString() + DecimalPointSeperatorString + int_Nachkomma.ToString();
                    SetValue(int_Vorkomma, (Int16)DecimalPointPosition);
                }
            }
            else
            {
                Text = Text.Replace(".", DecimalPointSeperatorString);
                Text = Text.Replace(",", DecimalPointSeperatorString);
                //Sicherstellungbahandlung
                SetVorkomma();
                SetNachkomma();
            }
        }


        #endregion

        /// <summary>
        /// Setzt die Maske anhand eines Strings z.B. "11223.4355"
        /// </summary>
        /// <param name="param_str_Text">String mit DezimalPunkt</param>
        /// <returns>Gibt die Dezimalpunkt Stelle zurück</returns>
        private Int32 SetDecimalPointMaskFromString(String param_str_Text)
        {
            //ersetzen nach DecimalPointSeparator
            if ((param_str_Text.Contains(",")) || (param_str_Text.Contains(".")))
            {
                String sWork = param_str_Text.Replace(".", str_DecimalPointSeparator);
                sWork = sWork.Replace(",", str_DecimalPointSeparator);
                sWork = sWork.Replace("-", "");
                int_DecimalPointPosition = (Int16)(sWork.IndexOf(str_DecimalPointSeparator));
            }
            else
            {
                int_DecimalPointPosition = 0;
            }

            return int_DecimalPointPosition;
        }

        /// <summary>
        /// Setzt den höchsten gültigen Parameter
        /// </summary>
        public int MaxValue
        {
            set { int_MaxValue = value; }
        }

        /// <summary>
        /// Setzt den Vorkommaanteil 
        /// </summary>
        private void SetVorkomma()
        {
            try
            {
                //Wert abtrennen
                String sWork = this.Text;
                //Vorkomma in diverse VariablenTypen eintragen
                int_Vorkomma = (Int32)Convert.ToDouble(Text);
                str_Vorkomma = int_Vorkomma.ToString();

                if (DecimalPointPosition != Digits)
                {
                    String TempString = int_Vorkomma.ToString();

                    if ((Text.Contains("-")) && (!TempString.Contains("-")))
                    {
                        TempString = "-" + TempString;
                    }
                }
            }
            catch
            {
                int_Vorkomma = 0;
            }
        }

        /// <summary>
        /// Setzt den Nachkommaanteil
        /// </summary>
        private void SetNachkomma()
        {
            try
            {
                //Wert abtrennen              
                String sWork = Text;
                if (int_DecimalPointPosition > 0)
                {
                    // Looks up the separator again in the current text, because the stored
                    // position counts digits and is not a string index.
                    Int16 int16_DecimalPointPosition = (Int16)(Text.IndexOf(DecimalPointSeperatorString));

                    // Keeps everything after the separator. If the separator is missing, IndexOf
                    // returns -1 and the whole text is taken.
                    str_Nachkomma = sWork.Remove(0, int16_DecimalPointPosition + 1);
                    //Inhaltsvariable auch füllen
                    try
                    {
                        int_Nachkomma = Convert.ToInt32(str_Nachkomma);
                    }
                    catch
                    {
                        int_Nachkomma = 0;
                    }
                }
                else
                {
                    int_Nachkomma = 0;
                }
            }
            catch
            {
                int_Nachkomma = 0;
            }
        }
        #endregion

        #region public functions
        /// <summary>
        ///  Gibt das für die GUI anzuwendende Dezimalkomma zurück
        /// </summary>
        public String GetDecimalPointMask
        {
            get
            {
                String sFormatString = "";
                //Erstellt einen Stringseize mit "#" für alle ganzen zahlen
                for (Int16 i16_counter = 0; i16_counter < int_Digits; i16_counter++)
                {
                    sFormatString = sFormatString + "#";
                }
                //Erstellt eine Dezimalstelle mit füherndenNullen
                if (DecimalPointPosition > 0)
                {
                    // DecimalPointPosition counts digits after the separator, so the point is
                    // inserted counting from the left. With Digits 5 and position 2, "#####"
                    // becomes "###.##".
                    Int32 int32_DezimalPosition = int_Digits - int_DecimalPointPosition;
                    if (int32_DezimalPosition > 0)
                    {
                        sFormatString = sFormatString.Insert(int_Digits - int_DecimalPointPosition, ".");
                    }
                    else if (int32_DezimalPosition == 0)
                    {
                        ///entwickler infomation über Kardiganfehler. Closed 29.01.2010
                        ///DezimalpunktPosition gleich der Zifferanzahl kann nur bei Formatfehler auftreten
                        ///Stellen E-4 und E-4,Stellen Anzahl=4,DezimalpunktPosition=4
                        ///gibt ####.0000  
                        ///darum dezimalpunkt wieder ersetzen
                        sFormatString = "####";
                    }
                    else
                        throw new Exception("Zahlenfeld Fehler Digits:" + int_Digits.ToString() + "DezimalpunktPosition: " + int_DecimalPointPosition.ToString());
                }

                // Leading "#" are trimmed so that, after "#" is replaced by "0", the number is not
                // padded with more zeros than one digit in front of the separator.
                return RemoveTrailingZeroes(sFormatString);
            }
        }

        /// <summary>
        /// Setzt die Nachkommastelle
        /// </summary>
        public Int32 DecimalPointPosition
        {
            set
            {
                //Variable entprechen Aktualisieren soll sie Synchron dazu sein
                if ((value >= 0) && (value != int_DecimalPointPosition))
                {
                    Boolean b_Negativ = false;
                    int_DecimalPointPosition = value;

                    //Stringwert auslesen
                    String sValue = Text.Replace(DecimalPointSeperatorString, "");

                    //Wenn keine NullPosition dann umdrehen
                    if (value != 0)
                    {

                        //wicht negativ makierung speichern
                        if (Text.Contains("-"))
                        {
                            sValue = sValue.Replace("-", "");
                            b_Negativ = true;
                        }

                        //vor decimalpoint auffüllen
                        while (sValue.Length < Digits)
                        {
                            sValue = "0" + sValue;
                        }

                        //DecimalpointPosition eintragen
                        sValue = sValue.Insert(DecimalPointPositionInString, DecimalPointSeperatorString);

                        //negativ makierung wieder herstellen
                        if (b_Negativ)
                        {
                            sValue = "-" + sValue;
                        }

                        //Digits auffühlen
                        while (sValue.Length < int_Digits)
                        {
                            sValue = sValue + "0";
                        }
                    }

                    //Technische  Variablen mitnehmen
                    int_DigitsAfterDecimalPoint = int_DecimalPointPosition;
                    int_DigitsBeforeDecimalPoint = Digits - int_DigitsAfterDecimalPoint;

                    //Textfeld auslesen und Strings der Kommaseiten befüllt.
                    this.SetVorkomma();
                    this.SetNachkomma();

                    //Eintagen in das TextFeld
                    this.Text = sValue;
                }
            }
            get
            {
                return int_DecimalPointPosition;
            }
        }

        /// <summary>
        /// Gibt die DecimalPointPosition im String zurück
        /// sie wird sehr oft gebraucht deshalb eigene property dafür
        /// </summary>
        private Int32 DecimalPointPositionInString
        {
            get
            {
                Int32 int32_ReturnValue = 0;
                if (DecimalPointPosition > 0)
                    int32_ReturnValue = this.Digits - DecimalPointPosition;
                else
                    int32_ReturnValue = 0;

                return int32_ReturnValue;
            }
        }

        /// <summary>
        /// Gibt den Dezimaltrennungsstring Punkt oder Komma abhängig von der Systemverwaltung
        /// </summary>
        public String DecimalPointSeperatorString
        {
            get
            {
                return Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToString();
            }
            set
            {
                if (value == CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator.ToString())
                {

                }
            }

        }

        /// <summary>
        /// Gibt das Dezimaltrennungszeichen zurück Punkt oder Komma abhängig von der Systemverwaltung
        /// </summary>
        public char DecimalPointSeperatorCharacter
        {
            get
            {
                // Convert.ToChar needs a one-character string, so a separator of several
                // characters throws here.
                return Convert.ToChar(DecimalPointSeperatorString);
            }
            set
            {

                if ((value == '.') || (value == ','))
                {
                    str_DecimalPointSeparator = value.ToString();
                }
            }
        }

        /// <summary>
        /// Entfernt nachfolgende Nullen aus dem Formatstring
        /// </summary>
        /// <param name="param_str_FormatString">Quellstring</param>
        /// <returns>Gibt den Formatstring ohne führende Nullen zurück</returns>
        private String RemoveTrailingZeroes(String param_str_FormatString)
        {
            return RemoveTrailingZeroes(param_str_FormatString, "#");
        }

        /// <summary>
        /// Entfernt im angegebenen Parameter eingestellte Zeichenreihenfolgen
        /// </summary>
        /// <param name="param_str_FormatString">Quellsring</param>
        /// <param name="param_str_ZeroString">Zeichenreihenfolge welche entfernt werden soll</param>
        /// <returns>Gibt den Formatstring ohne die Input ZeicherReihenFolge zurück</returns>
        private String RemoveTrailingZeroes(String param_str_FormatString, String param_str_ZeroString)
        {
            String FormatString = param_str_FormatString;
            Int32 int32_DecimalPointPosition = FormatString.IndexOf(".");

            if (int32_DecimalPointPosition >= 0) //Komma Stellen
            {
                // Removes the placeholder from the front only while at least one character stays
                // before the point. "###.##" becomes "#.##", so one whole-number digit is always
                // kept.
                for (Int16 ind_i = 0; ind_i + 1 < int32_DecimalPointPosition; ind_i++)
                {
                    if (FormatString.IndexOf(param_str_ZeroString) == 0)
                        FormatString = FormatString.Remove(0, 1);
                    else
                        break;
                }
            }
            else //keine Kommastellen
            {
                // Without a point, trimming stops at a single placeholder, so "####" becomes "#"
                // and a zero value still shows as "0".
                for (Int16 ind_i = 0; ind_i + 1 < Digits; ind_i++)
                {
                    if ((FormatString.IndexOf(param_str_ZeroString) == 0) && (FormatString.IndexOf(".") != 1))
                        FormatString = FormatString.Remove(0, 1);
                    else
                        break;
                }
            }

            return FormatString;
        }

        #region
        /// <summary>
        /// Vor dem Anzeigen abstimmung der anzeige
        /// </summary>
        /// <param name="param_dbl_Value"></param>
        /// <param name="param_i16_EasyBusDecimalPointPosition"></param>
        /// <returns></returns>
        public String SetValue(Double param_dbl_Value, Int16 param_i16_EasyBusDecimalPointPosition)
        {
            try
            {
                //Maske setzen
                int_DecimalPointPosition = param_i16_EasyBusDecimalPointPosition;
                dbl_Value = param_dbl_Value;
                SetVorkomma();
                SetNachkomma();
                // Throws through GetDecimalPointMask when the position is larger than Digits. The
                // exception is swallowed and the previous Text is returned.
                Text = dbl_Value.ToString(GetDecimalPointMask.Replace("#", "0"));

                return Text;
            }
            catch (Exception)
            {
            }
            return this.Text;
        }
        #endregion
        /// <summary>
        /// Gibt den Wert vor dem Komma zurück
        /// </summary>
        public Int32 DigitsBeforeDecimalPoint
        {
            get { return int_Vorkomma; }
        }

        /// <summary>
        /// Gibt den Wert nach dem Komma zurück
        /// </summary>
        public Int32 DecimalDigits
        {
            get { return int_Nachkomma; }
        }

        /// <summary>
        /// Gibt die Digital Stellanzahl zurück bzw. setzt sie
        /// </summary>
        public Int32 Digits
        {
            //benennung bereinigt
            get { return int_Digits; }
            set
            {
                //anmpassenszuweisung
                int_Digits = value;
                //TextFeld hochlaufen
                if (Text != "")
                {
                    //Wird an sich nur bei Formatanpassung gebraucht
                    Value = Convert.ToDouble(Text);
                }
                else
                {
                    Value = 0;
                }
            }
        }

        /// <summary>
        /// Gibt die FührkenEneDeklarationStellen bei negativen zahlen zurück bzw. setzt sie
        /// <para>0 standartmäßig bei Negative KeineFührendeEins</para>
        /// </summary>
        public Int16 MaxLeadingDigitWhenNegative
        {
            get
            {
                return i16_MaxLeadingDigitWhenNegative;
            }

            set
            {
                // Only values up to 9 are accepted, because a leading digit above 9 would
                // overflow. Larger values are ignored.
                if (value <= 9)
                    i16_MaxLeadingDigitWhenNegative = value;
                //wer mehr als 9 dann Zahlenüberlauf
                // wenn negativ in int umrechenn müssen, 9 von 10 max int zahl ist
            }
        }
        #endregion
    }
}
