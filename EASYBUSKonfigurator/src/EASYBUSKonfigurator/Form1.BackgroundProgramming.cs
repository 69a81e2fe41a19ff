 /*
  * Runs EASYBus jobs on a BackgroundWorker so the form stays responsive. One nested class reads a
  * structure XML file and queries the bus for its ID numbers; the other programs a given structure
  * over a COM port. Callers start a job with StartProcessInBackground, which stores the inputs,
  * sets the running flags and starts the worker. DoWork then runs the bus work on the worker
  * thread, and the structure object's per-module events are turned into ReportProgress calls.
  * Progress and completion reach the caller through evh_ProcessUpdate and evh_ProcessFinished via
  * RaiseEvent, while ProcessRunning and ProcessFinished can be polled.
  */
 using System;
using System.ComponentModel;
using System.Reflection;
using System.Timers;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Diagnostics;
using System.IO;

using System.Reflection.Emit;
using EASYBUSKonfigurator.Properties;
using InfoPanel;

using EASYBusStruktur;



using fnc = EASYBUSFunctions.Functions;








namespace EasybusKonfigurator
{
   public partial class Form1:Form {
      public partial class DatenImHintergrundEinlesenUndUpdaten
      {
         private void DoWork( object sender , DoWorkEventArgs e )
         {
            // Runs on the worker thread; the outcome is left in
            // priv_b_EinlesenUndPrüfenErfolgreich rather than in e.Result.
            EASYBusDateiEinlesen();
         }

         public bool EinlesenUndPrüfenErfolgreich
         {
            get { return priv_b_EinlesenUndPrüfenErfolgreich; }
         }

         /// <summary>
         /// Builds a fresh structure object on each run, so the check handler is attached only once
         /// per object. The bus is queried only when the file yields modules or nodes. Otherwise
         /// the success flag keeps its earlier value, which is false if it was never set.
         /// </summary>
         private void EASYBusDateiEinlesen()
         {
            priv_EASYBusStrukturAufbau = new EASYBusStruktur.cl_EASYBusStruktur();

            priv_EASYBusStrukturAufbau.GetDataFromXMLFile( priv_str_FileName );

            if( priv_EASYBusStrukturAufbau.Module.Count > 0 || priv_EASYBusStrukturAufbau.Knoten.Length > 0 )
            {
               priv_EASYBusStrukturAufbau.evh_PrüfeModul += new EventHandler( priv_EASYBusStrukturAufbau_evh_PrüfeModul );

               //Hier die XML-Daten auslesen und mit der Realen Hardware vergleichen
               EASYBUSFunctions.ErrorReport.ProgrammErrors _ProgrammFehler = (EASYBUSFunctions.ErrorReport.ProgrammErrors)priv_EASYBusStrukturAufbau.AlleIDNummernÜberEASYBusEinlesen( priv_i16_ComPortNummer , out priv_ListeDerNichtGefundenenIDNummern );

               // Success depends only on the returned error code. IDs that were not found are kept
               // in priv_ListeDerNichtGefundenenIDNummern but do not change the flag.
               if( _ProgrammFehler == EASYBUSFunctions.ErrorReport.ProgrammErrors.NoError )
               {
                  priv_b_EinlesenUndPrüfenErfolgreich = true;
               }
               else
               {
                  priv_b_EinlesenUndPrüfenErfolgreich = false;
               }
            }
         }

         /// <summary>
         /// sender must be an object array holding a boxed UInt32 ID at index 0 and a boxed short
         /// progress value at index 1. Unboxing needs those exact types, or it throws
         /// InvalidCastException. Only the progress value is forwarded.
         /// </summary>
         private void priv_EASYBusStrukturAufbau_evh_PrüfeModul( object sender , EventArgs e )
         {
            Object[] _los = (Object[])sender;

            UInt32 _i32_IDNumberToCheck = (UInt32)_los[0];

            short _i16_Fortgeschritten = (short)_los[1];

            bgw.ReportProgress( _i16_Fortgeschritten );
         }

         public event EventHandler evh_ProcessFinished;
         public event EventHandler evh_ProcessUpdate;

         /// <summary>
         /// Copying the delegate to a local keeps an unsubscribe between the null check and the
         /// call from causing a null reference. The payload is passed as sender and the EventArgs
         /// as null. Application.DoEvents lets the UI repaint after the handlers run.
         /// </summary>
         void RaiseEvent( EventHandler e , Object o )
         {
            EventHandler handler = e;

            if( handler != null )
            {
               handler( o , null );
               Application.DoEvents();
            }
         }

         /// <summary>
         /// Always returns NoError, because the real result arrives later through the flags and
         /// events. Calling this while the worker is still busy makes RunWorkerAsync throw
         /// InvalidOperationException.
         /// </summary>
         public EASYBUSFunctions.ErrorReport.ProgrammErrors StartProcessInBackground( Int16 param_i16_ComPortNumber , String param_str_FileName)
         {
            priv_i16_ComPortNummer = param_i16_ComPortNumber;

            priv_str_FileName = param_str_FileName;

            // The flags are set before the worker starts, so a poller never sees an idle state in
            // between.
            _b_ProcessRunning = true;
            _b_ProcessFinished = false;

            bgw.RunWorkerAsync();

            return EASYBUSFunctions.ErrorReport.ProgrammErrors.NoError;
         }

         public bool ProcessFinished
         {
            get { return _b_ProcessFinished; }
         }

         public bool ProcessRunning
         {
            get { return _b_ProcessRunning; }
         }
      }

      public class DatenImHintergrundProgrammieren
      {
         private System.ComponentModel.BackgroundWorker bgw;
         private bool _b_ProcessFinished;
         private bool _b_ProcessRunning;
         private Int16 priv_i16_ComPortNummer;

         /// <summary>
         /// Reset to 0 when programming starts, then overwritten by the library's result. It
         /// becomes GENERALERROR if the worker threw.
         /// </summary>
         private Int16 priv_i16_ErrorCode;

         EASYBusStruktur.cl_EASYBusStruktur priv_EASYBusStrukturAufbau;
         private bool priv_b_EinlesenUndPrüfenErfolgreich;

         public DatenImHintergrundProgrammieren()
         {
            InitializeComponents();
         }

         private void InitializeComponents()
         {
            InitializeBackgroundWorker();

            _b_ProcessFinished = false;
            _b_ProcessRunning = false;
         }

         private void InitializeBackgroundWorker()
         {
            // Placeholder structure; StartProcessInBackground replaces it with the caller's
            // object.
            priv_EASYBusStrukturAufbau = new EASYBusStruktur.cl_EASYBusStruktur();

            bgw = new BackgroundWorker();

            bgw.WorkerReportsProgress = true;
            bgw.WorkerSupportsCancellation = true;

            bgw.DoWork += new DoWorkEventHandler( DoWork );
            bgw.ProgressChanged += new ProgressChangedEventHandler( ProgressChanged );
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler( RunWorkerCompleted );
         }

         private void RunWorkerCompleted( object sender , RunWorkerCompletedEventArgs e )
         {
            bool _b_wasCancelled = e.Cancelled;

            Object _o_DidCompleteProcess = e.Result;

            // The flags are updated before the event is raised, so handlers already see
            // ProcessFinished as true.
            _b_ProcessRunning = false;
            _b_ProcessFinished = true;

            // Programming that threw on the worker thread failed as a whole.
            if( e.Error != null )
            {
               // For example, an exception thrown inside AlleDatenÜberEASYBusProgrammieren is
               // reported as GENERALERROR cast to Int16, whatever code had been stored before.
               priv_i16_ErrorCode = (Int16)EASYBUSFunctions.ErrorReport.ProgrammErrors.GENERALERROR;
            }

            // Handlers receive the boxed Int16 error code as sender.
            RaiseEvent( evh_ProcessFinished , priv_i16_ErrorCode );
         }

         private void ProgressChanged( object sender , ProgressChangedEventArgs e )
         {
            // The percentage arrives at handlers as a boxed int.
            RaiseEvent( evh_ProcessUpdate , e.ProgressPercentage );
         }
         
         private void EASYBusDateiProgrammieren()
         {
            priv_i16_ErrorCode = 0;
            
            priv_EASYBusStrukturAufbau.evh_ProgrammiereModul += new EventHandler( priv_EASYBusStrukturAufbau_evh_ProgrammiereModul );

            // The library's return value becomes the code later reported in evh_ProcessFinished.
            priv_i16_ErrorCode = priv_EASYBusStrukturAufbau.AlleDatenÜberEASYBusProgrammieren( priv_i16_ComPortNummer );
         }

         /// <summary>
         /// sender must be a boxed Int16 progress value. Any exception here, such as a failed
         /// unbox, is written to the event log instead of breaking off the programming run.
         /// </summary>
         private void priv_EASYBusStrukturAufbau_evh_ProgrammiereModul( object sender , EventArgs e )
         {
            try
            {
               bgw.ReportProgress( (Int16)sender );
            }
            catch( Exception ex )
            {
               StackTrace _st = new StackTrace( true );
               // StackTrace(true) collects file and line details when symbols exist. Frame 0 is
               // this handler.
               ErrorLogging.EventLogging.WriteEventLog( "Function: " + _st.GetFrame( 0 ).GetMethod().ToString() + "in File: " + _st.GetFrame( 0 ).GetFileName() + " in Line: " + _st.GetFrame( 0 ).GetFileLineNumber().ToString() + " failed...\n" , Assembly.GetExecutingAssembly() , ex , EventLogEntryType.Error );
            }
         }

         private void DoWork( object sender , DoWorkEventArgs e )
         {
            EASYBusDateiProgrammieren();
         }

         public bool EinlesenUndPrüfenErfolgreich
         {
            get { return priv_b_EinlesenUndPrüfenErfolgreich; }
         }

         public event EventHandler evh_ProcessFinished;
         public event EventHandler evh_ProcessUpdate;

         void RaiseEvent( EventHandler e , Object o )
         {
            EventHandler handler = e;

            if( handler != null )
            {
               handler( o , null );
               Application.DoEvents();
            }
         }

         /// <summary>
         /// The caller's structure object is the one that gets programmed. The returned NoError
         /// only means the worker was started.
         /// </summary>
         public EASYBUSFunctions.ErrorReport.ProgrammErrors StartProcessInBackground( Int16 param_i16_ComPortNumber  ,EASYBusStruktur.cl_EASYBusStruktur param_EASYBusStrukturAufbau )
         {
            priv_i16_ComPortNummer = param_i16_ComPortNumber;

            priv_EASYBusStrukturAufbau = param_EASYBusStrukturAufbau;

            _b_ProcessRunning = true;
            _b_ProcessFinished = false;

            bgw.RunWorkerAsync();

            return EASYBUSFunctions.ErrorReport.ProgrammErrors.NoError;
         }

         public bool ProcessFinished
         {
            get { return _b_ProcessFinished; }
         }

         public bool ProcessRunning
         {
            get { return _b_ProcessRunning; }
         }
      }

      /// <summary>
      /// Delegate signatures for adding modules and tree nodes by ID and address, searching nodes
      /// by key, and refreshing the structure for a COM port name.
      /// </summary>
      public delegate short      AddModule( int ModuleID , short ModuleAddress , String ModuleName );
      public delegate short      AddTreeNode( short ComPortNumber , int ModuleIDNumber , short ModuleAddress );
      public delegate TreeNode[] FindNode( String NodeKey , Boolean SearchAllChilds );
      public delegate void       UpdateStruktur( String ComPortName );
      public delegate  void      CallBackDelegate( UInt32 IDNUmber );
    }
} 
