using System;
using System.Windows.Forms;
using EASYBUSCommands;
using XML_Helper;
using EASYBUSModule;
using Display;
using EASYBUSFunctions;
using DragAndDropHelper;

namespace EasyBusElemente {
    /// <summary>
    /// Diese Klasse enthält die Visualisierung eines EASYBUS-Knotens vom Typ EB3000: seine
    /// Anzeigekanäle (Modul, LED, Hilfsanzeige, TimeOut, Anzeigedauer), seine vier Schaltausgänge,
    /// seine beiden virtuellen Kanäle, Name und Adresse. Alles wird über cl_EB3000 gelesen und
    /// geschrieben, die virtuellen Kanäle über EB3000_SpecialFunctions. Ein Modul, das aus dem
    /// Baum auf einen Kanal gezogen wird, wird dem Kanal zugewiesen.
    /// </summary>
    public partial class uc_vis_EB3000 : UserControl {

        #region Declarations
        /// <summary>
        /// Counts of cl_EB3000: channels 0 to 21, of which 0 to 19 are display channels (they carry a
        /// module and a time-out) and 20 and 21 the virtual channels; outputs 0 to 3.
        /// </summary>
        private const short i16_ChannelCount = 22;
        private const short i16_DisplayChannelCount = 20;
        private const short i16_OutputCount = 4;
        /// <summary>
        /// Highest channel value an output takes (cl_EB3000.AddModuleToOutput).
        /// </summary>
        private const short i16_MaxOutputChannel = 22;
        private const short i16_NoChannel = 255;
        /// <summary>
        /// ModuleID of a channel entry that holds no module (cl_EB3000Channels starts with it).
        /// </summary>
        private const int i32_NoModule = -9999;

        // Tabelle der Kanäle: Kanal, Modul, LED, Hilfsanzeige, TimeOut, Anzeigedauer
        private TableLayoutPanel tlp_Channels;
        private Label[] lar_ChannelCaption;
        private Label[] lar_ChannelNumber;
        private ComboBox[] cbar_ChannelModule;
        private Label[] lar_VirtualChannelName;
        private DigitAnzeige[] daar_ChannelLED;
        private TextBox[] tbar_ChannelAuxDisplay;
        private DigitAnzeige[] daar_ChannelTimeOut;
        private DigitAnzeige[] daar_ChannelDisplayTime;
        // Tabelle der Schaltausgänge: Ausgang, Kanal, Funktion, Einschaltpunkt, Ausschaltpunkt, Verzögerung
        private TableLayoutPanel tlp_Outputs;
        private Label[] lar_OutputCaption;
        private Label[] lar_OutputNumber;
        private ComboBox[] cbar_OutputChannel;
        private DigitAnzeige[] daar_OutputFunction;
        private DigitAnzeige[] daar_OutputTurnOnPoint;
        private DigitAnzeige[] daar_OutputTurnOffPoint;
        private DigitAnzeige[] daar_OutputDelay;
        private VirtuelleFunktion[] vfar_VirtualChannel;

        /// <summary>
        /// Enthält die Methode zum Öffnen der COM-Schnitstelle
        /// </summary>
        private dlg_OpenCom OpenCom;
        /// <summary>
        /// Returns a value of 0 or more when the port was opened.
        /// </summary>
        public delegate short dlg_OpenCom();
        /// <summary>
        /// Enthält die Methode zum Schließen der COM-Schnitstelle
        /// </summary>
        private dlg_CloseCom CloseCom;
        /// <summary>
        /// Returns 0 when the port was closed.
        /// </summary>
        public delegate short dlg_CloseCom();

        private String str_XML_Path;
        private Sprache _u_Language;
        private cl_EB3000 priv_EB3000;
        private int i32_IDNumber;
        private short i16_Error;
        private bool b_AskWhenOverwritingAttachedModule;
        private bool b_AutomaticallyOverwriteAttachedModule;
        private bool b_DeleteDisplayTimeWhenDeletingModule;
        #endregion

        #region Constructor
        /// <summary>
        /// Konstruktor zur Erzeugung des User-Controls
        /// </summary>
        public uc_vis_EB3000() : base() {
            InitializeComponent();
            InitializeComponents();
            // Nodes take the addresses 1 to 14 (packed into the bus address by cl_EB3000.Address).
            da_Address.MaxValue = 14;
            vfar_VirtualChannel = new VirtuelleFunktion[] { vf_VirtualChannel1, vf_VirtualChannel2 };
            for (short i = 0; i < vfar_VirtualChannel.Length; i++) {
                // The controls hand their caption as sender, so each gets a handler that knows its number.
                short i16_VirtualChannel = i;
                vfar_VirtualChannel[i].ev_ProgrammChannelFunction += (sender, e) => ProgrammVirtualChannel(i16_VirtualChannel);
                vfar_VirtualChannel[i].ev_DeleteChannelFunction += (sender, e) => DeleteVirtualChannel(i16_VirtualChannel);
            }
        }

        /// <summary>
        /// Builds the channel and output tables: one caption row, then one row per channel/output.
        /// Each cell control carries its channel/output number in Tag.
        /// </summary>
        private void InitializeComponents() {
            lar_ChannelCaption = new Label[6];
            lar_ChannelNumber = new Label[i16_ChannelCount];
            cbar_ChannelModule = new ComboBox[i16_DisplayChannelCount];
            lar_VirtualChannelName = new Label[i16_ChannelCount - i16_DisplayChannelCount];
            daar_ChannelLED = new DigitAnzeige[i16_ChannelCount];
            tbar_ChannelAuxDisplay = new TextBox[i16_ChannelCount];
            daar_ChannelTimeOut = new DigitAnzeige[i16_DisplayChannelCount];
            daar_ChannelDisplayTime = new DigitAnzeige[i16_ChannelCount];
            tlp_Channels = NewTable("tlp_Channels", lar_ChannelCaption, i16_ChannelCount);
            for (short i = 0; i < i16_ChannelCount; i++) {
                lar_ChannelNumber[i] = NewLabel("l_ChannelNumber" + i.ToString(), (i + 1).ToString());
                tlp_Channels.Controls.Add(lar_ChannelNumber[i], 0, i + 1);
                if (i < i16_DisplayChannelCount) {
                    cbar_ChannelModule[i] = NewComboBox("cb_ChannelModule", i);
                    cbar_ChannelModule[i].AllowDrop = true;
                    cbar_ChannelModule[i].DragEnter += new DragEventHandler(ChannelModule_DragOver);
                    cbar_ChannelModule[i].DragOver += new DragEventHandler(ChannelModule_DragOver);
                    cbar_ChannelModule[i].DragDrop += new DragEventHandler(ChannelModule_DragDrop);
                    cbar_ChannelModule[i].SelectionChangeCommitted += new EventHandler(ChannelModule_SelectionChangeCommitted);
                    tlp_Channels.Controls.Add(cbar_ChannelModule[i], 1, i + 1);
                    daar_ChannelTimeOut[i] = NewDigitAnzeige("da_ChannelTimeOut", i, 5, ChannelValue_Leave);
                    tlp_Channels.Controls.Add(daar_ChannelTimeOut[i], 4, i + 1);
                }
                else {
                    lar_VirtualChannelName[i - i16_DisplayChannelCount] = NewLabel("l_VirtualChannelName" + i.ToString(), "");
                    tlp_Channels.Controls.Add(lar_VirtualChannelName[i - i16_DisplayChannelCount], 1, i + 1);
                }
                daar_ChannelLED[i] = NewDigitAnzeige("da_ChannelLED", i, 5, ChannelValue_Leave);
                tlp_Channels.Controls.Add(daar_ChannelLED[i], 2, i + 1);
                tbar_ChannelAuxDisplay[i] = new TextBox();
                tbar_ChannelAuxDisplay[i].Name = "tb_ChannelAuxDisplay" + i.ToString();
                // the auxiliary display shows two characters
                tbar_ChannelAuxDisplay[i].MaxLength = 2;
                tbar_ChannelAuxDisplay[i].Tag = i;
                tbar_ChannelAuxDisplay[i].Enabled = false;
                tbar_ChannelAuxDisplay[i].Leave += new EventHandler(ChannelValue_Leave);
                tlp_Channels.Controls.Add(tbar_ChannelAuxDisplay[i], 3, i + 1);
                daar_ChannelDisplayTime[i] = NewDigitAnzeige("da_ChannelDisplayTime", i, 5, ChannelValue_Leave);
                tlp_Channels.Controls.Add(daar_ChannelDisplayTime[i], 5, i + 1);
            }
            tp_Channels.Controls.Add(tlp_Channels);

            lar_OutputCaption = new Label[6];
            lar_OutputNumber = new Label[i16_OutputCount];
            cbar_OutputChannel = new ComboBox[i16_OutputCount];
            daar_OutputFunction = new DigitAnzeige[i16_OutputCount];
            daar_OutputTurnOnPoint = new DigitAnzeige[i16_OutputCount];
            daar_OutputTurnOffPoint = new DigitAnzeige[i16_OutputCount];
            daar_OutputDelay = new DigitAnzeige[i16_OutputCount];
            tlp_Outputs = NewTable("tlp_Outputs", lar_OutputCaption, i16_OutputCount);
            for (short i = 0; i < i16_OutputCount; i++) {
                lar_OutputNumber[i] = NewLabel("l_OutputNumber" + i.ToString(), (i + 1).ToString());
                tlp_Outputs.Controls.Add(lar_OutputNumber[i], 0, i + 1);
                cbar_OutputChannel[i] = NewComboBox("cb_OutputChannel", i);
                cbar_OutputChannel[i].SelectionChangeCommitted += new EventHandler(OutputChannel_SelectionChangeCommitted);
                tlp_Outputs.Controls.Add(cbar_OutputChannel[i], 1, i + 1);
                daar_OutputFunction[i] = NewDigitAnzeige("da_OutputFunction", i, 3, OutputValue_Leave);
                tlp_Outputs.Controls.Add(daar_OutputFunction[i], 2, i + 1);
                daar_OutputTurnOnPoint[i] = NewDigitAnzeige("da_OutputTurnOnPoint", i, 6, OutputValue_Leave);
                tlp_Outputs.Controls.Add(daar_OutputTurnOnPoint[i], 3, i + 1);
                daar_OutputTurnOffPoint[i] = NewDigitAnzeige("da_OutputTurnOffPoint", i, 6, OutputValue_Leave);
                tlp_Outputs.Controls.Add(daar_OutputTurnOffPoint[i], 4, i + 1);
                daar_OutputDelay[i] = NewDigitAnzeige("da_OutputDelay", i, 4, OutputValue_Leave);
                tlp_Outputs.Controls.Add(daar_OutputDelay[i], 5, i + 1);
            }
            tp_Outputs.Controls.Add(tlp_Outputs);
        }

        private TableLayoutPanel NewTable(string param_str_Name, Label[] param_Captions, short param_i16_Rows) {
            TableLayoutPanel l_Table = new TableLayoutPanel();
            l_Table.Name = param_str_Name;
            l_Table.AutoSize = true;
            l_Table.Dock = DockStyle.Top;
            l_Table.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            l_Table.ColumnCount = param_Captions.Length;
            l_Table.RowCount = param_i16_Rows + 1;
            for (short i = 0; i < param_Captions.Length; i++) {
                param_Captions[i] = NewLabel(param_str_Name + "Caption" + i.ToString(), "");
                l_Table.Controls.Add(param_Captions[i], i, 0);
            }
            return l_Table;
        }

        private Label NewLabel(string param_str_Name, string param_str_Text) {
            Label l_Label = new Label();
            l_Label.Name = param_str_Name;
            l_Label.Text = param_str_Text;
            l_Label.AutoSize = true;
            l_Label.Dock = DockStyle.Fill;
            l_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            return l_Label;
        }

        private ComboBox NewComboBox(string param_str_Name, short param_i16_Index) {
            ComboBox l_ComboBox = new ComboBox();
            l_ComboBox.Name = param_str_Name + param_i16_Index.ToString();
            l_ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            l_ComboBox.Width = 150;
            l_ComboBox.Tag = param_i16_Index;
            return l_ComboBox;
        }

        /// <summary>
        /// A field for a channel or output value; it stays disabled until the value was read.
        /// DigitAnzeige formats the text in its own Leave handler, which runs before param_Leave.
        /// </summary>
        private DigitAnzeige NewDigitAnzeige(string param_str_Name, short param_i16_Index, int param_i32_Digits, EventHandler param_Leave) {
            DigitAnzeige l_Field = new DigitAnzeige();
            l_Field.Name = param_str_Name + param_i16_Index.ToString();
            l_Field.Digits = param_i32_Digits;
            l_Field.Width = 64;
            l_Field.Tag = param_i16_Index;
            l_Field.Enabled = false;
            l_Field.Leave += param_Leave;
            return l_Field;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Methode zum Setzen der OpenCOM-Funktion
        /// </summary>
        public dlg_OpenCom SetOpenCom {
            set { OpenCom = value; }
        }

        /// <summary>
        /// Methode zum Setzen der CloseCOM-Funktion
        /// </summary>
        public dlg_CloseCom SetCloseCom {
            set { CloseCom = value; }
        }

        /// <summary>
        /// XML-Speicherort; must end with a directory separator, "HauptMenü" is appended directly.
        /// </summary>
        public String XML_Path {
            get { return str_XML_Path; }
            set {
                str_XML_Path = value;
                NameStaticLabels();
            }
        }

        private string str_Language {
            get { return _u_Language.ToString(); }
        }

        /// <summary>
        /// Gewählte Sprache
        /// </summary>
        public Sprache SystemLanguage {
            get { return _u_Language; }
            set {
                _u_Language = value;
                if (priv_EB3000 != null) {
                    priv_EB3000.SystemLanguage = value;
                }
                NameStaticLabels();
            }
        }

        /// <summary>
        /// Node address as the user enters it (1 to 14).
        /// </summary>
        public int Address {
            get { return (int)da_Address.Value; }
            set { da_Address.Value = value; }
        }

        /// <summary>
        /// ID number of the node shown. Form1 keeps the panel when the same node is selected again.
        /// </summary>
        public int IDNumber {
            get { return i32_IDNumber; }
            set {
                i32_IDNumber = value;
                l_ModuleIDNumber.Text = EASYBUSFunctions.Conversions.GetIDNumberAsString(value);
            }
        }

        public string Type {
            get { return l_ModuleType.Text; }
            set { l_ModuleType.Text = value; }
        }

        /// <summary>
        /// Die Versionsnummer des verbundenen Knotens
        /// </summary>
        public double VersionNumber {
            get {
                try {
                    return Convert.ToDouble(l_ModuleVersion.Text, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch {
                    return 0;
                }
            }
            set {
                l_ModuleVersion.Text = value.ToString("0.00").Replace(",", ".");
                l_ModuleVersion.Visible = value > 0;
            }
        }

        /// <summary>
        /// Menu option: a channel that already shows a module takes another one only when this is set.
        /// </summary>
        public bool AutomaticallyOverwriteAttachedModule {
            get { return b_AutomaticallyOverwriteAttachedModule; }
            set { b_AutomaticallyOverwriteAttachedModule = value; }
        }

        /// <summary>
        /// Menu option: before another module replaces the one of a channel the user is asked.
        /// </summary>
        public bool AskWhenOverwritingAttachedModule {
            get { return b_AskWhenOverwritingAttachedModule; }
            set { b_AskWhenOverwritingAttachedModule = value; }
        }

        /// <summary>
        /// Menu option: removing the module from a channel also sets the channel's display time to 0.
        /// </summary>
        public bool DeleteDisplayTimeWhenDeletingModule {
            get { return b_DeleteDisplayTimeWhenDeletingModule; }
            set { b_DeleteDisplayTimeWhenDeletingModule = value; }
        }

        /// <summary>
        /// The node shown. Setting it reads name, version, all channels, all outputs and the virtual
        /// channels from the node, reporting each step through evh_ReadSettings and the end through
        /// evh_Finished.
        /// </summary>
        public cl_EB3000 ConnectedEB3000 {
            get { return priv_EB3000; }
            set {
                priv_EB3000 = value;
                if (value == null)
                    return;
                priv_EB3000.SystemLanguage = _u_Language;
                IDNumber = priv_EB3000.ID_Number;
                Type = priv_EB3000.ModuleType;
                Address = priv_EB3000.Address >> 8;

                OpenCom();
                priv_EB3000._ModuleName.GetValueViaEasyBus(priv_EB3000.Address);
                mtb_DeviceDesignator.Text = priv_EB3000.ModuleName;
                // the node reports its version in tenths
                double dbl_Version = priv_EB3000.ModuleVersion;
                if (dbl_Version >= 0)
                    VersionNumber = dbl_Version / 10.0;

                // As cl_EB3000.ReadChannelInformation() does, the channel entries are renewed, so
                // channels without a module stay empty.
                priv_EB3000.Channels = new cl_EB3000.cl_EB3000Channels[i16_ChannelCount];
                for (short i = 0; i < i16_ChannelCount; i++) {
                    RaiseEvent(evh_ReadSettings, new object[] { "KanalEinstellungen", (short)(i + 1) });
                    priv_EB3000.ReadChannelInformation(i);
                    if (priv_EB3000.Channels[i] != null && priv_EB3000.Channels[i].ModuleID > 0)
                        RaiseEvent(evh_ReadSettings, new object[] { "ModulAnzeige", (short)(i + 1), EASYBUSFunctions.Conversions.GetIDNumberAsString(priv_EB3000.Channels[i].ModuleID) });
                    ShowChannel(i);
                }
                for (short i = 0; i < i16_OutputCount; i++) {
                    RaiseEvent(evh_ReadSettings, new object[] { "AusgangsEinstellungen", (short)(i + 1) });
                    priv_EB3000.ReadOutputInformation(i);
                    ShowOutput(i);
                }

                for (short i = 0; i < vfar_VirtualChannel.Length; i++) {
                    RaiseEvent(evh_ReadSettings, new object[] { "VirtuellerKanal", (short)(i + 1) });
                    ReadVirtualChannel(i);
                    // VirtuelleFunktion takes the channel number from its caption, so FunctionNumber comes first
                    vfar_VirtualChannel[i].FunctionNumber = (short)(i + 1);
                    vfar_VirtualChannel[i].FileHeader = priv_EB3000.VirtualChannels[i].vch_VirtualFunction;
                }
                CloseCom();
                RaiseEvent(evh_Finished, new object[] { 0, "EB3000" });
            }
        }
        #endregion

        #region Channels
        /// <summary>
        /// Shows the channel entry of cl_EB3000: the module (its ID number) with the entry to remove
        /// it, or the hint to drag one here; and the channel's values, which can be changed only on a
        /// channel the node read back.
        /// </summary>
        private void ShowChannel(short param_i16_Channel) {
            cl_EB3000.cl_EB3000Channels l_Channel = (priv_EB3000 != null) ? priv_EB3000.Channels[param_i16_Channel] : null;
            bool b_Read = (l_Channel != null && l_Channel.ModuleID != i32_NoModule);
            if (param_i16_Channel < i16_DisplayChannelCount) {
                ComboBox l_Module = cbar_ChannelModule[param_i16_Channel];
                l_Module.Items.Clear();
                if (b_Read) {
                    l_Module.Items.Add(EASYBUSFunctions.Conversions.GetIDNumberAsString(l_Channel.ModuleID));
                    l_Module.Items.Add(GetLabel("DeleteModule"));
                }
                else {
                    l_Module.Items.Add(GetLabel("DragToAddModule"));
                }
                l_Module.SelectedIndex = 0;
                ShowValue(daar_ChannelTimeOut[param_i16_Channel], b_Read, b_Read ? l_Channel.TimeOut.Value : 0, 1);
            }
            ShowValue(daar_ChannelLED[param_i16_Channel], b_Read, b_Read ? l_Channel.LED.Value : 0, 0);
            ShowValue(daar_ChannelDisplayTime[param_i16_Channel], b_Read, b_Read ? l_Channel.DisplayTime.Value : 0, 1);
            tbar_ChannelAuxDisplay[param_i16_Channel].Enabled = b_Read;
            tbar_ChannelAuxDisplay[param_i16_Channel].Text = b_Read ? l_Channel.AuxDisplay.Value.Replace("\0", "") : "";
        }

        private void ShowValue(DigitAnzeige param_Field, bool param_b_Read, double param_dbl_Value, short param_i16_DecimalPointPosition) {
            param_Field.Enabled = param_b_Read;
            if (param_b_Read)
                param_Field.SetValue(param_dbl_Value, param_i16_DecimalPointPosition);
            else
                param_Field.Text = "";
        }

        /// <summary>
        /// The channel objects of cl_EB3000 send with one shared (static) channel number: that of the
        /// channel object built or numbered last. Before a value of a channel is sent, it is pointed
        /// at that channel: through Channel for 0 to 20, and for channel 21, which Channel does not
        /// take, by building a channel object of that number.
        /// </summary>
        private void SelectChannel(short param_i16_Channel) {
            if (param_i16_Channel <= 20)
                priv_EB3000.Channels[param_i16_Channel].Channel = param_i16_Channel;
            else
                new cl_EB3000.cl_EB3000Channels(param_i16_Channel);
        }

        /// <summary>
        /// A changed LED, auxiliary display, time-out or display time is written to the node, read
        /// back and shown as the node keeps it.
        /// </summary>
        private void ChannelValue_Leave(object sender, EventArgs e) {
            short i16_Channel = (short)((Control)sender).Tag;
            cl_EB3000.cl_EB3000Channels l_Channel = priv_EB3000.Channels[i16_Channel];
            cl_Eigenschaft l_Value;
            if (sender == daar_ChannelLED[i16_Channel]) {
                short i16_LED = (short)daar_ChannelLED[i16_Channel].Value;
                if (i16_LED == l_Channel.LED.Value)
                    return;
                l_Channel.LED.Value = i16_LED;
                l_Value = l_Channel.LED;
            }
            else if (sender == tbar_ChannelAuxDisplay[i16_Channel]) {
                if (tbar_ChannelAuxDisplay[i16_Channel].Text == l_Channel.AuxDisplay.Value.Replace("\0", ""))
                    return;
                l_Channel.AuxDisplay.Value = tbar_ChannelAuxDisplay[i16_Channel].Text;
                l_Value = l_Channel.AuxDisplay;
            }
            else if (sender == daar_ChannelDisplayTime[i16_Channel]) {
                if (daar_ChannelDisplayTime[i16_Channel].Value == l_Channel.DisplayTime.Value)
                    return;
                l_Channel.DisplayTime.Value = daar_ChannelDisplayTime[i16_Channel].Value;
                l_Value = l_Channel.DisplayTime;
            }
            else {
                if (daar_ChannelTimeOut[i16_Channel].Value == l_Channel.TimeOut.Value)
                    return;
                l_Channel.TimeOut.Value = daar_ChannelTimeOut[i16_Channel].Value;
                l_Value = l_Channel.TimeOut;
            }
            SelectChannel(i16_Channel);
            OpenCom();
            i16_Error = l_Value.SetValueViaEasyBus(priv_EB3000.Address);
            l_Value.GetValueViaEasyBus(priv_EB3000.Address);
            CloseCom();
            ShowChannel(i16_Channel);
            ReportError(i16_Error);
        }

        /// <summary>
        /// A module dragged from the tree (a TreeNode named with the module's ID number, see
        /// cl_EasyBusStruktur.__ItemDrag) can be dropped when it is attached to this node.
        /// </summary>
        private bool GetDraggedModule(DragEventArgs e, bool param_b_Drop, out Int32 out_i32_ModuleIDNumber) {
            out_i32_ModuleIDNumber = 0;
            object l_Data;
            bool b_Valid = param_b_Drop ? WithImageCursor.StopDragging(e, out l_Data) : WithImageCursor.GetData(e, out l_Data);
            TreeNode l_Node = l_Data as TreeNode;
            if (!b_Valid || l_Node == null || priv_EB3000 == null || !Int32.TryParse(l_Node.Name, out out_i32_ModuleIDNumber))
                return false;
            return priv_EB3000.IsModuleAttatched(out_i32_ModuleIDNumber);
        }

        private void ChannelModule_DragOver(object sender, DragEventArgs e) {
            Int32 i32_ModuleIDNumber;
            e.Effect = GetDraggedModule(e, false, out i32_ModuleIDNumber) ? DragDropEffects.Move : DragDropEffects.None;
        }

        private void ChannelModule_DragDrop(object sender, DragEventArgs e) {
            Int32 i32_ModuleIDNumber;
            if (GetDraggedModule(e, true, out i32_ModuleIDNumber))
                AddModuleToChannel((short)((Control)sender).Tag, i32_ModuleIDNumber);
        }

        /// <summary>
        /// Assigns the module to the channel. A channel that shows another module is overwritten
        /// only as the EB3000 options allow. The channel is then read back from the node.
        /// </summary>
        private void AddModuleToChannel(short param_i16_Channel, Int32 param_i32_ModuleIDNumber) {
            cl_EB3000.cl_EB3000Channels l_Channel = priv_EB3000.Channels[param_i16_Channel];
            if (l_Channel != null && l_Channel.ModuleID != i32_NoModule) {
                if (l_Channel.ModuleID == param_i32_ModuleIDNumber || !AutomaticallyOverwriteAttachedModule)
                    return;
                if (AskWhenOverwritingAttachedModule) {
                    string str_Question = GetLabel("EB3000KanalBelegt").Replace("%/String1/%", (param_i16_Channel + 1).ToString())
                        .Replace("%/String2/%", EASYBUSFunctions.Conversions.GetIDNumberAsString(l_Channel.ModuleID))
                        .Replace("%/String3/%", EASYBUSFunctions.Conversions.GetIDNumberAsString(param_i32_ModuleIDNumber));
                    if (MessageBox.Show(str_Question, GetLabel("HM_EB3000"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                }
            }
            RaiseEvent(evh_AddedModuleToChannel, new object[] { (short)(param_i16_Channel + 1), EASYBUSFunctions.Conversions.GetIDNumberAsString(param_i32_ModuleIDNumber) });
            OpenCom();
            i16_Error = priv_EB3000.AddModuleToChannel(param_i32_ModuleIDNumber, param_i16_Channel);
            if (i16_Error >= 0)
                priv_EB3000.ReadChannelInformation(param_i16_Channel);
            CloseCom();
            ShowChannel(param_i16_Channel);
            ReportError(i16_Error);
            RaiseEvent(evh_Finished, new object[] { i16_Error, "EB3000" });
        }

        /// <summary>
        /// The second entry of a channel that shows a module removes the module from the channel.
        /// </summary>
        private void ChannelModule_SelectionChangeCommitted(object sender, EventArgs e) {
            ComboBox l_Module = (ComboBox)sender;
            short i16_Channel = (short)l_Module.Tag;
            if (l_Module.SelectedIndex != 1)
                return;
            Int32 i32_ModuleIDNumber = priv_EB3000.Channels[i16_Channel].ModuleID;
            // 255 tells Form1 that a module is removed
            RaiseEvent(evh_AddedModuleToChannel, new object[] { i16_NoChannel, EASYBUSFunctions.Conversions.GetIDNumberAsString(i32_ModuleIDNumber) });
            OpenCom();
            i16_Error = priv_EB3000.DeleteModuleFromChannel(i32_ModuleIDNumber, i16_Channel);
            if (i16_Error >= 0 && DeleteDisplayTimeWhenDeletingModule) {
                // the emptied entry is built with channel number 0; it gets the number of its channel
                priv_EB3000.Channels[i16_Channel].Channel = i16_Channel;
                priv_EB3000.Channels[i16_Channel].DisplayTime.Value = 0;
                i16_Error = priv_EB3000.Channels[i16_Channel].DisplayTime.SetValueViaEasyBus(priv_EB3000.Address);
            }
            CloseCom();
            ShowChannel(i16_Channel);
            ReportError(i16_Error);
            RaiseEvent(evh_Finished, new object[] { i16_Error, "EB3000" });
        }
        #endregion

        #region Outputs
        /// <summary>
        /// Shows an output: its channel (numbered as in the channel table) or none, and, for an
        /// output with a channel, its function, switching points and delay.
        /// </summary>
        private void ShowOutput(short param_i16_Output) {
            cl_EB3000.cl_EB3000Outputs l_Output = (priv_EB3000 != null) ? priv_EB3000.Outputs[param_i16_Output] : null;
            bool b_HasChannel = (l_Output != null && l_Output.Channel != i16_NoChannel);
            ComboBox l_Channel = cbar_OutputChannel[param_i16_Output];
            l_Channel.Items.Clear();
            l_Channel.Items.Add(GetLabel("KeinKanal"));
            for (short i = 0; i <= i16_MaxOutputChannel; i++)
                l_Channel.Items.Add((i + 1).ToString());
            l_Channel.SelectedIndex = b_HasChannel ? l_Output.Channel + 1 : 0;
            l_Channel.Enabled = (l_Output != null);
            ShowValue(daar_OutputFunction[param_i16_Output], b_HasChannel, b_HasChannel ? l_Output.Function.Value : 0, 0);
            ShowValue(daar_OutputTurnOnPoint[param_i16_Output], b_HasChannel, b_HasChannel ? l_Output.TurnOnPoint.Value : 0, b_HasChannel ? l_Output.TurnOnPoint.EASYBusDecimalPointPosition : (short)0);
            ShowValue(daar_OutputTurnOffPoint[param_i16_Output], b_HasChannel, b_HasChannel ? l_Output.TurnOffPoint.Value : 0, b_HasChannel ? l_Output.TurnOffPoint.EASYBusDecimalPointPosition : (short)0);
            ShowValue(daar_OutputDelay[param_i16_Output], b_HasChannel, b_HasChannel ? l_Output.Delay.Value : 0, 0);
        }

        /// <summary>
        /// Assigns the chosen channel to the output, or takes it away, and reads the output back.
        /// </summary>
        private void OutputChannel_SelectionChangeCommitted(object sender, EventArgs e) {
            ComboBox l_Channel = (ComboBox)sender;
            short i16_Output = (short)l_Channel.Tag;
            short i16_Channel = (l_Channel.SelectedIndex == 0) ? i16_NoChannel : (short)(l_Channel.SelectedIndex - 1);
            if (i16_Channel == priv_EB3000.Outputs[i16_Output].Channel)
                return;
            OpenCom();
            if (i16_Channel == i16_NoChannel)
                i16_Error = priv_EB3000.DeleteModuleFromOutput(i16_Output);
            else
                i16_Error = priv_EB3000.AddModuleToOutput(i16_Channel, i16_Output);
            priv_EB3000.ReadOutputInformation(i16_Output);
            CloseCom();
            ShowOutput(i16_Output);
            ReportError(i16_Error);
        }

        /// <summary>
        /// A changed function, switching point or delay is written to the node, read back and shown.
        /// </summary>
        private void OutputValue_Leave(object sender, EventArgs e) {
            short i16_Output = (short)((Control)sender).Tag;
            cl_EB3000.cl_EB3000Outputs l_Output = priv_EB3000.Outputs[i16_Output];
            double dbl_Value = ((DigitAnzeige)sender).Value;
            cl_Eigenschaft l_Value;
            if (sender == daar_OutputFunction[i16_Output]) {
                if (dbl_Value == l_Output.Function.Value)
                    return;
                l_Output.Function.Value = dbl_Value;
                l_Value = l_Output.Function;
            }
            else if (sender == daar_OutputTurnOnPoint[i16_Output]) {
                if (dbl_Value == l_Output.TurnOnPoint.Value)
                    return;
                l_Output.TurnOnPoint.Value = dbl_Value;
                l_Value = l_Output.TurnOnPoint;
            }
            else if (sender == daar_OutputTurnOffPoint[i16_Output]) {
                if (dbl_Value == l_Output.TurnOffPoint.Value)
                    return;
                l_Output.TurnOffPoint.Value = dbl_Value;
                l_Value = l_Output.TurnOffPoint;
            }
            else {
                if (dbl_Value == l_Output.Delay.Value)
                    return;
                l_Output.Delay.Value = dbl_Value;
                l_Value = l_Output.Delay;
            }
            // The output objects send with one shared (static) output number, that of the output
            // numbered last.
            l_Output.Number = i16_Output;
            OpenCom();
            i16_Error = l_Value.SetValueViaEasyBus(priv_EB3000.Address);
            l_Value.GetValueViaEasyBus(priv_EB3000.Address);
            CloseCom();
            ShowOutput(i16_Output);
            ReportError(i16_Error);
        }
        #endregion

        #region Virtual channels
        /// <summary>
        /// Renews the entry of the virtual channel from the node: the function number the node keeps
        /// finds its file in eb3vc, which gives the header, and the node gives the parameter values.
        /// A function without a valid file leaves the entry without function.
        /// </summary>
        private void ReadVirtualChannel(short param_i16_VirtualChannel) {
            priv_EB3000.VirtualChannels[param_i16_VirtualChannel] = new cl_EB3000.cl_EB3000VirtualChannels((short)(i16_DisplayChannelCount + param_i16_VirtualChannel));
            // the folder as VirtuelleFunktion builds it
            string str_Directory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + EASYBUSKonfiguratorSettings.DIRECTORYINFOS.GetLocalApplicationPath + "\\eb3vc\\";
            short i16_Function;
            string str_FileName;
            EB3000_SpecialFunctions.VirtualChannel_Header l_Header;
            if (EB3000_SpecialFunctions.GetVirtualChannelFunction(priv_EB3000.Address, param_i16_VirtualChannel, out i16_Function) < 0
                || EB3000_SpecialFunctions.VirtualChannel_GetFileName((short)(param_i16_VirtualChannel + 1), i16_Function, out str_FileName, str_Directory) < 0
                || !EB3000_SpecialFunctions.IsVirtualChannelFileValid(str_Directory + str_FileName + ".csc", out l_Header))
                return;
            for (short i = 0; i < l_Header.vcp_Parameter.Length; i++) {
                int i32_Value;
                EB3000_SpecialFunctions.GetVirtualChannelParameter(priv_EB3000.Address, param_i16_VirtualChannel, i, out i32_Value);
                l_Header.vcp_Parameter[i].Value = (double)i32_Value;
            }
            priv_EB3000.VirtualChannels[param_i16_VirtualChannel].vch_VirtualFunction = l_Header;
        }

        /// <summary>
        /// Writes the function chosen in VirtuelleFunktion, then the parameter values the user
        /// entered, into the node's virtual channel, and shows the channel as the node keeps it.
        /// </summary>
        private void ProgrammVirtualChannel(short param_i16_VirtualChannel) {
            EB3000_SpecialFunctions.VirtualChannel_Header l_Header = vfar_VirtualChannel[param_i16_VirtualChannel].FileHeader;
            i16_Error = 0;
            OpenCom();
            // step 0 is the function, step i the parameter i - 1
            for (short i = 0; i <= l_Header.vcp_Parameter.Length && i16_Error >= 0; i++) {
                RaiseEvent(evh_ProgressUpdate, new object[] { i * 100 / (l_Header.vcp_Parameter.Length + 1) });
                if (i == 0)
                    i16_Error = EB3000_SpecialFunctions.SetVirtualChannelFunction(priv_EB3000.Address, param_i16_VirtualChannel, (short)l_Header.Function);
                else
                    i16_Error = EB3000_SpecialFunctions.SetVirtualChannelParameter(priv_EB3000.Address, param_i16_VirtualChannel, (short)(i - 1), Convert.ToInt32(l_Header.vcp_Parameter[i - 1].Value));
            }
            ReadVirtualChannel(param_i16_VirtualChannel);
            CloseCom();
            vfar_VirtualChannel[param_i16_VirtualChannel].FileHeader = priv_EB3000.VirtualChannels[param_i16_VirtualChannel].vch_VirtualFunction;
            RaiseEvent(evh_ProgressUpdate, new object[] { 100 });
            ReportError(i16_Error);
            RaiseEvent(evh_Finished, new object[] { i16_Error, "VirtuellerKanal" });
        }

        /// <summary>
        /// The node's virtual channel gets no function.
        /// </summary>
        private void DeleteVirtualChannel(short param_i16_VirtualChannel) {
            OpenCom();
            i16_Error = EB3000_SpecialFunctions.DeleteVirtualChannel(priv_EB3000.Address, param_i16_VirtualChannel);
            ReadVirtualChannel(param_i16_VirtualChannel);
            CloseCom();
            vfar_VirtualChannel[param_i16_VirtualChannel].FileHeader = priv_EB3000.VirtualChannels[param_i16_VirtualChannel].vch_VirtualFunction;
            ReportError(i16_Error);
        }
        #endregion

        #region Name and address
        /// <summary>
        /// Methode zur Übernahme des Gerätebezeichners nach dem Verlassen des Textfeldes
        /// </summary>
        private void mtb_DeviceDesignator_Leave(object sender, EventArgs e) {
            // Names longer than 16 characters keep only their first 16.
            if (mtb_DeviceDesignator.Text.Length > 16) {
                mtb_DeviceDesignator.Text = mtb_DeviceDesignator.Text.Remove(16);
            }
            if (priv_EB3000 != null && mtb_DeviceDesignator.Text != priv_EB3000.ModuleName) {
                OpenCom();
                priv_EB3000.ModuleName = mtb_DeviceDesignator.Text;
                // the name as the node keeps it
                priv_EB3000._ModuleName.GetValueViaEasyBus(priv_EB3000.Address);
                CloseCom();
                mtb_DeviceDesignator.Text = priv_EB3000.ModuleName;
                RaiseEvent(evh_ModuleNameChanged, new object[] { priv_EB3000.ID_Number, priv_EB3000.ModuleName });
            }
        }

        /// <summary>
        /// Methode zum Prüfen, ob weniger als 16 Zeichen im Tesfeld stehen
        /// </summary>
        private void mtb_DeviceDesignator_KeyPress(object sender, KeyPressEventArgs e) {
            // Enter commits the name at once instead of waiting for focus to leave.
            if (e.KeyChar == '\r') {
                mtb_DeviceDesignator_Leave(sender, EventArgs.Empty);
            }
            // At 16 characters every key except backspace (8) is dropped.
            if ((mtb_DeviceDesignator.Text.Length >= 16) && (e.KeyChar != 8)) {
                e.KeyChar = '\0';
            }
        }

        private void da_Address_Leave(object sender, EventArgs e) {
            if (priv_EB3000 != null && da_Address.Text != (priv_EB3000.Address >> 8).ToString()) {
                ModuleAddressChanged();
            }
        }

        /// <summary>
        /// Raises ev_ModuleAddressChanged with ID number, current (packed) bus address, entered
        /// address and control name; Form1 changes the address (a node address below 15 is packed
        /// there). Afterwards the field shows the node's address again.
        /// </summary>
        private void ModuleAddressChanged() {
            object[] oParameters = new object[] { priv_EB3000.ID_Number, priv_EB3000.Address, da_Address.Text, this.Name };
            RaiseEvent(ev_ModuleAddressChanged, oParameters);
            // Leave is detached while the text is reset, so the reset does not raise the change again.
            da_Address.Leave -= new EventHandler(da_Address_Leave);
            Application.DoEvents();
            da_Address.Text = (priv_EB3000.Address >> 8).ToString();
            da_Address.Leave += new EventHandler(da_Address_Leave);
        }
        #endregion

        #region Labels and events
        private string GetLabel(string param_str_Key) {
            string str_Label;
            XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", param_str_Key, str_Language, out str_Label);
            return str_Label;
        }

        /// <summary>
        /// Namen der Labels setzen, anhand der Sprache
        /// </summary>
        private void NameStaticLabels() {
            if (XML_Path == null)
                return;
            gb_ModuleInformation.Text = GetLabel("ModuleInformationBoxName");
            ls_ModuleType.Text = GetLabel("ModulTyp");
            ls_ModuleDesignator.Text = GetLabel("ModulBezeichner");
            ls_ModuleVersion.Text = GetLabel("Version");
            ls_ModuleIDNumber.Text = GetLabel("IDNummer");
            ls_ModuleAddress.Text = GetLabel("Adresse");
            tp_Channels.Text = GetLabel("Kanaele");
            tp_Outputs.Text = GetLabel("Ausgangseinstellungen");
            tp_VirtualChannels.Text = GetLabel("VirtualChannel");
            string[] astr_ChannelCaptions = { "Kanal", "Modul", "LED", "Hilfsanzeige", "TimeOut", "Anzeigedauer" };
            for (short i = 0; i < astr_ChannelCaptions.Length; i++)
                lar_ChannelCaption[i].Text = GetLabel(astr_ChannelCaptions[i]);
            string[] astr_OutputCaptions = { "Schaltausgang", "Kanal", "Funktion", "TurnOnPoint", "TurnOffPoint", "Delay" };
            for (short i = 0; i < astr_OutputCaptions.Length; i++)
                lar_OutputCaption[i].Text = GetLabel(astr_OutputCaptions[i]);
            for (short i = 0; i < vfar_VirtualChannel.Length; i++) {
                lar_VirtualChannelName[i].Text = GetLabel("VirtualChannel") + " " + (i + 1).ToString();
                // the language first: VirtuelleFunktion names its "no function" entry once, when it gets the path
                vfar_VirtualChannel[i].SystemLanguage = _u_Language;
                vfar_VirtualChannel[i].XML_Path = XML_Path;
                vfar_VirtualChannel[i].FunctionNumber = (short)(i + 1);
            }
            // the entries of the channel and output lists
            for (short i = 0; i < i16_ChannelCount; i++)
                ShowChannel(i);
            for (short i = 0; i < i16_OutputCount; i++)
                ShowOutput(i);
        }

        /// <summary>
        /// Event wird aufgerufen, wenn sich die Adresse des Knotens ändern soll
        /// </summary>
        public event EventHandler ev_ModuleAddressChanged;
        /// <summary>
        /// Event wird aufgerufen, wenn sich der Name des Knotens geändert hat: sender = { ID-Nummer, Name }
        /// </summary>
        public event EventHandler evh_ModuleNameChanged;
        /// <summary>
        /// End of a job of the panel: sender = { Ergebnis, Art }
        /// </summary>
        public event EventHandler evh_Finished;
        /// <summary>
        /// Progress of programming a virtual channel: sender = { Prozent }
        /// </summary>
        public event EventHandler evh_ProgressUpdate;
        /// <summary>
        /// A module is assigned to a channel: sender = { Kanalnummer (255: Modul wird entfernt), ID-Nummer }
        /// </summary>
        public event EventHandler evh_AddedModuleToChannel;
        /// <summary>
        /// A bus call failed: sender = the error code (short)
        /// </summary>
        public event EventHandler evh_ErrorOccured;
        /// <summary>
        /// Reading the node: sender = { Art, Nummer (short)[, Text] }
        /// </summary>
        public event EventHandler evh_ReadSettings;

        /// <summary>
        /// Handlers receive param_Sender as sender and null event arguments; pending window messages
        /// run before the caller continues.
        /// </summary>
        private void RaiseEvent(EventHandler param_Event, object param_Sender) {
            EventHandler l_Event = param_Event;
            if (l_Event != null) {
                l_Event(param_Sender, null);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// -44 (value out of range) is no error here: the node keeps the value it can take, and that is shown.
        /// </summary>
        private void ReportError(short param_i16_Error) {
            if (param_i16_Error < 0 && param_i16_Error != -44)
                RaiseEvent(evh_ErrorOccured, param_i16_Error);
        }
        #endregion
    }
}
