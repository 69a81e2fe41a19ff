/*
 * Models an EASYBus installation as a list of top-level modules plus an array of nodes that carry
 * their own modules, and drives it over a serial port through the static EASYBUSFunctions calls.
 * The structure is built either by the Hinzufügen methods, which reject duplicate serial numbers,
 * or from an XML file, and XMLDescribtion writes it back out. The public bus operations first
 * count the modules to size a progress figure, then open the COM port, set addresses before
 * programming data, and close the port in a finally block. Error events of each module and node
 * added through the Hinzufügen methods are forwarded through evh_ErrorOccured, and progress goes
 * out through evh_PrüfeModul and evh_ProgrammiereModul. cl_EASYBusBasis holds the serial number,
 * address, name, version and channel count of one device and wraps the single-device transmit
 * calls.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Collections;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;
using System.Xml;

using EASYBUSCommands;
using EASYBUSFunctions;
using ErrorLogging;
using NeedfulThings;
using XML_Helper;

namespace EASYBusStruktur
{
    /// <summary>
    /// Owns the whole bus tree: top-level modules in priv_Module and nodes in priv_cl_Knoten, each
    /// node keeping its own module list.
    /// </summary>
    public class cl_EASYBusStruktur
    {
        #region Private Variablen
        /// <summary>
        /// Top-level modules that are not attached to a node; the ArrayList holds cl_EASYBusModul
        /// objects and is cast back on every loop.
        /// </summary>
        private ArrayList priv_Module;
        private Sprache priv_Sprache;
        /// <summary>
        /// Grown by exactly one slot per added node through Array.Resize, so its Length always
        /// equals the node count.
        /// </summary>
        cl_EASYBusKnoten[] priv_cl_Knoten;
        /// <summary>
        /// Total module count (node modules plus top-level ones), recomputed at the start of each
        /// read or programming run and used as the divisor for progress.
        /// </summary>
        private short priv_i16_AnzahlDerZuProgrammierendenModule;
        /// <summary>
        /// Running count of finished modules, reset to 0 at the start of each run and advanced by
        /// node progress events and by each programmed top-level module.
        /// </summary>
        private short priv_i16_BereitsProgrammierteModule;
        #endregion
        #region Properties
        public ArrayList Module
        {
            get
            {
                return priv_Module;
            }
        }
        #endregion
        #region Events
        public event EventHandler evh_PrüfeModul;
        public event EventHandler evh_ProgrammiereModul;
        #endregion
        /// <summary>
        /// The sender is cast to object[] (null if it is anything else) and passed on as the
        /// arguments of this structure's own evh_ErrorOccured, so subscribers see the device's
        /// error data.
        /// </summary>
        private void cl_EASYBusStruktur_evh_ErrorOccured(object sender, EventArgs e)
        {
            NeedfulThings.Functions.RaiseEvent(evh_ErrorOccured, sender as object[]);
        }
        public Sprache Sprache
        {
            get
            {
                return priv_Sprache;
            }
            set
            {
                priv_Sprache = value;
            }
        }
        #region Methoden
        public cl_EASYBusKnoten[] Knoten
        {
            get
            {
                return priv_cl_Knoten;
            }
        }
        /// <summary>
        /// Starts with an empty node array rather than null so that every foreach over Knoten works
        /// before any node is added; 239 is only the list's starting capacity and the list can
        /// still grow past it.
        /// </summary>
        public cl_EASYBusStruktur()
        {
            priv_cl_Knoten = new cl_EASYBusKnoten[0];
            priv_Module = new ArrayList(239);
        }
        public event EventHandler evh_ErrorOccured;

        /// <summary>
        /// Scans every node first; a matching serial number returns false and leaves the array
        /// unchanged. Otherwise the array grows by one, e.g. from 2 to 3 nodes with the new node at
        /// index 2, and the new node's error event is hooked to this structure.
        /// </summary>
        public bool KnotenHinzufügen(UInt32 param_ui32_KnotenSerienNummer, UInt16 param_ui16_KnotenBasisAdresse)
        {
            bool bAdd = true;

            foreach (cl_EASYBusKnoten mEASYBusKnoten in priv_cl_Knoten)
            {
                if (mEASYBusKnoten.SerienNummer == param_ui32_KnotenSerienNummer)
                {
                    bAdd = false;
                }
            }

            if (bAdd)
            {
                int count = priv_cl_Knoten.Length;
                Array.Resize<cl_EASYBusKnoten>(ref priv_cl_Knoten, count + 1);
                priv_cl_Knoten[count] = new cl_EASYBusKnoten(param_ui32_KnotenSerienNummer, param_ui16_KnotenBasisAdresse);
                priv_cl_Knoten[count].evh_ErrorOccured +=new EventHandler(cl_EASYBusStruktur_evh_ErrorOccured);
            }
            return bAdd;
        }

        /// <param name="param_ui32_ModulSerienNummer"></param>
        /// <param name="param_ui16_ModulAdresse"></param>
        public bool ModulHinzufügen(UInt32 param_ui32_ModulSerienNummer, UInt16 param_ui16_ModulAdresse)
        {
            // Same duplicate rule as for nodes: a top-level module whose serial number is already
            // in the list is not added and the method returns false.
            bool bAdd = true;

            foreach (cl_EASYBusModul mEASYBusModul in priv_Module)
            {
                if (mEASYBusModul.SerienNummer == param_ui32_ModulSerienNummer)
                {
                    bAdd = false;    
                }
            }

            if (bAdd)
            {
                // The index is taken before Add so that it addresses the element just appended
                // when the error handler is attached.
                int list_index = priv_Module.Count ;
                priv_Module.Add(new cl_EASYBusModul(param_ui32_ModulSerienNummer, param_ui16_ModulAdresse));
                ((cl_EASYBusModul)priv_Module[list_index]).evh_ErrorOccured += new EventHandler(cl_EASYBusStruktur_evh_ErrorOccured);
            }

            return bAdd;
        }

        /// <summary>
        /// The module is first taken off the top level so it cannot be listed twice; a fresh module
        /// object is then given to the first node whose serial number matches. If no node matches,
        /// the method returns false and the module has still been removed from the top level. This
        /// structure attaches no error handler to the new object.
        /// </summary>
        public bool ModulAnKnotenHinzufügen(UInt32 param_ui32_KnotenSerienNummer, UInt32 param_ui32_ModulSerienNummer, UInt16 param_ui16_ModulAdresse)
        {
            ModulAusHauptebeneEntfernen(param_ui32_ModulSerienNummer);
            
            // Bereits Vorhandene Module wieder entfernen.
            
            foreach (cl_EASYBusKnoten mEASYBusKnoten in priv_cl_Knoten)
            {
                if (mEASYBusKnoten.SerienNummer == param_ui32_KnotenSerienNummer)
                {
                    mEASYBusKnoten.ModulHinzufügen(new cl_EASYBusModul(param_ui32_ModulSerienNummer, param_ui16_ModulAdresse));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Numbering starts at 1 and one counter is shared: the top-level modules take addresses
        /// first, and the counter is then passed on to each node, so e.g. three top-level modules
        /// get 1, 2 and 3 and the nodes continue from 4. Nodes also get their own counter starting
        /// at 1. Both resets run afterwards and the result is true whatever the transmits returned.
        /// </summary>
        public bool AdressenZuweisen(UInt16 param_ui16_ComPortNumber)
        {
            UInt16 adress = 1;
            UInt16 knotenadress = 1;
            foreach (cl_EASYBusModul m in priv_Module)
            {
                m.AdresseNeuZuweisen(ref adress);
            }

            foreach (cl_EASYBusKnoten kn in Knoten)
            {
                kn.AdresseNeuZuweisen(ref knotenadress, ref adress);
            }

            EASYBUSFunctions.Functions.ModulReset();
            EASYBUSFunctions.Functions.KnotenReset();
            return true;
        }

        /// <summary>
        /// The index counter follows the loop position so that RemoveAt hits the matching entry;
        /// the method returns right after removing, so the enumerator is never advanced over a list
        /// that was changed.
        /// </summary>
        public bool ModulAusHauptebeneEntfernen(UInt32 param_ui32_ModulSerienNummer)
        {
            short count = 0;
            foreach (cl_EASYBusModul mEASYBusModul in priv_Module)
            {
                if (mEASYBusModul.SerienNummer == param_ui32_ModulSerienNummer)
                {
                    ((cl_EASYBusModul)priv_Module[count]).evh_ErrorOccured -= new EventHandler(cl_EASYBusStruktur_evh_ErrorOccured);
                    priv_Module.RemoveAt(count);
                    return true;
                }
                count++;
            }

            return false;
        }
 
        /// <summary>
        /// Counts every module for progress, resets modules and nodes, waits, then checks that
        /// every known serial number answers; only when none is missing are the data of all devices
        /// read. Opens no port itself. Returns -23 when any ID number was not found, otherwise the
        /// status of the last device read.
        /// </summary>
        public Int16 AlleDatenÜberEASYBusLesen(Int16 param_i16_ComPortNumber, out UInt32[] _out_ListeDerNichtGefundenenIDNummern)
        {

            priv_i16_BereitsProgrammierteModule = 0;
            Int16 ret = 0;

            // Important: No status check after reset to set all modules in the same state at the same time.
            Int16 i16_MaxModulZahl = 0;
            Int16 i16_MaxKnotenZahl = 0;

            // Node modules and top-level modules are both counted so the progress divisor covers
            // all devices handled by node progress events.
            foreach (cl_EASYBusKnoten mEASYBusKnoten in Knoten)
            {
                i16_MaxKnotenZahl++;
                foreach (cl_EASYBusModul mEASYBusModul in mEASYBusKnoten.Module)
                {
                    i16_MaxModulZahl++;
                }
            }
            foreach (cl_EASYBusModul mEASYBusModul in Module)
            {
                i16_MaxModulZahl++;
            }

            priv_i16_AnzahlDerZuProgrammierendenModule = i16_MaxModulZahl;

            // The status of ModulReset is overwritten by KnotenReset and neither is checked, as
            // the comment above requires.
            ret = EASYBUSFunctions.Functions.ModulReset();
            ret = EASYBUSFunctions.Functions.KnotenReset();

            // Gives the devices 1.2 seconds after the resets before the ID scan starts.
            Thread.Sleep(1200);

            //                                                             scan EASYBUS for boards
            ret = AlleIDNummernPrüfen(out _out_ListeDerNichtGefundenenIDNummern);

            // The missing-ID list decides the outcome; any entry stops the run before any data is
            // read and leads to -23.
            if (_out_ListeDerNichtGefundenenIDNummern.Length == 0)
            {
                if (ret >= 0)
                {
                    foreach (cl_EASYBusModul mEASYBusModul in Module)
                    {
                        // ret is overwritten per module, so only the last module's status
                        // survives, and the node loop below overwrites it again.
                        ret = mEASYBusModul.AlleDatenÜberEASYBusLesen();
                    }

                    foreach (cl_EASYBusKnoten mEASYBusKnoten in Knoten)
                    {
                        // The progress handler is attached only for the duration of this node's
                        // call and removed straight after, so handlers do not pile up over
                        // repeated runs.
                        mEASYBusKnoten.evh_FortschrittDerEB3000Porgrammierung += new EventHandler(_Knoten_evh_FortschrittDerEB3000Porgrammierung);
                        ret = mEASYBusKnoten.AlleDatenÜberEASYBusLesen();
                        mEASYBusKnoten.evh_FortschrittDerEB3000Porgrammierung -= new EventHandler(_Knoten_evh_FortschrittDerEB3000Porgrammierung);
                    }
                }
                return ret;
            }

            return -23;
        }
        #endregion
        #region XML
        /// <summary>
        /// Builds an EASYBus root element holding all top-level module elements first and then all
        /// node elements, one per line; an exception while building is swallowed and the root is
        /// still closed, so partial content is returned as well-formed text.
        /// </summary>
        public string XMLDescribtion
        {
            get
            {
                string XMLString = "<EASYBus>\n";
                try
                {
                    //Module Daten
                    foreach (cl_EASYBusModul mEASYBusModul in priv_Module)
                    {
                        XMLString = XMLString + mEASYBusModul.XMLDescribtion + "\n";
                    }
                    //Knoten und Module Daten
                    foreach (cl_EASYBusKnoten mEASYBusKnoten in Knoten)
                    {
                        XMLString = XMLString + mEASYBusKnoten.XMLDescribtion + "\n";
                    }
                }
                catch (Exception)
                {
                }
                XMLString = XMLString + "</EASYBus>";
                return XMLString;
            }
        }
        /// <param name="_str_FilePathAndName"></param>
        /// <returns> 
        /// 0 : succeeded   -1: error
        /// </returns>
        public Int16 GetDataFromXMLFile(string _str_FilePathAndName)
        {
            // Return codes: 0 when the root was read and the reader is at end of file, -3 when
            // content follows the root, -4 when the first node is not EASYBus, -5 when nothing
            // could be read, -6 on any exception; -1 stays when the file could not be opened.
            // Devices read from the file are added to whatever the structure already holds.
            Int16 ret = -1;
            try
            {
                XmlReader ref_XMLReader;
                if (XML_Helper_Functions.OpenXMLFile(_str_FilePathAndName, out ref_XMLReader,false))
                {
                    // Only the first node read is checked, so the EASYBus element must come first
                    // in the file.
                    if (ref_XMLReader.Read())
                    {
                        if (ref_XMLReader.Name == "EASYBus")
                        {
                            ref_XMLReader.ReadStartElement();
                            // Loops over child elements until the reader reaches the root's end
                            // tag or non-element content.
                            while (ref_XMLReader.IsStartElement())
                            {
                                if (ref_XMLReader.Name == "Modul")
                                {
                                    // A placeholder module with serial 0 is filled from the
                                    // element's attributes before it is added.
                                    cl_EASYBusModul pEasyBusModul = new cl_EASYBusModul(0, 0);
                                    if (pEasyBusModul.XMLDatenEinlesenUndÜbernehmen(ref ref_XMLReader))
                                    {
                                        // The index of the slot ModulHinzufügen is about to
                                        // append; the parsed object then replaces that new entry
                                        // so all its read fields are kept. If the serial number is
                                        // already in the list nothing is appended, the index is
                                        // out of range and the exception path returns -6.
                                        int i_new_list_index = priv_Module.Count;
                                        ModulHinzufügen(pEasyBusModul.SerienNummer, pEasyBusModul.Adresse);
                                        //Die anderen Daten werden noch direkt von der Struktur eingelesen, so ist der Ablauf ähnlich, 
                                        //die Daten können aber auch hier eingelesen werden
                                        priv_Module[i_new_list_index] = pEasyBusModul;
                                    }
                                    // Module data come only from attributes, which do not move the
                                    // reader, so this Read steps past the self-closing Modul
                                    // element.
                                    ref_XMLReader.Read();
                                }
                                else if (ref_XMLReader.Name == "Knoten")
                                {
                                    // Same pattern for nodes: a placeholder is filled from XML and
                                    // then stored into the slot KnotenHinzufügen creates.
                                    cl_EASYBusKnoten pEASYBusKnoten = new cl_EASYBusKnoten(0, 0);
                                    if (pEASYBusKnoten.XMLDatenEinlesenUndÜbernehmen(ref ref_XMLReader))
                                    {
                                        int i_new_list_index = Knoten.Length;
                                        KnotenHinzufügen(pEASYBusKnoten.SerienNummer, pEASYBusKnoten.Adresse);
                                        Knoten[i_new_list_index] = pEASYBusKnoten;
                                    }
                                }
                                else
                                {
                                    // Unknown elements are skipped as a whole, including their
                                    // children, so parsing continues with the next sibling.
                                    ret = -2;
                                    ref_XMLReader.Skip();
                                }
                            }
                            // Consumes the EASYBus end tag; EOF afterwards is what marks a
                            // complete file.
                            ref_XMLReader.ReadEndElement();
                            if (ref_XMLReader.EOF)
                            {
                                ret = 0;
                            }
                            else
                            {
                                ret = -3;
                            }
                        }
                        else
                        {
                            ret = -4;
                        }
                    }
                    else
                    {
                        ret = -5;
                    }
                    ref_XMLReader.Close();
                }
            }
            catch (Exception)
            {
                ret = -6;
            }
            return ret;
        }
        #endregion
        #region Private
        /// <summary>
        /// Sends the park command to every top-level module and then every node; only the last
        /// answer is returned.
        /// </summary>
        private Int16 AllesParken()
        {
            Int16 i16_Antwort = 0;
            //Module Daten
            foreach (cl_EASYBusModul mEasyBusModul in priv_Module)
            {
                i16_Antwort = mEasyBusModul.Parken();
            }
            //Knoten und Module Daten
            foreach (cl_EASYBusKnoten mEASYBusKnoten in Knoten)
            {
                i16_Antwort = mEASYBusKnoten.Parken();
            }
            return i16_Antwort;
        }
        /// <returns>
        /// Number of modules that received no answer
        /// </returns>
        private Int16 AlleIDNummernPrüfen(out UInt32[] out_ui32_NichtGefundeneIDNummern)
        {
            // Both lists start empty, so with no devices the loop below does not run and 0 is
            // returned without a division.
            out_ui32_NichtGefundeneIDNummern = new UInt32[0];
            UInt32[] ui32_NextIDNumberLevel = new UInt32[0];

            Int16 i16_ModulCount = 0;
            Int16 i16_KnotenCount = 0;

            // Node modules are queued before top-level modules, so progress events follow that
            // order.
            foreach (cl_EASYBusKnoten mEASYBusKnoten in Knoten)
            {
                i16_KnotenCount++;
                foreach (cl_EASYBusModul mEASYBusModul in mEASYBusKnoten.Module)
                {
                    Array.Resize<UInt32>(ref ui32_NextIDNumberLevel, ui32_NextIDNumberLevel.Length + 1);
                    ui32_NextIDNumberLevel[ui32_NextIDNumberLevel.Length - 1] = mEASYBusModul.SerienNummer;   
                    i16_ModulCount++;
                }
            }
            foreach (cl_EASYBusModul mEASYBusModul in Module)
            {
                Array.Resize<UInt32>(ref ui32_NextIDNumberLevel, ui32_NextIDNumberLevel.Length + 1);
                ui32_NextIDNumberLevel[ui32_NextIDNumberLevel.Length - 1] = mEASYBusModul.SerienNummer;
                i16_ModulCount++;
            }

            Int16 i16_ProgressSteps = 0;
            foreach (UInt32 ui32IDnummer in ui32_NextIDNumberLevel)
            {
                // The serial number is handed to Transmit in the long-data argument, while 255 is
                // passed as the module ID.
                Int16 i16_ModulID = 255;
                Int16 in_i16_StringDataCount = 0;
                Int32 i32_UILongData = (Int32)ui32IDnummer;
                double dbl_Value = 0;
                if (evh_PrüfeModul != null)
                {
                    // Progress is the share of IDs already checked, e.g. 3 of 12 gives 100 * 3 /
                    // 12 = 25; the clamp keeps the value within 0 to 100.
                    Int16 progress = Convert.ToInt16((100f * i16_ProgressSteps) / i16_ModulCount);
                    if (progress < 0)
                    {
                        progress = 0;
                    }
                    else if (progress > 100)
                    {
                        progress = 100;
                    }
                    // BeginInvoke raises the event asynchronously, with the object array {ID
                    // number, progress} as sender and no EventArgs.
                    evh_PrüfeModul.BeginInvoke(new object[] { ui32IDnummer, progress }, null, null,null);
                }

                // Any non-zero transmit result counts as the ID not being found, and the serial
                // number is appended to the out list.
                if (EASYBUSFunctions.Functions.Transmit(i16_ModulID, EBTransmitFunktion.EB_Abfrage_IDnumLB_Zustand, ref in_i16_StringDataCount, ref dbl_Value, ref i32_UILongData) != 0)
                {
                    Array.Resize<UInt32>(ref out_ui32_NichtGefundeneIDNummern, out_ui32_NichtGefundeneIDNummern.Length + 1);
                    out_ui32_NichtGefundeneIDNummern[out_ui32_NichtGefundeneIDNummern.Length - 1] = ui32IDnummer;
                }
                i16_ProgressSteps++;
            }
            // Returns how many IDs gave no answer; the caller also gets the list of those IDs
            // through the out parameter.
            return Convert.ToInt16(out_ui32_NichtGefundeneIDNummern.Length);
        }

        /// <summary>
        /// Addresses are set per node first, then repeater addresses of every node, then each
        /// top-level module; only the last answer is returned, earlier failures are reported
        /// through the devices' error events.
        /// </summary>
        private Int16 AlleAdressenSetzen()
        {
            Int16 i16_Antwort = 0;

            foreach (cl_EASYBusKnoten mEASYBusKnoten in Knoten)
            {
                i16_Antwort = mEASYBusKnoten.AdressenZuweisen();
            }

            //Repeater muss nach den anderen Modulen gesetzt werden.
            foreach (cl_EASYBusKnoten mEASYBusKnoten in Knoten)
            {
                i16_Antwort = mEASYBusKnoten.AlleRepeaterAdressenÜberEASYBusProgrammieren();
            }

            //Module Daten
            foreach (cl_EASYBusModul mEasyBusModul in priv_Module)
            {
                i16_Antwort = mEasyBusModul.AdresseSetzen();
            }

            return i16_Antwort;
        }
        #endregion
        /// <summary>
        /// Opens the port, scans every known ID and closes the port again; the result is the
        /// CloseCom status, not the count of missing IDs.
        /// </summary>
        public Int16 AlleIDNummernÜberEASYBusEinlesen(Int16 in_i16_ComPortNummer,out UInt32[] _out_ListeDerNichtGefundenenIDNummern)
        {
            short ret = 0;

            _out_ListeDerNichtGefundenenIDNummern = null;
            // The last OpenCom argument is 1 when nodes exist and 6 otherwise.
            if (Knoten.Length != 0)
            {
                ret = EASYBUSFunctions.Functions.OpenCom(in_i16_ComPortNummer, (short)EasyBusBaseBand.BB4800, 1);
            }
            else
            {
                ret = EASYBUSFunctions.Functions.OpenCom(in_i16_ComPortNummer, (short)EasyBusBaseBand.BB4800, 6);
            }

            try
            {
                // The out list is written directly by AlleIDNummernPrüfen, so after an exception
                // it holds the IDs found missing up to that point, or null if the scan never
                // started.
                ret = AlleIDNummernPrüfen(out _out_ListeDerNichtGefundenenIDNummern);
            }
            catch (Exception e)
            {
                // Frame 0 of a new StackTrace is this method, so the log entry names this method
                // and its file and line.
                StackTrace mStack = new StackTrace(true);
                EventLogging.WriteEventLog("Function: " + mStack.GetFrame(0).GetMethod().ToString() + "in File: " + mStack.GetFrame(0).GetFileName() + " in Line: " + mStack.GetFrame(0).GetFileLineNumber().ToString()
                + " failed...\n" , System.Reflection.Assembly.GetExecutingAssembly(),e , EventLogEntryType.Error);
            }
            finally
            {
                // Closing runs even after an exception, and its status becomes the return value.
                ret = EASYBUSFunctions.Functions.CloseCom(in_i16_ComPortNummer);
            }
            return ret;
        }

        /// <summary>
        /// Counts all modules for progress, opens the port as the ID scan does, sets all addresses,
        /// then programs every node and every top-level module. Exceptions are swallowed, the port
        /// is always closed, and the CloseCom status is returned.
        /// </summary>
        public Int16 AlleDatenÜberEASYBusProgrammieren(Int16 in_i16_ComPortNummer)
        {
            priv_i16_BereitsProgrammierteModule = 0;
            Int16 ret = 0;

            #region Module
            Int16 i16_MaxModulZahl = 0;
            Int16 i16_MaxKnotenZahl = 0;

            foreach(cl_EASYBusKnoten mEASYBusKnoten in Knoten)
            {
                i16_MaxKnotenZahl++;
                foreach (cl_EASYBusModul mEASYBusModul in mEASYBusKnoten.Module)
                {
                    i16_MaxModulZahl++;
                }
            }
            foreach (cl_EASYBusModul mEASYBusModul in Module)
            {
                i16_MaxModulZahl++;
            }

            priv_i16_AnzahlDerZuProgrammierendenModule = i16_MaxModulZahl;
            ret = 0;
            #endregion

            #region OpenCom

            if (Knoten.Length != 0)
            {
                ret = EASYBUSFunctions.Functions.OpenCom(in_i16_ComPortNummer, (short)EasyBusBaseBand.BB4800, 1);
            }
            else
            {
                ret = EASYBUSFunctions.Functions.OpenCom(in_i16_ComPortNummer, (short)EasyBusBaseBand.BB4800, 6);
            }
            
            #endregion
            try
            {   
                #region Adresse Zuweisen
                // Addresses must be in place before data are programmed, because the programming
                // calls reach each device by its address.
                ret = AlleAdressenSetzen();
                #endregion
                #region Daten Programmieren
                #region Neue Werte Setzen
                // Each node gets the progress handler only while it is being programmed, so its
                // progress events advance the shared counter.
                foreach (cl_EASYBusKnoten mEASYBusKnoten in Knoten)
                {
                    mEASYBusKnoten.evh_FortschrittDerEB3000Porgrammierung += new EventHandler(_Knoten_evh_FortschrittDerEB3000Porgrammierung);
                    ret = mEASYBusKnoten.AlleDatenÜberEASYBusProgrammieren();
                    mEASYBusKnoten.evh_FortschrittDerEB3000Porgrammierung-= new EventHandler(_Knoten_evh_FortschrittDerEB3000Porgrammierung);
                }

                // Top-level modules raise no progress events, so the counter is advanced here
                // directly.
                foreach (cl_EASYBusModul mEasyBusModul in priv_Module)
                {
                    ret = mEasyBusModul.AlleDatenÜberEASYBusProgrammieren();
                    priv_i16_BereitsProgrammierteModule++;
                }
                #endregion
                #endregion
            }
            catch (Exception)
            {
            }
            finally
            {
                ret = EASYBUSFunctions.Functions.CloseCom(in_i16_ComPortNummer);
            }

            return ret;
        }

        /// <summary>
        /// Posts progress before advancing the counter, so the first event reports 0; with 20
        /// modules and 5 done the value is 100 * 5 / 20 = 25, using integer division.
        /// </summary>
        private void _Knoten_evh_FortschrittDerEB3000Porgrammierung(object sender, EventArgs e)
        {
            if (evh_ProgrammiereModul !=null)
            {
                evh_ProgrammiereModul.BeginInvoke(Convert.ToInt16((100 * priv_i16_BereitsProgrammierteModule) / priv_i16_AnzahlDerZuProgrammierendenModule), null, null,null);
            }
            priv_i16_BereitsProgrammierteModule++;
        }
    }
    /// <summary>
    /// Shared state and bus calls of a single device; each transmit reports failures by building
    /// ErrorMessage and raising evh_ErrorOccured.
    /// </summary>
    public class cl_EASYBusBasis
    {
        #region Private Variablen
        UInt32 priv_ui32_SerienNummer;
        Int16 priv_i16_KanalZahl;
        UInt16 priv_ui16_Adresse;
        string priv_str_Bezeichner;
        double priv_dbl_Version;
        private Sprache priv_Sprache;
        private string priv_str_ErrorMessage;
        #endregion
        #region Properties
        /// <summary>
        /// If Modul is Basis / Up Modul -> Returns SerienNummer
        /// If Modul is Knoten Module -> Returns the Serial-Nr of the Knoten
        /// </summary>
        public UInt32 BasisSerienNummer
        {
            get
            {
                // A channel count of zero or more means the serial number is itself the base; a
                // negative count derives the base serial from this serial number and the count.
                if (priv_i16_KanalZahl >= 0)
                {
                    return priv_ui32_SerienNummer;
                }
                return (UInt32)EASYBUSFunctions.Conversions.GetFollowingIDNumber((int)priv_ui32_SerienNummer, priv_i16_KanalZahl);
            }
        }
        public Int16 KanalZahl
        {
            get
            {
                return priv_i16_KanalZahl;
            }
            set
            {
                priv_i16_KanalZahl = value;
            }
        }

        public Sprache Sprache
        {
            get
            {
                return priv_Sprache;
            }
            set
            {
                priv_Sprache = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return priv_str_ErrorMessage;
            }
            set
            {
                priv_str_ErrorMessage = value;
            }
        }
        #endregion
        #region Events
        public event EventHandler evh_ErrorOccured;
        #endregion
        #region Methods

        
        public void FehlerAuslösen(string in_str_FehlerMeldung)
        {
            // The event carries the current ErrorMessage value as its only argument.
            NeedfulThings.Functions.RaiseEvent(evh_ErrorOccured, new object[] { priv_str_ErrorMessage });
        }
        #endregion
        /// <summary>
        /// Without arguments the serial number is 0xffffffff and the address 65535; version and
        /// name are set explicitly.
        /// </summary>
        public cl_EASYBusBasis()
        {
            priv_ui32_SerienNummer  = 0xffffffff;
            priv_ui16_Adresse       = 65535;
            priv_str_Bezeichner     = "";
            priv_dbl_Version        = 0;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public cl_EASYBusBasis(UInt32 param_ui32_SerienNummer, UInt16 param_ui16_Adresse)
        {
            // Version and channel count keep their default of 0 in this constructor.
            priv_ui32_SerienNummer = param_ui32_SerienNummer;
            priv_ui16_Adresse = param_ui16_Adresse;
            priv_str_Bezeichner="";
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public cl_EASYBusBasis(UInt32 param_ui32_SerienNummer, UInt16 param_ui16_Adresse,string param_str_Bezeichner)
        {
            priv_ui32_SerienNummer = param_ui32_SerienNummer;
            priv_ui16_Adresse = param_ui16_Adresse;
            priv_str_Bezeichner = param_str_Bezeichner;
        }

        public UInt32 SerienNummer
        {
            get
            {
                return priv_ui32_SerienNummer;
            }
            set
            {
                priv_ui32_SerienNummer = value;
            }
        }
        
        public UInt16 Adresse
        {
            get
            {
                return priv_ui16_Adresse;
            }
            set
            {
                priv_ui16_Adresse = value;
            }
        }

        /// <summary>
        /// String [16] Bezeichner
        /// </summary>
        public string Bezeichner
        {
            get
            {
                // A null name is reported as an empty string, so callers can use Bezeichner
                // without a null check.
                if (priv_str_Bezeichner == null)
                    return "";
                return priv_str_Bezeichner;
            }
            set
            {
                priv_str_Bezeichner = value;              
                
            }
        }

        /// <summary>
        /// US Versionsnummer
        /// </summary>
        public double VersionsNummer
        {
            get
            {
                return priv_dbl_Version;
            }
            set
            {
                priv_dbl_Version = value;
            }
        }
        
        /// <param name="ref_ui16_Adresse"></param>
        public Int16 AdresseNeuZuweisen(ref UInt16 ref_ui16_Adresse)
        {
            // Tries to give this device the address in ref_ui16_Adresse; on success it takes that
            // address and advances the counter for the next device, on failure the counter is left
            // unchanged and an error event is raised.
            Int16 i16Antwort = 0;
            Int16 i  = 0;
            double dblWert =0;
            Int32 iTempLongValue = Convert.ToInt32(SerienNummer);
            Int16 ReturnValue;

            while (true)
            {
                i = 0;
                dblWert = 0;
                // The locals are reset before each try because Transmit may change them through
                // the ref arguments.
                iTempLongValue = Convert.ToInt32(SerienNummer);

                ReturnValue = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(ref_ui16_Adresse), EBTransmitFunktion.EB_Adresse_Zuweisen, ref i, ref dblWert, ref iTempLongValue);

                // Only a non-negative status counts as success.
                if (ReturnValue >= 0)
                {
                    //US Version 1.5 und TieferRechner Version 2.5
                    //übernehmen neue aktuelle Adresse
                    Adresse = ref_ui16_Adresse;

                    // Below 251 addresses simply count up, e.g. 7 is stored and 8 is handed to the
                    // next device.
                    if (Adresse < 251)
                    {
                        ref_ui16_Adresse++;
                    }
                    else
                    {
                        // ansonsten fängt die Adresszählung in dieser Funktion wieder bei Adresse 0x0100 an
                        ushort ui_AdresseHighbyte = Convert.ToUInt16(Adresse >> 8);
                        // From 251 up the counter moves to the next high byte with low byte 0xfc:
                        // 251 (0x00FB) gives high byte 0, so the next address is 0x01FC = 508; 508
                        // in turn gives 0x02FC.
                        ref_ui16_Adresse = Convert.ToUInt16 ((ui_AdresseHighbyte + 1));
                        ref_ui16_Adresse = Convert.ToUInt16 ((ref_ui16_Adresse << 8) + 0xfc);      // 1blockadr, ansonsten kommt Repeaterbeschreibung
                    }
                    return ReturnValue;
                }

                // Four transmits are made in all, with 100 ms pauses between them, before giving
                // up.
                if (i16Antwort >= 3)
                {
                    break;
                }
                Thread.Sleep(100);
                i16Antwort++;
            }

            // The error text gets the address that was tried and the serial number in its string
            // form.
            ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(ReturnValue, dblWert, Convert.ToInt16(Sprache));
            ErrorMessage = ErrorMessage + "\n AdresseNeuZuweisen ModulAdresse:"+ref_ui16_Adresse.ToString();
            ErrorMessage = ErrorMessage + "\n ModulSeriennummer: " +EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(SerienNummer));
            NeedfulThings.Functions.RaiseEvent(evh_ErrorOccured, new object[] { priv_str_ErrorMessage });
            
            return ReturnValue;
        }
        /// <summary>
        /// EASYBUS-BaseFunc 13 BADR <- AKty Schreibt zu IDNum die neue Adresse
        /// </summary>
        public Int16 AdresseSetzen()
        {
            // Sends the current Adresse together with the serial number; a negative status raises
            // an error event, and the status is returned either way.
            Int16 i16Antwort = 0;
            double dblTempValue = 0;
            Int32 iTemplongValue = Convert.ToInt32(SerienNummer);

            Int16 i16BE_Status;
            i16BE_Status = EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(Adresse), EBTransmitFunktion.EB_Adresse_setzen, ref i16Antwort, ref dblTempValue, ref iTemplongValue);
            if (i16BE_Status < 0)
            {
                ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(i16BE_Status, dblTempValue, Convert.ToInt16(Sprache));
                ErrorMessage = ErrorMessage + "\n AdresseSetzen ModulAdresse:" + Adresse.ToString();
                ErrorMessage = ErrorMessage + "\n ModulSeriennummer: " + str_SerienNummer;
                NeedfulThings.Functions.RaiseEvent(evh_ErrorOccured, new object[] { priv_str_ErrorMessage });
            }
            return i16BE_Status ;
        }

        public Int16 Parken()
        {
            Int16 ui16_Adresse;
            // Above 251 the park address is 0xffc, otherwise 0xfb; 251 is the same boundary
            // AdresseNeuZuweisen uses.
            if (Adresse > 251)
            {
                ui16_Adresse = 0xffc; //for  repeater 
                
            }
            else
            {
                ui16_Adresse = 0xfb; //for all up modules
            }

            Int16 i16Antwort = 0;
            double dblTempValue=0;
            Int32 iTemplongValue = (Int32)SerienNummer;
            return EASYBUSFunctions.Functions.Transmit(Convert.ToInt16(ui16_Adresse), EBTransmitFunktion.EB_Adresse_setzen, ref i16Antwort, ref dblTempValue, ref iTemplongValue);
        }

        /// <summary>
        /// Lese Bezeichner vom Modul
        /// BaseF 2
        /// </summary>
        /// <returns>
        /// 0: succeeded 
        /// -2:	write command not succeeded
        /// -3: no answer from up module EASYBus seems to be not usable any longer 
        /// </returns>
        public Int16 BezeichnerEinlesen()
        {
            Int16 in_i16_StringDataCount = 0;
            string in_str_StringData = "";
            Int16 out_i16_ErrorCode = 255;

            Int16 retI16 = EASYBUSFunctions.Functions.TransmitString(Convert.ToInt16(Adresse), EBTransmitStringFunktion.EB_Abfrage_uhr_String, ref in_i16_StringDataCount, ref in_str_StringData, ref out_i16_ErrorCode);

            // Status -38 is treated like success for the name, which is then cleared; a stored
            // name needs status 0 and non-null data, with NUL characters stripped. Any negative
            // status, -38 included, still raises an error event below.
            if ((retI16 >= 0) || (retI16 == -38))
            {
                if ((in_str_StringData != null) && (retI16 == 0))
                    Bezeichner = in_str_StringData.Replace("\0", "");
                else
                    Bezeichner = "";
            }

            if (retI16 < 0 )
            {
                ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(retI16, Convert.ToInt16(Sprache));
                ErrorMessage = ErrorMessage + "\n BezeichnerEinlesen SerienNummer:" + str_SerienNummer+", Adresse:"+priv_ui16_Adresse.ToString("000");
                NeedfulThings.Functions.RaiseEvent(evh_ErrorOccured, new object[] { priv_str_ErrorMessage });
                
            }

            return retI16;
        }

        /// <summary>
        /// Schreibe Bezeichner zum Modul
        /// </summary>
        /// <returns>
        /// 0: succeeded 
        /// -2:	write command not succeeded
        /// -3: no answer from up module EASYBus seems to be not usable any longer 
        /// </returns>
        public Int16 BezeichnerSetzen()
        {
            Int16 in_i16_StringDataCount = 0;
            string in_str_StringData = priv_str_Bezeichner;
            // The name length plus one is passed in the error-code argument of TransmitString.
            Int16 out_i16_ErrorCode = Convert.ToInt16  (priv_str_Bezeichner.Length +1);

            Int16 retI16 = EASYBUSFunctions.Functions.TransmitString(Convert.ToInt16(Adresse), EBTransmitStringFunktion.EB_Schreibe_uhr_String, ref in_i16_StringDataCount, ref in_str_StringData, ref out_i16_ErrorCode);

            // The name is then replaced by the string that comes back from the device, with the
            // same rules as when reading.
            if ((retI16 >= 0) || (retI16 == -38))
            {
                if ((in_str_StringData != null) && (retI16 == 0))
                    Bezeichner = in_str_StringData.Replace("\0", "");
                else
                    Bezeichner = "";
            }
            if (retI16 < 0)
            {
                ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(retI16, Convert.ToInt16(Sprache));
                ErrorMessage = ErrorMessage + "\n BezeichnerEinlesen SerienNummer:" + str_SerienNummer + ", Adresse:" + priv_ui16_Adresse.ToString("000");
                NeedfulThings.Functions.RaiseEvent(evh_ErrorOccured, new object[] { priv_str_ErrorMessage });

            }
            return retI16;
        }

        /// <summary>
        /// Lese US-Versionsnummer vom Modul
        /// </summary>
        /// <returns>0: succeeded 
        /// -2:	write command not succeeded
        /// -3: no answer from up module EASYBus seems to be not usable any longer 
        /// </returns>
        public Int16 VersionsNummerEinlesen()
        {
            Int16 i16Antwort = 0;
            double dbl_ret_version = 0;
            Int32 int32_Ignore = 0;

            // The transmit returns the version scaled by 10 in the double argument.
            Int16 retI16 = EASYBUSFunctions.Functions.Transmit((Int16)Adresse, EBTransmitFunktion.EB_Version_US, ref i16Antwort, ref dbl_ret_version, ref int32_Ignore);

            if (retI16 >= 0)
            {
                // E.g. a raw value of 15 becomes version 1.5.
                priv_dbl_Version = dbl_ret_version / 10.0;
            }
            else if (retI16 == -38)
            {
                // Status -38 sets the version to 0 but is still reported as an error below.
                priv_dbl_Version = 0;
            }
            if (retI16 < 0)
            {
                ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(retI16, dbl_ret_version, Convert.ToInt16(Sprache));
                ErrorMessage = ErrorMessage + "\n VersionsNummerEinlesen SerienNummer:" + str_SerienNummer + ", Adresse:" + priv_ui16_Adresse.ToString("000");
                NeedfulThings.Functions.RaiseEvent(evh_ErrorOccured, new object[] { priv_str_ErrorMessage });

            }

            return retI16;
        }

        /// <summary>
        /// Read Modul count
        /// i16AnzahlModule
        /// Basefunc 208 Mupp <- AKty / Int16
        /// </summary>
        /// <returns>
        /// 0: ok
        /// -2:	no answer from up module EASYBus seems to be not usable any longer
        /// </returns>
        public Int16 KanalZahlEinlesen()
        {
            Int16 i16Antwort = 0;
            Int32 iI32Dummy = 0;
            double dblTempValue = 0;

            Int16 retI16 = EASYBUSFunctions.Functions.Transmit((Int16)Adresse, EBTransmitFunktion.EB_LESE_ANZAHL_MODULE, ref i16Antwort, ref dblTempValue, ref iI32Dummy);

            // The channel count comes back in the long-data argument; on success the method
            // returns that count rather than the transmit status.
            if (retI16 >= 0)
            {
                if (iI32Dummy >= 0)
                {
                    KanalZahl = (Int16)iI32Dummy;
                }
                else
                {
                    KanalZahl = (Int16)iI32Dummy;
                }
                return KanalZahl;
            }
            if (retI16 == -38)
            {
                // Status -38 sets the count to 0 and is still reported as an error.
                KanalZahl = 0;
            }
            if (retI16 < 0)
            {
                ErrorMessage = EASYBUSFunctions.Functions.GetErrorMessage(retI16, dblTempValue, Convert.ToInt16(Sprache));
                ErrorMessage = ErrorMessage + "\n KanalZahlEinlesen SerienNummer:" + str_SerienNummer + ", Adresse:" + priv_ui16_Adresse.ToString("000");
                NeedfulThings.Functions.RaiseEvent(evh_ErrorOccured, new object[] { priv_str_ErrorMessage });

            }
            return retI16;
        }

        #region Extra Variables And Methods
        /// <summary>
        /// Seriennummer als formatierter String
        /// </summary>
        public string str_SerienNummer
        {
            get
            {
                // The serial number is cast to Int32 and formatted by EASYBUSFunctions; the same
                // text is used in error messages and in XML.
                return EASYBUSFunctions.Conversions.GetIDNumberAsString((Int32)SerienNummer);
            }
        }

        /// <summary>
        /// Seriennummer als formatierter String
        /// </summary>
        public string str_BasisSerienNummer
        {
            get
            {
                return EASYBUSFunctions.Conversions.GetIDNumberAsString((Int32)BasisSerienNummer);
            }
        }
        /// <summary>
        /// Lese Typename zur ID Nummer und schreibe es in den Textstring
        /// </summary>
        public string str_Type
        {
            get
            {
                string strTypeModulNr = "";

                // Type Name zur Modul-Nr zuordnen
                EASYBUSFunctions.Functions.GetType((Int32)SerienNummer, out strTypeModulNr);
                return strTypeModulNr;
            }
        }
        #endregion
        #region Sammelroutinen

        /// <summary>
        /// This Function Reads All Needful Data Of A Up Regardless To Its Type
        /// </summary>
        public Int16 AlleDatenÜberEASYBusLesen()
        {
            // Version and name failures raise their own error events, but only the channel-count
            // result is returned.
            VersionsNummerEinlesen();
            BezeichnerEinlesen();
            return KanalZahlEinlesen();
        }
        /// <summary>
        /// This Function Programms All Needful Data Of A Up Regardless To Its Type
        /// </summary>
        public Int16 AlleDatenÜberEASYBusProgrammieren()
        {
            //hier werden nur alle wichtige Sachen programmiert;
            AdresseSetzen();
            // The status of AdresseSetzen is dropped; the result is that of BezeichnerSetzen.
            return  BezeichnerSetzen();
        }
        #endregion
    }
}
