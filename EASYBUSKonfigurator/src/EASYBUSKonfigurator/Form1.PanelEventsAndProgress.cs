/*
 * Handles user actions and device events on the main window: EasyBus address changes, adding found
 * modules to the bus tree, program-mode and view menu toggles, progress-bar display and a full
 * scan of modules and nodes on the selected COM port. Long operations run in background objects,
 * while the UI thread pumps messages with Application.DoEvents until a finished or running flag
 * changes. Progress from cl_SystemProgress objects goes through the __evh_Progress* handlers into
 * the progress_* helpers. Those helpers drive pb_ProgressBar and l_Progress and switch the user
 * controls off and back on. ReadInModulesAndNodes opens and closes the port around each bus step
 * and records errors in the shared this.Error field.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Collections.Generic;
using XML_Helper;
using ErrorLogging;
using Functions = EASYBUSFunctions.Functions;
using EASYBUSCommands;
using EASYBUSFunctions;
using System.Reflection;
using System.Diagnostics;
using EASYBUS_XML_Parser;
using EasyBusElemente;
using EASYBUSKonfiguratorSettings;
using NeedfulThings;
using Conversions = EASYBUSFunctions.Conversions;

namespace EasybusKonfigurator
{
    public partial class Form1 : Form
    {
        #region eh_Users of EasyBusElemente
        /// <summary>
        /// Change EasyBus Address
        /// </summary>
        private void __evh_AddressChanged(object sender, EventArgs e)
        {
            // Any exception in the address-change sequence is caught below and written to the
            // event log, so it is never shown to the caller.
            try
            {
                // A new background job is created for each change; its ProcessFinished flag is
                // polled below to learn when the change is done.
                EasybusKonfigurator.Form1.ChangeAddressInBackground ChangeAddress = new ChangeAddressInBackground();

                // The sender carries an object array: ID number, the old address, then the new
                // address.
                object[] objArray = (object[])sender;
                // Convert.ToInt16 throws an OverflowException for values outside the short range;
                // such input ends in the catch block.
                int tmp_int_IDNumber_to_change = System.Convert.ToInt32(objArray[0]);
                short tmp_int_Old_Address = System.Convert.ToInt16(objArray[1]);
                short tmp_int_New_Address = System.Convert.ToInt16(objArray[2]);

                // The selected item text such as "COM3" becomes "3" and then 3. The value that
                // IsComPortAttached returns is used as the index into ComPorts here and for the
                // background job.
                short tmp_int_UserSelectedCOMPort = this.EasyBusStruktur.IsComPortAttached(System.Convert.ToInt16(this.HM_EinstellungenCOMPortSelection.SelectedItem.ToString().Replace("COM", "")));

                this.EasyBusStruktur.ComPorts[tmp_int_UserSelectedCOMPort].CloseCom();

                string tmp_Label;
                // The label text holds the placeholders %/String1/% to %/String3/%, which are
                // filled in below with the ID number, the old address and the new address.
                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPath + "HauptMenü", "AdresseWirdGeändert", ecs_Language.ToString(), out tmp_Label);

                // The bar starts as a marquee because no percentage is known yet;
                // ChangeAddress_evh_ProcessUpdate switches it to Continuous once a non-zero value
                // arrives.
                this.pb_ProgressBar.Style = ProgressBarStyle.Marquee;
                this.pb_ProgressBar.Visible = true;

                // For example, with an old address of 5 and a new address of 7, "%/String2/%"
                // becomes "5" and "%/String3/%" becomes "7", while %/String1/% gets the formatted
                // ID number.
                this.l_Progress.Text = tmp_Label.Replace("%/String1/%", Conversions.GetIDNumberAsString(tmp_int_IDNumber_to_change)).Replace("%/String2/%", tmp_int_Old_Address.ToString()).Replace("%/String3/%", tmp_int_New_Address.ToString());
                this.l_Progress.Visible = true;

                ChangeAddress.StartProcessInBackground(tmp_int_UserSelectedCOMPort, tmp_int_IDNumber_to_change,
                                            tmp_int_Old_Address, tmp_int_New_Address, this.EasyBusStruktur);

                ChangeAddress.evh_ProcessUpdate += new EventHandler(this.ChangeAddress_evh_ProcessUpdate);
                // This loop spins without sleeping and pumps the message queue on each pass, so
                // progress events and repaints are handled while the form stays disabled and shows
                // the wait cursor.
                while (ChangeAddress.ProcessFinished == false)
                {
                    this.Cursor = Cursors.WaitCursor;
                    this.Enabled = false;
                    System.Windows.Forms.Application.DoEvents();
                }

                // Removing a freshly created delegate works because delegate equality compares the
                // target and the method, not the instance.
                ChangeAddress.evh_ProcessUpdate -= new EventHandler(this.ChangeAddress_evh_ProcessUpdate);

                this.Enabled = true;

                // The module view exists only while it is open, so it is notified of the new
                // address only when the field is set.
                if (this.vis_EasybusModule != null)
                {
                    this.vis_EasybusModule.AddressChanged();
                }

                this.pb_ProgressBar.Visible = false;
                this.l_Progress.Text = "";
                this.l_Progress.Visible = false;

                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                // Frame 0 of a StackTrace created here is this handler itself. The logged line
                // number is therefore where the trace was built, and the failure details come from
                // ex.
                StackTrace st = new StackTrace(true);
                EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: "
                                                        + st.GetFrame(0).GetFileName() + " in Line: "
                                                        + st.GetFrame(0).GetFileLineNumber().ToString()
                                                        + " failed...\n",
                                                        Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// See "__evh_AddressChanged"
        /// </summary>
        private void ChangeAddress_evh_ProcessUpdate(Object sender, EventArgs e)
        {
            // The sender is a boxed percentage. 0 means the progress is unknown and shows a
            // marquee; any other value is written to Value, which must lie within the bar's
            // Minimum to Maximum range or ProgressBar throws.
            int tmp_int_PercentageComplete = System.Convert.ToInt32(sender);

            this.pb_ProgressBar.Visible = true;

            if (tmp_int_PercentageComplete == 0)
            {
                this.pb_ProgressBar.Style = ProgressBarStyle.Marquee;
            }
            else
            {
                // The style is only assigned when it differs, so repeated updates leave the
                // continuous bar alone and only Value changes.
                if (this.pb_ProgressBar.Style != ProgressBarStyle.Continuous)
                {
                    this.pb_ProgressBar.Style = ProgressBarStyle.Continuous;
                }

                this.pb_ProgressBar.Value = tmp_int_PercentageComplete;
            }
        }

        /// <summary>
        /// for GUI
        /// </summary>
        private void AddedNewModule(object sender, EventArgs e)
        {
            // The sender is a cl_ModuleFound that carries the port number, the ID number and the
            // address of the module to show in the tree.
            EASYBUSFunctions.cl_ModuleFound NewModuleArgs = (EASYBUSFunctions.cl_ModuleFound)sender;

            // When called from a worker thread, the node is added through Invoke, which runs
            // AddNode on the tree's UI thread and blocks until it returns; on the UI thread it is
            // added directly.
            if (this.EasyBusStruktur.InvokeRequired)
            {
                EasybusKonfigurator.Form1.AddTreeNode atn = new EasybusKonfigurator.Form1.AddTreeNode(this.EasyBusStruktur.AddNode);
                this.Invoke(atn, new object[] { NewModuleArgs.ComPortNumber, NewModuleArgs.IDNumber, NewModuleArgs.Address });

                System.Windows.Forms.Application.DoEvents();
            }
            else
            {
                this.EasyBusStruktur.AddNode(NewModuleArgs.ComPortNumber, NewModuleArgs.IDNumber, NewModuleArgs.Address);
            }
        }
        
        /// <summary>
        /// Backend
        /// </summary>
        private void FoundNewModule(object sender, EventArgs e)
        {
            // The controls are locked while modules are being added; UserControls(true) is called
            // again from ProgressErrorOccurred, __evh_ProgressFinished and
            // progress_HideProgressBar.
            UserControls(false);
            EASYBUSFunctions.cl_ModuleFound NewModuleArgs = (EASYBUSFunctions.cl_ModuleFound)sender;
            short ComPort = NewModuleArgs.ComPortNumber;
            // GetComPortIndex maps the port number carried by the event to its position in the
            // ComPorts array, and that position selects the port whose module list receives the
            // module.
            short ComPortArrayNumber = EasyBusStruktur.GetComPortIndex(ComPort);

            EasyBusStruktur.ComPorts[ComPortArrayNumber].AddModule(NewModuleArgs.IDNumber, NewModuleArgs.Address, NewModuleArgs.ModuleName);
        }

        private void ChangedConverter(object sender, EventArgs e)
        {
            // The sender is a short array: element 0 is the port number, which is mapped to an
            // array index, and element 1 is the converter value passed to ChangeConverter.
            short[] IncomingArgs = (short[])sender;

            short tmp_GetComPortIndex = EasyBusStruktur.GetComPortIndex(IncomingArgs[0]);
            EasyBusStruktur.ComPorts[tmp_GetComPortIndex].ChangeConverter(IncomingArgs[1]);

            System.Windows.Forms.Application.DoEvents();
        }

        private void ProgressErrorOccurred(object sender, EventArgs e)
        {
            UserControls(true);
        }

        public string GetLastError(bool ShowMessageBox)
        {
            // The language is set before the message is read, so the returned text and the dialog
            // use the current UI language.
            ErrorReport.LanguageNameInEnglish = ecs_Language.ToString();
            // The message is captured before the optional dialog and returned whether or not the
            // dialog is shown.
            string tmp_str_ErrorMessageBox = ErrorReport.ErrorMessageBoxMessage;

            if (ShowMessageBox == true)
            {
                //show Error Dialog
                ErrorReport.ShowMessageBox();
            }

            return tmp_str_ErrorMessageBox;
        }

        private string GetProgrammError(EASYBUSCommands.Programmfehler param_FehlerMeldungen)
        {
            // Returns an empty string when no XML path is set or the directory is missing;
            // otherwise the error enum's name is the label key.
            if (this.XMLPath != null)
            {
                if (Directory.Exists(this.XMLPath))
                {
                    string tmp_Label;
                    XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPath + "HauptMenü.XML",
                                                             param_FehlerMeldungen.ToString(),
                                                             ecs_Language.ToString(),
                                                             out tmp_Label);

                    return tmp_Label;
                }
            }

            return "";
        }

        private string GetProgrammErrorCaption(EASYBUSCommands.Programmfehler param_FehlerMeldungen)
        {
            if (this.XMLPath != null)
            {
                if (Directory.Exists(this.XMLPath))
                {
                    string tmp_Label;
                    // The caption key is the error enum's name prefixed with "CAPTION"; for a
                    // member named X the key is "CAPTIONX".
                    XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPath + "HauptMenü.XML",
                                                             "CAPTION" + param_FehlerMeldungen.ToString(),
                                                             ecs_Language.ToString(), out tmp_Label);
                    return tmp_Label;
                }
            }

            return "";
        }
        #endregion

        #region eventhandler FormEfects
        private void tsmi_Mode_ExpertMode_Click(object sender, EventArgs e)
        {
            // The normal-mode item is set to the opposite of the expert item's Checked state, so
            // exactly one of the two stays checked before the menus are updated.
            if (this.HM_EinstellungenProgrammModeExpert.Checked)
            {
                this.HM_EinstellungenProgrammModeNormal.Checked = false;
            }
            else
            {
                this.HM_EinstellungenProgrammModeNormal.Checked = true;
            }
            SetProgramMenueMode();
        }

        private void tsmi_Mode_NormalMode_Click(object sender, EventArgs e)
        {
            // This mirrors the expert handler: the expert item is set to the opposite of the
            // normal item's state, then the menu visibility is applied.
            if (this.HM_EinstellungenProgrammModeNormal.Checked)
            {
                this.HM_EinstellungenProgrammModeExpert.Checked = false;
            }
            else
            {
                this.HM_EinstellungenProgrammModeExpert.Checked = true;
            }
            SetProgramMenueMode();
        }
        
        private void SetProgramMenueMode()
        {
            // Expert mode shows the EB3000, advanced-settings and handling menus, and normal mode
            // hides them; the choice is also stored in ProgrammInformation.ExtendedProgrammMode.
            if (this.HM_EinstellungenProgrammModeExpert.Checked)
            {
                this.HM_EB3000.Visible = true;
                this.HM_EinstellungenErweitert.Visible = true;
                this.HM_Handling.Visible = true;
            }
            else
            {
                this.HM_EB3000.Visible = false;
                this.HM_EinstellungenErweitert.Visible = false;
                this.HM_Handling.Visible = false;
            }

            ProgrammInformation.ExtendedProgrammMode = this.HM_EinstellungenProgrammModeExpert.Checked;
        }

        private void tsmi_AnsichtDetails_Click(object sender, EventArgs e)
        {
            // The four view items use their Image as a check mark, so a null image means "not
            // selected". Clicking the selected item does nothing, and a new selection clears the
            // other three and shows the "CheckedItem" image.
            if (this.HM_ViewDetailed.Image == null)
            {
                this.HM_ViewMinimal.Image = null;
                this.HM_ViewUltra.Image = null;
                this.HM_ViewRecommended.Image = null;
                this.HM_ViewDetailed.Image = this.EasyBusStruktur.StrukturImageList.Images[this.EasyBusStruktur.StrukturImageList.Images.IndexOfKey("CheckedItem")];

                // When no COM port is selected, SelectedItem is null and ToString throws; the
                // catch then applies the view with an empty port name.
                try
                {
                    this.EasyBusStruktur.ViewSettingsDetailed(this.HM_EinstellungenCOMPortSelection.SelectedItem.ToString());
                }
                catch
                {
                    this.EasyBusStruktur.ViewSettingsDetailed("");
                }

                ProgrammInformation.ViewSettings = EasybusKonfigurator.ViewSettings.Detailed;
            }
        }

        private void tsmi_AnsichtMinimal_Click(object sender, EventArgs e)
        {
            // This works like the detailed view: it runs only when the item is not already marked,
            // then sets the check image, applies the minimal view and stores the choice.
            if (this.HM_ViewMinimal.Image == null)
            {
                this.HM_ViewDetailed.Image = null;
                this.HM_ViewUltra.Image = null;
                this.HM_ViewRecommended.Image = null;
                this.HM_ViewMinimal.Image = this.EasyBusStruktur.StrukturImageList.Images[this.EasyBusStruktur.StrukturImageList.Images.IndexOfKey("CheckedItem")];

                try
                {
                    this.EasyBusStruktur.ViewSettingsMinimal(this.HM_EinstellungenCOMPortSelection.SelectedItem.ToString());
                }
                catch
                {
                    this.EasyBusStruktur.ViewSettingsMinimal("");
                }

                ProgrammInformation.ViewSettings = EasybusKonfigurator.ViewSettings.Minimal;
            }
        }

        private void tsmi_AnsichtEmpfohlen_Click(object sender, EventArgs e)
        {
            // This works like the other view items, but applies the recommended view and stores
            // ViewSettings.Recommended.
            if (this.HM_ViewRecommended.Image == null)
            {
                this.HM_ViewMinimal.Image = null;
                this.HM_ViewDetailed.Image = null;
                this.HM_ViewUltra.Image = null;
                this.HM_ViewRecommended.Image = this.EasyBusStruktur.StrukturImageList.Images[this.EasyBusStruktur.StrukturImageList.Images.IndexOfKey("CheckedItem")];

                try
                {
                    this.EasyBusStruktur.ViewSettingsRecommended(this.HM_EinstellungenCOMPortSelection.SelectedItem.ToString());
                }
                catch
                {
                    this.EasyBusStruktur.ViewSettingsRecommended("");
                }

                ProgrammInformation.ViewSettings = EasybusKonfigurator.ViewSettings.Recommended;
            }
        }

        private void tsmi_AnsichtUltra_Click(object sender, EventArgs e)
        {
            // The "Ultra" view is applied as a user-defined view with all four flags set to true
            // and is stored as ViewSettings.UserDefined.
            if (this.HM_ViewUltra.Image == null)
            {
                this.HM_ViewMinimal.Image = null;
                this.HM_ViewDetailed.Image = null;
                this.HM_ViewRecommended.Image = null;
                this.HM_ViewUltra.Image = this.EasyBusStruktur.StrukturImageList.Images[this.EasyBusStruktur.StrukturImageList.Images.IndexOfKey("CheckedItem")];

                try
                {
                    this.EasyBusStruktur.ViewSettingsUser(this.HM_EinstellungenCOMPortSelection.SelectedItem.ToString(), true, true, true, true);
                }
                catch
                {
                    this.EasyBusStruktur.ViewSettingsUser("", true, true, true, true);
                }

                ProgrammInformation.ViewSettings = EasybusKonfigurator.ViewSettings.UserDefined;
            }
        }

        #endregion

        #region eventhandlers progress context's myself

        private void __evh_ProgressBusy(object sender, EventArgs e)
        {
            // The sender carries the style, text and flags of the long-running job. A running job
            // locks the controls; the bar is then reset to 0 and shown with the job's text.
            cl_SystemProgress Progress = (cl_SystemProgress)sender;

            if (Progress.IsRunning == true)
            {
                UserControls(false);
            }

            progress_ChangeProgressBarStyle(Progress.Style);
            progress_InitializeProgressBar(Progress.Text);
        }
        private void __evh_ProgressUpdate(object sender, EventArgs e)
        {
            cl_SystemProgress Progress = (cl_SystemProgress)sender;

            // With AutoUpdate, Percentage is an increment added to the current value; without it,
            // Percentage is the absolute value, clamped before it is shown.
            if (Progress.AutoUpdate == true)
            {
                progress_IncreaseProgressBar(Progress.Percentage, Progress.Text);
            }
            else
            {
                progress_UpdateProgressBar(Progress.Percentage, Progress.Text);
            }
        }
        private void __evh_ProgressFinished(object sender, EventArgs e)
        {
            cl_SystemProgress Progress = (cl_SystemProgress)sender;

            // The bar is hidden and the controls are released only when IsFinished is set; the
            // cursor is reset and shown in every case.
            if (Progress.IsFinished == true)
            {
                progress_HideProgressBar();
                UserControls(true);
            }

            this.Cursor = Cursors.Default;
            System.Windows.Forms.Cursor.Show();
        }

        private void progress_ChangeProgressBarStyle(ProgressBarStyle pbs)
        {
            this.pb_ProgressBar.Style = pbs;
        }
        /// <summary>
        /// Locks the controls, shows the text, and starts the bar from 0 so that later increments
        /// count from empty.
        /// </summary>
        private void progress_InitializeProgressBar(string param_str_TextToDisplay)
        {
            UserControls(false);
            progress_InitializeText(param_str_TextToDisplay);

            this.pb_ProgressBar.Value = 0;
            this.pb_ProgressBar.Enabled = true;
            this.pb_ProgressBar.Visible = true;
        }
        private void progress_UpdateProgressBar(Int16 Increase, string param_str_TextToDisplay)
        {
            // Clamps the value into 0..100 before it is assigned: -5 becomes 1 rather than 0, 150
            // becomes 100, and 40 is kept.
            if (Increase < 0)
            {
                Increase = 1;
            }
            else if (Increase > 100)
            {
                Increase = 100;
            }

            this.pb_ProgressBar.Value = Increase;
            progress_UpdateText(param_str_TextToDisplay);
        }
        private void progress_IncreaseProgressBar(Int16 Increase, string param_str_TextToDisplay)
        {
            // Adds the increment while the sum stays at or below 100, e.g. 90 plus 5 gives 95.
            // With 98 plus 5, a marquee bar wraps to 0 and a continuous bar stops at 100.
            if (this.pb_ProgressBar.Value + Increase <= 100)
            {
                this.pb_ProgressBar.Value += Increase;
            }
            else if (this.pb_ProgressBar.Style == ProgressBarStyle.Marquee)
            {
                this.pb_ProgressBar.Value = 0;
            }
            else
            {
                this.pb_ProgressBar.Value = 100;
            }

            progress_UpdateText(param_str_TextToDisplay);
        }
        private void progress_HideProgressBar()
        {
            // Value is reset to 0 so the next run, by initialize or by increments, starts from an
            // empty bar.
            this.pb_ProgressBar.Enabled = false;
            this.pb_ProgressBar.Visible = false;

            this.pb_ProgressBar.Value = 0;

            progress_HideText();
            UserControls(true);
        }
        private void progress_InitializeText(string param_str_TextToDisplay)
        {
            this.l_Progress.Enabled = true;
            this.l_Progress.Text = param_str_TextToDisplay;
            this.l_Progress.Visible = true;
        }
        private void progress_UpdateText(string param_str_TextToDisplay)
        {
            // An empty text keeps the previous label, so percentage-only updates do not erase the
            // current message.
            if (param_str_TextToDisplay != "")
            {
                this.l_Progress.Text = param_str_TextToDisplay;
            }
        }
        private void progress_HideText()
        {
            // Clears the progress label after hiding it, so a later initialize sets new text
            // instead of keeping the old.
            this.l_Progress.Visible = false;
            this.l_Progress.Enabled = false;
            this.l_Progress.Text = "";
        }

        #endregion

        #region Transfere EB3000 Settings
        /// <summary>
        /// Copies the three EB3000 menu checks into the open EB3000 view, when there is one, and
        /// always into ProgrammInformation. The keep-display-time check is inverted, so a checked
        /// item turns deleting the display time off.
        /// </summary>
        private void ChangeEB3000Settings()
        {
            System.Windows.Forms.Application.DoEvents();
            if (this.vis_EB3000 != null)
            {
                this.vis_EB3000.DeleteDisplayTimeWhenDeletingModule = !HM_EB3000_KeepDisplayTime.Checked;
                this.vis_EB3000.AskWhenOverwritingAttachedModule = HM_EB3000_AskWhenOverwriting.Checked;
                this.vis_EB3000.AutomaticallyOverwriteAttachedModule = HM_EB3000_AllowOverwrite.Checked;
            }

            ProgrammInformation.EB3000_AllowOverwritingChannel = HM_EB3000_AllowOverwrite.Checked;
            ProgrammInformation.EB3000_AskWhenOverwritingChannel = HM_EB3000_AskWhenOverwriting.Checked;
            ProgrammInformation.EB3000_KeepDisplayTime = HM_EB3000_KeepDisplayTime.Checked;
        }
        #endregion


        #region Function
        // Align ModuleList
        private int ReadInModulesAndNodes(bool param_b_DoNotReadWholeBus)
        {
            // This overload runs the same scan and throws away the ID of the module that did not
            // respond.
            string WronglyReadOutModule;
            return ReadInModulesAndNodes(param_b_DoNotReadWholeBus, out WronglyReadOutModule);
        }

        /// <summary>
        /// Returns a negative error code, -47 or an ErrorReport value when a step fails or is
        /// declined. On success it returns the node count in the high byte and the module count in
        /// the low byte, e.g. 2 nodes and 5 modules give 517. The out string holds the ID of the
        /// module whose data was being read last.
        /// </summary>
        private int ReadInModulesAndNodes(bool param_b_DoNotReadWholeBus, out string out_str_IDNumberThatDoesNotRespond)
        {
            out_str_IDNumberThatDoesNotRespond = "";

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            System.Windows.Forms.Cursor.Show();
            System.Windows.Forms.Application.DoEvents();

            DateTime tmp_DT_SeekTimeStart = System.DateTime.Now;

            //List Nodes
            if (this.EasyBusStruktur.ImagePath == null || this.EasyBusStruktur.ImagePath == "")
            {
                this.EasyBusStruktur.Nodes.Clear();
                this.EasyBusStruktur.ImagePath = GetImagePath();
            }

            //List Modules
            string tmp_Label;
            string tmp_Label2;
            int tmp_int_ModuleCount = 0;
            short ReceiveLength = 0;
            double tmp_dbl_Difference = 0;

            short tmp_UserSelectedComPortIndex = EasyBusStruktur.GetComPortIndex(HM_EinstellungenCOMPortSelection.SelectedItem.ToString());
            // With a transformer already connected, the stored modules and nodes are discarded.
            // Otherwise the converter is prepared, the bus master is searched for, and its extra
            // delay and converter settings are applied to the port.
            if (this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].IsTransformerConnected == true)
            {
                this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].DeleteAllModulesAndNodes();
            }
            else
            {
                this.ErrorInCallingFunction = ErrorReport.ProgrammFunctions.EB_ReadInModulesAndNodes;
                // Any converter other than RS232 is switched to EB3000 before the tree is updated
                // and the port is opened for the bus-master search.
                if (this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].ConverterType != EasyBusConverter.RS232)
                {
                    this.Error = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].ChangeConverter("EB3000", EasyBusConverter.EB3000);
                }
                this.EasyBusStruktur.UpdateStrukt(tmp_UserSelectedComPortIndex);
                this.Error = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].OpenCom();
                if (this.Error >= 0)
                {
                    EASYBUSCommands.BusMaster BusMaster;

                    this.Error = Functions.SearchEasyBusMaster(out BusMaster);

                    if (BusMaster != null)
                    {
                        // The bus master's extra delay is added to the port's current delay, not
                        // assigned to it. A name containing "EBUW232" updates the transformer with
                        // the part before the first space, e.g. "EBUW232 A" gives "EBUW232".
                        if (BusMaster.AdditionalDelay != 0 || BusMaster.OverwriteConverterType == true)
                        {
                            if (BusMaster.AdditionalDelay != 0)
                            {
                                this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].AdditionalDelay += BusMaster.AdditionalDelay;
                            }

                            if (BusMaster.Name.Contains("EBUW232") == true)
                            {
                                this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].ChangeTransformer(BusMaster.Name.Remove(BusMaster.Name.IndexOf(" ")), BusMaster.ProductRevision, BusMaster.SupportsRemoteInquiry);
                            }

                            // The port is closed around the converter change and opened again with
                            // the converter type the bus master reports.
                            if (BusMaster.OverwriteConverterType == true)
                            {
                                this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].CloseCom();
                                this.Error = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].ChangeConverter((short)BusMaster.ConverterType);
                                this.Error = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].OpenCom();
                            }
                        }
                    }
                    // The port is closed again after the search, so the next step opens it afresh.
                    this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].CloseCom();
                }
            }

            // In the transformer-connected branch this.Error is not assigned here, so its current
            // value decides whether the scan runs.
            if (this.Error >= 0)
            {
                // The port's long-running progress events are routed into this form's progress
                // handlers during the scans below.
                this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].evh_InitializeLongRunningProgress += new EventHandler(this.__evh_ProgressBusy);
                this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].evh_UpdateLongRunningProgress += new EventHandler(this.__evh_ProgressUpdate);
                this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].evh_LeaveLongRunningProgress += new EventHandler(this.__evh_ProgressFinished);

                bool tmp_b_AlarmStatusReportIsSupported;

                int tmp_int_AdditionalDelay = 0;
                // The extra delay from the toolbar text box replaces the port's delay only when
                // the text parses as an integer; otherwise the current delay is kept.
                if (int.TryParse(this.tstbAdditionalDelay.Text, out tmp_int_AdditionalDelay) == true)
                {
                    this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].AdditionalDelay = tmp_int_AdditionalDelay;
                }
                // Returns the number of modules found, or a negative error that is passed on at
                // once. The out flag is checked at the end to show the alarm-status message.
                Int16 ID = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].ScanForModulesInBackground(param_b_DoNotReadWholeBus, out tmp_b_AlarmStatusReportIsSupported, this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].AdditionalDelay);
                short NumberOfDetectedModules = 0;
                if (ID >= 0)
                {
                    NumberOfDetectedModules = ID;
                }
                else
                {
                    return ID;
                }

                this.Error = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].OpenCom();
                if (this.Error < 0)
                {
                    return this.Error;
                }

                // The node scan runs on the port opened just above, and a negative result is
                // returned as the error.
                Int16 NumberOfDetectedNodes = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].ScanForNodesInBackground(false, this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].AdditionalDelay);
                this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].CloseCom();
                if (NumberOfDetectedNodes < 0)
                {
                    return NumberOfDetectedNodes;
                }

                // When nodes exist but no alarm-capable transformer is connected, the converter is
                // switched to EB3000 and the repeater function is turned off before the modules
                // are queried. A converter marked Not_Supported instead shows a message and
                // returns -47.
                if (NumberOfDetectedNodes > 0)
                {
                    if ((this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].IsTransformerConnected == false) ||
                        (this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].IsTransformerAlarmCapable == false))
                    {
                        if (this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].ConverterType == EasyBusConverter.Not_Supported)
                        {
                            //Not supported
                            ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.EB3000AlarmnichtmöglichRelaiswechsel);
                            return -47;
                        }
                        else
                        {
                            this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].ChangeConverter("EB 3000", EasyBusConverter.EB3000);
                            this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].InitializeNodes();

                            this.Error = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].OpenCom();
                            if (this.Error < 0)
                            {
                                return this.Error;
                            }

                            this.Error = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].RepeaterFunktionAusschalten();
                            if (this.Error < 0)
                            {
                                return this.Error;
                            }

                            this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].CloseCom();
                        }
                    }
                    else
                    {
                        // This condition always holds in this branch, because it is reached only
                        // with nodes present and a connected, alarm-capable transformer. The user
                        // is told, everything on the port is deleted and the tree refreshed, and 0
                        // is returned.
                        if (NumberOfDetectedNodes > 0 && this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].IsTransformerConnected == true
                            && this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].IsTransformerAlarmCapable == true)
                        {
                            ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.EB3000AlarmnichtmöglichNochmalesSucheNachBustknoten);
                            this.Error = 0;
                            this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].DeleteAll();
                            this.DestroyAllVisibleEASYBusComponents();
                            this.EasyBusStruktur.UpdateStruktur(tmp_UserSelectedComPortIndex);

                            return this.Error;
                        }
                    }
                }

                // A single progress object is reused for all the phases below and passed straight
                // into the handlers instead of being raised as an event.
                EASYBUSCommands.cl_SystemProgress pi = new EASYBUSCommands.cl_SystemProgress();
                pi.Style = ProgressBarStyle.Continuous;
                pi.IsRunning = true;
                pi.IsFinished = false;
                pi.AutoUpdate = false;
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPath + "HauptMenü.XML", "SeekModules", ecs_Language.ToString(), out tmp_Label);
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPath + "HauptMenü.XML", "MainLevel", ecs_Language.ToString(), out tmp_Label2);
                pi.Text = tmp_Label + " (" + tmp_Label2 + ") ...";
                __evh_ProgressBusy(pi, null);

                // Each module is queried in turn with a background job that is polled every 100
                // ms. Any result other than a transfer error counts as an answer and marks the
                // module as initialized on the main level. Modules with a transfer error are tried
                // again through each node.
                for (short i = 0; i < NumberOfDetectedModules; i++)
                {
                    BackGroundProcesses.QueryModule QueryModuleProcess = new BackGroundProcesses.QueryModule();
                    QueryModuleProcess.StartProcessInBackground(this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Number, (short)EasyBusBaseBand.BB4800, this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].ConverterType, this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[i].Address);
                    while (QueryModuleProcess.ProcessRunning == true)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                    }

                    if (QueryModuleProcess.Error != (short)EASYBUSCommands.Programmfehler.Datenuebertragungsfehler)
                    {
                        this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[i].IsKnotenMember = false;
                        this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[i].IsMainLevel = true;
                        this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[i].IsInitialized = true;
                    }

                    // Integer percentages leave out the last step: with 4 modules, i = 0 to 3
                    // gives 0, 25, 50 and 75.
                    pi.Percentage = (short)(100 * i / NumberOfDetectedModules);
                    __evh_ProgressUpdate(pi, null);
                    System.Windows.Forms.Application.DoEvents();
                }

                //Scan For Nodes
                if (NumberOfDetectedNodes > 0)
                {
                    // For each node the repeater function is switched on with that node's index,
                    // then each still-uninitialized module is queried. A module that answers is
                    // attached to that node, so the first node it answers through claims it.
                    for (short NodeCounter = 0; NodeCounter < NumberOfDetectedNodes; NodeCounter++)
                    {
                        XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPath + "HauptMenü.XML", "SeekModules", ecs_Language.ToString(), out tmp_Label);
                        string tmp_str_ModuleType = "";
                        Functions.GetType(this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Nodes[NodeCounter].ID_Number, out tmp_str_ModuleType);
                        tmp_str_ModuleType = tmp_str_ModuleType + " (" + Conversions.GetIDNumberAsString(this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Nodes[NodeCounter].ID_Number) + ") ";

                        tmp_str_ModuleType += tmp_Label;
                        pi.Text = tmp_str_ModuleType;
                        pi.Percentage = 0;
                        __evh_ProgressUpdate(pi, null);
                        System.Windows.Forms.Application.DoEvents();

                        // The start time is reset for each node, so the elapsed time measured at
                        // the end covers the work after the last reset.
                        tmp_DT_SeekTimeStart = System.DateTime.Now;

                        this.Error = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].OpenCom();
                        if (this.Error < 0)
                        {
                            return this.Error;
                        }

                        this.Error = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].RepeaterFunktionAnschalten(NodeCounter);
                        if (this.Error < 0)
                        {
                            return this.Error;
                        }

                        this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].CloseCom();

                        System.Windows.Forms.Application.DoEvents();

                        for (short j = 0; j < NumberOfDetectedModules; j++)
                        {
                            if (this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[j].IsInitialized == false)
                            {
                                BackGroundProcesses.QueryModule QM = new BackGroundProcesses.QueryModule();
                                QM.StartProcessInBackground(this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Number, (short)EasyBusBaseBand.BB4800, this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].ConverterType, this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[j].Address);
                                while (QM.ProcessRunning == true)
                                {
                                    Application.DoEvents();
                                    System.Threading.Thread.Sleep(100);
                                }

                                if (QM.Error != (short)EASYBUSCommands.Programmfehler.Datenuebertragungsfehler)
                                {
                                    this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[j].IsKnotenMember = true;
                                    this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[j].IsMainLevel = false;
                                    this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[j].IsInitialized = true;

                                    this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Nodes[NodeCounter].AttachModuleToEB3000(this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[j]);
                                    this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].AttachModuleToNode(this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Nodes[NodeCounter].ID_Number, this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[j].ID_Number);
                                }
                            }
                        }

                        // With 3 nodes the progress shows 0, 33 and 66 as each node finishes.
                        pi.Percentage = (short)(100 * NodeCounter / NumberOfDetectedNodes);
                        __evh_ProgressUpdate(pi, null);
                        System.Windows.Forms.Application.DoEvents();
                    }

                    this.Error = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].OpenCom();
                    if (this.Error < 0)
                    {
                        return this.Error;
                    }

                    // After all nodes are processed, the repeater function is switched on without
                    // a node index, with the port open only for that command.
                    this.Error = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].RepeaterFunktionAnschalten();
                    if (this.Error < 0)
                    {
                        return this.Error;
                    }

                    this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].CloseCom();
                }


                //Communication started: open com to EASYBUS...

                //Show Modules in List
                this.Error = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].OpenCom();
                // The data-read phase runs only when the port opens; a failure skips it, and the
                // code goes on to the display update and the tree refresh.
                if (this.Error >= 0)
                {
                    if (NumberOfDetectedModules > 0)
                    {
                        ProgressFinished(null, null);
                        BackGroundProcesses.cl_StatusReport StatusReport = new BackGroundProcesses.cl_StatusReport();
                        StatusReport.Style = ProgressBarStyle.Continuous;

                        for (short EasyBusStructCounter = 0; EasyBusStructCounter < NumberOfDetectedModules; EasyBusStructCounter++)
                        {
                            //Modules
                            string PercentageText;
                            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPath + "HauptMenü.XML",
                                                                                "ModulDatenEinlesen",
                                                                                ecs_Language.ToString(),
                                                                                out PercentageText);

                            // The status percentage counts from 1, so 4 modules give 25, 50, 75
                            // and 100.
                            StatusReport.Percentage = (short)(100d * ((double)(EasyBusStructCounter + 1) / (double)NumberOfDetectedModules));
                            StatusReport.ProgressText = PercentageText;
                            ProgressUpdate(StatusReport, null);
                            System.Windows.Forms.Application.DoEvents();

                            int ModuleIDAsInt = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[EasyBusStructCounter].ID_Number;

                            // The ID is set before the module's reads, so an early return below
                            // leaves the failing module's ID in the out parameter.
                            out_str_IDNumberThatDoesNotRespond = Conversions.GetIDNumberAsString(ModuleIDAsInt);

                            ID = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].OpenCom();
                            if (ID < 0)
                            {
                                return ID;
                            }

                            string ModuleType;

                            short ModulAddress = EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[EasyBusStructCounter].Address;
                            ID = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[EasyBusStructCounter].DisplayMeasurementUnit.GetValueViaEasyBus(ModulAddress);
                            // A module without a display unit (EBB-OUT) does not support the read; the property marks itself unreadable.
                            if (ID < 0 && ID != (short)EASYBUSCommands.Programmfehler.FunktionNichtUnterstuetzt)
                            {
                                return ID;
                            }

                            System.Windows.Forms.Application.DoEvents();

                            // A negative result from the attachment check ends the whole scan with
                            // that code.
                            ID = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[EasyBusStructCounter].CheckIfModulesAreAttached();
                            if (ID < 0)
                            {
                                return ID;
                            }

                            ID = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[EasyBusStructCounter].GetModuleType(out ModuleType);

                            // The ID is masked and compared with the module-definition head; only
                            // matching modules have their version checked.
                            if ((ModuleIDAsInt & 267386880) == (int)EasyBusIDHead.EasyBusModuleDefeinition)
                            {
                                double VersionNumber;
                                ID = Functions.GetVersionNumber(ModuleIDAsInt, out VersionNumber);
                                // Versions below 1.6 ask a Yes/No question about the alarm status.
                                // Any answer but Yes stops the scan and returns that error's enum
                                // value.
                                if (VersionNumber < 1.6)
                                {
                                    string[] tmp_strargsAlarmstatus = { VersionNumber.ToString("0.0"), ModuleType, Conversions.GetIDNumberAsString(ModuleIDAsInt) };
                                    if (ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.Error_Msg_YesNo_Alarmstatus, tmp_strargsAlarmstatus) != DialogResult.Yes)
                                    {
                                        return ((int)ErrorReport.ProgrammErrors.Error_Msg_YesNo_Alarmstatus);
                                    }
                                }
                            }

                            System.Windows.Forms.Application.DoEvents();
                        }
                    }
                    //Show Moduinames in List

                    for (short EasyBusStructCounter = 0; EasyBusStructCounter < NumberOfDetectedModules; EasyBusStructCounter++)
                    {
                        //ModuleNames
                        XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPath + "HauptMenü.XML", "ModulBezeichnerEinlesen", ecs_Language.ToString(), out tmp_Label);
                        // The progress text shows the ID number and the address in parentheses,
                        // followed by the localized label.
                        pi.Text = Conversions.GetIDNumberAsString(this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[EasyBusStructCounter].ID_Number) + " (" + this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[EasyBusStructCounter].Address.ToString() + ") " + tmp_Label;

                        pi.Percentage = (short)(100 * EasyBusStructCounter / NumberOfDetectedModules);
                        __evh_ProgressUpdate(pi, null);


                        // The result of the name read is not checked, so a module whose name
                        // cannot be read does not stop the loop.
                        this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[EasyBusStructCounter]._ModuleName.GetValueViaEasyBus(this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].Modules[EasyBusStructCounter].Address);

                        System.Windows.Forms.Application.DoEvents();
                    }

                    this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].CloseCom();
                }

                // When a transformer is connected, a display-update command is sent from the PC
                // address with the difference set to 1 and the module count, all passed by ref.
                if (this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].IsTransformerConnected == true)
                {
                    this.Error = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].OpenCom();

                    //Send Display Update-Command
                    tmp_dbl_Difference = 1;
                    tmp_int_ModuleCount = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].ModuleCount;

                    this.Error = Functions.Transmit(Convert.ToInt16(Strukturdefinitionen.AddressPC),
                       Convert.ToInt16(EASYBUSModule.ParameterIndex.Standard.ByDefined.DisplayUpdate),
ref ReceiveLength, ref tmp_dbl_Difference, ref tmp_int_ModuleCount);

                    this.Error = this.EasyBusStruktur.ComPorts[tmp_UserSelectedComPortIndex].CloseCom();
                    System.Windows.Forms.Application.DoEvents();
                }

                // The tree is rebuilt for this port and fully expanded so that the modules found
                // are visible.
                this.EasyBusStruktur.UpdateStrukt(tmp_UserSelectedComPortIndex);

                this.EasyBusStruktur.ExpandAll();
                System.Windows.Forms.Application.DoEvents();

                DateTime tmp_DT_SeekTimeEnd = System.DateTime.Now;
                TimeSpan tmp_DT_ElapsedTime = new TimeSpan(tmp_DT_SeekTimeEnd.Ticks - tmp_DT_SeekTimeStart.Ticks);
                // Seconds is the seconds part of the span, not the total: 75 seconds gives 15.
                Int16 tmp_int_ElapsedTimeSeconds = (Int16)tmp_DT_ElapsedTime.Seconds;
                Int16 tmp_int_ElapsedTimeMilliseconds = (Int16)tmp_DT_ElapsedTime.Milliseconds;

                // The information message is shown when the module scan set its alarm-status flag.
                if (tmp_b_AlarmStatusReportIsSupported == true)
                {
                    ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.Info_Msg_Kommunikationssuche_ohne_Alarmstatus);
                }

                // Decoding this result assumes at most 255 modules, because larger counts spill
                // into the node byte.
                return (short)((NumberOfDetectedNodes << 8) + NumberOfDetectedModules);
            }
            else
            {
                // Returns the error left by the converter, open or bus-master steps before any
                // scan took place.
                return this.Error;
            }
        }
        #endregion
    }
}
