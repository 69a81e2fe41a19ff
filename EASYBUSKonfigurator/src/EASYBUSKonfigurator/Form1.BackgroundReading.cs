/*
 * Provides background helpers: an MD5 hex digest of a file's contents, and BackgroundWorker
 * wrappers that read EASYBus data from a COM port without blocking the UI. A caller constructs a
 * wrapper, subscribes to evh_ProcessUpdate and evh_ProcessFinished, and calls
 * StartProcessInBackground. For DatenImHintergrundEinlesen, DoWork opens the port, lets the
 * structure read every device, and forwards the structure's per-module event as progress. When the
 * worker completes, the flags switch to finished and the results reach listeners packed in an
 * object array passed as the event sender.
 */
using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Cryptography;
using ErrorLogging;
using EASYBUSFunctions;
using EASYBUSModule;
using System.ComponentModel;

namespace EasybusKonfigurator
{
    public partial class Form1
    {
        #region Hintergrundarbeiter_Hilfsklassen
        private static class MD5Sum
        {

            #region MD5 calvalieren FilePathandName


            /// <summary>
            /// Returns the file's MD5 as 32 uppercase hex characters, two per hash byte, or null
            /// when the file does not exist. Only the contents are hashed; the path does not affect
            /// the digest.
            /// </summary>
            public static string GetMd5Sum(string param_str_FilePathAndName)
            {
                if (File.Exists(param_str_FilePathAndName))
                {
                    // MD5 Summe über den Dateiinhalt berechnen
                    MD5 md5 = MD5.Create();
                    FileStream fileStream = File.OpenRead(param_str_FilePathAndName);
                    byte[] inputBytes = md5.ComputeHash(fileStream);
                    byte[] hash = Encoding.ASCII.GetBytes(param_str_FilePathAndName);
                    // Convert the byte array to hexadecimal string
                    StringBuilder sb = new StringBuilder();
                    fileStream.Close();
                    for (int i = 0; i < inputBytes.Length; i++)
                    {
                        sb.Append(inputBytes[i].ToString("X2"));
                    }

                    return sb.ToString();
                }
                return null;
            }
            #endregion
        }

        /// <summary>
        /// Wraps one background read of the bus into a cl_EASYBusStruktur. Each instance owns a
        /// single BackgroundWorker, so a new run can start only after the previous one has
        /// completed.
        /// </summary>
        public class DatenImHintergrundEinlesen
        {
            #region Globale Membervariablen
            private BackgroundWorker bgw;
            private Boolean _b_ProcessFinished;
            private Boolean _b_ProcessRunning;
            private short priv_i16_ComPortNummer;
            private short priv_i16_ErrorCode;
            private string priv_str_DateiName;
            private EASYBusStruktur.cl_EASYBusStruktur priv_EASYBusStrukturAufbau;
            /// <summary>
            /// Filled by the structure's read with the IDs it could not find. It is set to null
            /// when the worker ended with an error.
            /// </summary>
            private UInt32[] priv_out_ListeDerNichtGefundenenIDNummern;
            #endregion

            public DatenImHintergrundEinlesen()
            {
                InitializeComponents();
            }

            /// <summary>
            /// Initiiert den Backgroundworker
            /// </summary>
            private void InitializeComponents()
            {
                InitializeBackgroundWorker();
                _b_ProcessFinished = false;
                _b_ProcessRunning = false;
                priv_str_DateiName = @"C:\EASYBus.XML";
            }

            /// <summary>
            /// Initiiert die Übenergabe an den Backgroundworker
            /// </summary>
            private void InitializeBackgroundWorker()
            {
                // This structure is replaced by the caller's instance in StartProcessInBackground,
                // and that instance is what the read fills.
                priv_EASYBusStrukturAufbau = new EASYBusStruktur.cl_EASYBusStruktur();
                bgw = new BackgroundWorker();
                bgw.WorkerReportsProgress = true;
                bgw.WorkerSupportsCancellation = true;
                bgw.DoWork += new DoWorkEventHandler(DoWork);
                bgw.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
                bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            }

            /// <summary>
            /// Der Prozess im Hintergrund ist beendet
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                if (!e.Cancelled && e.Error == null && e.Result != null)
                {

                }
                // An exception thrown in DoWork arrives here as e.Error. The list of missing IDs
                // is then dropped and the error is logged, but the finished event is still raised.
                if (e.Error != null)
                {
                    priv_out_ListeDerNichtGefundenenIDNummern = null;
                    EventLogging.WriteEventLog("Function: RunWorkerCompleted failed...\n", Assembly.GetExecutingAssembly(), e.Error, EventLogEntryType.Error);
                }
                _b_ProcessRunning = false;
                _b_ProcessFinished = true;
                // Listeners receive object[] { missing IDs, structure } as the sender and must
                // cast it back.
                RaiseEvent(evh_ProcessFinished, new object[] { priv_out_ListeDerNichtGefundenenIDNummern, priv_EASYBusStrukturAufbau });
            }

            /// <summary>
            /// Der Prozess im Hintergrund gibt Auskunft über seinen Status.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            void ProgressChanged(object sender, ProgressChangedEventArgs e)
            {
                // sendet die int Variale e.ProgressPercentage als Parameter o mit dem Event evh_ProgresUpdate
                RaiseEvent(evh_ProcessUpdate, e.ProgressPercentage);
            }

            /// <summary>
            /// Die Funktion welche die Datei in der EASYBusKlasse einliest, wird ausgeführt.
            /// </summary>
            private void EASYBusDateiEinlesen()
            {
                // Opens the port at a fixed 4800 baud, and a return above zero counts as success.
                // CloseCom runs whether the open succeeded or not.
                if (EASYBUSFunctions.Functions.OpenCom(priv_i16_ComPortNummer, (short)EASYBUSCommands.EasyBusBaseBand.BB4800, 1) > 0)
                {
                    priv_EASYBusStrukturAufbau.evh_ProgrammiereModul += new EventHandler(priv_EASYBusStrukturAufbau_evh_ProgrammiereModul);
                    priv_EASYBusStrukturAufbau.AlleDatenÜberEASYBusLesen(priv_i16_ComPortNummer, out priv_out_ListeDerNichtGefundenenIDNummern);
                }
                EASYBUSFunctions.Functions.CloseCom(priv_i16_ComPortNummer);
                // Removing a newly created delegate works because delegates compare equal by
                // target and method, so this detaches the handler added above.
                priv_EASYBusStrukturAufbau.evh_ProgrammiereModul -= new EventHandler(priv_EASYBusStrukturAufbau_evh_ProgrammiereModul);
            }

            #region Eventhandling in der EASYBus Bibliothek zum Progsanzeigen
            /// <summary>
            /// Wird aufgerufen wenn EasyBusStruktur.evh_ProgrammiereModul die Funktion RaiseEvent(evh_ProgrammiereModul, null) aufruft.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void priv_EASYBusStrukturAufbau_evh_ProgrammiereModul(object sender, EventArgs e)
            {
                try
                {
                    // The structure passes its progress value as the sender. The unbox to Int16
                    // succeeds only for a boxed short, and any failure is logged instead of
                    // stopping the read.
                    bgw.ReportProgress((Int16)sender);
                }
                catch (Exception e11)
                {
                    StackTrace stackTrace = new StackTrace(true);
                    EventLogging.WriteEventLog("Function: " + stackTrace.GetFrame(0).GetMethod().ToString() +
                                "in File: " + stackTrace.GetFrame(0).GetFileName() +
                                " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), e11, EventLogEntryType.Error);
                }
            }
            #endregion

            private void DoWork(object sender, DoWorkEventArgs e)
            {
                EASYBusDateiEinlesen();
            }

            private void RaiseEvent(EventHandler e, object o)
            {
                EventHandler eh = e;
                if (eh != null)
                {
                    eh(o, null);
                    Application.DoEvents();
                }
            }
            public event EventHandler evh_ProcessFinished;
            public event EventHandler evh_ProcessUpdate;

            /// <summary>
            /// DIe EASYBUSDatei wird im Hintergrund eingelesen
            /// </summary>
            /// <param name="param_i16_ComPortNumber"></param>
            /// <param name="param_EASYBusStrukturAufbau"></param>
            /// <returns></returns>
            public EASYBUSFunctions.ErrorReport.ProgrammErrors StartProcessInBackground(short param_i16_ComPortNumber, EASYBusStruktur.cl_EASYBusStruktur param_EASYBusStrukturAufbau)
            {
                // Both values are stored before RunWorkerAsync because DoWork reads them on the
                // worker thread. The return value only means the run was started.
                priv_i16_ComPortNummer = param_i16_ComPortNumber;
                priv_EASYBusStrukturAufbau = param_EASYBusStrukturAufbau;
                _b_ProcessRunning = true;
                _b_ProcessFinished = false;

                bgw.RunWorkerAsync();

                return EASYBUSFunctions.ErrorReport.ProgrammErrors.Erfolgreich;
            }

            /// <summary>
            /// Prozess ist beendet
            /// </summary>
            public Boolean ProcessFinished
            {
                get
                {
                    return _b_ProcessFinished;
                }
            }

            /// <summary>
            /// Prozess arbeitet
            /// </summary>
            public Boolean ProcessRunning
            {
                get
                {
                    return _b_ProcessRunning;
                }
            }
        }

        public partial class DatenImHintergrundEinlesenUndUpdaten
        {
            #region Globale Membervariablen
            /// <summary>
            /// Same worker pattern as DatenImHintergrundEinlesen. Its progress event carries the
            /// percentage as a boxed Int16 rather than an int, and its finish event carries a
            /// three-element payload.
            /// </summary>
            private BackgroundWorker bgw;
            private Boolean _b_ProcessFinished;
            private Boolean _b_ProcessRunning;
            private short priv_i16_ComPortNummer;
            private string priv_str_FileName;
            private EASYBusStruktur.cl_EASYBusStruktur priv_EASYBusStrukturAufbau;
            private uint[] priv_ListeDerNichtGefundenenIDNummern;
            /// <summary>
            /// Passed to listeners as the first element of the finish payload.
            /// </summary>
            private Boolean priv_b_EinlesenUndPrüfenErfolgreich;
            #endregion

            public DatenImHintergrundEinlesenUndUpdaten()
            {
                InitializeComponents();
            }

            /// <summary>
            /// Initiiert den Backgroundworker
            /// </summary>
            private void InitializeComponents()
            {
                InitializeBackgroundWorker();
                _b_ProcessFinished = false;
                _b_ProcessRunning = false;
            }

            /// <summary>
            /// Initiiert die Übenergabe an den Backgroundworker
            /// </summary>
            private void InitializeBackgroundWorker()
            {
                priv_EASYBusStrukturAufbau = new EASYBusStruktur.cl_EASYBusStruktur();
                bgw = new BackgroundWorker();
                bgw.WorkerReportsProgress = true;
                bgw.WorkerSupportsCancellation = true;
                bgw.DoWork += new DoWorkEventHandler(DoWork);
                bgw.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
                bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            }

            /// <summary>
            /// Der Prozess im Hintergrund ist beendet
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                if (!e.Cancelled && e.Result != null)
                {

                }
                _b_ProcessRunning = false;
                _b_ProcessFinished = true;
                // The finish payload here is object[] { success flag, structure, missing IDs }, a
                // different order from the read-only wrapper's payload.
                RaiseEvent(evh_ProcessFinished, new object[] { priv_b_EinlesenUndPrüfenErfolgreich, priv_EASYBusStrukturAufbau, priv_ListeDerNichtGefundenenIDNummern });
            }

            /// <summary>
            /// Der Prozess im Hintergrund gibt Auskunft über seinen Status.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            void ProgressChanged(object sender, ProgressChangedEventArgs e)
            {
                // sendet die int Variale e.ProgressPercentage als Parameter o mit dem Event evh_ProgresUpdate
                RaiseEvent(evh_ProcessUpdate, (Int16)e.ProgressPercentage);
            }
        }
        #endregion
    }
}
