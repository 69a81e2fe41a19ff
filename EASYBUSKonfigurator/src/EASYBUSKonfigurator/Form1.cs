/*
 * Runs the main window of the bus configurator. The constructor finds the XML data folder and
 * registers event logging. It then builds the controls, reads the saved structure and settings
 * from the XML list file and picks a COM port, and it kills the process if that startup fails. The
 * load handler applies the settings to the menus and the language and refreshes the structure tree
 * for the chosen port. Closing saves in the background and then ends the process. XMLPath is
 * shared state that label lookups, error reports and module panels all read, so it must be set
 * before any of them runs.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;

using NeedfulThings;

using EASYBUSCommands;
using EASYBUSModule;
using EASYBusStruktur;
using EasyBusElemente;
using EASYBUSFunctions;
using EASYBUS_XML_Parser;

using EASYBUSKonfiguratorSettings;
using InfoPanel;
using XML_Helper;
using ErrorLogging;


namespace EasybusKonfigurator
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// The delegate for boolean values to invoke
        /// </summary>
        /// <param name="BooleanToInvoke">boolean value to invoke</param>
        /// <param name="MainApplicationForm">main application form instance (for creating data for the invoking process)</param>
        /// <returns>the boolean value passed in</returns>
        public delegate bool BooleanInvoker(bool BooleanToInvoke, Form1 MainApplicationForm);

        #region Invoking of the boolean variables
        /// <summary>
        /// Returns the value it was given. Off the UI thread it first runs itself again on the
        /// form's thread through Invoke, which blocks until that call is done. The result of the
        /// marshalled call is dropped, because it is the same value.
        /// </summary>
        private bool InvokeBoolean(bool BooleanToInvoke, Form1 MainApplicationForm)
        {
            if (MainApplicationForm.InvokeRequired)
            {
                MainApplicationForm.Invoke(
                    new BooleanInvoker(InvokeBoolean),
                    new object[] { BooleanToInvoke, MainApplicationForm });
            }

            return BooleanToInvoke;
        }
        #endregion
        #region Variables
        private bool priv_B_ActivateSysinitProtokoll = false;
        /// <summary>
        /// Set when startup fails and when the form starts closing. Form1_Load checks it and kills
        /// the process instead of setting up the window.
        /// </summary>
        private bool ExitApplication = false;
        private Boolean DigitAnzeigeDebugInformation = false;
        private Boolean LoggingEnabled = false;
        private Byte LoggingMode;

        public DateTime ProgrammWasStartedOn;
        public DateTime ActualTime;

        /// <summary>
        /// Read by the Error setter when it builds an error message, so it should name the failing
        /// function before a negative code is assigned.
        /// </summary>
        private ErrorReport.ProgrammFunctions ErrorInCallingFunction;
        private Int16 _i16_Error = 0;

        /// <summary>
        /// Holds the XML data folder with a trailing backslash, as GetXMLPath returns it, so file
        /// names are appended directly, as in XMLPath + "HauptMenü.XML".
        /// </summary>
        public String XMLPath = "";
        /// <summary>
        /// Unlike XMLPath, this is stored without a trailing backslash, because GetImagePath
        /// returns the folder as it comes.
        /// </summary>
        public String ImagePath = "";

        /// <summary>
        /// Passed by ref to the XML reader in the constructor, so the structure tree can be
        /// replaced there. Load, closing and every module event handler read it afterwards.
        /// </summary>
        cl_EasyBusStruktur EasyBusStruktur;
        uc_EasybusModule vis_EasybusModule;
        uc_vis_EB3000 vis_EB3000;
        uc_vis_EBUW232A vis_EBUW232A;
        uc_vis_EBW vis_EBW;
        uc_vis_EBBOUT vis_EBBOUT;
        Sprache ecs_Language;
        private String[] UnitStrings;
        private String[] MeasurementStrings;

        private vis_Busy BusyInfo = new vis_Busy();

        /// <summary>
        /// Starts as default settings, but the XML read in the constructor overwrites it through
        /// its out parameter.
        /// </summary>
        private EASYBUS_XML_Parser.ProgrammSettings ProgrammInformation = new ProgrammSettings();
        private Int32 priv_i32_ModuleCount = 0;

        private String TextToPrint;
        private StringReader myReader;
        private System.Drawing.Printing.PrintDocument printDoc;
        private EASYBusStruktur.cl_EASYBusStruktur priv_EASYBusStrukturAufbau;
        private String priv_str_DateiNameZumSpeichernDerStruktur;
        private ArrayList priv_TextZumAusdrucken;
        private Boolean priv_b_DruckenAktiviert;
        private Int16 _i16_AktuelleZeile;
        private Int16 _i16_AktuelleSeite;
        private String _str_DruckZeit;
        private Boolean priv_b_EB3000_GefundenUndRepeaterFunktionWiederAktiv;
        #endregion
        #region Controls
        private IContainer components;
        private SplitContainer splitContainer1;
        private ToolStrip toolStrip1;
        private ToolStripButton tbb_SystemInit;
        private ToolStripButton tbb_ModuleSuchen;
        private ToolStripButton tbb_BusDurchsuchen;
        private SplitContainer splitContainer2;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem HM_Einstellungen;
        private ToolStripMenuItem HM_EinstellungenCOMPort;
        private ToolStripComboBox HM_EinstellungenCOMPortSelection;
        private ToolStripMenuItem HM_EinstellungenErweitert;
        private ToolStripMenuItem HM_System;
        private ToolStripMenuItem HM_SystemNeu;
        private ToolStripMenuItem HM_SystemInit;
        private ToolStripMenuItem HM_SystemCheck;
        private ToolStripMenuItem HM_ModuleSuchen;
        private ToolStripMenuItem HM_BusDurchsuchen;
        private ToolStripMenuItem HM_Help;
        private ToolStripMenuItem HM_HelpQuestionMark;
        private ToolStripMenuItem HM_HelpAbout;
        private ToolStripMenuItem HM_HelpShortReference;
        private ToolStripMenuItem HM_HelpSystemInformation;
        private StatusStrip statusStrip1;
        private ToolStripProgressBar pb_ProgressBar;
        private ToolStripStatusLabel stsl_ComPort;
        private ToolStripStatusLabel l_Progress;
        private ToolStripComboBox cb_EinstellungenSprache;
        private ToolStripMenuItem HM_Handling;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem HM_EB3000;
        private ToolStripMenuItem HM_EB3000_KeepDisplayTime;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem HM_EB3000_AllowOverwrite;
        private ToolStripMenuItem HM_EB3000_AskWhenOverwriting;
        private ToolStripMenuItem HM_View;
        private ToolStripMenuItem HM_ViewMinimal;
        private ToolStripMenuItem HM_ViewRecommended;
        private ToolStripMenuItem HM_ViewDetailed;
        private ToolStripMenuItem HM_ViewUltra;
        private ToolStripMenuItem HM_EinstellungenProgrammMode;
        private ToolStripMenuItem HM_EinstellungenProgrammModeNormal;
        private ToolStripMenuItem HM_EinstellungenProgrammModeExpert;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private SplitContainer sc_Statusbar;
        private ToolStripComboBox HM_EinstellungenConverterSelection;
        private ToolStripTextBox HM_EinstellungenAdditionalDelaySelection;
        private Button but_PrintStruktur;
        private ToolStripMenuItem HM_SystemWartung;
        private ToolStripMenuItem HM_SystemSpeichern;
        private ToolStripMenuItem HM_SystemWiederHerstellen;
        private ToolStripLabel toolStripLabel1;
        private ToolStripMenuItem HM_SystemDrucken;
        private ToolStripMenuItem HM_EinstellungenAdditionalDelay;
        private ToolStripTextBox tstbAdditionalDelay;
        #endregion
        #region Error Reporting
        /// <summary>
        /// Status code of the last operation. Zero and positive values are only stored. A negative
        /// value also opens an error dialog.
        /// </summary>
        public Int16 Error
        {
            get { return _i16_Error; }
            // A negative value is turned into an ErrorReport.ProgrammErrors member with the same
            // number and reported against ErrorInCallingFunction. The error texts come from
            // HauptMenü.XML under XMLPath, so XMLPath has to be valid at that point.
            private set
            {
                _i16_Error = value;
                if (value < 0)
                {
                    ErrorReport.XMLPathAndFileName = XMLPath + "HauptMenü.XML";
                    ErrorReport.SetErrorCode(
                        NeedfulThings.Conversions.NumToEnum<ErrorReport.ProgrammErrors>(value),
                        0,
                        ErrorInCallingFunction.ToString());
                    ErrorReport.ShowMessageBox();
                }
            }
        }
        #endregion
        #region XMLPath & ImagePath (fixed by the program but changeable by the user
        /// <summary>
        /// Gets the XML Path from the application settings class. 
        /// </summary>
        /// <returns>XMLFilePath or an empty string</returns>
        private String GetXMLPath()
        {
            // On success the folder is also published to SystemInformation.XML_Path, so the
            // command library reads the same folder as the form.
            String l_XMLPath = DIRECTORYINFOS.GetXMLPath();

            if (Directory.Exists(l_XMLPath))
            {
                EASYBUSCommands.SystemInformation.XML_Path = l_XMLPath + "\\";
                return l_XMLPath + "\\";
            }
            MessageBox.Show("XMLFile with SystemLanguage Information not found!!!" + "\n" +
                            "This is a fatal Error,\tcould not run Application anymore, please reinstall\tthe\tApplication\n" +
                            ""
                            , "Fatal Error, Application will exit!", MessageBoxButtons.OK, MessageBoxIcon.Error);

            // Application.Exit only asks the message loop to end and execution continues here, so
            // callers get an empty string and must cope with it.
            Application.Exit(new CancelEventArgs(false));
            return "";
        }

        /// <summary>
        /// Gets the Image Path from the application settings class. 
        /// </summary>
        /// <returns>ImagePath or an empty string</returns>
        private String GetImagePath()
        {
            // Returns the icon folder with no trailing separator, unlike GetXMLPath. On failure it
            // shows the fatal message, asks the application to exit and returns an empty string.
            String l_ImagePath = DIRECTORYINFOS.GetICONPath();
            if (Directory.Exists(l_ImagePath))
            {

                return l_ImagePath;
            }
            MessageBox.Show("XMLFile with Image-Information not found!!!" + "\n" +
                            "This is a fatal Error,\tcould not run Application anymore, please reinstall\tthe\tApplication\n" +
                            ""
                            , "Fatal Error, Application will exit!", MessageBoxButtons.OK, MessageBoxIcon.Error);

            Application.Exit(new CancelEventArgs(false));
            return "";
        }
        #endregion
        #region Get- und Set- Funktion der SystemSprache
        /// <summary>
        /// Current UI language. Setting it always informs the command library and the error report,
        /// but it reloads strings and labels only when the value actually changes.
        /// </summary>
        public Sprache SystemLanguage
        {
            get { return ecs_Language; }
            set
            {
                // These two assignments happen even when the value is unchanged, so assigning the
                // current language, as the constructor does, resyncs the shared libraries without
                // touching any controls.
                EASYBUSCommands.SystemInformation.SystemLanguage = value;
                ErrorReport.LanguageNameInEnglish = value.ToString();
                // Only a new language reloads the unit strings and renames the labels.
                // NameStaticLabels touches menu items, so a different language must not be set
                // before InitializeComponent has created them.
                if (ecs_Language != value)
                {
                    ecs_Language = value;
                    EASYBUSCommands.SystemInformation.SystemLanguage = value;
                    EASYBUSCommands.SystemInformation.MeasurmentStrings = GetAllUnitStrings();
                    // XMLPath is resolved lazily here in case the language is set before the
                    // constructor has looked it up.
                    if (XMLPath == "")
                    {
                        XMLPath = GetXMLPath();
                    }
                    NameStaticLabels();
                    InitializeToolTips();
                }
            }
        }
        #endregion
        #region Standard FormMemberFunctions
        /// <summary>
        /// The order matters. XMLPath comes first because the error report and the label lookups
        /// depend on it. The controls must exist before labels, images and COM ports are filled in.
        /// The XML list is read last because it selects a COM port in the filled list.
        /// </summary>
        public Form1()
        {
            try
            {
                Boolean b_ExportXML = false;
                Boolean b_StartupSucceeded = false;
                XMLPath = ""; ImagePath = "";
                XMLPath = GetXMLPath();
                // The error report needs its message file before anything can raise an error code.
                ErrorReport.XMLPathAndFileName = XMLPath + "HauptMenü.XML";
                EventLogging.RegisterApplication();
                EventLogging.WriteEventLog("Application: " + this.ProductName + " Version: " + this.ProductVersion + " started", EventLogEntryType.SuccessAudit);
                // ecs_Language still holds its field default here, so errors raised this early use
                // that language.
                ErrorReport.LanguageNameInEnglish = ecs_Language.ToString();
                // Only when GetDLLInfo returns 0 does startup go on. Any other result leaves
                // b_StartupSucceeded false, and the process is then killed below.
                if (ErrorReport.GetDLLInfo() == 0)
                {
                    if (b_ExportXML)
                    {
                        ProgrammWasStartedOn = DateTime.Now;
                        MessageBox.Show("PreRelease!\n" + this.ProductName + " " + this.ProductVersion.ToString() + "\r\n" +
                                        "!Beta-Stadium!\n\n" +
                                        "Installation getestet, siehe: \n" +
                                        " L:\\Projekte\\G35_0_XX__EASYBUS-Konfigurator\\Neuer EASYBUS Konfigurator\\Vermessungen, Protokolle, Indexlisten\\Vorab Installationstest 2008-07-07.doc\n" +
                                        "Bekannte Fehler siehe:\nL:\\Projekte\\G35_0_XX__EASYBUS-Konfigurator\\Neuer EASYBUS Konfigurator\\Vermessungen, Protokolle, Indexlisten\\Vorabtest 2008-07-08.doc", "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    // Assigning the current value runs only the unconditional part of the setter,
                    // so no control is touched before InitializeComponent.
                    SystemLanguage = ecs_Language;
                    ErrorReport.LanguageNameInEnglish = ecs_Language.ToString();
                    ImagePath = GetImagePath();
                    EASYBUSCommands.SystemInformation.MeasurmentStrings = GetAllUnitStrings();
                    // The designer-generated InitializeComponent builds the menus and strips. The
                    // plural InitializeComponents, which comes after it, sets up the bus structure
                    // view.
                    InitializeComponent();
                    InitializeComponents();
                    NameStaticLabels();
                    InitializeToolTips();
                    InitializeImages();
                    // A first COM port list is only filled when the designer left the list empty.
                    // With no ports found nothing is selected; the list is filled again on drop-down.
                    if (HM_EinstellungenCOMPortSelection.SelectedIndex < 0 &&
                        HM_EinstellungenCOMPortSelection.Items.Count == 0)
                    {
                        FillComPortComboBox();
                        if (HM_EinstellungenCOMPortSelection.Items.Count > 0)
                        {
                            HM_EinstellungenCOMPortSelection.SelectedIndex = 0;
                        }
                    }

                    // The window title without spaces is handed to the XML reader by ref, next to
                    // the list file path.
                    String s_TempString = this.Text.Replace(" ", "");
                    String s_FileWithPath = DIRECTORYINFOS.GetXMLListPathAndName();
                    // Starts as "file not found", so an exception thrown inside the read still
                    // counts as a failed startup.
                    Programmfehler ec_Error = Programmfehler.IO_DateiNichtGefunden;

                    try
                    {
                        EventLogging.WriteEventLog("Starting to read in XML File", EventLogEntryType.Information);
                        ec_Error = EASYBUS_XML_Writer.GetInformationFromXMLFile(ref EasyBusStruktur, ref s_FileWithPath, ref s_TempString, out ProgrammInformation);
                        EventLogging.WriteEventLog("XML File correctly read in", EventLogEntryType.Information);
                    }
                    catch (Exception ex)
                    {
                        StackTrace trace = new StackTrace(true);
                        EventLogging.WriteEventLog("Function: " + trace.GetFrame(0).GetMethod().ToString() + "in File: " + trace.GetFrame(0).GetFileName() + " in Line: " + trace.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n",
                                                    Assembly.GetExecutingAssembly(),
                                                    ex,
                                                    EventLogEntryType.Error);
                    }
                    // A missing converter still counts as a successful start, but the settings
                    // read from the file are replaced with defaults.
                    if (ec_Error == Programmfehler.OK || ec_Error == Programmfehler.ConverterFehlt)
                    {
                        FillComPortComboBox();
                        if (ec_Error == Programmfehler.ConverterFehlt)
                        {
                            ProgrammInformation = new EASYBUS_XML_Parser.ProgrammSettings();
                        }
                        // Builds the port name from the stored number: ComPortNumber 3 looks up
                        // "COM3". IndexOf gives -1 when that port is not in the list, and the
                        // earlier selection is then kept.
                        Int16 i16_ComPortIndex = (Int16)HM_EinstellungenCOMPortSelection.Items.IndexOf("COM" + ProgrammInformation.ComPortNumber.ToString());
                        if (i16_ComPortIndex >= 0)
                        {
                            HM_EinstellungenCOMPortSelection.SelectedIndex = i16_ComPortIndex;
                        }
                        b_StartupSucceeded = true;
                    }
                }
                // Without a successful startup the process is terminated before the window is
                // shown.
                if (!b_StartupSucceeded)
                {
                    do
                    {
                        Application.DoEvents();
                        ExitApplication = true;
                        Process ThisProcess = Process.GetCurrentProcess();
                        ThisProcess.Kill();
                        foreach (ProcessThread p in ThisProcess.Threads)
                        {
                            Application.DoEvents();
                        }
                        Application.DoEvents();
                    }
                    while (true);
                }
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                StackTrace trace = new StackTrace(true);
                EventLogging.WriteEventLog("Function: " + trace.GetFrame(0).GetMethod().ToString() + "in File: " + trace.GetFrame(0).GetFileName() + " in Line: " + trace.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n",
                                            Assembly.GetExecutingAssembly(),
                                            ex,
                                            EventLogEntryType.Error);
                // Any exception during construction is logged, and then the process is killed.
                ExitApplication = true;
                Process.GetCurrentProcess().Kill();
            }

        }

        /// <summary>
        /// Last things to prepare before Application is visible for the user
        /// </summary>
        private void Form1_Load(Object sender, System.EventArgs e)
        {
            try
            {
                // Scanning stays disabled unless a known COM port is found below.
                DisableScanningFunctions();
                // A failed startup or a started close ends the process here, before any settings
                // are applied.
                if (ExitApplication)
                {
                    Process ThisProcess = Process.GetCurrentProcess();
                    foreach (ProcessThread p in ThisProcess.Threads)
                    {
                    }
                    ThisProcess.Kill();
                }
                else if (ProgrammInformation != null)
                {
                    // The program always starts in normal mode, whatever the settings file holds.
                    ProgrammInformation.ExtendedProgrammMode = false;
                    UpdateProgrammSettings(ProgrammInformation);
                    // With no port selected, the list is refilled and its first entry chosen. An
                    // empty list throws here, and the catch below logs it.
                    if (HM_EinstellungenCOMPortSelection.SelectedItem == null)
                    {
                        FillComPortComboBox();
                        HM_EinstellungenCOMPortSelection.SelectedIndex = 0;
                    }
                    stsl_ComPort.Text = HM_EinstellungenCOMPortSelection.SelectedItem.ToString();
                    // Only names longer than the three letters "COM" are looked up, so "COM1"
                    // passes while an empty or bare prefix is skipped.
                    if (stsl_ComPort.Text.Length > 3)
                    {
                        Int16 i16_Index = EasyBusStruktur.GetComPortIndex(stsl_ComPort.Text);
                        if (i16_Index >= 0)
                        {
                            // A port in the structure with no modules loses its converter entry
                            // before the tree is rebuilt for that port.
                            if (EasyBusStruktur.ComPorts[i16_Index].ModuleCount <= 0)
                            {
                                EasyBusStruktur.ComPorts[i16_Index].DeleteConverter();
                            }
                            EnableScanningFunctions();
                            EasyBusStruktur.UpdateStruktur(stsl_ComPort.Text);
                            EasyBusStruktur.ExpandAll();
                        }
                    }
                }
                else
                {
                    // This fallback is used when no settings object exists: German language and
                    // the first listed port. The number 1 is only provisional and is replaced by
                    // the number parsed from the selected item, so "COM4" gives 4.
                    ProgrammInformation = new ProgrammSettings();
                    ProgrammInformation.ComPortNumber = 1;
                    ProgrammInformation.Language = Sprache.Deutsch;
                    FillComPortComboBox();
                    HM_EinstellungenCOMPortSelection.SelectedIndex = 0;
                    ProgrammInformation.ComPortNumber = Convert.ToInt16(HM_EinstellungenCOMPortSelection.SelectedItem.ToString().Replace("COM", ""));
                    cb_EinstellungenSprache.SelectedItem = Sprache.Deutsch;
                }
            }
            catch (Exception ex)
            {
                StackTrace trace = new StackTrace(true);
                EventLogging.WriteEventLog("Function: " + trace.GetFrame(0).GetMethod().ToString() + "in File: " + trace.GetFrame(0).GetFileName() + " in Line: " + trace.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n",
                                            Assembly.GetExecutingAssembly(),
                                            ex,
                                            EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// closed Application. saved the program settings 
        /// and save the COmPorts and Modules as XML
        /// </summary>
        private void Form1_FormClosing(Object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // The flag and the disabled form stop further user input and make any later Load path
            // quit at once.
            ExitApplication = true;
            ControlBox = false;
            this.Enabled = false;

            String s_Waiting;
            // The "program is closing" text is looked up in the current language from the main
            // menu XML file.
            XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "ProgrammWirdBeendet", ecs_Language.ToString(), out s_Waiting);
            toolStripStatusLabel1.Text = s_Waiting;
            toolStripStatusLabel1.Enabled = true;
            toolStripStatusLabel1.Visible = true;

            pb_ProgressBar.Style = ProgressBarStyle.Marquee;
            pb_ProgressBar.Visible = true;
            pb_ProgressBar.Enabled = true;

            cl_ProgrammCloseAndSave l_Programmbeender = new cl_ProgrammCloseAndSave();

            // Settings and structure are saved on a background worker. The loop below pumps
            // Windows messages, so the marquee bar keeps moving until ProcessFinished turns true.
            l_Programmbeender.StartProcessInBackground(ProgrammInformation, EasyBusStruktur, this.ProductVersion, this.ProductName, this.Text.Replace(" ", ""));
            while (!l_Programmbeender.ProcessFinished)
            {
                Application.DoEvents();
            }
            try
            {
                // After saving, the thread objects are disposed and the process is killed, so the
                // handler never returns to the normal close sequence.
                Process ThisProcess = Process.GetCurrentProcess();
                foreach (ProcessThread p in ThisProcess.Threads)
                {
                    p.Dispose();
                }
                ThisProcess.Kill();
            }
            catch (Exception ex)
            {
                StackTrace trace = new StackTrace(true);
                EventLogging.WriteEventLog("Function: " + trace.GetFrame(0).GetMethod().ToString() + "in File: " + trace.GetFrame(0).GetFileName() + " in Line: " + trace.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n",
                                            Assembly.GetExecutingAssembly(),
                                            ex,
                                            EventLogEntryType.Error);
            }
        }
        #endregion

        #region Other Member Functions
        /// <summary>
        /// Pushes a loaded settings object into the language, the delay boxes, the converter
        /// selection and the EB3000 and view menus. Click handlers are called with null sender and
        /// null arguments to replay the effect of each option.
        /// </summary>
        private void UpdateProgrammSettings(ProgrammSettings param_ProgrammSettings)
        {
            // The language combo box is selected by the enum's name, while SystemLanguage takes
            // the enum value itself.
            cb_EinstellungenSprache.SelectedItem = param_ProgrammSettings.Language.ToString();
            SystemLanguage = param_ProgrammSettings.Language;
            SetLanguage(SystemLanguage);

            HM_EinstellungenAdditionalDelaySelection.Text = param_ProgrammSettings.EnhancedAdditionalDelay.ToString();
            tstbAdditionalDelay.Text = param_ProgrammSettings.EnhancedAdditionalDelay.ToString();
            // If the stored converter name is not in the list, setting SelectedItem has no effect
            // in WinForms, and the previous selection stays.
            HM_EinstellungenConverterSelection.SelectedItem = param_ProgrammSettings.EnhancedConverterName;
            HM_EB3000_AllowOverwrite.Checked = param_ProgrammSettings.EB3000_AllowOverwritingChannel;
            HM_EB3000_AskWhenOverwriting.Checked = param_ProgrammSettings.EB3000_AskWhenOverwritingChannel;
            HM_EB3000_KeepDisplayTime.Checked = param_ProgrammSettings.EB3000_KeepDisplayTime;

            // Exactly one view item gets the "CheckedItem" image from the structure's image list,
            // and the other three are cleared.
            switch (param_ProgrammSettings.ViewSettings)
            {
                case ViewSettings.Minimal:
                    {
                        tsmi_AnsichtMinimal_Click(null, null);
                        HM_ViewMinimal.Image = EasyBusStruktur.StrukturImageList.Images[EasyBusStruktur.StrukturImageList.Images.IndexOfKey("CheckedItem")];
                        HM_ViewDetailed.Image = null;
                        HM_ViewRecommended.Image = null;
                        HM_ViewUltra.Image = null;
                        break;
                    }
                case ViewSettings.Detailed:
                    {
                        tsmi_AnsichtDetails_Click(null, null);
                        HM_ViewMinimal.Image = null;
                        HM_ViewDetailed.Image = EasyBusStruktur.StrukturImageList.Images[EasyBusStruktur.StrukturImageList.Images.IndexOfKey("CheckedItem")];
                        HM_ViewRecommended.Image = null;
                        HM_ViewUltra.Image = null;
                        break;
                    }
                case ViewSettings.UserDefined:
                    {
                        tsmi_AnsichtUltra_Click(null, null);
                        HM_ViewMinimal.Image = null;
                        HM_ViewDetailed.Image = null;
                        HM_ViewRecommended.Image = null;
                        HM_ViewUltra.Image = EasyBusStruktur.StrukturImageList.Images[EasyBusStruktur.StrukturImageList.Images.IndexOfKey("CheckedItem")];
                        break;
                    }
                // Any other view value runs the normal-mode handler and marks the recommended
                // item.
                default:
                    {
                        tsmi_Mode_NormalMode_Click(null, null);
                        HM_ViewMinimal.Image = null;
                        HM_ViewDetailed.Image = null;
                        HM_ViewRecommended.Image = EasyBusStruktur.StrukturImageList.Images[EasyBusStruktur.StrukturImageList.Images.IndexOfKey("CheckedItem")];
                        HM_ViewUltra.Image = null;
                        break;
                    }
            }
            // Only options stored as true replay their click handlers. Unchecked options are left
            // to the state the menus already have.
            if (HM_EB3000_AllowOverwrite.Checked)
            {
                tsmi_EB3000_Channel_AllowOverwrite_Click(null, null);
            }
            if (HM_EB3000_AskWhenOverwriting.Checked)
            {
                tsmi_EB3000_Channel_AskWhenOverwriting_Click(null, null);
            }
            if (HM_EB3000_KeepDisplayTime.Checked)
            {
                tsmi_EB3000_Channel_KeepDisplayTime_Click(null, null);
            }
            // Program mode follows the menu's check state rather than the settings object.
            if (HM_EinstellungenProgrammModeNormal.Checked)
            {
                tsmi_Mode_NormalMode_Click(null, null);
            }
            else
            {
                tsmi_Mode_ExpertMode_Click(null, null);
            }
        }

        /// <summary>
        /// Renames the help menu items from HauptMenü.XML in the current language. It does nothing
        /// when XMLPath is null or does not exist, so it can run before the path is known.
        /// </summary>
        private void NameStaticLabels()
        {
            if( XMLPath!=null && Directory.Exists ( XMLPath ) ) {
                String s_Text = "";
                String s_Language = ecs_Language.ToString();

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "Help", s_Language, out s_Text);
                HM_Help.Text = s_Text;
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "About", s_Language, out s_Text);
                HM_HelpAbout.Text = s_Text;
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "ShortReference", s_Language, out s_Text);
                HM_HelpShortReference.Text = s_Text;
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "SystemInformation", s_Language, out s_Text);
                HM_HelpSystemInformation.Text = s_Text;
                // When a port is selected, the status bar shows its name.
                if (HM_EinstellungenCOMPortSelection.SelectedIndex >= 0)
                {
                    s_Text = HM_EinstellungenCOMPortSelection.SelectedItem.ToString();
                }
                stsl_ComPort.Text = s_Text;
            }
        }
        #endregion

        #region Initializing Images, ToolTips and EASYBusStruktur
        private void InitializeToolTips()
        {
        }
        /// <summary>
        /// The icon folder is derived from the XML folder by replacing "XML_DATA" with "ICONS".
        /// Both help items get the same Info.png. A missing file is logged instead of being thrown.
        /// </summary>
        private void InitializeImages()
        {
            if (Directory.Exists(XMLPath))
            {
                try
                {
                    String temppath = XMLPath.Replace("XML_DATA", "ICONS");
                    HM_HelpSystemInformation.Image = Image.FromFile(temppath + "\\Info.png", true);
                    HM_HelpShortReference.Image = Image.FromFile(temppath + "\\Info.png", true);
                }
                catch (Exception ex)
                {
                    StackTrace trace = new StackTrace(true);
                    EventLogging.WriteEventLog("Function: " + trace.GetFrame(0).GetMethod().ToString() + "in File: " + trace.GetFrame(0).GetFileName() + " in Line: " + trace.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n",
                                                Assembly.GetExecutingAssembly(),
                                                ex,
                                                EventLogEntryType.Error);
                }
            }
        }
        #endregion

        #region InitializingEasyBusComponents
        /// <summary>
        /// Turns all module panels that exist, plus the structure tree, the menu and the toolbar,
        /// on or off together. Panels that are null are skipped, but EasyBusStruktur must already
        /// exist.
        /// </summary>
        public void UserControls(Boolean Enable)
        {
            if (vis_EasybusModule != null)
            {
                vis_EasybusModule.Enabled = Enable;
            }
            if (vis_EB3000 != null)
            {
                vis_EB3000.Enabled = Enable;
            }
            if (vis_EBUW232A != null)
            {
                vis_EBUW232A.Enabled = Enable;
            }
            if (vis_EBW != null)
            {
                vis_EBW.Enabled = Enable;
            }
            EasyBusStruktur.Enabled = Enable;
            menuStrip1.Enabled = Enable;
            toolStrip1.Enabled = Enable;
        }
        /// <summary>
        /// Disposes each module panel and sets its field to null, so that only one panel lives in
        /// the right split panel at a time.
        /// </summary>
        private void DestroyAllVisibleEASYBusComponents()
        {
            if (vis_EBW != null)
            {
                vis_EBW.Dispose();
                vis_EBW = null;
            }
            if (vis_EBUW232A != null)
            {
                // Handlers are detached before Dispose, so the panels no longer call back into the
                // form. A fresh delegate removes the old one because delegates compare equal by
                // target and method.
                vis_EBUW232A.ev_ItemDropped -= new System.EventHandler(this.vis_EBUW232A_ev_ItemDropped);
                vis_EBUW232A.Dispose();
                vis_EBUW232A = null;
            }
            if (vis_EB3000 != null)
            {
                vis_EB3000.evh_ModuleNameChanged -= new System.EventHandler(this.ModuleNameChanged);
                vis_EB3000.Dispose();
                vis_EB3000 = null;
            }
            if (vis_EasybusModule != null)
            {
                vis_EasybusModule.evh_ModuleNameChanged -= new System.EventHandler(this.ModuleNameChanged);
                // These are events of the form that the module panel subscribed to. Removing them
                // stops the form from notifying a disposed panel.
                FilledMeasuringKind -= new System.EventHandler(this.vis_EasybusModule._on_UpdateMeasuringKind);
                FilledMeasuringUnits -= new System.EventHandler(this.vis_EasybusModule._on_UpdateMeasuringUnit);
                vis_EasybusModule.Dispose();
                vis_EasybusModule = null;
            }
            if (vis_EBBOUT != null)
            {
                vis_EBBOUT.evh_ModuleNameChanged -= new System.EventHandler(this.ModuleNameChanged);
                vis_EBBOUT.Dispose();
                vis_EBBOUT = null;
            }
            if (vis_GIA20EB != null)
            {
                vis_GIA20EB.Dispose();
                vis_GIA20EB = null;
            }

        }

        /// <summary>
        /// The sender is an object array of address and clear flag, and the casts unbox exactly
        /// Int32 and Boolean. The port is taken from the menu selection and must be known to the
        /// structure, since a -1 index would fail.
        /// </summary>
        private void vis_EasybusModule_evh_DeletedDataSets(object sender, EventArgs e)
        {
            Object[] MyInformation = (Object[])sender;
            Int32 i32_Address = (Int32)MyInformation[0];
            Boolean b_Clear = (Boolean)MyInformation[1];
            Int16 i16_Index = EasyBusStruktur.GetComPortIndex(HM_EinstellungenCOMPortSelection.SelectedItem.ToString());
            Boolean b_SaveChannels = EasyBusStruktur.ComPorts[i16_Index].IsInUse;

            EasyBusStruktur.ComPorts[i16_Index].DeletedDataSets(i32_Address);
        }

        /// <summary>
        /// Uses the same object array layout as the deleted-data-sets event. It passes the module
        /// address and the new flag to the selected COM port in the structure.
        /// </summary>
        private void vis_EasybusModule_evh_DoNotInterruptActiveLoggerFlagChanged(object sender, EventArgs e)
        {
            Object[] MyInformation = (Object[])sender;
            Int32 i32_Address = (Int32)MyInformation[0];
            Boolean b_DoNotInterrupt = (Boolean)MyInformation[1];
            Int16 i16_Index = EasyBusStruktur.GetComPortIndex(HM_EinstellungenCOMPortSelection.SelectedItem.ToString());
            EasyBusStruktur.ComPorts[i16_Index].SetDoNotInterruptActiveLoggerFlag(i32_Address, b_DoNotInterrupt);
        }

        /// <summary>
        /// Picks a new tree icon for a module after its display unit changed. Convert is used
        /// instead of a cast, so any numeric boxed type is accepted. The port is taken from the
        /// status bar text.
        /// </summary>
        private void __evh_ModuleDisplayMeasuringUnitChanged(Object sender, EventArgs e)
        {
            Object[] MyInformation = (Object[])sender;
            Int32 i32_Address = Convert.ToInt32(MyInformation[0]);
            Int16 i16_UnitCode = Convert.ToInt16(MyInformation[1]);
            // A port or module missing from the structure leaves the icon unchanged.
            Int16 i16_Index = EasyBusStruktur.IsComPortAttached(stsl_ComPort.Text);
            if (i16_Index >= 0)
            {
                Int16 i16_ModulIndex = EasyBusStruktur.ComPorts[i16_Index].IsModuleAttached(i32_Address);
                if (i16_ModulIndex >= 0)
                {
                    // The lookup falls back in order: the measuring kind, then the unit code, then
                    // the module ID number. "?" from one step means no match and triggers the next
                    // step.
                    String s_IconName = EASYBUSFunctions.Conversions.GetImageKeyFromMeasuringKind(EasyBusStruktur.ComPorts[i16_Index].Modules[i16_ModulIndex].Measurement.Value);
                    if (s_IconName == "?") s_IconName = EASYBUSFunctions.Conversions.GetImageKeyFromUnitCode(i16_UnitCode);

                    // This last fallback assumes that the module entry is a cl_SubModule.
                    if (s_IconName == "?") s_IconName = EASYBUSFunctions.Conversions.GetImageKeyFromIDNumber(((cl_SubModule)EasyBusStruktur.ComPorts[i16_Index].Modules[i16_ModulIndex]).ID_Number);

                    // ChangeIcon receives the port index and the bus address, not the module
                    // index.
                    EasyBusStruktur.ChangeIcon(i16_Index, i32_Address, s_IconName);
                }
            }
        }
        /// <summary>
        /// Called by the constructor after InitializeComponent, so the designer controls exist when
        /// the structure view is built.
        /// </summary>
        private void InitializeComponents()
        {
            InitializeComponentEASYBusStruktur();
        }

        /// <summary>
        /// Replaces any panel already shown with a new generic module panel. It configures the
        /// panel, adds it to the right split panel and wires its events to the form's handlers.
        /// </summary>
        private void InitializeComponentEASYBusModule()
        {
            // Clearing the old panels first keeps a single panel, with a single set of
            // subscriptions, in Panel2.
            DestroyAllVisibleEASYBusComponents();
            vis_EasybusModule = new uc_EasybusModule(XMLPath);
            vis_EasybusModule._b_DoNotInterruptActiveLogger = false;
            vis_EasybusModule.DecimalPointPosition = 0;
            // The panel starts with no decimal places and a comma separator.
            vis_EasybusModule.DecimalPointSeperator = ",";
            vis_EasybusModule.Location = new System.Drawing.Point(0, 0);
            vis_EasybusModule.Name = "vis_EasybusModule";
            vis_EasybusModule.TabIndex = 13;
            vis_EasybusModule.XML_Path = XMLPath;
            vis_EasybusModule.SystemLanguage = ecs_Language;
            // The panel is added to the form before it is subscribed to the form's measuring-kind
            // and measuring-unit events, so it is in place before those events reach it.
            splitContainer2.Panel2.Controls.Add(vis_EasybusModule);
            // The form raises these events when it has filled in measuring kinds and units, and
            // the panel refreshes its lists from them.
            FilledMeasuringKind += new System.EventHandler(this.vis_EasybusModule._on_UpdateMeasuringKind);
            FilledMeasuringUnits += new System.EventHandler(this.vis_EasybusModule._on_UpdateMeasuringUnit);
            vis_EasybusModule.evh_Finished += new System.EventHandler(this.Finished);
            vis_EasybusModule.evh_ModuleNameChanged += new System.EventHandler(this.ModuleNameChanged);
            vis_EasybusModule.ev_ModuleAddressChanged += new System.EventHandler(this.__evh_AddressChanged);
            vis_EasybusModule.evh_ModuleDisplayMeasuringUnitChanged +=new EventHandler(__evh_ModuleDisplayMeasuringUnitChanged);
            vis_EasybusModule.evh_DoNotInterruptActiveLoggerFlagChanged += new EventHandler(vis_EasybusModule_evh_DoNotInterruptActiveLoggerFlagChanged);
            vis_EasybusModule.evh_DeletedDataSets += new EventHandler(vis_EasybusModule_evh_DeletedDataSets);
        }
        #endregion
    }
}
