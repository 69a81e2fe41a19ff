/*
 * Reports version information for the program, its helper DLLs and the EASYB32E.dll driver in the
 * Windows system32 folder, and runs two jobs on a BackgroundWorker. The close-and-save job takes
 * the settings and bus structure handed to it, writes them to an XML file by way of a temporary
 * file, stores an MD5 sum of the result in the current user's registry and logs the shutdown to
 * the event log. Callers learn that this job has ended through a ManualResetEvent and through
 * finished and running flags. The address-change job holds an ID number, an old and new address
 * and a COM port index, and passes worker progress and completion on as its own events.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO;
using Microsoft.Win32;


using EASYBUS_XML_Parser;
using EASYBUSCommands;
using EASYBUSFunctions;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;
using XML_Helper;
using NeedfulThings;
using DragAndDropHelper;
using EASYBUSKonfiguratorSettings;
using System.Reflection;

namespace EasybusKonfigurator
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Static helpers that read file versions from the working directory and from the system32
        /// folder.
        /// </summary>
        public static class ComputerSytem
        {
            public static class NeededDLLs
            {
                /// <summary>
                /// The DLL names that GetSystemFileInformation looks for in the current directory;
                /// their order here is the order of the lines it returns.
                /// </summary>
                public static string[] ProgrammDLLs = new string[]
                {
                    "Display.dll",
                    "DragAndDropHelper.dll",
                    "EASYBUSFunctions.dll",
                    "EASYBUSCommands.dll",
                    "EasyBusElemente.dll",
                    "EASYBUSModule.dll",
                    "XML_Helper.dll"
                };

                /// <summary>
                /// Loop bound for GetSystemFileInformation, taken from the array length so adding a
                /// name to the list needs no other change.
                /// </summary>
                public static short NumberOfProgramDLLFiles
                {
                    get { return (short)Form1.ComputerSytem.NeededDLLs.ProgrammDLLs.Length; }
                }
            }

            /// <summary>
            /// Builds one text line per file: the program's executable first, then each listed DLL
            /// that exists, then EASYB32E.dll, for example 9 entries when all 7 DLLs are present
            /// and 2 when none are.
            /// </summary>
            public static String[] GetSystemFileInformation(String param_str_FileName)
            {
                string l_str_ExeFilePath;
                string l_str_FilePath;
                String[] retArray = new string[1];

                // The name is passed without extension, so "Foo" is looked up as "Foo.exe".
                l_str_ExeFilePath = param_str_FileName + ".exe";
                // Uses the process working directory, not the folder of the running assembly, so
                // the lookups depend on where the program was started.
                l_str_FilePath = Directory.GetCurrentDirectory().ToString() + "\\";

                FileVersionInfo l_fvInfo = FileVersionInfo.GetVersionInfo(l_str_FilePath + l_str_ExeFilePath);
                // The executable line uses the product version parts and ends with two line breaks
                // to set it apart from the DLL lines that follow.
                retArray[0] = param_str_FileName + "\tVersion: " + l_fvInfo.ProductMajorPart.ToString() + "." +
                    l_fvInfo.ProductMinorPart.ToString() + "." +
                    l_fvInfo.ProductBuildPart.ToString() + "." +
                    l_fvInfo.ProductPrivatePart.ToString() + "\r\n\r\n";

                for (short i = 0; i < Form1.ComputerSytem.NeededDLLs.NumberOfProgramDLLFiles; i++)
                {
                    // A listed DLL that is not present is skipped without an entry or a message.
                    if (File.Exists(l_str_FilePath + Form1.ComputerSytem.NeededDLLs.ProgrammDLLs[i]))
                    {
                        // The array grows by one slot for each file found, and the new line goes
                        // into the last slot.
                        Array.Resize<string>(ref retArray, retArray.Length + 1);
                        FileAttributes attr = File.GetAttributes(l_str_FilePath + Form1.ComputerSytem.NeededDLLs.ProgrammDLLs[i]);

                        l_fvInfo = FileVersionInfo.GetVersionInfo(l_str_FilePath + Form1.ComputerSytem.NeededDLLs.ProgrammDLLs[i]);
                        // The name shown is the OriginalFilename stored in the file's version
                        // resource, not the name on disk.
                        retArray[retArray.Length - 1] = l_fvInfo.OriginalFilename.ToString() + "\tVersion: " +
                        l_fvInfo.ProductMajorPart.ToString() + "." +
                        l_fvInfo.ProductMinorPart.ToString() + "." +
                        l_fvInfo.ProductBuildPart.ToString() + "." +
                        l_fvInfo.ProductPrivatePart.ToString() + "\r\n";

                    }
                }

                // The driver DLL is read from SystemRoot\system32 with no existence check, so
                // FileVersionInfo.GetVersionInfo throws FileNotFoundException when it is missing
                // and nothing here catches it.
                l_str_FilePath = System.Environment.GetEnvironmentVariable("SystemRoot") + "\\system32\\";
                l_fvInfo = FileVersionInfo.GetVersionInfo(l_str_FilePath + "EASYB32E.dll");
                Array.Resize<string>(ref retArray, retArray.Length + 1);
                retArray[retArray.Length - 1] = l_fvInfo.OriginalFilename.ToString() + "\tVersion: " +
                        l_fvInfo.ProductMajorPart.ToString() + "." +
                        l_fvInfo.ProductMinorPart.ToString() + "." +
                        l_fvInfo.ProductBuildPart.ToString() + "." +
                        l_fvInfo.ProductPrivatePart.ToString() + "\r\n";

                return retArray;
            }

            /// <summary>
            /// Returns a one-element array describing EASYB32E.dll when its file version is too
            /// old, and null when it is recent enough or could not be read.
            /// </summary>
            public static string[] AreDLLsOutdated()
            {
                string[] retArray = null;
                string l_str_FilePath = "";
                try
                {
                    l_str_FilePath = System.Environment.GetEnvironmentVariable("SystemRoot") + "\\system32\\";
                    FileVersionInfo l_fvInfo = FileVersionInfo.GetVersionInfo(l_str_FilePath + "EASYB32E.dll");

                    // Uses the file version parts, unlike GetSystemFileInformation, which reports
                    // product version parts.
                    Version l_v_FileVersion = new Version(l_fvInfo.FileMajorPart, l_fvInfo.FileMinorPart, l_fvInfo.FileBuildPart, l_fvInfo.FilePrivatePart);
                    if (l_v_FileVersion < new Version(1, 6, 3, 0))
                    {
                        retArray = new string[0];
                        Array.Resize<string>(ref retArray, retArray.Length + 1);
                        retArray[retArray.Length - 1] = l_fvInfo.OriginalFilename + " Version: " + l_fvInfo.FileVersion.ToString() + " < 1.6.5.0 !";
                    }
                }
                catch
                {
                    // Any failure reading the driver's version ends here, shows a message box and
                    // leaves the result null.
                    MessageBox.Show("EASYB32E.dll not found in:" + l_str_FilePath.ToString(), "DLL Not Found on specified Position");
                }

                return retArray;
            }
        }


        #region Class cl_ProgrammCloseAndSave

        /// <summary>
        /// Saves program settings and the bus structure to disk on a background thread while the
        /// application closes.
        /// </summary>
        public class cl_ProgrammCloseAndSave
        {
            #region Attributes

            /// <summary>
            /// These fields are set by StartProcessInBackground before the worker starts and are
            /// read by DoWork on the worker thread.
            /// </summary>
            private ProgrammSettings ProgrammInformation;
            private String ProductName, ProductVersion, ProgrammName; 

            private cl_EasyBusStruktur EasyBusStruktur;
            private BackgroundWorker bgw;

            private bool _b_ProcessFinished;
            private bool _b_ProcessRunning;

            /// <summary>
            /// Starts unsignaled and is set at the end of DoWork, so a caller can block with
            /// WaitOne until the save has ended.
            /// </summary>
            public ManualResetEvent IsProcessStillRunning = new ManualResetEvent(false);


            #endregion

            public cl_ProgrammCloseAndSave()
            {
                InitializeComponents();
            }

            #region Events

            public event EventHandler evh_ProcessFinished;

            #endregion

            #region Event_Handling

            /// <summary>
            /// Passes the event on as evh_ProcessFinished with this object as the sender.
            /// </summary>
            void EBTransmitInBackground_evh_ProcessHadBeenFinished(object sender, EventArgs e)
            {
                RaiseEvent(evh_ProcessFinished, this);
            }
            #endregion

            private void InitializeComponents()
            {
                this.InitializeBackgroundWorker();
                _b_ProcessFinished = false;
                _b_ProcessRunning = false;
            }

            private void InitializeBackgroundWorker()
            {
                bgw = new BackgroundWorker();
                bgw.WorkerReportsProgress = true;
                bgw.WorkerSupportsCancellation = true;
                
                bgw.DoWork += new DoWorkEventHandler(DoWork);
                bgw.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);

                bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            }

            /// <summary>
            /// Runs after DoWork returns and marks the job as finished; DoWork here sets no result,
            /// so the error value stays 0.
            /// </summary>
            private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                short l_i16_error = 0;
                if (e.Result != null)
                {
                    l_i16_error = (short)e.Result;
                }

                _b_ProcessRunning = false;
                _b_ProcessFinished = true;
            }

            private void ProgressChanged(object sender, ProgressChangedEventArgs e)
            {
            }

            /// <summary>
            /// Writes the XML to a temporary file, replaces the list file with it, deletes the
            /// temporary file and records the MD5 sum of the new list file in the registry.
            /// </summary>
            private void DoWork(object sender, DoWorkEventArgs e)
            {
                #region TryBlock
                try
                {
                    // Without settings nothing is saved and only the close entry is written to the
                    // event log.
                    if (ProgrammInformation != null)
                    {
                        String tempFilePathAndName = EASYBUSKonfiguratorSettings.DIRECTORYINFOS.GetXMLListPathAndName();
                        String tempFilePathANdName1 = EASYBUSKonfiguratorSettings.DIRECTORYINFOS.GetTempFilePathAndName();
                        
                        ErrorLogging.EventLogging.WriteEventLog(tempFilePathANdName1 + "\n\n" + ProgrammName + "\n\n" + ProgrammInformation.ToString(), EventLogEntryType.Information);
 
                        // Both path and program name are passed by reference, so the writer can
                        // change them before the existence check below.
                        if (EASYBUS_XML_Parser.EASYBUS_XML_Writer.StoreInformationInXMLFile(EasyBusStruktur, ref tempFilePathANdName1, ref ProgrammName, ProgrammInformation) == Programmfehler.NoError)
                        {
                            if (File.Exists(tempFilePathANdName1))
                            {
                                // The old file is deleted first because File.Copy without the
                                // overwrite flag throws when the target exists.
                                File.Delete(tempFilePathAndName);
                                File.Copy(tempFilePathANdName1, tempFilePathAndName);

                                File.Delete(tempFilePathANdName1);

                                // The sum is taken from the final list file after the copy, so it
                                // matches what is on disk.
                                string md5source = Form1.MD5Sum.GetMd5Sum(tempFilePathAndName);

                                RegistryKey rk = Registry.CurrentUser;
                                rk = rk.OpenSubKey(EASYBUSKonfiguratorSettings.INFO.LOCALREGISTRYENTRY, true);
                                rk.SetValue(EASYBUSKonfiguratorSettings.INFO.HASHCODE, md5source);
                            }
                        }
                        else
                        {
                            ErrorLogging.EventLogging.WriteEventLog(tempFilePathANdName1 + "\n\n" + ProgrammName + "\n\n" + ProgrammInformation.ToString(), EventLogEntryType.Information);

                            ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.GENERALERROR);
                        }
                    }
                    ErrorLogging.EventLogging.WriteEventLog("Application: " + ProductName + " Version: " + ProductVersion + " closed", EventLogEntryType.SuccessAudit);

                }
                catch (Exception ex)
                {
                    // StackTrace(true) frame 0 is DoWork itself; file name and line number are
                    // only filled in when debug symbols are present.
                    StackTrace l_Stackinfo = new StackTrace(true);
                    ErrorLogging.EventLogging.WriteEventLog("Function: " + l_Stackinfo.GetFrame(0).GetMethod().ToString() + 
                                                            "in File: " + l_Stackinfo.GetFrame(0).GetFileName() +
                                                            " in Line: " + l_Stackinfo.GetFrame(0).GetFileLineNumber().ToString()
                                                            + " failed...\n",
                                                             System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                }
#endregion
                // Reached after success and after a caught exception, so a waiter on
                // IsProcessStillRunning is released in both cases.
                IsProcessStillRunning.Set();
            }
            
            /// <summary>
            /// Copies the delegate to a local before the null check, then pumps pending window
            /// messages after the handlers return.
            /// </summary>
            private void RaiseEvent(EventHandler e, Object o)
            {
                EventHandler handler = e;
                if (handler != null)
                {
                    handler(o, null);
                    Application.DoEvents();
                }
            }

            /// <summary>
            /// Stores the arguments for DoWork and starts the worker, returning NoError at once;
            /// the result of the save is not reported here, and BackgroundWorker throws
            /// InvalidOperationException if it is started again while still busy.
            /// </summary>
            public ErrorReport.ProgrammErrors StartProcessInBackground(ProgrammSettings param_ProgrammInformation, cl_EasyBusStruktur param_EASYBusStruktur, String param_str_ProductVersion, String param_str_ProductName, String param_str_ProgramName)
            {
                ProgrammName = param_str_ProgramName;
                ProgrammInformation = param_ProgrammInformation;
                EasyBusStruktur = param_EASYBusStruktur;
                ProductName = param_str_ProductName;
                ProductVersion = param_str_ProductVersion;
                bgw.RunWorkerAsync();

                return ErrorReport.ProgrammErrors.NoError;
            }

            /// <summary>
            /// Becomes true in RunWorkerCompleted and is never reset, so it reports only that a
            /// save has ended.
            /// </summary>
            public bool ProcessFinished
            {
                get { return _b_ProcessFinished; }
            }
            public bool ProcessRunning
            {
                get { return _b_ProcessRunning; }
            }

        }

        #endregion

        #region Class ChangeAddressInBackground

        public partial class ChangeAddressInBackground
        {

            #region Attributes
            /// <summary>
            /// Runs the address change off the UI thread; its DoWork and RaiseEvent are declared in
            /// another part of this partial class.
            /// </summary>
            private BackgroundWorker bgw;

            /// <summary>
            /// ID number and addresses for the address change, kept for the worker to read.
            /// </summary>
            private Int32 _i32_IDNumber;
            private Int16 _i16_OldAddress;
            private Int16 _i16_NewAddress;

            private bool _b_ProcessFinished;
            private bool _b_ProcessRunning;

            private cl_EasyBusStruktur EasyBusStruktur;

            /// <summary>
            /// Index of the COM port for the connection, kept for the worker to read.
            /// </summary>
            private Int16 ComPortIndex;

            #endregion

            /// <summary>
            /// Entry points of the native EASYB32E.dll; the DLL is loaded at the first call, so a
            /// missing file only fails when EBOpenCom or EBCloseCom is called.
            /// </summary>
            [DllImport("EASYB32E.dll")]
            private static extern Int16 EBOpenCom(Int16 _i16_ComPortNumber, Int16 _i16_BaudRate, Int16 _i16_PegelWandlerTyp);

            [DllImport("EASYB32E.dll")]
            private static extern Int16 EBCloseCom();

            public ChangeAddressInBackground()
            {
                InitializeComponents();
            }

            private void InitializeComponents()
            {
                this.InitializeBackgroundWorker();
                _b_ProcessFinished = false;
                _b_ProcessRunning = false;

            }
            private void InitializeBackgroundWorker()
            {
                bgw = new BackgroundWorker();
                bgw.WorkerReportsProgress = true;
                bgw.WorkerSupportsCancellation = true;

                bgw.DoWork += new DoWorkEventHandler(DoWork);
                bgw.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);

                bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            }


            /// <summary>
            /// Clears the running flag, sets the finished flag and raises evh_ProcessFinished with
            /// the worker's result as the sender.
            /// </summary>
            private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                _b_ProcessRunning = false;
                _b_ProcessFinished = true;
                RaiseEvent(evh_ProcessFinished, e.Result);
            }

            /// <summary>
            /// Forwards each progress report as evh_ProcessUpdate, passing the percentage as the
            /// sender.
            /// </summary>
            private void ProgressChanged(object sender, ProgressChangedEventArgs e)
            {
                RaiseEvent(evh_ProcessUpdate, e.ProgressPercentage);
            }
        }

        #endregion

    }
}
