/*
 * Runs a bus system initialisation for the COM port chosen in the settings list, and swaps the
 * detail view when a node in the bus tree is selected. The click handler checks the bus, starts a
 * background scan, and waits for it by polling while pumping messages. It then reads modules and
 * nodes on the port, fixes the converter or transformer entry, and sends the transformer its
 * closing commands. Both the click handler and the selection handlers share the form's
 * EasyBusStruktur tree, the Error and ErrorInCallingFunction fields, and the vis_ views. Every
 * port step brackets its work between OpenCom and CloseCom, and a non-negative result counts as
 * success throughout.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using ErrorLogging;
using Microsoft.Win32;
using EASYBUS_XML_Parser;

using EASYBUSFunctions; using Functions = EASYBUSFunctions.Functions;
using static EASYBUSFunctions.BackGroundProcesses;
using EasyBusElemente;
using EasybusKonfigurator;
using EASYBUSModule;
using XML_Helper;
using DragAndDropHelper;
using EASYBUSKonfiguratorSettings;
using EASYBUSCommands;
using NeedfulThings;
using System.Runtime.Versioning;

namespace EasybusKonfigurator
{
  public partial class Form1: Form
  {
    private void bSysInitInBackGround_Click_1(System.Object sender, EventArgs e)
    {
      EASYBUSFunctions.ErrorReport.XMLPathAndFileName = XMLPath + "HauptMenü.XML";
      // Starts at -1 so the catch block can tell whether a port index was ever resolved before it
      // detaches the module handler.
      short Port = -1;
      try
      {
        Application.DoEvents();
        EASYBUSFunctions.ErrorReport.XMLPathAndFileName = XMLPath + "HauptMenü.XML";
        EASYBUSFunctions.ErrorReport.LanguageNameInEnglish = ecs_Language.ToString();
        // Asks the user to confirm the re-initialisation; any answer other than Yes skips the
        // whole job and only resets the cursor.
        DialogResult ModulWirklichLoeschenErgebnis = ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.IsReinitBus);
        Application.DoEvents();
        if (ModulWirklichLoeschenErgebnis == DialogResult.Yes)
        {
          Cursor = Cursors.WaitCursor;
          bool BusValid;
          // Retry loop. Each pass re-reads the selected port, clears its tree entries and visible
          // components, and tests the bus. A valid bus leaves with BusValid true. If the user
          // answers Retry in the message box, the pass repeats. Any other answer removes the
          // converter entry and leaves with BusValid false.
          while (true)
          {
            Port = EasyBusStruktur.GetComPortIndex(HM_EinstellungenCOMPortSelection.SelectedItem.ToString());
            CheckForEBW64E(EasyBusStruktur, Port);
            this.EasyBusStruktur.ComPorts[Port].DeleteAll();
            DestroyAllVisibleEASYBusComponents();
            EASYBUSFunctions.Functions.ErrorMessages InitializeResultMessage;
            if (Functions.IsBusValid(this.EasyBusStruktur.ComPorts[Port].Number, ecs_Language, out InitializeResultMessage))
            {
              BusValid = true;
              break;
            }
            if (EASYBUSFunctions.ErrorReport.ShowMessageBox(InitializeResultMessage.ToString()) != DialogResult.Retry)
            {
              this.EasyBusStruktur.ComPorts[Port].DeleteConverter();
              BusValid = false;
              break;
            }
          }
          if (BusValid)
          {
            this.ErrorInCallingFunction = EASYBUSFunctions.ErrorReport.ProgrammFunctions.CE2_OpenCom;
            int additionalDelay = 0;
            // On a parse failure the port keeps its previous AdditionalDelay, because the value is
            // only assigned when TryParse succeeds.
            if ((int.TryParse(this.tstbAdditionalDelay.Text, out additionalDelay)))
            {
              this.EasyBusStruktur.ComPorts[Port].AdditionalDelay = additionalDelay;
            }
            // Opening and then closing at once checks that the port is usable before the bus is
            // tested a second time.
            this.Error = this.EasyBusStruktur.ComPorts[Port].OpenCom();
            if (this.Error >= 0)
            {
              this.ErrorInCallingFunction = EASYBUSFunctions.ErrorReport.ProgrammFunctions.CE2_CloseCom;
              this.Error = this.EasyBusStruktur.ComPorts[Port].CloseCom();
              //Check if the Bus is valid...
              EASYBUSFunctions.Functions.ErrorMessages InitializeResultMessage2;
              if (!Functions.IsBusValid(this.EasyBusStruktur.ComPorts[Port].Number, ecs_Language, out InitializeResultMessage2))
              {
                ErrorLogging.EventLogging.WriteEventLog("Invalid Bus", EventLogEntryType.Information);
                this.EasyBusStruktur.ComPorts[Port].DeleteConverter();
                this.EasyBusStruktur.UpdateStruktur(Port);
                EASYBUSFunctions.ErrorReport.ShowMessageBox(InitializeResultMessage2.ToString());
              }
              else
              {
                Functions.CloseCom(this.EasyBusStruktur.ComPorts[Port].Number);
                this.UserControls(false);
                Application.DoEvents();
                // The status text is looked up in the menu XML for the current language and shown
                // with a marquee bar, because the background scan reports no fixed percentage at
                // this point.
                string StatusMeldungSys = "";
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "PerformingSysinit", ecs_Language.ToString(), out StatusMeldungSys);
                //Rueckmeldungs-Objekt für neuen Fortschritt anlegen
                cl_StatusReport Rueckmeldung = new cl_StatusReport();
                Rueckmeldung.Percentage = 100;
                Rueckmeldung.Style = ProgressBarStyle.Marquee;
                Rueckmeldung.ProgressText = StatusMeldungSys;
                ProgressUpdate(Rueckmeldung, null);
                // Any modules and nodes left over from an earlier run are cleared, so the scan
                // fills an empty tree.
                this.DestroyAllVisibleEASYBusComponents();
                this.EasyBusStruktur.ComPorts[Port].DeleteAllModulesAndNodes();
                // With no converter entry on the port, an EBU300 converter is assumed, so the
                // background process gets a converter type to work with.
                if ((!this.EasyBusStruktur.ComPorts[Port].IsConverterConnected))
                {
                  this.EasyBusStruktur.ComPorts[Port].ChangeConverter((short)(EASYBUSCommands.Pegelwandler.EBU300));
                  this.EasyBusStruktur.UpdateStruktur(Port);
                  Application.DoEvents();
                }
                // AddedNewModule stays attached until the node reading below, and is detached at
                // each exit: after the node read, at the end of the job, and in the catch block.
                // Removing a handler that is no longer attached leaves the event unchanged, so the
                // repeated removals are harmless.
                this.EasyBusStruktur.ComPorts[Port].evh_AddedNewModule += AddedNewModule;
                SystemInitialisation SysInit = new SystemInitialisation();
                SysInit.evh_ProgressUpdate += ProgressUpdate;
                // Reset before the scan, because SysInit_FoundModule increments this counter for
                // each module it reports.
                this.priv_i32_ModuleCount = 0;
                SysInit.evh_FoundModule += SysInit_FoundModule;
                DateTime TimeStart = DateTime.Now;
                SysInit.evh_FoundNewModule += FoundNewModule;
                // If the text is not a short, TryParse writes 0 into EnhancedAdditionalDelay, so
                // the background process then runs with no extra delay. For example, "abc" gives 0
                // and "25" gives 25.
                short.TryParse(tstbAdditionalDelay.Text, out ProgrammInformation.EnhancedAdditionalDelay);
                SysInit.StartProcessInBackground(this.EasyBusStruktur.ComPorts[Port].Number, (EASYBUSCommands.Pegelwandler)EasyBusStruktur.ComPorts[Port].ConverterType, 
                                                 LoggingEnabled, LoggingMode, this.ProgrammInformation.EnhancedAdditionalDelay);
                this.EasyBusStruktur.UpdateStruktur(Port);
                // Blocks this handler until the background process reports it is finished.
                // DoEvents keeps the form's message loop running, so progress and found-module
                // updates can be painted during the wait. The 150 ms sleep limits how often the
                // loop polls.
                while (!SysInit.ProcessFinished)
                {
                  Application.DoEvents();
                  Thread.Sleep(150);
                }
                TimeSpan Differenz = new TimeSpan((DateTime.Now).Ticks - TimeStart.Ticks);
                //Progressbar wieder sichtbar machen...
                pb_ProgressBar.Style = ProgressBarStyle.Continuous;
                pb_ProgressBar.Maximum = 100;
                pb_ProgressBar.Visible = true;
                SysInit.evh_ProgressUpdate -= ProgressUpdate;
                SysInit.evh_FoundNewModule -= FoundNewModule;
                toolStripStatusLabel1.Visible = false;
                bool SysInitAborted = false;
                // A non-negative SysInit.Error means the background scan succeeded, and the port's
                // modules and nodes are now read in. A negative value goes to the else branch
                // further down.
                if ((SysInit.Error >= 0))
                {
                  // Taken right after the scan, this count decides below whether sub-level modules
                  // are searched and whether a "no module" message is shown.
                  short NumberOfModules = this.EasyBusStruktur.ComPorts[Port].ModuleCount;
                  this.ErrorInCallingFunction = EASYBUSFunctions.ErrorReport.ProgrammFunctions.CE2_OpenCom;
                  this.Error = this.EasyBusStruktur.ComPorts[Port].OpenCom();
                  if ((this.Error >= 0))
                  {
                    // A negative result is an error code that maps onto ProgrammErrors. Otherwise
                    // the result is the number of nodes found. On error the port is cleared and
                    // the run is marked aborted, so none of the later transformer steps run.
                    int Result = this.EasyBusStruktur.ComPorts[Port].InitializeNodesOnComPort();
                    if (Result < 0)
                    {
                      EASYBUSFunctions.ErrorReport.ShowMessageBox(NeedfulThings.Conversions.NumToEnum<EASYBUSFunctions.ErrorReport.ProgrammErrors>(Result));
                      this.EasyBusStruktur.ComPorts[Port].DeleteAll();
                      DestroyAllVisibleEASYBusComponents();
                      this.EasyBusStruktur.UpdateStruktur(Port);
                      SysInitAborted = true;
                    }
                    else
                    {
                      short NumberOfNodes = (short)Result;
                      this.EasyBusStruktur.ComPorts[Port].evh_AddedNewModule -= AddedNewModule;
                      Application.DoEvents();
                      //Dependent on the number of nodes that were found scan the subnodes or not...
                      if ((NumberOfModules > 0))
                      {
                        // The module search runs unless nodes were found on a converter of type 0.
                        // For example, with 2 nodes and ConverterType 0 the user gets
                        // GUI_Converter_Busy. With 2 nodes and any other type, or with 0 nodes on
                        // any type, the main and sub-level search runs.
                        if ((NumberOfNodes <= 0) || (this.EasyBusStruktur.ComPorts[Port].ConverterType != 0 && NumberOfNodes > 0))
                        {
                          // The long-running progress handlers are attached only around the two
                          // search calls and detached straight after them, so later port work does
                          // not drive the progress display.
                          this.EasyBusStruktur.ComPorts[Port].evh_InitializeLongRunningProgress += __evh_ProgressBusy;
                          this.EasyBusStruktur.ComPorts[Port].evh_UpdateLongRunningProgress += __evh_ProgressUpdate;
                          this.EasyBusStruktur.ComPorts[Port].evh_LeaveLongRunningProgress += __evh_ProgressFinished;
                          this.ErrorInCallingFunction = EASYBUSFunctions.ErrorReport.ProgrammFunctions.THREAD_SYS_INIT;
                          this.Error = this.EasyBusStruktur.ComPorts[Port].OpenCom();
                          this.Error = this.EasyBusStruktur.ComPorts[Port].SeekMainLevelModules();
                          this.Error = this.EasyBusStruktur.ComPorts[Port].OpenCom();
                          this.Error = this.EasyBusStruktur.ComPorts[Port].SeekSubLevelModules();
                          this.EasyBusStruktur.ComPorts[Port].evh_InitializeLongRunningProgress -= __evh_ProgressBusy;
                          this.EasyBusStruktur.ComPorts[Port].evh_UpdateLongRunningProgress -= __evh_ProgressUpdate;
                          this.EasyBusStruktur.ComPorts[Port].evh_LeaveLongRunningProgress -= __evh_ProgressFinished;
                          string str_Message = "";
                          // Reads the search result into the tree. A negative return clears the
                          // port and aborts the run. EB_NoAnswer is reported as a sub-module
                          // address that is too low, with str_Message filled into the text. A user
                          // abort is not reported at all. Any other code is shown as its
                          // ProgrammErrors message.
                          int Error = this.ReadInModulesAndNodes(true, out str_Message);
                          this.EasyBusStruktur.UpdateStrukt(Port);
                          if ((Error < 0))
                          {
                            this.EasyBusStruktur.ComPorts[Port].DeleteAll();
                            this.EasyBusStruktur.UpdateStrukt(Port);
                            if (Error == (int)ErrorReport.ProgrammErrors.EB_NoAnswer)
                            {
                              string[] arr = new string[] { str_Message };
                              EASYBUSFunctions.ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.GUI_SubModule_Address_To_Low_So_Deleting, arr);
                            }
                            else if (NeedfulThings.Conversions.NumToEnum<EASYBUSFunctions.ErrorReport.ProgrammErrors>(Error) != ErrorReport.ProgrammErrors.THREAD_BUSSCAN_USER_ABORT)
                            {
                              EASYBUSFunctions.ErrorReport.ShowMessageBox(NeedfulThings.Conversions.NumToEnum<EASYBUSFunctions.ErrorReport.ProgrammErrors>(Error));
                            }
                            SysInitAborted = true;
                          }
                          else
                          {
                            Application.DoEvents();
                          }
                        }
                        else
                        {
                          EASYBUSFunctions.ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.GUI_Converter_Busy);
                        }
                      }
                      // This block is reached both after a successful search and after the busy
                      // message, but not after an error.
                      if (!SysInitAborted)
                      {
                        this.pb_ProgressBar.Visible = false;
                        this.l_Progress.Visible = false;
                        Application.DoEvents();
                        //No Nodes found or an error occured
                        if ((NumberOfModules <= 0))
                        {
                          // The converter entry is dropped only when the scan found neither
                          // modules nor nodes. With 0 modules and 3 nodes, the converter stays and
                          // only the "no module" message is shown.
                          if (NumberOfModules <= 0 && NumberOfNodes <= 0)
                          {
                            this.EasyBusStruktur.ComPorts[Port].DeleteConverter();
                          }
                          this.EasyBusStruktur.UpdateStruktur(Port);
                          EASYBUSFunctions.ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.GUI_No_Module_On_Device);
                        }
                      }
                    }
                  }
                  if (!SysInitAborted)
                  {
                    this.EasyBusStruktur.ComPorts[Port].OpenCom();
                    BusMaster EasyBusMaster;
                    // The port is opened only for the master search. The transformer entry is
                    // updated only when modules exist and the master's name contains EBUW232A.
                    this.Error = Functions.SearchEasyBusMaster(out EasyBusMaster);
                    this.EasyBusStruktur.ComPorts[Port].CloseCom();
                    if ((EasyBusMaster != null))
                    {
                      if ((NumberOfModules > 0 && EasyBusMaster.Name.Contains("EBUW232A")))
                      {
                        this.EasyBusStruktur.ComPorts[Port].ChangeTransformer(EasyBusMaster.Name, EasyBusMaster.ProductRevision, EasyBusMaster.IsBusCapable);
                        //'--> Versions und Alarmausgangsmodule ermitteln...
                        this.EasyBusStruktur.UpdateStruktur(Port);
                        if ((this.EasyBusStruktur.ComPorts[Port].IsTransformerConnected))
                        {
                          this.Error = this.EasyBusStruktur.ComPorts[Port].OpenCom();
                          //By EB64UniTester only to allow alarmouput modules to get a http-address
                          short Adresse = 0;
                          double Wert = 1;
                          int Module = this.EasyBusStruktur.ComPorts[Port].ModuleCount;
                          // Sends function 209 to address 254 with value 1 and the current module
                          // count in the Module argument. The matching call further down sends the
                          // same function with value 0, following the code's own note on the 64
                          // function.
                          this.Error = Functions.Transmit(254, 209, ref Adresse, ref Wert, ref Module);
                          this.Error = this.EasyBusStruktur.ComPorts[Port].CloseCom();
                          Application.DoEvents();
                        }
                      }
                    }
                  }
                }
                else
                {
                  this.ErrorInCallingFunction = EASYBUSFunctions.ErrorReport.ProgrammFunctions.THREAD_SYS_INIT;
                  // Background errors below -255 are shown as a ProgrammErrors message, and the
                  // Error field is reset to 0. Other negative codes are kept in Error. For
                  // example, -300 gives a message box and then ProgressFinished("0"). -5 shows no
                  // box and calls ProgressFinished("-5").
                  if ((SysInit.Error < -255))
                  {
                    this.Error = 0;
                    EASYBUSFunctions.ErrorReport.ShowMessageBox(NeedfulThings.Conversions.NumToEnum<EASYBUSFunctions.ErrorReport.ProgrammErrors>(SysInit.Error));
                  }
                  else
                  {
                    this.Error = SysInit.Error;
                  }
                  this.ProgressFinished(Convert.ToString(this.Error), null);
                }
                // SysInitAborted is set only in the node-reading path, so this block also runs
                // after a background error whenever a transformer is connected and modules are
                // present.
                if (!SysInitAborted && ((this.EasyBusStruktur.ComPorts[Port].IsTransformerConnected) && (this.EasyBusStruktur.ComPorts[Port].ModuleCount) > 0))
                {
                  this.Error = this.EasyBusStruktur.ComPorts[Port].DeleteAlarmOutModuleFromTransformer();
                  int NumberOfModules2 = this.EasyBusStruktur.ComPorts[Port].ModuleCount;
                  short Adresse = 0;
                  double Wert = 0;
                  //(Ex-)Deaktivieren allgemein die 64er-Funktion....
                  this.Error = this.EasyBusStruktur.ComPorts[Port].OpenCom();
                  this.Error = Functions.Transmit(254, 209, ref Adresse, ref Wert, ref NumberOfModules2);
                  this.Error = this.EasyBusStruktur.ComPorts[Port].CloseCom();
                  Application.DoEvents();
                }
                this.EasyBusStruktur.ComPorts[Port].evh_AddedNewModule -= AddedNewModule;
                // After a background error ProgressFinished above already ended the job; its error
                // text stays in the status bar.
                if (SysInit.Error >= 0)
                {
                  ProgressFinished("", null);
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Frame 0 of a new StackTrace is this method, so the log entry names the handler, its file
        // and its line.
        StackTrace Stack = new StackTrace(true);
        EventLogging.WriteEventLog("Function: " + Stack.GetFrame(0).GetMethod().ToString() + "in File: " + Stack.GetFrame(0).GetFileName() + " in Line: " + Stack.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
        // The controls locked for the job are given back and the user is told.
        if (Port >= 0)
        {
          this.EasyBusStruktur.ComPorts[Port].evh_AddedNewModule -= AddedNewModule;
        }
        ProgressFinished("", null);
        MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      // Reached on every path, including a No answer and a caught exception, so the wait cursor
      // set above is always reset.
      this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Handles each module the background scan reports. The sender is an object array holding the
    /// ID, the article number and the name, in that order. The handler updates the running count
    /// and the status bar text. For example, the third module reported, with article number 12,
    /// shows "3 &lt;name&gt; ID: &lt;formatted ID&gt; (12)". Any exception, such as a wrong sender
    /// shape, is only logged.
    /// </summary>
    private void SysInit_FoundModule(object sender, EventArgs e)
    {
      try
      {
        object[] Info = sender as object[];
        int ModulID = (int)System.Convert.ToUInt32(Info[0]);
        short ModulArtNummer = (short)System.Convert.ToUInt16(Info[1]);
        string ModulName = System.Convert.ToString(Info[2]);
        this.priv_i32_ModuleCount += 1;
        toolStripStatusLabel1.Text = priv_i32_ModuleCount.ToString() + " " + ModulName + " ID: " + EASYBUSFunctions.Conversions.GetIDNumberAsString(ModulID) + " (" + ModulArtNummer.ToString() + ")";
        toolStripStatusLabel1.Visible = true;
      }
      catch (Exception ex)
      {
        StackTrace Stack = new StackTrace(true);
        EventLogging.WriteEventLog("Function: " + Stack.GetFrame(0).GetMethod().ToString() + "in File: " + Stack.GetFrame(0).GetFileName() + " in Line: " + Stack.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
      }
    }

    /// <summary>
    /// Picks the detail view that matches the Device string of the selected tree item. Strings not
    /// listed leave the current view as it is. The handler is removed during the work, so selection
    /// changes made inside a handler do not call it again. Because the catch swallows exceptions,
    /// the handler is always attached again at the end.
    /// </summary>
    private void EasyBusStruktur_SelectedItemChanged(System.Object sender, EventArgs e)
    {
      EasyBusStruktur.SelectedItemChanged -= EasyBusStruktur_SelectedItemChanged;
      try
      {
        switch (this.EasyBusStruktur.Selected.Device)
        {
          case "EBUW":
            this.__EBUW_Selected();
            break;
          case "EBW":
            this.__EBW_Selected();
            break;
          case "COM":
            this.__COM_Selected();
            break;
          case "NODE":
            this.__NODE_Selected();
            break;
          case "MODULE":
            this.__MODULE_Selected();
            break;
          case "EBB-OUT":
            this.__EBBOUT_Selected();
            break;
          case "GIA20EB":
            this.__GIA20EB_Selected();
            break;
          case "HAUPTMODUL":
            this.__HAUPTMODUL_Selected();
            break;
        }
      }
      catch (Exception ex)
      {
        StackTrace Stack = new StackTrace(true);
        EventLogging.WriteEventLog("Function: " + Stack.GetFrame(0).GetMethod().ToString() + "in File: " + Stack.GetFrame(0).GetFileName() + " in Line: " + Stack.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
      }
      EasyBusStruktur.SelectedItemChanged += EasyBusStruktur_SelectedItemChanged;
    }

    /// <summary>
    /// Splits the COM port name off a tree path at the first backslash and returns that position,
    /// or a value of 0 or less when there is no usable prefix. For example, "COM3\EBW\Modul" gives
    /// "COM3" and returns 4. A path with no backslash returns -1 with an empty name. A path
    /// starting with a backslash returns 0, also with an empty name.
    /// </summary>
    private short GetComPortNameFromNodePath(string param_str_Path, out string param_str_ComPortName)
    {
      string Pfad = param_str_Path;
      short Pos = (short)Pfad.IndexOf("\\");
      if ((Pos > 0))
      {
        param_str_ComPortName = Pfad.Remove(Pos);
      }
      else
      {
        param_str_ComPortName = "";
      }
      return Pos;
    }

    /// <summary>
    /// Hides each detail view that has already been created. Views that are still null are skipped,
    /// because they are built only on first use.
    /// </summary>
    private void HideAllControlElements()
    {
      if (!(this.vis_EB3000 == null))
      {
        this.vis_EB3000.Visible = false;
      }
      if (!(this.vis_EBUW232A == null))
      {
        this.vis_EBUW232A.Visible = false;
      }
      if (!(this.vis_EBW == null))
      {
        this.vis_EBW.Visible = false;
      }
      if (!(this.vis_EasybusModule == null))
      {
        this.vis_EasybusModule.Visible = false;
      }
      if (!(this.vis_EBBOUT == null))
      {
        this.vis_EBBOUT.Visible = false;
      }
      if (!(this.vis_GIA20EB == null))
      {
        this.vis_GIA20EB.Visible = false;
      }
    }

    /// <summary>
    /// For a main module no detail view exists, so the selection only hides the others.
    /// </summary>
    private void __HAUPTMODUL_Selected()
    {
      try
      {
        this.HideAllControlElements();
      }
      catch (Exception ex)
      {
        StackTrace Stack = new StackTrace(true);
        EventLogging.WriteEventLog("Function: " + Stack.GetFrame(0).GetMethod().ToString() + "in File: " + Stack.GetFrame(0).GetFileName() + " in Line: " + Stack.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
      }
    }

    /// <summary>
    /// Builds the EBUW232A view for the selected tree item. The COM port comes from the item's tree
    /// path, and the port must open before anything is queried. The view receives the port's
    /// OpenCom and CloseCom delegates, the transformer version and the inverted state of the alarm
    /// output. When the view holds no alarm module yet, the alarm module's address is read from the
    /// transformer, and its ID is stored on the port. The module is then shown only if a module
    /// with that ID is attached.
    /// </summary>
    private void __EBUW_Selected()
    {
      try
      {
        this.HideAllControlElements();
        this.InitializeComponentEASYBusEBUW232();
        this.vis_EBUW232A.Dock = DockStyle.Fill;
        this.vis_EBUW232A.Visible = true;
        string ComPortName;
        //Damit auch die Infos des Alarmausgangsmoduls angezeigt werden, muss im Baum das Modul unterhalb der EBUW232A markiert worden sein...
        if (this.GetComPortNameFromNodePath(this.EasyBusStruktur.SelectedNode.FullPath, out ComPortName) > 0)
        {
          short ComPosition = this.EasyBusStruktur.GetComPortIndex(ComPortName);
          if ((ComPosition >= 0))
          {
            this.ErrorInCallingFunction = EASYBUSFunctions.ErrorReport.ProgrammFunctions.Etikette_GetCombinedNodeModuleInformations;
            //Abfrage der Versionsnummer...
            this.Error = this.EasyBusStruktur.ComPorts[ComPosition].OpenCom();
            if ((this.Error >= 0))
            {
              this.Error = this.EasyBusStruktur.ComPorts[ComPosition].CloseCom();
              vis_EBUW232A.SetOpenCom = this.EasyBusStruktur.ComPorts[ComPosition].OpenCom;
              vis_EBUW232A.SetCloseCom = this.EasyBusStruktur.ComPorts[ComPosition].CloseCom;
              vis_EBUW232A.VersionNumber = this.EasyBusStruktur.ComPorts[ComPosition].TransformerVersion;
              //Abfrage, ob der Alarmausgang invertiert ist..
              this.Error = this.EasyBusStruktur.ComPorts[ComPosition].OpenCom();
              short Adresse = 0;
              int Module = 0;
              double Wert = 4;
              if ((this.Error >= 0))
              {
                // Module comes back as 1 when the alarm output is inverted. Any other value,
                // including an unchanged 0, is treated as not inverted.
                this.Error = Functions.Transmit(254, EBTransmitFunktion.GetAlarmInvertedOutput, ref Adresse, ref Wert, ref Module);
                if ((Module == 1))
                {
                  this.vis_EBUW232A.AlarmAusgangInvertiert = true;
                }
                else
                {
                  this.vis_EBUW232A.AlarmAusgangInvertiert = false;
                }
                this.EasyBusStruktur.ComPorts[ComPosition].CloseCom();
              }
              //In diesem Fall existiert noch kein Alarmausgangsmodul...
              if ((this.vis_EBUW232A.AlarmAusgangsModul == null))
              {
                this.Error = this.EasyBusStruktur.ComPorts[ComPosition].OpenCom();
                Adresse = 0;
                Module = 0;
                Wert = 1;
                // Function 212 returns the sub-module address in Module. The address is turned
                // into a module ID, and that ID is stored on the port for the lookup below.
                this.Error = Functions.Transmit(254, 212, ref Adresse, ref Wert, ref Module);
                if ((this.Error >= 0))
                {
                  short SubModuleAddress = (short)Module;
                  int SubModuleID = this.EasyBusStruktur.ComPorts[ComPosition].GetModuleID(SubModuleAddress);
                  this.EasyBusStruktur.ComPorts[ComPosition].IDNummerOfTransformersAlarmModule = SubModuleID;
                }
                this.Error = this.EasyBusStruktur.ComPorts[ComPosition].CloseCom();
              }
              //Abfrage auf das Alarmausgangsmodul
              int AlarmModulID = this.EasyBusStruktur.ComPorts[ComPosition].IDNummerOfTransformersAlarmModule;
              short Index = this.EasyBusStruktur.ComPorts[ComPosition].IsModuleAttached(AlarmModulID);
              if ((Index >= 0))
              {
                vis_EBUW232A.HighestAddress = this.EasyBusStruktur.ComPorts[ComPosition].ModuleCount;
                vis_EBUW232A.AlarmAusgangsModul = this.EasyBusStruktur.ComPorts[ComPosition].Modules[Index];
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        StackTrace Stack = new StackTrace(true);
        EventLogging.WriteEventLog("Function: " + Stack.GetFrame(0).GetMethod().ToString() + "in File: " + Stack.GetFrame(0).GetFileName() + " in Line: " + Stack.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
      }
    }

    /// <summary>
    /// Shows the converter view with the total bus power of the port taken from the tree path. The
    /// total is the sum of BusPower over all modules and all nodes on that port. Unlike
    /// GetComPortNameFromNodePath, a backslash at position 0 is also cut here. A path with no
    /// backslash is kept whole and still works if it contains "COM".
    /// </summary>
    private void __EBW_Selected()
    {
      try
      {
        this.InitializeComponentEASYBusEBW();
        string Pfad = this.EasyBusStruktur.SelectedNode.FullPath;
        short Pos = (short)Pfad.IndexOf("\\");
        if ((Pos >= 0))
        {
          Pfad = Pfad.Remove(Pos);
        }
        if (Pfad.Contains("COM"))
        {
          short Port = this.EasyBusStruktur.GetComPortIndex(Pfad);
          double BusPower = 0;
          for (short i = 0; i <= this.EasyBusStruktur.ComPorts[Port].ModuleCount - 1; i++)
          {
            BusPower = BusPower + this.EasyBusStruktur.ComPorts[Port].Modules[i].BusPower;
          }
          for (short i = 0; i <= this.EasyBusStruktur.ComPorts[Port].NodeCount - 1; i++)
          {
            BusPower = BusPower + this.EasyBusStruktur.ComPorts[Port].Nodes[i].BusPower;
          }
          this.vis_EBW.InitializeComponents(this.EasyBusStruktur.ComPorts[Port].ConverterName, Pfad, BusPower);
          this.vis_EBW.Dock = DockStyle.Fill;
          this.vis_EBW.Visible = true;
        }
      }
      catch (Exception ex)
      {
        StackTrace Stack = new StackTrace(true);
        EventLogging.WriteEventLog("Function: " + Stack.GetFrame(0).GetMethod().ToString() + "in File: " + Stack.GetFrame(0).GetFileName() + " in Line: " + Stack.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
      }
    }

    /// <summary>
    /// Shows the EBB-OUT view for the selected sub-module. The port comes from the settings list
    /// text, not from the tree path. The ID read live at the item's address must equal the ID
    /// stored in the tree. Otherwise a mismatch message lists the stored ID, the address, the live
    /// ID and the item type. An existing view for the same module ID is only given new port
    /// delegates and shown again. Any other case rebuilds the view for that module.
    /// </summary>
    private void __EBBOUT_Selected()
    {
      try
      {
        this.HideAllControlElements();
        short Port = this.EasyBusStruktur.GetComPortIndex(this.HM_EinstellungenCOMPortSelection.Text);
        if ((Port >= 0))
        {
          this.ErrorInCallingFunction = EASYBUSFunctions.ErrorReport.ProgrammFunctions.ContextMenuPermanentNodeDisplay_GetModuleID;
          this.Error = this.EasyBusStruktur.ComPorts[Port].OpenCom();
          if ((this.Error >= 0))
          {
            int ModulID = EASYBUSFunctions.Functions.GetIDNumber(this.EasyBusStruktur.Selected.ItemAddress);
            this.Error = this.EasyBusStruktur.ComPorts[Port].CloseCom();
            if ((this.EasyBusStruktur.Selected.ItemID == ModulID))
            {
              short Module = this.EasyBusStruktur.ComPorts[Port].IsModuleAttached(this.EasyBusStruktur.Selected.ItemID);
              if (!(this.vis_EBBOUT == null) && this.vis_EBBOUT.IDNumber == this.EasyBusStruktur.ComPorts[Port].Modules[Module].ID_Number)
              {
                vis_EBBOUT.SetOpenCom = this.EasyBusStruktur.ComPorts[Port].OpenCom;
                vis_EBBOUT.SetCloseCom = this.EasyBusStruktur.ComPorts[Port].CloseCom;
                this.vis_EBBOUT.Dock = DockStyle.Fill;
                this.vis_EBBOUT.Visible = true;
              }
              else
              {
                this.InitializeComponentEASYBusEBBOUT();
                this.vis_EBBOUT.Dock = DockStyle.Fill;
                vis_EBBOUT.SetOpenCom = this.EasyBusStruktur.ComPorts[Port].OpenCom;
                vis_EBBOUT.SetCloseCom = this.EasyBusStruktur.ComPorts[Port].CloseCom;
                vis_EBBOUT.VersionNumber = this.EasyBusStruktur.ComPorts[Port].TransformerVersion;
                vis_EBBOUT.ModuleToShow = this.EasyBusStruktur.ComPorts[Port].Modules[Module];
                this.vis_EBBOUT.Visible = true;
              }
            }
            else
            {
              string[] arr = new string[] {EASYBUSFunctions.Conversions.GetIDNumberAsString(this.EasyBusStruktur.Selected.ItemID), this.EasyBusStruktur.Selected.ItemAddress.ToString(), EASYBUSFunctions.Conversions.GetIDNumberAsString(ModulID), this.EasyBusStruktur.Selected.ItemType};
              EASYBUSFunctions.ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.GUI_Submodule_IdMismatch, arr);
            }
          }
        }
      }
      catch (Exception ex)
      {
        StackTrace Stack = new StackTrace(true);
        EventLogging.WriteEventLog("Function: " + Stack.GetFrame(0).GetMethod().ToString() + "in File: " + Stack.GetFrame(0).GetFileName() + " in Line: " + Stack.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
      }
    }

    private void vis_EBBOUT_evh_ChangeSize(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// A COM port node has no detail view of its own, so selecting it only hides the current one.
    /// </summary>
    private void __COM_Selected()
    {
      try
      {
        HideAllControlElements();
      }
      catch (Exception ex)
      {
        StackTrace Stack = new StackTrace(true);
        EventLogging.WriteEventLog("Function: " + Stack.GetFrame(0).GetMethod().ToString() + "in File: " + Stack.GetFrame(0).GetFileName() + " in Line: " + Stack.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
      }
    }
  }
}
