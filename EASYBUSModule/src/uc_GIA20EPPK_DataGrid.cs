/*
 * Shows a table of input/output value pairs (EingangsWert, AusgangsWert) in a grid bound to a
 * private array. The user can grow or shrink the table, and edited cells are clamped to ranges
 * derived from a sensor type and a display decimal position. Until FormatTable runs, the clamping
 * checks, btn_Add_Click and AddTabellenWertePaar use the defaults -1999..9999 for output and
 * 0..20000 for input. Every change to the array is followed by ChangeDataSetThreadSave, which
 * hands the new array to the grid. Reading and programming are left to event subscribers: the
 * buttons raise the events, swap the button row for a marquee progress bar and disable the control
 * until TableProgrammed is called.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EASYBUSCommands;
using EASYBUSFunctions;
using NeedfulThings; using Functions = NeedfulThings.Functions;
using ThreadSafeAccess;
using XML_Helper;

namespace EASYBUSModule
{
    #region "GIA20EP_DataGrid Component"

    public partial class uc_GIA20EPPK_DataGrid : UserControl
    {
        /// <summary>
        /// Last language applied. The SystemLanguage setter compares against it, so labels are
        /// reloaded only on a change. It starts at the enum's default member, so assigning that
        /// member first loads no labels.
        /// </summary>
        private Sprache ecs_Language;
        /// <summary>
        /// Created in InitializeCompontents but added to tableLayoutPanel1 only during a read-in or
        /// programming run. It then replaces the whole button row.
        /// </summary>
        private ProgressBar progressBar1;
        public Sprache SystemLanguage
        {
            // The two global settings are written on every assignment, even an unchanged one. The
            // path lookup and relabeling run only when the value differs from ecs_Language.
            set
            {
                EASYBUSCommands.SystemInformation.SystemLanguage = value;
                ErrorReport.LanguageNameInEnglish = value.ToString();

                if (ecs_Language != value)
                {
                    ecs_Language = value;
                    EASYBUSCommands.SystemInformation.SystemLanguage = value;
                    // XMLPath is resolved once, on the first language change, so a later change of
                    // the working directory is not picked up.
                    if (XMLPath == "")
                    {
                        XMLPath = GetXMLPath();
                    }
                    NameStaticLabels();
                }
            }
            get { return ecs_Language; }
        }

        /// <summary>
        /// Folder that holds HauptMenü.XML, with a trailing backslash; empty until the first
        /// language change.
        /// </summary>
        private string XMLPath = "";

        /// <summary>
        /// Sets XMLPath as a side effect as well as returning it, so the caller's assignment stores
        /// the same string again.
        /// </summary>
        private string GetXMLPath()
        {
            XMLPath = SystemInfo.CurrentDirectory + "\\";
            return XMLPath;
        }

        private void NameStaticLabels()
        {
            // When the folder does not exist nothing is relabeled, and the button texts from
            // InitializeComponent (Einlesen, Löschen, Programmieren) stay.
            if (XMLPath != null && Directory.Exists(XMLPath))
            {
                string tmp_label;
                string tmp_Language = ecs_Language.ToString();

                // Each label is looked up by key and language name in HauptMenü.XML and assigned
                // straight to the button text.
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "ReadIn", tmp_Language,
                                                         out tmp_label);
                btn_TabelleEinlesen.Text = tmp_label;
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "Delete", tmp_Language,
                                                         out tmp_label);
                btn_TabelleLöschen.Text = tmp_label;
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "Programm", tmp_Language,
                                                         out tmp_label);
                btn_TabelleProgrammieren.Text = tmp_label;

                // Column 0 gets the EingangsWert label and column 1 the AusgangsWert label, the
                // same mapping dgv_TabellenAnsicht_CellValueChanged assumes. With fewer than two
                // columns the header step is skipped.
                if (dgv_TabellenAnsicht != null && dgv_TabellenAnsicht.Columns != null &&
                    dgv_TabellenAnsicht.Columns.Count >= 2)
                {
                    // The handler is detached for the header changes and attached again
                    // afterwards. Because InitializeCompontents already subscribed it, the pair
                    // leaves exactly one subscription.
                    dgv_TabellenAnsicht.CellValueChanged -= dgv_TabellenAnsicht_CellValueChanged;

                    XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "EingangsWert", tmp_Language,
                                                             out tmp_label);
                    dgv_TabellenAnsicht.Columns[0].HeaderText = tmp_label;
                    XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "AusgangsWert", tmp_Language,
                                                             out tmp_label);
                    dgv_TabellenAnsicht.Columns[1].HeaderText = tmp_label;

                    dgv_TabellenAnsicht.CellValueChanged += dgv_TabellenAnsicht_CellValueChanged;
                }
            }
        }

        /// <summary>
        /// Largest AusgangsWert in the table, starting from -1999, the lowest output at decimal
        /// position 0. An empty table returns -1999, and rows with 5 and 20 return 20.
        /// </summary>
        public double AnzeigeWertHigh
        {
            get
            {
                double tmp_dbl_ret = -1999;
                if (DataSource.Length > 0)
                {
                    foreach (var item in DataSource)
                    {
                        if (item.AusgangsWert > tmp_dbl_ret)
                        {
                            tmp_dbl_ret = item.AusgangsWert;
                        }
                    }
                }
                return tmp_dbl_ret;
            }
        }

        /// <summary>
        /// Smallest AusgangsWert, starting from 9999. An empty table returns 9999, rows with 5 and
        /// 20 return 5, and if every row is above 9999 the result stays 9999.
        /// </summary>
        public double AnzeigeWertLow
        {
            get
            {
                double tmp_dbl_ret = 9999d;
                if (DataSource.Length > 0)
                {
                    foreach (var item in DataSource)
                    {
                        if (item.AusgangsWert < tmp_dbl_ret)
                        {
                            tmp_dbl_ret = item.AusgangsWert;
                        }
                    }
                }
                return tmp_dbl_ret;
            }
        }
        /// <summary>
        /// Backing array for the grid and for every table method. Resizing or replacing it creates
        /// a new array, so each change is followed by handing the new reference to the grid. It
        /// starts empty rather than null, so the Length checks work from the start.
        /// </summary>
        private cl_GIA20EBUserWerteTabelleDataSource[] DataSource = new cl_GIA20EBUserWerteTabelleDataSource[0];

        /// <summary>
        /// One table row: an input value and the output value it maps to. When the array is bound,
        /// its two public properties supply the grid's columns.
        /// </summary>
        public class cl_GIA20EBUserWerteTabelleDataSource
        {
            private double priv_dbl_EingangsWert;
            private double priv_dbl_AusgangsWert;

            public cl_GIA20EBUserWerteTabelleDataSource()
            {
            }

            public cl_GIA20EBUserWerteTabelleDataSource(double param_dbl_EingangsWert, double param_dbl_AusgangsWert)
            {
                priv_dbl_EingangsWert = param_dbl_EingangsWert;
                priv_dbl_AusgangsWert = param_dbl_AusgangsWert;
            }

            public double EingangsWert
            {
                get { return priv_dbl_EingangsWert; }
                set { priv_dbl_EingangsWert = value; }
            }

            public double AusgangsWert
            {
                get { return priv_dbl_AusgangsWert; }
                set { priv_dbl_AusgangsWert = value; }
            }
        }

        #region Conversion
        /// <summary>
        /// Stateless lookup from sensor type and display decimal position to the ranges the control
        /// clamps against.
        /// </summary>
        public static class Conversion
        {
            /// <summary>
            /// The output range and factor depend only on the decimal position, and the input range
            /// and input decimals only on the sensor; the two switches do not interact.
            /// </summary>
            public static void GetValuesFromSensorAndDecimalPointPosition(e_GIA20EB_Sens param_Sensor,
                                                                          Int16 param_i16_DecimalPointPosition,
                                                                          out double out_dbl_AusgangsWertMin,
                                                                          out double out_dbl_AusgangsWertMax,
                                                                          out double out_dbl_AusgangsWertFaktor,
                                                                          out double out_dbl_EingangsWertMin,
                                                                          out double out_dbl_EingangsWertMax,
                                                                          out Int16 out_dbl_EingangsDecimalPointPosition)
            {
                out_dbl_AusgangsWertMin = -1999;
                out_dbl_AusgangsWertMax = 9999;
                out_dbl_AusgangsWertFaktor = 1;

                out_dbl_EingangsWertMin = 0;
                out_dbl_EingangsWertMax = 20000;
                out_dbl_EingangsDecimalPointPosition = 0;

                // Positions 1 to 3 shift the -1999..9999 span by that many digits; for example, 2
                // gives factor 0.01 and -19.99..99.99. Any other value, negative ones included,
                // falls back to whole numbers.
                switch (param_i16_DecimalPointPosition)
                {
                    case 1:
                        out_dbl_AusgangsWertFaktor = 0.1;
                        out_dbl_AusgangsWertMax = 999.9;
                        out_dbl_AusgangsWertMin = -199.9;
                        break;

                    case 2:
                        out_dbl_AusgangsWertFaktor = 0.01;
                        out_dbl_AusgangsWertMax = 99.99;
                        out_dbl_AusgangsWertMin = -19.99;
                        break;

                    case 3:
                        out_dbl_AusgangsWertFaktor = 0.001;
                        out_dbl_AusgangsWertMax = 9.999;
                        out_dbl_AusgangsWertMin = -1.999;
                        break;

                    default: //case 0:
                        out_dbl_AusgangsWertFaktor = 1;
                        out_dbl_AusgangsWertMax = 9999;
                        out_dbl_AusgangsWertMin = -1999;
                        break;
                }


                // For example, Normsignal_Strom_4_20mA gives 4..20 with two decimals and
                // Widerstand_20_390_OHM gives 20..390 with one. Sensors without a case keep the
                // initial 0..20000 with no decimals.
                switch (param_Sensor)
                {
                    case e_GIA20EB_Sens.Normsignal_Spannung_0_10V:
                        out_dbl_EingangsWertMax = 10;
                        out_dbl_EingangsWertMin = 0;
                        out_dbl_EingangsDecimalPointPosition = 2;
                        break;

                    case e_GIA20EB_Sens.Normsignal_Spannung_0_2V:
                        out_dbl_EingangsWertMax = 2;
                        out_dbl_EingangsWertMin = 0;
                        out_dbl_EingangsDecimalPointPosition = 3;
                        break;

                    case e_GIA20EB_Sens.Normsignal_Spannung_0_1V:
                        out_dbl_EingangsWertMax = 1;
                        out_dbl_EingangsWertMin = 0;
                        out_dbl_EingangsDecimalPointPosition = 3;
                        break;

                    case e_GIA20EB_Sens.Normsignal_Spannung_0_50mV:
                        out_dbl_EingangsWertMax = 50;
                        out_dbl_EingangsWertMin = 0;
                        out_dbl_EingangsDecimalPointPosition = 2;
                        break;

                    case e_GIA20EB_Sens.Normsignal_Strom_0_20mA:
                        out_dbl_EingangsWertMax = 20;
                        out_dbl_EingangsWertMin = 0;
                        out_dbl_EingangsDecimalPointPosition = 2;
                        break;

                    case e_GIA20EB_Sens.Normsignal_Strom_4_20mA:
                        out_dbl_EingangsWertMax = 20;
                        out_dbl_EingangsWertMin = 4;
                        out_dbl_EingangsDecimalPointPosition = 2;
                        break;

                    // The three switching variants of a frequency range share their limits. The
                    // decimal count grows as the range shrinks, so 9999, 999.9, 99.99 and 9.999
                    // each keep four digits.
                    case e_GIA20EB_Sens.Frequenz_0_10kHz_NPN:
                    case e_GIA20EB_Sens.Frequenz_0_10kHz_PNP:
                    case e_GIA20EB_Sens.Frequenz_0_10kHz_TTL:
                        out_dbl_EingangsWertMax = 9999;
                        out_dbl_EingangsWertMin = 0;
                        out_dbl_EingangsDecimalPointPosition = 0;
                        break;

                    case e_GIA20EB_Sens.Frequenz_0_1kHz_NPN:
                    case e_GIA20EB_Sens.Frequenz_0_1kHz_PNP:
                    case e_GIA20EB_Sens.Frequenz_0_1kHz_TTL:
                        out_dbl_EingangsWertMax = 999.9;
                        out_dbl_EingangsWertMin = 0;
                        out_dbl_EingangsDecimalPointPosition = 1;
                        break;

                    case e_GIA20EB_Sens.Frequenz_0_100Hz_NPN:
                    case e_GIA20EB_Sens.Frequenz_0_100Hz_PNP:
                    case e_GIA20EB_Sens.Frequenz_0_100Hz_TTL:
                        out_dbl_EingangsWertMax = 99.99;
                        out_dbl_EingangsWertMin = 0;
                        out_dbl_EingangsDecimalPointPosition = 2;
                        break;

                    case e_GIA20EB_Sens.Frequenz_0_10Hz_NPN:
                    case e_GIA20EB_Sens.Frequenz_0_10Hz_PNP:
                    case e_GIA20EB_Sens.Frequenz_0_10Hz_TTL:
                        out_dbl_EingangsWertMax = 9.999;
                        out_dbl_EingangsWertMin = 0;
                        out_dbl_EingangsDecimalPointPosition = 3;
                        break;

                    case e_GIA20EB_Sens.Widerstand_0_3900_OHM:
                        out_dbl_EingangsWertMax = 3900d;
                        out_dbl_EingangsWertMin = 0d;
                        out_dbl_EingangsDecimalPointPosition = 0;
                        break;

                    case e_GIA20EB_Sens.Widerstand_20_390_OHM:
                        out_dbl_EingangsWertMax = 390d;
                        out_dbl_EingangsWertMin = 20d;
                        out_dbl_EingangsDecimalPointPosition = 1;
                        break;

                    case e_GIA20EB_Sens.Counter_Upwards_NPN:
                    case e_GIA20EB_Sens.Counter_Upwards_PNP:
                    case e_GIA20EB_Sens.Counter_Upwards_TTL:
                        out_dbl_EingangsWertMax = 9999d;
                        out_dbl_EingangsWertMin = 0d;
                        out_dbl_EingangsDecimalPointPosition = 0;
                        break;
                }
            }
        }

        #endregion

        #region private Members
        /// <summary>
        /// Bounds filled by FormatTable. Until it runs they hold the same defaults Conversion
        /// starts from.
        /// </summary>
        private double AusgangsWertMin = -1999;
        private double AusgangsWertMax = 9999;
        private double AusgangsWertFaktor = 1;

        private double EingangsWertMin = 0;
        private double EingangsWertMax = 20000;
        private double EingangsWertFaktor = 1;
        private Int16 EingangsDezimalpunktPosition = 0;
        #endregion

        #region DecimalPointPosition
        /// <summary>
        /// Public field behind DecimalPointPosition. Assigning it directly skips FormatTable, so
        /// the output bounds stay as they were.
        /// </summary>
        public Int16 priv_i16_DecimalPointPosition = 0;
        public Int16 DecimalPointPosition
        {
            // Stores the value, then recomputes every bound with the current sensor. FormatTable
            // reads the property back, so it sees the new value.
            set
            {
                priv_i16_DecimalPointPosition = value;
                FormatTable(GIA20EB_Sens, DecimalPointPosition);
            }
            get { return priv_i16_DecimalPointPosition; }
        }
        #endregion

        #region GIA20EB_Sens
        /// <summary>
        /// Current sensor. It holds the enum's default member until FormatTable is called, and only
        /// FormatTable changes it.
        /// </summary>
        private e_GIA20EB_Sens GIA20EB_Sens;
        #endregion

        #region public Events
        /// <summary>
        /// Raised from the button handlers through Functions.RaiseEvent. After a read-in or
        /// programming run the control stays disabled until TableProgrammed is called.
        /// </summary>
        public event System.EventHandler evh_TabellenWerteEinlesen;
        public event System.EventHandler evh_TabellenWerteLöschen;
        public event System.EventHandler evh_TabellenWerteSchreiben;
        #endregion

        #region Default Constructor
        public uc_GIA20EPPK_DataGrid()
        {
            // The layout and grid must exist before InitializeCompontents binds the grid and
            // subscribes to it.
            InitializeComponent();
            InitializeCompontents();
        }
        #endregion

        #region InitializeCompontents
        public void InitializeCompontents()
        {
            // Binds the initial empty array directly; later changes go through
            // ChangeDataSetThreadSave.
            dgv_TabellenAnsicht.DataSource = DataSource;

            dgv_TabellenAnsicht.AllowUserToDeleteRows = true;
            dgv_TabellenAnsicht.AllowUserToAddRows = true;
            dgv_TabellenAnsicht.AllowUserToResizeRows = true;
            // The validation handler is first attached here, and NameStaticLabels relies on that
            // when it detaches and reattaches it. Calling this public method a second time would
            // add another subscription and replace the progress bar.
            dgv_TabellenAnsicht.CellValueChanged += dgv_TabellenAnsicht_CellValueChanged;
            // The bar is not placed in any container here; its location and size give way to
            // docking when the buttons put it into the table.
            this.progressBar1 = new ProgressBar();
            this.progressBar1.Location = new System.Drawing.Point(332, 182);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(100, 18);
            this.progressBar1.TabIndex = 23;
            this.progressBar1.Style = ProgressBarStyle.Marquee;
        }

        #endregion

        #region FormatTable
        /// <summary>
        /// Fields are written directly rather than through DecimalPointPosition, so the setter and
        /// this method do not call each other again. Only the bounds change; rows already in the
        /// table are not re-checked or rounded.
        /// </summary>
        public void FormatTable(e_GIA20EB_Sens param_Sensor, Int16 param_i16_DecimalPointPosition)
        {
            #region Update GIA20EB_Sens
            if (GIA20EB_Sens != param_Sensor)
            {
                GIA20EB_Sens = param_Sensor;
            }
            #endregion

            #region Update param_i16_DecimalPointPosition
            if (DecimalPointPosition != param_i16_DecimalPointPosition)
            {
                priv_i16_DecimalPointPosition = param_i16_DecimalPointPosition;
            }
            #endregion

            // Writes all six bound fields at once through out parameters.
            Conversion.GetValuesFromSensorAndDecimalPointPosition(GIA20EB_Sens, DecimalPointPosition,
                                                                  out AusgangsWertMin, out AusgangsWertMax,
                                                                  out AusgangsWertFaktor, out EingangsWertMin,
                                                                  out EingangsWertMax, out EingangsDezimalpunktPosition);
        }

        #endregion

        #region bool IsOutputValueWithinBounds(double param_OutputValue, out double out_dbl_Value)
        /// <summary>
        /// Clamps an output value to AusgangsWertMin..AusgangsWertMax inclusive and returns true
        /// only when no clamping was needed. With decimal position 1, 1200 gives 999.9 and false,
        /// while -5 gives -5 and true.
        /// </summary>
        bool IsOutputValueWithinBounds(double param_OutputValue, out double out_dbl_Value)
        {
            var boolean = false;

            var Greater = AusgangsWertMax;
            var Less = AusgangsWertMin;

            if (param_OutputValue > Greater)
            {
                out_dbl_Value = Greater;
            }
            else if (param_OutputValue < Less)
            {
                out_dbl_Value = Less;
            }
            else
            {
                out_dbl_Value = param_OutputValue;
                boolean = true;
            }

            return boolean;
        }
        #endregion

        #region bool IsInputValueWithinBounds(double param_InputValue, out double out_dbl_Value)
        /// <summary>
        /// Input check with a tolerance of 3.5 % of the span on each side, rounded to two decimals.
        /// Values outside the widened range snap to the nominal limit, not to the widened one.
        /// </summary>
        bool IsInputValueWithinBounds(double param_InputValue, out double out_dbl_Value)
        {
            var boolean = false;

            var tmp_EingangsDiff = EingangsWertMax - EingangsWertMin;
            // For 4..20 the span 16 gives a delta of 0.56, so 3.44..20.56 is kept as typed, 21
            // becomes 20 and 3 becomes 4.
            var delta = Math.Round(tmp_EingangsDiff * 0.035f, 2);

            var Greater = EingangsWertMax + delta;
            // A widened limit below zero falls back to the nominal one. For 0..10 the lower limit
            // -0.35 becomes 0, so any negative input is replaced by 0, while 10.3 is kept.
            if (Greater<0)
            {
                Greater = EingangsWertMax;
            }
            var Less = EingangsWertMin - delta;
            if (Less<0)
            {
                Less = EingangsWertMin;
            }
            if (param_InputValue > Greater)
            {
                out_dbl_Value = EingangsWertMax;
            }
            else if (param_InputValue < Less)
            {
                out_dbl_Value = EingangsWertMin;
            }
            else
            {
                out_dbl_Value = param_InputValue;
                boolean = true;
            }

            return boolean;
        }

        #endregion

        #region Event Dispatcher: dgv_TabellenAnsicht_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        /// <summary>
        /// Checks the edited row object after the grid has written the value, so e.RowIndex must
        /// match the array position. Column 0 is the input value and column 1 the output value;
        /// other columns are ignored. Out-of-range values are overwritten in the array with the
        /// clamped one, and in-range values are left as typed, without rounding.
        /// </summary>
        private void dgv_TabellenAnsicht_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            switch (e.ColumnIndex)
            {
                case 1:
                    double tmp_dbl_AusgangsWert;
                    if (!IsOutputValueWithinBounds(DataSource[e.RowIndex].AusgangsWert, out tmp_dbl_AusgangsWert))
                    {
                        DataSource[e.RowIndex].AusgangsWert = tmp_dbl_AusgangsWert;
                    }
                    break;

                case 0:                                                          
                    double tmp_dbl_EingangsWert;
                    if (!IsInputValueWithinBounds(DataSource[e.RowIndex].EingangsWert, out tmp_dbl_EingangsWert))
                    {
                        DataSource[e.RowIndex].EingangsWert = tmp_dbl_EingangsWert;
                    }
                    break;
            }
        }
        #endregion
         
        #region public cl_GIA20EBUserWerteTabelleDataSource[] TabellenWerte
        /// <summary>
        /// The setter stores the caller's array itself, not a copy, so later changes the caller
        /// makes to it show up in the table. Null is ignored and keeps the current rows, and no
        /// range check or 30-row limit is applied. The getter returns the live array.
        /// </summary>
        public cl_GIA20EBUserWerteTabelleDataSource[] TabellenWerte
        {
            set
            {
                if (value != null)
                {
                    DataSource = value;
                    dgv_TabellenAnsicht.ChangeDataSetThreadSave(DataSource);
                }
            }

            get { return DataSource; }
        }

        #endregion

        #region public Int16 AddTabellenWertePaar(Int32 param_i32_Index, double param_dbl_EingangsWert, double param_dbl_AusgangsWert)
        /// <summary>
        /// Writes one pair at an index and returns 0, or returns -1 when the index lies past the
        /// end. -1 appends while fewer than 30 rows exist. An index equal to the length also
        /// appends, without that limit, and a lower index replaces that row.
        /// </summary>
        public Int16 AddTabellenWertePaar(Int32 param_i32_Index, double param_dbl_EingangsWert,
                                          double param_dbl_AusgangsWert)
        {
            Int16 int_retVal = -1;

            try
            {
                if (param_i32_Index == -1)
                {
                    if (DataSource.Length < 30)
                    {
                        // With 3 rows, -1 becomes index 3 and the array grows to 4, so the next
                        // check sees length 4 and the write lands in slot 3.
                        param_i32_Index = DataSource.Length;

                        Array.Resize(ref DataSource, DataSource.Length + 1);
                    }
                    else
                    {
                        return int_retVal;
                    }
                }

                // After the resize above the length is already index + 1, so this grows the array
                // only for an explicit index equal to the length.
                if (DataSource.Length == param_i32_Index)
                {
                    Array.Resize(ref DataSource, DataSource.Length + 1);
                }

                if (DataSource.Length > param_i32_Index)
                {
                    DataSource[param_i32_Index] = new cl_GIA20EBUserWerteTabelleDataSource();
                    // Values are rounded, not clamped: the output to DecimalPointPosition digits
                    // and the input to the sensor's input decimals, so 12.34 at position 1 becomes
                    // 12.3. A position outside 0..15 makes Math.Round throw, which ends in the
                    // catch below.
                    DataSource[param_i32_Index].AusgangsWert = Math.Round(param_dbl_AusgangsWert,
                                                                          DecimalPointPosition);
                    DataSource[param_i32_Index].EingangsWert = Math.Round(param_dbl_EingangsWert,
                                                                          EingangsDezimalpunktPosition);

                    dgv_TabellenAnsicht.ChangeDataSetThreadSave(DataSource);
                    return 0;
                }
                else
                {
                    return int_retVal;
                }
            }
            catch (Exception e)
            {                
                // Any failure, including a negative index other than -1, is written to the event
                // log with this method's name, file and line from the stack frame. It is then
                // rethrown wrapped, with the assembly name appended.
                var methodStackTrace = new System.Diagnostics.StackTrace(true);
                var thisMethodName = "Function: " + methodStackTrace.GetFrame(0).GetMethod() + "in File: " + methodStackTrace.GetFrame(0).GetFileName() + " in Line: " + methodStackTrace.GetFrame(0).GetFileLineNumber();

                ErrorLogging.EventLogging.WriteEventLog(thisMethodName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);
                throw new Exception(
                    thisMethodName +
                    " failed...\n" + System.Reflection.Assembly.GetExecutingAssembly().FullName.ToString(), e);
            }
        }

        #endregion

        #region public Int16 GetTabellenWertePaar(Int32 param_i32_Index, out double param_out_EingangsWert, out double param_out_AusgangsWert)
        /// <summary>
        /// Copies one pair out and returns 0. An index at or past the end returns -1 with both
        /// outputs set to -99999. A negative index is not checked and throws.
        /// </summary>
        public Int16 GetTabellenWertePaar(Int32 param_i32_Index, out double param_out_EingangsWert,
                                          out double param_out_AusgangsWert)
        {
            Int16 int_retVal = -1;
            param_out_AusgangsWert = -99999;
            param_out_EingangsWert = -99999;
            if (DataSource.Length > param_i32_Index)
            {
                param_out_AusgangsWert = DataSource[param_i32_Index].AusgangsWert;
                param_out_EingangsWert = DataSource[param_i32_Index].EingangsWert;
                return 0;
            }
            else
            {
                return int_retVal;
            }
        }

        #endregion

        #region public Int16 RemoveTabellenWertePaar(Int32 param_i32_Index)
        /// <summary>
        /// Returns -1 and leaves the table unchanged for every index.
        /// </summary>
        public Int16 RemoveTabellenWertePaar(Int32 param_i32_Index)
        {
            Int16 int_retVal = -1;

            return int_retVal;
        }

        #endregion

        #region Button-Events
        private void btn_TabelleEinlesen_Click(object sender, EventArgs e)
        {
            // The event is raised before the button row is swapped for the progress bar. A
            // TableProgrammed call made synchronously inside a handler would therefore be undone
            // by the swap that follows, leaving the control disabled.
            Functions.RaiseEvent(evh_TabellenWerteEinlesen, "TabelleEinlesen", null);

            tableLayoutPanel1.Controls.Remove(btn_TabelleProgrammieren);
            tableLayoutPanel1.Controls.Remove(btn_TabelleLöschen);
            tableLayoutPanel1.Controls.Remove(btn_TabelleEinlesen);

            tableLayoutPanel1.Controls.Remove(btn_Add);
            tableLayoutPanel1.Controls.Remove(btn_Remove);
            tableLayoutPanel1.Controls.Add(this.progressBar1, 0, 3);
            this.progressBar1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.SetColumnSpan(this.progressBar1, 5);
            // Disabling the whole control also blocks grid edits until TableProgrammed enables it
            // again.
            this.Enabled = false;
        }


        /// <summary>
        /// Same effect as ClearTable, without raising any event.
        /// </summary>
        public void DeleteDataSourceContent()
        {
            DataSource = new cl_GIA20EBUserWerteTabelleDataSource[0];
            dgv_TabellenAnsicht.ChangeDataSetThreadSave(DataSource);
        }

        private void btn_TabelleLöschen_Click(object sender, EventArgs e)
        {
            // The table is emptied before the event is raised, so subscribers already see zero
            // rows.
            ClearTable();

            Functions.RaiseEvent(evh_TabellenWerteLöschen, "TabelleLöschen", null);
        }

        public void ClearTable()
        {
            DataSource = new cl_GIA20EBUserWerteTabelleDataSource[0];
            dgv_TabellenAnsicht.ChangeDataSetThreadSave(DataSource);
        }

        public void btn_TabelleProgrammieren_Click(object sender, EventArgs e)
        {
            // Passes the live array with the event, then blocks the control the same way as the
            // read-in button. The method is public, so it can also be called directly.
            Functions.RaiseEvent(evh_TabellenWerteSchreiben, "TabelleProgrammieren", DataSource);

            tableLayoutPanel1.Controls.Remove(btn_TabelleProgrammieren);
            tableLayoutPanel1.Controls.Remove(btn_TabelleLöschen);
            tableLayoutPanel1.Controls.Remove(btn_TabelleEinlesen);

            tableLayoutPanel1.Controls.Remove(btn_Add);
            tableLayoutPanel1.Controls.Remove(btn_Remove);
            tableLayoutPanel1.Controls.Add(this.progressBar1, 0, 3);
            this.progressBar1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.SetColumnSpan(this.progressBar1, 5);
            this.Enabled = false;
        }
        #endregion

        #region Wait and Progressbar

        /// <summary>
        /// Ends a read-in or programming run. It removes the progress bar, puts each button back
        /// into row 3, columns 0 to 4, as laid out in InitializeComponent, and enables the control
        /// again.
        /// </summary>
        public void TableProgrammed()
        {
            tableLayoutPanel1.Controls.Remove(this.progressBar1);
            tableLayoutPanel1.Controls.Add(btn_TabelleProgrammieren, 2, 3);
            tableLayoutPanel1.Controls.Add(btn_TabelleLöschen, 1, 3);
            tableLayoutPanel1.Controls.Add(btn_TabelleEinlesen, 0, 3);

            tableLayoutPanel1.Controls.Add(btn_Add, 3, 3);
            tableLayoutPanel1.Controls.Add(btn_Remove, 4, 3);
            this.Enabled = true;
        }

        #endregion

        #region Add Row

        private void btn_Add_Click(object sender, EventArgs e)
        {
            // Adds a row only while fewer than 30 exist. The first row gets the input and output
            // minimums, the second both maximums, and every later row copies the row above. With
            // 4..20 mA and decimal position 1 that gives (4, -199.9), then (20, 999.9), then
            // another (20, 999.9).
            if (DataSource.Length < 30)
            {
                Array.Resize(ref DataSource, DataSource.Length + 1);
                // The switch uses the length after the resize, so case 1 means the table was
                // empty.
                switch (DataSource.Length)
                {
                    case 1:
                        DataSource[DataSource.Length - 1] = new cl_GIA20EBUserWerteTabelleDataSource(EingangsWertMin,
                                                                                                     AusgangsWertMin);
                        dgv_TabellenAnsicht.ChangeDataSetThreadSave(DataSource);
                        break;
                    case 2:
                        DataSource[DataSource.Length - 1] = new cl_GIA20EBUserWerteTabelleDataSource(EingangsWertMax,
                                                                                                     AusgangsWertMax);
                        dgv_TabellenAnsicht.ChangeDataSetThreadSave(DataSource);
                        break;
                    default:
                        DataSource[DataSource.Length - 1] =
                            new cl_GIA20EBUserWerteTabelleDataSource(
                                DataSource[DataSource.Length - 2].EingangsWert,
                                DataSource[DataSource.Length - 2].AusgangsWert);
                        dgv_TabellenAnsicht.ChangeDataSetThreadSave(DataSource);
                        break;
                }
            }
        }

        /// <summary>
        /// Always drops the last row, not the selected one; an empty table is left as it is.
        /// </summary>
        private void btn_Remove_Click(object sender, EventArgs e)
        {
            if (DataSource.Length > 0)
            {
                // Copies the first Length - 1 references into a new, shorter array, keeping the
                // row objects themselves.
                var intDataSourceShrinked = new cl_GIA20EBUserWerteTabelleDataSource[DataSource.Length - 1];
                for (Int16 i = 0; i < intDataSourceShrinked.Length; i++)
                {
                    intDataSourceShrinked[i] = DataSource[i];
                }
                DataSource = intDataSourceShrinked;
                dgv_TabellenAnsicht.ChangeDataSetThreadSave(DataSource);
            }
        }

        #endregion

        #region Delete/Remove Row

        /// <summary>
        /// When a cell is left with empty text, it is refilled with the value from the same column
        /// one row up, or "0" in the first row. The value is read as text, written back as a string
        /// and also assigned to the grid's own Text.
        /// </summary>
        private void dgv_TabellenAnsicht_CellLeave(object sender, DataGridViewCellEventArgs e)
        {

            DataGridView dgv_current = (DataGridView)sender;
            int rowNr = e.RowIndex;
            int colNr = e.ColumnIndex;

            var tmpObj = dgv_current.Rows[rowNr].Cells[colNr].EditedFormattedValue.ToString();
            if (tmpObj.ToString() == "")
            {
                String prevText;
                if (rowNr - 1 >= 0)
                {
                    prevText = dgv_current.Rows[rowNr - 1].Cells[colNr].Value.ToString();
                }
                else
                {
                    prevText = "0";
                }
                dgv_current.Text = prevText;
                dgv_current.Rows[rowNr].Cells[colNr].Value = prevText;
                dgv_current.InvalidateCell(colNr, rowNr);
            }
        }

        private void dgv_TabellenAnsicht_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
        
        }

        #endregion
    }

    #endregion
}
