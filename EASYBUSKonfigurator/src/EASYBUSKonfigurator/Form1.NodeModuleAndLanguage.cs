/*
 * Turns selections in the bus tree into a docked editing control for the chosen node or module,
 * and keeps the form's language-dependent lists and menus up to date. For a selection, the
 * matching COM port from EasyBusStruktur is opened, the device is queried through Functions, the
 * port is closed again, and the control then gets that port's OpenCom and CloseCom as delegates so
 * it can reopen the port itself. The existing vis_EB3000 or vis_EasybusModule is reused when its
 * device ID matches; otherwise it is rebuilt and the progress UI is shown while it loads.
 * SetLanguage rebuilds UnitStrings and MeasurementStrings and passes them, with SystemLanguage, to
 * every port and every open control. GetValuesForMeasuringKindComboBoxes raises
 * FilledMeasuringKind and then calls GetValuesForUnitComboBoxes, so subscribers get measurement
 * names before unit names.
 */
using EasyBusElemente;
using EASYBUSCommands;
using EASYBUSFunctions; using Functions = EASYBUSFunctions.Functions;
using EASYBUSKonfiguratorSettings;
using EASYBUSModule;
using ErrorLogging;
using InfoPanel;
using NeedfulThings;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using XML_Helper;


namespace EasybusKonfigurator
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Handles a tree node that sits below a COM port entry. It finds the port and the node's
        /// index, opens the port, asks for the address of the node's device ID and closes the port.
        /// It then either shows vis_EB3000 again or builds a new one. Negative status codes go to
        /// ErrorReport, and any exception is only written to the event log, so the form keeps
        /// running.
        /// </summary>
        private void __NODE_Selected()
        {
            try
            {
                // Everything is hidden first, so no earlier panel stays on screen when a later
                // check fails and nothing new is shown.
                HideAllControlElements();

                // FullPath joins the tree levels with a backslash, so cutting at the first
                // backslash leaves only the root text. For example, a node under a root labelled
                // COM3 gives "COM3", and a root node with no backslash keeps its full text.
                string strComCheck = EasyBusStruktur.SelectedNode.FullPath;
                short sintFoundPos = (short)strComCheck.IndexOf("\\");
                if (sintFoundPos >= 0)
                {
                    strComCheck = strComCheck.Remove(sintFoundPos);
                }

                // Roots whose text has no "COM" end the method here, with all control elements
                // still hidden.
                if (strComCheck.Contains("COM"))
                {
                    short sintComPortIndex = EasyBusStruktur.GetComPortIndex(strComCheck);

                    // The node's Name must be an integer address. Convert.ToInt32 throws on
                    // anything else, and that exception ends in the catch block, where it is only
                    // logged.
                    string newAddressIDSelected = EasyBusStruktur.SelectedNode.Name;

                    // find linked EB3000 with selected node-name/ADDRESS
                    short sintComArrayIndex = EasyBusStruktur.ComPorts[sintComPortIndex].IsNodeAttached(Convert.ToInt32(newAddressIDSelected));

                    // connect with EB3000
                    short c_func_stat_Tempret = EasyBusStruktur.ComPorts[sintComPortIndex].OpenCom();

                    // A negative OpenCom result means the port did not open. The else branch
                    // reports it under the __COMPORT_Selected function name instead of this
                    // method's name.
                    if (c_func_stat_Tempret >= 0)
                    {
                        // The attached node is cast to cl_SubModule to read its ID_Number.
                        // GetAddress reuses the status variable, so a negative address is read as
                        // a ProgrammErrors code.
                        int devID = ((EASYBUSModule.cl_SubModule)(EasyBusStruktur.ComPorts[sintComPortIndex].Nodes[sintComArrayIndex])).ID_Number;
                        c_func_stat_Tempret = Functions.GetAddress(devID);

                        // The port is closed straight after the query, whatever the result. From
                        // here on the control opens and closes the port only through the
                        // SetOpenCom and SetCloseCom delegates.
                        EasyBusStruktur.ComPorts[sintComPortIndex].CloseCom();

                        if (c_func_stat_Tempret >= 0)
                        {
                            if (vis_EB3000 != null)
                            {
                                // When the existing control already shows this device ID, it is
                                // only rewired and shown again. Its connected node is not
                                // reassigned, and no progress UI appears.
                                if (vis_EB3000.IDNumber == devID)
                                {
                                    HideAllControlElements();

                                    // These delegates are bound to the methods of this specific
                                    // port object, so the control reaches the same port that was
                                    // just checked.
                                    vis_EB3000.SetOpenCom = EasyBusStruktur.ComPorts[sintComPortIndex].OpenCom;
                                    vis_EB3000.SetCloseCom = EasyBusStruktur.ComPorts[sintComPortIndex].CloseCom;
                                    vis_EB3000.Dock = DockStyle.Fill;
                                    vis_EB3000.XML_Path = XMLPath;

                                    // Application.DoEvents processes pending window messages
                                    // before the control is made visible.
                                    Application.DoEvents();

                                    vis_EB3000.Visible = true;
                                }
                                else
                                {

                                    // A different device ID means a fresh control from
                                    // InitializeComponentEASYBusEB3000, wired the same way as in
                                    // the reuse branch.
                                    InitializeComponentEASYBusEB3000();

                                    vis_EB3000.SetOpenCom = EasyBusStruktur.ComPorts[sintComPortIndex].OpenCom;
                                    vis_EB3000.SetCloseCom = EasyBusStruktur.ComPorts[sintComPortIndex].CloseCom;
                                    vis_EB3000.Dock = DockStyle.Fill;
                                    vis_EB3000.XML_Path = XMLPath;


                                    Application.DoEvents();

                                    // The user controls are disabled, and the status label gets
                                    // the localized "GatheringModuleInformation" text from
                                    // HauptMenü.XML. The marquee style shows activity without a
                                    // known duration.
                                    UserControls(false);
                                    string stest = "";
                                    XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "GatheringModuleInformation", ecs_Language.ToString(), out stest);
                                    toolStripStatusLabel1.Text = stest;
                                    pb_ProgressBar.Style = ProgressBarStyle.Marquee;
                                    toolStripStatusLabel1.Visible = true;
                                    pb_ProgressBar.Visible = true;

                                    // The node is handed over last, so the delegates, XML path and
                                    // status UI are all in place when the control receives it.
                                    vis_EB3000.ConnectedEB3000 = EasyBusStruktur.ComPorts[sintComPortIndex].Nodes[sintComArrayIndex];
                                }
                            }
                            else
                            {
                                // With no control built yet, this follows the same build, wire and
                                // load steps as the mismatch branch.
                                InitializeComponentEASYBusEB3000();

                                vis_EB3000.SetOpenCom = EasyBusStruktur.ComPorts[sintComPortIndex].OpenCom;
                                vis_EB3000.SetCloseCom = EasyBusStruktur.ComPorts[sintComPortIndex].CloseCom;
                                vis_EB3000.Dock = DockStyle.Fill;
                                vis_EB3000.XML_Path = XMLPath;


                                Application.DoEvents();

                                UserControls(false);


                                string stest = "";
                                XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "GatheringModuleInformation", ecs_Language.ToString(), out stest);
                                toolStripStatusLabel1.Text = stest;
                                pb_ProgressBar.Style = ProgressBarStyle.Marquee;
                                toolStripStatusLabel1.Visible = true;
                                pb_ProgressBar.Visible = true;

                                vis_EB3000.ConnectedEB3000 = EasyBusStruktur.ComPorts[sintComPortIndex].Nodes[sintComArrayIndex];
                            }
                        }
                        else
                        {
                            // ErrorReport gets the XML path and the English language name before
                            // SetErrorCode and ShowMessageBox. Every error branch in this file
                            // uses that same order.
                            ErrorReport.XMLPathAndFileName = XMLPath;
                            ErrorReport.LanguageNameInEnglish = ecs_Language.ToString();
                            ErrorReport.SetErrorCode(NeedfulThings.Conversions.NumToEnum<EASYBUSFunctions.ErrorReport.ProgrammErrors>(c_func_stat_Tempret), 0, EASYBUSFunctions.ErrorReport.ProgrammFunctions.__NODE_Selected.ToString());
                            ErrorReport.ShowMessageBox();
                        }
                    }
                    else
                    {
                        ErrorReport.XMLPathAndFileName = XMLPath;
                        ErrorReport.LanguageNameInEnglish = ecs_Language.ToString();
                        ErrorReport.SetErrorCode(NeedfulThings.Conversions.NumToEnum<EASYBUSFunctions.ErrorReport.ProgrammErrors>(c_func_stat_Tempret), 0, EASYBUSFunctions.ErrorReport.ProgrammFunctions.__COMPORT_Selected.ToString());
                        ErrorReport.ShowMessageBox();
                    }
                }
            }
            catch (Exception e)
            {
                // StackTrace(true) keeps file and line information, and frame 0 is the method that
                // created the trace. The log entry names the method, file and line, and the
                // exception is then swallowed.
                System.Diagnostics.StackTrace stcktrc = new System.Diagnostics.StackTrace(true);
                EventLogging.WriteEventLog("Function: " + stcktrc.GetFrame(0).GetMethod().ToString()
                            + "in File: " + stcktrc.GetFrame(0).GetFileName()
                            + " in Line: " + stcktrc.GetFrame(0).GetFileLineNumber()
                            + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
            }
        }
        /// <summary>
        /// Handles a selected module. The port comes from the COM combo box text, not from the tree
        /// path. The ID reported by the device at the stored address is compared with the stored
        /// ItemID. On a match the port is queried again and vis_EasybusModule is shown or rebuilt;
        /// on a mismatch both IDs and both type names are shown in a message.
        /// </summary>
        private void __MODULE_Selected()
        {
            try
            {
                HideAllControlElements();

                // A negative index means the combo text matched no known port, and the method ends
                // with everything hidden.
                short COMIndex = EasyBusStruktur.GetComPortIndex(HM_EinstellungenCOMPortSelection.Text);

                if (COMIndex >= 0)
                {
                    // ErrorInCallingFunction is a shared field; it is set to this method before
                    // any port call.
                    ErrorInCallingFunction = EASYBUSFunctions.ErrorReport.ProgrammFunctions.__MODULE_Selected;

                    // Error is a form field shared with other handlers, so its value here is
                    // overwritten by the next assignment.
                    Error = EasyBusStruktur.ComPorts[COMIndex].OpenCom();

                    if (Error >= 0)
                    {
                        // GetIDNumber reads the ID reported at the selected address. The port is
                        // closed right away, and Error then holds the CloseCom result rather than
                        // the open status.
                        int tmpDev = Functions.GetIDNumber(EasyBusStruktur.Selected.ItemAddress);
                        Error = EasyBusStruktur.ComPorts[COMIndex].CloseCom();
                        // The module control is only opened when the device at the address reports
                        // the stored ID. Any other value, negative ones included, goes to the
                        // mismatch message.
                        if (EasyBusStruktur.Selected.ItemID == tmpDev)
                        {
                            short ArrayIndexModule = EasyBusStruktur.ComPorts[COMIndex].IsModuleAttached(EasyBusStruktur.Selected.ItemID);


                            // This takes the same root-segment check as for nodes: only selections
                            // below a COM root go on.
                            String strComCheck = EasyBusStruktur.SelectedNode.FullPath;
                            short sintFoundPos = (short)strComCheck.IndexOf("\\");
                            if (sintFoundPos >= 0)
                            {
                                strComCheck = strComCheck.Remove(sintFoundPos);
                            }

                            if (strComCheck.Contains("COM"))
                            {

                                COMIndex = EasyBusStruktur.GetComPortIndex(HM_EinstellungenCOMPortSelection.Text);

                                ArrayIndexModule = EasyBusStruktur.ComPorts[COMIndex].IsModuleAttached(EasyBusStruktur.Selected.ItemID);

                                // The port is opened a second time for the address query. A
                                // negative Error here ends the method without any message.
                                Error = EasyBusStruktur.ComPorts[COMIndex].OpenCom();

                                if (Error >= 0)
                                {
                                    // ModuleWasAlive is set to DialogResult.Yes, so both checks
                                    // against it below always pass.
                                    int ModuleWasAlive = (int)DialogResult.Yes;

                                    if (ModuleWasAlive == (int)DialogResult.Yes)
                                    {
                                        int CheckAddress;
                                        // The module is cast to cl_SubModule for its ID_Number. A
                                        // negative GetAddress result doubles as the error code
                                        // reported further down.
                                        int deviceID = ((EASYBUSModule.cl_SubModule)(EasyBusStruktur.ComPorts[COMIndex].Modules[ArrayIndexModule])).ID_Number;
                                        CheckAddress = Functions.GetAddress(deviceID);

                                        // The port is closed before any UI work, so the module
                                        // control has to open it through its delegates.
                                        EasyBusStruktur.ComPorts[COMIndex].CloseCom();

                                        if (ModuleWasAlive == (int)DialogResult.Yes)
                                        {
                                            if (CheckAddress >= 0)
                                            {
                                                if (vis_EasybusModule != null)
                                                {
                                                    // Same device as the existing control: the debug
                                                    // flag and port delegates are refreshed, and the
                                                    // control is shown without loading the module again.
                                                    if (vis_EasybusModule.ID_Number == deviceID)
                                                    {
                                                        HideAllControlElements();

                                                        vis_EasybusModule.DigitAnzeigeDebugInformation = DigitAnzeigeDebugInformation;

                                                        vis_EasybusModule.SetOpenCom = EasyBusStruktur.ComPorts[COMIndex].OpenCom;
                                                        vis_EasybusModule.SetCloseCom = EasyBusStruktur.ComPorts[COMIndex].CloseCom;
                                                        vis_EasybusModule.Visible = true;
                                                    }
                                                    else
                                                    {
                                                        // A different device rebuilds the control. It gets
                                                        // the current language and the UnitStrings and
                                                        // MeasurementStrings arrays built by SetLanguage.
                                                        InitializeComponentEASYBusModule();
                                                        vis_EasybusModule.SetOpenCom = EasyBusStruktur.ComPorts[COMIndex].OpenCom;
                                                        vis_EasybusModule.SetCloseCom = EasyBusStruktur.ComPorts[COMIndex].CloseCom;
                                                        vis_EasybusModule.SystemLanguage = SystemLanguage;
                                                        vis_EasybusModule.Dock = DockStyle.Fill;
                                                        vis_EasybusModule.UnitStrings = this.UnitStrings;
                                                        vis_EasybusModule.MeasurementStrings = this.MeasurementStrings;

                                                        vis_EasybusModule.DigitAnzeigeDebugInformation = DigitAnzeigeDebugInformation;

                                                        UserControls(false);

                                                        string stest = "";
                                                        XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "GatheringModuleInformation", ecs_Language.ToString(), out stest);
                                                        toolStripStatusLabel1.Text = stest;
                                                        pb_ProgressBar.Style = ProgressBarStyle.Marquee;
                                                        toolStripStatusLabel1.Visible = true;
                                                        pb_ProgressBar.Visible = true;

                                                        Application.DoEvents();

                                                        // The module is assigned after DoEvents. If the
                                                        // control is still not visible afterwards,
                                                        // DestroyAllVisibleEASYBusComponents removes all
                                                        // displayed components.
                                                        vis_EasybusModule.ConnectedModule = EasyBusStruktur.ComPorts[COMIndex].Modules[ArrayIndexModule];

                                                        if (vis_EasybusModule.Visible == false)
                                                        {
                                                            DestroyAllVisibleEASYBusComponents();
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    InitializeComponentEASYBusModule();

                                                    vis_EasybusModule.SetOpenCom = EasyBusStruktur.ComPorts[COMIndex].OpenCom;
                                                    vis_EasybusModule.SetCloseCom = EasyBusStruktur.ComPorts[COMIndex].CloseCom;
                                                    vis_EasybusModule.SystemLanguage = SystemLanguage;
                                                    vis_EasybusModule.Dock = DockStyle.Fill;
                                                    vis_EasybusModule.UnitStrings = this.UnitStrings;
                                                    vis_EasybusModule.MeasurementStrings = this.MeasurementStrings;

                                                    vis_EasybusModule.DigitAnzeigeDebugInformation = DigitAnzeigeDebugInformation;

                                                    // This branch alone sets whether the address can be
                                                    // edited and subscribes Finished and
                                                    // ModuleNameChanged. When the converter name
                                                    // contains either of the two names checked, the
                                                    // address is made read-only.
                                                    if ((EasyBusStruktur.ComPorts[COMIndex].ConverterName.Contains("EB2000")) ||
                                                       (EasyBusStruktur.ComPorts[COMIndex].ConverterName.Contains("BUS-DAG 20")))
                                                    {
                                                        vis_EasybusModule.AddressIsChangeable(false);
                                                    }
                                                    else
                                                    {
                                                        vis_EasybusModule.AddressIsChangeable(true);
                                                    }


                                                    UserControls(false);

                                                    string stest = "";
                                                    XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "GatheringModuleInformation", ecs_Language.ToString(), out stest);
                                                    toolStripStatusLabel1.Text = stest;
                                                    pb_ProgressBar.Style = ProgressBarStyle.Marquee;
                                                    toolStripStatusLabel1.Visible = true;
                                                    pb_ProgressBar.Visible = true;

                                                    // The handlers are attached before ConnectedModule
                                                    // is set, so they also receive events raised while
                                                    // the module loads.
                                                    vis_EasybusModule.evh_Finished += Finished;
                                                    vis_EasybusModule.evh_ModuleNameChanged += ModuleNameChanged;

                                                    Application.DoEvents();

                                                    vis_EasybusModule.ConnectedModule = EasyBusStruktur.ComPorts[COMIndex].Modules[ArrayIndexModule];

                                                    if (vis_EasybusModule.Visible == false)
                                                    {
                                                        DestroyAllVisibleEASYBusComponents();
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // A negative address from GetAddress is turned into
                                                // a ProgrammErrors value and reported under this
                                                // method's name.
                                                ErrorReport.XMLPathAndFileName = XMLPath;
                                                ErrorReport.LanguageNameInEnglish = ecs_Language.ToString();
                                                ErrorReport.SetErrorCode(NeedfulThings.Conversions.NumToEnum<EASYBUSFunctions.ErrorReport.ProgrammErrors>(CheckAddress), 0, EASYBUSFunctions.ErrorReport.ProgrammFunctions.__MODULE_Selected.ToString());
                                                ErrorReport.ShowMessageBox();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The stored ID is resolved to a type name with GetType. The device's
                            // own ID and type name are only looked up when tmpDev is zero or more;
                            // otherwise both show as "?".
                            string tempModuleName;
                            Functions.GetType(EasyBusStruktur.Selected.ItemID, out tempModuleName);

                            string tempModuleNameFromDevice;
                            string tempModuleIDNumberFromDevice;
                            if (tmpDev >= 0)
                            {
                                Functions.GetType(tmpDev, out tempModuleNameFromDevice);
                                tempModuleIDNumberFromDevice = EASYBUSFunctions.Conversions.GetIDNumberAsString(tmpDev);
                            }
                            else
                            {
                                tempModuleNameFromDevice = "?";
                                tempModuleIDNumberFromDevice = "?";
                            }

                            // Message parameters, in order: stored ID as text, stored address,
                            // device ID, stored type name, device type name.
                            string[] TBBStrings = {EASYBUSFunctions.Conversions.GetIDNumberAsString(EasyBusStruktur.Selected.ItemID),EasyBusStruktur.Selected.ItemAddress.ToString() ,
                                                                                tempModuleIDNumberFromDevice ,
                                                                                tempModuleName, tempModuleNameFromDevice};

                            ErrorReport.ShowMessageBox(EASYBUSFunctions.ErrorReport.ProgrammErrors.GUI_Submodule_IdMismatch, TBBStrings);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.StackTrace stcktrc = new System.Diagnostics.StackTrace(true);
                EventLogging.WriteEventLog("Function: " + stcktrc.GetFrame(0).GetMethod().ToString()
                            + "in File: " + stcktrc.GetFrame(0).GetFileName()
                            + " in Line: " + stcktrc.GetFrame(0).GetFileLineNumber()
                            + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Rebuilds the COM port list from a fresh port search. Each number found is registered in
        /// EasyBusStruktur and also added to the combo as "COM" plus the number, the text that
        /// GetComPortIndex receives elsewhere.
        /// </summary>
        private void FillComPortComboBox()
        {
            HM_EinstellungenCOMPortSelection.Items.Clear();

            short COMPortsCount = 300;
            // The buffer holds 300 entries. The search gets its first element as an out argument,
            // and the loop then reads consecutive entries from index 0 up to the returned count.
            short[] ComPortNumbers = new short[COMPortsCount];

            COMPortsCount = 256;
            Functions.SearchForComPorts(out ComPortNumbers[0], out COMPortsCount);

            for (short ctrn = 0; ctrn < COMPortsCount; ctrn++)
            {
                EasyBusStruktur.AddComPort(ComPortNumbers[ctrn]);
                HM_EinstellungenCOMPortSelection.Items.Add("COM" + ComPortNumbers[ctrn].ToString());
            }
        }

        /// <summary>
        /// The list is refilled each time it drops down. Clear drops the selection, so the old
        /// item's text is written back afterwards.
        /// </summary>
        private void tsmi_cb_ComPortSelectBox_DropDown(object sender, EventArgs e)
        {
            object SelectedItem = HM_EinstellungenCOMPortSelection.SelectedItem;

            FillComPortComboBox();

            if (SelectedItem != null)
            {
                HM_EinstellungenCOMPortSelection.Text = SelectedItem.ToString();
            }
        }

        /// <summary>
        /// Runs when the port drop-down closes. A new selection changes the status label, the
        /// scanning functions and the tree; the saved port number is updated on every close with a
        /// selection.
        /// </summary>
        private void tsmi_cb_ComPortSelectBox_DropDownClosed(object sender, EventArgs e)
        {
            if (HM_EinstellungenCOMPortSelection.SelectedItem != null)
            {
                if (HM_EinstellungenCOMPortSelection.SelectedItem.ToString() != stsl_ComPort.Text)
                {
                    string strStatus = "";
                    XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "ComPort", ecs_Language.ToString(), out strStatus);
                    // The status label shows the selection with "COM" replaced by the localized
                    // "ComPort" label from HauptMenü.XML.
                    stsl_ComPort.Text = HM_EinstellungenCOMPortSelection.SelectedItem.ToString().Replace("COM", strStatus);

                    EnableScanningFunctions();

                    // The index is looked up before AddComPort is called for the same text.
                    short COMIndex = EasyBusStruktur.GetComPortIndex(HM_EinstellungenCOMPortSelection.SelectedItem.ToString());

                    EasyBusStruktur.AddComPort(HM_EinstellungenCOMPortSelection.SelectedItem.ToString());

                    // The tree nodes are cleared and only redrawn when the chosen port already
                    // holds modules, so a port without modules shows an empty tree.
                    EasyBusStruktur.Nodes.Clear();

                    if (EasyBusStruktur.ComPorts[COMIndex].ModuleCount > 0)
                    {
                        EasyBusStruktur.UpdateStruktur(HM_EinstellungenCOMPortSelection.SelectedItem.ToString());
                    }
                }
                // The number is parsed from the item text without "COM". For example, "COM7" gives
                // 7; text that is not numeric after the removal makes Convert.ToInt16 throw.
                ProgrammInformation.ComPortNumber = Convert.ToInt16((HM_EinstellungenCOMPortSelection.SelectedItem.ToString()).Replace("COM", ""));
            }
        }
        /// <summary>
        /// Disables the three scan actions on the toolbar and their three main-menu items together.
        /// </summary>
        private void DisableScanningFunctions()
        {
            tbb_SystemInit.Enabled = false;
            tbb_ModuleSuchen.Enabled = false;
            tbb_BusDurchsuchen.Enabled = false;

            HM_SystemInit.Enabled = false;
            HM_ModuleSuchen.Enabled = false;
            HM_BusDurchsuchen.Enabled = false;
        }
        /// <summary>
        /// Enables the same six toolbar buttons and menu items.
        /// </summary>
        private void EnableScanningFunctions()
        {
            tbb_SystemInit.Enabled = true;
            tbb_ModuleSuchen.Enabled = true;
            tbb_BusDurchsuchen.Enabled = true;

            HM_SystemInit.Enabled = true;
            HM_ModuleSuchen.Enabled = true;
            HM_BusDurchsuchen.Enabled = true;
        }
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Easybus Konfigurator Version #.##\n Programmfunktionen ... \n...\n...", "Informationen",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void SysInit_evh_ProcessFinished(object sender, EventArgs e)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The sender is an object array whose first element is the found ID. A module is built
        /// from it with 251 as the second constructor argument and added with first argument 0.
        /// </summary>
        private void SysInit_evh_FoundBusNode(object sender, EventArgs e)
        {
            cl_Module tempModule = new cl_Module(Convert.ToInt32(((Object[])sender)[0]), 251);
            EasyBusStruktur.AddModuleToStruktur(0, tempModule);
        }

        private void überToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Easybus Konfigurator Version #.##\nDLL-Version: #.##\nErstellungsdatum", "Über Easybus Konfigurator",
                 MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private static void CallBackFunction(uint ID)
        {
        }
        /// <summary>
        /// Builds a module from the reported ID and adds it to the structure with first argument 1.
        /// </summary>
        private void CallBack(uint IDNUmber)
        {
            cl_Module tempModule = new cl_Module((int)IDNUmber);
            EasyBusStruktur.AddModuleToStruktur(1, tempModule);
        }

        /// <summary>
        /// The mouse buttons held at click time choose the action. With none held, the info panel
        /// opens as a modal dialog; with exactly right and middle held, a range summary of the
        /// selected module is shown.
        /// </summary>
        private void systemInformationenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MouseButtons Buttons = Control.MouseButtons;

            if (Buttons == System.Windows.Forms.MouseButtons.None)
            {
                InfoPanel.InfoPanel infoPanel = new InfoPanel.InfoPanel();

                infoPanel.ImagePath = EasyBusStruktur.ImagePath;
                infoPanel.SetLanguage(SystemLanguage);

                // The debug handler is only attached while the dialog is open and is removed once
                // ShowDialog returns.
                infoPanel.__evh_DisplayDebugInformation += nfo___evh_DisplayDebugInformation;

                infoPanel.TopMost = true;
                infoPanel.ShowDialog();

                infoPanel.__evh_DisplayDebugInformation -= nfo___evh_DisplayDebugInformation;

                // The logging settings are read from the panel before Dispose.
                LoggingEnabled = infoPanel.ActivateLogging;
                LoggingMode = infoPanel.LoggingMode;

                infoPanel.Dispose();
                infoPanel = null;
            }
            else if (Buttons.ToString() == "Right, Middle")
            {
                // An ItemID of -1 skips the summary.
                if ((EasyBusStruktur.Selected.ItemID != -1))
                {
                    short COMIndex = EasyBusStruktur.GetComPortIndex(HM_EinstellungenCOMPortSelection.SelectedItem.ToString());

                    if (EasyBusStruktur.ComPorts[COMIndex].IsModuleAttached(EasyBusStruktur.Selected.ItemID) >= 0)
                    {
                        int devID = EasyBusStruktur.Selected.ItemID;
                        short MFGIndex = EasyBusStruktur.ComPorts[COMIndex].IsModuleAttached(devID);
                        cl_Module tempModule = EasyBusStruktur.ComPorts[COMIndex].Modules[MFGIndex];

                        // Prints the decimal point position, field length and value of six ranges:
                        // measurement max and min, alarm max and min, and display max and min.
                        MessageBox.Show("Max Messbereich: DezimalPunktPostion " +
                                               tempModule.MeasurementValueMax.EASYBusDecimalPointPosition +
                                               "; FeldLänge " + tempModule.MeasurementValueMax.FieldLength +
                                               "; Wert " + tempModule.MeasurementValueMax.Value +
                                               ";\nMin Messbereich: DezimalPunktPostion " +
                                               tempModule.MeasurementValueMin.EASYBusDecimalPointPosition +
                                               "; FeldLänge " + tempModule.MeasurementValueMin.FieldLength +
                                               "; Wert " + tempModule.MeasurementValueMin.Value +
                                               ";\nAlarm Max: DezimalPunktPostion " +
                                               tempModule.AlarmMax.EASYBusDecimalPointPosition +
                                               "; FeldLänge " + tempModule.AlarmMax.FieldLength +
                                               "; Wert " + tempModule.AlarmMax.Value +
                                               ";\nAlarm Min: DezimalPunktPostion " +
                                               tempModule.AlarmMin.EASYBusDecimalPointPosition +
                                               "; FeldLänge " + tempModule.AlarmMin.FieldLength +
                                               "; Wert " + tempModule.AlarmMin.Value +
                                               ";\nMax Anzeigewert: DezimalPunktPostion " +
                                               tempModule.DisplayValueMax.EASYBusDecimalPointPosition +
                                               "; FeldLänge " + tempModule.DisplayValueMax.FieldLength +
                                               "; Wert " + tempModule.DisplayValueMax.Value +
                                               ";\nMin Anzeigewert: DezimalPunktPostion " +
                                               tempModule.DisplayValueMin.EASYBusDecimalPointPosition +
                                               "; FeldLänge " + tempModule.DisplayValueMin.FieldLength +
                                               "; Wert " + tempModule.DisplayValueMin.Value + ";\n");
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the shared digit-display debug flag, passes it to an open module control and
        /// reports the new state in l_Progress.
        /// </summary>
        private void nfo___evh_DisplayDebugInformation(object sender, EventArgs e)
        {
            DigitAnzeigeDebugInformation = !DigitAnzeigeDebugInformation;

            if (vis_EasybusModule != null)
            {
                vis_EasybusModule.DigitAnzeigeDebugInformation = DigitAnzeigeDebugInformation;
            }

            if (DigitAnzeigeDebugInformation)
            {
                l_Progress.Text = "DigitAnzeige Debugging enabled";
            }
            else
            {
                l_Progress.Text = "DigitAnzeige Debugging disabled";
            }

            l_Progress.Visible = true;
        }

        private void kurzanleitungToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, "file://" + @"c:\charmap.chm");

        }

        private void vis_EBMODULE_UserIsIdle(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Maps the chosen language entry to Sprache. German and English names are both accepted
        /// for German, French, Spanish and Czech; any other text, English included, falls to the
        /// default and selects English.
        /// </summary>
        private void toolStripComboBox3_DropDownClosed(object sender, EventArgs e)
        {
            if (((ToolStripComboBox)sender).SelectedItem != null)
            {
                Sprache NewLanguage;
                switch (((ToolStripComboBox)sender).SelectedItem.ToString())
                {
                    case "Deutsch":
                        {
                            NewLanguage = Sprache.Deutsch;
                            break;
                        }
                    case "German":
                        {
                            NewLanguage = Sprache.Deutsch;
                            break;
                        }
                    case "Französisch":
                        {
                            NewLanguage = Sprache.Français;
                            break;
                        }
                    case "French":
                        {
                            NewLanguage = Sprache.Français;
                            break;
                        }
                    case "Spanisch":
                        {
                            NewLanguage = Sprache.Spanish;
                            break;
                        }
                    case "Spanish":
                        {
                            NewLanguage = Sprache.Spanish;
                            break;
                        }
                    case "Tschechisch":
                        {
                            NewLanguage = Sprache.Czech;
                            break;
                        }
                    case "Czech":
                        {
                            NewLanguage = Sprache.Czech;
                            break;
                        }
                    default:
                        {
                            NewLanguage = Sprache.English;
                            break;
                        }
                }

                // ErrorReport gets the new language name before SetLanguage, so messages raised
                // during the switch use it.
                ErrorReport.LanguageNameInEnglish = NewLanguage.ToString();

                SetLanguage(NewLanguage);
                ProgrammInformation.Language = NewLanguage;
            }
        }

        /// <summary>
        /// Applies a language to the whole form. It rebuilds the unit and measurement lists, passes
        /// the language to every port and every open control, and then reloads the menu and toolbar
        /// labels from HauptMenü.XML.
        /// </summary>
        private void SetLanguage(EASYBUSCommands.Sprache param_ebcs_Language)
        {
            SystemLanguage = param_ebcs_Language;

            // Both arrays start empty and grow by one through Array.Resize for each code 0 to 255
            // that does not return "?". For example, if codes 0 and 2 have names but code 1
            // returns "?", the array has two entries and entry 1 holds code 2's name, so positions
            // are not the codes.
            UnitStrings = new String[0];
            MeasurementStrings = new String[0];

            for (short sintCounter = 0; sintCounter < 256; sintCounter++)
            {
                String tmpUnitString = Functions.GetUnitString(sintCounter, SystemLanguage);
                if (tmpUnitString != "?")
                {
                    Array.Resize(ref UnitStrings, UnitStrings.Length + 1);
                    UnitStrings[UnitStrings.Length - 1] = tmpUnitString;
                }
            }
            for (short sintCounter = 0; sintCounter < 256; sintCounter++)
            {
                String tmpMeasuremntString = Functions.GetMeasurmentString(sintCounter, SystemLanguage);
                if (tmpMeasuremntString != "?")
                {
                    Array.Resize(ref MeasurementStrings, MeasurementStrings.Length + 1);
                    MeasurementStrings[MeasurementStrings.Length - 1] = tmpMeasuremntString;
                }
            }

            // Every registered port gets the language, whether or not it is currently selected.
            for (short ctrn = 0; ctrn < EasyBusStruktur.ComPorts.Length; ctrn++)
            {
                EasyBusStruktur.ComPorts[ctrn].SystemLanguage = SystemLanguage;
            }


            // Only controls that already exist are updated. The module control also gets the new
            // arrays, because they were replaced above and not filled in place.
            if (vis_EB3000 != null)
            {
                vis_EB3000.SystemLanguage = this.SystemLanguage;
            }
            if (vis_EasybusModule != null)
            {
                vis_EasybusModule.SystemLanguage = this.SystemLanguage;
                vis_EasybusModule.UnitStrings = this.UnitStrings;
                vis_EasybusModule.MeasurementStrings = this.MeasurementStrings;
            }
            if (vis_EBUW232A != null)
            {
                vis_EBUW232A.SystemLanguage = this.SystemLanguage;
            }
            if (vis_EBW != null)
            {
                vis_EBW.SystemLanguage = this.SystemLanguage;
            }
            if (vis_EBBOUT != null)
            {
                vis_EBBOUT.SystemLanguage = this.SystemLanguage;
            }


            string strtmpSelectedLanguage = "";

            // Menu and toolbar labels are loaded with ecs_Language, and the first call also
            // returns the language entry text to select in the combo.
            MenuOperations.SetMainMenuNames(ref menuStrip1, XMLPath + "HauptMenü.XML",
                ImagePath, ecs_Language.ToString(), out strtmpSelectedLanguage);

            MenuOperations.SetToolBarMenuNames(ref toolStrip1, XMLPath + "HauptMenü.XML", ImagePath, ecs_Language.ToString());

            // The combo text is taken from the matching entry in its Items list.
            int Index = cb_EinstellungenSprache.Items.IndexOf(strtmpSelectedLanguage);
            cb_EinstellungenSprache.Text = cb_EinstellungenSprache.Items[Index].ToString();
        }

        /// <summary>
        /// Copying the delegate to a local variable means the null check and the call use the same
        /// invocation list. The object is passed as the sender, with null event arguments, and
        /// DoEvents then processes pending messages.
        /// </summary>
        private void RaiseEvent(EventHandler e, object o)
        {

            EventHandler Temp = e;
            if (Temp != null)
            {
                Temp(o, null);
                Application.DoEvents();
            }
        }
        private void RaiseEvent(EventHandler e, string param_str_ValueToSend, string param_str_ActorName)
        {

            // The sender is a five-element string array: the ID text derived from the value, the
            // value itself, an empty string, the actor name and a fixed program tag. The value
            // must parse as an integer, or Convert.ToInt32 throws.
            object FilledMeasuringObject = new string[] { EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(param_str_ValueToSend)), param_str_ValueToSend, "", 
                                       param_str_ActorName, "EASYBUS_KONFIGURATOR"};

            EventHandler Temp = e;
            if (Temp != null)
            {
                Temp(FilledMeasuringObject, null);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Subscribers receive an object array of measurement names as the sender.
        /// </summary>
        public event EventHandler FilledMeasuringKind;
        /// <summary>
        /// Does nothing unless FilledMeasuringKind has subscribers. Otherwise it reads measurement
        /// names for codes 0 to 254 from the first registered port, so that port must exist. It
        /// keeps the names that are not "?", publishes them, stores them in
        /// SystemInformation.MeasurmentStrings, and then fills the unit combos.
        /// </summary>
        private void GetValuesForMeasuringKindComboBoxes()
        {
            EventHandler Temp = FilledMeasuringKind;

            if (Temp != null)
            {
                string[] tempMeasuring = new string[255];

                for (short Run = 0; Run < 255; Run++)
                {
                    EasyBusStruktur.ComPorts[0].GetMeasurement(Run, out tempMeasuring[Run]);
                }
                // Two passes are made: the first counts the valid names so the result array has
                // exact length, and the second copies them in code order. The count fits in a
                // short because it is at most 255.
                short i = 0;

                for (short Run = 0; Run < 255; Run++)
                {
                    if (tempMeasuring[Run] != "?")
                    {
                        i++;
                    }
                }
                string[] arrFilledMeasuringObject = new string[i];

                i = 0;
                for (short Run = 0; Run < 255; Run++)
                {
                    if (tempMeasuring[Run] != "?")
                    {
                        arrFilledMeasuringObject[i] = tempMeasuring[Run];
                        i++;
                    }
                }

                object FilledMeasuringObject = new object[i];
                // Array.Copy from string[] into object[] works because a string is an object. The
                // same names are copied a second time into the shared SystemInformation array.
                Array.Copy(arrFilledMeasuringObject, (Array)FilledMeasuringObject, i);

                EASYBUSCommands.SystemInformation.MeasurmentStrings = new string[i];
                Array.Copy(arrFilledMeasuringObject, EASYBUSCommands.SystemInformation.MeasurmentStrings, i);

                Temp(FilledMeasuringObject, EventArgs.Empty);
                Application.DoEvents();
                // After the handlers run, DoEvents and a one-millisecond sleep give the UI a brief
                // pause before the unit list is built.
                Thread.Sleep(1);

                GetValuesForUnitComboBoxes();
            }
        }

        /// <summary>
        /// Collects measurement names with GetMeasurmentString for codes 0 to 299, skipping "?" and
        /// keeping code order. The array grows by one copy per name found.
        /// </summary>
        private String[] GetAllUnitStrings()
        {
            String[] ReturnUnitStrings = new String[0];

            for (short sintCounter = 0; sintCounter < 300; sintCounter++)
            {
                String tmpMeasuremntString = Functions.GetMeasurmentString(sintCounter, SystemLanguage);
                if (tmpMeasuremntString != "?")
                {
                    Array.Resize(ref ReturnUnitStrings, ReturnUnitStrings.Length + 1);
                    ReturnUnitStrings[ReturnUnitStrings.Length - 1] = tmpMeasuremntString;
                }
            }

            return ReturnUnitStrings;
        }

        public event EventHandler FilledMeasuringUnits;
        /// <summary>
        /// Same count-then-copy scheme as the measurement list, using GetUnit on the first port for
        /// codes 0 to 254. The result is only sent to FilledMeasuringUnits subscribers and is not
        /// stored in SystemInformation.
        /// </summary>
        public void GetValuesForUnitComboBoxes()
        {
            EventHandler Temp = FilledMeasuringUnits;
            
            if (Temp != null)
            {
                string[] tempUnit = new string[255];

                for (short Run = 0; Run < 255; Run++)
                {
                    EasyBusStruktur.ComPorts[0].GetUnit(Run, out tempUnit[Run]);
                }
                short i = 0;

                for (short Run = 0; Run < 255; Run++)
                {
                    if (tempUnit[Run] != "?")
                    {
                        i++;
                    }
                }
                string[] arrFilledMeasuringObject = new string[i];

                i = 0;
                for (short Run = 0; Run < 255; Run++)
                {
                    if (tempUnit[Run] != "?")
                    {
                        arrFilledMeasuringObject[i] = tempUnit[Run];
                        i++;
                    }
                }

                object FilledMeasuringObject = new object[i];
                Array.Copy(arrFilledMeasuringObject, (Array)FilledMeasuringObject, i);

                Temp(FilledMeasuringObject, EventArgs.Empty);
                Application.DoEvents();
                Thread.Sleep(1);

            }
        }

        private void StoreInformationInXMLFile()
        {

        }

        /// <summary>
        /// Applies the EB3000 settings without changing any other menu state.
        /// </summary>
        private void tsmi_EB3000_Channel_KeepDisplayTime_Click(object sender, EventArgs e)
        {
            ChangeEB3000Settings();
        }

        /// <summary>
        /// Unchecking AllowOverwrite also unchecks AskWhenOverwriting, because asking only makes
        /// sense when overwriting is allowed. Checked is read as it stands when Click runs.
        /// </summary>
        private void tsmi_EB3000_Channel_AllowOverwrite_Click(object sender, EventArgs e)
        {
            if (HM_EB3000_AllowOverwrite.Checked == false)
            {
                HM_EB3000_AskWhenOverwriting.Checked = false;
            }

            ChangeEB3000Settings();
        }

        /// <summary>
        /// Checking AskWhenOverwriting also checks AllowOverwrite, which keeps the rule that asking
        /// requires overwriting. The settings are applied afterwards.
        /// </summary>
        private void tsmi_EB3000_Channel_AskWhenOverwriting_Click(object sender, EventArgs e)
        {
            if (HM_EB3000_AskWhenOverwriting.Checked == true)
            {
                HM_EB3000_AllowOverwrite.Checked = true;
            }
            ChangeEB3000Settings();
        }
    }
}
