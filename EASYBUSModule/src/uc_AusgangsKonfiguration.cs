/*
 * Provides a WinForms control for editing one output of a device: a switch-on point, a switch-off
 * point, a delay, a preferred state and an output type, each shown as a label beside an editor in
 * a two-column table inside a group box. The Output property decides which rows appear and how the
 * delay display is scaled, and it also picks the texts for the switching-point labels and the
 * group box title. Label texts come from HauptMenü.XML in the current directory, looked up by key
 * and language. Edits are passed on through five public events: the numeric displays report when
 * they lose focus, and the combo boxes report when their selection changes. Setters that change
 * values from code unhook the combo handlers first, so only user changes raise events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EASYBUSModule
{
    /// <summary>
    /// The constructor calls InitializeComponent before InitializeComponents, because the table
    /// panel is added to the group box that InitializeComponent creates.
    /// </summary>
    public class uc_AusgangsKonfiguration : UserControl
    {
        #region Member Variables

        /// <summary>
        /// Label for the output type row; its text is replaced from the XML file by
        /// NameStaticLabels.
        /// </summary>
        private System.Windows.Forms.Label ls_AusgangsArt;
        private System.Windows.Forms.Label ls_EinschaltPunkt;
        private System.Windows.Forms.Label ls_AusschaltPunkt;
        private System.Windows.Forms.Label ls_Verzögerung;
        private System.Windows.Forms.Label ls_VorzugsLage;
        /// <summary>
        /// Holds the output type; index 0, 1 and 2 are NPN, PNP and PushPull, in the order the
        /// items are added.
        /// </summary>
        private System.Windows.Forms.ComboBox cb_AusgangsArt;
        /// <summary>
        /// Holds the preferred state; index 0 is "off" and index 1 is "on".
        /// </summary>
        private System.Windows.Forms.ComboBox cb_VorzugsLage;
        /// <summary>
        /// Delay display; its digits, maximum and decimal places are changed by
        /// AddControlElementsToLayoutPanel for each output type.
        /// </summary>
        private Display.DigitAnzeige da_Verzögerung;
        private Display.DigitAnzeige da_AusschaltPunkt;
        private Display.DigitAnzeige da_EinschaltPunkt;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Output type that decides the rows shown; changed through the Output property, which
        /// rebuilds the table.
        /// </summary>
        private e_Output priv_Output;
        /// <summary>
        /// Directory prefix with a trailing backslash, joined with "HauptMenü.XML" for every label
        /// lookup.
        /// </summary>
        private String XMLPath;
        /// <summary>
        /// Language key passed to every XML lookup, as its ToString() name.
        /// </summary>
        private EASYBUSCommands.Sprache ecs_Language;
        /// <summary>
        /// Starts at 0, so the first assignment of a different DecimalPointPosition is applied to
        /// the displays.
        /// </summary>
        private Int16 priv_i16_DecimalPointPosition;

        /// <summary>
        /// Number shown after the group box title and passed with every raised event; it starts at
        /// 1.
        /// </summary>
        private Int16 priv_i16_OutputNumber = 1;
        /// <summary>
        /// Read only by BuildName in the alarm case: when it is 0, the title has no number
        /// appended.
        /// </summary>
        public Int16 AusgangsNummer = 0;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gb_OutputConfiguration;

        #endregion Member Variables

        /// <summary>
        /// Gets or sets the Output
        /// </summary>
        public e_Output Output
        {
            // Setting Output empties the table and then refills it, so the rows always match the
            // current type and nothing is added twice.
            get { return priv_Output; }
            set
            { priv_Output = value;
            RemoveControlElementsToLayoutPanel();
            AddControlElementsToLayoutPanel();
            }
        }

        /// <summary>
        /// Exposes the output type as the combo box index, so -1 means nothing is selected.
        /// </summary>
        public Int32 AusgangsArt
        {
            get
            {
                return cb_AusgangsArt.SelectedIndex;
            }
            set
            {
                // The handler is detached while the index is set from code, so this assignment
                // does not raise evh_AusgangsArtVerändert. Removing a new delegate works because
                // delegates with the same target and method count as equal.
                cb_AusgangsArt.SelectedIndexChanged -= new System.EventHandler(this.cb_AusgangsArt_SelectedIndexChanged);
                cb_AusgangsArt.SelectedIndex = value;
                cb_AusgangsArt.SelectedIndexChanged += new System.EventHandler(this.cb_AusgangsArt_SelectedIndexChanged);
            }
        }
        public Int32 Vorzugslage
        {
            get
            {
                return cb_VorzugsLage.SelectedIndex;
            }
            set
            {
                // Detaching the handler keeps a change made from code from raising
                // evh_VorzugslageVerändert.
                cb_VorzugsLage.SelectedIndexChanged -= new System.EventHandler(this.cb_VorzugsLage_SelectedIndexChanged);
                cb_VorzugsLage.SelectedIndex = value;
                cb_VorzugsLage.SelectedIndexChanged += new System.EventHandler(this.cb_VorzugsLage_SelectedIndexChanged);
            }
        }
        public Int32 Verzögerung
        {
            get { return da_Verzögerung.DigitValue; }
            // The integer is scaled down by the display's decimal places. With the switching
            // output's two decimals, 150 becomes 1.5; with the alarm output's zero decimals, it
            // stays 150. Set Output first, because it changes those decimals.
            set { da_Verzögerung.Value = value * Math.Pow(10, (-1) * da_Verzögerung.DecimalPointPosition); }
        }
        /// <summary>
        /// MaxValue maps to the AusschaltPunkt display and MinValue to the EinschaltPunkt display,
        /// with the same scaling as Verzögerung.
        /// </summary>
        public Int32 MaxValue
        {
            get { return da_AusschaltPunkt.DigitValue; }
            set { da_AusschaltPunkt.Value = value * Math.Pow(10, (-1) * da_AusschaltPunkt.DecimalPointPosition); }
        }
        public Int32 MinValue
        {
            get { return da_EinschaltPunkt.DigitValue; }
            set { da_EinschaltPunkt.Value = value * Math.Pow(10, (-1) * da_EinschaltPunkt.DecimalPointPosition); }
        }
        public uc_AusgangsKonfiguration()
        {
            InitializeComponent();
            // Runs the setup after the designer part, which has already created
            // gb_OutputConfiguration.
            InitializeComponents();
        }

        /// <summary>
        /// Creates the table, labels, digit displays and combo boxes and sets their look. It does
        /// not place them in rows; AddControlElementsToLayoutPanel does that later.
        /// </summary>
        private void InitializeControlElements()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();

            tableLayoutPanel1.SuspendLayout();
            // The panel goes into the group box right away, so the group box is its parent before
            // any rows exist.
            this.gb_OutputConfiguration.Controls.Add(this.tableLayoutPanel1);

            ls_EinschaltPunkt = new System.Windows.Forms.Label();
            ls_AusschaltPunkt = new System.Windows.Forms.Label();
            ls_Verzögerung = new System.Windows.Forms.Label();
            ls_VorzugsLage = new System.Windows.Forms.Label();

            ls_AusgangsArt = new System.Windows.Forms.Label();

            da_EinschaltPunkt = new Display.DigitAnzeige();
            da_AusschaltPunkt = new Display.DigitAnzeige();
            da_Verzögerung = new Display.DigitAnzeige();

            cb_VorzugsLage = new System.Windows.Forms.ComboBox();
            cb_AusgangsArt = new System.Windows.Forms.ComboBox();

            //
            // tableLayoutPanel1
            //

            tableLayoutPanel1.ColumnCount = 2;
            // The first column takes the space left over for the labels; the second is fixed at 75
            // pixels for the editors.
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 75F));
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(3, 26);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.Size = new System.Drawing.Size(204, 131);
            tableLayoutPanel1.TabIndex = 5;

            //
            //  ls_AusgangsArt
            //
            this.ls_AusgangsArt.AutoSize = true;
            this.ls_AusgangsArt.Dock = DockStyle.Fill;
            this.ls_AusgangsArt.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_AusgangsArt.Location = new System.Drawing.Point(3, 104);
            this.ls_AusgangsArt.Name = "ls_AusgangsArt";
            this.ls_AusgangsArt.Size = new System.Drawing.Size(123, 27);
            this.ls_AusgangsArt.TabIndex = 4;
            this.ls_AusgangsArt.Text = "%Ausgangsart%";
            this.ls_AusgangsArt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // ls_EinschaltPunkt
            //
            this.ls_EinschaltPunkt.AutoSize = true;
            this.ls_EinschaltPunkt.Dock = DockStyle.Fill;
            this.ls_EinschaltPunkt.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_EinschaltPunkt.Location = new System.Drawing.Point(3, 0);
            this.ls_EinschaltPunkt.Name = "ls_EinschaltPunkt";
            this.ls_EinschaltPunkt.Size = new System.Drawing.Size(123, 26);
            this.ls_EinschaltPunkt.TabIndex = 0;
            this.ls_EinschaltPunkt.Text = "%Einschaltpunkt%";
            this.ls_EinschaltPunkt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.ls_AusschaltPunkt.AutoSize = true;
            this.ls_AusschaltPunkt.Dock = DockStyle.Fill;
            this.ls_AusschaltPunkt.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_AusschaltPunkt.Location = new System.Drawing.Point(3, 26);
            this.ls_AusschaltPunkt.Name = "ls_AusschaltPunkt";
            this.ls_AusschaltPunkt.Size = new System.Drawing.Size(123, 26);
            this.ls_AusschaltPunkt.TabIndex = 1;
            this.ls_AusschaltPunkt.Text = "%Ausschaltpunkt%";
            this.ls_AusschaltPunkt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.ls_Verzögerung.AutoSize = true;
            this.ls_Verzögerung.Dock = DockStyle.Fill;
            this.ls_Verzögerung.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_Verzögerung.Location = new System.Drawing.Point(3, 52);
            this.ls_Verzögerung.Name = "ls_Verzögerung";
            this.ls_Verzögerung.Size = new System.Drawing.Size(123, 26);
            this.ls_Verzögerung.TabIndex = 2;
            this.ls_Verzögerung.Text = "%Verzögerung%";
            this.ls_Verzögerung.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.ls_VorzugsLage.AutoSize = true;
            this.ls_VorzugsLage.Dock = DockStyle.Fill;
            this.ls_VorzugsLage.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_VorzugsLage.Location = new System.Drawing.Point(3, 78);
            this.ls_VorzugsLage.Name = "ls_VorzugsLage";
            this.ls_VorzugsLage.Size = new System.Drawing.Size(123, 26);
            this.ls_VorzugsLage.TabIndex = 3;
            this.ls_VorzugsLage.Text = "%Vorzugslage%";
            this.ls_VorzugsLage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // cb_AusgangsArt
            //
            this.cb_AusgangsArt.Dock = DockStyle.Fill;
            this.cb_AusgangsArt.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_AusgangsArt.FormattingEnabled = true;
            // Placeholder items; NameStaticLabels replaces them with localized names when the XML
            // directory exists.
            this.cb_AusgangsArt.Items.AddRange(new object[] { "NPN","PNP","PushPull"});
            this.cb_AusgangsArt.Location = new System.Drawing.Point(132, 107);
            this.cb_AusgangsArt.Name = "cb_AusgangsArt";
            this.cb_AusgangsArt.Size = new System.Drawing.Size(69, 22);
            this.cb_AusgangsArt.TabIndex = 5;

            this.cb_VorzugsLage.Dock = DockStyle.Fill;
            this.cb_VorzugsLage.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_VorzugsLage.FormattingEnabled = true;
            // The order matters: the Vorzugslage property reads and writes the index, where 0 is
            // off and 1 is on.
            this.cb_VorzugsLage.Items.AddRange(new object[] { "off", "on" });
            this.cb_VorzugsLage.Location = new System.Drawing.Point(132, 81);
            this.cb_VorzugsLage.Name = "cb_VorzugsLage";
            this.cb_VorzugsLage.Size = new System.Drawing.Size(69, 22);
            this.cb_VorzugsLage.TabIndex = 6;

            // The switching points allow negative values and start with no decimal places; the
            // DecimalPointPosition property later sets their decimals together.
            this.da_EinschaltPunkt.AllowNegativeValues = true;
            this.da_EinschaltPunkt.DecimalPointPosition = 0;
            this.da_AusschaltPunkt.DecimalPointSeperatorString = NeedfulThings.SystemInfo.DecimalPointSeperator;
            this.da_AusschaltPunkt.Value = 0;
            this.da_AusschaltPunkt.Digits = 4;
            this.da_EinschaltPunkt.Dock = DockStyle.Fill;
            this.da_EinschaltPunkt.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.da_EinschaltPunkt.Location = new System.Drawing.Point(132, 3);
            this.da_EinschaltPunkt.MaxLeadingDigitWhenNegative = ((short)(1));
            this.da_EinschaltPunkt.Name = "da_EinschaltPunkt";
            this.da_EinschaltPunkt.Size = new System.Drawing.Size(69, 20);
            this.da_EinschaltPunkt.TabIndex = 7;
            this.da_EinschaltPunkt.Text = "0";
            this.da_EinschaltPunkt.Value = 0;

            this.da_AusschaltPunkt.AllowNegativeValues = true;
            this.da_AusschaltPunkt.DecimalPointPosition = 0;
            this.da_EinschaltPunkt.DecimalPointSeperatorString = NeedfulThings.SystemInfo.DecimalPointSeperator;
            this.da_EinschaltPunkt.Value = 0;
            this.da_EinschaltPunkt.Digits = 4;

            this.da_AusschaltPunkt.Dock = DockStyle.Fill;
            this.da_AusschaltPunkt.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.da_AusschaltPunkt.Location = new System.Drawing.Point(132, 29);
            this.da_AusschaltPunkt.MaxLeadingDigitWhenNegative = ((short)(1));
            this.da_AusschaltPunkt.Name = "da_AusschaltPunkt";
            this.da_AusschaltPunkt.Size = new System.Drawing.Size(69, 20);
            this.da_AusschaltPunkt.TabIndex = 8;
            this.da_AusschaltPunkt.Text = "0";
            this.da_AusschaltPunkt.Value = 0;

            this.da_Verzögerung.AllowNegativeValues = true;
            // These digit and decimal settings only last until AddControlElementsToLayoutPanel
            // changes them for the chosen output type.
            this.da_Verzögerung.DecimalPointPosition = 2;
            this.da_Verzögerung.DecimalPointSeperatorString = NeedfulThings.SystemInfo.DecimalPointSeperator;
            this.da_Verzögerung.Value = 0;
            this.da_Verzögerung.Digits = 3;
            this.da_Verzögerung.Dock = DockStyle.Fill;
            this.da_Verzögerung.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.da_Verzögerung.Location = new System.Drawing.Point(132, 55);
            this.da_Verzögerung.MaxLeadingDigitWhenNegative = ((short)(1));
            this.da_Verzögerung.Name = "da_Verzögerung";
            this.da_Verzögerung.Size = new System.Drawing.Size(69, 20);
            this.da_Verzögerung.TabIndex = 9;
            this.da_Verzögerung.Text = "0";
            this.da_Verzögerung.Value = 0;
            // The delay display ends with negative values disallowed; this last assignment is the
            // one that takes effect.
            this.da_Verzögerung.AllowNegativeValues = false;
            // Layout was suspended while the controls were set up; it is resumed and run once
            // here.
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
        }
        /// <summary>
        /// Takes every editor and label out of the table and clears the row styles, so the next
        /// rebuild starts from an empty grid whatever type was shown before.
        /// </summary>
        private void RemoveControlElementsToLayoutPanel()
        {
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel1.Controls.Remove(this.ls_EinschaltPunkt);
            tableLayoutPanel1.Controls.Remove(this.da_EinschaltPunkt);
            tableLayoutPanel1.Controls.Remove(this.ls_AusschaltPunkt);
            tableLayoutPanel1.Controls.Remove(this.da_AusschaltPunkt);
            tableLayoutPanel1.Controls.Remove(this.ls_Verzögerung);
            tableLayoutPanel1.Controls.Remove(this.da_Verzögerung);
            tableLayoutPanel1.Controls.Remove(this.ls_VorzugsLage);
            tableLayoutPanel1.Controls.Remove(this.cb_VorzugsLage);
            tableLayoutPanel1.Controls.Remove(this.ls_AusgangsArt);
            tableLayoutPanel1.Controls.Remove(this.cb_AusgangsArt);

            // Without this, each rebuild would add more row styles to the old ones and the
            // percentage heights would shrink.
            tableLayoutPanel1.RowStyles.Clear();

            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
        }
        /// <summary>
        /// Fills the table for priv_Output. Controls go in by column and row, labels in column 0
        /// and editors in column 1. The method also sets the delay format and the control's height,
        /// then updates the texts through BuildName.
        /// </summary>
        private void AddControlElementsToLayoutPanel()
        {
            tableLayoutPanel1.SuspendLayout();
            // The alarm output has four rows and no preferred-state row. The switching output has
            // five. Analogue and steady outputs add no rows, so the table stays empty for them.
            switch (priv_Output)
            {
                case e_Output.AlarmOutput:
                    tableLayoutPanel1.RowCount = 4;
                    tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
                    tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
                    tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
                    tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));

                    tableLayoutPanel1.Controls.Add(this.ls_EinschaltPunkt, 0, 0);
                    tableLayoutPanel1.Controls.Add(this.da_EinschaltPunkt, 1, 0);
                    tableLayoutPanel1.Controls.Add(this.ls_AusschaltPunkt, 0, 1);
                    tableLayoutPanel1.Controls.Add(this.da_AusschaltPunkt, 1, 1);
                    tableLayoutPanel1.Controls.Add(this.ls_Verzögerung, 0, 2);
                    tableLayoutPanel1.Controls.Add(this.da_Verzögerung, 1, 2);
                    tableLayoutPanel1.Controls.Add(this.ls_AusgangsArt, 0, 3);
                    tableLayoutPanel1.Controls.Add(this.cb_AusgangsArt, 1, 3);
                    // For an alarm, the delay is a whole number of up to four digits, from 0 to
                    // 9999.
                    da_Verzögerung.MaxValue = 9999;
                    da_Verzögerung.Digits = 4;
                    da_Verzögerung.DecimalPointPosition = 0;
                    // The height is reduced to fit four rows instead of the five that the
                    // 160-pixel design holds.
                    this.Height = 135;
                    break;
                case e_Output.SwitchingOutput:
                    tableLayoutPanel1.RowCount = 5;
                    tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
                    tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
                    tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
                    tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
                    tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));

                    tableLayoutPanel1.Controls.Add(this.ls_EinschaltPunkt, 0, 0);
                    tableLayoutPanel1.Controls.Add(this.da_EinschaltPunkt, 1, 0);
                    tableLayoutPanel1.Controls.Add(this.ls_AusschaltPunkt, 0, 1);
                    tableLayoutPanel1.Controls.Add(this.da_AusschaltPunkt, 1, 1);
                    tableLayoutPanel1.Controls.Add(this.ls_Verzögerung, 0, 2);
                    tableLayoutPanel1.Controls.Add(this.da_Verzögerung, 1, 2);
                    tableLayoutPanel1.Controls.Add(this.ls_VorzugsLage, 0, 3);
                    tableLayoutPanel1.Controls.Add(this.cb_VorzugsLage, 1, 3);
                    tableLayoutPanel1.Controls.Add(this.ls_AusgangsArt, 0, 4);
                    tableLayoutPanel1.Controls.Add(this.cb_AusgangsArt, 1, 4);
                    // For a switching output, the delay has three digits with two decimals and a
                    // maximum of 200.
                    da_Verzögerung.MaxValue = 200;
                    da_Verzögerung.Digits = 3;
                    da_Verzögerung.DecimalPointPosition = 2;
                    this.Height = 160;
                    break;
                // No rows, label texts or delay format are set for this type, and the height stays
                // as it was.
                case e_Output.AnalogueOutput:
                    break;
                case e_Output.SteadyOutput:
                    break;
            }
            // Called here because switching the type also changes which XML keys label the
            // switching points and the title.
            BuildName();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
        }
        /// <summary>
        /// The order matters: the XML path must be set before NameStaticLabels reads it, and the
        /// event handlers are attached last, so setting up and selecting the default output type
        /// raises no events.
        /// </summary>
        private void InitializeComponents()
        {
            InitializeControlElements();
            GetXMLPath();
            NameStaticLabels();
            InitializeToolTips();
            InitializeImages();
            // Builds the rows for the Output value the field has at construction time.
            AddControlElementsToLayoutPanel();
            // Gives the switching-point displays two decimal places. The delay display is not
            // affected.
            this.DecimalPointPosition = 2;
            cb_AusgangsArt.SelectedIndexChanged += new System.EventHandler(cb_AusgangsArt_SelectedIndexChanged);
            cb_VorzugsLage.SelectedIndexChanged += new System.EventHandler(cb_VorzugsLage_SelectedIndexChanged);
            da_AusschaltPunkt.Leave += new System.EventHandler(da_AusschaltPunkt_Leave);
            da_EinschaltPunkt.Leave += new System.EventHandler(da_EinschaltPunkt_Leave);
            da_Verzögerung.Leave += new System.EventHandler(da_Verzögerung_Leave);

        }

        /// <summary>
        /// Raised only when the display loses focus, not on every digit typed. The control's Name,
        /// the output number and the display are handed to RaiseEvent.
        /// </summary>
        private void da_Verzögerung_Leave(object sender, EventArgs e)
        {
            NeedfulThings.Functions.RaiseEvent(evh_VerzögerungVerändert, this.Name, priv_i16_OutputNumber, sender);
        }

        /// <summary>
        /// For an alarm output, the switch-on point is raised if needed, so it is never below the
        /// switch-off point. For example, with a switch-on point of 50 and a switch-off point of
        /// 80, leaving this field sets it to 80.
        /// </summary>
        private void da_EinschaltPunkt_Leave(object sender, EventArgs e)
        {
            if (this.Output == e_Output.AlarmOutput)
            {
                if (da_EinschaltPunkt.Value < da_AusschaltPunkt.Value)
                {
                    // This correction is made before the event is raised, so listeners see the
                    // corrected value.
                    da_EinschaltPunkt.Value = da_AusschaltPunkt.Value;
                }
            }
            NeedfulThings.Functions.RaiseEvent(evh_EinschaltPunktVerändert, this.Name, priv_i16_OutputNumber, sender);
        }

        /// <summary>
        /// This is the mirror check of the switch-on handler: a switch-off point above the
        /// switch-on point is lowered to match. With 50 and 80, leaving this field sets the
        /// switch-off point to 50.
        /// </summary>
        private void da_AusschaltPunkt_Leave(object sender, EventArgs e)
        {
            if (this.Output == e_Output.AlarmOutput)
            {
                if (da_EinschaltPunkt.Value < da_AusschaltPunkt.Value)
                {
                    da_AusschaltPunkt.Value = da_EinschaltPunkt.Value;
                }
            }
            NeedfulThings.Functions.RaiseEvent(evh_AusschaltPunktVerändert, this.Name, priv_i16_OutputNumber, sender);
        }

        /// <summary>
        /// Raised only for user changes, because every setter that changes the index from code
        /// detaches this handler first.
        /// </summary>
        private void cb_VorzugsLage_SelectedIndexChanged(object sender, EventArgs e)
        {
            NeedfulThings.Functions.RaiseEvent(evh_VorzugslageVerändert, this.Name, priv_i16_OutputNumber, sender);
        }

        private void cb_AusgangsArt_SelectedIndexChanged(object sender, EventArgs e)
        {
            NeedfulThings.Functions.RaiseEvent(evh_AusgangsArtVerändert, this.Name, priv_i16_OutputNumber, sender);
        }

        /// <summary>
        /// Builds the path from the current working directory, so the XML file is looked for
        /// wherever the process was started, and caches it in XMLPath.
        /// </summary>
        private String GetXMLPath()
        {
            XMLPath = NeedfulThings.SystemInfo.CurrentDirectory + "\\";
            return XMLPath;
        }
        public Int16 OutputNumber
        {
            get { return priv_i16_OutputNumber; }
            // The title is rebuilt at once, so it shows the new number.
            set { priv_i16_OutputNumber = value; BuildName(); }
        }

        /// <summary>
        /// Sets the switching-point labels and the group box title for the output type, overwriting
        /// the general texts from NameStaticLabels. The local Name hides the control's Name
        /// property inside this method.
        /// </summary>
        private void BuildName()
        {
            String Name = "";
            switch (priv_Output)
            {
                case e_Output.AlarmOutput:
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "MaxAlarmGrenze", ecs_Language.ToString(), out Name);
                    ls_EinschaltPunkt.Text = Name;
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "MinAlarmGrenze", ecs_Language.ToString(), out Name);
                    ls_AusschaltPunkt.Text = Name;
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "AlarmAusgang", ecs_Language.ToString(), out Name);
                    // AusgangsNummer decides whether a number is appended to the title, but the
                    // number appended is priv_i16_OutputNumber.
                    if (AusgangsNummer == 0)
                    {
                        gb_OutputConfiguration.Text = Name;
                    }
                    else
                    {
                        gb_OutputConfiguration.Text = Name + " " + priv_i16_OutputNumber.ToString();
                    }

                    break;
                // A switching output always shows the output number in the title, whatever
                // AusgangsNummer is.
                case e_Output.SwitchingOutput:

                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "TurnOffPoint", ecs_Language.ToString(), out Name);
                    ls_AusschaltPunkt.Text = Name;
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "TurnOnPoint", ecs_Language.ToString(), out Name);
                    ls_EinschaltPunkt.Text = Name;
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "Schaltausgang", ecs_Language.ToString(), out Name);
                    gb_OutputConfiguration.Text = Name + " " + priv_i16_OutputNumber.ToString();
                    break;
            }
        }

        /// <summary>
        /// Reads all row labels and the localized output-type names for ecs_Language. If XMLPath is
        /// null or the directory does not exist, the placeholder texts are kept.
        /// </summary>
        private void NameStaticLabels()
        {
            if (XMLPath != null)
            {
                // Only the directory is checked here; the file itself is not checked before
                // reading it.
                if (System.IO.Directory.Exists(XMLPath))
                {
                    String NameOfLabel = "";
                    String str_NameOfLanguage = ecs_Language.ToString();
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "Ausgangsart", str_NameOfLanguage, out NameOfLabel);
                    this.ls_AusgangsArt.Text = NameOfLabel;

                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "TurnOffPoint", str_NameOfLanguage, out NameOfLabel);
                    this.ls_AusschaltPunkt.Text = NameOfLabel;

                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "TurnOnPoint", str_NameOfLanguage, out NameOfLabel);
                    this.ls_EinschaltPunkt.Text = NameOfLabel;

                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "Delay", str_NameOfLanguage, out NameOfLabel);
                    this.ls_Verzögerung.Text = NameOfLabel;

                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "Vorzugslage", str_NameOfLanguage, out NameOfLabel);
                    this.ls_VorzugsLage.Text = NameOfLabel;

                    // The items are cleared and added again in enum order NPN, PNP, PushPull, so
                    // the indices still mean the same after a language change.
                    this.cb_AusgangsArt.Items.Clear();
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", e_OutputMode.NPN.ToString(), str_NameOfLanguage, out NameOfLabel);
                    this.cb_AusgangsArt.Items.Add(NameOfLabel);
                    // Selecting NPN here sets index 0; the SystemLanguage setter puts the earlier
                    // selection back afterwards.
                    cb_AusgangsArt.SelectedItem = NameOfLabel;

                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", e_OutputMode.PNP.ToString(), str_NameOfLanguage, out NameOfLabel);
                    this.cb_AusgangsArt.Items.Add(NameOfLabel);
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", e_OutputMode.PushPull.ToString(), str_NameOfLanguage, out NameOfLabel);
                    this.cb_AusgangsArt.Items.Add(NameOfLabel);

                    // Runs last, so the type-specific texts for the switching points and the title
                    // win over the general ones set above.
                    BuildName();
                }
            }
        }
        /// <summary>
        /// Both methods are empty; they are called during setup and, for tool tips, after a
        /// language change.
        /// </summary>
        private void InitializeToolTips()
        {
        }
        private void InitializeImages()
        {
        }

        /// <summary>
        /// für die Sprache der Fehlermeldungen
        /// </summary>
        public EASYBUSCommands.Sprache SystemLanguage
        {
            get { return ecs_Language; }
            // Every set sends the language to SystemInformation and ErrorReport. The labels are
            // reloaded only if the language really changed. The combo selections are saved
            // beforehand and put back afterwards, because reloading clears the output-type items
            // and selects NPN.
            set
            {
                // The handlers are detached for the whole setter, so restoring the selections does
                // not raise change events.
                this.cb_AusgangsArt.SelectedIndexChanged -= new System.EventHandler(this.cb_AusgangsArt_SelectedIndexChanged);
                this.cb_VorzugsLage.SelectedIndexChanged -= new System.EventHandler(this.cb_VorzugsLage_SelectedIndexChanged);

                // -1 stands for "nothing selected" and means that combo box is left as it is when
                // the selections are put back.
                Int16 i16_SelectedItemInCb_Items = -1;
                if (this.cb_AusgangsArt != null)
                {
                    i16_SelectedItemInCb_Items = (Int16)this.cb_AusgangsArt.SelectedIndex;
                }
                Int16 i16_SelectedItemInCb_VorzugsLage = -1;
                if (this.cb_VorzugsLage != null)
                {
                    i16_SelectedItemInCb_VorzugsLage = (Int16)this.cb_VorzugsLage.SelectedIndex;
                }

                // These global settings are updated even when the value equals the current
                // language.
                EASYBUSCommands.SystemInformation.SystemLanguage = value;
                EASYBUSFunctions.ErrorReport.LanguageNameInEnglish = value.ToString();
                if (ecs_Language != value)
                {
                    ecs_Language = value;
                    EASYBUSCommands.SystemInformation.SystemLanguage = value;

                    // The path is only rebuilt when it is empty; after construction it already
                    // holds the directory and a backslash.
                    if (XMLPath == "")
                    {
                        XMLPath = GetXMLPath();
                    }
                    NameStaticLabels();
                    InitializeToolTips();
                }
                // The saved index is put back and the text updated, so the user's choice survives
                // the item list being rebuilt.
                if (i16_SelectedItemInCb_VorzugsLage >= 0)
                {
                    cb_VorzugsLage.SelectedIndex = (Int32)i16_SelectedItemInCb_VorzugsLage;
                    cb_VorzugsLage.Text = cb_VorzugsLage.SelectedItem.ToString();
                }
                if (i16_SelectedItemInCb_Items >= 0)
                {
                    cb_AusgangsArt.SelectedIndex = (Int32)i16_SelectedItemInCb_Items;
                    cb_AusgangsArt.Text = cb_AusgangsArt.SelectedItem.ToString();
                }
                // The handlers are attached again only after the selections are restored, so they
                // respond to user changes only.
                this.cb_AusgangsArt.SelectedIndexChanged += new System.EventHandler(this.cb_AusgangsArt_SelectedIndexChanged);
                this.cb_VorzugsLage.SelectedIndexChanged += new System.EventHandler(this.cb_VorzugsLage_SelectedIndexChanged);
                
            }
        }

        /// <summary>
        /// Gets or sets the position of the decimal point in the displays
        /// type: Int16
        /// </summary>
        public Int16 DecimalPointPosition
        {
            get { return priv_i16_DecimalPointPosition; }
            // Only the switch-on and switch-off displays are changed; the delay keeps the decimals
            // set by its output type.
            set
            {
                // A value equal to the current one is ignored, so the displays are not reset.
                if (priv_i16_DecimalPointPosition != value)
                {
                    da_AusschaltPunkt.DecimalPointPosition = value;
                    da_EinschaltPunkt.DecimalPointPosition = value;
                    priv_i16_DecimalPointPosition = value;
                }
            }
        }
        /// <summary>
        /// Event is raised after the Einschaltpunkt has changed
        /// </summary>
        public event EventHandler evh_EinschaltPunktVerändert;

        /// <summary>
        /// Event is raised after the Ausschaltpunkt has changed
        /// </summary>
        public event EventHandler evh_AusschaltPunktVerändert;

        /// <summary>
        /// Event is raised after the Verzögerung has changed
        /// </summary>
        public event EventHandler evh_VerzögerungVerändert;

        /// <summary>
        /// Event is raised after the Vorzugslage has changed
        /// </summary>
        public event EventHandler evh_VorzugslageVerändert;

        /// <summary>
        /// Event is raised after the Ausgangsart has changed
        /// </summary>
        public event EventHandler evh_AusgangsArtVerändert;

        /// <summary>
        /// Disposes the component container, if there is one, before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the group box that fills the 210×160 control and holds the table added later;
        /// its title is a placeholder until BuildName sets it.
        /// </summary>
        private void InitializeComponent()
        {
            this.gb_OutputConfiguration = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            //
            // gb_OutputConfiguration
            //
            this.gb_OutputConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_OutputConfiguration.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_OutputConfiguration.Location = new System.Drawing.Point(0, 0);
            this.gb_OutputConfiguration.Name = "gb_OutputConfiguration";
            this.gb_OutputConfiguration.Size = new System.Drawing.Size(210, 160);
            this.gb_OutputConfiguration.TabIndex = 0;
            this.gb_OutputConfiguration.TabStop = false;
            this.gb_OutputConfiguration.Text = "%Schaltausgang% #n";
            //
            // uc_AusgangsKonfiguration
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gb_OutputConfiguration);
            this.Name = "uc_AusgangsKonfiguration";
            this.Size = new System.Drawing.Size(210, 160);
            this.ResumeLayout(false);
        }
    }
}
