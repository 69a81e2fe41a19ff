/*
 * Handles what follows a background read-and-check of an EASYBus structure: it either rebuilds the
 * form's bus model (EasyBusStruktur) from the read structure while background programming runs, or
 * lists the modules that could not be found. Progress and finish events from the programming job
 * drive the progress bar and re-enable the form. A print path turns priv_EASYBusStrukturAufbau
 * into padded text lines and pages them through a print preview, using _i16_AktuelleZeile and
 * _i16_AktuelleSeite as a cursor shared between print events. System initialisation scans the bus
 * in the background. Each found node or module is added to both priv_EASYBusStrukturAufbau and
 * port 0 of the model. When the scan finishes, addresses are assigned and the data is read, then
 * the result goes through the same finish handler as a clean read.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Resources;
using EASYBUSCommands;
using EASYBUSFunctions;
using EASYBusStruktur;
using EASYBUSModule;
namespace EasybusKonfigurator
{
    public partial class Form1 : System.Windows.Forms.Form
    {

        /// <summary>
        /// Finish handler of the background read-and-check; sender is an object[] of [0] success
        /// flag, [1] the read cl_EASYBusStruktur and [2] the IDs of modules not found. With
        /// success, no bad IDs and a structure, it starts background programming and rebuilds the
        /// model. With bad IDs it lists them. When sender is null or the read failed, it shows the
        /// invalid-file message.
        /// </summary>
        private void DatenImHintergrundEinlesenUndPrüfen_evh_ProcessFinished(object sender, System.EventArgs e)
        {
            // Stays true unless results exist and report success, so every other outcome ends in
            // the error message box at the end of the method.
            bool cancel = true;
            // The form and progress UI are reset first, so the paths that don't start programming
            // leave the form usable without further steps.
            this.Enabled = true;
            pb_ProgressBar.Visible = false;
            toolStripStatusLabel1.Visible = false;

            // Explicit cast: a sender that is not an object[] throws here instead of yielding
            // null.
            object[] results = (object[])sender;
            if (results != null)
            {
                bool bEinlesenErfolgreich = (bool)results[0];
                EASYBusStruktur.cl_EASYBusStruktur _EASYBusStrukturAufbau = (EASYBusStruktur.cl_EASYBusStruktur)results[1];
                System.UInt32[] i32_bad_ID_found_array = (uint[])results[2];
                // A successful read with a null bad-ID array falls through every branch: cancel is
                // already false and no message appears.
                if (bEinlesenErfolgreich)
                {
                    cancel = false;
                    if (i32_bad_ID_found_array != null)
                    {

                        // An empty array means every module was found, e.g. the csi_evh_Finished
                        // path passes new uint[] { } and always lands here.
                        if ((i32_bad_ID_found_array.Length == 0))
                        {
                            if ((_EASYBusStrukturAufbau != null))
                            {
                                // The form stays disabled until
                                // _DatenImHintergrundProgrammieren_evh_ProcessFinished re-enables
                                // it once programming ends.
                                this.Enabled = false;
                                pb_ProgressBar.Visible = true;
                                toolStripStatusLabel1.Visible = true;
                                string str;
                                // The status text comes from the language-specific label in
                                // HauptMenü.XML under the current SystemLanguage.
                                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "StelleEASYBusSystemWiederHer", SystemLanguage.ToString(), out str);
                                toolStripStatusLabel1.Text = str;

                                toolStripStatusLabel1.Visible = true;
                                pb_ProgressBar.Value = 0;
                                // Marquee shows activity with no value until the first progress
                                // update switches the bar to Continuous.
                                pb_ProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;


                                // --- neue Config. einlesen ---
                                short _i16_ComPortIndex = EasyBusStruktur.GetComPortIndex(HM_EinstellungenCOMPortSelection.SelectedItem.ToString());
                                // The combo box text selects the model's port slot; the
                                // programming job needs the physical port number stored in that
                                // slot, not the slot index.
                                short i16_CommPortNumber = EasyBusStruktur.ComPorts[_i16_ComPortIndex].Number;

                                // Programming runs in the background; its update and finish events
                                // are wired before the start so no early event is missed.
                                DatenImHintergrundProgrammieren oDatenImHintergrundProgrammieren = new DatenImHintergrundProgrammieren();
                                oDatenImHintergrundProgrammieren.evh_ProcessFinished += new System.EventHandler(_DatenImHintergrundProgrammieren_evh_ProcessFinished);
                                oDatenImHintergrundProgrammieren.evh_ProcessUpdate += new System.EventHandler(_DatenImHintergrundProgrammieren_evh_ProcessUpdate);
                                // Programming starts before the model is rebuilt; the rebuild
                                // below only touches the form's model and controls, not the
                                // background job.
                                oDatenImHintergrundProgrammieren.StartProcessInBackground(i16_CommPortNumber, _EASYBusStrukturAufbau);

                                // The rebuild touches controls, so it is wrapped to run on the UI
                                // thread; it captures _i16_ComPortIndex and the read structure.
                                System.Windows.Forms.MethodInvoker yMethodThreadSaveInvoker = delegate
                        {

                            string strModuleTypToIcon;
                            // The visible components and the port's modules and nodes are cleared
                            // first so the rebuild starts from an empty port, not on top of old
                            // entries.
                            this.DestroyAllVisibleEASYBusComponents();
                            EasyBusStruktur.ComPorts[_i16_ComPortIndex].DeleteAllModulesAndNodes();
                            // Redraws the now empty port before modules and nodes are added back.
                            EasyBusStruktur.UpdateStruktur(_i16_ComPortIndex);

                            //# Wenn ein Konverter mit Repeater-Functionalität konfiguriert ist, dann hier nur den Busconverter ansprechen
                            if ((_EASYBusStrukturAufbau.Knoten.Length != 0))
                            {
                                // Any node present selects the TP converter; a structure with only
                                // direct modules keeps the PC converter.
                                EasyBusStruktur.ComPorts[_i16_ComPortIndex].ChangeConverter((System.Int16)(EASYBUSCommands.Pegelwandler.EASYBUSKonverterTP));
                            }
                            else
                            {
                              EasyBusStruktur.ComPorts[_i16_ComPortIndex].ChangeConverter((System.Int16)(EASYBUSCommands.Pegelwandler.EASYBUSKonverterPC));
                            }


                            //# ------------------- Busmodule -------------------------------------------
                            foreach (EASYBusStruktur.cl_EASYBusModul _EasyBus_Busmodul in _EASYBusStrukturAufbau.Module)
                            {

                                // Each direct bus module is added by serial number, address and
                                // name; its list index is then looked up by serial number, since
                                // AddModule does not return it.
                                EasyBusStruktur.ComPorts[_i16_ComPortIndex].AddModule((System.Int32)_EasyBus_Busmodul.SerienNummer, (System.Int16)_EasyBus_Busmodul.Adresse, _EasyBus_Busmodul.Bezeichner);

                                // The index found here is used for every property write on this
                                // module below.
                                System.Int32 i32_Module_Index = EasyBusStruktur.ComPorts[_i16_ComPortIndex].IsModuleAttached((System.Int32)_EasyBus_Busmodul.SerienNummer);
                                ((EASYBUSModule.cl_BusModule)(EasyBusStruktur.ComPorts[_i16_ComPortIndex].Modules[i32_Module_Index])).IsKnotenMember = false;

                                // The display unit read from the device is copied into the model
                                // module's unit.
                                EasyBusStruktur.ComPorts[_i16_ComPortIndex].Modules[i32_Module_Index].DisplayMeasurementUnit.Value = _EasyBus_Busmodul.AnzeigeEinheit;

                                // The icon key comes from the measuring kind first; "?" signals no
                                // match, and then the key is taken from the base serial number
                                // instead.
                                strModuleTypToIcon = EASYBUSFunctions.Conversions.GetImageKeyFromMeasuringKind(_EasyBus_Busmodul.AnzeigeEinheit);

                                if ((strModuleTypToIcon == "?"))
                                {
                                    strModuleTypToIcon = EASYBUSFunctions.Conversions.GetImageKeyFromIDNumber((System.Int32)_EasyBus_Busmodul.BasisSerienNummer);
                                }

                                // The icon is keyed by BasisSerienNummer, so the channels of one
                                // multi-channel module share their base module's icon.
                                EasyBusStruktur.ChangeIcon(_i16_ComPortIndex, (System.Int32)_EasyBus_Busmodul.BasisSerienNummer, strModuleTypToIcon);

                                // KanalZahl picks the container role: above zero (e.g. 4) makes
                                // the module a container, zero makes it standalone, and below zero
                                // (e.g. -1) makes it a member attached to the container with its
                                // base serial.
                                if ((_EasyBus_Busmodul.KanalZahl > 0))
                                {
                                    ((EASYBUSModule.cl_BusModule)(EasyBusStruktur.ComPorts[_i16_ComPortIndex].Modules[i32_Module_Index])).IsContainerMember = false;
                                    ((EASYBUSModule.cl_BusModule)(EasyBusStruktur.ComPorts[_i16_ComPortIndex].Modules[i32_Module_Index])).IsContainer = true;
                                }
                                else if ((_EasyBus_Busmodul.KanalZahl == 0))
                                {
                                    ((EASYBUSModule.cl_BusModule)(EasyBusStruktur.ComPorts[_i16_ComPortIndex].Modules[i32_Module_Index])).IsContainerMember = false;
                                    ((EASYBUSModule.cl_BusModule)(EasyBusStruktur.ComPorts[_i16_ComPortIndex].Modules[i32_Module_Index])).IsContainer = false;
                                }
                                else
                                {
                                    ((EASYBUSModule.cl_BusModule)(EasyBusStruktur.ComPorts[_i16_ComPortIndex].Modules[i32_Module_Index])).IsContainerMember = true;
                                    ((EASYBUSModule.cl_BusModule)(EasyBusStruktur.ComPorts[_i16_ComPortIndex].Modules[i32_Module_Index])).IsContainer = false;
                                    // Attaching by base serial number means the container module
                                    // is assumed to have been added already, in an earlier
                                    // iteration, before its members.
                                    EasyBusStruktur.ComPorts[_i16_ComPortIndex].AttachModuleToContainerModule((System.Int32)_EasyBus_Busmodul.BasisSerienNummer, (System.Int32)_EasyBus_Busmodul.SerienNummer);
                                }
                            }

                            //# ------------------- Knoten -------------------------------------------

                            foreach (EASYBusStruktur.cl_EASYBusKnoten _EasyBus_Knoten in _EASYBusStrukturAufbau.Knoten)
                            {
                                // A node is registered by serial number and base address, then
                                // located again by serial number to set its name.
                                EasyBusStruktur.ComPorts[_i16_ComPortIndex].AddNode((System.Int32)_EasyBus_Knoten.SerienNummer, (System.Int16)_EasyBus_Knoten.BasisAdresse);

                                System.Int32 i32_Node_Index = EasyBusStruktur.ComPorts[_i16_ComPortIndex].IsNodeAttached((System.Int32)_EasyBus_Knoten.SerienNummer);
                                ((EASYBUSModule.cl_BusBaseUnit)(EasyBusStruktur.ComPorts[_i16_ComPortIndex].Nodes[i32_Node_Index]))._str_ModuleName = _EasyBus_Knoten.Bezeichner;

                                //# ----------Module am Knoten -------------
                                foreach (EASYBusStruktur.cl_EASYBusModul _EasyBus_Modul_an_Knoten in _EasyBus_Knoten.Module)
                                {
                                    // A module on a node is registered three times: in the node's
                                    // own EB3000 module list, in the port's module list, and as a
                                    // node-to-module link.
                                    EasyBusStruktur.ComPorts[_i16_ComPortIndex].Nodes[i32_Node_Index].AttachModuleToEB3000(new EASYBUSModule.cl_Module((System.Int32)_EasyBus_Modul_an_Knoten.SerienNummer, (System.Int16)_EasyBus_Modul_an_Knoten.Adresse, _EasyBus_Modul_an_Knoten.Bezeichner, _EasyBus_Modul_an_Knoten.str_Type, 0, 0));
                                    EasyBusStruktur.ComPorts[_i16_ComPortIndex].AddModule((System.Int32)_EasyBus_Modul_an_Knoten.SerienNummer, (System.Int16)_EasyBus_Modul_an_Knoten.Adresse, _EasyBus_Modul_an_Knoten.Bezeichner);
                                    EasyBusStruktur.ComPorts[_i16_ComPortIndex].AttachModuleToNode((System.Int32)_EasyBus_Knoten.SerienNummer, (System.Int32)_EasyBus_Modul_an_Knoten.SerienNummer);
                                    // The index is looked up after AddModule and
                                    // AttachModuleToNode, so it points at the entry just added for
                                    // this serial number.
                                    System.Int32 i32_Module_Index = EasyBusStruktur.ComPorts[_i16_ComPortIndex].IsModuleAttached((System.Int32)_EasyBus_Modul_an_Knoten.SerienNummer);
                                    ((EASYBUSModule.cl_BusModule)(EasyBusStruktur.ComPorts[_i16_ComPortIndex].Modules[i32_Module_Index])).IsKnotenMember = true;

                                    EasyBusStruktur.ComPorts[_i16_ComPortIndex].Modules[i32_Module_Index].DisplayMeasurementUnit.Value = _EasyBus_Modul_an_Knoten.AnzeigeEinheit;

                                    strModuleTypToIcon = EASYBUSFunctions.Conversions.GetImageKeyFromMeasuringKind(_EasyBus_Modul_an_Knoten.AnzeigeEinheit);

                                    if ((strModuleTypToIcon == "?"))
                                    {
                                        strModuleTypToIcon = EASYBUSFunctions.Conversions.GetImageKeyFromIDNumber((System.Int32)_EasyBus_Modul_an_Knoten.BasisSerienNummer);
                                    }

                                    EasyBusStruktur.ChangeIcon(_i16_ComPortIndex, (System.Int32)_EasyBus_Modul_an_Knoten.BasisSerienNummer, strModuleTypToIcon);

                                    if ((_EasyBus_Modul_an_Knoten.KanalZahl > 0))
                                    {
                                        ((EASYBUSModule.cl_BusModule)(EasyBusStruktur.ComPorts[_i16_ComPortIndex].Modules[i32_Module_Index])).IsContainerMember = false;
                                        ((EASYBUSModule.cl_BusModule)(EasyBusStruktur.ComPorts[_i16_ComPortIndex].Modules[i32_Module_Index])).IsContainer = true;
                                    }
                                    else if ((_EasyBus_Modul_an_Knoten.KanalZahl == 0))
                                    {
                                        ((EASYBUSModule.cl_BusModule)(EasyBusStruktur.ComPorts[_i16_ComPortIndex].Modules[i32_Module_Index])).IsContainerMember = false;
                                        ((EASYBUSModule.cl_BusModule)(EasyBusStruktur.ComPorts[_i16_ComPortIndex].Modules[i32_Module_Index])).IsContainer = false;
                                    }
                                    else
                                    {
                                        ((EASYBUSModule.cl_BusModule)(EasyBusStruktur.ComPorts[_i16_ComPortIndex].Modules[i32_Module_Index])).IsContainerMember = true;
                                        ((EASYBUSModule.cl_BusModule)(EasyBusStruktur.ComPorts[_i16_ComPortIndex].Modules[i32_Module_Index])).IsContainer = false;
                                        EasyBusStruktur.ComPorts[_i16_ComPortIndex].AttachModuleToContainerModule((System.Int32)_EasyBus_Modul_an_Knoten.BasisSerienNummer, (System.Int32)_EasyBus_Modul_an_Knoten.SerienNummer);
                                    }
                                }

                                //# ---------KanalAdressen am EB3000 --------
                                for (System.Int32 Index = 0; Index <= 18; Index += 1)
                                {
                                    // Each of the 19 channel slots (0 to 18) has its own try, so a
                                    // failing slot is logged and the remaining slots are still
                                    // processed.
                                    try
                                    {
                                        // An address of 65535 is treated as an empty slot and
                                        // leaves the node's channel null.
                                        if ((_EasyBus_Knoten.Kanäle[Index].Adresse != 65535))
                                        {

                                            //# Welche Modulnummer hat das Modul mit der Kanaladresse, die das Regelmodul programmiert will?
                                            foreach (EASYBusStruktur.cl_EASYBusModul i_loopVariable in _EasyBus_Knoten.Module)
                                            {
                                                // Finds the node module whose address matches the
                                                // channel address and copies its serial number into
                                                // the read structure's channel. Without a match,
                                                // SerienNummer keeps whatever value it had.
                                                if ((i_loopVariable.Adresse == _EasyBus_Knoten.Kanäle[Index].Adresse))
                                                {
                                                    _EasyBus_Knoten.Kanäle[Index].SerienNummer = i_loopVariable.SerienNummer;
                                                    break;
                                                }
                                            }
                                            // The channel object is created new for this slot
                                            // index, then given the channel address and the
                                            // resolved module serial number.
                                            EasyBusStruktur.ComPorts[_i16_ComPortIndex].Nodes[i32_Node_Index].Channels[Index] = new EASYBUSModule.cl_EB3000.cl_EB3000Channels((System.Int16)Index);
                                            EasyBusStruktur.ComPorts[_i16_ComPortIndex].Nodes[i32_Node_Index].Channels[Index].Channel = (System.Int16)_EasyBus_Knoten.Kanäle[Index].Adresse;
                                            EasyBusStruktur.ComPorts[_i16_ComPortIndex].Nodes[i32_Node_Index].Channels[Index].ModuleID = (System.Int32)_EasyBus_Knoten.Kanäle[Index].SerienNummer;
                                        }
                                        else
                                        {
                                            EasyBusStruktur.ComPorts[_i16_ComPortIndex].Nodes[i32_Node_Index].Channels[Index] = null;
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        // The stack trace with file info is built inside the
                                        // catch, so frame 0 names the enclosing method for the log
                                        // entry.
                                        System.Diagnostics.StackTrace o_trace = new System.Diagnostics.StackTrace(true);
                                        string[] str_vals = {
																					"Function: ",
																					o_trace.GetFrame(0).GetMethod().ToString(),
																					"in File: ",
																					o_trace.GetFrame(0).GetFileName(),
																					" in Line: ",
																					o_trace.GetFrame(0).GetFileLineNumber().ToString()
																				};
                                        // Logged as an Error entry together with the exception;
                                        // processing continues with the next slot.
                                        ErrorLogging.EventLogging.WriteEventLog(string.Concat(str_vals) + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
                                    }
                                }

                                //# ---------Schaltausgänge am EB3000 --------
                                for (System.Int32 Index = 0; Index <= 3; Index += 1)
                                {
                                    // Four switching outputs (0 to 3) are handled like the
                                    // channels, with one try per slot.
                                    try
                                    {
                                        // A KanalIndex of 65535 leaves the output slot null; any
                                        // other value creates the output and stores it as its
                                        // channel.
                                        if ((_EasyBus_Knoten.Schaltausgänge[Index].KanalIndex != 65535))
                                        {
                                            EasyBusStruktur.ComPorts[_i16_ComPortIndex].Nodes[i32_Node_Index].Outputs[Index] = new EASYBUSModule.cl_EB3000.cl_EB3000Outputs((System.Int16)Index);
                                            EasyBusStruktur.ComPorts[_i16_ComPortIndex].Nodes[i32_Node_Index].Outputs[Index].Channel = (System.Int16)_EasyBus_Knoten.Schaltausgänge[Index].KanalIndex;
                                        }
                                        else
                                        {
                                            EasyBusStruktur.ComPorts[_i16_ComPortIndex].Nodes[i32_Node_Index].Outputs[Index] = null;
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        System.Diagnostics.StackTrace o_trace = new System.Diagnostics.StackTrace(true);
                                        string[] str_vals = {
																					"Function: ",
																					o_trace.GetFrame(0).GetMethod().ToString(),
																					"in File: ",
																					o_trace.GetFrame(0).GetFileName(),
																					" in Line: ",
																					o_trace.GetFrame(0).GetFileLineNumber().ToString()
																				};
                                        ErrorLogging.EventLogging.WriteEventLog(string.Concat(str_vals) + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
                                    }
                                }
                            }


                            // A final structure update after all modules and nodes are in place
                            // redraws the port with its full content.
                            EasyBusStruktur.UpdateStruktur(_i16_ComPortIndex);
                            return;
                        };

                                // BeginInvoke queues the rebuild on the UI thread without waiting;
                                // on the UI thread it runs at once.
                                if (InvokeRequired)
                                {
                                    this.BeginInvoke(yMethodThreadSaveInvoker);
                                }
                                else
                                {
                                    yMethodThreadSaveInvoker.Invoke();
                                }
                            }
                            else
                            {
                                // No structure was delivered, so the progress UI shown above is
                                // taken down again without starting anything.
                                this.Enabled = true;
                                pb_ProgressBar.Visible = false;
                                toolStripStatusLabel1.Visible = false;
                            }
                        }
                        else
                        {
                            // Some module IDs were not found: nothing is programmed, and the
                            // missing modules are listed instead.
                            this.Enabled = true;
                            pb_ProgressBar.Visible = false;
                            toolStripStatusLabel1.Visible = false;


                            //# ----------------- Fehler bei der Gerätelesung aufgetreten ---------

                            string strModuleTyp;
                            string strMessageText;

                            // The message starts from the label text, and one line per missing ID
                            // is appended to it.
                            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "EASYBusSystemInkonsistentModuleNichtGefunden", SystemLanguage.ToString(),out strMessageText);
                            string str;
                            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "StelleEASYBusSystemWiederHer", SystemLanguage.ToString(),out str);


                            foreach ( System.UInt32 i32_ID in  i32_bad_ID_found_array)
                            {
                                // The module type name is written only when GetType reports a
                                // result of zero or more; the ID itself is always written.
                                if ((EASYBUSFunctions.Functions.GetType((System.Int32)i32_ID ,out  strModuleTyp)>=0))
                                {
                                    strMessageText = strMessageText + strModuleTyp + " ";
                                }
                                // Each ID ends with CRLF, so two missing IDs give two lines of the
                                // form "type ID" below the label text.
                                strMessageText = strMessageText + EASYBUSFunctions.Conversions.GetIDNumberAsString((System.Int32)i32_ID) + "\r\n";
                            }
                            // The label "StelleEASYBusSystemWiederHer" serves as the message box
                            // caption.
                            System.Windows.Forms.MessageBox.Show(strMessageText, str, System.Windows.Forms.MessageBoxButtons.OK);
                        }
                    }
                }
            }

            // Reached when results were null or the read reported failure; "DateiUntültig" is
            // passed as the message key exactly as written.
            if (cancel)
            {
                EASYBUSFunctions.ErrorReport.ShowMessageBox("DateiUntültig");
            }

        }


        /// <summary>
        /// Progress handler of the background programming; sender carries the percentage as a value
        /// convertible to Int16.
        /// </summary>
        private void _DatenImHintergrundProgrammieren_evh_ProcessUpdate(object sender, System.EventArgs e)
        {
            try
            {
                // Any exception, including a conversion failure, ends the handler through the
                // catch without changing the bar.
                System.Int16 _i16_Fortschritt = System.Convert.ToInt16(sender);
                // The value is clamped to 0..100: for example 130 becomes 100 and -5 becomes 0.
                if ((_i16_Fortschritt < 0))
                {
                    _i16_Fortschritt = 0;
                }
                else if ((_i16_Fortschritt > 100))
                {
                    _i16_Fortschritt = 100;
                }
                // Setting the progress bar must happen on the UI thread, so the change is wrapped
                // and marshalled below.
                System.Windows.Forms.MethodInvoker yMethodThreadSaveInvoker = delegate
                {
                    // The first update switches the bar from Marquee to Continuous so that the
                    // value becomes visible.
                    if ((this.pb_ProgressBar.Style != System.Windows.Forms.ProgressBarStyle.Continuous))
                    {
                        this.pb_ProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
                    }
                    pb_ProgressBar.Value = _i16_Fortschritt;

                    return;
                };

                // Updates may come from the background thread, so BeginInvoke queues the change
                // instead of touching the control directly.
                if (InvokeRequired)
                {
                    this.BeginInvoke(yMethodThreadSaveInvoker);
                }
                else
                {
                    yMethodThreadSaveInvoker.Invoke();
                }
            }
            catch (System.Exception oException)
            {

            }
        }


        /// <summary>
        /// Programming finished: undoes the disabled form and the progress UI set up before
        /// programming started.
        /// </summary>
        private void _DatenImHintergrundProgrammieren_evh_ProcessFinished(object sender, System.EventArgs e)
        {
            System.Int16 _i16_ComPortIndex = (System.Int16)sender;
            System.Int16 _i16_Error = this._i16_Error;

            this.Enabled = true;
            pb_ProgressBar.Visible = false;
            toolStripStatusLabel1.Visible = false;
        }

        /// <summary>
        /// Shows the first element of the sender object[] as text in a message box owned by the
        /// form.
        /// </summary>
        private void EASYBusStruktur_evh_ErrorOccured(object sender, System.EventArgs e)
        {
            // The "as" cast yields null for a sender that is not an object[], and indexing it then
            // throws.
            string strMessageText = System.Convert.ToString((sender as object[])[0]);
            System.Windows.Forms.MessageBox.Show(this, strMessageText, "EASYBus Error", System.Windows.Forms.MessageBoxButtons.OK);
        }

        private void EASYBusDateiProgrammieren()
        {
        }



        /// <summary>
        /// Builds one text line per node, per module on a node and per direct module, in that
        /// order, and opens a print preview of them.
        /// </summary>
        private void DateiDrucken()
        {
            // priv_b_DruckenAktiviert is cleared at the start and again after the dialog closes.
            this.priv_b_DruckenAktiviert = false;

            //# -------------- Nachricht erstellen ---------
            priv_TextZumAusdrucken = new System.Collections.ArrayList();

            //# ------ Knoten -----------------
            foreach (EASYBusStruktur.cl_EASYBusKnoten _EasyBus_Knoten in priv_EASYBusStrukturAufbau.Knoten)
            {
                try
                {
                    // Node lines are padded: type left-aligned in 20 characters, serial number in
                    // 9, name in 16 inside quotes, then V and the version.
                    priv_TextZumAusdrucken.Add(string.Format("{0,-20} {1,-9} \"{2,-16}\" V{3}", _EasyBus_Knoten.str_Type, _EasyBus_Knoten.str_SerienNummer, _EasyBus_Knoten.Bezeichner, _EasyBus_Knoten.VersionsNummer));
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.StackTrace o_trace = new System.Diagnostics.StackTrace(true);
                    string[] str_vals = {
										"Function: ",
										o_trace.GetFrame(0).GetMethod().ToString(),
										"in File: ",
										o_trace.GetFrame(0).GetFileName(),
										" in Line: ",
										o_trace.GetFrame(0).GetFileLineNumber().ToString()
									};
                    ErrorLogging.EventLogging.WriteEventLog(string.Concat(str_vals) + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
                }

                //# ------ Module am Knoten -----------------

                foreach (EASYBusStruktur.cl_EASYBusModul _EasyBus_Modul in _EasyBus_Knoten.Module)
                {
                    try
                    {
                        // The "  | " prefix is 4 characters and the type field is 16, so 4 + 16 =
                        // 20 keeps the following columns aligned with the node lines.
                        priv_TextZumAusdrucken.Add(string.Format("  | {0,-16} {1,-9} \"{2,-16}\" V{3}", _EasyBus_Modul.str_Type, _EasyBus_Modul.str_SerienNummer, _EasyBus_Modul.Bezeichner, _EasyBus_Modul.VersionsNummer));
                    }
                    catch (System.Exception ex)
                    {
                        System.Diagnostics.StackTrace o_trace = new System.Diagnostics.StackTrace(true);
                        ErrorLogging.EventLogging.WriteEventLog("Function: " + o_trace.GetFrame(0).GetMethod().ToString() + "in File: " + o_trace.GetFrame(0).GetFileName() + " in Line: " + o_trace.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
                    }

                }


            }


            //# ------ Module direkt am PC-Interface -----------------
            foreach (EASYBusStruktur.cl_EASYBusModul _EasyBus_Busmodul in priv_EASYBusStrukturAufbau.Module)
            {
                try
                {
                    // Direct modules use the same 20/9/16 layout as the node lines.
                    priv_TextZumAusdrucken.Add(string.Format("{0,-20} {1,-9} \"{2,-16}\" V{3}", _EasyBus_Busmodul.str_Type, _EasyBus_Busmodul.str_SerienNummer, _EasyBus_Busmodul.Bezeichner, _EasyBus_Busmodul.VersionsNummer));
                }
                catch (System.Exception oException)
                {

                }
            }


            // Drucken anfangen....
            System.Drawing.Printing.PrintDocument o_Druckdokument;
            // PrintPreviewDialog renders the pages by running the PrintDocument, which raises
            // BeginPrint and then PrintPage.
            System.Windows.Forms.PrintPreviewDialog printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            o_Druckdokument = new PrintDocument();
            o_Druckdokument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(DruckDokument_PrintPage);
            o_Druckdokument.BeginPrint += new System.Drawing.Printing.PrintEventHandler(DruckDokument_BeginPrint);
            printPreviewDialog1.Document = o_Druckdokument;
            // The cursor is reset here as well as in BeginPrint.
            this._i16_AktuelleZeile = 0;
            this._i16_AktuelleSeite = 1;
            // The page header is the fixed text, the current time and padding; PrintPage appends
            // the page number to it.
            this._str_DruckZeit = "EASYBus              " + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss") + "               ";
            // The preview dialog opens 600 wide and 800 high.
            printPreviewDialog1.Height = 800;
            printPreviewDialog1.Width = 600;
            // ShowDialog blocks until the preview is closed, so the flag below is cleared only
            // after that.
            printPreviewDialog1.ShowDialog();

            this.priv_b_DruckenAktiviert = false;



        }
        /// <summary>
        /// Each print run (the preview render and any print started from the preview) raises
        /// BeginPrint, so resetting the line and page cursor here starts each run from the first
        /// line.
        /// </summary>
        private void DruckDokument_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            this._i16_AktuelleZeile = 0;
            this._i16_AktuelleSeite = 1;
            this._str_DruckZeit = "EASYBus              " + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss") + "               ";
            this.priv_b_DruckenAktiviert = false;
        }


        /// <summary>
        /// Prints one page: the header at the top margin, then lines from _i16_AktuelleZeile onward
        /// until the next line would not fit, in which case the page ends and more pages are
        /// requested.
        /// </summary>
        private void DruckDokument_PrintPage(object sender, PrintPageEventArgs e)
        {
            System.Int16 i_Zeilenabstand;

            // Starts at 1, so the first text line sits one line height below the header.
            i_Zeilenabstand = 1;
            // Only the overflow branch sets this to true, so the last page ends the document.
            e.HasMorePages = false;
            // A monospaced font keeps the padded columns from DateiDrucken aligned.
            Font myFont = new Font("Courier New", 12);
            e.Graphics.DrawString(this._str_DruckZeit + " " + _i16_AktuelleSeite.ToString(), myFont, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top);
            while (_i16_AktuelleZeile < priv_TextZumAusdrucken.Count)
            {
                int charactersOnPage = 0;
                int linesPerPage = 0;
                System.String str = priv_TextZumAusdrucken[_i16_AktuelleZeile].ToString();
                // Only the measured height is used, and it sets the line step for this line.
                SizeF zeilenGröße = e.Graphics.MeasureString(str, myFont, e.MarginBounds.Size, StringFormat.GenericTypographic, out charactersOnPage, out linesPerPage);
                float i_AktuelleXPosition = e.MarginBounds.Left;
                float i_AktuelleYPosition = zeilenGröße.Height * i_Zeilenabstand + e.MarginBounds.Top;
                // The line is drawn only while its y position is less than the height of the
                // margin bounds.
                if ((e.MarginBounds.Height > i_AktuelleYPosition))
                {
                    e.Graphics.DrawString(str, myFont, Brushes.Black, i_AktuelleXPosition, i_AktuelleYPosition);
                    i_Zeilenabstand ++;
                }
                else
                {
                    // The line that did not fit is not counted as done, so it becomes the first
                    // line of the next page.
                    _i16_AktuelleSeite ++;
                    e.HasMorePages = true;
                    break;
                }
                // The cursor advances only after a line has been drawn.
                _i16_AktuelleZeile = (short)(_i16_AktuelleZeile + 1);
            }
            this.priv_b_DruckenAktiviert = false;
        }


        /// <summary>
        /// Print menu item: raises priv_b_DruckenAktiviert and then runs the same handler as the
        /// save menu item.
        /// </summary>
        private void HM_SystemDrucken_Click(object sender, System.EventArgs e)
        {
            this.priv_b_DruckenAktiviert = true;
            this.HM_SystemSpeichern_Click(sender, e);

        }


        /// <summary>
        /// Starts the full system initialisation scan on the port chosen in the COM port combo box,
        /// with the PC converter.
        /// </summary>
        private void SysInitNeu()
        {
            short i16_ComPortIndex = EasyBusStruktur.GetComPortIndex(HM_EinstellungenCOMPortSelection.SelectedItem.ToString());


            // All six events are wired before the start; the found-events fill
            // priv_EASYBusStrukturAufbau and the model, and evh_Finished continues with address
            // assignment and the data read.
            EASYBUSFunctions.BackGroundProcesses.CompleteSystemInitialisation yCompleteSystemInitialisation = new EASYBUSFunctions.BackGroundProcesses.CompleteSystemInitialisation();
            yCompleteSystemInitialisation.evh_FoundModule += new System.EventHandler(csi_evh_FoundModule);
            yCompleteSystemInitialisation.evh_FoundModuleOnNode += new System.EventHandler(csi_evh_FoundModuleOnNode);
            yCompleteSystemInitialisation.evh_FoundNode += new System.EventHandler(csi_evh_FoundNode);
            yCompleteSystemInitialisation.evh_ProgressUpdate += new System.EventHandler(csi_evh_ProgressUpdate);
            yCompleteSystemInitialisation.evh_AdresseGeändert += new System.EventHandler(csi_evh_AdresseGeändert);
            yCompleteSystemInitialisation.evh_Finished += new System.EventHandler(csi_evh_Finished);

            // The physical port number is taken from the model slot that the combo box selection
            // maps to.
            yCompleteSystemInitialisation.StartProcessInBackground(EasyBusStruktur.ComPorts[i16_ComPortIndex].Number, EASYBUSCommands.Pegelwandler.EASYBUSKonverterPC);
        }




        /// <summary>
        /// Scan finished: opens port 0 at BB4800, assigns addresses to the found modules, reads all
        /// data, and closes the port again.
        /// </summary>
        private void csi_evh_Finished(object sender, System.EventArgs e)
        {
            // Zuweisung der Adressen an interne Module
            EASYBUSFunctions.Functions.OpenCom(this.EasyBusStruktur.ComPorts[0].Number, (short)EasyBusBaseBand.BB4800, 1);

            // Addresses must be assigned before AlleDatenÜberEASYBusLesen reads the data over the
            // same open port.
            this.priv_EASYBusStrukturAufbau.AdressenZuweisen((System.UInt16)this.EasyBusStruktur.ComPorts[0].Number);
            System.UInt32[] i32_error_array;
            this.priv_EASYBusStrukturAufbau.AlleDatenÜberEASYBusLesen(this.EasyBusStruktur.ComPorts[0].Number, out i32_error_array);
            // The port is closed before the result is handed on, so the background programming
            // started by the finish handler can use it.
            EASYBUSFunctions.Functions.CloseCom(this.EasyBusStruktur.ComPorts[0].Number);

            // Feeds the scan result into the read-and-check finish handler as a success with no
            // missing IDs, which leads straight to rebuilding the model and programming.
            this.DatenImHintergrundEinlesenUndPrüfen_evh_ProcessFinished(new object[] { true, this.priv_EASYBusStrukturAufbau, new uint[] { } }, null);
        }

        /// <summary>
        /// Address-change event of the scan; the payload is read as [0] current address and [1]
        /// module serial number, and needs at least three entries.
        /// </summary>
        private void csi_evh_AdresseGeändert(object sender, System.EventArgs e)
        {
            try
            {
                if ((sender != null))
                {
                    object[] obj_results = (object[])(sender);
                    if (((obj_results != null) && (obj_results.Length >= 3)))
                    {
                        System.Int32 i32_ModuleSerialNumber = System.Convert.ToInt32(obj_results[1]);
                        System.Int16 i16_AktuelleAdresse = System.Convert.ToInt16(obj_results[0]);
                    }
                }
            }
            catch (System.Exception oException)
            {

            }

        }

        /// <summary>
        /// Progress event of the scan; the payload needs at least three entries, and [0] is read as
        /// the progress value.
        /// </summary>
        private void csi_evh_ProgressUpdate(object sender, System.EventArgs e)
        {
            try
            {
                if ((sender != null))
                {
                    object[] obj_results = (object[])(sender);
                    if (((obj_results != null) && (obj_results.Length >= 3)))
                    {
                        System.Int32 i32_Progress = System.Convert.ToInt32(obj_results[0]);
                    }
                }
            }
            catch (System.Exception oException)
            {

            }
        }

        /// <summary>
        /// Node found by the scan; the payload is [0] UInt32 serial number, [1] UInt16 address and
        /// [2] type, and needs at least three entries.
        /// </summary>
        private void csi_evh_FoundNode(object sender, System.EventArgs e)
        {
            try
            {
                if ((sender != null))
                {
                    object[] obj_results = (object[])(sender);
                    if (((obj_results != null) && (obj_results.Length >= 3)))
                    {
                        // Unboxing needs the exact boxed types UInt32 and UInt16; any other type
                        // throws, and the catch ends the handler without adding the node.
                        System.UInt32 ui32_SerNr = (System.UInt32)obj_results[0];
                        System.UInt16 ui16_Adresse = (System.UInt16)obj_results[1];
                        string str_Typ = obj_results[2].ToString();

                        // The node goes into both the structure used for programming and port 0 of
                        // the model, and then the port is redrawn.
                        priv_EASYBusStrukturAufbau.KnotenHinzufügen(ui32_SerNr, ui16_Adresse);
                        EasyBusStruktur.ComPorts[0].AddNode((int)ui32_SerNr, (short)ui16_Adresse);
                        EasyBusStruktur.UpdateStruktur(0);

                    }
                }
            }
            catch (System.Exception oException)
            {

            }
        }

        /// <summary>
        /// Module on a node found by the scan; the payload is [0] node serial, [1] node address,
        /// [2] module serial and [3] module address, and needs at least four entries.
        /// </summary>
        private void csi_evh_FoundModuleOnNode(object sender, System.EventArgs e)
        {
            try
            {
                if ((sender != null))
                {
                    object[] obj_results = (object[])(sender);
                    if (((obj_results != null) && (obj_results.Length >= 4)))
                    {
                        System.UInt32 ui32_SerNr_Knoten = (System.UInt32)obj_results[0];
                        System.UInt16 ui16_Adresse_Knoten = (System.UInt16)obj_results[1];
                        System.UInt32 ui32_SerNr_Modul = (System.UInt32)obj_results[2];
                        System.UInt16 ui16_Adresse_Modul = (System.UInt16)obj_results[3];

                        // The structure links the module to its node by the node's serial number,
                        // so the node must have come through csi_evh_FoundNode first.
                        priv_EASYBusStrukturAufbau.ModulAnKnotenHinzufügen(ui32_SerNr_Knoten, ui32_SerNr_Modul, ui16_Adresse_Modul);

                        EasyBusStruktur.ComPorts[0].AddModule((int)ui32_SerNr_Modul, (short)ui16_Adresse_Modul);
                        // In the model, the module is first added to the port's list and then
                        // linked to the node.
                        EasyBusStruktur.ComPorts[0].AttachModuleToNode((int)ui32_SerNr_Knoten, (int)ui32_SerNr_Modul);
                        // The node index is looked up by serial number to reach the node's own
                        // EB3000 module list.
                        System.Int32 i32_Node_Index = EasyBusStruktur.ComPorts[0].IsNodeAttached((int)ui32_SerNr_Knoten);
                        EasyBusStruktur.ComPorts[0].Nodes[i32_Node_Index].AttachModuleToEB3000(new EASYBUSModule.cl_Module((int)ui32_SerNr_Modul, (short)ui16_Adresse_Modul));


                        EasyBusStruktur.UpdateStruktur(0);


                    }
                }
            }
            catch (System.Exception oException)
            {

            }


        }

        /// <summary>
        /// Direct module found by the scan; the payload is [0] UInt32 serial number, [1] UInt16
        /// address and [2] type.
        /// </summary>
        private void csi_evh_FoundModule(object sender, System.EventArgs e)
        {
            try
            {
                if ((sender != null))
                {
                    object[] obj_results = (object[])(sender);
                    if (((obj_results != null) && (obj_results.Length >= 3)))
                    {
                        System.UInt32 ui32_SerNr = (System.UInt32)obj_results[0];
                        System.UInt16 ui16_Adresse = (System.UInt16)obj_results[1];
                        string str_Typ = obj_results[2].ToString();

                        // The module is added to the structure and to port 0 of the model, and
                        // then that port is redrawn.
                        priv_EASYBusStrukturAufbau.ModulHinzufügen(ui32_SerNr, ui16_Adresse);

                        EasyBusStruktur.ComPorts[0].AddModule((int)ui32_SerNr, (short)ui16_Adresse);
                        EasyBusStruktur.UpdateStruktur(0);


                    }
                }
            }
            catch (System.Exception oException)
            {

            }


        }




        /// <summary>
        /// Menu handler that starts a new system initialisation: if a structure is already loaded,
        /// it first passes it to _DatenImHintergrundEinlesen_evh_ProcessFinished. It then clears
        /// the model and scans the bus from scratch.
        /// </summary>
        private void sysInit2ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.priv_b_EB3000_GefundenUndRepeaterFunktionWiederAktiv = false;


            if ((priv_EASYBusStrukturAufbau != null))
            {
                // The file name and print flag are set before the current structure is handed on
                // to _DatenImHintergrundEinlesen_evh_ProcessFinished.
                priv_str_DateiNameZumSpeichernDerStruktur = "C:\\EASYBus.XEC";
                priv_b_DruckenAktiviert = true;
                this._DatenImHintergrundEinlesen_evh_ProcessFinished(new object[] { new int[] { }, this.priv_EASYBusStrukturAufbau }, null);
            }

            // A fresh structure is created before the scan, so the found-events fill an empty one.
            this.priv_EASYBusStrukturAufbau = new EASYBusStruktur.cl_EASYBusStruktur();

            // The port number is read from the old model before DeleteAll removes its ports.
            short i16_ComPortIndex = EasyBusStruktur.GetComPortIndex(HM_EinstellungenCOMPortSelection.SelectedItem.ToString());
            short i16_CommPortNumber = EasyBusStruktur.ComPorts[i16_ComPortIndex].Number;

            // After DeleteAll and AddComPort the model holds the one re-added port at slot 0, the
            // slot used by all scan event handlers.
            EasyBusStruktur.DeleteAll();
            this.EasyBusStruktur.AddComPort(i16_CommPortNumber);
            // The rebuilt port starts with the TP converter, while the scan itself is started with
            // the PC converter in SysInitNeu.
            this.EasyBusStruktur.ComPorts[0].ChangeConverter((System.Int16)(EASYBUSCommands.Pegelwandler.EASYBUSKonverterTP));
            this.EasyBusStruktur.UpdateStruktur(0);
            // DoEvents processes pending window messages so the emptied model is drawn before the
            // scan starts.
            System.Windows.Forms.Application.DoEvents();
            //# Und jetzt noch geschwind alle Module und Knoten einlesen.
            this.SysInitNeu();

        }


        /// <summary>
        /// Disposes the designer's component container only on an explicit Dispose (disposing
        /// true), and then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
