/*
 * Runs the long bus jobs on BackgroundWorker threads: module sysinit, full node-and-module sysinit
 * with topology detection, and a single module ID query. The worker thread makes every Functions
 * call itself, opening the port through OpenPort and closing it at the end of the normal path. The
 * two sysinit jobs hand each event to a cl_EventQueue. ProgressChanged and RunWorkerCompleted
 * drain that queue on the starting thread, so handlers see events in the order DoWork produced
 * them. Results come back as short codes: negative values are bus or program errors, non-negative
 * ones are counts or success. Callers poll ProcessFinished or ProcessRunning together with Error,
 * or wait for evh_Finished.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using EASYBUSCommands;

namespace EASYBUSFunctions
{
    /// <summary>
    /// Bus jobs that run on a BackgroundWorker. Each one opens the port itself and closes it again
    /// before it reports the end; its events are raised through ReportProgress, so they arrive on
    /// the thread that started the job (the UI thread, which may touch its controls there).
    /// </summary>
    public static class BackGroundProcesses
    {
        #region --> Progress report <--

        /// <summary>
        /// SystemInitialisation sets WriteModuleProgress on each report it raises for an addressed
        /// module.
        /// </summary>
        public enum ProgressReportValues
        {
            NoModuleProgress = 0,
            WriteModuleProgress = 1,
            UpdateModuleProgress = 2
        }

        /// <summary>
        /// Sender of evh_ProgressUpdate. Percentage is shown against EndValue (100 by default).
        /// </summary>
        public class cl_StatusReport
        {
            public short Percentage { get; set; }
            /// <summary>
            /// Scale of Percentage. SystemInitialisation computes Percentage against 100 and leaves
            /// this default unchanged.
            /// </summary>
            public double EndValue { get; set; } = 100;
            public ProgressReportValues Progress { get; set; } = ProgressReportValues.NoModuleProgress;
            public ProgressBarStyle Style { get; set; } = ProgressBarStyle.Continuous;
            public string ProgressText { get; set; } = "";
        }

        #endregion

        #region --> Helpers <--

        // Open as cl_COMPort does: a port still open is closed once and opened again.
        private static short OpenPort(short param_i16_ComPort, short param_i16_BaudRate, short param_i16_Converter)
        {
            // OpenCom returns -2 (COM_BereitsGeoeffnet) when the port is already open. Any other
            // negative result is passed to the caller unchanged.
            short l_i16_Result = Functions.OpenCom(param_i16_ComPort, param_i16_BaudRate, param_i16_Converter);
            if (l_i16_Result == -2)
            {
                // After one close-and-reopen, the second OpenCom result is final; there is no
                // further retry.
                Functions.CloseCom(param_i16_ComPort);
                l_i16_Result = Functions.OpenCom(param_i16_ComPort, param_i16_BaudRate, param_i16_Converter);
            }
            return l_i16_Result;
        }

        // Article number of an ID = its family byte (bits 27..20).
        private static ushort GetArticleNumber(int param_i32_ID)
        {
            // Example: ID 0x01234567 >> 20 = 0x012, and & 0xFF = 0x12 (18). The mask drops bits 28
            // and up, including the sign bits of a negative ID.
            return (ushort)((param_i32_ID >> 20) & 0xFF);
        }

        // Switches the repeater (0x0100) of a node on (data 0) or off (data 1).
        private static short SwitchRepeater(short param_i16_NodeAddress, bool param_b_On)
        {
            // Priority and selector are passed by ref, so fresh locals on each call keep whatever
            // Transmit writes back out of the next call.
            short l_i16_Priority = 0;
            double l_dbl_Selector = 0x0100;
            int l_i32_Data = param_b_On ? 0 : 1;
            return Functions.Transmit(param_i16_NodeAddress, EBTransmitFunktion.EB_160_A4_ControlLogicalInterface, ref l_i16_Priority, ref l_dbl_Selector, ref l_i32_Data);
        }

        /// <summary>
        /// Reads the delegate once into a local, and a null handler (no subscriber) is skipped.
        /// EventArgs is always null, so handlers must take everything from the sender.
        /// </summary>
        private static void Raise(EventHandler param_Handler, object param_Sender)
        {
            EventHandler work = param_Handler;
            if (work != null)
            {
                work(param_Sender, null);
            }
        }

        /// <summary>
        /// Events of a worker in the order it raised them. ReportProgress only signals: the first
        /// signal that arrives on the UI thread delivers everything queued so far (Mono does not keep
        /// the order of the posts), and RunWorkerCompleted delivers the rest before the end is reported.
        /// </summary>
        private class cl_EventQueue
        {
            /// <summary>
            /// Shared between the worker thread (Report) and the UI thread (Deliver). Every access
            /// goes through lock(q_Events).
            /// </summary>
            private readonly Queue<Action> q_Events = new Queue<Action>();
            /// <summary>
            /// Held for a whole drain, so two Deliver calls cannot interleave their events. A
            /// second caller waits and then finds the queue already emptied.
            /// </summary>
            private readonly object o_Delivering = new object();

            /// <summary>
            /// The event is enqueued before ReportProgress is called, so it is already queued when
            /// its signal arrives. A signal can also find the queue empty because an earlier signal
            /// drained it.
            /// </summary>
            public void Report(BackgroundWorker param_Worker, Action param_Event)
            {
                lock (q_Events)
                    q_Events.Enqueue(param_Event);
                // The percentage value is ignored; only the signal matters.
                param_Worker.ReportProgress(0);
            }

            public void Deliver()
            {
                lock (o_Delivering)
                {
                    // Dequeues under the lock but invokes outside it, so the worker can keep
                    // enqueueing while a handler runs. An exception from a handler leaves the
                    // remaining events queued for the next Deliver.
                    while (true)
                    {
                        Action l_Event;
                        lock (q_Events)
                        {
                            if (q_Events.Count == 0)
                                return;
                            l_Event = q_Events.Dequeue();
                        }
                        l_Event();
                    }
                }
            }
        }

        #endregion

        #region --> SystemInitialisation <--

        /// <summary>
        /// Sysinit of the modules on one port: every module gets a new address 1..N in ID order.
        /// evh_FoundModule: object[] { UInt32 ID, UInt16 article number, string type };
        /// evh_FoundNewModule: cl_ModuleFound; evh_ProgressUpdate: cl_StatusReport.
        /// Error: number of modules (>= 0) or the error code. ProcessFinished is set after the last event.
        /// </summary>
        public class SystemInitialisation
        {
            public event EventHandler evh_ProgressUpdate;
            public event EventHandler evh_FoundModule;
            public event EventHandler evh_FoundNewModule;

            private BackgroundWorker bgw_SystemInitialisation;
            private cl_EventQueue eq_Events = new cl_EventQueue();
            /// <summary>
            /// Written by RunWorkerCompleted. It is volatile so that a poll from another thread
            /// sees the write.
            /// </summary>
            private volatile bool b_ProcessFinished = false;
            /// <summary>
            /// Written by DoWork on the worker thread and possibly by RunWorkerCompleted. Read it
            /// only after ProcessFinished is true.
            /// </summary>
            private short i16_Error = 0;
            private short i16_ComPortNumber;
            private short i16_Converter;
            private bool b_LoggingEnabled;
            private short i16_AdditionalDelay;

            public bool ProcessFinished { get { return b_ProcessFinished; } }
            public short Error { get { return i16_Error; } }

            /// <summary>
            /// Stores the arguments in fields for DoWork and starts a fresh worker.
            /// BackgroundWorker posts its events to the SynchronizationContext current at
            /// RunWorkerAsync, so call this on the thread that should receive them.
            /// </summary>
            public void StartProcessInBackground(short param_i16_ComPortNumber, Pegelwandler param_Converter, bool param_b_LoggingEnabled, byte param_by_LoggingMode, short param_i16_AdditionalDelay)
            {
                i16_ComPortNumber = param_i16_ComPortNumber;
                i16_Converter = (short)param_Converter;
                b_LoggingEnabled = param_b_LoggingEnabled;
                i16_AdditionalDelay = param_i16_AdditionalDelay;
                // Reset so that a poller of a reused instance does not see the previous job as
                // finished.
                b_ProcessFinished = false;

                bgw_SystemInitialisation = new BackgroundWorker();
                bgw_SystemInitialisation.WorkerReportsProgress = true;
                bgw_SystemInitialisation.DoWork += DoWork;
                bgw_SystemInitialisation.ProgressChanged += ProgressChanged;
                bgw_SystemInitialisation.RunWorkerCompleted += RunWorkerCompleted;
                bgw_SystemInitialisation.RunWorkerAsync();
            }

            private void DoWork(object sender, DoWorkEventArgs e)
            {
                BackgroundWorker l_Worker = (BackgroundWorker)sender;
                // A negative delay leaves the driver's current additional delay unchanged.
                if (i16_AdditionalDelay >= 0)
                {
                    Functions.SetAdditionalDelayTime(i16_AdditionalDelay);
                }
                // Always opens at 4800 baud. If the open fails, the open error becomes the job
                // result and no events are raised.
                short l_i16_Result = OpenPort(i16_ComPortNumber, (short)EasyBusBaseBand.BB4800, i16_Converter);
                if (l_i16_Result < 0)
                {
                    i16_Error = l_i16_Result;
                    return;
                }

                // Returns the module count N or a negative error. A negative value skips the loop
                // and becomes the result.
                short l_i16_ModuleCount = Functions.Sysinit(255);
                l_i16_Result = l_i16_ModuleCount;
                for (short i = 0; i < l_i16_ModuleCount; i++)
                {
                    // The address proposal is passed by ref. The value after the call is the
                    // address used from here on for the name query, the event and the log.
                    short l_i16_Address = i;
                    int l_i32_ID;
                    short l_i16_Assign = Functions.SearchIDAndAssignAddress(ref l_i16_Address, out l_i32_ID);
                    // A failed assignment stops the loop and replaces the count as the result.
                    // Modules already reported stay reported.
                    if (l_i16_Assign < 0)
                    {
                        l_i16_Result = l_i16_Assign;
                        break;
                    }
                    string l_str_Type;
                    Functions.GetType(l_i32_ID, out l_str_Type);
                    string l_str_Name;
                    // A module that returns no name is still reported, with an empty name.
                    if (Functions.GetDeviceDesignator(l_i16_Address, out l_str_Name) < 0)
                    {
                        l_str_Name = "";
                    }

                    // The ID is cast to uint for the event contract, so an ID with the top bit set
                    // shows as a large positive number.
                    object[] l_o_Found = new object[] { (uint)l_i32_ID, GetArticleNumber(l_i32_ID), l_str_Type };
                    // l_o_Found is declared inside the loop body and is therefore new on each
                    // pass, so a delayed Deliver still sees this module's data.
                    eq_Events.Report(l_Worker, () => Raise(evh_FoundModule, l_o_Found));

                    cl_ModuleFound l_Module = new cl_ModuleFound();
                    l_Module.ComPortNumber = i16_ComPortNumber;
                    l_Module.IDNumber = l_i32_ID;
                    l_Module.Address = l_i16_Address;
                    l_Module.IsModule = true;
                    l_Module.ModuleIndex = i;
                    l_Module.ModuleName = l_str_Name;
                    eq_Events.Report(l_Worker, () => Raise(evh_FoundNewModule, l_Module));

                    cl_StatusReport l_Report = new cl_StatusReport();
                    // Example with N = 3: the percentages are 33, 66 and 100. Multiplying before
                    // dividing keeps integer division from truncating every step to 0. N is at
                    // least 1 here, since the loop only runs for a positive count.
                    l_Report.Percentage = (short)(100 * (i + 1) / l_i16_ModuleCount);
                    l_Report.Progress = ProgressReportValues.WriteModuleProgress;
                    l_Report.ProgressText = l_str_Type + " " + Conversions.GetIDNumberAsString(l_i32_ID);
                    eq_Events.Report(l_Worker, () => Raise(evh_ProgressUpdate, l_Report));

                    if (b_LoggingEnabled)
                    {
                        ErrorLogging.EventLogging.WriteEventLog("Sysinit: " + l_str_Type + " " + Conversions.GetIDNumberAsString(l_i32_ID) + " -> " + l_i16_Address.ToString(), EventLogEntryType.Information);
                    }
                }

                // Also reached after a failed assignment, so the port is closed before the error
                // is stored.
                Functions.CloseCom(i16_ComPortNumber);
                // Holds the count or the error. Pollers may rely on it once ProcessFinished turns
                // true.
                i16_Error = l_i16_Result;
                if (b_LoggingEnabled)
                {
                    ErrorLogging.EventLogging.WriteEventLog("Sysinit on COM" + i16_ComPortNumber.ToString() + ": " + l_i16_Result.ToString(), EventLogEntryType.Information);
                }
            }

            private void ProgressChanged(object sender, ProgressChangedEventArgs e)
            {
                eq_Events.Deliver();
            }

            private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                // an exception in DoWork ends the job like a general error
                eq_Events.Deliver();
                if (e.Error != null)
                {
                    // Overrides any count or error DoWork already stored, and the exception itself
                    // is not passed on.
                    i16_Error = (short)Programmfehler.GENERAL_EXCEPTION;
                }
                b_ProcessFinished = true;
            }
        }

        #endregion

        #region --> CompleteSystemInitialisation <--

        /// <summary>
        /// Sysinit of nodes and modules, then the topology: with every repeater off a module that
        /// still answers is on the main level, otherwise it hangs on the node whose repeater makes it answer.
        /// Senders (object[]): evh_FoundNode { UInt32 ID, UInt16 address, string type },
        /// evh_AdresseGeändert { short address, int ID, string type }, evh_FoundModule { UInt32, UInt16, string },
        /// evh_FoundModuleOnNode { UInt32 node ID, UInt16 node address, UInt32 module ID, UInt16 module address },
        /// evh_ProgressUpdate { int percent, short nodes, short modules }, evh_Finished: short error (>= 0 ok).
        /// </summary>
        public class CompleteSystemInitialisation
        {
            public event EventHandler evh_FoundNode;
            public event EventHandler evh_FoundModule;
            public event EventHandler evh_FoundModuleOnNode;
            public event EventHandler evh_AdresseGeändert;
            public event EventHandler evh_ProgressUpdate;
            public event EventHandler evh_Finished;

            private BackgroundWorker bgw_CompleteSystemInitialisation;
            private cl_EventQueue eq_Events = new cl_EventQueue();
            private short i16_ComPortNumber;
            private short i16_Converter;
            /// <summary>
            /// Set by DoWork, overwritten only on an exception, and passed as the sender of
            /// evh_Finished.
            /// </summary>
            private short i16_Error = 0;

            public void StartProcessInBackground(short param_i16_ComPortNumber, Pegelwandler param_Converter)
            {
                i16_ComPortNumber = param_i16_ComPortNumber;
                i16_Converter = (short)param_Converter;

                bgw_CompleteSystemInitialisation = new BackgroundWorker();
                bgw_CompleteSystemInitialisation.WorkerReportsProgress = true;
                bgw_CompleteSystemInitialisation.DoWork += DoWork;
                bgw_CompleteSystemInitialisation.ProgressChanged += ProgressChanged;
                bgw_CompleteSystemInitialisation.RunWorkerCompleted += RunWorkerCompleted;
                bgw_CompleteSystemInitialisation.RunWorkerAsync();
            }

            private void DoWork(object sender, DoWorkEventArgs e)
            {
                BackgroundWorker l_Worker = (BackgroundWorker)sender;
                // Opens at 4800 baud, as SystemInitialisation does. An open error ends the job
                // with no events other than evh_Finished.
                short l_i16_Result = OpenPort(i16_ComPortNumber, (short)EasyBusBaseBand.BB4800, i16_Converter);
                if (l_i16_Result < 0)
                {
                    i16_Error = l_i16_Result;
                    return;
                }

                // Nodes first: (k+1)<<8 | 252
                List<short> l_NodeAddresses = new List<short>();
                List<int> l_NodeIDs = new List<int>();
                // Returns the node count or a negative error. A negative value leaves the loop
                // unrun and ends the job with that error.
                short l_i16_NodeCount = Functions.NodeSysinit();
                l_i16_Result = l_i16_NodeCount;
                for (short k = 0; k < l_i16_NodeCount && l_i16_Result >= 0; k++)
                {
                    short l_i16_Address = k;
                    int l_i32_ID;
                    short l_i16_Assign = Functions.SearchIDAndAssignAddress(ref l_i16_Address, out l_i32_ID);
                    if (l_i16_Assign < 0)
                    {
                        l_i16_Result = l_i16_Assign;
                        break;
                    }
                    string l_str_Type;
                    Functions.GetType(l_i32_ID, out l_str_Type);
                    // Node addresses and IDs are kept in parallel lists under the same index k.
                    // The topology pass relies on this to report a node's ID together with its
                    // address.
                    l_NodeAddresses.Add(l_i16_Address);
                    l_NodeIDs.Add(l_i32_ID);
                    Report(l_Worker, () => evh_FoundNode, new object[] { (uint)l_i32_ID, (ushort)l_i16_Address, l_str_Type });
                }

                // Modules with every repeater on, so the ones behind nodes get addresses too
                List<short> l_ModuleAddresses = new List<short>();
                List<int> l_ModuleIDs = new List<int>();
                short l_i16_ModuleCount = 0;
                if (l_i16_Result >= 0)
                {
                    foreach (short l_i16_Node in l_NodeAddresses)
                        SwitchRepeater(l_i16_Node, true);
                    // With no node found, this runs as a plain module sysinit.
                    l_i16_ModuleCount = Functions.Sysinit(255);
                    l_i16_Result = l_i16_ModuleCount;
                    for (short i = 0; i < l_i16_ModuleCount; i++)
                    {
                        short l_i16_Address = i;
                        int l_i32_ID;
                        short l_i16_Assign = Functions.SearchIDAndAssignAddress(ref l_i16_Address, out l_i32_ID);
                        if (l_i16_Assign < 0)
                        {
                            l_i16_Result = l_i16_Assign;
                            break;
                        }
                        string l_str_Type;
                        Functions.GetType(l_i32_ID, out l_str_Type);
                        l_ModuleAddresses.Add(l_i16_Address);
                        l_ModuleIDs.Add(l_i32_ID);
                        // The sender order differs from evh_FoundNode: the short address comes
                        // first, then the ID as an int (not uint), then the type.
                        Report(l_Worker, () => evh_AdresseGeändert, new object[] { l_i16_Address, l_i32_ID, l_str_Type });
                    }
                    // Fixed progress marks: 30 after addressing, 60 after the main level, then
                    // 60..100 spread across the nodes.
                    Report(l_Worker, () => evh_ProgressUpdate, new object[] { 30, l_i16_NodeCount, l_i16_ModuleCount });
                }

                // A failed node or module addressing skips the topology pass, so no placement
                // events follow.
                if (l_i16_Result >= 0)
                {
                    // Main level: every repeater off
                    bool[] l_b_Placed = new bool[l_ModuleAddresses.Count];
                    foreach (short l_i16_Node in l_NodeAddresses)
                        SwitchRepeater(l_i16_Node, false);
                    for (int i = 0; i < l_ModuleAddresses.Count; i++)
                    {
                        // -23 is Datenuebertragungsfehler (no answer). Any other result, including
                        // other error codes, counts as the module answering.
                        if (Functions.GetIDNumber(l_ModuleAddresses[i]) != -23)
                        {
                            l_b_Placed[i] = true;
                            string l_str_Type;
                            Functions.GetType(l_ModuleIDs[i], out l_str_Type);
                            // The for variable i is shared across iterations, but the object[] is
                            // built right now, so its values are fixed before the event is queued.
                            Report(l_Worker, () => evh_FoundModule, new object[] { (uint)l_ModuleIDs[i], (ushort)l_ModuleAddresses[i], l_str_Type });
                        }
                    }
                    Report(l_Worker, () => evh_ProgressUpdate, new object[] { 60, l_i16_NodeCount, l_i16_ModuleCount });

                    // Sub level: one node's repeater on at a time
                    for (int k = 0; k < l_NodeAddresses.Count; k++)
                    {
                        // Only this node's repeater is on, so an unplaced module that answers now
                        // hangs behind this node.
                        SwitchRepeater(l_NodeAddresses[k], true);
                        for (int i = 0; i < l_ModuleAddresses.Count; i++)
                        {
                            // Placed modules are skipped, so a module that answers through several
                            // nodes is assigned to the first one in node order.
                            if (!l_b_Placed[i] && Functions.GetIDNumber(l_ModuleAddresses[i]) != -23)
                            {
                                l_b_Placed[i] = true;
                                Report(l_Worker, () => evh_FoundModuleOnNode, new object[] { (uint)l_NodeIDs[k], (ushort)l_NodeAddresses[k], (uint)l_ModuleIDs[i], (ushort)l_ModuleAddresses[i] });
                            }
                        }
                        // Switched off again before the next node is tried.
                        SwitchRepeater(l_NodeAddresses[k], false);
                        // Example with 4 nodes: 70, 80, 90, 100. There is no division by zero,
                        // because the loop only runs when nodes exist.
                        Report(l_Worker, () => evh_ProgressUpdate, new object[] { 60 + 40 * (k + 1) / l_NodeAddresses.Count, l_i16_NodeCount, l_i16_ModuleCount });
                    }
                    // Every repeater ends switched on, the same state the module sysinit ran in.
                    foreach (short l_i16_Node in l_NodeAddresses)
                        SwitchRepeater(l_i16_Node, true);
                }

                Functions.CloseCom(i16_ComPortNumber);
                i16_Error = l_i16_Result;
            }

            private void ProgressChanged(object sender, ProgressChangedEventArgs e)
            {
                eq_Events.Deliver();
            }

            /// <summary>
            /// The handler is fetched through param_Handler at delivery time on the UI thread, so
            /// subscribers added after the job started still receive later events.
            /// </summary>
            private void Report(BackgroundWorker param_Worker, Func<EventHandler> param_Handler, object[] param_o_Sender)
            {
                eq_Events.Report(param_Worker, () => Raise(param_Handler(), param_o_Sender));
            }

            private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                eq_Events.Deliver();
                if (e.Error != null)
                {
                    i16_Error = (short)Programmfehler.GENERAL_EXCEPTION;
                }
                // Raised after the queue is drained, with the short code boxed as sender. This
                // class has no finished flag, so this event is the only end signal.
                Raise(evh_Finished, i16_Error);
            }
        }

        #endregion

        #region --> QueryModule <--

        /// <summary>
        /// Asks one module for its ID on a port of its own. Error: 0 when it answered, else the
        /// bus error (Programmfehler.Datenuebertragungsfehler = no answer).
        /// </summary>
        public class QueryModule
        {
            private BackgroundWorker bgw_QueryModule;
            /// <summary>
            /// True from StartProcessInBackground until the worker body ends. It is cleared in
            /// finally, so an exception still clears it.
            /// </summary>
            private volatile bool b_ProcessRunning = false;
            private short i16_Error = 0;

            public bool ProcessRunning { get { return b_ProcessRunning; } }
            public short Error { get { return i16_Error; } }

            public void StartProcessInBackground(short param_i16_ComPortNumber, short param_i16_BaudRate, short param_i16_Converter, short param_i16_Address)
            {
                // Set before the worker starts, so a caller polling right after this call never
                // sees false too early.
                b_ProcessRunning = true;
                bgw_QueryModule = new BackgroundWorker();
                // The worker has no ProgressChanged or RunWorkerCompleted handlers, so results
                // reach the caller only through ProcessRunning and Error.
                bgw_QueryModule.DoWork += delegate (object sender, DoWorkEventArgs e)
                {
                    try
                    {
                        short l_i16_Result = OpenPort(param_i16_ComPortNumber, param_i16_BaudRate, param_i16_Converter);
                        if (l_i16_Result >= 0)
                        {
                            // Returns the ID or a negative code, e.g. -23 when no module answers
                            // at that address.
                            int l_i32_ID = Functions.GetIDNumber(param_i16_Address);
                            // Closed right after the single query, so the port is held only for
                            // this one exchange.
                            Functions.CloseCom(param_i16_ComPortNumber);
                            // A non-negative ID becomes 0. A negative one is narrowed to short,
                            // which keeps codes such as -23 unchanged.
                            l_i16_Result = (short)(l_i32_ID >= 0 ? 0 : l_i32_ID);
                        }
                        // Written before the volatile flag is cleared, so a reader that sees
                        // ProcessRunning false also sees this value.
                        i16_Error = l_i16_Result;
                    }
                    finally
                    {
                        b_ProcessRunning = false;
                    }
                };
                bgw_QueryModule.RunWorkerAsync();
            }
        }

        #endregion
    }
}
