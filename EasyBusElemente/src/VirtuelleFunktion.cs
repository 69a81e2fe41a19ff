using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Display;
using XML_Helper;

namespace EasyBusElemente
{
    /// <summary>
    /// User control for one virtual channel function.<br></br>
    /// ev_DeleteChannelFunction and ev_ProgrammChannelFunction are raised when the buttons are clicked<br></br>
    /// in order for the parent to execute according action items.
    /// </summary>
    public class VirtuelleFunktion : UserControl
    {
        
        #region --> Events <--

        
        public event EventHandler ev_DeleteChannelFunction;  // <-- Will be raised when the "Delete" button has been pressed <--
        public event EventHandler ev_ProgrammChannelFunction;  // <-- Will be raised when the "Programm" button has been pressed <--

        
        /// <summary>
        /// Copies the delegate to a local before the null check, so a handler removed in between
        /// does not leave a null delegate to call.
        /// </summary>
        private void RaiseEvent(EventHandler e)  // <-- Raise the Event and return the current class instance to the parent <--
        {

            // Handlers receive the group box caption string as sender, not this control, and null
            // EventArgs.
            Object sender = this.gb_VirtualChannel.Text;
            
            EventHandler work = e;
            if (work != null)
            {
                work(sender, null);
                // Lets pending window messages run after the handler returns, before the button
                // click finishes.
                Application.DoEvents();
            }
        }
        #endregion

        // Properties

        #region --> Instantiation of Components <--

        
        Label[] l_ParameterLabel = new Label[8];
        DigitAnzeige[] ParameterInputBoxes = new DigitAnzeige[8];
        //Respective Variablen: 
        private EASYBUSFunctions.EB3000_SpecialFunctions.VirtualChannel_Header vch_FileHeader;  //  <-- Contains the virtual channel information <--
        private EASYBUSCommands.Sprache ecs_Language;  //  <-- Desired Language or actual language of sender (set to english) <--
        private string str_XML_Path;  //   <-- Path to .xml file <--
        private string str_FilePath;  //    <-- Path to .csc file <--

        /// <summary>
        /// Number of the virtual channel. Sets the caption of the group box.
        /// </summary>
        public short FunctionNumber
        {
            set
            {
                string str_Caption = "Virtual Channel " + value.ToString();
                // The label from HauptMenü.XML replaces the default caption and the number is
                // appended to it. The file name is joined without a separator, so XML_Path must
                // end with one.
                if (Directory.Exists(XML_Path))
                {
                    XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü.XML", "VirtualChannel", SystemLanguage.ToString(), out str_Caption);  // <-- Get Label <--
                    str_Caption = str_Caption + " " + value.ToString();
                }
                this.gb_VirtualChannel.Text = str_Caption;
            }
        }

        /// <summary>
        /// Virtual channel information that is shown by the control.
        /// </summary>
        public EASYBUSFunctions.EB3000_SpecialFunctions.VirtualChannel_Header FileHeader
        {
            get
            {
                return vch_FileHeader;
            }
            set
            {
                if (value != null)
                {
                    vch_FileHeader = value;
                    short s_ChannelNumber = 1;
                    // The channel number comes from the caption text. Any caption that contains
                    // the character "2" selects channel 2, and every other caption selects channel
                    // 1. FunctionNumber must therefore be set before FileHeader.
                    if (this.gb_VirtualChannel.Text.Contains("2"))
                    {
                        // Virtual Channel 2
                        s_ChannelNumber = 2;
                    }
                    short s_FunctionNumber = (short)vch_FileHeader.Function;
                    string str_FileName;
                    // Ends with a backslash so file names can be appended directly. The same
                    // folder is built in comboBox1_SelectedIndexChanged and FillComboBoxItems.
                    string str_Directory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + EASYBUSKonfiguratorSettings.DIRECTORYINFOS.GetLocalApplicationPath + "\\eb3vc\\";
                    string str_FunctionDescription = "";
                    // Labels are refreshed only when the lookup returns zero or more.
                    if (EASYBUSFunctions.EB3000_SpecialFunctions.VirtualChannel_GetFileName(s_ChannelNumber, s_FunctionNumber, out str_FileName, str_Directory) >= 0)
                    {
                        // A returned name of "0000" is treated as no function file, so no
                        // description is read.
                        if (str_FileName != "0000")
                        {
                            EASYBUSFunctions.EB3000_SpecialFunctions.GetFunctionDescription(str_Directory + str_FileName + ".csc", out str_FunctionDescription);
                        }
                        this.NameDynamicLabels();
                    }
                }
            }
        }

        /// <summary>
        /// <br>Initializes the components that are used during the corresponding event procedure.</br>
        /// <br>Gets called from the Constructor.</br>
        /// </summary>
        private void IntitializeComponents()
        {
            // Create the Labels and Input Boxes  //
            for (short i = 0; i < 8; i++)  // <-- Counter from the smaller dimension <--
            {
                this.l_ParameterLabel[i] = new Label();
                this.l_ParameterLabel[i].AutoSize = true;
                this.l_ParameterLabel[i].Dock = System.Windows.Forms.DockStyle.Fill;
                this.l_ParameterLabel[i].Location = new System.Drawing.Point(3, 290);
                this.l_ParameterLabel[i].Name = "l_ParameterLabel" + i.ToString();
                this.l_ParameterLabel[i].Size = new System.Drawing.Size(156, 29);
                this.l_ParameterLabel[i].TabIndex = 30;
                this.l_ParameterLabel[i].Text = "%Parameter" + i.ToString() + " Name%";
                this.l_ParameterLabel[i].TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                // Rows start hidden. NameDynamicLabels shows one row for each parameter of a known
                // type.
                this.l_ParameterLabel[i].Visible = false;
            }
            
            // Input Fields //
            for (short i = 0; i < 8; i++)
            {
                this.ParameterInputBoxes[i] = new DigitAnzeige();
                this.ParameterInputBoxes[i].DecimalPointPosition = 0;
                this.ParameterInputBoxes[i].DecimalPointSeperatorCharacter = ',';
                this.ParameterInputBoxes[i].DecimalPointSeperatorString = ",";
                this.ParameterInputBoxes[i].Digits = 4;
                this.ParameterInputBoxes[i].Dock = System.Windows.Forms.DockStyle.Fill;
                this.ParameterInputBoxes[i].Location = new System.Drawing.Point(165, 206);
                this.ParameterInputBoxes[i].Name = "ParameterInputBoxes" + i.ToString();
                this.ParameterInputBoxes[i].Size = new System.Drawing.Size(64, 20);
                this.ParameterInputBoxes[i].TabIndex = 23;
                this.ParameterInputBoxes[i].Text = "0";
                this.ParameterInputBoxes[i].Value = 0;
                this.ParameterInputBoxes[i].Visible = false;
            }

            for (short i = 0; i < 8; i++)  //  <-- Counter from the smaller dimension   //
            {
                // Rows 0 to 3 hold caption, combobox, description and buttons. Parameter i goes to
                // row i + 4, so parameter 7 lands in row 11, the last of the twelve. Boxes go in
                // column 1, labels in column 0.
                this.tableLayoutPanel1.Controls.Add(this.ParameterInputBoxes[i], 1, i+4);
            }

            for (short i = 0; i < 8; i++)  //  <-- Counter from the smaller dimension   //
            {
                this.tableLayoutPanel1.Controls.Add(this.l_ParameterLabel[i], 0, i + 4);
            }
        }

        /// <summary>
        /// System language property. Will change names of the labels and the combobox item names
        /// </summary>
        public EASYBUSCommands.Sprache SystemLanguage  // <-- Deutsch, Englisch... <--
        {
            get
            {
                return ecs_Language;
            }
            set
            {
                // Renaming runs only on a change. The constructor already sets English, so
                // assigning English does nothing.
                if (ecs_Language != value)
                {
                    ecs_Language = value;
                    // Order matters. Static labels come first, then the list is rebuilt because
                    // its no-function caption is still in the old language, then the header's
                    // function name is selected in the new language.
                    this.NameStaticLabels();
                    this.FillComboBoxItems();
                    this.NameDynamicLabels();
                }
            }
        }

        /// <summary>
        /// Path to the XML label files. Will change names of the static labels.
        /// </summary>
        public string XML_Path  
        {
            get
            {
                return str_XML_Path;
            }
            set
            {
                // Only static labels are renamed here. The path must end with a directory
                // separator, since "HauptMenü.XML" is appended directly.
                if (str_XML_Path != value)
                {
                    str_XML_Path = value;
                    this.NameStaticLabels();
                }
            }
        }
        #endregion  // <-- Instantiation of Components <--

        #region --> Label Funktionen <--

        /// <summary>
        /// Gets the Labels from the XML file for the respective Environment. 
        /// </summary>
        void NameStaticLabels()
        {
            //  Funktionsbeschreibung des Textes setzen \\
            if (this.XML_Path != null)
            {
                if (Directory.Exists(XML_Path))  // <-- If the path contains the xml file <--
                {
                    try
                    {
                        string str_LabelText;
                        XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü.XML", "VirtualChannelFunction", SystemLanguage.ToString(), out str_LabelText);  // <-- Get Label <--
                        this.ls_VirtualChannelDescription.Text = str_LabelText;
                        XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü.XML", "Delete", SystemLanguage.ToString(), out str_LabelText);  // <-- Get Label <--
                        this.b_Delete.Text = str_LabelText;
                        XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü.XML", "Load", SystemLanguage.ToString(), out str_LabelText);  // <-- Get Label <--
                        this.b_Programm.Text = str_LabelText;

                        XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü.XML", "NoVirtualChannelFunction", SystemLanguage.ToString(), out str_LabelText);  // <-- Get Label <--
                        // A list that already has items keeps its old no-function caption.
                        // FillComboBoxItems replaces it after a language change.
                        if (this.cb_VirtualChannelFunction.Items.Count <= 0)  // <-- Only add this no function item if the combobox is still empty <--
                        {
                            this.cb_VirtualChannelFunction.Items.Add(str_LabelText);
                            this.cb_VirtualChannelFunction.Text = str_LabelText;  // "Do not program Virtual Channel"
                            this.cb_VirtualChannelFunction.SelectedItem = str_LabelText;
                        }
                    }
                    catch (Exception)
                    {
                        // Hauptroutine muss weiterlaufen!
                    }
                }
            }
        }

        /// <summary>
        /// Names every label that gets its information from the file header that has been chosen.
        /// </summary>
        void NameDynamicLabels()
        {
            // Without a header nothing is changed.
            if (this.vch_FileHeader != null)  // <-- Set Header <--
            {
                for (short i = 0; i < 8; i++)
                {
                    // All eight rows are hidden first, so rows from a previous function with more
                    // parameters do not stay visible.
                    l_ParameterLabel[i].Visible = false;
                    this.ParameterInputBoxes[i].Visible = false;
                    Application.DoEvents();
                }
                Application.DoEvents();
                // Indexes the fixed arrays of eight. A header with more than eight parameters
                // throws IndexOutOfRangeException here.
                for (short i = 0; i < this.vch_FileHeader.vcp_Parameter.Length; i++)  // <-- i is the index to the file-containing labels and input fields <--
                {
                    bool label_visible = true;
                    this.l_ParameterLabel[i].Text = this.vch_FileHeader.vcp_Parameter[i].GetDescription(this.ecs_Language);
                    switch (this.vch_FileHeader.vcp_Parameter[i].Type)  // Defining Parameter Type //
                    {
                        //Send (unsigned) 8bit value (decimalpoint) value is scaled as (decimalpoint) <MSB-LSB>
                        case EASYBUSFunctions.EB3000_SpecialFunctions.VirtualChannel_ParameterTypes.ScaledParameter08Bit:
                            this.ParameterInputBoxes[i].Digits = 2;
                            this.ParameterInputBoxes[i].Text = this.vch_FileHeader.vcp_Parameter[i].Value.ToString();  // Wert aus Parameterfeld (csv) wird in der Box angezeigt
                            this.ParameterInputBoxes[i].DecimalPointPosition = 0;
                            break;

                        //Send (unsigned) 16bit Wert z.B.: "#.# Hz"
                        case EASYBUSFunctions.EB3000_SpecialFunctions.VirtualChannel_ParameterTypes.ScaledParameter16Bit:
                            this.ParameterInputBoxes[i].Digits = 8;
                            string str_valuetextbox16bit = this.vch_FileHeader.vcp_Parameter[i].Value.ToString();
                            // A value holding a plain object prints as "System.Object", so 0 is
                            // shown instead.
                            if (str_valuetextbox16bit == "System.Object")
                            {
                                str_valuetextbox16bit = "0";
                            }
                            this.ParameterInputBoxes[i].Text = str_valuetextbox16bit;
                            break;

                        case EASYBUSFunctions.EB3000_SpecialFunctions.VirtualChannel_ParameterTypes.ScaledParameter20Bit:
                            this.ParameterInputBoxes[i].Digits = 5;
                            string str_value20bit = this.vch_FileHeader.vcp_Parameter[i].Value.ToString();
                            if (str_value20bit == "System.Object")
                            {
                                str_value20bit = "0";
                            }
                            this.ParameterInputBoxes[i].Text = str_value20bit;
                            this.ParameterInputBoxes[i].DecimalPointPosition = 0;
                            break;
                        
                        // <-- Disable Label and Input Field <--
                        default:
                            // The box still receives the value, even though the row stays hidden.
                            this.ParameterInputBoxes[i].Digits = 4;
                            string str_valuetextbox = this.vch_FileHeader.vcp_Parameter[i].Value.ToString();
                            if (str_valuetextbox == "System.Object")
                            {
                                str_valuetextbox = "0";
                            }
                            this.ParameterInputBoxes[i].Text = str_valuetextbox;  // Wert aus Parameterfeld (csv) wird in der Box angezeigt
                            this.ParameterInputBoxes[i].DecimalPointPosition = 0;
                            label_visible = false;
                            break;
                    }
                    this.l_ParameterLabel[i].Visible = label_visible;
                    this.ParameterInputBoxes[i].Visible = label_visible;
                }   

                // With only the no-function item present, the function names are loaded first so
                // the header's name can be selected.
                if (this.cb_VirtualChannelFunction.Items.Count <= 1)
                {
                    this.FillComboBoxItems();
                }
                string str_FunctioNameOfVCNumberL = this.vch_FileHeader.FunctionName.GetDescription(ecs_Language);
                // Detached so that selecting the item here does not run
                // comboBox1_SelectedIndexChanged, which would load the .csc file again and call
                // back into this method. It is attached again below.
                this.cb_VirtualChannelFunction.SelectedIndexChanged -= comboBox1_SelectedIndexChanged;
                // Both branches need at least one item in the list. The list stays empty until
                // XML_Path names an existing directory; until then index 0 and SelectedItem below
                // fail.
                if (str_FunctioNameOfVCNumberL != "")
                {
                    // If the name is not among the items, no new item gets selected. The
                    // SelectedIndex check below covers the case where nothing is selected.
                    this.cb_VirtualChannelFunction.SelectedItem = str_FunctioNameOfVCNumberL;
                }
                
                else
                {
                    // No function name in this language: take the first item ("Do not program Virtual Channel") instead
                    this.cb_VirtualChannelFunction.SelectedIndex = 0;
                    str_FunctioNameOfVCNumberL = this.cb_VirtualChannelFunction.SelectedItem.ToString();
                    // Writes the no-function caption back into the header as its function name for
                    // this language, so the header changes even though no function was picked.
                    this.vch_FileHeader.FunctionName.SetDescription(str_FunctioNameOfVCNumberL, ecs_Language);
                }

                this.cb_VirtualChannelFunction.Text = str_FunctioNameOfVCNumberL;
                this.cb_VirtualChannelFunction.SelectedIndexChanged += comboBox1_SelectedIndexChanged;

                // Falls back to the no-function item with the handler detached, so no file is
                // loaded.
                if (this.cb_VirtualChannelFunction.SelectedIndex < 0)
                {
                    this.cb_VirtualChannelFunction.SelectedIndexChanged -= comboBox1_SelectedIndexChanged;
                    this.cb_VirtualChannelFunction.SelectedIndex = 0;
                    this.cb_VirtualChannelFunction.SelectedIndexChanged += comboBox1_SelectedIndexChanged;
                }
                this.cb_VirtualChannelFunction.Text = this.cb_VirtualChannelFunction.SelectedItem.ToString();
                this.l_VirtualChannelDescription.Text = this.vch_FileHeader.GetChannelDescription(this.ecs_Language);

                Application.DoEvents();
            }
        }

        #endregion  // <-- Label Funktionen <--

        #region <--  Basis Funktionen  -->

        private string[] str_FunctionNamesWithoutPrefix = new string[0];
        /// <summary>
        /// <br>The creator of the class.</br>
        /// <br>It calls the non event related initialization of the needed components.</br>
        /// </summary>
        public VirtuelleFunktion()
            : base()
        {
            InitializeComponent();  // <-- Initialize Components of User Control as defined in the designer code <--
            // Set directly, not through SystemLanguage, so no renaming runs here.
            this.ecs_Language = EASYBUSCommands.Sprache.English;  // <-- Windows or international, sender is always set to english as a default anyway <--
            // Must run before NameDynamicLabels, which indexes both arrays.
            this.IntitializeComponents();
            // With XML_Path still null and no header, these three calls change nothing yet.
            this.NameStaticLabels();
            this.FillComboBoxItems();
            this.NameDynamicLabels();
        }

        /// <summary>
        /// <br>Is called when the corresponding event of the button occurs.</br>
        /// <br>Takes over the input values into the header and raises its own event (@ev_ProgrammChannelFunction) for the parent.</br> 
        /// </summary>
        private void b_Programm_Click(object sender, EventArgs e)
        {
            // Does nothing without a FileHeader. Every parameter value, including those
            // of hidden rows, is replaced by its box value, boxed as object.
            if (this.vch_FileHeader == null)
            {
                return;
            }
            for (short i = 0; i < this.vch_FileHeader.vcp_Parameter.Length; i++)
            {
                vch_FileHeader.vcp_Parameter[i].Value = ParameterInputBoxes[i].Value;
            }

            this.RaiseEvent(this.ev_ProgrammChannelFunction);
        }

        /// <summary>
        /// <br>Is called when the correspondung event of the button occurs.</br>
        /// <br>Raises its own event (@ev_DeleteChannelFunction) in order for the parent to execute according action items.</br>
        /// </summary>
        private void b_Delete_Click(object sender, EventArgs e)
        {
            this.RaiseEvent(this.ev_DeleteChannelFunction);
        }

        /// <summary>
        /// <br>Is called when the correspondung event of the drop-down menu occurs.</br>
        /// <br>It is used to load the selected virtual channel information from the file system.</br>
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ComboBox cb = (ComboBox)sender;
                if (Directory.Exists(XML_Path))  // If the path constains the .xml file
                {
                    string xmlString;
                    XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü.XML", "NoVirtualChannelFunction", SystemLanguage.ToString(), out xmlString);  // <-- Get Label <--
                    if (cb.Items.Count <= 1)
                    {
                        this.FillComboBoxItems();
                    }

                    // The handler is still attached here. Moving the index from -1 to 0 raises
                    // SelectedIndexChanged and runs this method once more before it continues.
                    if (cb.SelectedIndex < 0)
                    {
                        cb.SelectedIndex = 0;
                    }
                    if (cb.SelectedItem.ToString() == xmlString)  // If the user wants to program no virtual channel...
                    {
                        for (short i = 0; i < 8; i++)
                        {
                            this.l_ParameterLabel[i].Visible = false;
                            this.ParameterInputBoxes[i].Visible = false;
                        }
                        Application.DoEvents();
                        this.l_VirtualChannelDescription.Text = xmlString;
                    }

                    else
                    {
                        string[] str_FileNameList;
                        string str_FileName = "";
                        this.str_FilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + EASYBUSKonfiguratorSettings.DIRECTORYINFOS.GetLocalApplicationPath + "\\eb3vc\\";
                        if (EASYBUSFunctions.EB3000_SpecialFunctions.SearchVirtualChannelFileNames(out str_FileNameList, str_FilePath) >= 0)
                        {
                            for (short i = 0; i < str_FileNameList.Length; i++)  // i indexes the array that holds the matching language files
                            {
                                // PrESufFix //
                                string str_FilePreFix = "EB3000VC1_";
                                if (this.gb_VirtualChannel.Text.Contains("2"))
                                {
                                    // Virtual Channel 2
                                    str_FilePreFix = "EB3000VC2_";
                                }
                                // The search returns names without the channel prefix. For
                                // example, entry "X" on channel 2 becomes "EB3000VC2_X".
                                str_FileNameList[i] = str_FilePreFix + str_FileNameList[i];
                                string str_FileName1 = "";
                                EASYBUSFunctions.EB3000_SpecialFunctions.GetFunctionName(this.str_FilePath + str_FileNameList[i] + EASYBUSFunctions.EB3000_SpecialFunctions.GetVirtualChannelFileExtensionFromLanguageInformation(this.ecs_Language), out str_FileName1);
                                // Matches by display name in the current language, so the list
                                // entry must equal the name read from the language file exactly.
                                if (str_FileName1 == cb.SelectedItem.ToString())
                                {
                                    // Uses the header still held at this point. NameDynamicLabels
                                    // below sets this text again from the newly loaded header.
                                    if (this.vch_FileHeader != null)
                                    {
                                        this.l_VirtualChannelDescription.Text = this.vch_FileHeader.GetChannelDescription(this.ecs_Language);
                                    }
                                    str_FileName = str_FileNameList[i] + ".csc";
                                    break;
                                }
                                Application.DoEvents();
                            }
                            if (str_FileName != "")
                            {
                                // The callee must assign the out argument, so the held header is
                                // replaced whatever the call returns.
                                EASYBUSFunctions.EB3000_SpecialFunctions.IsVirtualChannelFileValid(this.str_FilePath + str_FileName, out this.vch_FileHeader);
                                this.NameDynamicLabels();
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure, including one from reloading the file, is rethrown wrapped and
                // leaves this event handler.
                throw new Exception("Exception", exception);
            }
        }


        #endregion  // <-- Basis Funktionen <--

        #region --> Andere Funktionen <--

        /// <summary>
        /// <br>Lists all the available .csc files in the given directory.</br>
        /// </summary>
        /// <returns>
        /// The number of items in the drop-down menu if there are available .csc files in the given directory.
        /// Otherwise a negative error value.
        /// </returns>
        short FillComboBoxItems()
        {
            try
            {
                string[] str_FileNameList;
                if (this.XML_Path != null)
                {
                    if (Directory.Exists(XML_Path))  // If the path contains the .xml file
                    {
                        this.str_FilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + EASYBUSKonfiguratorSettings.DIRECTORYINFOS.GetLocalApplicationPath + "\\eb3vc\\";
                        if (EASYBUSFunctions.EB3000_SpecialFunctions.SearchVirtualChannelFileNames(out str_FileNameList, str_FilePath) >= 0 && Directory.Exists(str_FilePath))
                        {
                            string str_LabelText;
                            XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü.XML", "NoVirtualChannelFunction", SystemLanguage.ToString(), out str_LabelText);  // <-- Get Label <--
                            // Rebuilds only when the no-function caption of the current language
                            // is missing, as after a language change, or when the list holds at
                            // most one item. Otherwise the list is kept and only its count is
                            // returned.
                            if (this.cb_VirtualChannelFunction.Items.IndexOf(str_LabelText) < 0 || this.cb_VirtualChannelFunction.Items.Count <= 1)  // only change if the actals string is not available or there are no comboboxitems at all
                            {
                                this.cb_VirtualChannelFunction.Items.Clear();
                                // Detached so that selecting the no-function item below does not
                                // load a file.
                                this.cb_VirtualChannelFunction.SelectedIndexChanged -= comboBox1_SelectedIndexChanged;
                                try
                                {
                                    this.cb_VirtualChannelFunction.Items.Add(str_LabelText);  // <-- Add an item that does not program a virtual channel at all <--
                                }
                                catch (Exception e)
                                {
                                    throw new Exception("Could not Add Item " + str_LabelText.ToString(), e);
                                }

                                this.cb_VirtualChannelFunction.SelectedItem = str_LabelText;
                                this.cb_VirtualChannelFunction.Text = str_LabelText;  // "Do not program Virtual Channel"
                                this.cb_VirtualChannelFunction.SelectedIndexChanged += comboBox1_SelectedIndexChanged;

                                for (short i = 0; i < str_FileNameList.Length; i++)
                                {
                                    Array.Resize<string>(ref str_FunctionNamesWithoutPrefix, str_FunctionNamesWithoutPrefix.Length + 1);
                                    str_FunctionNamesWithoutPrefix[str_FunctionNamesWithoutPrefix.Length-1] = str_FileNameList[i];

                                    // PrESufFix
                                    string str_FilePreFix = "EB3000VC1_";
                                    if (this.gb_VirtualChannel.Text.Contains("2"))
                                    {
                                        // Virtual Channel 2
                                        str_FilePreFix = "EB3000VC2_";
                                    }

                                    str_FileNameList[i] = str_FilePreFix + str_FileNameList[i];
                                    string str_FileName = "";
                                    // Lists only functions whose .csc file exists. The display
                                    // name comes from the file with the same base name and the
                                    // language-specific extension.
                                    if (File.Exists(str_FilePath + str_FileNameList[i] + ".csc"))
                                    {
                                        EASYBUSFunctions.EB3000_SpecialFunctions.GetFunctionName(str_FilePath + str_FileNameList[i] + EASYBUSFunctions.EB3000_SpecialFunctions.GetVirtualChannelFileExtensionFromLanguageInformation(this.ecs_Language), out str_FileName);
                                        // Functions without a name in this language are left out,
                                        // so the list can be shorter than the file list.
                                        if (str_FileName != null && str_FileName != "")
                                        {
                                            try
                                            {
                                                this.cb_VirtualChannelFunction.Items.Add(str_FileName);
                                            }
                                            catch (Exception exception)
                                            {
                                                throw new Exception("Exception", exception);
                                            }
                                        }
                                    }
                                }
                            }
                            // The count includes the no-function item: three named functions give
                            // 4.
                            return (short)(this.cb_VirtualChannelFunction.Items.Count);
                        }
                        return -627;  // <-- Will be called, when eb3vc wasn't found
                    }
                    return -627;  // <-- Will be called, when the Path (.xml) was invalid <--
                }
            }
            catch (Exception e)
            {
                throw new Exception("Fehler beim Zuweisen", e);
            }
            // Reached only when XML_Path is null.
            return -629;
        }

        /// <summary>
        /// <br>The occuring MouseClick event is used to update the contents of the drop down menu.</br>
        /// <br>Also the actually chosen item gets stored before the list is updated and gets restored afterwards, so no new selection is internally generated.</br> 
        /// </summary>
        private void cb_VirtualChannelFunction_MouseClick(object sender, MouseEventArgs e)
        {
            // The rebuild selects the no-function item with the handler detached. Restoring the
            // old item afterwards, when it is still in the list at another index, raises
            // SelectedIndexChanged and loads that function's file again.
            ComboBox cb = (ComboBox)sender;
            // store the currently selected item
            object myItem = cb.SelectedItem;

            // update the dropdown list
            this.FillComboBoxItems();

            // restore selected item
            cb.SelectedItem = myItem;
        }

        /// <summary>
        /// <br>When a functions fails for some reason, it will raise an error.</br>
        /// <br>In order to pass that through to the actual user, this message gets passed around through the class and finally through the higher instances.</br>  
        /// </summary>
        /// <returns>The Error Message that is currently the actual issue of the class.</returns>
        public string GetLastError()
        {
            // ErrorReport is set through its type name, so these values are shared. They are set
            // on each call so the message uses this control's label path and language.
            EASYBUSFunctions.ErrorReport.XMLPathAndFileName = XML_Path;
            EASYBUSFunctions.ErrorReport.LanguageNameInEnglish = this.ecs_Language.ToString();
            return EASYBUSFunctions.ErrorReport.ErrorMessageBoxMessage;
        }


        #endregion  // <-- Andere Funktionen <--

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gb_VirtualChannel;
        private System.Windows.Forms.ComboBox cb_VirtualChannelFunction;
        private System.Windows.Forms.Button b_Programm;
        private System.Windows.Forms.Label ls_VirtualChannelDescription;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button b_Delete;
        private System.Windows.Forms.Label l_VirtualChannelDescription;

        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.gb_VirtualChannel = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.ls_VirtualChannelDescription = new System.Windows.Forms.Label();
            this.cb_VirtualChannelFunction = new System.Windows.Forms.ComboBox();
            this.l_VirtualChannelDescription = new System.Windows.Forms.Label();
            this.b_Programm = new System.Windows.Forms.Button();
            this.b_Delete = new System.Windows.Forms.Button();
            this.gb_VirtualChannel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_VirtualChannel
            // 
            this.gb_VirtualChannel.Controls.Add(this.tableLayoutPanel1);
            this.gb_VirtualChannel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_VirtualChannel.Location = new System.Drawing.Point(0, 0);
            this.gb_VirtualChannel.Name = "gb_VirtualChannel";
            this.gb_VirtualChannel.Size = new System.Drawing.Size(238, 370);
            this.gb_VirtualChannel.TabIndex = 0;
            this.gb_VirtualChannel.TabStop = false;
            this.gb_VirtualChannel.Text = "%Virtual Channel Number%";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70.11494F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 29.88506F));
            this.tableLayoutPanel1.Controls.Add(this.ls_VirtualChannelDescription, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cb_VirtualChannelFunction, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.l_VirtualChannelDescription, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.b_Programm, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.b_Delete, 1, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 12;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 13.5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(232, 351);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // ls_VirtualChannelDescription
            // 
            this.ls_VirtualChannelDescription.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.ls_VirtualChannelDescription, 2);
            this.ls_VirtualChannelDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_VirtualChannelDescription.Location = new System.Drawing.Point(3, 0);
            this.ls_VirtualChannelDescription.Name = "ls_VirtualChannelDescription";
            this.ls_VirtualChannelDescription.Size = new System.Drawing.Size(226, 24);
            this.ls_VirtualChannelDescription.TabIndex = 3;
            this.ls_VirtualChannelDescription.Text = "%Virtual Channel Function%";
            this.ls_VirtualChannelDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_VirtualChannelFunction
            // 
            this.cb_VirtualChannelFunction.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cb_VirtualChannelFunction.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.tableLayoutPanel1.SetColumnSpan(this.cb_VirtualChannelFunction, 2);
            this.cb_VirtualChannelFunction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_VirtualChannelFunction.FormattingEnabled = true;
            this.cb_VirtualChannelFunction.Location = new System.Drawing.Point(3, 27);
            this.cb_VirtualChannelFunction.Name = "cb_VirtualChannelFunction";
            this.cb_VirtualChannelFunction.Size = new System.Drawing.Size(226, 21);
            this.cb_VirtualChannelFunction.TabIndex = 0;
            this.cb_VirtualChannelFunction.Text = "%Select Virtual Channel Function%";
            this.cb_VirtualChannelFunction.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            this.cb_VirtualChannelFunction.MouseClick += new System.Windows.Forms.MouseEventHandler(this.cb_VirtualChannelFunction_MouseClick);
            // 
            // l_VirtualChannelDescription
            // 
            this.l_VirtualChannelDescription.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.l_VirtualChannelDescription, 2);
            this.l_VirtualChannelDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_VirtualChannelDescription.Location = new System.Drawing.Point(3, 52);
            this.l_VirtualChannelDescription.Name = "l_VirtualChannelDescription";
            this.l_VirtualChannelDescription.Size = new System.Drawing.Size(226, 47);
            this.l_VirtualChannelDescription.TabIndex = 1;
            this.l_VirtualChannelDescription.Text = "%Virtual Channel Function Description%";
            // 
            // b_Programm
            // 
            this.b_Programm.Dock = System.Windows.Forms.DockStyle.Top;
            this.b_Programm.Location = new System.Drawing.Point(3, 102);
            this.b_Programm.Name = "b_Programm";
            this.b_Programm.Size = new System.Drawing.Size(156, 20);
            this.b_Programm.TabIndex = 1;
            this.b_Programm.Text = "%Programm%";
            this.b_Programm.UseVisualStyleBackColor = true;
            this.b_Programm.Click += new System.EventHandler(this.b_Programm_Click);
            // 
            // b_Delete
            // 
            this.b_Delete.Dock = System.Windows.Forms.DockStyle.Top;
            this.b_Delete.Location = new System.Drawing.Point(165, 102);
            this.b_Delete.Name = "b_Delete";
            this.b_Delete.Size = new System.Drawing.Size(64, 20);
            this.b_Delete.TabIndex = 2;
            this.b_Delete.Text = "%Delete%";
            this.b_Delete.UseVisualStyleBackColor = true;
            this.b_Delete.Click += new System.EventHandler(this.b_Delete_Click);
            // 
            // VirtuelleFunktion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gb_VirtualChannel);
            this.Name = "VirtuelleFunktion";
            this.Size = new System.Drawing.Size(238, 370);
            this.gb_VirtualChannel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
