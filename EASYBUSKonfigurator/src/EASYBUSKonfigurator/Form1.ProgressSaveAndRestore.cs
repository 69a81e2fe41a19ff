/*
 * Event handlers on the main form that report progress of background bus jobs, save the structure
 * read from the selected COM port to an .XEC file, restore or compare against such a file, print
 * the device tree, and dump system folders and environment variables. Saving builds an expected
 * cl_EASYBusStruktur, starts DatenImHintergrundEinlesen with the form disabled, and relies on
 * _DatenImHintergrundEinlesen_evh_ProcessFinished to write the file. The two share
 * priv_str_DateiNameZumSpeichernDerStruktur and priv_b_DruckenAktiviert. Printing shares
 * TextToPrint and myReader between button1_Click and printDoc_PrintPage, so the reader must be
 * created before Print() is called.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using System.Diagnostics;

using EASYBusStruktur;
using EasyBusElemente;
using EASYBUSModule;
using EASYBUSFunctions; using Functions = EASYBUSFunctions.Functions;
using EASYBUSCommands;

using DragAndDropHelper;
using NeedfulThings;
namespace EasybusKonfigurator
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// The sender must be a cl_StatusReport; any other type throws on the cast. User controls
        /// stay locked while reports arrive. The label is rebuilt only when ProgressText is
        /// non-empty, so a report with empty text leaves the previous label unchanged.
        /// </summary>
        private void ProgressUpdate(Object sender, EventArgs e)
        {
            UserControls(false);
            BackGroundProcesses.cl_StatusReport cl_Report = (BackGroundProcesses.cl_StatusReport)sender;
            if (cl_Report.ProgressText != "")
            {
                l_Progress.Text = "";
                // Write and update progress both prefix the text with the localized label stored
                // under key "FoundNewModule" plus ": ". Any other progress kind shows ProgressText
                // alone.
                if (cl_Report.Progress == BackGroundProcesses.ProgressReportValues.WriteModuleProgress)
                {
                    string s_DummyLabel ="";
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "FoundNewModule", ecs_Language.ToString(), out s_DummyLabel);
                    l_Progress.Text = s_DummyLabel + ": ";
                }
                if (cl_Report.Progress == BackGroundProcesses.ProgressReportValues.UpdateModuleProgress)
                {
                    string s_DummyLabel = "";
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "FoundNewModule", ecs_Language.ToString(), out s_DummyLabel);
                    l_Progress.Text = s_DummyLabel + ": ";
                }
                l_Progress.Text += cl_Report.ProgressText;
            }
            pb_ProgressBar.Style = cl_Report.Style;
            // Marquee style ignores the range, so it is left alone. Otherwise Maximum is set
            // before Value so that a Percentage above the old maximum is not rejected by the
            // progress bar.
            if (pb_ProgressBar.Style != ProgressBarStyle.Marquee)
            {
                pb_ProgressBar.Maximum = (Int32)cl_Report.EndValue;
                pb_ProgressBar.Value = cl_Report.Percentage;
            }
            l_Progress.Visible = true;
            pb_ProgressBar.Visible = true;
        }

        /// <summary>
        /// The sender is a string. Empty means the job ended without error, so the label is hidden.
        /// Otherwise the text is parsed as an Int16 code and replaced by the localized EASYBus
        /// error message.
        /// </summary>
        private void ProgressFinished(Object sender, EventArgs e)
        {
            String sBeVal = (String)sender;
            if (sBeVal == "")
            {
                l_Progress.Visible = false;
            }
            else
            {
                l_Progress.Text = EASYBUSCommands.EasyBusFehlerMeldungen.GetEasybusFehlermeldung(Convert.ToInt16(sBeVal), 0, ecs_Language);
                l_Progress.Visible = true;
            }
            // The controls are unlocked before the label is cleared below. With "-3", the message
            // is shown and kept. With "2", the message is set and then blanked by the check that
            // follows.
            pb_ProgressBar.Visible = false;
            UserControls(true);
            // Only an error text stays; null or a code of 0 or more ("no error") is cleared.
            if (String.IsNullOrEmpty(sBeVal) || Convert.ToInt16(sBeVal) >= 0)
            {
                l_Progress.Text = "";
            }
            // Resets the bar to the state that the percentage reports expect, in case the job
            // switched it to marquee. DoEvents lets the hidden bar and the new label repaint at
            // once.
            pb_ProgressBar.Style = ProgressBarStyle.Continuous;
            pb_ProgressBar.Maximum = 100;
            Application.DoEvents();
        }

        /// <summary>
        /// The sender is an Object[] holding the device ID at [0] and the new name at [1]. The ID
        /// is looked up on the COM port selected in the settings menu, first among modules and then
        /// among nodes. A non-negative result counts as found; if neither lookup finds it, nothing
        /// is renamed.
        /// </summary>
        private void ModuleNameChanged(Object sender, EventArgs e)
        {
            Int16 uip_ComPortIndex = EasyBusStruktur.GetComPortIndex(HM_EinstellungenCOMPortSelection.Text);
            Object[] MyInformation = (Object[])sender;
            if (EasyBusStruktur.ComPorts[uip_ComPortIndex].IsModuleAttached(Convert.ToInt32(MyInformation[0])) >= 0)
            {
                EasyBusStruktur.ChangeName(uip_ComPortIndex, Convert.ToInt32(MyInformation[0]), MyInformation[1].ToString());
            }
            else
            if( EasyBusStruktur.ComPorts[uip_ComPortIndex].IsNodeAttached(Convert.ToInt32(MyInformation[0])) >= 0)
            {
                EasyBusStruktur.ChangeName(uip_ComPortIndex, Convert.ToInt32(MyInformation[0]), MyInformation[1].ToString());
            }
        }

        /// <summary>
        /// The sender is an Object[] with a result value at [0] and a kind tag at [1]. For "MODUL",
        /// a negative result hides vis_EasybusModule and any other number shows it. Every kind
        /// unlocks the user controls.
        /// </summary>
        private void Finished(Object sender, EventArgs e)
        {
            try
            {
                Object[] MyInformation = (Object[])sender;

                pb_ProgressBar.Visible = false;
                toolStripStatusLabel1.Visible = false;
                toolStripStatusLabel1.Text = "";
                pb_ProgressBar.Style = ProgressBarStyle.Continuous;
                switch (MyInformation[1].ToString())
                {
                    case "MODUL":
                        // If [0] cannot be converted to Int16, this inner catch swallows the
                        // error, so the module view keeps its current visibility and the controls
                        // are still unlocked.
                        try
                        {
                            if (Convert.ToInt16(MyInformation[0]) < 0)
                            {
                                vis_EasybusModule.Visible = false;
                            }
                            else
                            {
                                vis_EasybusModule.Visible = true;
                            }
                        }
                        catch { }
                        UserControls(true);
                        Application.DoEvents();
                        break;

                    default:
                        UserControls(true);
                        Application.DoEvents();
                        break;
                }
            }
            catch (Exception exp)
            {
                // Frame 0 of a StackTrace taken here is this handler, so the log names this
                // method, its file and the line of the StackTrace call.
                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                ErrorLogging.EventLogging.WriteEventLog(@"Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " +
                    stackTrace.GetFrame(0).GetFileName() + " in Line: " +
                    stackTrace.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n",
                    System.Reflection.Assembly.GetExecutingAssembly(), exp, EventLogEntryType.Error);
            }

            // Runs after the try/catch, so cursor, bar value and label are reset even when
            // handling failed.
            this.Cursor = System.Windows.Forms.Cursors.Default;
            pb_ProgressBar.Value = 0;
            l_Progress.Text = "";
        }

        /// <summary>
        /// Writes FOLDERS.XML to the desktop as UTF-16 text, tab-indented, with a SYSTEMINFO root.
        /// The root holds a FOLDERS element with one child per SpecialFolder value, named after the
        /// folder and containing its path, followed by MACHINE, PROCESS and USER elements. Each of
        /// those holds one element per environment variable of that scope.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            XmlTextWriter textWriter = new XmlTextWriter(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\" + "FOLDERS.XML", Encoding.Unicode);
            textWriter.Indentation = 3;
            textWriter.IndentChar = '\t';
            textWriter.Formatting = Formatting.Indented;
            textWriter.WriteStartElement("SYSTEMINFO");
            textWriter.WriteStartElement("FOLDERS");
            foreach (int sEnum in Enum.GetValues(typeof(Environment.SpecialFolder)))
            {
                textWriter.WriteElementString(((Environment.SpecialFolder)sEnum).ToString(), Environment.GetFolderPath((Environment.SpecialFolder)sEnum));
            }
            textWriter.WriteEndElement();
            textWriter.WriteStartElement("MACHINE");
            foreach (DictionaryEntry sEnv in Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Machine))
            {
                textWriter.WriteElementString(sEnv.Key.ToString(), sEnv.Value.ToString());
            }
            textWriter.WriteEndElement();
            textWriter.WriteStartElement("PROCESS");
            foreach (DictionaryEntry sEnv in Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Process))
            {
                textWriter.WriteElementString(sEnv.Key.ToString(), sEnv.Value.ToString());
            }
            textWriter.WriteEndElement();
            textWriter.WriteStartElement("USER");
            foreach (DictionaryEntry sEnv in Environment.GetEnvironmentVariables(EnvironmentVariableTarget.User))
            {
                textWriter.WriteElementString(sEnv.Key.ToString(), sEnv.Value.ToString());
            }
            textWriter.WriteEndElement();
            // Closes SYSTEMINFO; Close then flushes and releases the file.
            textWriter.WriteEndElement();
            textWriter.Close();
        }

        /// <summary>
        /// Sends a fixed command sequence on COM port index 0: the WatchDogTime function and then
        /// function 256, both to address 508, followed by ModulReset(255). The port is opened first
        /// and closed afterwards. The error marker is reset to NoFunction beforehand so that only
        /// failures of these calls are recorded.
        /// </summary>
        private void toolStripMenuItem2_Click_1(object sender, EventArgs e)
        {
            Int16 uip_ComPortIndex = 0;
            Double d_Value = 0;
            Int32 i_SetGet=0;

            ErrorReport.ErrorInFunctionCall = ErrorReport.ProgrammFunctions.NoFunction;

            // d_Value, i_SetGet and the port index are passed by ref, so each is reassigned before
            // every Transmit rather than reused from the previous call.
            i_SetGet = 1;
            d_Value = 256;
            EasyBusStruktur.ComPorts[uip_ComPortIndex].OpenCom();            
            Functions.Transmit(508, EASYBUSCommands.EBTransmitFunktion.WatchDogTime, ref uip_ComPortIndex, ref d_Value, ref i_SetGet);

            i_SetGet = 0;
            d_Value = 257;
            Functions.Transmit(508, (Int16)256, ref uip_ComPortIndex, ref d_Value, ref i_SetGet);

            Functions.ModulReset(255);
            EasyBusStruktur.ComPorts[0].CloseCom();
        }

        /// <summary>
        /// Builds plain text from the tree under the first root node. Only children whose Name
        /// contains "Converter" are included. Devices are indented 5 spaces, values 10 and
        /// descriptions 15. A blank line follows each value that has descriptions and each device.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            TextToPrint = "";
            foreach (TreeNode TN_SubComPort in EasyBusStruktur.Nodes[0].Nodes)
            {
                if (TN_SubComPort.Name.Contains("Converter"))
                {
                    TextToPrint += TN_SubComPort.Text + " " + EasyBusStruktur.Nodes[0].Text + "\n";
                    foreach (TreeNode Device in TN_SubComPort.Nodes)
                    {
                        TextToPrint += "     " + Device.Text + "\n";
                        foreach (TreeNode Value in Device.Nodes)
                        {
                            TextToPrint += "          " + Value.Text + "\n";
                            if (Value.Nodes.Count >= 1)
                            {
                                foreach (TreeNode Description in Value.Nodes)
                                {
                                    TextToPrint += "               " + Description.Text + "\n";
                                }
                                TextToPrint += "\n";
                            }
                        }
                        TextToPrint += "\n";
                    }
                }
            }
            // printDoc_PrintPage reads from this field page by page, so it must hold the complete
            // text before Print() starts the print job.
            myReader = new System.IO.StringReader(TextToPrint);
            printDoc = new System.Drawing.Printing.PrintDocument();
            printDoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(printDoc_PrintPage);
            printDoc.Print();
        }

        private void printDoc_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            float linesPerPage = 0;
            float yPos = 0;
            int count = 0;
            float leftMargin = e.MarginBounds.Left;
            float topMargin = e.MarginBounds.Top;
            string line = null;
            Font printFont = this.Font;
            SolidBrush myBrush = new SolidBrush(Color.Black);
            // The number of lines that fit is the margin height divided by the font line height.
            // For example, 1000 / 20 = 50 lines, so 120 text lines print as 50, 50 and 20.
            linesPerPage = e.MarginBounds.Height / printFont.GetHeight(e.Graphics);
            // The reader keeps its position between PrintPage calls, so each page continues where
            // the previous one stopped. ReadLine is not called once the page is full.
            while (count < linesPerPage && ((line = myReader.ReadLine()) != null))
            {
                yPos = topMargin + (count * printFont.GetHeight(e.Graphics));
                e.Graphics.DrawString(line, printFont, myBrush, leftMargin, yPos, new StringFormat());
                count++;
            }
            // If the loop stopped because the page was full, line still holds the last printed
            // text, so another page is requested. If the reader ran out, line is null and the job
            // ends.
            if (line != null)
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }
            myBrush.Dispose();
        }

        /// <summary>
        /// Asks for an .XEC target and keeps its name for the finish handler, which writes the file
        /// later. It then builds the structure expected on the selected port and starts a
        /// background read that fills it. The form stays disabled until that read reports back.
        /// </summary>
        private void HM_SystemSpeichern_Click(object sender, EventArgs e)
        {
            SaveFileDialog SFD_Speichern = new SaveFileDialog();
            SFD_Speichern.RestoreDirectory = true;
            SFD_Speichern.OverwritePrompt = true;
            SFD_Speichern.CheckPathExists = true;
            SFD_Speichern.ValidateNames = true;
            SFD_Speichern.AddExtension = true;
            SFD_Speichern.DefaultExt = "XEC";
            SFD_Speichern.Filter = "eXtended EASYBus Configuration (*.XEC)|*.XEC";

            if (SFD_Speichern.ShowDialog() == DialogResult.OK)
            {
                priv_str_DateiNameZumSpeichernDerStruktur = SFD_Speichern.FileName;

                Int16 uip_COM_PortIndex = EasyBusStruktur.GetComPortIndex(HM_EinstellungenCOMPortSelection.SelectedItem.ToString());
                Int16 uip_COM_Port = EasyBusStruktur.ComPorts[uip_COM_PortIndex].Number;

                cl_EASYBusStruktur EASYBusStrukturAufbau = new cl_EASYBusStruktur();

                // Every module goes in at the main level first.
                foreach (cl_Module cM_aktuellesModul in EasyBusStruktur.ComPorts[uip_COM_PortIndex].Modules)
                {
                    EASYBusStrukturAufbau.ModulHinzufügen((uint)cM_aktuellesModul.ID_Number, (ushort)cM_aktuellesModul.Address);
                }
                foreach (cl_EB3000 cE_aktuellerKnoten in EasyBusStruktur.ComPorts[uip_COM_PortIndex].Nodes)
                {
                    // A node's own ID is removed from the main level before it is added as a node
                    // with its attached modules. This way, a device listed both as a module and as
                    // a node ends up only under the node.
                    EASYBusStrukturAufbau.ModulAusHauptebeneEntfernen((uint)cE_aktuellerKnoten.ID_Number);
                    EASYBusStrukturAufbau.KnotenHinzufügen((uint)cE_aktuellerKnoten.ID_Number, (ushort)cE_aktuellerKnoten.Address);
                    foreach (cl_Module cM_aktuellesModul in cE_aktuellerKnoten.ModulesAttachedToEB3000)
                    {
                        EASYBusStrukturAufbau.ModulAnKnotenHinzufügen((uint)cE_aktuellerKnoten.ID_Number, (uint)cM_aktuellesModul.ID_Number, (ushort)cM_aktuellesModul.Address);
                    }
                }

                try
                {
                    DatenImHintergrundEinlesen DIHE = new DatenImHintergrundEinlesen();
                    // Handlers are attached before the process starts so that no early update or
                    // finish event is missed.
                    DIHE.evh_ProcessUpdate += _DatenImHintergrundProgrammieren_evh_ProcessUpdate;
                    DIHE.evh_ProcessFinished += _DatenImHintergrundEinlesen_evh_ProcessFinished;
                    DIHE.StartProcessInBackground(uip_COM_Port, EASYBusStrukturAufbau);
                    // The form is disabled after the start succeeded. If the start throws, the
                    // catch below undoes only the parts already shown.
                    this.Enabled = false;

                    pb_ProgressBar.Style = ProgressBarStyle.Marquee;
                    pb_ProgressBar.Value = 0;
                    pb_ProgressBar.Visible = true;
                    string s_DummyMessageString;
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "EASYBusSystemSpeichern", SystemLanguage.ToString(), out s_DummyMessageString);
                    toolStripStatusLabel1.Text = s_DummyMessageString;
                    toolStripStatusLabel1.Visible = true;
                }
                catch (Exception exp)
                {
                    System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                    ErrorLogging.EventLogging.WriteEventLog( @"Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " +
                        stackTrace.GetFrame(0).GetFileName() + " in Line: " +
                        stackTrace.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n",
                        System.Reflection.Assembly.GetExecutingAssembly(), exp, EventLogEntryType.Error);
                    this.Enabled = true;
                    pb_ProgressBar.Visible = false;
                    toolStripStatusLabel1.Visible = false;
                }
            }
            else
            {
                // Cancelling clears the print request, so a later successful save does not print
                // unexpectedly.
                this.priv_b_DruckenAktiviert = false;
            }
        }

        /// <summary>
        /// Lets the user pick one existing .XEC file and starts a background read-and-update with
        /// the selected port number and that file. Progress goes through the same update handler as
        /// saving, but the finish is handled by
        /// DatenImHintergrundEinlesenUndPrüfen_evh_ProcessFinished. No file name is stored here.
        /// </summary>
        private void HM_SystemWiederHerstellen_Click(object sender, EventArgs e)
        {
            OpenFileDialog OFD_Oeffnen = new OpenFileDialog();
            OFD_Oeffnen.CheckFileExists = true;
            OFD_Oeffnen.CheckPathExists = true;
            OFD_Oeffnen.AddExtension = true;
            OFD_Oeffnen.DefaultExt = "XEC";
            OFD_Oeffnen.Filter = "eXtended EASYBus Configuration (*.XEC)|*.XEC";
            OFD_Oeffnen.Multiselect = false;
            OFD_Oeffnen.RestoreDirectory = true;

            if (OFD_Oeffnen.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Int16 uip_COM_PortIndex = EasyBusStruktur.GetComPortIndex(HM_EinstellungenCOMPortSelection.SelectedItem.ToString());
                    Int16 uip_COM_Port = EasyBusStruktur.ComPorts[uip_COM_PortIndex].Number;

                    DatenImHintergrundEinlesenUndUpdaten DIHEuU = new DatenImHintergrundEinlesenUndUpdaten();
                    DIHEuU.evh_ProcessUpdate += _DatenImHintergrundProgrammieren_evh_ProcessUpdate;
                    DIHEuU.evh_ProcessFinished += DatenImHintergrundEinlesenUndPrüfen_evh_ProcessFinished;
                    DIHEuU.StartProcessInBackground(uip_COM_Port, OFD_Oeffnen.FileName);
                    this.Enabled = false;
                    pb_ProgressBar.Style = ProgressBarStyle.Marquee;
                    pb_ProgressBar.Value = 0;
                    pb_ProgressBar.Visible = true;
                    string s_DummyMessageString;
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "EASYBusSystemMitDateiVergleichen", SystemLanguage.ToString(), out s_DummyMessageString);
                    toolStripStatusLabel1.Text = s_DummyMessageString;
                    toolStripStatusLabel1.Visible = true;
                }
                catch (Exception exp)
                {
                    System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                    ErrorLogging.EventLogging.WriteEventLog(@"Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " +
                        stackTrace.GetFrame(0).GetFileName() + " in Line: " +
                        stackTrace.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n"
                        , System.Reflection.Assembly.GetExecutingAssembly(), exp, EventLogEntryType.Error);
                    this.Enabled = true;
                    pb_ProgressBar.Visible = false;
                    toolStripStatusLabel1.Visible = false;
                }
            }
        }

        /// <summary>
        /// The sender is an object[] holding a uint[] of device IDs that were not found at [0] and
        /// the filled cl_EASYBusStruktur at [1]. The structure is kept and written to the file only
        /// when the array is empty. Otherwise the missing devices are listed in a message box.
        /// </summary>
        private void _DatenImHintergrundEinlesen_evh_ProcessFinished(object sender, EventArgs e)
        {
            try
            {
                // Cleared first, so a run with missing devices or a failed cast leaves no
                // structure from an earlier save.
                priv_EASYBusStrukturAufbau = null;
                object[] oa_Data = sender as object[];
                uint[] ui_DevicesNotFound = oa_Data[0] as uint[];
                if (ui_DevicesNotFound.Length == 0)
                {
                    priv_EASYBusStrukturAufbau = oa_Data[1] as cl_EASYBusStruktur;
                    // save XMLDescribtion of EasyBus Structure
                    try
                    {
                        string s_XMLwithStanard = priv_EASYBusStrukturAufbau.XMLDescribtion;
                        System.IO.StreamWriter sw_StreamWriter = new System.IO.StreamWriter(priv_str_DateiNameZumSpeichernDerStruktur);
                        // Bare "\n" separators become the writer's NewLine, so "a\nb" is written
                        // as "a\r\nb" on Windows. A failed write is only logged; the form is still
                        // re-enabled and printing can still follow.
                        sw_StreamWriter.Write(s_XMLwithStanard.Replace("\n", sw_StreamWriter.NewLine));
                        sw_StreamWriter.Flush();
                        sw_StreamWriter.Close();
                    }
                    catch (Exception exp)
                    {
                        System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                        ErrorLogging.EventLogging.WriteEventLog(@"Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " +
                            stackTrace.GetFrame(0).GetFileName() + " in Line: " +
                            stackTrace.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n",
                            System.Reflection.Assembly.GetExecutingAssembly(), exp, EventLogEntryType.Error);
                    }

                    this.Enabled = true;
                    pb_ProgressBar.Visible = false;
                    toolStripStatusLabel1.Visible = false;

                    // Printing happens only after a complete save, and the flag is cleared before
                    // DateiDrucken so that it cannot run twice.
                    if (priv_b_DruckenAktiviert == true)
                    {
                        priv_b_DruckenAktiviert = false;
                        DateiDrucken();
                    }
                }
                else
                {
                    this.Enabled = true;
                    pb_ProgressBar.Visible = false;
                    toolStripStatusLabel1.Visible = false;
                    string s_FehlendeModule;
                    string s_FehlerDialogHeader;
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "EASYBusSystemInkonsistentModuleNichtGefunden", SystemLanguage.ToString(), out s_FehlendeModule);
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "EASYBusSystemSpeichern", SystemLanguage.ToString(), out s_FehlerDialogHeader);
                    // Each missing ID gets one line. The type name comes first when GetType
                    // returns a non-negative result, then the ID text from GetIDNumberAsString, so
                    // an unknown type shows only the ID.
                    foreach (uint vp_DeviceNotFoundTemp in ui_DevicesNotFound)
                    {
                        string s_ModuleTypName;
                        if (EASYBUSFunctions.Functions.GetType((int)vp_DeviceNotFoundTemp, out s_ModuleTypName) >= 0)
                        {
                            s_FehlendeModule += s_ModuleTypName + " ";
                        }
                        s_FehlendeModule += EASYBUSFunctions.Conversions.GetIDNumberAsString((int)vp_DeviceNotFoundTemp) + "\r\n";
                    }
                    MessageBox.Show(s_FehlendeModule, s_FehlerDialogHeader);
                }
            }
            catch (Exception exp)
            {
                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                ErrorLogging.EventLogging.WriteEventLog(@"Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " +
                    stackTrace.GetFrame(0).GetFileName() + " in Line: " +
                    stackTrace.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n",
                    System.Reflection.Assembly.GetExecutingAssembly(), exp, EventLogEntryType.Error);
                this.Enabled = true;
                pb_ProgressBar.Visible = false;
                toolStripStatusLabel1.Visible = false;
            }

            // Reached on every path, including the catch, so a print request never outlives one
            // save attempt.
            priv_b_DruckenAktiviert = false;
        }
    }
}
