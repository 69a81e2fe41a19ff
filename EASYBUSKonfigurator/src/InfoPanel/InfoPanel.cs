/*
 * The dialog keeps the logging choice in static fields, so each new instance starts from the last
 * values chosen. The constructor restores those values into the controls and fills the version box
 * from Form1.ComputerSytem.GetSystemFileInformation. If that call fails, the box shows the
 * exception message and the error is logged. The checkbox and number field write straight back
 * into the static fields, while the ActivateLogging and LoggingMode properties let the caller
 * preset or read them. SetLanguage labels the controls from HauptMenü.XML, ImagePath loads the
 * icon, and the debug button only raises its event.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EASYBUSCommands;
using ErrorLogging;
using XML_Helper;

namespace InfoPanel
{
    /// <summary>
    /// System information dialog (Help, System information): the version lines of the program, its
    /// libraries and the bus driver, the logging settings of the system initialisation, which the
    /// main form reads back after the dialog is closed, and a switch for the display debug
    /// information.
    /// </summary>
    public class InfoPanel : Form
    {
        #region Variables
        /// <summary>
        /// The logging settings outlive the dialog, so reopening it shows the current choice.
        /// </summary>
        private static bool priv_b_ActivateLogging = false;
        /// <summary>
        /// Range 0 to 255, because the number field's Maximum is Byte.MaxValue and its default
        /// Minimum is 0.
        /// </summary>
        private static byte priv_by_LoggingMode = 0;
        private String str_ImagePath = "";

        private PictureBox pb_Info;
        private TextBox tb_Versionen;
        private CheckBox cb_ActivateLogging;
        private Label l_LoggingMode;
        private NumericUpDown nud_LoggingMode;
        private Button but_DebugInformation;
        private Button but_OK;
        #endregion

        #region Events
        /// <summary>
        /// Raised by the debug button; the main form toggles the debug display of the module panel.
        /// </summary>
        public event EventHandler __evh_DisplayDebugInformation;
        #endregion

        #region Properties
        public bool ActivateLogging
        {
            get { return priv_b_ActivateLogging; }
            // Setting Checked raises CheckedChanged when the value differs, and that handler
            // stores the same value again.
            set { priv_b_ActivateLogging = value; cb_ActivateLogging.Checked = value; }
        }

        public byte LoggingMode
        {
            get { return priv_by_LoggingMode; }
            // Setting Value raises ValueChanged when it differs, and that handler writes the same
            // byte back.
            set { priv_by_LoggingMode = value; nud_LoggingMode.Value = value; }
        }

        /// <summary>
        /// Folder of the icons; the dialog shows Info.png from it.
        /// </summary>
        public String ImagePath
        {
            get { return str_ImagePath; }
            set
            {
                str_ImagePath = value;
                // A missing or unreadable Info.png only logs a warning and leaves the picture
                // empty; the path is stored either way. Loading from the read bytes also leaves
                // the file unlocked.
                try
                {
                    // read through File, so that the '\' of the path also works under Mono
                    pb_Info.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(str_ImagePath + "\\Info.png")));
                }
                catch (Exception ex)
                {
                    EventLogging.WriteEventLog("InfoPanel: Info.png not loaded", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Warning);
                }
            }
        }
        #endregion

        #region Constructor
        public InfoPanel()
        {
            InitializeComponent();
            // Restores the values from the static fields; the change handlers that fire here only
            // write the same values back.
            cb_ActivateLogging.Checked = priv_b_ActivateLogging;
            nud_LoggingMode.Value = priv_by_LoggingMode;
            try
            {
                // The version lines are requested for the main program's assembly name, not for
                // this library's.
                tb_Versionen.Text = String.Concat(EasybusKonfigurator.Form1.ComputerSytem.GetSystemFileInformation(typeof(EasybusKonfigurator.Form1).Assembly.GetName().Name));
            }
            catch (Exception ex)
            {
                // On failure the box shows the exception text in place of the version lines.
                tb_Versionen.Text = ex.Message;
                EventLogging.WriteEventLog("InfoPanel: version information not read", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }
        #endregion

        #region Member Functions
        /// <summary>
        /// Names the dialog and its controls from HauptMenü.XML in the given language.
        /// </summary>
        public void SetLanguage(Sprache param_Language)
        {
            // XML_Path is used as a prefix with no separator added, so it must already end with
            // one.
            String s_File = EASYBUSCommands.SystemInformation.XML_Path + "HauptMenü.XML";
            String s_Language = param_Language.ToString();
            String s_Text;

            XML_Helper_Functions.GetLabelFromXMLFile(s_File, "SystemInformation", s_Language, out s_Text);
            Text = s_Text;
            XML_Helper_Functions.GetLabelFromXMLFile(s_File, "ActivateLogging", s_Language, out s_Text);
            cb_ActivateLogging.Text = s_Text;
            XML_Helper_Functions.GetLabelFromXMLFile(s_File, "LoggingMode", s_Language, out s_Text);
            l_LoggingMode.Text = s_Text;
            XML_Helper_Functions.GetLabelFromXMLFile(s_File, "DebugInformation", s_Language, out s_Text);
            but_DebugInformation.Text = s_Text;
        }

        private void cb_ActivateLogging_CheckedChanged(object sender, EventArgs e)
        {
            // Stored immediately, not on OK, so closing the dialog any other way keeps the change
            // as well.
            priv_b_ActivateLogging = cb_ActivateLogging.Checked;
        }

        private void nud_LoggingMode_ValueChanged(object sender, EventArgs e)
        {
            // The cast cannot overflow, because the field only allows whole numbers from 0 to
            // Byte.MaxValue.
            priv_by_LoggingMode = (byte)nud_LoggingMode.Value;
        }

        private void but_DebugInformation_Click(object sender, EventArgs e)
        {
            // Only raises the event; the dialog stays open and the subscriber does the actual
            // work.
            NeedfulThings.Functions.RaiseEvent(__evh_DisplayDebugInformation);
        }
        #endregion

        #region Designer
        /// <summary>
        /// but_OK has DialogResult.OK and is the AcceptButton, so Enter or a click on it closes the
        /// dialog when it is shown with ShowDialog.
        /// </summary>
        private void InitializeComponent()
        {
            pb_Info = new PictureBox();
            tb_Versionen = new TextBox();
            cb_ActivateLogging = new CheckBox();
            l_LoggingMode = new Label();
            nud_LoggingMode = new NumericUpDown();
            but_DebugInformation = new Button();
            but_OK = new Button();
            SuspendLayout();

            pb_Info.Location = new Point(12, 12);
            pb_Info.Size = new Size(32, 32);
            pb_Info.SizeMode = PictureBoxSizeMode.StretchImage;

            tb_Versionen.Location = new Point(56, 12);
            tb_Versionen.Size = new Size(400, 150);
            tb_Versionen.Multiline = true;
            tb_Versionen.ReadOnly = true;
            tb_Versionen.ScrollBars = ScrollBars.Vertical;
            tb_Versionen.TabStop = false;
            tb_Versionen.Name = "tb_Versionen";

            cb_ActivateLogging.Location = new Point(56, 172);
            cb_ActivateLogging.AutoSize = true;
            cb_ActivateLogging.Name = "cb_ActivateLogging";
            cb_ActivateLogging.CheckedChanged += new EventHandler(cb_ActivateLogging_CheckedChanged);

            l_LoggingMode.Location = new Point(56, 204);
            l_LoggingMode.Size = new Size(140, 20);

            nud_LoggingMode.Location = new Point(200, 202);
            nud_LoggingMode.Size = new Size(56, 20);
            nud_LoggingMode.Maximum = Byte.MaxValue;
            nud_LoggingMode.Name = "nud_LoggingMode";
            nud_LoggingMode.ValueChanged += new EventHandler(nud_LoggingMode_ValueChanged);

            but_DebugInformation.Location = new Point(56, 236);
            but_DebugInformation.Size = new Size(200, 24);
            but_DebugInformation.Name = "but_DebugInformation";
            but_DebugInformation.Click += new EventHandler(but_DebugInformation_Click);

            but_OK.Location = new Point(381, 236);
            but_OK.Size = new Size(75, 24);
            but_OK.Text = "OK";
            but_OK.DialogResult = DialogResult.OK;

            AcceptButton = but_OK;
            ClientSize = new Size(468, 272);
            Controls.AddRange(new Control[] { pb_Info, tb_Versionen, cb_ActivateLogging, l_LoggingMode, nud_LoggingMode, but_DebugInformation, but_OK });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "InfoPanel";
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
        #endregion
    }
}
