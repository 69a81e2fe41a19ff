/*
 * Builds the module panels and the bus tree for the main form, turns progress events from those
 * panels into status text and progress-bar values, and runs the two bus scans. Each
 * InitializeComponentEASYBus* method first calls DestroyAllVisibleEASYBusComponents, then creates
 * one uc_vis_* control, passes it XMLPath and ecs_Language, adds it to splitContainer2.Panel2 and
 * wires its events to handlers in this class. The tree, cl_EasyBusStruktur, goes into
 * splitContainer2.Panel1, and both scans and several handlers find a port through its
 * GetComPortIndex and ComPorts. A scan runs in this order: resolve the selected COM port, clear
 * it, validate the bus with a retry loop, probe the converter with CheckForEBW64E, query
 * GetIDNumber(0), then run ReadInModulesAndNodes with AddedNewModule subscribed. Each outcome
 * closes the progress display, re-enables the controls and unsubscribes AddedNewModule.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using ErrorLogging;
using XML_Helper;
using static EASYBUSFunctions.ErrorReport;
using EasyBusElemente;
using EASYBUSModule;
using EASYBUSFunctions;
using InfoPanel;
using EASYBUSCommands;
using NeedfulThings;
using Functions = EASYBUSFunctions.Functions;


namespace EasybusKonfigurator
{
    /// <summary>
    /// main surface for the EASYBus configuration software
    /// </summary>
    public partial class Form1 : System.Windows.Forms.Form
    {
        #region VisibleElemts

        /// <summary>
        /// initialize a uc_vis_EB3000 which is also the visible part of the EB3000
        /// </summary>
        private void InitializeComponentEASYBusEB3000()
        {
            // Clearing the visible components comes first, before the new control is created and
            // added. Every InitializeComponentEASYBus* method in this class starts this way.
            this.DestroyAllVisibleEASYBusComponents();
            // vis_EB3000
            this.vis_EB3000 = new uc_vis_EB3000();
            // These are designer-style defaults. The three overwrite and display-time flags and
            // SystemLanguage are set again just below from the menu items and ecs_Language, so
            // those later values are the ones that take effect.
            this.vis_EB3000.Address = 0;
            this.vis_EB3000.AskWhenOverwritingAttachedModule = true;
            this.vis_EB3000.AutomaticallyOverwriteAttachedModule = true;
            this.vis_EB3000.DeleteDisplayTimeWhenDeletingModule = true;
            this.vis_EB3000.IDNumber = -9999;
            this.vis_EB3000.Name = "vis_EB3000";
            this.vis_EB3000.SystemLanguage = Sprache.Uninit;
            this.vis_EB3000.TabIndex = 4;
            this.vis_EB3000.Type = "%phyModuleType%";
            this.vis_EB3000.VersionNumber = -9999D;

            // The flag is inverted: a checked "keep display time" menu item means the display time
            // is not deleted along with a module.
            this.vis_EB3000.DeleteDisplayTimeWhenDeletingModule = !this.HM_EB3000_KeepDisplayTime.Checked;
            this.vis_EB3000.AskWhenOverwritingAttachedModule = this.HM_EB3000_AskWhenOverwriting.Checked;
            this.vis_EB3000.AutomaticallyOverwriteAttachedModule = this.HM_EB3000_AllowOverwrite.Checked;
            this.vis_EB3000.XML_Path = this.XMLPath;
            this.vis_EB3000.SystemLanguage = this.ecs_Language;
            // The control is added to Panel2 before its events are wired, and the same holds for
            // the other panels in this class.
            this.splitContainer2.Panel2.Controls.Add(this.vis_EB3000);


            // The address-change and name-change handlers are shared with the other module panels.
            // The rest are EB3000-only, and these pass their data through the sender argument, not
            // through EventArgs.
            this.vis_EB3000.ev_ModuleAddressChanged += new System.EventHandler(this.__evh_AddressChanged);
            this.vis_EB3000.evh_Finished += new EventHandler(this.Finished);
            this.vis_EB3000.evh_ModuleNameChanged += new EventHandler(this.ModuleNameChanged);
            this.vis_EB3000.evh_ProgressUpdate += new EventHandler(this.pvcf_ProgressUpdate);
            this.vis_EB3000.evh_AddedModuleToChannel += new System.EventHandler(this.vis_EB3000_evh_AddedModuleToChannel);
            this.vis_EB3000.evh_ErrorOccured += new System.EventHandler(this.vis_EB3000_evh_ErrorOccured);
            this.vis_EB3000.evh_ReadSettings += new EventHandler(this.vis_EB3000_evh_ReadSettings);
        }

        /// <summary>
        /// The sender is an object array. Element 0 is a tag string that picks the branch, element
        /// 1 must be a boxed short (the cast throws InvalidCastException for any other boxed type),
        /// and for two tags element 2 is a channel string. Each tag divides the counter by its own
        /// total to get a percentage: 20 for alarm settings, 22 for module display and channel
        /// settings, 4 for outputs, 2 for the virtual channel.
        /// </summary>
        private void vis_EB3000_evh_ReadSettings(object sender,EventArgs e)
        {
            // The wait cursor is set here and is not reset anywhere in this method.
            this.Cursor = Cursors.WaitCursor;

            object[] TempObject = (object[])sender;

            // This branch has no return. Control falls through to the later tag comparisons, which
            // do not match the same tag.
            if (TempObject[0].ToString() == "AlarmEinstellungen")
            {
                this.pb_ProgressBar.Style = ProgressBarStyle.Continuous;
                short ChannelNumber = (short)TempObject[1];
                string ChannelString = ((string)TempObject[2]);

                // Channel 5 gives 5 / 20d = 0.25, times 100 = 25, so the bar shows 25.
                this.pb_ProgressBar.Value = ((int)((ChannelNumber / 20d) * 100d));
                string TextForProgressBodyMessage;
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPath + "HauptMenü.XML", "AlarmEinstellungVonKanalLesen", this.ecs_Language.ToString(), out TextForProgressBodyMessage);
                // The localized label holds two placeholders: %/String1/% becomes the channel
                // string and %/String2/% the channel number.
                this.l_Progress.Text = TextForProgressBodyMessage.Replace("%/String1/%", ChannelString).Replace("%/String2/%", ChannelNumber.ToString());
                this.l_Progress.Visible = true;
                this.pb_ProgressBar.Visible = true;
            }
            if (TempObject[0].ToString() == "ModulAnzeige")
            {
                this.pb_ProgressBar.Style = ProgressBarStyle.Continuous;
                short ChannelNumber = (short)TempObject[1];
                string ChannelString = ((string)TempObject[2]);
                // Uses 22 as the total, so channel 11 maps to 11 / 22d * 100 = 50.
                this.pb_ProgressBar.Value = ((int)((ChannelNumber / 22d) * 100d));
                string TextForProgressBodyMessage;
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPath + "HauptMenü.XML", "ModulAnzeigeVonKanalLesen", this.ecs_Language.ToString(), out TextForProgressBodyMessage);
                this.l_Progress.Text = TextForProgressBodyMessage.Replace("%/String1/%", ChannelString).Replace("%/String2/%", ChannelNumber.ToString());
                this.l_Progress.Visible = true;
                this.pb_ProgressBar.Visible = true;
                return;
            }
            if (TempObject[0].ToString() == "KanalEinstellungen")
            {
                this.pb_ProgressBar.Style = ProgressBarStyle.Continuous;
                short ChannelNumber = (short)TempObject[1];
                // Channel settings use the same total of 22. The label has only one placeholder,
                // which takes the number.
                this.pb_ProgressBar.Value = ((int)((ChannelNumber / 22d) * 100d));
                string TextForProgressBodyMessage;
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPath + "HauptMenü.XML", "KanalEinstellungLesen", this.ecs_Language.ToString(), out TextForProgressBodyMessage);
                this.l_Progress.Text = TextForProgressBodyMessage.Replace("%/String1/%", ChannelNumber.ToString());
                this.l_Progress.Visible = true;
                this.pb_ProgressBar.Visible = true;
                return;
            }
            if (TempObject[0].ToString() == "AusgangsEinstellungen")
            {
                this.pb_ProgressBar.Style = ProgressBarStyle.Continuous;
                short OutgoingNumber = (short)TempObject[1];
                // Uses 4 as the total, so output 3 maps to 3 / 4d * 100 = 75.
                this.pb_ProgressBar.Value = ((int)((OutgoingNumber / 4d) * 100d));
                string TextForProgressBodyMessage;
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPath + "HauptMenü.XML", "AusgangsEinstellungLesen", this.ecs_Language.ToString(), out TextForProgressBodyMessage);
                this.l_Progress.Text = TextForProgressBodyMessage.Replace("%/String1/%", OutgoingNumber.ToString());
                this.l_Progress.Visible = true;
                this.pb_ProgressBar.Visible = true;
                return;
            }
            if (TempObject[0].ToString() == "VirtuellerKanal")
            {
                this.pb_ProgressBar.Style = ProgressBarStyle.Continuous;
                short ChannelNumber = (short)TempObject[1];
                // Zero or negative counters are raised to 1. The text then shows at least 1 and
                // the bar at least 50, since 1 / 2d * 100 = 50 and 2 maps to 100.
                if (ChannelNumber <= 0)
                {
                    ChannelNumber = 1;
                }
                this.pb_ProgressBar.Value = ((int)((ChannelNumber / 2d) * 100d));
                string TextForProgressBodyMessage;
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPath + "HauptMenü.XML", "VirtuellerKanalEinstellungLesen", this.ecs_Language.ToString(), out TextForProgressBodyMessage);
                this.l_Progress.Text = TextForProgressBodyMessage.Replace("%/String1/%", ChannelNumber.ToString());
                this.l_Progress.Visible = true;
                this.pb_ProgressBar.Visible = true;
                return;
            }
            

        }

        /// <summary>
        /// initialize a uc_vis_EBUW232A which is also the visible part of the EBUW232A
        /// </summary>
        private void InitializeComponentEASYBusEBUW232()
        {
            // The EBUW232A panel starts with no alarm output module. vis_EBUW232A_ev_ItemDropped
            // assigns one when a matching module is dropped on it.
            this.DestroyAllVisibleEASYBusComponents();
            // vis_EBUW232A
            this.vis_EBUW232A = new uc_vis_EBUW232A();
            this.vis_EBUW232A.AlarmAusgangsModul = null;
            this.vis_EBUW232A.Name = "vis_EBUW232A";
            this.vis_EBUW232A.TabIndex = 8;
            this.vis_EBUW232A.VersionNumber = 0;
            this.vis_EBUW232A.XML_Path = this.XMLPath;
            this.vis_EBUW232A.SystemLanguage = this.ecs_Language;
            this.splitContainer2.Panel2.Controls.Add(this.vis_EBUW232A);

            // This is the only panel whose drop events are handled here. The handler links the
            // dropped module to the transformer of the selected port.
            this.vis_EBUW232A.ev_ItemDropped += new System.EventHandler(this.vis_EBUW232A_ev_ItemDropped);
            this.vis_EBUW232A.ev_ModuleAddressChanged += new System.EventHandler(this.__evh_AddressChanged);
            this.vis_EBUW232A.evh_ModuleNameChanged += new EventHandler(this.ModuleNameChanged);


        }


        /// <summary>
        /// initialize a uc_vis_EBBOUT which is also the visible part of the EBBOUT
        /// </summary>
        private void InitializeComponentEASYBusEBBOUT()
        {
            // The EBBOUT panel is the only one given a fixed location, (7, 7).
            this.DestroyAllVisibleEASYBusComponents();
            // vis_EBBOUT
            this.vis_EBBOUT = new uc_vis_EBBOUT();
            this.vis_EBBOUT.Location = new System.Drawing.Point(7, 7);
            // The control name is "vis_EBBxOut", not the field name, so any lookup by control name
            // must use this string.
            this.vis_EBBOUT.Name = "vis_EBBxOut";
            this.vis_EBBOUT.TabIndex = 8;
            this.vis_EBBOUT.VersionNumber = 0;
            this.vis_EBBOUT.XML_Path = this.XMLPath;
            this.vis_EBBOUT.SystemLanguage = this.ecs_Language;
            this.splitContainer2.Panel2.Controls.Add(this.vis_EBBOUT);

            this.vis_EBBOUT.ev_ModuleAddressChanged += new System.EventHandler(this.__evh_AddressChanged);
            this.vis_EBBOUT.evh_ModuleNameChanged += new EventHandler(this.ModuleNameChanged);
            // Besides the shared address and name handlers, this panel reports size changes to
            // vis_EBBOUT_evh_ChangeSize.
            this.vis_EBBOUT.evh_ChangeSize += new EventHandler(this.vis_EBBOUT_evh_ChangeSize);

        }

        /// <summary>
        /// initialize a uc_vis_EBW which is also the visible part of the EBW
        /// </summary>
        private void InitializeComponentEASYBusEBW()
        {
            // The EBW panel gets no address or name handlers. It only reports converter type
            // changes.
            this.DestroyAllVisibleEASYBusComponents();
            // vis_EBW
            this.vis_EBW = new uc_vis_EBW();
            this.vis_EBW.Name = "vis_EBW";

            this.vis_EBW.TabIndex = 14;
            this.vis_EBW.XML_Path = this.XMLPath;
            this.vis_EBW.SystemLanguage = this.ecs_Language;
            this.splitContainer2.Panel2.Controls.Add(this.vis_EBW);

            this.vis_EBW.evh_ConverterTypeChanged += new System.EventHandler(this.vis_EBW_evh_ConverterTypeChanged);
        }

        /// <summary>
        /// The sender carries the new converter name as a string. The port comes from the COM
        /// selection text, and a negative index (port not found) leaves the structure unchanged.
        /// </summary>
        private void vis_EBW_evh_ConverterTypeChanged(object sender, System.EventArgs e)
        {
            short i = this.EasyBusStruktur.GetComPortIndex(this.HM_EinstellungenCOMPortSelection.Text);
            if (i >= 0)
            {
                this.EasyBusStruktur.ComPorts[i].ChangeConverter((String)sender);
            }

        }
        #endregion

        #region Generate Structure and all EASYBusComponents


        /// <summary>
        /// /initialize a EASYBusStruktur which is the connection structure
        /// </summary>
        private void InitializeComponentEASYBusStruktur()
        {
            // Any existing tree is disposed and cleared before a new one is created, so repeated
            // initialization does not keep the old instance alive.
            if (this.EasyBusStruktur != null)
            {
                this.EasyBusStruktur.Dispose();
                this.EasyBusStruktur = null;
            }
            this.EasyBusStruktur = new global::EasybusKonfigurator.cl_EasyBusStruktur();
            // EASYBusStruktur
            this.EasyBusStruktur.AllowDrop = true;
            this.EasyBusStruktur.Dock = System.Windows.Forms.DockStyle.Fill;
            // ImagePath is first set to null and then to this.ImagePath further down, after the
            // event is wired, so the later value is the one kept.
            this.EasyBusStruktur.ImageKey = "?.png";
            this.EasyBusStruktur.ImagePath = null;
            this.EasyBusStruktur.Location = new System.Drawing.Point(0, 0);
            this.EasyBusStruktur.Name = "EasyBusStruktur";
            this.EasyBusStruktur.SelectedImageKey = "?";
            this.EasyBusStruktur.TabIndex = 0;
            // Selection changes in the tree go to EasyBusStruktur_SelectedItemChanged, which
            // decides what the right-hand panel shows.
            this.EasyBusStruktur.SelectedItemChanged += new System.EventHandler(this.EasyBusStruktur_SelectedItemChanged);
            this.EasyBusStruktur.ImagePath = this.ImagePath;


            // The tree fills Panel1, opposite the module panels in Panel2.
            this.splitContainer2.Panel1.Controls.Add(this.EasyBusStruktur);
        }
        #endregion

        /// <summary>
        /// The sender is the error code itself. It is converted to a 16-bit value and stored in the
        /// Error property.
        /// </summary>
        private void vis_EB3000_evh_ErrorOccured(object sender, EventArgs e)
        {
            this.Error = Convert.ToInt16(sender);
        }

        /// <summary>
        /// The sender is an object array: element 0 is the channel number, with 255 marking a
        /// deletion, and element 1 is the module ID. The text is chosen from two localized labels,
        /// and the bar value is the same element 0 capped at 100, so the deletion marker 255 shows
        /// a full bar.
        /// </summary>
        private void vis_EB3000_evh_AddedModuleToChannel(object sender, EventArgs e)
        {
            try
            {
                // User controls are switched off at the start of every progress event. The scans
                // switch them back on with UserControls(true) when they finish.
                this.UserControls(false);
                object[] tempObjects = (object[])sender;

                string progressString = "";
                if (Convert.ToInt16(tempObjects[0]) != 255)
                {
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPath + "HauptMenü.XML", "AddingModuleToEB3000Channel", this.ecs_Language.ToString(), out progressString);
                    // The adding label uses &MODULID& and &KANALNUMMER& placeholders, while the
                    // deleting label below only uses &MODULID&.
                    progressString = progressString.Replace("&MODULID&", tempObjects[1].ToString());
                    progressString = progressString.Replace("&KANALNUMMER&", tempObjects[0].ToString());
                }
                else
                {
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPath + "HauptMenü.XML", "DeletingModuleOnEB3000Channel", this.ecs_Language.ToString(), out progressString);
                    progressString = progressString.Replace("&MODULID&", tempObjects[1].ToString());
                }
                this.toolStripStatusLabel1.Text = progressString;

                this.pb_ProgressBar.Style = ProgressBarStyle.Continuous;
                this.pb_ProgressBar.Maximum = 100;



                short newValue = Convert.ToInt16(tempObjects[0]);
                // The cap keeps the value at most 100, matching the Maximum set just above. For
                // example, 255 becomes 100.
                if (newValue > 100) newValue = 100;
                this.pb_ProgressBar.Value = newValue;

                this.pb_ProgressBar.Visible = true;
                this.toolStripStatusLabel1.Visible = true;

                // DoEvents lets the form repaint the status label and bar while the operation that
                // raised the event keeps running on the UI thread.
                System.Windows.Forms.Application.DoEvents();
            }
            catch (Exception e1)
            {
                // Failures are only logged, not rethrown. Frame 0 names the current method, and
                // the file name and line number appear only when debug symbols are available to
                // StackTrace(true).
                StackTrace st = new StackTrace(true);
                EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString()
                                   + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString()
                                   + " failed...\n", Assembly.GetExecutingAssembly(), e1, EventLogEntryType.Error);
            }

        }

        /// <summary>
        /// Handles progress from the virtual channel programming. The status text is one fixed
        /// localized label, and only element 0 of the sender array is read, as a percentage capped
        /// at 100.
        /// </summary>
        private void pvcf_ProgressUpdate(object sender, EventArgs e)
        {
            try
            {
                this.UserControls(false);

                object[] tempObjects = (object[])sender;


                string progressString = "";
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPath + "HauptMenü.XML", "ProgrammingVirtualChannelFunction", this.ecs_Language.ToString(), out progressString);
                this.toolStripStatusLabel1.Text = progressString;

                
                this.pb_ProgressBar.Style = ProgressBarStyle.Continuous;
                this.pb_ProgressBar.Maximum = 100;

                // Convert.ToInt16 accepts any convertible boxed number here, unlike the direct
                // casts in vis_EB3000_evh_ReadSettings.
                short newValue = Convert.ToInt16(tempObjects[0]);
                if (newValue > 100) newValue = 100;
                this.pb_ProgressBar.Value = newValue;

                this.pb_ProgressBar.Visible = true;
                this.toolStripStatusLabel1.Visible = true;

                System.Windows.Forms.Application.DoEvents();
            }
            catch (Exception e1)
            {
                StackTrace st = new StackTrace(true);
                EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString()
                                   + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString()
                                   + " failed...\n", Assembly.GetExecutingAssembly(), e1, EventLogEntryType.Error);
            }

        }

        /// <summary>
        /// The sender is a string array. Element 4 is the module type, and only "EBUW232A" is
        /// handled; element 0 identifies the module passed to IsModuleAttached. Nothing happens
        /// unless a COM port name can be derived from the selected tree node and that port exists
        /// in the structure.
        /// </summary>
        private void vis_EBUW232A_ev_ItemDropped(object sender, System.EventArgs e)
        {
            String[] tempObject = (String[])sender;
            if (tempObject[4] == "EBUW232A")
            {
                string ComPortName;
                if (this.GetComPortNameFromNodePath(EasyBusStruktur.SelectedNode.FullPath, out ComPortName) > 0)
                {
                    short ComPortIndex = this.EasyBusStruktur.GetComPortIndex(ComPortName);
                    if (ComPortIndex >= 0)
                    {
                        // The panel shows the transformer version stored on the port.
                        this.vis_EBUW232A.VersionNumber = this.EasyBusStruktur.ComPorts[ComPortIndex].TransformerVersion;
                        int tAlarmID = this.EasyBusStruktur.ComPorts[ComPortIndex].IDNummerOfTransformersAlarmModule;
                        short index = this.EasyBusStruktur.ComPorts[ComPortIndex].IsModuleAttached(tempObject[0]);

                        // A non-negative index means the dropped module is attached to this port.
                        // It becomes the alarm output module, and the port's module count becomes
                        // the panel's highest address.
                        if (index >= 0) //is outgoing module
                        {
                            this.vis_EBUW232A.AlarmAusgangsModul = this.EasyBusStruktur.ComPorts[ComPortIndex].Modules[index];
                            this.vis_EBUW232A.HighestAddress = this.EasyBusStruktur.ComPorts[ComPortIndex].ModuleCount;
                            // The module's ID number is stored on the port as its transformer
                            // alarm module. The cast requires the entry to be a cl_SubModule; any
                            // other type throws InvalidCastException.
                            this.EasyBusStruktur.ComPorts[ComPortIndex].IDNummerOfTransformersAlarmModule = ((cl_SubModule)this.EasyBusStruktur.ComPorts[ComPortIndex].Modules[index]).ID_Number;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// check for the needed dll files
        /// </summary>
        /// <returns></returns>
        private short CheckForNeededDLLFiles()
        {
            // Checks the first NumberOfProgramDLLFiles names in
            // ComputerSytem.NeededDLLs.ProgrammDLLs. It stops at the first missing file, shows an
            // error box and returns -1; if all are present it runs AreDLLsOutdated and returns 0.
            bool FileNotFound;
            string TemporaryMissingFileName;
            string TemporaryTextForDLLFileNotFoundErrorMessageBox;
            string TemporaryBoxTextForDLLFileNotFoundErrorMessageBox;
            string StringToolkitDLLFileName;
            // Files are looked up in the process's current working directory, which can differ
            // from the executable's folder when the program is started from elsewhere.
            StringToolkitDLLFileName = System.IO.Directory.GetCurrentDirectory().ToString() + @"\";
            for (short DLLFilesCount = 0; DLLFilesCount < ComputerSytem.NeededDLLs.NumberOfProgramDLLFiles; DLLFilesCount++)
            {
                FileNotFound = !File.Exists(StringToolkitDLLFileName + ComputerSytem.NeededDLLs.ProgrammDLLs[DLLFilesCount]);
                if (FileNotFound == true)
                {
                    TemporaryMissingFileName = ComputerSytem.NeededDLLs.ProgrammDLLs[DLLFilesCount];
                    TemporaryTextForDLLFileNotFoundErrorMessageBox = Application.ExecutablePath + "\nDLL File: " + TemporaryMissingFileName + " not found!\n Please reinstall Application.\nApplication will exit now!";
                    // Every occurrence of "Application" in the message is replaced, so "Please
                    // reinstall Application." becomes "Please reinstall <ProductName> Version
                    // <ProductVersion>.", and the same happens to that word anywhere in the
                    // executable path.
                    TemporaryTextForDLLFileNotFoundErrorMessageBox = TemporaryTextForDLLFileNotFoundErrorMessageBox.Replace("Application", Application.ProductName + " Version " + Application.ProductVersion);
                    TemporaryBoxTextForDLLFileNotFoundErrorMessageBox = "DLL File Not Found!";
                    MessageBox.Show(TemporaryTextForDLLFileNotFoundErrorMessageBox, TemporaryBoxTextForDLLFileNotFoundErrorMessageBox, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return -1;
                }
            }
            // The result of AreDLLsOutdated is discarded, so the return value of this method
            // depends only on whether the files exist.
            ComputerSytem.AreDLLsOutdated();
            return 0;
        }

        /// <summary>
        /// Handles the Click event of the bIcon_Scan control.
        /// Read all modules with the complete frame and show also the transformer version in the UI
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void bIcon_Scan_Click(object sender, System.EventArgs e)
        {
            // Starting at -1 lets the catch block tell whether a port index was obtained before it
            // unsubscribes AddedNewModule.
            short COM = -1;
            try
            {
                // ErrorReport reads its message texts from this file, so the path must be set
                // before any ShowMessageBox call below.
                ErrorReport.XMLPathAndFileName = XMLPath + "HauptMenü.XML";

                System.Windows.Forms.Application.DoEvents();
                COM = this.EasyBusStruktur.GetComPortIndex(HM_EinstellungenCOMPortSelection.SelectedItem.ToString());
                // The port's contents and the visible panels are cleared before validation, so
                // even a cancelled scan leaves them empty.
                EasyBusStruktur.ComPorts[COM].DeleteAll();
                this.DestroyAllVisibleEASYBusComponents();


                EASYBUSFunctions.Functions.ErrorMessages eBusIsValid;
                // The loop repeats only when the user picks Retry and the error is
                // NoEASYBusModuleFound. Retry on any other error, or any other button, leaves the
                // method before anything is subscribed.
                do
                {
                    if (EASYBUSFunctions.Functions.IsBusValid(EasyBusStruktur.ComPorts[COM].Number, ecs_Language, out eBusIsValid))
                    {
                        break;
                    }
                    else
                    {
                        if(EASYBUSFunctions.ErrorReport.ShowMessageBox(eBusIsValid.ToString()) == DialogResult.Retry)
                        {
                            if (eBusIsValid == EASYBUSFunctions.Functions.ErrorMessages.NoEASYBusModuleFound)
                            {
                                continue;
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                } while (true);


                // The extra delay is applied only when the toolbar text parses as an integer.
                // Otherwise the port keeps whatever delay it already had.
                int AdditionalDelayTime = 0;
                if(Int32.TryParse(this.tstbAdditionalDelay.Text,out AdditionalDelayTime))
                {
                    this.EasyBusStruktur.ComPorts[COM].AdditionalDelay = AdditionalDelayTime;
                }
                
                // Only the side effect matters here, because CheckForEBW64E leaves the port on the
                // converter type it detected. Its return value is overwritten two lines down.
                int retValue = CheckForEBW64E(EasyBusStruktur, COM);

                EasyBusStruktur.ComPorts[COM].OpenCom();

                // Unlike the short scan, the ID query here runs between OpenCom and CloseCom on
                // the selected port.
                retValue = EASYBUSFunctions.Functions.GetIDNumber(0);
                EasyBusStruktur.ComPorts[COM].CloseCom();
                // Reading starts only when GetIDNumber(0) returns a negative code other than
                // MastersAndTestMasterFound. Any other value removes the converter and reports
                // that value through GetIDNumberProblemOccured.
                if (retValue < 0 && retValue != (int)ProgrammErrors.MastersAndTestMasterFound)
                {

                    this.Cursor = Cursors.WaitCursor;
                    System.Windows.Forms.Cursor.Show();

                    this.UserControls(false);
                    this.DestroyAllVisibleEASYBusComponents();
                    EasyBusStruktur.ComPorts[COM].DeleteAllModulesAndNodes();
                    EasyBusStruktur.UpdateStruktur(COM);

                    // Each branch below, and the catch block, removes this handler again. Removing
                    // it with a new delegate instance works because delegates compare equal when
                    // target and method match.
                    EasyBusStruktur.ComPorts[COM].evh_AddedNewModule += new EventHandler(this.AddedNewModule);
                    // Recorded so a later error report can name the function that was running.
                    this.ErrorInCallingFunction = ProgrammFunctions.EasyBusGetIDNumber;



                    string errorString;
                    // errorString is read only in the EB_NoAnswer case below, where it is shown as
                    // the detail of SameModulesOnChannel.
                    int Result = this.ReadInModulesAndNodes(true, out errorString);

                    if (Result == (int)ProgrammErrors.MastersAndTestMasterFound)
                    {
                        
                        // A finished, not-running cl_SystemProgress is passed to
                        // __evh_ProgressFinished only when the toolbar is still disabled, so a
                        // progress display that was already closed is not closed twice.
                        if (this.toolStrip1.Enabled != true)
                        {
                            cl_SystemProgress tempSystemProgress = new cl_SystemProgress();
                            tempSystemProgress.IsFinished = true;
                            tempSystemProgress.IsRunning = false;
                            this.__evh_ProgressFinished(tempSystemProgress, null);
                        }

                        this.UserControls(true);
                        EasyBusStruktur.ComPorts[COM].evh_AddedNewModule -= new EventHandler(this.AddedNewModule);
                        ErrorReport.ShowMessageBox(ProgrammErrors.MastersAndTestMasterFound);
                    }
                    
                    else if ( ( Result == (int)ProgrammErrors.EB_FrameOrAddressError ) || ( Result == (int)ProgrammErrors.EB_Busy ) )
                    {
                        if (this.toolStrip1.Enabled != true)
                        {
                            cl_SystemProgress tempSystemProgress = new cl_SystemProgress();
                            tempSystemProgress.IsFinished = true;
                            tempSystemProgress.IsRunning = false;
                            this.__evh_ProgressFinished(tempSystemProgress, null);
                        }

                        this.UserControls(true);
                        EasyBusStruktur.ComPorts[COM].evh_AddedNewModule -= new EventHandler(this.AddedNewModule);

                        this.Cursor = Cursors.Default;
                        System.Windows.Forms.Cursor.Show();
                        ErrorReport.ShowMessageBox("FrameOrAddressError");
                    }
                    else if (Result < 0 & Result != Convert.ToInt32(ProgrammErrors.TestMasterFound))
                    {
                        if (this.toolStrip1.Enabled != true)
                        {
                            cl_SystemProgress tempSystemProgress = new cl_SystemProgress();
                            tempSystemProgress.IsFinished = true;
                            tempSystemProgress.IsRunning = false;
                            this.__evh_ProgressFinished(tempSystemProgress, null);
                        }

                        this.UserControls(true);
                        EasyBusStruktur.ComPorts[COM].evh_AddedNewModule -= new EventHandler(this.AddedNewModule);

                        this.Cursor = Cursors.Default;
                        System.Windows.Forms.Cursor.Show();
                        // After a failed read the port is emptied and the tree is refreshed, so no
                        // partial module list stays visible.
                        EasyBusStruktur.ComPorts[COM].DeleteAll();
                        EasyBusStruktur.UpdateStrukt(COM);
                        // No answer from the bus is reported as identical modules on one channel,
                        // with errorString as the detail.
                        if (Result == (int)ProgrammErrors.EB_NoAnswer)
                        {
                            string[] tempValues = new string[1] { errorString };
                            ErrorReport.ShowMessageBox(ProgrammErrors.SameModulesOnChannel, tempValues);
                        }
                        else
                        {
                            // Any other negative code is converted to the ProgrammErrors enum,
                            // tagged with the calling function and shown in the current language.
                            ErrorReport.SetErrorCode(NeedfulThings.Conversions.NumToEnum<ProgrammErrors>(Result), 0, this.ErrorInCallingFunction.ToString());
                            ErrorReport.LanguageNameInEnglish = this.ecs_Language.ToString();
                            ErrorReport.ShowMessageBox();
                        }
                        
                    }
                    else
                    {
                        Application.DoEvents();

                        if (this.toolStrip1.Enabled != true)
                        {
                            cl_SystemProgress tempSystemProgress = new cl_SystemProgress();
                            tempSystemProgress.IsFinished = true;
                            tempSystemProgress.IsRunning = false;
                            this.__evh_ProgressFinished(tempSystemProgress, null);
                        }

                        this.UserControls(true);
                        EasyBusStruktur.ComPorts[COM].evh_AddedNewModule -= new EventHandler(this.AddedNewModule);

                        this.Cursor = Cursors.Default;
                        System.Windows.Forms.Cursor.Show();

                        // A result of 0 means nothing was read: the converter is removed and
                        // NoEASYBusModuleFound is shown. TestMasterFound removes the converter
                        // without a message, and positive results leave the tree as read.
                        if (Result == 0 || Result == Convert.ToInt32(ProgrammErrors.TestMasterFound))
                        {
                            this.EasyBusStruktur.ComPorts[COM].DeleteConverter();
                            EasyBusStruktur.UpdateStruktur(COM);
                            if (Result != Convert.ToInt32(ProgrammErrors.TestMasterFound))
                            {
                                ErrorReport.ShowMessageBox(ProgrammErrors.NoEASYBusModuleFound);
                            }
                        }
                    }


                }
                else
                {
                    // Reached when the ID query returned a non-negative value or
                    // MastersAndTestMasterFound. That value is formatted with GetIDNumberAsString
                    // for the message.
                    EasyBusStruktur.ComPorts[COM].DeleteConverter();
                    EasyBusStruktur.UpdateStruktur(COM);
                    
                    string [] tempValue = new string[1]{ EASYBUSFunctions.Conversions.GetIDNumberAsString(retValue) };
                    ErrorReport.ShowMessageBox(ProgrammErrors.GetIDNumberProblemOccured, tempValue);
                }

            }
            catch (Exception e1)
            {
                // The catch restores the same state as the normal branches: progress closed,
                // controls enabled, cursor reset and handler removed (only if COM was resolved).
                // It then shows the exception message.
                StackTrace st = new StackTrace(true);
                EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString()
                                   + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString()
                                   + " failed...\n", Assembly.GetExecutingAssembly(), e1, EventLogEntryType.Error);
                if (this.toolStrip1.Enabled != true)
                {
                    cl_SystemProgress tempSystemProgress = new cl_SystemProgress();
                    tempSystemProgress.IsFinished = true;
                    tempSystemProgress.IsRunning = false;
                    this.__evh_ProgressFinished(tempSystemProgress, null);
                }
                this.UserControls(true);
                this.Cursor = Cursors.Default;
                if (COM >= 0)
                {
                    EasyBusStruktur.ComPorts[COM].evh_AddedNewModule -= new EventHandler(this.AddedNewModule);
                }
                MessageBox.Show(e1.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Handles the Click event of the bIcon_Scan1_10 control.
        /// Read all modules with only the first 10 Bit of the frame and don't show the transformer version in the UI
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void bIcon_Scan1_10_Click(object sender, System.EventArgs e)
        {
            // Same flow as bIcon_Scan_Click, with these differences: the converter is removed on
            // each failed validation, no additional delay is applied, the ID query is not wrapped
            // in OpenCom and CloseCom, and ReadInModulesAndNodes is called with false and no error
            // string.
            short COM = -1;
            try
            {
                ErrorReport.XMLPathAndFileName = XMLPath + "HauptMenü.XML";

                COM = this.EasyBusStruktur.GetComPortIndex(HM_EinstellungenCOMPortSelection.SelectedItem.ToString());
                EasyBusStruktur.ComPorts[COM].DeleteAll();
                this.DestroyAllVisibleEASYBusComponents();


                Functions.ErrorMessages eBusIsValid;
                do
                {
                    if (EASYBUSFunctions.Functions.IsBusValid(EasyBusStruktur.ComPorts[COM].Number, ecs_Language, out eBusIsValid))
                    {
                        break;                        
                    }
                    else
                    {
                        // Each failed validation removes the converter and refreshes the tree
                        // before the user is asked, whichever button is then chosen.
                        EasyBusStruktur.ComPorts[COM].DeleteConverter();
                        EasyBusStruktur.UpdateStruktur(COM);

                        if(EASYBUSFunctions.ErrorReport.ShowMessageBox(eBusIsValid.ToString()) == DialogResult.Retry)
                        {
                            if (eBusIsValid == EASYBUSFunctions.Functions.ErrorMessages.NoEASYBusModuleFound)
                            {
                                continue;
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                } while (true);

                // As in the full scan, only the converter probe's effect is kept, and retValue is
                // replaced by the ID query.
                int retValue = CheckForEBW64E(EasyBusStruktur, COM);

                retValue = EASYBUSFunctions.Functions.GetIDNumber(0);

                if (retValue < 0 && retValue != (int)ProgrammErrors.MastersAndTestMasterFound)
                {
                    this.Cursor = Cursors.WaitCursor;
                    System.Windows.Forms.Cursor.Show();

                    this.UserControls(false);
                    // DoEvents between the clearing steps lets the form repaint after each change
                    // to the panels and tree.
                    Application.DoEvents();
                    this.DestroyAllVisibleEASYBusComponents();
                    Application.DoEvents();
                    EasyBusStruktur.ComPorts[COM].DeleteAllModulesAndNodes();
                    Application.DoEvents();
                    EasyBusStruktur.UpdateStruktur(COM);
                    Application.DoEvents();

                    EasyBusStruktur.ComPorts[COM].evh_AddedNewModule += new EventHandler(this.AddedNewModule);
                    this.ErrorInCallingFunction = ProgrammFunctions.EasyBusGetIDNumber;


                    int Result = this.ReadInModulesAndNodes(false);

                    // The cursor is reset right after reading, before any branch, so every outcome
                    // below leaves the default cursor.
                    this.Cursor = Cursors.Default;
                    System.Windows.Forms.Cursor.Show();

                    if (Result == (int)ProgrammErrors.MastersAndTestMasterFound)
                    {
                        if (this.toolStrip1.Enabled != true)
                        {
                            cl_SystemProgress tempSystemProgress = new cl_SystemProgress();
                            tempSystemProgress.IsFinished = true;
                            tempSystemProgress.IsRunning = false;
                            this.__evh_ProgressFinished(tempSystemProgress, null);
                        }

                        this.UserControls(true);
                        EasyBusStruktur.ComPorts[COM].evh_AddedNewModule -= new EventHandler(this.AddedNewModule);

                        ErrorReport.ShowMessageBox(ProgrammErrors.MastersAndTestMasterFound);
                    }
                    else if ((Result == (int)ProgrammErrors.EB_FrameOrAddressError) || (Result == (int)ProgrammErrors.EB_Busy))
                    {
                        if (this.toolStrip1.Enabled != true)
                        {
                            cl_SystemProgress tempSystemProgress = new cl_SystemProgress();
                            tempSystemProgress.IsFinished = true;
                            tempSystemProgress.IsRunning = false;
                            this.__evh_ProgressFinished(tempSystemProgress, null);
                        }

                        this.UserControls(true);
                        EasyBusStruktur.ComPorts[COM].evh_AddedNewModule -= new EventHandler(this.AddedNewModule);

                        ErrorReport.ShowMessageBox("FrameOrAddressError");
                    }
                    else if (Result < 0)
                    {
                        if (this.toolStrip1.Enabled != true)
                        {
                            cl_SystemProgress tempSystemProgress = new cl_SystemProgress();
                            tempSystemProgress.IsFinished = true;
                            tempSystemProgress.IsRunning = false;
                            this.__evh_ProgressFinished(tempSystemProgress, null);
                        }

                        this.UserControls(true);
                        EasyBusStruktur.ComPorts[COM].evh_AddedNewModule -= new EventHandler(this.AddedNewModule);
                        ErrorReport.SetErrorCode(NeedfulThings.Conversions.NumToEnum<ProgrammErrors>(Result), 0, this.ErrorInCallingFunction.ToString());
                        ErrorReport.LanguageNameInEnglish = this.ecs_Language.ToString();
                        ErrorReport.ShowMessageBox();
                    }
                    else
                    {

                        Application.DoEvents();


                        if (this.toolStrip1.Enabled != true)
                        {
                            cl_SystemProgress tempSystemProgress = new cl_SystemProgress();
                            tempSystemProgress.IsFinished = true;
                            tempSystemProgress.IsRunning = false;
                            this.__evh_ProgressFinished(tempSystemProgress, null);
                        }

                        this.UserControls(true);
                        EasyBusStruktur.ComPorts[COM].evh_AddedNewModule -= new EventHandler(this.AddedNewModule);
                        // Only a result of 0 is treated as "nothing found". Every other
                        // non-negative result leaves the modules that were read in the tree.
                        if (Result == 0)
                        {
                            this.EasyBusStruktur.ComPorts[COM].DeleteConverter();
                            EasyBusStruktur.UpdateStruktur(COM);
                            ErrorReport.ShowMessageBox(ProgrammErrors.NoEASYBusModuleFound);
                        }
                    }
                }
                else
                {
                    EasyBusStruktur.ComPorts[COM].DeleteConverter();
                    EasyBusStruktur.UpdateStruktur(COM);

                    string[] tempValue = new string[1] { EASYBUSFunctions.Conversions.GetIDNumberAsString(retValue) };
                    ErrorReport.ShowMessageBox(ProgrammErrors.GetIDNumberProblemOccured, tempValue);
                }
            }


            catch (Exception e1)
            {
                StackTrace st = new StackTrace(true);
                EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString()
                                   + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString()
                                   + " failed...\n", Assembly.GetExecutingAssembly(), e1, EventLogEntryType.Error);
                if (this.toolStrip1.Enabled != true)
                {
                    cl_SystemProgress tempSystemProgress = new cl_SystemProgress();
                    tempSystemProgress.IsFinished = true;
                    tempSystemProgress.IsRunning = false;
                    this.__evh_ProgressFinished(tempSystemProgress, null);
                }
                this.UserControls(true);
                this.Cursor = Cursors.Default;
                if (COM >= 0)
                {
                    EasyBusStruktur.ComPorts[COM].evh_AddedNewModule -= new EventHandler(this.AddedNewModule);
                }
                MessageBox.Show(e1.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        /// <summary>
        /// Probes which converter is on the port. It switches to converter 7 and asks for an
        /// address; if the answer is one of the listed error codes, it switches to converter 6 and
        /// sends a test-master search. Unless that search returns -23, it finally switches to
        /// converter 1. The code of the last bus call is returned, and -23 is returned when the
        /// structure or port list is null or the index is larger than ComPortCount.
        /// </summary>
        private int CheckForEBW64E(cl_EasyBusStruktur inStruktur, int inComPortIndex)
        {
            int retValue = -23;
            if (inStruktur != null && inStruktur.ComPorts != null && inComPortIndex <= inStruktur.ComPortCount)
            {
                // The port is opened only around each single call and closed right after, so it is
                // closed again when this method returns normally.
                inStruktur.ComPorts[inComPortIndex].ChangeConverter(7);
                inStruktur.ComPorts[inComPortIndex].OpenCom();
                retValue = EASYBUSFunctions.Functions.GetAddress(-1);
                EasyBusStruktur.ComPorts[inComPortIndex].CloseCom();
                // Any answer outside this set leaves the port on converter 7, and that answer is
                // returned.
                if (-34 == retValue
                                 || -29 == retValue
                                 || -32 == retValue
                                 || -35 == retValue
                                 || -25 == retValue
                                 || -23 == retValue)
                {
                    inStruktur.ComPorts[inComPortIndex].ChangeConverter(6);
                    inStruktur.ComPorts[inComPortIndex].OpenCom();
                    short wrongGetAddressResponse = 0;
                    int transformerVersion = -1;
                    double commandVersion = 0;
                    // The test-master search goes to address 4092. The three ref outputs are not
                    // used after the call; only its return code decides the converter.
                    retValue = EASYBUSFunctions.Functions.Transmit(4092, EASYBUSCommands.EBTransmitFunktion.EBSendTEST_MASTER_FIND, ref wrongGetAddressResponse, ref commandVersion, ref transformerVersion);
                    inStruktur.ComPorts[inComPortIndex].CloseCom();
                    // An answer of -23 leaves the port on converter 6. Any other answer selects
                    // converter 1.
                    if (-23 != retValue)
                    {
                        inStruktur.ComPorts[inComPortIndex].ChangeConverter(1);
                    }
                }
            }
            return retValue;
        }
    }
}
