/*
 * Settings panel that connects a GIA20EB model to an output panel and a user table.
 * InitializeComponents must run first. It stores the port settings and creates the model. It reads
 * the type and output configuration on a port it opens and closes itself. It then reads the
 * decimal point, name, input, sensor and the per-channel output values, and adds the user table
 * only for the PK type. After that, each edit event from either child becomes a model setter call,
 * and the value left in the ref variable is shown back. Table pairs arrive one at a time through a
 * model event, and the finish of a background task is moved onto the UI thread before the table is
 * marked programmed.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EASYBUSCommands;
using EASYBUSFunctions;
using XML_Helper;

namespace EASYBUSModule
{
    /// <summary>
    /// Settings panel of a GIA20EB module. It creates the GIA20EB model, hosts the output panel
    /// and, for the PK type only, the user table, and passes their edits on to the model.
    /// </summary>
    public class uc_GIA20EB_Einstellungen : UserControl
    {
        #region Enums

        /// <summary>
        /// Plain device or PK variant; only the PK variant has the user table.
        /// </summary>
        public enum e_GIA_GeräteType
        {
            GIA20EB     = 0,
            /// <summary>
            /// Compared with the model's GeräteType in InitializeComponents to decide whether the
            /// user table is added.
            /// </summary>
            GIA20EB_PK  = 1
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// Null until InitializeComponents runs; only the output-mode and name handlers check for
        /// null, so the other edits require that call first.
        /// </summary>
        private GIA20EB priv_GIA20EB;
        /// <summary>
        /// Derived from the input and sensor codes; passed on every table read and write so both
        /// use the same conversion.
        /// </summary>
        private e_GIA20EB_Sens priv_Sensor;
        /// <summary>
        /// Port settings kept for the OpenCom and CloseCom calls this panel makes around model
        /// calls that do not open the port themselves.
        /// </summary>
        private Int16 priv_i16_ComPortNumber;
        private Int16 priv_i16_BaudRate;
        private Int16 priv_i16_ConverterType;
        private Sprache ecs_Language;
        /// <summary>
        /// Folder of HauptMenü.XML; set each time SystemLanguage is assigned.
        /// </summary>
        private String XMLPath = "";

        #endregion

        public uc_GIA20EB_Einstellungen()
        {
            InitializeComponent();

            // The output panel's events pass their data in the sender as an object array, which
            // each handler casts back.
            uc_Ausgänge.evh_OutputModeChanged += new EventHandler(uc_Ausgänge_evh_OutputModeChanged);
            uc_Ausgänge.evh_EinschaltPunktVerändert += new EventHandler(uc_Ausgänge_evh_EinschaltPunktVerändert);
            uc_Ausgänge.evh_AusschaltPunktVerändert += new EventHandler(uc_Ausgänge_evh_AusschaltPunktVerändert);
            uc_Ausgänge.evh_VerzögerungVerändert += new EventHandler(uc_Ausgänge_evh_VerzögerungVerändert);
            uc_Ausgänge.evh_VorzugslageVerändert += new EventHandler(uc_Ausgänge_evh_VorzugslageVerändert);
            uc_Ausgänge.evh_AusgangsArtVerändert += new EventHandler(uc_Ausgänge_evh_AusgangsArtVerändert);

            uc_UserTabelle.evh_TabellenWerteEinlesen += new EventHandler(uc_UserTabelle_evh_TabellenWerteEinlesen);
            uc_UserTabelle.evh_TabellenWerteLöschen += new EventHandler(uc_UserTabelle_evh_TabellenWerteLöschen);
            uc_UserTabelle.evh_TabellenWerteSchreiben += new EventHandler(uc_UserTabelle_evh_TabellenWerteSchreiben);

            // The name is written when focus leaves the box, not on every keystroke.
            tb_ModulName.Leave += new EventHandler(tb_ModulName_Leave);
            b_Speichern.Click += new EventHandler(b_Speichern_Click);
        }

        /// <summary>
        /// The model created by InitializeComponents; null before.
        /// </summary>
        public GIA20EB Module
        {
            get { return priv_GIA20EB; }
        }

        /// <summary>
        /// Creates the model for the module at the address and fills the panels from the device.
        /// The model opens and closes the port itself, so the port must not be open elsewhere.
        /// </summary>
        /// <returns>status of the first failing read, else of the last one</returns>
        public Int16 InitializeComponents(Int32 param_i32_IDNumber, Int16 param_i16_Address,
                                          Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate,
                                          Int16 param_i16_ConverterType, Sprache param_Language)
        {
            priv_i16_ComPortNumber = param_i16_ComPortNumber;
            priv_i16_BaudRate = param_i16_BaudRate;
            priv_i16_ConverterType = param_i16_ConverterType;

            priv_GIA20EB = new GIA20EB(param_i32_IDNumber, param_i16_Address);
            // PortSettings gives the model what it needs to open the port itself for the later
            // reads and writes.
            priv_GIA20EB.PortSettings(param_i16_ComPortNumber, param_i16_BaudRate, param_i16_ConverterType);
            priv_GIA20EB.evh_ReceivedGIA20EBPKTablePair += new EventHandler(GIA20EB_evh_ReceivedGIA20EBPKTablePair);
            priv_GIA20EB.evh_BackgroundTaskFinished += new EventHandler(GIA20EB_evh_BackgroundTaskFinished);

            // Labels this panel and passes the language on to both child panels.
            SystemLanguage = param_Language;

            // GetGIA20Information (device type and output configuration) does not open the port.
            Int16 i16_Error = Functions.OpenCom(priv_i16_ComPortNumber, priv_i16_BaudRate, priv_i16_ConverterType);
            if (i16_Error < 0)
            {
                // When the port cannot be opened, nothing is read and the panels stay unfilled.
                return i16_Error;
            }
            priv_GIA20EB.GetGIA20Information();
            // Closed before the remaining reads, which open the port on their own.
            Functions.CloseCom(priv_i16_ComPortNumber);

            Int16 i16_DecimalPointPosition;
            // On the normal path this status is the one returned; the name, input and sensor reads
            // below do not change it.
            i16_Error = priv_GIA20EB.GetDecimalPointPosition(out i16_DecimalPointPosition);

            String str_Name;
            priv_GIA20EB.GetModuleName(out str_Name);
            tb_ModulName.Text = str_Name;

            // The sensor code decides the input conversion of the user table.
            int i32_Input;
            int i32_Sensor;
            priv_GIA20EB.GetInput(out i32_Input);
            priv_GIA20EB.GetSensor(out i32_Sensor);
            // Both codes are narrowed to Int16 for the lookup.
            priv_Sensor = GIA20EB.Conversions.GetGIA20EBSensFromInputAnsSensor((Int16)i32_Input, (Int16)i32_Sensor);

            uc_Ausgänge.DecimalPointPosition = i16_DecimalPointPosition;
            uc_Ausgänge.OutputConfiguration = priv_GIA20EB.Output;
            ReadOutputValues();

            if (priv_GIA20EB.GeräteType == e_GIA_GeräteType.GIA20EB_PK)
            {
                // The table is formatted for the sensor and the number of decimal places before it
                // is shown.
                uc_UserTabelle.FormatTable(priv_Sensor, i16_DecimalPointPosition);
                Controls.Add(uc_UserTabelle);
                uc_UserTabelle.BringToFront();
            }
            else
            {
                // For the plain type the table created in the designer code is taken out of the
                // control tree, but SystemLanguage still passes it the language.
                Controls.Remove(uc_UserTabelle);
            }
            return i16_Error;
        }

        /// <summary>
        /// Both channels are read; the panel shows the values once a mode brings the editor in.
        /// </summary>
        private void ReadOutputValues()
        {
            // Channels are numbered 1 and 2; a read with a negative status leaves that value in
            // the panel as it was.
            for (Int16 i16_Channel = 1; i16_Channel <= 2; i16_Channel++)
            {
                int i32_Value;
                if (priv_GIA20EB.GetMaxOutputValue(out i32_Value, i16_Channel) >= 0)
                    uc_Ausgänge.MaxOutputValue(i32_Value, i16_Channel);
                if (priv_GIA20EB.GetMinOutputValue(out i32_Value, i16_Channel) >= 0)
                    uc_Ausgänge.MinOutputValue(i32_Value, i16_Channel);
                if (priv_GIA20EB.GetVerzögerungsValue(out i32_Value, i16_Channel) >= 0)
                    uc_Ausgänge.OutputDelayValue(i32_Value, i16_Channel);
                if (priv_GIA20EB.GetVorzugsLage(out i32_Value, i16_Channel) >= 0)
                    uc_Ausgänge.OutputVorzugsLage(i32_Value, i16_Channel);
                if (priv_GIA20EB.GetAusgangsArt(out i32_Value, i16_Channel) >= 0)
                    uc_Ausgänge.AusgangsArt(i32_Value, i16_Channel);
            }
        }

        public Sprache SystemLanguage
        {
            get { return ecs_Language; }
            set
            {
                ecs_Language = value;
                // The labels are read only when this folder exists; otherwise placeholder texts
                // such as %Designator% stay.
                XMLPath = NeedfulThings.SystemInfo.CurrentDirectory + "\\";
                if (Directory.Exists(XMLPath))
                {
                    String str_Label;
                    XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "Designator", ecs_Language.ToString(), out str_Label);
                    ls_ModulName.Text = str_Label;
                    XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "Speichern", ecs_Language.ToString(), out str_Label);
                    b_Speichern.Text = str_Label;
                }
                // The child panels are updated even when the folder does not exist.
                uc_Ausgänge.SystemLanguage = value;
                uc_UserTabelle.SystemLanguage = value;
            }
        }

        #region Events of the output panel

        private void uc_Ausgänge_evh_OutputModeChanged(object sender, EventArgs e)
        {
            //[0] = sender (ComboBox);
            //[1] = e_GIA20EB_Output;
            Object[] values = (Object[])sender;
            // Index 1 holds the chosen mode; index 0 is not used here.
            e_GIA20EB_Output Output = (e_GIA20EB_Output)values[1];
            // Nothing happens before a model exists or when the mode is unchanged.
            if (priv_GIA20EB != null && priv_GIA20EB.Output != Output)
            {
                // The model writes and re-reads the configuration on an open port.
                if (Functions.OpenCom(priv_i16_ComPortNumber, priv_i16_BaudRate, priv_i16_ConverterType) >= 0)
                {
                    // Written only while the port is open; if opening fails, the model keeps its
                    // old mode.
                    priv_GIA20EB.Output = Output;
                    Functions.CloseCom(priv_i16_ComPortNumber);
                }
                // The panel is reset from the model's mode, so a failed write shows the previous
                // mode again; the values are then re-read for the new layout.
                uc_Ausgänge.OutputConfiguration = priv_GIA20EB.Output;
                ReadOutputValues();
            }
        }

        private void uc_Ausgänge_evh_EinschaltPunktVerändert(object sender, EventArgs e)
        {
            //[0] = Name; [1] = OutputNumber; [2] = DigitAnzeige;
            Object[] values = (Object[])sender;
            // The channel is a boxed Int16, so it must be unboxed as exactly Int16.
            Int16 i16_Channel = (Int16)values[1];
            int i32_Value = ((Display.DigitAnzeige)values[2]).DigitValue;
            // EinschaltPunkt maps to the minimum and AusschaltPunkt to the maximum output value;
            // the panel shows whatever the setter leaves in the ref variable.
            priv_GIA20EB.SetMinOutputValue(ref i32_Value, i16_Channel);
            uc_Ausgänge.MinOutputValue(i32_Value, i16_Channel);
        }

        private void uc_Ausgänge_evh_AusschaltPunktVerändert(object sender, EventArgs e)
        {
            Object[] values = (Object[])sender;
            Int16 i16_Channel = (Int16)values[1];
            int i32_Value = ((Display.DigitAnzeige)values[2]).DigitValue;
            priv_GIA20EB.SetMaxOutputValue(ref i32_Value, i16_Channel);
            uc_Ausgänge.MaxOutputValue(i32_Value, i16_Channel);
        }

        private void uc_Ausgänge_evh_VerzögerungVerändert(object sender, EventArgs e)
        {
            Object[] values = (Object[])sender;
            Int16 i16_Channel = (Int16)values[1];
            int i32_Value = ((Display.DigitAnzeige)values[2]).DigitValue;
            priv_GIA20EB.SetVerzögerungsValue(ref i32_Value, i16_Channel);
            uc_Ausgänge.OutputDelayValue(i32_Value, i16_Channel);
        }

        private void uc_Ausgänge_evh_VorzugslageVerändert(object sender, EventArgs e)
        {
            //[0] = Name; [1] = OutputNumber; [2] = ComboBox;
            Object[] values = (Object[])sender;
            Int16 i16_Channel = (Int16)values[1];
            // SelectedIndex is sent as the device value, so the order of the combo items must
            // match the device codes; it is -1 when nothing is selected.
            int i32_Value = ((ComboBox)values[2]).SelectedIndex;
            priv_GIA20EB.SetVorzugsLage(ref i32_Value, i16_Channel);
            uc_Ausgänge.OutputVorzugsLage(i32_Value, i16_Channel);
        }

        private void uc_Ausgänge_evh_AusgangsArtVerändert(object sender, EventArgs e)
        {
            Object[] values = (Object[])sender;
            Int16 i16_Channel = (Int16)values[1];
            int i32_Value = ((ComboBox)values[2]).SelectedIndex;
            // Same pattern as Vorzugslage: the combo index goes out and the returned value is
            // shown.
            priv_GIA20EB.SetAusgangsArt(ref i32_Value, i16_Channel);
            uc_Ausgänge.AusgangsArt(i32_Value, i16_Channel);
        }

        #endregion

        #region Events of the user table

        private void uc_UserTabelle_evh_TabellenWerteEinlesen(object sender, EventArgs e)
        {
            // The pairs arrive one by one through evh_ReceivedGIA20EBPKTablePair.
            uc_UserTabelle.DeleteDataSourceContent();
            // Old rows are cleared first, so the pairs that arrive fill an empty table.
            priv_GIA20EB.GetTableValues(priv_Sensor);
        }

        private void uc_UserTabelle_evh_TabellenWerteLöschen(object sender, EventArgs e)
        {
            // The table is already empty here; programming it deletes the table of the device.
            priv_GIA20EB.SetTableValues(uc_UserTabelle.TabellenWerte, priv_Sensor);
        }

        /// <summary>
        /// Writes the rows sent with the event, using the same sensor conversion as for reading.
        /// </summary>
        private void uc_UserTabelle_evh_TabellenWerteSchreiben(object sender, EventArgs e)
        {
            //[0] = "TabelleProgrammieren"; [1] = cl_GIA20EBUserWerteTabelleDataSource[];
            Object[] values = (Object[])sender;
            priv_GIA20EB.SetTableValues(values[1], priv_Sensor);
        }

        private void GIA20EB_evh_ReceivedGIA20EBPKTablePair(object sender, EventArgs e)
        {
            //[0] = "TablePairs"; [1] = step; [2] = EingangsWert; [3] = AusgangsWert;
            Object[] values = (Object[])sender;
            // The step at index 1 is not passed on; both pair values must be boxed doubles for
            // these casts.
            uc_UserTabelle.AddTabellenWertePaar(-1, (double)values[2], (double)values[3]);
        }

        private void GIA20EB_evh_BackgroundTaskFinished(object sender, EventArgs e)
        {
            // BeginInvoke posts the same handler to the UI thread without waiting, so the table is
            // touched only on the thread that owns it.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(GIA20EB_evh_BackgroundTaskFinished), sender, e);
                return;
            }
            uc_UserTabelle.TableProgrammed();
        }

        #endregion

        #region Name, save and reset

        /// <summary>
        /// The module took a new name: sender = { ID-Nummer, Name } (Form1 renames the tree item).
        /// </summary>
        public event EventHandler evh_ModuleNameChanged;

        private void tb_ModulName_Leave(object sender, EventArgs e)
        {
            String str_Name = tb_ModulName.Text;
            // Nothing is written when the text equals the model's ModuleIdentification, so leaving
            // an unedited box sends nothing.
            if (priv_GIA20EB != null && str_Name != priv_GIA20EB.ModuleIdentification)
            {
                // The model may change the name through ref; the box and the event both use the
                // name it returns.
                priv_GIA20EB.SetModuleName(ref str_Name);
                tb_ModulName.Text = str_Name;
                NeedfulThings.Functions.RaiseEvent(evh_ModuleNameChanged, priv_GIA20EB.ID_Number, str_Name);
            }
        }

        private void b_Speichern_Click(object sender, EventArgs e)
        {
            // Calls the model without a null check, so the button works only after
            // InitializeComponents.
            priv_GIA20EB.SaveSettingsAndReset();
        }

        #endregion

        #region Component Designer generated code

        private Label ls_ModulName;
        private TextBox tb_ModulName;
        private Button b_Speichern;
        private Panel p_Kopf;
        private uc_OutputPanel uc_Ausgänge;
        private uc_GIA20EPPK_DataGrid uc_UserTabelle;

        /// <summary>
        /// The user table is created here but not added; InitializeComponents adds it only for the
        /// PK type. The name box accepts at most 16 characters.
        /// </summary>
        private void InitializeComponent()
        {
            p_Kopf = new Panel();
            ls_ModulName = new Label();
            tb_ModulName = new TextBox();
            b_Speichern = new Button();
            uc_Ausgänge = new uc_OutputPanel();
            uc_UserTabelle = new uc_GIA20EPPK_DataGrid();
            p_Kopf.SuspendLayout();
            SuspendLayout();
            // 
            // p_Kopf
            // 
            p_Kopf.Controls.Add(b_Speichern);
            p_Kopf.Controls.Add(tb_ModulName);
            p_Kopf.Controls.Add(ls_ModulName);
            p_Kopf.Dock = DockStyle.Top;
            p_Kopf.Name = "p_Kopf";
            p_Kopf.Size = new System.Drawing.Size(650, 28);
            // 
            // ls_ModulName
            // 
            ls_ModulName.Location = new System.Drawing.Point(3, 6);
            ls_ModulName.Name = "ls_ModulName";
            ls_ModulName.Size = new System.Drawing.Size(90, 16);
            ls_ModulName.Text = "%Designator%";
            // 
            // tb_ModulName
            // 
            tb_ModulName.Location = new System.Drawing.Point(96, 3);
            tb_ModulName.MaxLength = 16;
            tb_ModulName.Name = "tb_ModulName";
            tb_ModulName.Size = new System.Drawing.Size(150, 20);
            tb_ModulName.TabIndex = 0;
            // 
            // b_Speichern
            // 
            b_Speichern.Location = new System.Drawing.Point(256, 2);
            b_Speichern.Name = "b_Speichern";
            b_Speichern.Size = new System.Drawing.Size(100, 23);
            b_Speichern.TabIndex = 1;
            b_Speichern.Text = "%Speichern%";
            // 
            // uc_Ausgänge
            // 
            uc_Ausgänge.Dock = DockStyle.Left;
            uc_Ausgänge.Name = "uc_Ausgänge";
            uc_Ausgänge.Size = new System.Drawing.Size(213, 427);
            uc_Ausgänge.TabIndex = 2;
            // 
            // uc_UserTabelle
            // 
            uc_UserTabelle.Dock = DockStyle.Fill;
            uc_UserTabelle.Name = "uc_UserTabelle";
            uc_UserTabelle.TabIndex = 3;
            // 
            // uc_GIA20EB_Einstellungen
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(uc_Ausgänge);
            Controls.Add(p_Kopf);
            Name = "uc_GIA20EB_Einstellungen";
            Size = new System.Drawing.Size(650, 455);
            p_Kopf.ResumeLayout(false);
            p_Kopf.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
