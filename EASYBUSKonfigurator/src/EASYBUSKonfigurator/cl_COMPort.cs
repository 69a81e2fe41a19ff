/*
 * Models one serial port that connects the program to an EASYBUS line, together with the
 * converter, transformer, bus modules and nodes (cl_EB3000) found behind it. Almost every bus
 * operation uses the same bracket: OpenCom, then one or more Functions.Transmit or library calls
 * sent to a module's stored Address, then CloseCom. Modules and nodes are discovered by scans
 * (direct loops, SystemCheck, Sysinit-based methods, or the nested BackgroundFunctions workers
 * that call back through delegates). They are stored through AddModule and AddNode, which grow the
 * arrays and raise evh_AddedNewModule, and are later filled in by the Initialize and Fill methods.
 * Long operations report through one shared cl_SystemProgress object and three progress events,
 * pumping the UI with Application.DoEvents. Results travel as short codes: zero or positive means
 * success; negative values are either codes from the bus library (such as -38) or this class's own
 * (such as -267 for an unknown module ID).
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EASYBUSFunctions;
using EASYBUSModule;
using System.ComponentModel;
using EASYBUSCommands;
using System.Threading;
using XML_Helper;
using SystemInformation = EASYBUSCommands.SystemInformation;

namespace EasybusKonfigurator
{
    /// <summary>
    /// Die Klasse "Com-Port" bildet den COM-Port des Computers ab der als Interface
    /// mit EASYBUS dient.
    /// Sie beinhaltet Konverter, Transformatoren, dtgl-Module als auch
    /// selbstständige EASYBUS-Module.
    ///
    /// S.a.:
    /// cl_Converter,
    /// cl_EB_Transformer
    /// </summary>
    public class cl_COMPort
    {
        #region EVENT-HANDLING

        // Deklaration des eigenen Eventhandlers:
        public event EventHandler evh_InitializeLongRunningProgress;
        /// <summary>
        /// Progress_Update raises this event and Progress_Finish raises the Leave event below; like
        /// the Initialize event, both pass the shared SystemProgress object as sender and null as
        /// event arguments.
        /// </summary>
        public event EventHandler evh_UpdateLongRunningProgress;
        public event EventHandler evh_LeaveLongRunningProgress;

        /// <summary>
        /// Invokes the handler only when at least one subscriber exists, passing o as sender and
        /// null EventArgs. Subscribers must therefore take their data from sender, for example the
        /// cl_ModuleFound built in AddModule or the renamed module forwarded by ModuleChangedName.
        /// </summary>
        private void RaiseEvent(EventHandler e, System.Object o)
        {
            if (e != null)
            {
                e(o, null);
            }
        }

        /// <summary>
        /// Same null-guarded call, but typed to the progress object. Every call passes the same
        /// SystemProgress instance, so a listener that keeps the reference sees later changes to it
        /// rather than a snapshot of this moment.
        /// </summary>
        private void RaiseProgressEvent(EventHandler e, cl_SystemProgress param_sp_Progress)
        {
            if (e != null)
            {
                e(param_sp_Progress, null);
            }
        }
        #endregion


        #region CLASS SYSTEM PROGRESS
        /// <summary>
        /// Resets the shared progress state to running, not finished and 0 percent, and stores the
        /// text and bar style before announcing it. Every long operation in this class calls this
        /// first, so listeners can reset their display before any Progress_Update arrives.
        /// </summary>
        private void Progress_Initialize(string param_str_ProgressText, ProgressBarStyle param_Style)
        {
            SystemProgress.IsFinished = false;
            SystemProgress.IsRunning = true;
            SystemProgress.Percentage = 0;
            SystemProgress.Text = param_str_ProgressText;
            SystemProgress.Style = param_Style;
            SystemProgress.AutoUpdate = true;

            RaiseProgressEvent(evh_InitializeLongRunningProgress, SystemProgress);
        }


        /// <summary>
        /// After raising the update event this pumps the Windows message queue, so the UI repaints
        /// and may also process user input while the calling thread is still in the middle of bus
        /// traffic. The background scan classes receive this method as their dlg_Progress_Update
        /// delegate and call it from their ProgressChanged handlers.
        /// </summary>
        private void Progress_Update(string param_str_ProgressText, short param_i16_ProgressPercentage)
        {
            SystemProgress.Text = param_str_ProgressText;
            SystemProgress.Percentage = param_i16_ProgressPercentage;
            RaiseProgressEvent(evh_UpdateLongRunningProgress, SystemProgress);

            // Without this pump a marquee bar would freeze, because all the scan loops run on the
            // UI thread.
            Application.DoEvents();
        }


        /// <summary>
        /// Marks the shared progress as done at 100 percent. The text of the last update is left in
        /// place for the Leave listeners to show.
        /// </summary>
        private void Progress_Finish()
        {
            SystemProgress.IsRunning = false;
            SystemProgress.IsFinished = true;
            SystemProgress.Percentage = 100;
            RaiseProgressEvent(evh_LeaveLongRunningProgress, SystemProgress);
        }

        /// <summary>
        /// Instance used for bus calls made through an object (OpenCom, CloseCom, Transmit and
        /// others). Some calls in this class go to static members of EASYBUSFunctions.Functions
        /// instead, so not all bus state goes through this field. InitializeClasses replaces it.
        /// </summary>
        private Functions Functions = new EASYBUSFunctions.Functions();
        /// <summary>
        /// The one progress object shared by all Progress_* helpers. It is never replaced, which is
        /// why RaiseProgressEvent always hands out the same reference.
        /// </summary>
        private EASYBUSCommands.cl_SystemProgress SystemProgress = new EASYBUSCommands.cl_SystemProgress();
        #endregion

        #region Attribute und Eigenschaften
        #region COM-Port
        /// <summary>
        /// Public field, separate from the GetHighestAddress property.
        /// ScanEasybusForAttachedModules sets it to the last address that answered.
        /// InitializeModulesOnComPort sets it to the Sysinit count plus one.
        /// </summary>
        public short i16_HighestAddress;
        /// <summary>
        /// str_Name and i16_Number are kept in step by the Name and Number setters. The default
        /// constructor is the only place that writes str_Name directly.
        /// </summary>
        private String str_Name;
        private short i16_Number;
        /// <summary>
        /// Bestimmt die Geschwindigkeit der Serielle Datenübertragung mit EASYBUS.
        /// 4800 Baud sind derzeit zulässig
        /// </summary>
        private short i16_BaudRate;

        /// <summary>
        /// Language used for measurement-unit strings, EASYBUS error texts and GetLastError. The
        /// XML progress labels use SystemInformation.SystemLanguage instead.
        /// </summary>
        private Sprache ecs_Language = Sprache.Deutsch;

        /// <summary>
        /// Read only by InitializeModule: names are read over the bus when the first flag is set,
        /// and the cached type is reported when the second is set. The ViewSettings* methods and
        /// InitializeClasses set them.
        /// </summary>
        private bool ReadModuleNamesWhenInitializing;
        private bool ReadModuleTypesWhenInitializing;
        #endregion
        #region Converter
        /// <summary>
        /// The converter's ConverterType is passed to the library on every OpenCom, and its
        /// DelayTime is slept after each successful open. OpenCom reads them even when
        /// b_IsConverterConnected is false.
        /// </summary>
        private cl_Converter Converter = new cl_Converter();
        /// <summary>
        /// Set by the ChangeConverter overloads and cleared by DeleteConverter. The ConverterName,
        /// ConverterType and ConverterDelayTime getters return "" or -1 while it is false.
        /// </summary>
        private bool b_IsConverterConnected;
        #endregion
        #region Transformer
        /// <summary>
        /// Holds the name, version, alarm capability and the ID of the module that the transformer
        /// supervises. The ÜberwachtesModul* helpers read and write that ID.
        /// </summary>
        private cl_EB_Transformer Transformer = new cl_EB_Transformer();
        private bool b_IsTransformerConnected;
        #endregion
        #region Module
        //Hier werden die verschiedenen Module gelistet, welche ab dem Port zu erreichen
        //sind:

        private short i16_ModuleCount;
        /// <summary>
        /// Grows by exactly one entry per new module through Array.Resize, and i16_ModuleCount
        /// always matches its length in this class. An index returned by IsModuleAttached stays
        /// valid until DeleteAll or DeleteAllModulesAndNodes replaces the whole array, because
        /// single entries are never removed.
        /// </summary>
        public cl_Module[] Modules;

        #endregion
        #region EASYBUS-Knoten
        /// <summary>
        /// Kept in step with Nodes the same way i16_ModuleCount is kept with Modules. AddNode is
        /// the only method that increments it.
        /// </summary>
        private short i16_NodeCount;
        public cl_EB3000[] Nodes;
        #endregion
        /// <summary>
        /// Guard flag for OpenCom: while it is true, OpenCom returns 0 without touching the
        /// library. Any CloseCom clears it.
        /// </summary>
        private bool b_InUse;

        /// <summary>
        /// __SysInit recreates this worker for every run and uses the reset event below to block
        /// until the worker has finished its Sysinit.
        /// </summary>
        private BackgroundWorker SysInitInBackground = new BackgroundWorker();
        private ManualResetEvent SysInitFinished = new ManualResetEvent(false);

        
        #endregion

        /// <summary>
        /// Die Klasse wird mit gleichzeitiger Deklaration initialisiert.
        /// </summary>
        public cl_COMPort()
        {
            // The Name setter ignores strings without "COM", so the empty name is written straight
            // into the field. i16_Number stays 0, which makes the Number getter report -255 until
            // a name or number is set.
            str_Name = "";
            IsInUse = false;
            BaudRate = (short)EasyBusBaseBand.BB4800;
            InitializeClasses();
        }
        /// <summary>
        /// Die Klasse wird mit gleichzeitiger Deklaration initialisiert.
        /// </summary>
        /// <param name="param_str_Name"></param>
        public cl_COMPort(string param_str_Name)
        {
            // If the name has no "COM" or its number part does not parse, the Name setter changes
            // nothing: str_Name stays null and the number stays 0.
            Name = param_str_Name;
            // The BaudRate setter would force 4800 anyway. The constant is assigned explicitly so
            // the field is never left at 0.
            BaudRate = (short)EasyBusBaseBand.BB4800;
            IsInUse = false;
            InitializeClasses();
        }
        /// <summary>
        /// Die Klasse wird mit gleichzeitiger Deklaration initialisiert.
        /// </summary>
        /// <param name="param_i16_Number"></param>
        /// <param name="param_i16_BaudRate"></param>
        public cl_COMPort(Int16 param_i16_Number, Int16 param_i16_BaudRate)
        {
            // The Number setter only takes values from 1 to 255 and then rebuilds Name as "COM"
            // plus the number. Any other value leaves both fields at their defaults.
            Number = param_i16_Number;
            // Any value other than BB4800 is replaced by BB4800 in the setter, so this parameter
            // cannot choose a different speed.
            BaudRate = param_i16_BaudRate;
            IsInUse = false;
            InitializeClasses();
        }
        /// <summary>
        /// Die Klasse wird mit gleichzeitiger Deklaration initialisiert.
        /// </summary>
        /// <param name="param_str_Name"></param>
        /// <param name="param_i16_BaudRate"></param>
        public cl_COMPort(String param_str_Name, Int16 param_i16_BaudRate)
        {
            Name = param_str_Name;
            BaudRate = param_i16_BaudRate;
            IsInUse = false;
            InitializeClasses();
        }
        /// <summary>
        /// Die Klasse wird mit gleichzeitiger Deklaration initialisiert.
        /// </summary>
        /// <param name="param_i16_Number"></param>
        public cl_COMPort(Int16 param_i16_Number)
        {
            Number = param_i16_Number;
            BaudRate = (short)EasyBusBaseBand.BB4800;
            IsInUse = false;
            InitializeClasses();
        }

        /// <summary>
        /// Alle internen Klassen werden initialisiert.
        /// </summary>
        private void InitializeClasses()
        {
            // Called last by every constructor. It leaves name, number, baud rate and language
            // alone, replaces the helpers with fresh objects, empties both arrays to length zero
            // and chooses the minimal view, so no module data is read during initialization until
            // a ViewSettings method is called.
            Functions = new EASYBUSFunctions.Functions();
            b_IsConverterConnected = false; Converter = new cl_Converter();
            b_IsTransformerConnected = false; Transformer = new cl_EB_Transformer();
            i16_NodeCount = 0; Nodes = new cl_EB3000[i16_NodeCount];
            i16_ModuleCount = 0; Modules = new cl_Module[i16_ModuleCount];

            ReadModuleNamesWhenInitializing = false;
            ReadModuleTypesWhenInitializing = false;
        }


        /// <summary>
        /// Plain wrapper around ecs_Language. It is read by GetDisplayUnit, GetDisplayValue's error
        /// text and GetLastError.
        /// </summary>
        public EASYBUSCommands.Sprache SystemLanguage
        {
            get
            {
                return ecs_Language;
            }
            set
            {
                ecs_Language = value;
            }
        }


        /// <summary>
        /// These presets only change the two flags that InitializeModule checks. Modules that are
        /// already initialized are not read again when a preset changes.
        /// </summary>
        public void ViewSettingsMinimal()
        {
            ReadModuleNamesWhenInitializing = false;
            ReadModuleTypesWhenInitializing = false;
        }

        public void ViewSettingsRecommended()
        {
            ReadModuleNamesWhenInitializing = true;
            ReadModuleTypesWhenInitializing = false;
        }

        public void ViewSettingsDetailed()
        {
            ReadModuleNamesWhenInitializing = true;
            ReadModuleTypesWhenInitializing = false;
        }

        /// <summary>
        /// Lets the caller choose both flags directly. Reading names costs one bus exchange per
        /// module in InitializeModule; reading the type does not use the bus.
        /// </summary>
        public void ViewSettingsUser(bool ModuleNames, bool ModuleTypes)
        {
            ReadModuleNamesWhenInitializing = ModuleNames;
            ReadModuleTypesWhenInitializing = ModuleTypes;
        }


        /// <summary>
        /// Gibt und bestimmt bei Bedarf eine zusätzliche Verzögerungszeit bei der Kommunikation an
        /// Der Wert für den Zusatz wird in Millisekunden erwartet.
        /// Diese Funktion sollte nur angewendet werden, wenn aufgrund für Fremdanwendungen entstandene
        /// EASYBUS-Kommunikationsfehler aufgetreten sind.
        /// </summary>
        public int AdditionalDelay {
            // The value is read back from the bus library each time, not stored in this object.
            get { return EASYBUSFunctions.Functions.GetAdditionalDelayTime(); }
            set
            {
                // Negative values are ignored. Any other value closes the port, hands the value to
                // the library and reopens the port, so after a set the port is open whenever
                // OpenCom succeeds, even if it was closed before.
                if(value >= 0)
                {
                    CloseCom();
                    EASYBUSFunctions.Functions.SetAdditionalDelayTime(value);
                    OpenCom();
                }
            }
        }

        /// <summary>
        /// Bestimmung, ob der COM-Port von einem Programm reserviert wird.
        /// </summary>
        public bool IsInUse { get { return b_InUse; } private set { b_InUse = value; } }
        #region Converter
        public bool IsConverterConnected { get { return b_IsConverterConnected; } private set { b_IsConverterConnected = value; } }
        #endregion
        #region Transformer
        public bool IsTransformerConnected { get { return b_IsTransformerConnected; } private set { b_IsTransformerConnected = value; } }
        #endregion
        #region COM-Port
        /// <summary>
        /// Name der COMPorts der beim Aufbau der Verbindung zum angeschlossenen EASYBUS-Interface
        /// verwendet wird.
        /// </summary>
        public string Name
        {
            get { return str_Name; }
            set
            {
                if (value.Contains("COM"))
                {
                    string str_Temp = value.Replace(" ", "");
                    short i16_Num=-1;
                    try
                    {
                        i16_Num = Convert.ToInt16(str_Temp.Replace("COM", ""));
                    }
                    catch
                    {
                        i16_Num = -1;
                    }

                    if (i16_Num >= 0)
                    {
                        str_Name = str_Temp;
                        i16_Number = i16_Num;
                    }
                }
            }
        }

        /// <summary>
        /// Die Nummer des am Interface benutzten COMPorts.
        /// </summary>
        public short Number
        {
            get
            {
                if (i16_Number > 0)
                    return i16_Number;
                else
                    return -255;
            }
            set
            {
                if (value > 0)
                {
                    if (value <= 255)
                    {
                        i16_Number = value;
                        Name = "COM" + value.ToString();
                    }
                }
                else
                {
                    value = -255;
                }
            }
        }

        /// <summary>
        /// Geschwindigkeit der seriellen Kommunikation mit Bausrate pro Sekunde.
        /// Diese muss für EASYBUS immer 4800 sein.
        /// </summary>
        public Int16 BaudRate
        {
            get { return i16_BaudRate; }
            set
            {
                if (value == (short)EasyBusBaseBand.BB4800)
                {
                    i16_BaudRate = value;
                }
                else
                {
                    i16_BaudRate = (short)EasyBusBaseBand.BB4800;
                    value = (short)EasyBusBaseBand.BB4800;
                }
            }
        }

        public string ImageKey
        {
            get { return "COMPORT"; }
        }

        public string SelectedImageKey
        {
            get { return "Selected" + ImageKey; }
        }
        #endregion
        #region PUBLIC METHODEN
        /// <summary>
        /// Identisch zu DeleteAllModulesAndNodes
        /// </summary>
        public void DeleteAll()
        {
            // Releases the port if this object holds it, then drops all modules and nodes and
            // replaces the transformer. The converter and its flag are kept, so a later OpenCom
            // still uses the same converter type and delay.
            if(b_InUse)
            {
                CloseCom();
                b_InUse = false;
            }

            i16_ModuleCount = 0;
            i16_NodeCount = 0;
            Transformer = new cl_EB_Transformer();
            b_IsTransformerConnected = false;
            Modules = new cl_Module[0];
            Nodes = new cl_EB3000[0];
        }

        /// <summary>
        /// alle Module und knoten an COMPort löschen, danach Transformer löschen
        /// </summary>
        public void DeleteAllModulesAndNodes()
        {
            // Same steps as DeleteAll in a slightly different order. Nothing between these
            // assignments depends on that order.
            if(b_InUse)
            {
                CloseCom();
                b_InUse = false;
            }

            i16_ModuleCount = 0;
            i16_NodeCount = 0;
            b_IsTransformerConnected = false;
            Transformer = new cl_EB_Transformer();
            Modules = new cl_Module[0];
            Nodes = new cl_EB3000[0];
        }

        /// <summary>
        /// Funktion um den COM-Port bereitzustellen für die Kommunikation mit EASYBUS.
        /// </summary>
        /// <returns></returns>
        public short OpenCom()
        {
            // Worked case: with a transformer connected and a delay of 0, the setter is entered
            // with 12. It closes the port, stores 12 and calls OpenCom again, which now sees 12
            // and opens the port normally. The outer call then finds b_InUse set and returns 0.
            // The effect is that a transformer always runs with at least 12 ms extra delay.
            if (AdditionalDelay == 0 && IsTransformerConnected)
                AdditionalDelay = 12;

            // Re-entrant guard: a nested caller gets 0 and proceeds as if it had opened the port.
            // A CloseCom later in that nested caller closes the port for the outer caller too,
            // because CloseCom does not count openings.
            if (b_InUse)
                return 0;
            else
            {
                // -3 is returned without calling the library when the converter type is negative,
                // for example before any ChangeConverter has set a valid type.
                short ret = -3;  
                if (Converter.ConverterType >= 0)
                {
                    // The delay is pushed to the library right before each open, so a value
                    // changed through the static library call is restored from this property.
                    EASYBUSFunctions.Functions.SetAdditionalDelayTime(AdditionalDelay);
                    ret = Functions.OpenCom(i16_Number, i16_BaudRate, Converter.ConverterType);
                    // On -2 the port is closed once and opened again. A -2 that persists after
                    // this retry is still treated as an open port: b_InUse is set and -2 is
                    // returned.
                    if (ret == -2)
                    {
                        Functions.CloseCom(i16_Number);
                        ret = Functions.OpenCom(i16_Number, i16_BaudRate, Converter.ConverterType);
                    }
                    if (ret >= 0 || ret == -2)
                    {
                        b_InUse = true;
                        // After a successful open the converter's DelayTime is slept;
                        // ChangeConverter(string) sets it to 500 ms for "EBW 2" and 0 for others,
                        // and a value of 0 only yields the thread.
                        if (Converter.DelayTime >= 0)
                            System.Threading.Thread.Sleep(Converter.DelayTime);
                        return ret;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Funktion, um den COM-Port, der für die Kommunikation mit EASYBUS bereitgestellt würde
        /// wieder freizugeben.
        /// </summary>
        /// <returns></returns>
        public short CloseCom()
        {
            // Closes by the Number getter, so an unset port number (0) is passed as -255. b_InUse
            // is cleared whatever the library returns, and also when the port was never opened.
            short ret = Functions.CloseCom(Number);
            b_InUse = false;
            return ret;
        }
        #endregion
        #region Converter
        /// <summary>
        /// Konverter wird am Com-Port definiert.
        /// </summary>
        /// <param name="ConverterName"></param>
        /// <returns></returns>
        public short ChangeConverter(String ConverterName)
        {
            // Assigns the name and then reads it back. Only an exact match counts as connected;
            // otherwise the flag is cleared and -234 is returned. This overload sets the delay
            // from the name but leaves ConverterType as it was.
            Converter.ModuleName = ConverterName;
            if (ConverterName == Converter.ModuleName)
            {
                b_IsConverterConnected = true;
                // Only the exact string "EBW 2" gets the 500 ms wait after each OpenCom; every
                // other name resets the wait to 0.
                if (ConverterName == "EBW 2")
                    Converter.DelayTime = 500;
                else
                    Converter.DelayTime = 0;

                return 0;
            }
            else
            {
                b_IsConverterConnected = false;
                return -234;
            }
        }
        /// <summary>
        /// Konverter wird am COM-Port definiert.  
        /// </summary>
        /// <param name="ConverterName">
        /// Der Name des Konverters.
        /// </param>
        /// <param name="ConverterType">
        /// Der Typ des Konverters als SHORT. 
        /// Siehe hierzu auch DEFINES.H in EASYBUS-DLL als Referenz 
        /// </param>
        /// <returns></returns>
        public short ChangeConverter(String ConverterName, Int16 ConverterType)
        {
            // Same read-back check as the name-only overload. Here the type is also stored, while
            // the delay keeps its previous value.
            Converter.ModuleName = ConverterName;
            if (ConverterName == Converter.ModuleName)
            {
                b_IsConverterConnected = true;
                Converter.ConverterType = ConverterType;
                return 0;
            }
            else
            {
                b_IsConverterConnected = false;
                return -234;
            }            
        }

        /// <summary>
        /// Konverter wird am COM-Port mit Name, Typ und Verzögerungszeit definiert.
        /// </summary>
        /// <param name="ConverterName"></param>
        /// <param name="ConverterType"></param>
        /// <param name="DelayTime"></param>
        /// <returns></returns>
        public short ChangeConverter(String ConverterName, Int16 ConverterType, Int16 DelayTime)
        {
            // Sets name, type and delay together. This is the only name overload that takes the
            // delay from the caller instead of deriving it from the name.
            Converter.ModuleName = ConverterName;
            if (ConverterName == Converter.ModuleName)
            {
                b_IsConverterConnected = true;
                Converter.ConverterType = ConverterType;
                Converter.DelayTime = DelayTime;
                return 0;
            }
            else
            {
                b_IsConverterConnected = false;
                return -234;
            }            
        }

        /// <summary>
        /// Die angabe des Namens des Konverters steht hier nicht mehr zur Verfügung.
        /// </summary>
        /// <param name="ConverterType"></param>
        /// <returns></returns>
        public short ChangeConverter(Int16 ConverterType)
        {
            // Type-only variant: the converter name is not touched, and the read-back check
            // compares the stored type with the requested one.
            Converter.ConverterType = ConverterType;
            if (ConverterType == Converter.ConverterType)
            {
                b_IsConverterConnected = true;
                return 0;
            }
            else
            {
                b_IsConverterConnected = false;
                return -234;
            }
        }

        /// <summary>
        /// Like the type-only overload, but also stores the wait that OpenCom sleeps after every
        /// successful open.
        /// </summary>
        public short ChangeConverter(Int16 ConverterType, Int16 DelayTime)
        {
            Converter.ConverterType = ConverterType;
            if (ConverterType == Converter.ConverterType)
            {
                b_IsConverterConnected = true;
                Converter.DelayTime = DelayTime;
                return 0;
            }
            else
            {
                b_IsConverterConnected = false;
                return -234;
            }
        }

        /// <summary>
        /// Konverter löschen
        /// </summary>
        public void DeleteConverter()
        {
            // A fresh cl_Converter replaces the old one. OpenCom then depends on the new object's
            // default ConverterType and returns -3 without calling the library if that type is
            // negative.
            b_IsConverterConnected = false;
            Converter = new cl_Converter();
        }

        /// <summary>
        /// Über diese Eigenschaft wird der Name, also der Typ, des am COM-Port angeschlossenen
        /// Konverters abgefragt.
        /// </summary>
        public String ConverterName
        {
            get
            {
                // The stored name "EB3000" is reported as "EBW1/64/240"; every other name is
                // returned unchanged, and "" is returned when no converter is connected.
                if (IsConverterConnected)
                {
                    if (Converter.ModuleName == "EB3000")
                        return "EBW1/64/240";
                    else
                        return Converter.ModuleName;
                }
                else
                    return "";
            }
        }

        /// <summary>
        /// Über diese Eigenschaft wird die Kennung des am COM-Port angeschlossenen Konverters abgefragt.
        /// </summary>
        public Int16 ConverterType
        {
            get
            {
                // -1 means no converter is connected. SystemCheck compares this value with 0 and 1
                // to choose its scan path and forces it to 1 when nodes are present.
                if (IsConverterConnected)
                    return Converter.ConverterType;
                else
                    return -1;
            }
        }

        /// <summary>
        /// Über diese Eigenschaft wird die Wartezeit, die bei Funktionsaufrufen eingehalten werden muss
        /// für den am COM-Port angeschlossenen Konverter abgefragt.
        /// </summary>
        public Int16 ConverterDelayTime
        {
            get
            {
                // -1 when no converter is connected. It is the same value OpenCom sleeps after
                // opening, in milliseconds.
                if (IsConverterConnected)
                    return Converter.DelayTime;
                else
                    return -1;
            }
        }

        /// <summary>
        /// Diese Eigenschaft refenziert über einen Schlüssel ein zugehöriges Bild in einer ImageList.
        /// </summary>
        public string ConverterImageKey
        {
            // The key comes from the converter object. The Selected* variants below add the prefix
            // "Selected", the same way SelectedImageKey does for the port itself.
            get { return Converter.ImageKey; }
        }
        #endregion
        #region Transformer
        public string TransformerImageKey
        {
            get { return Transformer.ImageKey; }
        }

        public string SelectedConverterImageKey
        {
            get { return "Selected" + Converter.ImageKey; }
        }

        public string SelectedTransformerImageKey
        {
            get { return "Selected" + Transformer.ImageKey; }
        }

        /// <summary>
        /// Den Transformer, der am COM-Port angeschlossen ist, hinzufügen
        /// </summary>
        /// <param name="param_str_Name">
        /// Der Name des Transformers als String.
        /// </param>
        /// <param name="param_f_Version">
        /// Die Softwareversion des Transformers als Float.
        /// </param>
        /// <param name="param_b_isAlarmCapable">
        /// Kennung ob der Transformer in der gefundenen Version 
        /// alarmfähig ist oder nicht.
        /// </param>
        /// <returns></returns>
        public short ChangeTransformer(String param_str_Name, double param_f_Version, bool param_b_isAlarmCapable)
        {
            // Always succeeds and marks the transformer as connected. The name, version and alarm
            // flag come from the caller; SystemCheck and InitializeMasterModulesOnComPort pass
            // what they read from the master.
            Transformer.ModuleName = param_str_Name;
            Transformer.ModuleVersion = param_f_Version;
            Transformer.isAlarmCapable = param_b_isAlarmCapable;
            b_IsTransformerConnected = true;
            return 0;
        }

        /// <summary>
        /// Den Transformer, der am COM-Port angeschlossen ist, hinzufügen ohne Anagebe der Transformer-Version
        /// </summary>
        /// <param name="param_str_Name"></param>
        /// <param name="param_b_isAlarmCapable"></param>
        /// <returns></returns>
        public short ChangeTransformer(String param_str_Name, bool param_b_isAlarmCapable)
        {
            // Like the full overload, but the stored version is left as it was.
            Transformer.ModuleName = param_str_Name;
            Transformer.isAlarmCapable = param_b_isAlarmCapable;
            b_IsTransformerConnected = true;
            return 0;
        }

        /// <summary>
        /// Den Transformer, der am COM-Port angeschlossen ist, hinzufügen.
        /// </summary>
        /// <param name="param_str_Name">
        /// Der Name des Transformers.
        /// </param>
        /// <returns></returns>
        public short ChangeTransformer(String param_str_Name)
        {
            Transformer.ModuleName = param_str_Name;           
            // Only a name containing "EBUW232A" switches alarm capability on. Any other name
            // leaves the previous alarm flag unchanged rather than clearing it.
            if (param_str_Name.Contains("EBUW232A"))
                Transformer.isAlarmCapable = true;

            b_IsTransformerConnected = true;
            return 0;
        }
        /// <summary>
        /// Den Transformer, der am COM-Port angeschlossen war, löschen.
        /// </summary>
        public void DeleteTransformer()
        {
            // Replaces the transformer object with a fresh one; the connected flag is not touched
            // here.
            Transformer = new cl_EB_Transformer();
        }

        /// <summary>
        /// Name des am COM-Port angeschlossenen Transformers
        /// </summary>
        public string TransformerName
        {
            get
            {
                // "" when no transformer is connected. InitializeNodesOnComPort checks this name
                // for "232A" before it processes nodes.
                if (IsTransformerConnected)
                    return Transformer.ModuleName;
                else
                    return "";
            }
        }

        public double TransformerVersion
        {
            get
            {
                // -1 when no transformer is connected. Otherwise it is the version passed to
                // ChangeTransformer; for example, SystemCheck derives 2.3 from a raw value of 23.
                if (IsTransformerConnected)
                    return Transformer.ModuleVersion;
                else
                    return -1;
            }
        }

        /// <summary>
        /// Kennung ob der angeschlossene Transformer in der aktuell gefundenen Version
        /// bereits alarmfähig ist.
        /// </summary>
        public bool IsTransformerAlarmCapable
        {
            get
            {
                // True only when a transformer is connected and the stored transformer object is
                // flagged alarm capable. SystemCheck uses this check before it links an alarm
                // module.
                if (IsTransformerConnected && Transformer.isAlarmCapable == true)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Die ID-Nummer des Moduls mit welchem der Transformer für den Alarmfall verknüpft ist.
        /// </summary>
        public int IDNummerOfTransformersAlarmModule
        {
            get
            {
                // -243 when no transformer is connected. The setter below only stores an ID when
                // the transformer is alarm capable, and it sends nothing to the bus;
                // AddAlarmModuleToTransformer is the path that also rewires the bus.
                if (IsTransformerConnected)
                    return Transformer.IDNumberOfModule;
                else
                    return -243;
            }
            set
            {
                if (Transformer.isAlarmCapable)
                {
                    Transformer.IDNumberOfModule = value;
                }
            }
        }

        /// <summary>
        /// Funktion um ein Modul als Alarmmodul für den Transformer, der am COM-Port angeschlossen ist, zu registrieren.
        /// </summary>
        /// <param name="IDNumber">
        /// Die Identifizierungsnummer eines am COM-Port angeschlossenen Moduls.
        /// </param>
        /// <returns></returns>
        public short AddAlarmModuleToTransformer(int IDNumber)
        {
            // -243 when the transformer is not alarm capable. Otherwise the bus rewiring happens
            // in AddAlarmOutModuleToTransformer, and the ID is stored here whenever that call
            // returns a non-negative value, including the removal case that returns a module
            // address.
            if (Transformer.isAlarmCapable)
            {
                short ret = AddAlarmOutModuleToTransformer(IDNumber);
                if (ret >= 0)                
                    Transformer.IDNumberOfModule = IDNumber;                
                return ret;
            }
            else
                return -243;               
        }
        #endregion
        #region Module
        /// <summary>
        /// Die Anzahl der am COM-Port angeschlossenen Module
        /// </summary>
        public short ModuleCount
        {
            get { return i16_ModuleCount; }
        }

        /// <summary>
        /// Funktion, um festzustellen ob ein Modul am COM-Port angeschlossen ist bzw. bekannt ist.
        /// </summary>
        /// <param name="param_i32_IDNumber">
        /// Die Identifizierungsnummer des zu suchenden Moduls
        /// </param>
        /// <returns>
        /// Fehler:
        /// -1, wenn Modul nichz gefunden wurde
        /// </returns>
        public short IsModuleAttached(int param_i32_IDNumber)
        {
            // Linear search over the first i16_ModuleCount entries; the first match wins. The
            // result is a position in Modules, and many callers use it unchecked as an array
            // index.
            for (int i = 0; i < i16_ModuleCount; i++)
            {
                if (Modules != null && Modules[i] != null && Modules[i].ID_Number == param_i32_IDNumber)
                    return (short)i;
            }
            return -1;
        }

        /// <summary>
        /// Funktion, um festzustellen ob ein Modul am COM-Port angeschlossen ist bzw. bekannt ist.
        /// </summary>
        /// <param name="param_str_IDNumber">
        /// Das zu suchende Modul als String
        /// </param>
        /// <returns>
        /// Fehler:
        /// -1, wenn Modul nichz gefunden wurde
        /// </returns>
        public short IsModuleAttached(string param_str_IDNumber)
        {
            // Compares the text Conversions.GetIDNumberAsString produces for each module, so the
            // caller must pass exactly that format.
            for (int i = 0; i < i16_ModuleCount; i++)
            {
                if (EASYBUSFunctions.Conversions.GetIDNumberAsString(Modules[i].ID_Number) == param_str_IDNumber)
                    return (short)i;
            }
            return -1;
        }

        /// <summary>
        /// Anhand der Adresse eines Moduls die ID ermitteln.
        /// </summary>
        /// <param name="param_i16_Address">
        /// Die aktuelle Adresse, um dazugehörige ID rauszufinden
        /// </param>
        /// <returns>
        /// ID-Nummer liegt immer im positiven Bereich, wenn Modul gefunden wurde
        /// </returns>
        public int GetModuleID(Int16 param_i16_Address)
        {
            // Returns the ID of the first module stored at that address, or -1. If two modules
            // share an address, only the first can be found this way.
            for (int i = 0; i < i16_ModuleCount; i++)
            {
                if (Modules[i].Address == param_i16_Address)
                    return Modules[i].ID_Number;
            }
            return -1;
        }
        
        /// <summary>
        /// Adresse des Moduls mit der ID ermitteln
        /// </summary>
        /// <param name="param_i32_IDNumber">
        /// Die ID-Nummer des zu suchenden EASYBUS-Moduls
        /// </param>
        /// <returns>
        /// Adresse des Moduls, liegt wenn gefunden im positiven Bereich.
        /// </returns>
        public Int16 GetModuleAddress(int param_i32_IDNumber)
        {
            // -1 for an unknown ID. Callers tell "no module" apart by testing for -1 or for values
            // greater than 0.
            for (int i = 0; i < i16_ModuleCount; i++)
            {
                if (Modules[i].ID_Number == param_i32_IDNumber)
                    return Modules[i].Address;
            }
            return -1;
        }

        /// <summary>
        /// Neues Modul am COM-Port anlegen inkl. Name
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_str_ModuleName"></param>
        /// <returns></returns>
        public short AddModule(int param_i32_IDNumber, Int16 param_i16_Address, String param_str_ModuleName)
        {
            // Goes through the two-argument overload, so an already known module also gets its
            // address updated. The name is then written both to the bus-backed _ModuleName value
            // and to ModuleName. Unlike the other overloads this returns the module's index, not 0
            // or -269.
            AddModule(param_i32_IDNumber, param_i16_Address);
            short i16_ModuleIndex = IsModuleAttached(param_i32_IDNumber);
            Modules[i16_ModuleIndex]._ModuleName.Value = param_str_ModuleName;
            Modules[i16_ModuleIndex].ModuleName = param_str_ModuleName;
            return i16_ModuleIndex;
        }
        /// <summary>
        /// Neues Modul am COM-Port anlegen
        /// </summary>
        /// <param name="param_i32_IDNumber">
        /// Die ID-Nummer des Moduls das angelegt werden soll
        /// </param>
        /// <param name="param_i16_Address">
        /// Die Adresse des Moduls, welches angelegt werden soll
        /// </param>
        /// <returns>
        /// Gibt 0 zurück, wenn das Modul neu angelegt wurde.
        /// Ist das Modul bereits bekannt, wird -269 zurückgegeben.
        /// </returns>
        public short AddModule(int param_i32_IDNumber, Int16 param_i16_Address)
        {
            // New ID: the array grows by one, the module's rename event is forwarded through
            // ModuleChangedName, and evh_AddedNewModule is raised. Known ID with a different
            // address: the stored address is updated, the library is told to set the address, and
            // the event is raised again. Both known-ID cases return -269.
            if (IsModuleAttached(param_i32_IDNumber) == -1)
            {
                // Array.Resize allocates a new array and copies the references, so any reference
                // to the old Modules array held elsewhere no longer sees new entries.
                Array.Resize<cl_Module>(ref Modules, i16_ModuleCount + 1);
                Modules[i16_ModuleCount] = new cl_Module(param_i32_IDNumber, param_i16_Address);
                Modules[i16_ModuleCount].evh_NameChanged += new EventHandler(ModuleChangedName);
                // The count must be incremented before the lookup below, because IsModuleAttached
                // only searches the first i16_ModuleCount entries; otherwise the new entry would
                // not be found and ModuleIndex would be -1.
                i16_ModuleCount++;

                cl_ModuleFound Modul = new cl_ModuleFound();
                Modul.Address = param_i16_Address;
                Modul.IDNumber = param_i32_IDNumber;
                Modul.ComPortNumber = Number;
                Modul.IsModule = true;
                Modul.ModuleIndex = IsModuleAttached(param_i32_IDNumber);

                RaiseEvent(evh_AddedNewModule, Modul);
                return 0;
            }
            else
            {
                short i16_Result = IsModuleAttached(param_i32_IDNumber);
                if (Modules[i16_Result].Address != param_i16_Address)
                {
                    // The port is opened around the address change, and the event is raised only
                    // when this open returned a non-negative value.
                    short OpenedCOM = OpenCom();

                    Modules[i16_Result].Address = param_i16_Address;
                    EASYBUSFunctions.Functions.SetAddress(param_i32_IDNumber, param_i16_Address);

                    if (OpenedCOM >= 0)
                    {
                        CloseCom();

                        cl_ModuleFound Modul = new cl_ModuleFound();
                        Modul.Address = param_i16_Address;
                        Modul.IDNumber = param_i32_IDNumber;
                        Modul.ComPortNumber = Number;
                        Modul.IsModule = true;
                        Modul.ModuleIndex = IsModuleAttached(param_i32_IDNumber);

                        RaiseEvent(evh_AddedNewModule, Modul);
                    }
                }
                return -269;
            }
        }
        
        /// <summary>
        /// Ein Modul am COM-Port anlegen.
        /// </summary>
        /// <param name="param_Module">
        /// Das zu legenden Modul.
        /// </param>
        /// <returns></returns>
        public short AddModule(cl_Module param_Module)
        {
            // Stores a new cl_Module built from the given module's ID, address, name, type,
            // display measurement and unit; the passed instance itself is not kept, so later
            // changes to it do not reach this port. A known ID returns -269 without any address
            // update.
            if (IsModuleAttached(param_Module.ID_Number) == -1)
            {
                Array.Resize<cl_Module>(ref Modules, i16_ModuleCount + 1);
                Modules[i16_ModuleCount] = new cl_Module(param_Module.ID_Number, param_Module.Address, param_Module.ModuleName, param_Module.ModuleType,
                                                         param_Module.DisplayMeasurment.Value,param_Module.DisplayMeasurementUnit.Value);
                Modules[i16_ModuleCount].evh_NameChanged += new EventHandler(ModuleChangedName);
                i16_ModuleCount++;

                cl_ModuleFound Modul = new cl_ModuleFound();
                Modul.Address = param_Module.Address;
                Modul.IDNumber = param_Module.ID_Number;
                Modul.ComPortNumber = Number;
                Modul.IsModule = true;
                Modul.ModuleIndex = IsModuleAttached(param_Module.ID_Number);

                RaiseEvent(evh_AddedNewModule, Modul);
                return 0;
            }
            else
            {
                return -269;
            }
        }
        /// <summary>
        /// Event welches getriggert wird wenn der COM-Port ein neues Modul zugewiesen bekommt.
        /// </summary>
        public event EventHandler evh_AddedNewModule;

        /*
         * Folgende Events sind in der Klasse cl_Module erstellt, welches zur Erkennung der ModuleNamesChange
         * sich gefeuert werden.
         * D.H. obwohl diese Funktionalität in der Klasse cl_Module gefeuert wird, ist für COMPort dieses ebenfalls von Bedeutung
         */
        public event EventHandler evh_ModuleChangedName;
        /// <summary>
        /// Forwards a rename from any module or node to this port's own listeners, with the renamed
        /// object as sender. AddModule and both AddNode overloads attach this handler.
        /// </summary>
        private void ModuleChangedName(object sender, System.EventArgs e)
        {
            //Event weitergeben an anfordernde Instanz, wenn es einen Namenswechsel am Modul gegeben hat.

            RaiseEvent(evh_ModuleChangedName, sender);
        }
        #endregion
        #region EASYBUS-Knoten
        /// <summary>
        /// Die Anzahl der aktuell am COM-Port angeschlossen EASYBUS-Knoten als short.
        /// </summary>
        public short NodeCount
        {
            // Number of entries in Nodes. The repeater and supervision switches loop over exactly
            // this many nodes.
            get { return i16_NodeCount; }
        }

        /// <summary>
        /// Funktion, um eine EASYBUS-Knoten am COM-Port zu suchen.
        /// </summary>
        /// <param name="param_i32_IDNumber">
        /// Die ID-Nummer des zu suchenden EASYBUS-Knotens als int
        /// </param>
        /// <returns>
        /// Im Rückgabewert wird die Stelle im Array des COM-Ports zurückgegeben.
        /// Existiert der EASYBUS-Knoten nicht, wird -1 zurückgegeben.
        /// </returns>
        public short IsNodeAttached(int param_i32_IDNumber)
        {
            // Same linear, null-tolerant search as IsModuleAttached, but over Nodes; the first
            // match wins.
            for (int i = 0; i < i16_NodeCount; i++)
            {
                if (Nodes != null && Nodes[i] != null && Nodes[i].ID_Number == param_i32_IDNumber)
                    return (short)i;
            }
            return -1;
        }

        /// <summary>
        /// Funktion, um einen EASYBUS-Knotens am COM-Port zu suchen.
        /// </summary>
        /// <param name="param_str_IDNumber">
        /// Die ID-Nummer des zu suchenden EASYBUS-Knotens als String
        /// </param>
        /// <returns>
        /// Rückgabewert besteht darin in welcher Stelle des COM-Ports er zu finden ist. Existiert er nicht, wird die
        /// Zahl -1 zurückgegeben.
        /// </returns>
        public short IsNodeAttached(string param_str_IDNumber)
        {
            // Compares the formatted ID text of each node, so the caller must use the format of
            // Conversions.GetIDNumberAsString.
            for (int i = 0; i < i16_NodeCount; i++)
            {
                if (EASYBUSFunctions.Conversions.GetIDNumberAsString(Nodes[i].ID_Number) == param_str_IDNumber)
                    return (short)i;
            }
            return -1;
        }

        /// <summary>
        /// Funktion, um die ID eines EASYBUS-Knotens am COM-Port anhand der Adresse zu ermitteln.
        /// </summary>
        /// <param name="param_i16_Address">
        /// Die aktuelle Adresse des EASYBUS-Knotens.
        /// </param>
        /// <returns>
        /// Die ID-Nummer als int
        /// </returns>
        public int GetNodeID(Int16 param_i16_Address)
        {
            // Returns the ID of the first node stored at that address, or -1 when none is.
            for (int i = 0; i < i16_NodeCount; i++)
            {
                if (Nodes[i].Address == param_i16_Address)
                    return Nodes[i].ID_Number;
            }
            return -1;
        }

        /// <summary>
        /// Funktion, um neue EASYBUS-Knoten am COM-Port anzulegen.
        /// </summary>
        /// <param name="param_i32_IDNumber">
        /// Die ID_Nummer als in integer.
        /// </param>
        /// <param name="param_i16_Address">
        /// Die Adresse des gefundenen EASYBUS-Knotens als short.
        /// </param>
        /// <returns>
        /// Bei Erfolg wird 0 zurückgegeben.
        /// </returns>
        public short AddNode(int param_i32_IDNumber, Int16 param_i16_Address)
        {
            // A duplicate ID returns -270 and, unlike AddModule, does not update the stored
            // address. A new node raises the same evh_AddedNewModule event as a module, with
            // ModuleIndex giving its position in Nodes.
            if (IsNodeAttached(param_i32_IDNumber) == -1)
            {
                Array.Resize<cl_EB3000>(ref Nodes, i16_NodeCount + 1);
                Nodes[i16_NodeCount] = new cl_EB3000();
                Nodes[i16_NodeCount].ID_Number = param_i32_IDNumber;
                Nodes[i16_NodeCount].Address = param_i16_Address;
                Nodes[i16_NodeCount].evh_NameChanged += new EventHandler(ModuleChangedName);
                // The count is incremented before IsNodeAttached is called below for the same
                // reason as in AddModule: the search only covers the first i16_NodeCount entries.
                i16_NodeCount++;

                cl_ModuleFound Modul = new cl_ModuleFound();
                Modul.Address = param_i16_Address;
                Modul.IDNumber = param_i32_IDNumber;
                Modul.ComPortNumber = Number;
                Modul.IsModule = true;
                Modul.ModuleIndex = IsNodeAttached(param_i32_IDNumber);

                RaiseEvent(evh_AddedNewModule, Modul);
                return 0;
            }
            else
            {
                return -270;
            }
        }

        /// <summary>
        /// Funktion, um neue EASYBUS-Knoten am COM-Port anzulegen.
        /// </summary>
        /// <param name="param_i32_IDNumber">
        /// Die ID_Nummer als in integer.
        /// </param>
        /// <param name="param_i16_Address">
        /// Die Adresse des gefundenen EASYBUS-Knotens.
        /// </param>
        /// <param name="param_str_Name">
        /// Der Anlage- oder Benutzerdefinierte Name des EASYBUS-Knotens
        /// </param>
        /// <param name="param_str_Type">
        /// Die Modulbezeichnung des EASYBUS-Knotens
        /// </param>
        /// <param name="param_str_ImageKey">
        /// Der Bezeichner des Bildes im der ImageListe, welches dem Knoten zugeordnet ist.
        /// </param>
        /// <returns>
        /// Bei Erfolg wird 0 zurückgegeben.
        /// </returns>
        public short AddNode(int param_i32_IDNumber, Int16 param_i16_Address, String param_str_Name, String param_str_Type,
                                     String param_str_ImageKey)
        {
            // Performs the same insertion and event as the two-argument overload, and returns 0
            // for a new node or -270 for a known one.
            if (IsNodeAttached(param_i32_IDNumber) == -1)
            {
                Array.Resize<cl_EB3000>(ref Nodes, i16_NodeCount + 1);
                Nodes[i16_NodeCount] = new cl_EB3000();
                Nodes[i16_NodeCount].ID_Number = param_i32_IDNumber;
                Nodes[i16_NodeCount].Address = param_i16_Address;
                Nodes[i16_NodeCount].evh_NameChanged += new EventHandler(ModuleChangedName);
                i16_NodeCount++;

                cl_ModuleFound Modul = new cl_ModuleFound();
                Modul.Address = param_i16_Address;
                Modul.IDNumber = param_i32_IDNumber;
                Modul.ComPortNumber = Number;
                Modul.IsModule = true;
                Modul.ModuleIndex = IsNodeAttached(param_i32_IDNumber);

                RaiseEvent(evh_AddedNewModule, Modul);
                return 0;
            }
            else
            {
                return -270;
            }
        }

        /// <summary>
        /// Hiermit wird das Modul als Bestandteil des dtgl-Moduls gekennzeichnet und darüber
        /// auch der dtgl-Ebene zugeordnet.
        /// </summary>
        /// <param name="param_i32_NodeID">
        /// Die Identifizierungsnummer des EASYBUS-Knotens.
        /// </param>
        /// <param name="param_i32_ModuleIDToAdd">
        /// Die Identifizierungsnummer des Moduls, welche dem EASYBS-Knoten zugewiesen werden soll.
        /// </param>
        /// <returns>
        /// Wird das Modul nicht gefunden, wird der Wert <i>False</i> zurückgegeben.
        /// </returns>
        public bool AttachModuleToNode(int param_i32_NodeID, int param_i32_ModuleIDToAdd)
        {
            // Succeeds only if the node is known and its AttatchModule returns a non-negative
            // value. The module's flags are changed only when the module is in this port's list,
            // but true is returned either way.
            short Knotenindex = IsNodeAttached(param_i32_NodeID);
            if (Knotenindex >= 0 && Nodes[Knotenindex].AttatchModule(param_i32_ModuleIDToAdd) >= 0)
            {
                short Moduleindex = IsModuleAttached(param_i32_ModuleIDToAdd);
                if (Moduleindex >= 0)
                {
                    Modules[Moduleindex].IsKnotenMember = true;
                    Modules[Moduleindex].IsMainLevel = false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Hiermit wird das Modul an das (neue) dtglit-Container-Modul angeschlossen und korrigiert
        /// diversen Werte.
        /// </summary>
        /// <param name="param_i32_ContainerModuleID">
        /// Die Identifizierungsnummer des dtgl-Containers.
        /// </param>
        /// <param name="param_i32_ModuleIDToAdd">
        /// Die Identifizierungsnummer des Moduls, welche dem dtgl-Containers zugewiesen werden soll.
        /// </param>
        /// <returns>
        /// Wird das Modul nicht gefunden, wird der Wert <i>False</i> zurückgegeben.
        /// </returns>
        public bool AttachModuleToContainerModule(int param_i32_ContainerModuleID, int param_i32_ModuleIDToAdd)
        {
            // The container must be a known module that accepts the child. The child is then
            // flagged as a container member below the main level, and the container is flagged as
            // a container. Every other case returns false.
            short Containerindex = IsModuleAttached(param_i32_ContainerModuleID);
            if (Containerindex >= 0)
            {
                if (Modules[Containerindex].AttatchModule(param_i32_ModuleIDToAdd) >= 0)
                {
                    short Moduleindex = IsModuleAttached(param_i32_ModuleIDToAdd);
                    if (Moduleindex >= 0)
                    {
                        Modules[Moduleindex].IsContainerMember = true;
                        Modules[Moduleindex].IsMainLevel = false;
                        Modules[Moduleindex].IsContainer = false;
                        Modules[Containerindex].IsContainerMember = false;
                        Modules[Containerindex].IsContainer = true;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }            
        }
        #endregion
        #region PRIVATE METHODEN
        /// <summary>
        /// Funktion, um das angeschlossene Modul als Alarmmodul der transformers zu setzen.
        /// Es wird die entsprechende Verkabelungsänderung vorgenommen.
        /// </summary>
        /// <param name="param_i32_AlarmOutModule">
        /// Die Identifizierungsnummer des Alarmmoduls als int.
        /// </param>
        /// <returns>
        /// Bei Fehler wird von der nachgeladenen Funktion ein negativer Wert retourniert.
        /// Ansonsten kommt 0 zurück.
        /// </returns>
        private short AddAlarmOutModuleToTransformer(int param_i32_AlarmOutModule)
        {
            // Compares the bus addresses of the requested module and the current alarm module. If
            // both are the same (including both unknown, -1), nothing is sent and 0 is returned.
            // An unknown requested ID removes the current supervised module instead, and that
            // removal's result, which can be a module address, is returned directly.
            if (Transformer.isAlarmCapable == true)
            {
                if (GetModuleAddress(param_i32_AlarmOutModule) != GetModuleAddress(Transformer.IDNumberOfModule))
                {
                    if (GetModuleAddress(param_i32_AlarmOutModule) == -1)
                        return ÜberwachtesModulEntfernen();
                    else
                    {
                        short ret = ÜberwachtesModulHinzufügen(param_i32_AlarmOutModule);
                        if (ret >= 0)
                            Transformer.IDNumberOfModule = param_i32_AlarmOutModule;
                        else
                            return ret;
                    }
                }
                return 0;
            }
            return -243;
        }

        /// <summary>
        /// Funktion, um das angeschlossene Modul als überwachtes Modul aus den Transformer zu löschen.
        /// </summary>
        /// <returns>
        /// Bei Fehler wird von der nachgeladenen Funktion ein negativer Wert retourniert.
        /// </returns>
        public short DeleteAlarmOutModuleFromTransformer()
        {
            // The stored ID is reset to -1 only when the removal returns a non-negative value.
            short ret = ÜberwachtesModulEntfernen();
            if (ret >= 0)            
                Transformer.IDNumberOfModule = -1;            
            return ret;
        }

        /// <summary>
        /// Hilfsfunktion um den Transformerbaustein als Alarmmodul zu ersetzen;
        /// </summary>
        /// <returns>
        /// Bei Fehler wird -242 retourniert.
        /// </returns>
        private short ÜberwachtesModulEntfernen()
        {
            // Two paths. If a transformer module ID is stored and its address is known, the ID is
            // cleared first, then the control line at 254 is released and that module is moved
            // with the high-address command; the module's address is returned. If no ID is stored,
            // the same two telegrams go out with address 0 and 0 is returned. A stored ID with an
            // unknown address, or a failed open on the second path, gives -242.
            int i32_Transformer_IDNummer = Transformer.IDNumberOfModule;

            short i16_TransformerAdresse = 0;

            short i16_Priority = 0;
            int i32_Integer = 0;            
            double d_f_Float = 0.0;

            if (i32_Transformer_IDNummer > 0)
            {
                i16_TransformerAdresse = GetModuleAddress(i32_Transformer_IDNummer);
                if (i16_TransformerAdresse > 0)
                {
                    Transformer.IDNumberOfModule = -1;
                    // The #region lines are preprocessor markers, so the braced block after them
                    // is still the body of this if. If OpenCom fails, nothing is sent, but the ID
                    // has already been cleared and the address is still returned.
                    if (OpenCom() >= 0)
                    #region Transformerblock

                    {
                        /* Steuerleitung des Transformer-Alarmmoduls freigeben */
                        d_f_Float = 1.0;
                        i32_Integer = 0;
                        Functions.Transmit(254, EBTransmitFunktion.EB_Change_Output_Control_Line,
                                                 ref i16_Priority, ref d_f_Float, ref i32_Integer);

                        /* Transformer-Alarmmodul freilegen */                        
                        i32_Integer = i16_TransformerAdresse;
                        // d_f_Float still holds 1.0 from the previous telegram, and the integer
                        // carries the module's own address.
                        Functions.Transmit(i16_TransformerAdresse,
                                                        EBTransmitFunktion.EB_Set_Supervised_Module_To_High_Address,
                                                        ref i16_Priority, ref d_f_Float, ref i32_Integer);
                        CloseCom();
                    }
                    #endregion
                    return i16_TransformerAdresse;
                }
            }
            else if (OpenCom() >= 0)
            #region Transformerblock

            {
                /* Steuerleitung des Transformer-Alarmmoduls freigeben */
                d_f_Float = 1.0;
                i32_Integer = 0;
                Functions.Transmit(254, EBTransmitFunktion.EB_Change_Output_Control_Line,
                                         ref i16_Priority, ref d_f_Float, ref i32_Integer);

                /* Transformer-Alarmmodul freilegen */                        
                i32_Integer = i16_TransformerAdresse;
                Functions.Transmit(i16_TransformerAdresse,
                                                EBTransmitFunktion.EB_Set_Supervised_Module_To_High_Address,
                                                ref i16_Priority, ref d_f_Float, ref i32_Integer);
                CloseCom();
                return 0;
            }
            #endregion

            return -242;
        }

        /// <summary>
        /// Hilfsfunktion um den Transformerbaustein als Alarmmodul zu ersetzen;
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <returns>
        /// Bei Fehler wird ein negativer Wert retourniert.
        /// Ansonsten kommt 0 zurück.
        /// -264 : Die Adresse des Moduls stimmt nicht mit der auf dem Bus gefundenen Adresse überein.
        /// </returns>
        private short ÜberwachtesModulHinzufügen(int param_i32_IDNumber)
        {
            // Requires a positive ID whose module has a positive stored address; otherwise -242.
            // With the port open, it first checks through a search by ID that the module still
            // answers at its stored address (-264 if not). It then reads the current control-line
            // address. Only when that address differs does it rewire: release the line, move the
            // old supervised module with the high-address command, bind the line to the new
            // module, read back, and send command 209 with the module count.
            short ALTE_ADRESSE = 0;
            short i16_Priority = 0;
            int i32_Integer = 0;
            double d_f_Float = 0.0;
            if (param_i32_IDNumber > 0)
            {
                ALTE_ADRESSE = GetModuleAddress(param_i32_IDNumber);
                if (ALTE_ADRESSE > 0)
                {
                    short ret = OpenCom();
                    if (ret >= 0)
                    #region Transformerblock

                    {
                        /* HW-ADRESSE EINLESEN UM EINEN EVTL. VERLORENGEGANGENE Transformerblock
                         * WIEDER Z.ZT. ZU KORRIGIEREN
                         */
                        d_f_Float = 0.0;
                        i16_Priority = 0;
                        i32_Integer = param_i32_IDNumber;
                        // Broadcast search at 255: on success the integer returns the address at
                        // which the ID answered. The address check is skipped when the search
                        // itself fails.
                        if (Functions.Transmit(
                                255, EBTransmitFunktion.EB_SearchForID,
                                ref i16_Priority, ref d_f_Float, ref i32_Integer) >= 0)
                            if (ALTE_ADRESSE != i32_Integer)
                                return -264;


                        /* ADRESSE HOLEN FÜR SPÄTERES WIEDERFREISCHALTEN */
                        i32_Integer = 0;
                        d_f_Float = 1.0;
                        i16_Priority = 0;                        
                        Functions.Transmit(254, EBTransmitFunktion.EB_ReadOutputControlAddress,
                                                 ref i16_Priority, ref d_f_Float, ref i32_Integer);

                        // The control-line read returns the address in the integer; it is cast to
                        // short for the comparison with the module's stored address.
                        short i16_Adresse = (short)i32_Integer;

                        // Equal addresses mean the requested module is already bound to the
                        // control line, so nothing is rewired and the method falls through to
                        // return CloseCom's result.
                        if (i16_Adresse != ALTE_ADRESSE)
                        {
                            /* Steuerleitung des Transformer-Alarmmoduls freigeben */
                            d_f_Float = 1.0;
                            i16_Priority = 0;
                            i32_Integer = 0;
                            Functions.Transmit(254, EBTransmitFunktion.EB_Change_Output_Control_Line,
                                                     ref i16_Priority, ref d_f_Float, ref i32_Integer);


                            /* Transformer-Alarmmodul freilegen */
                            d_f_Float = 0.0;
                            i16_Priority = 0;
                            i32_Integer = 0;
                            Functions.Transmit(
                                i16_Adresse, EBTransmitFunktion.EB_Set_Supervised_Module_To_High_Address,
                                ref i16_Priority, ref d_f_Float, ref i32_Integer);


                            /* steuerleitung des gerade freigelegen Moduls an den Transformator binden */
                            i32_Integer = ALTE_ADRESSE;
                            d_f_Float = 1.0;
                            i16_Priority = 0;
                            Functions.Transmit(
                                254, EBTransmitFunktion.EB_Change_Output_Control_Line,
                                ref i16_Priority, ref d_f_Float, ref i32_Integer);

                            /* Adresse der Steuerleitung erneut einlesen */
                            d_f_Float = 1.0;
                            i16_Priority = 0;
                            i32_Integer = 0;
                            Functions.Transmit(254, EBTransmitFunktion.EB_ReadOutputControlAddress,
                                                     ref i16_Priority, ref d_f_Float, ref i32_Integer);

                            /* Modulinventarisierung wieder herstellen */
                            d_f_Float = 0.0;
                            i16_Priority = 0;
                            // The count sent is this object's ModuleCount property, meaning the
                            // number of modules in the list, not a value read from the bus.
                            i32_Integer = ModuleCount;
                            Functions.Transmit(
                                254, (short)209,
                                ref i16_Priority, ref d_f_Float, ref i32_Integer);

                            CloseCom();

                            return 0;
                        }
                    }
                    #endregion
                    // Reached when OpenCom failed or when the control line was already bound to
                    // the module; the result of closing the port is returned in both cases.
                    return CloseCom();
                }
            }            
            return -242;
        }

        /// <summary>
        /// Funktion, um die angeschlossenen Module am COM-Port neu zu inizialisieren.
        /// </summary>
        /// <returns>
        /// Index des ersten Moduls, bei dem die Initialisierung fehlschlug, sonst 0
        /// </returns>
        public short InitializeModules()
        {
            // Stops at the first module whose initialization returns a negative value and returns
            // its index, so a failure at index 0 looks the same as full success. InitializeModule
            // returns 0 on every path it has, so every module is processed.
            for (int i = 0; i < ModuleCount; i++)
            {
                if (InitializeModule(Modules[i].ID_Number) < 0)
                    return (short)i;                    
            }
            return 0;
        }

        /// <summary>
        /// Funktion, um die gefundenen EASYBUS-Knoten am COM-Port neu zu inizialisieren.
        /// </summary>
        /// <returns>
        /// Index des ersten Knotens, bei dem die Initialisierung fehlschlug, sonst 0
        /// </returns>
        public short InitializeNodes()
        {
            // Same pattern for nodes. It also pumps the UI before each node, and InitializeNode
            // always returns 0.
            for (int i = 0; i < NodeCount; i++)
            {
                Application.DoEvents();
                if (InitializeNode(Nodes[i].ID_Number) < 0)
                    return (short)i;
            }
            return 0;
        }

        /// <summary>
        /// Funktion, um ein neues am COM-Port angeschlossenes Modul zu initialiseren.
        /// Hierzu sollten z.B. auch der Name und die Dezimalpunktposition ausgelesen werden.
        /// </summary>
        /// <param name="param_i32_IDNumber">
        /// Die ID-Nummer des zu initialisierenden Moduls.
        /// </param>
        /// <returns></returns>
        public short InitializeModule(int param_i32_IDNumber)
        {
            // Steps: localized label, marquee progress, re-assignment and check of the module's
            // address, container detection (which may attach follow-on IDs as children), optional
            // name read over the bus, optional cached type, then the decimal-point read. Each
            // helper opens and closes the port itself. The ID must already be in Modules, because
            // the index found below is used without a check when names are read.
            String sRes;
            
            XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", 
                                "InitializingModule", SystemInformation.SystemLanguage.ToString(),
                                out sRes);
           
            Progress_Initialize(sRes+" ID: "+
                                    Conversions.GetIDNumberAsString(param_i32_IDNumber), 
                                ProgressBarStyle.Marquee);
           
            

            // The result of the address check is not evaluated, so initialization continues even
            // if the module did not answer at its stored address.
            __SetAddress(param_i32_IDNumber);


            short ModuleIndex = -1;
            Application.DoEvents();

            /*          * 
             * Prüfen ob Modul Element eines dtgl-Moduls ist, siehe EASYBUS-Schnittstelle
             * */
            __IsModuleContainerModule(param_i32_IDNumber);

            Progress_Update(sRes+" ID: "+
                                    Conversions.GetIDNumberAsString(param_i32_IDNumber), 3);
            Application.DoEvents();

            if (ReadModuleNamesWhenInitializing)
            {
                if (ModuleIndex < 0)
                    ModuleIndex = IsModuleAttached(param_i32_IDNumber);

                if (OpenCom() >= 0)
                {
                    // The name is read from the bus into the module's _ModuleName. CloseCom below
                    // runs whether or not the open succeeded.
                    this.Modules[ModuleIndex]._ModuleName.GetValueViaEasyBus(this.Modules[ModuleIndex].Address);
                }
                CloseCom();
                Progress_Update(sRes+ ", " + Modules[ModuleIndex]._ModuleName.Value, 3);
                Application.DoEvents();
            }

            if (ReadModuleTypesWhenInitializing)
            {
                if (ModuleIndex < 0)
                    ModuleIndex = IsModuleAttached(param_i32_IDNumber);
                String str_ModuleType = "";
                // Does not use the bus: GetModuleType only copies the type already cached in the
                // module.
                GetModuleType(param_i32_IDNumber, out str_ModuleType);
                Progress_Update(sRes+ ", " + str_ModuleType, 3);
                Application.DoEvents();
            }


            if (ModuleIndex < 0)
                ModuleIndex = IsModuleAttached(param_i32_IDNumber);

            ModuleIndex = IsModuleAttached(param_i32_IDNumber);
            short DecimalPointPosition = 0;
            // The position itself is ignored here. The point of the call is its side effects: the
            // module's DecimalPointPosition and its readable and changeable flags are updated.
            GetDecimalPointPosition(param_i32_IDNumber, ref DecimalPointPosition);
            Application.DoEvents();

            Progress_Finish();
            return 0;
        }

        /// <summary>
        /// Funktion, um einen am COM-Port angeschlossenen EASYBUS-Knoten neu zu initialisieren
        /// </summary>
        /// <param name="param_i32_IDNumber">
        /// Die ID-Nummer des EASYBUS-Knotens.
        /// </param>
        /// <returns></returns>
        public short InitializeNode(int param_i32_IDNumber)
        {
            // Reads the node's name over the bus. The ID must belong to a known node, because the
            // index is used without a check.
            short ModuleIndex = IsNodeAttached(param_i32_IDNumber);

            if (OpenCom() >= 0)
                Nodes[ModuleIndex]._ModuleName.GetValueViaEasyBus(Nodes[ModuleIndex].Address);
            CloseCom();
            Application.DoEvents();

            return 0;
        }
        #endregion

        /// <summary>
        /// Funktion, um den am COM-Port angeschlossenen EASYBUS.Modulen ihre Adressen
        /// zuzuweisen, wenn Adressen möglicherweise nicht sauber Aneinandergereiht sind.
        /// </summary>
        /// <returns></returns>
        public short SetAddresses()
        {
            // Re-applies each module's stored address from its ID and checks it with a bus search.
            // Returns the index of the first module that fails, or 0.
            for (int i = 0; i < ModuleCount; i++)
            {
                if (__SetAddress(Modules[i].ID_Number) < 0)
                    return (short)i;
            }
            return 0;
        }

        #region EASYBUS-Knoten
        /// <summary>
        /// Reads the name straight from the library's designator call instead of this class's
        /// GetDeviceDesignator. Returns -1 for an unknown node, the open or close error if one
        /// occurs, and 0 otherwise; a failed name read leaves the old name in place.
        /// </summary>
        private short __SetNodeName(int param_i32_IDNumber)
        {
            short ret = -1;
            short ModuleIndex = IsNodeAttached(param_i32_IDNumber);
            if (ModuleIndex >= 0)
            {
                short Adresse = Nodes[ModuleIndex].Address;

                /* COM-Port öffnen */
                ret = OpenCom();
                if (ret < 0)
                {
                    CloseCom();
                    return ret;
                }

                /* MODUL Name einlesen */
                string Name = "";
                ret = Functions.GetDeviceDesignator(Adresse, out Name);
                if (ret >= 0)
                {
                    Nodes[ModuleIndex].ModuleName = Name;
                }

                /* COM-Port schließen */
                ret = CloseCom();
                if (ret < 0)
                {
                    return ret;
                }
                return 0;
            }

            return -1;
        }
        #endregion

        /// <summary>
        /// Die höchste gefundene Modul-Adresse am COM-Port.
        /// </summary>
        public short GetHighestAddress
        {
            // Returns one more than the largest stored address, not the largest address itself.
            // For example, modules at 1, 2 and 5 give 6, and an empty list gives 1.
            get
            {
                Int16 HighestAddress = 0;
                for (int i = 0; i < ModuleCount; i++)
                {
                    if (Modules[i].Address > HighestAddress)
                        HighestAddress = Modules[i].Address;
                }
                HighestAddress++;
                return HighestAddress;
            }
        }

        /// <summary>
        /// Nächste freie verfügbare Modul-Adresse am COM-Port.
        /// </summary>
        public short GetNextFreeAddress
        {
            // A 240-slot table marks address 0 and every stored address as taken. Each free slot
            // is then probed on the bus, with its own open and close, and the first one where no
            // ID answers (a result of 0 or less) is returned. For example, with modules at 1, 2
            // and 4, slot 3 is probed first. -1 means every slot up to 239 is taken or answered.
            // Stored addresses must lie between 0 and 239 because they index the table.
            get
            {
                bool[] Adressen = new bool[240];
                Adressen[0] = true;

                for (int i = 0; i < ModuleCount; i++)
                {
                    Adressen[Modules[i].Address] = true;
                }

                for (short i = 0; i < Adressen.Length; i++)
                {
                    if (Adressen[i] == false)
                    {
                        OpenCom();
                        int ModulNummer = EASYBUSFunctions.Functions.GetIDNumber(i);
                        CloseCom();
                        if (ModulNummer <= 0)
                            return i;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Diese Methode sucht und setzt die Adressen aller angeschlossenen Module am COM-Port neu
        /// zusammen. Die Suche läuft im Hintergrund.
        /// </summary>
        /// <returns>
        /// Es wird immer 0 zurückgegeben.
        /// </returns>
        public short __SysInit()
        {
            // Closes the port so the worker thread can open it, starts the worker, and then blocks
            // the calling thread on the reset event until DoWork signals. The port is reopened
            // afterward. Because the caller waits in WaitOne and does not pump messages, the UI
            // does not repaint during the Sysinit, and the Sysinit count is not passed back.
            CloseCom();
            SysInitInBackground = new BackgroundWorker();
            SysInitInBackground.DoWork += new DoWorkEventHandler(SysInitInBackground_DoWork);
            SysInitFinished.Reset();
            SysInitInBackground.RunWorkerAsync();

            SysInitFinished.WaitOne();
            OpenCom();

            return 0;
        }

        private void SysInitInBackground_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        private void SysInitInBackground_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.AllocateDataSlot();
            OpenCom();
            // The whole Sysinit runs on the worker thread between its own OpenCom and CloseCom.
            // Setting the event afterward releases the thread waiting in __SysInit.
            short Ret = EASYBUSFunctions.Functions.Sysinit(255);
            CloseCom();
            e.Result = Ret;
            SysInitFinished.Set();
        }

        private void SysInitInBackground_ReleaseRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SysInitInBackground.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(SysInitInBackground_RunWorkerCompleted);
        }
        
        /// <summary>
        /// Funktion für Hintergrundabfrage, um von einem Modul Stammdaten auszulesen,
        /// wie z.B.:
        /// - Modulbezeichnung
        /// - max Messbereich
        /// - min. Messbereich
        /// - Einheit
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <returns></returns>
        public short FillModuleInformation(int param_i32_IDNumber)
        {
            // The port is opened once around all reads. Measuring minimum, maximum and unit are
            // fetched through the module's methods only while their cached values are not
            // initialized, so repeated calls do not repeat those reads. Returns 0 in every case,
            // also for unknown IDs.
            short ModuleIndex;
            ModuleIndex = IsModuleAttached(param_i32_IDNumber);
            if (ModuleIndex >= 0)
            {
                OpenCom();

                //Modulebezeichnung einlesen
                String Beschriftung = Modules[ModuleIndex].ModuleName;
                System.Windows.Forms.Application.DoEvents();

                //Modultyp einlesen
                String ModulTyp = Modules[ModuleIndex].ModuleType;
                System.Windows.Forms.Application.DoEvents();


                //Version einlesen
                Int16 Version = (Int16)Modules[ModuleIndex].ModuleVersion;
                System.Windows.Forms.Application.DoEvents();

                if (!Modules[ModuleIndex].MeasurementValueMin.IsInitialized)
                {
                    double MesswertMin;
                    Modules[ModuleIndex].GetMeasurementValueMin(out MesswertMin);
                    System.Windows.Forms.Application.DoEvents();
                }

                if (!Modules[ModuleIndex].MeasurementValueMax.IsInitialized)
                {
                    double MesswertMax;
                    Modules[ModuleIndex].GetMeasurementValueMax(out MesswertMax);
                    System.Windows.Forms.Application.DoEvents();
                }

                if (!Modules[ModuleIndex].MeasurementUnit.IsInitialized)
                {
                    short Einheit;
                    Modules[ModuleIndex].GetMeasurementUnit(out Einheit);
                    System.Windows.Forms.Application.DoEvents();
                }
                CloseCom();
            }
            return 0;
        }

        /// <summary>
        /// Funktion für Hintergrundabfrage, um von einem Modul Einstellungen auszulesen,
        /// wie z.B.:
        /// - Name des Moduls
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <returns></returns>
        public short FillModuleSettings(int param_i32_IDNumber)
        {
            // Reads the device name only when the cached name is empty; GetModuleName stores a
            // successful read in the module. Returns 0 in every case.
            short ModuleIndex;
            ModuleIndex = IsModuleAttached(param_i32_IDNumber);

            if (ModuleIndex >= 0)
            {
                OpenCom();
                if (Modules[ModuleIndex].ModuleName == "")
                {
                    string GeräteBeschreibung;
                    GetModuleName(param_i32_IDNumber, out GeräteBeschreibung);
                    System.Windows.Forms.Application.DoEvents();
                }
                CloseCom();
            }
            return 0;
        }

        /// <summary>
        /// Funktion für Hintergrundabfrage, um von einem Modul alles zur Messung
        /// relevante auszulesen, wie z.B.:
        /// - Dezimalpunktsposition
        /// - Messbereich
        /// - Anzeigeeinheit
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <returns></returns>
        public short FillMeasuringSettings(int param_i32_IDNumber)
        {
            // Each measurement setting is read only while its cached state is unread or
            // uninitialized, or while the decimal point is still negative. The decimal-point path
            // goes through GetDecimalPointPosition, which also checks whether the position can be
            // changed. Returns 0 in every case.
            short ModuleIndex;
            ModuleIndex = IsModuleAttached(param_i32_IDNumber);
            if (ModuleIndex >= 0)
            {
                OpenCom();
                

                if (!Modules[ModuleIndex].DisplayMeasurementUnit.IsRead)
                    this.Modules[ModuleIndex].DisplayMeasurementUnit.GetValueViaEasyBus(Modules[ModuleIndex].Address);

                
                double AnzeigeMin, AnzeigeMax;

                if (Modules[ModuleIndex].DecimalPointPosition < 0)
                {
                    short MessgenauigkeitsDimension = -1;
                    GetDecimalPointPosition(param_i32_IDNumber, ref MessgenauigkeitsDimension);
                }

                if (!Modules[ModuleIndex].DisplayValueMin.IsInitialized)
                {
                    AnzeigeMin = 0.0;
                    Modules[ModuleIndex].GetDisplayValueMin(out AnzeigeMin);
                }

                if (!Modules[ModuleIndex].DisplayValueMax.IsInitialized)
                {
                    AnzeigeMax = 0.0;
                    Modules[ModuleIndex].GetDisplayValueMax(out AnzeigeMax);
                }

                if (!Modules[ModuleIndex].DisplayMeasurment.IsRead)
                    this.Modules[ModuleIndex].DisplayMeasurment.GetValueViaEasyBus(Modules[ModuleIndex].Address);               


                CloseCom();
            }
            return 0;
            
        }

        /// <summary>
        /// Alarm minimum, maximum and delay are read only while their cached values are not
        /// initialized, so calling this again after a successful read causes no further bus
        /// traffic. Returns 0 in every case.
        /// </summary>
        public short FillAlarmSettings(int param_i32_IDNumber)
        {
            /* Alarmparameter minimum, maximum und Verzögerung einlesen */
            short ModuleIndex;
            double d_f_Dummy;
            ModuleIndex = IsModuleAttached(param_i32_IDNumber);
            if (ModuleIndex >= 0)
            {
                OpenCom();
                if (!Modules[ModuleIndex].AlarmMin.IsInitialized)
                {
                    d_f_Dummy = 0.0;
                    Modules[ModuleIndex].GetAlarmMin(out d_f_Dummy);
                }

                if (!Modules[ModuleIndex].AlarmMax.IsInitialized)
                {
                    d_f_Dummy = 0.0;
                    Modules[ModuleIndex].GetAlarmMax(out d_f_Dummy);
                }

                if (!Modules[ModuleIndex].AlarmDelay.IsInitialized)
                {
                    d_f_Dummy = 0.0;
                    Modules[ModuleIndex].GetAlarmDelay(out d_f_Dummy);
                }
                CloseCom();
                Application.DoEvents();
            }
            return 0;
        }

        /// <summary>
        /// Diese Funktion liest die Alarmverzögerung von dem angeschlossenen Modul ein.
        /// </summary>
        /// <param name="param_i32_IDNumber">
        /// Die Identifizierungsnummer des am COM-Port angeschlossenen Moduls.
        /// </param>
        /// <param name="AlarmDelay">
        /// Variable, welche den aktuellen Alarmverzögerungswert in Sekunden erhält.
        /// </param>
        /// <returns>
        /// Rückgabewerte
        /// -267 : Modul wurde nicht gefunden.
        /// </returns>
        public short GetAlarmDelay(int param_i32_IDNumber, out double AlarmDelay)
        {

            // -9000 stays in AlarmDelay if the module is unknown; that case returns -267.
            // Otherwise the module's own read result is returned, and the port is closed on both
            // paths.
            AlarmDelay = -9000;
            OpenCom();

            short Index = IsModuleAttached(param_i32_IDNumber);
            if (Index >= 0)
            {
                short Adresse = GetModuleAddress(param_i32_IDNumber);
                short ret = Modules[Index].GetAlarmDelay(out AlarmDelay);
                CloseCom();
                return ret;

            }
            CloseCom();
            return -267;

        }

        /// <summary>
        /// Funktion, um den Alarmverzögerungwert am angeschlossenen Modul zu setzen.
        /// </summary>
        /// <param name="param_i32_IDNumber">
        /// Die Identifizierungsnummer des am COM-Port angeschlossenen Moduls.
        /// </param>
        /// <param name="AlarmDelay">
        /// Die zu setzende Alarmverzögerung in Sekunden.
        /// </param>
        /// <returns></returns>
        public short SetAlarmDelay(int param_i32_IDNumber, ref double AlarmDelay)
        {
            // For an unknown ID this returns OpenCom's result rather than -267. The value goes to
            // the module by ref, so the module method may change it.
            short ret = OpenCom();
            short Index = IsModuleAttached(param_i32_IDNumber);

            if (Index >= 0)
            {
                ret = Modules[Index].SetAlarmDelay(ref AlarmDelay);
            }

            CloseCom();
            return ret;
        }

        /*********************************************
         **** MINIMALEN ALARM LESEN/SCHREIBEN *
         *********************************************/

        /// <summary>
        /// Funktion um den minimalen Alarmwert einzulesen.
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="MinAlarm"></param>
        /// <returns></returns>
        public short GetMinAlarm(int param_i32_IDNumber, out double MinAlarm)
        {
            // Same pattern as GetAlarmDelay: -9000 placeholder, -267 for an unknown ID, otherwise
            // the module's result, with the port closed on both paths.
            MinAlarm = -9000;
            OpenCom();

            short Index = IsModuleAttached(param_i32_IDNumber);
            if (Index >= 0)
            {
                short ret = Modules[Index].GetAlarmMin(out MinAlarm);
                CloseCom();
                return ret;

            }
            CloseCom();
            return -267;
        }

        /// <summary>
        /// Funktion um den minimalen Alarmwert zu setzen.
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="MinAlarm"></param>
        /// <returns></returns>
        public short SetMinAlarm(int param_i32_IDNumber, ref double MinAlarm)
        {
            // Like SetAlarmDelay: an unknown ID returns the OpenCom result, and a known one
            // returns the module's write result.
            short ret = OpenCom();
            short Index = IsModuleAttached(param_i32_IDNumber);

            if (Index >= 0)
            {
                ret = Modules[Index].SetAlarmMin(ref MinAlarm);
            }

            CloseCom();
            return ret;
        }        

        /// <summary>
        /// Funktion um den maximalen Alarmwert einzulesen.
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="MaxAlarm"></param>
        /// <returns></returns>
        public short GetMaxAlarm(int param_i32_IDNumber, out double MaxAlarm)
        {
            // Reads the upper alarm limit with the same -9000 placeholder and -267 for an unknown
            // ID.
            MaxAlarm = -9000;
            OpenCom();

            short Index = IsModuleAttached(param_i32_IDNumber);
            if (Index >= 0)
            {
                short ret = Modules[Index].GetAlarmMax(out MaxAlarm);
                CloseCom();
                return ret;
            }
            CloseCom();
            return -267;
        }

        /// <summary>
        /// Funktion um den maximalen Alarmwert zu setzen.
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="MaxAlarm"></param>
        /// <returns></returns>
        public short SetMaxAlarm(int param_i32_IDNumber, ref double MaxAlarm)
        {
            short Ret;

            // Writes the upper alarm limit; an unknown ID returns the OpenCom result unchanged.
            Ret = OpenCom();
            short Index = IsModuleAttached(param_i32_IDNumber);
            if (Index >= 0)
            {
                Ret = Modules[Index].SetAlarmMax(ref MaxAlarm);
            }

            CloseCom();
            return Ret;
        }

        /*********************************************
         **** MESSEINHEIT, MESSUNG LESEN/SCHREIBEN ***
         *********************************************/

        /// <summary>
        /// Diese Funktion liest den Anzeigemommodus für die Anzeige am angeschlossenen Modul ein.
        /// </summary>
        /// <param name="param_i32_IDNumber">
        /// Die Identifizierungsnummer des am COM-Port angeschlossenen Moduls als 32 Bit Integer
        /// </param>
        /// <param name="DisplayUnit">
        /// Der Rückgabewert als String
        /// </param>
        /// <returns></returns>
        public short GetDisplayUnit(int param_i32_IDNumber, out string DisplayUnit)
        {
            // The module delivers a numeric unit code, which is turned into text through
            // ecs_Language. The returned status is OpenCom's result, not the result of the module
            // read.
            DisplayUnit = "";
            short ret = OpenCom();
            short Index = IsModuleAttached(param_i32_IDNumber);
            if (Index >= 0)
            {                
                short i16_MeasurmentValue;
                Modules[Index].GetDisplayMeasurementUnit(out i16_MeasurmentValue);
                CloseCom();
                DisplayUnit = Functions.GetMeasurmentString(i16_MeasurmentValue, ecs_Language);
                return ret;
            }
            CloseCom();
            return -267;
        }
        /*********************************************
         **** VIRT. MESSWERT, TEXT, ANZ. NK LESEN ***
         *********************************************/
        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="DisplayValue"></param>
        /// <returns></returns>
        public short GetDisplayValue(int param_i32_IDNumber, ref double DisplayValue)
        {
            // Sends EB_GetDisplayValue to the module's stored address. The float of the reply
            // carries the value, and -9999 is left in DisplayValue when the transfer fails.
            short ret = 0;
            int Data = 0;
            double Float = 0.0;
            
            short ModuleAddress = GetModuleAddress(param_i32_IDNumber);
            DisplayValue = -9999;

            short Error = OpenCom();
            if (Error < 0)
            {
                CloseCom();
                return Error;
            }

            //Read Value
            Error = Functions.Transmit(
                            ModuleAddress, EBTransmitFunktion.EB_GetDisplayValue,
                            ref ret, ref Float, ref Data);
            CloseCom();
            if (Error >= 0)
                DisplayValue = Float;
            return Error;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="DisplayValue"></param>
        /// <param name="ref_param_str_DisplayValue"></param>
        /// <returns></returns>
        public short GetDisplayValue(int param_i32_IDNumber, ref double DisplayValue, ref string ref_param_str_DisplayValue)
        {
            // The integer of the reply gives the number of decimals, which builds the format
            // string. For example, Data 2 inserts a dot at 4 - 2 = 2, giving "00.00", so 3.14159
            // prints as "03.14"; Data 0 keeps "0000" and prints "0003". Data must stay between 0
            // and 4 for the insert to work.
            short ret = 0;
            int Data = 0;
            double Float = 0.0;

            short ModuleAddress = GetModuleAddress(param_i32_IDNumber);
            DisplayValue = -9999;

            short Error = OpenCom();
            if (Error < 0)
            {
                CloseCom();
                return Error;
            }

            //Read Value
            Error = Functions.Transmit(
                            ModuleAddress, EBTransmitFunktion.EB_GetDisplayValue,
                            ref ret, ref Float, ref Data);
            CloseCom();
            if (Error >= 0)
            {
                DisplayValue = Float;

                string _MaxValueString = "0000";
                if (Data > 0)
                {
                    _MaxValueString = _MaxValueString.Insert(4 - Data, ".");
                }

                // In a .NET custom format the "." is replaced by the current culture's decimal
                // separator, so a German culture prints "03,14".
                ref_param_str_DisplayValue = Float.ToString(_MaxValueString);
            }
            else
            {
                // On failure the text is the library's error message for that code, in this port's
                // language.
                ref_param_str_DisplayValue = EasyBusFehlerMeldungen.GetEasybusFehlermeldung(Error, Float, SystemLanguage);
            }
            return Error;
        }

        /// <summary>
        /// Reads the decimal point position and stores it in the module together with a readable
        /// flag. While changeability is still unknown (-1), the value just read is written back
        /// unchanged as a probe: -38 marks it not changeable and a non-negative result marks it
        /// changeable; any other error leaves -1 so the probe is repeated next time. Returns
        /// CloseCom's result after a read attempt, the open error, or -1 for an unknown ID.
        /// </summary>
        public short GetDecimalPointPosition(int param_i32_IDNumber, ref Int16 DecimalPointPosition)
        {
            DecimalPointPosition = -9999;
            short ret = -1;
            short ModuleIndex = IsModuleAttached(param_i32_IDNumber);
            if (ModuleIndex >= 0)
            {
                short Adresse = Modules[ModuleIndex].Address;
                
                /* COM-Port öffnen */
                ret = OpenCom();
                if (ret >= 0)
                {
                    short priority = 0;
                    int Data = 0;
                    double dbl_dummy = 0.0;
                    Modules[ModuleIndex].i16_DecimalPointReadable = 0;

                    ret = Functions.Transmit(Adresse, EBTransmitFunktion.EB_GetDecimalPoint, ref priority, ref dbl_dummy, ref Data);

                    if (ret >= 0)
                    {
                        Modules[ModuleIndex].i16_DecimalPointReadable = 1;
                        Modules[ModuleIndex].DecimalPointPosition = (Int16)Data;
                        DecimalPointPosition = (short)Data;

                        if(Modules[ModuleIndex].i16_DecimalPointChangeable == -1)
                        {
                            dbl_dummy = 0.0;
                            priority = 0;
                            // Writing back the same value tests whether the module accepts the
                            // command without changing its setting.
                            ret = Functions.Transmit(Adresse,  EBTransmitFunktion.EB_SetDecimalPoint, ref priority, ref dbl_dummy, ref Data);
                            if (ret == -38)
                                Modules[ModuleIndex].i16_DecimalPointChangeable = 0;
                            else if (ret >= 0)
                                Modules[ModuleIndex].i16_DecimalPointChangeable = 1;
                        }

                        /* COM-Port schließen */
                        ret = CloseCom();
                        return ret;
                    }
                    else
                    {
                        Modules[ModuleIndex].i16_DecimalPointReadable = 0;
                        ret = CloseCom();
                        return ret;
                    }
                }
                else if (ret < 0)
                {
                    CloseCom();
                    return ret;
                }
            }

            return -1;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="DecimalPointPosition"></param>
        /// <returns></returns>
        public short SetDecimalPointPosition(int param_i32_IDNumber, ref string DecimalPointPosition)
        {
            // Accepts strings of up to 5 characters and uses the index of the first "." or, if
            // there is none, of ","; the numeric overload turns that index into a decimal count.
            // Trace for "00.00": the index is 2, so 4 - 2 = 2 is sent; the ref value comes back as
            // 2, 4 - 2 = 2 again, and the string becomes "2".
            if (DecimalPointPosition.Length <= 5)
            {
                short i16_pos_Punkt = (short)DecimalPointPosition.IndexOf(".");
                if (i16_pos_Punkt == -1)
                    i16_pos_Punkt = (short)DecimalPointPosition.IndexOf(",");

                short i16_ret = SetDecimalPointPosition(param_i32_IDNumber, ref i16_pos_Punkt);
                if (i16_pos_Punkt == -1)
                    i16_pos_Punkt = 0;
                else
                    i16_pos_Punkt = (short)(4 - i16_pos_Punkt);
                DecimalPointPosition = i16_pos_Punkt.ToString();
                return i16_ret;
            }
            return -1;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="DecimalPointPosition"></param>
        /// <returns></returns>
        public short SetDecimalPointPosition(int param_i32_IDNumber, ref short DecimalPointPosition)
        {
            // Converts a separator index in a four-digit field into the number of decimals sent to
            // the module: -1 (no separator) becomes 0, and index 3 ("000.0") becomes 1. This
            // matches the layout GetDisplayValue builds from the same count.
            if (DecimalPointPosition == -1)
                DecimalPointPosition = 0;
            else
                DecimalPointPosition = (short)(4 - DecimalPointPosition);

            short ret = -1;
            short ModuleIndex = IsModuleAttached(param_i32_IDNumber);
            if (ModuleIndex >= 0)
            {
                short Adresse = Modules[ModuleIndex].Address;
                
                /* COM-Port öffnen */
                ret = OpenCom();
                if (ret >= 0)
                {
                    short priority = 0;
                    int Data = DecimalPointPosition;
                    double dbl_dummy = 0.0;
                

                    ret = Functions.Transmit(Adresse, EBTransmitFunktion.EB_SetDecimalPoint, ref priority, ref dbl_dummy, ref Data);
                    // The same -38 rule as in GetDecimalPointPosition updates the changeability
                    // flag from the result of a real write.
                    if (ret == -38)
                        Modules[ModuleIndex].i16_DecimalPointChangeable = 0;
                    else if (ret >= 0)
                        Modules[ModuleIndex].i16_DecimalPointChangeable = 1;


                    /* COM-Port schließen */
                    ret = CloseCom();
                    return ret;
                }
                else
                {
                    CloseCom();
                    return ret;
                }
            }
            return -1;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="MinMeasuringValue"></param>
        /// <returns></returns>
        public short GetMinMeasuringRange(int param_i32_IDNumber, out double MinMeasuringValue)
        {
            // -9999 stays in the output if the module is unknown, which returns -267. For a known
            // module the OpenCom result is returned, not the result of the read.
            MinMeasuringValue = -9999;
            short ret = OpenCom();

            short Index = IsModuleAttached(param_i32_IDNumber);
            if (Index >= 0)
            {
                Modules[Index].GetMeasurementValueMin(out MinMeasuringValue);
                CloseCom();
                return ret;
            }
            CloseCom();
            return -267;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="MaxMeasuringValue"></param>
        /// <returns></returns>
        public short GetMaxMeasuringRange(int param_i32_IDNumber, out double MaxMeasuringValue)
        {
            // Mirror of GetMinMeasuringRange for the upper end of the range.
            MaxMeasuringValue = -9999;
            short ret = OpenCom();

            short Index = IsModuleAttached(param_i32_IDNumber);
            if (Index >= 0)
            {
                Modules[Index].GetMeasurementValueMax(out MaxMeasuringValue);
                CloseCom();
                return ret;
            }
            CloseCom();
            return -267;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <returns></returns>
        private short __SetModuleMaxMeasurment(int param_i32_IDNumber)
        {
            // Reads the maximum measuring value from the module's address into MeasurementValueMax
            // when the transfer succeeds; open and read errors are returned.
            short ret = -1;
            short ModuleIndex = IsModuleAttached(param_i32_IDNumber);
            if (ModuleIndex >= 0)
            {
                short Adresse = Modules[ModuleIndex].Address;
                
                /* COM-Port öffnen */
                ret = OpenCom();
                if (ret < 0)
                {
                    CloseCom();
                    return ret;
                }

                short priority = 0;
                int Data = 0;
                double Float = 0.0;

                ret = Functions.Transmit(Adresse, EBTransmitFunktion.EB_GetMaxValue, ref priority, ref Float, ref Data);
                if (ret >= 0)
                {
                    Modules[ModuleIndex].MeasurementValueMax.Value = Float;
                }

                /* COM-Port schließen */
                CloseCom();
                if (ret < 0)
                {
                    return ret;
                }
            }

            return -1;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <returns></returns>
        private short __SetModuleMinMeasurment(int param_i32_IDNumber)
        {
            // Reads the minimum measuring value into MeasurementValueMin and returns the
            // transfer's result on the open path.
            short ret = -1;
            short ModuleIndex = IsModuleAttached(param_i32_IDNumber);
            if (ModuleIndex >= 0)
            {
                short Adresse = Modules[ModuleIndex].Address;
                
                /* COM-Port öffnen */
                ret = OpenCom();
                if (ret >= 0)
                {
                    short priority = 0;
                    int Data = 0;
                    double Float = 0.0;

                    ret = Functions.Transmit(Adresse, EBTransmitFunktion.EB_GetMinValue, ref priority, ref Float, ref Data);
                    if (ret >= 0)
                    {
                        Modules[ModuleIndex].MeasurementValueMin.Value = Float;
                    }

                    /* COM-Port schließen */
                    CloseCom();
                    return ret;
                }
                else
                {
                    ret = CloseCom();
                    if (ret < 0)
                    {
                        return ret;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <returns></returns>
        private short __SetAddress(int param_i32_IDNumber)
        {   /* Ist Modul vorhanden?*/
            // Sends EB_SetAddressFromID with the module's ID to its stored address, then a search
            // by ID at 255, which returns the address the ID now answers at. Returns 0 only when
            // that address equals the stored one, and -1 for a mismatch or an unknown ID. The
            // OpenCom result is not checked.
            short Ret = IsModuleAttached(param_i32_IDNumber);
            if (Ret >= 0)
            {
                short Adresse = Modules[Ret].Address;
                int ID = Modules[Ret].ID_Number;

                OpenCom();
                short i16_Integer = 0;
                int i32_Integer = 0;
                double dbl_float = 0.0;

                /* Modul Adresse je nach Platz im Array setzen */
                Thread.SpinWait(3);
                i32_Integer = ID;
                Functions.Transmit(Adresse, EBTransmitFunktion.EB_SetAddressFromID,
                                    ref i16_Integer, ref dbl_float, ref i32_Integer);

               /* Auf dem Bus liegendes Modul überprüfen */
                i32_Integer = ID;
                Functions.Transmit(255, EBTransmitFunktion.EB_SearchForID,
                                    ref i16_Integer, ref dbl_float, ref i32_Integer);

                if (i32_Integer == Adresse)
                {
                    CloseCom();
                    return 0;
                }
            }
            CloseCom();
            return -1;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <returns></returns>
        private short __IsModuleContainerModule(int param_i32_IDNumber)
        {   /* Ist Modul vorhanden?*/
            // IDs that have all bits of the mask 0x0009000000 set skip the query and return 0.
            // Other known modules are asked whether they are containers. A positive count with a
            // float of exactly 1.0 attaches IDs derived by Conversions.GetFollowingIDNumber for
            // offsets 1 up to count - 1; for example, a count of 3 attaches offsets 1 and 2,
            // because the container itself is counted. A count of -1 marks the module as a member
            // of some container.
            if ((param_i32_IDNumber & 0x0009000000) != 0x0009000000)
            {
                short Ret = IsModuleAttached(param_i32_IDNumber);
                if (Ret >= 0)
                {
                    short i16_Adresse = Modules[Ret].Address;

                    OpenCom();

                    short priority = 0;
                    // This local shadows the ModuleCount property; inside this method it holds the
                    // count the module reports.
                    int ModuleCount = 0;
                    double dbl_Float = 0.0;

                    if (Functions.Transmit(i16_Adresse, EBTransmitFunktion.EB_IsModuleContainerModule,
                                                ref priority, ref dbl_Float, ref ModuleCount) != -38)
                    {
                        if (ModuleCount > 0)
                        {
                            short Anzahl = (short)ModuleCount;
                            if (dbl_Float == 1.0)
                            {
                                for (short i = 1; i < Anzahl; i++)
                                {
                                    int ModuleID = Conversions.GetFollowingIDNumber(param_i32_IDNumber, i);
                                    Modules[Ret].AttatchModule(ModuleID);
                                    Modules[Ret].IsMainLevel = true;
                                    Modules[Ret].IsContainer = true;
                                    Modules[Ret].IsContainerMember = false;

                                    short ChildModule = IsModuleAttached(ModuleID);
                                    // The derived child IDs must already be in Modules, because
                                    // the index is used without a check.
                                    Modules[ChildModule].IsContainer = false;
                                    Modules[ChildModule].IsContainerMember = true;
                                    Modules[ChildModule].IsMainLevel = false;
                                }
                            }
                            CloseCom();
                            return Anzahl;
                        }
                        else if (ModuleCount == -1)
                        {
                            Modules[Ret].IsContainer = false;
                            Modules[Ret].IsContainerMember = true;
                        }
                    }
                }
                CloseCom();
            }
            return 0;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber">
        /// 
        /// </param>
        /// <param name="param_str_GeräteBezeichner"></param>
        /// <returns></returns>
        private short GetModuleName(int param_i32_IDNumber, out string param_str_GeräteBezeichner)
        {
            // Resolves the stored address and reads the name through this class's
            // GetDeviceDesignator. The module name is updated only on success, yet 0 is returned
            // for any known ID and -1 for an unknown one.
            param_str_GeräteBezeichner = "";            
            short ret = 0;
            short ModuleIndex = IsModuleAttached(param_i32_IDNumber);
            if (ModuleIndex >= 0)
            {
                short Adresse = Modules[ModuleIndex].Address;
                
                string GeräteBezeichnung;
                ret = GetDeviceDesignator(Adresse, out GeräteBezeichnung);
                param_str_GeräteBezeichner = GeräteBezeichnung;
                if (ret >= 0)
                {
                    Modules[ModuleIndex].ModuleName = GeräteBezeichnung;
                }
                return 0;
            }

            return -1;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <returns></returns>
        private short __SetModuleVersion(int param_i32_IDNumber)
        {
            // Reads the module's ModuleVersion while the port is open and returns the OpenCom
            // result, or -1 for an unknown ID.
            short ret = -1;
            short ModuleIndex = IsModuleAttached(param_i32_IDNumber);
            if (ModuleIndex >= 0)
            {
                short Adresse = Modules[ModuleIndex].Address;
                

                /* COM-Port öffnen */
                ret = OpenCom();
                if (ret < 0)
                {
                    CloseCom();
                    return ret;
                }
                short Version = (short)Modules[ModuleIndex].ModuleVersion;               
                CloseCom();                
                return ret;
            }

            return -1;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="param_str_DisplayString"></param>
        /// <returns></returns>
        public short GetModuleDisplayMeasuringString(int param_i32_IDNumber, out string param_str_DisplayString)
        {
            // Reads the measurement from the bus and returns its text. The first time only
            // (IsWritten false), the value is written back as a probe: -38 marks it not writeable
            // and a non-negative result marks it writeable. IsWritten is set in either case, so
            // the probe runs once. A failed probe other than -38 makes the method return that
            // error even though the text was filled.
            param_str_DisplayString = "";
            short ret = -1;
            short ModuleIndex = IsModuleAttached(param_i32_IDNumber);
            if (ModuleIndex >= 0)
            {
                short i16_Adresse = Modules[ModuleIndex].Address;
                

                /* COM-Port öffnen */
                ret = OpenCom();
                if (ret < 0)
                {
                    CloseCom();
                    return ret;
                }
               
                ret = Modules[ModuleIndex].Measurement.GetValueViaEasyBus(i16_Adresse);
                if (ret >= 0)
                {
                    Modules[ModuleIndex].Measurement.IsReadable = true;
                    param_str_DisplayString = Modules[ModuleIndex].Measurement.String;
                    if (!Modules[ModuleIndex].Measurement.IsWritten)
                    {
                        ret = Modules[ModuleIndex].Measurement.SetValueViaEasyBus(i16_Adresse);
                        Modules[ModuleIndex].Measurement.IsWritten = true;
                        if (ret == -38)
                            Modules[ModuleIndex].Measurement.IsWriteable = false;
                        else if (ret >= 0)
                            Modules[ModuleIndex].Measurement.IsWriteable = true;
                    }
                }

                /* COM-Port schließen */
                CloseCom();
                if (ret < 0)
                {
                    return ret;
                }
                return 0;
            }

            return -1;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="param_str_MeasuringUnit"></param>
        /// <returns></returns>
        public short GetModuleDisplayMeasuringUnit(int param_i32_IDNumber, out string param_str_MeasuringUnit)
        {
            // Same read-then-probe pattern as the measuring string, applied to the display
            // measurement unit.
            param_str_MeasuringUnit = "";
            short ret = -1;
            short ModuleIndex = IsModuleAttached(param_i32_IDNumber);
            if (ModuleIndex >= 0)
            {
                short Adresse = Modules[ModuleIndex].Address;
                

                /* COM-Port öffnen */
                ret = OpenCom();
                if (ret < 0)
                {
                    CloseCom();
                    return ret;
                }

                ret = Modules[ModuleIndex].DisplayMeasurementUnit.GetValueViaEasyBus(Adresse);
                if (ret >= 0)
                {
                    Modules[ModuleIndex].DisplayMeasurementUnit.IsReadable = true;
                    param_str_MeasuringUnit = Modules[ModuleIndex].DisplayMeasurementUnit.String;
                    if (!Modules[ModuleIndex].DisplayMeasurementUnit.IsWritten)
                    {
                        ret = Modules[ModuleIndex].DisplayMeasurementUnit.SetValueViaEasyBus(Adresse);
                        Modules[ModuleIndex].DisplayMeasurementUnit.IsWritten = true;
                        if (ret == -38)
                            Modules[ModuleIndex].DisplayMeasurementUnit.IsWriteable = false;
                        else if (ret >= 0)
                            Modules[ModuleIndex].DisplayMeasurementUnit.IsWriteable = true;
                    }
                }

                /* COM-Port schließen */
                CloseCom();
                if (ret < 0)
                {
                    return ret;
                }
                return 0;
            }

            return -1;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="param_str_ModuleType"></param>
        /// <returns></returns>
        public short GetModuleType(int param_i32_IDNumber, out string param_str_ModuleType)
        {
            // No bus access: it copies the module's cached type.
            param_str_ModuleType = "";
            short ret = -1;
            short ModuleIndex = IsModuleAttached(param_i32_IDNumber);
            if (ModuleIndex >= 0)
            {
                param_str_ModuleType = Modules[ModuleIndex].ModuleType;
                return ret;
            }

            return -1;
        }

        public void test()
        {
            
        }

        /// <summary>
        /// First walks from a container member up to its master by stepping through
        /// Conversions.GetPreviousIDNumber until a module is no longer a member or the ID is
        /// unknown. It then sends EB_EAE to the master's address and marks SubModule.Length + 1 IDs
        /// as needing refresh: offsets 0 through Length from Conversions.GetFollowingIDNumber.
        /// Always returns true.
        /// </summary>
        public bool DeletedDataSets(int parm_i32_IDNumber)
        {
            /* für alle Module den Speicher löschen */
            int ID = parm_i32_IDNumber;
            short Index = IsModuleAttached(ID);
            if (Index >= 0)
            {
                /* Zuerst ist die Masterid für den Container zu ermitteln */
                while(Modules[Index].IsContainerMember)
                {
                    ID = Conversions.GetPreviousIDNumber(parm_i32_IDNumber);                    
                    
                    Index = IsModuleAttached(ID);
                    if (Index < 0)
                    {
                        break;
                    }
                    parm_i32_IDNumber = ID;
                }
                /* Dann ist dieser ID wird dieser dann sodann als Basis benutzt */
                if (Index >= 0)
                {
                    short Adresse;
                    short i16_Dummy = 0;
                    int i32_Dummy = 0;
                    double dbl_Dummy = 0.0;
                    
                    // This method sends the command without opening or closing the port itself.
                    Functions.Transmit(
                        Modules[Index].Address, (short)EASYBUSCommands.EBTransmitFunktion.EB_EAE,
                        ref i16_Dummy, ref dbl_Dummy, ref i32_Dummy);
                    
                    short Anzahl = (short)Modules[Index].SubModule.Length;
                    for (short i = 0; i <= Anzahl; i++)
                    {
                        int Module_ID = Conversions.GetFollowingIDNumber(ID, i);
                        short Module_Index = IsModuleAttached(Module_ID);
                        Adresse = Modules[Module_Index].Address;
                        Modules[Module_Index].NeedsRefresh = true;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Finds the container master by calling Conversions.GetPreviousIDNumber on the original ID
        /// with a level of 1, 2 and so on, rather than stepping from the last result. The flag is
        /// then written over the bus to the master and its follow-on IDs; clearing it also marks
        /// each of them for refresh. Always returns true.
        /// </summary>
        public bool SetDoNotInterruptActiveLoggerFlag(int parm_i32_IDNumber, bool param_b_trueorfalse)
        {
            int ID = parm_i32_IDNumber;
            short Index = IsModuleAttached(ID);
            short Ebene = 1;
            if (Index >= 0)
            {
                /* Zuerst ist die Masterid für den Container zu ermitteln */
                while (Modules[Index].IsContainerMember)
                {
                    ID = Conversions.GetPreviousIDNumber(parm_i32_IDNumber, Ebene);
                    Ebene++;
                    Index = IsModuleAttached(ID);
                    if (Index < 0)
                    {
                        break;
                    }
                }
                /* Dann ist dieser ID wird dieser dann sodann als Basis benutzt */
                if (Index >= 0)
                {
                    short Anzahl = (short)Modules[Index].SubModule.Length;
                    for (short i = 0; i <= Anzahl; i++)
                    {
                        int Module_ID = Conversions.GetFollowingIDNumber(ID, i);
                        short Module_Index = IsModuleAttached(Module_ID);
                        short Address = Modules[Module_Index].Address;

                        Modules[Module_Index].DoNotInterruptActiveLogger.Value = param_b_trueorfalse;
                        Modules[Module_Index].DoNotInterruptActiveLogger.SetValueViaEasyBus(Modules[Module_Index].Address);

                        if (param_b_trueorfalse == false)
                        {
                            Modules[Module_Index].NeedsRefresh = true;
                        }
                    }
                }
            }
            return true;
        }

        #region Europaisolator - Funktionen

        /// <summary>
        /// Direct pass-through to the library; it does not open or close the port.
        /// </summary>
        public short Transmit(Int16 param_i16_Address, EBTransmitFunktion param_TransmitCode, ref Int16 param_int16_Priority, ref double param_dbl_Float, ref int param_i32_Integer)
        {
            return Functions.Transmit(param_i16_Address, param_TransmitCode, ref param_int16_Priority, ref param_dbl_Float, ref param_i32_Integer);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="param_str_UnitString"></param>
        /// <returns></returns>
        public short GetUnit(int param_i32_IDNumber, out string param_str_UnitString)
        {
            // Pass-through to the library overload that takes a module ID; no bus bracket is added
            // here.
            return Functions.GetUnit(param_i32_IDNumber, out param_str_UnitString);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i16_UnitValue"></param>
        /// <param name="param_str_UnitString"></param>
        /// <returns></returns>
        public short GetUnit(Int16 param_i16_UnitValue, out string param_str_UnitString)
        {
            // Pass-through for a numeric unit code, turned into text by the library.
            return Functions.GetUnit(param_i16_UnitValue, out param_str_UnitString);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="param_str_MeasurmentString"></param>
        /// <returns></returns>
        public short GetMeasurement(int param_i32_IDNumber, out string param_str_MeasurmentString)
        {
            // Pass-through to the library's measurement text for a module ID.
            return Functions.GetMeasurement(param_i32_IDNumber, out param_str_MeasurmentString);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="param_i16_MeasurmentValue"></param>
        /// <param name="param_str_MeasurmentString"></param>
        /// <returns></returns>
        public short GetMeasurement(Int16 param_i16_MeasurmentValue, out string param_str_MeasurmentString)
        {
            // Pass-through for a numeric measurement code.
            return Functions.GetMeasurement(param_i16_MeasurmentValue, out param_str_MeasurmentString);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_str_DeviceDesignator"></param>
        /// <returns></returns>
        public short SetDeviceDesignator(Int16 param_i16_Address, ref string param_str_DeviceDesignator)
        {
            // Finds the module from the address through its ID, and writes only if its name field
            // is writeable. Success is confirmed by comparing ModuleName with the requested text
            // afterward. -38 is returned both when the field is not writeable and when the
            // comparison fails. This method does not open or close the port.
            int ModuleID = GetModuleID(param_i16_Address);
            Int16 Index = IsModuleAttached(ModuleID);

            short ret = -38;
            if (Modules[Index]._ModuleName.IsWriteable)
            {
                Modules[Index]._ModuleName.Value = param_str_DeviceDesignator;
                Modules[Index]._ModuleName.SetValueViaEasyBus(param_i16_Address);
                if (Modules[Index].ModuleName != param_str_DeviceDesignator)
                    return ret;
                return 0;
            }
            return ret;            
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_str_DeviceDesignator"></param>
        /// <returns></returns>
        public short GetDeviceDesignator(Int16 param_i16_Address, out string param_str_DeviceDesignator)
        {           
            // The address must belong to a known module, because the index is used without a
            // check. If the name is readable, it is read inside an open/close bracket and 0 is
            // returned even if the open failed, in which case the output stays "". -38 means the
            // name is not readable.
            int ModuleID = GetModuleID(param_i16_Address);
            Int16 Index = IsModuleAttached(ModuleID);
            
            short ret = -38;
            param_str_DeviceDesignator = "";
            if(Modules[Index]._ModuleName.IsReadable)
            {
                ret = OpenCom();
                if (ret >= 0)
                {
                    ret = Modules[Index]._ModuleName.GetValueViaEasyBus(param_i16_Address);
                    param_str_DeviceDesignator = Modules[Index]._ModuleName.Value;
                    CloseCom();
                }
                return 0;                
            }
            return ret;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public short ResetMaster()
        {
            // Broadcasts EB_ResetModul to 255. It returns the open error, or otherwise the result
            // of the transfer.
            short priority = 0;
            int Data = 0;
            double Float = 0;

            short Error = OpenCom();
            if (Error >= 0)
            {
                Error = Transmit(255, EBTransmitFunktion.EB_ResetModul,
                                 ref priority, ref Float, ref Data);
            }
            CloseCom();
            return Error;
        }

        /// <summary>
        /// Diese Funktion ermittelt das angeschlossene Modul am EBUW232.
        /// </summary>
        /// <param name="out_param_i32_ModuleID">
        /// Die ID-Nummer des gefundenen Moduls.
        /// </param>
        /// <param name="out_param_i16_ModuleAddress">
        /// Die Adresse des gefundenen Moduls.
        /// </param>
        /// <returns>
        /// Bei Fehler im negativen Bereich.
        /// </returns>
        public short GetEBUWAttachedModule(out int out_param_i32_ModuleID, out short out_param_i16_ModuleAddress)
        {
            // Reads the control-line address at 254, with the float set to 1.0 as in the
            // supervised-module helpers, and maps it to an ID through the module list. The ID is
            // -1 if no listed module has that address, and 0 and 0 stay in the outputs if the
            // transfer fails.
            out_param_i32_ModuleID = 0;
            out_param_i16_ModuleAddress = 0;
            short priority = 0;
            int integer = 0;
            double Float = 1.0;

            short Error = OpenCom();
            if (Error >= 0)
            {
                //Get Adress of the EBUW232

                Error = Transmit(254, EBTransmitFunktion.EB_ReadOutputControlAddress,
                                 ref priority, ref Float, ref integer);
                if (Error >= 0)
                {
                   out_param_i16_ModuleAddress = (Int16)integer;
                   out_param_i32_ModuleID = GetModuleID(out_param_i16_ModuleAddress);
                }
            }
            CloseCom();
            return Error;
        }

        

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="param_i16_ChannelNumber"></param>
        /// <param name="out_param_AddressOfAttachedModule"></param>
        /// <returns></returns>
        public short GetEB3000DisplayChannel(int param_i32_IDNumber, Int16 param_i16_ChannelNumber, out short out_param_AddressOfAttachedModule)
        {
            // Only an upper bound is checked (channels below 20). The node must be known, and its
            // stored address must equal the address the library reports for its ID. On success the
            // address of the module assigned to the channel is returned both in the output and as
            // the return value; otherwise the error, -267 for an unknown node, or -38 for a
            // channel of 20 or more.
            out_param_AddressOfAttachedModule = -9999;
            if (param_i16_ChannelNumber < 20)
            {

                short priority = 0;
                int integer = 0;
                double Float = GerätespezifischeCodes.EB3000.ADR_LeseAdresseKanal1 + param_i16_ChannelNumber;

                short Error = OpenCom();
                short KnotenIndex = IsNodeAttached(param_i32_IDNumber);
                if (KnotenIndex >= 0)
                {
                    short KnotenAdresse = Functions.GetAddress(param_i32_IDNumber);
                    if (Nodes[KnotenIndex].Address == KnotenAdresse)
                    {
                        Error = Functions.Transmit(KnotenAdresse, EBTransmitFunktion.EB_208,
                                                    ref priority, ref Float, ref integer);

                        if (Error >= 0)
                        {
                            out_param_AddressOfAttachedModule = (Int16)integer;
                            CloseCom();
                            return out_param_AddressOfAttachedModule;
                        }
                    }
                    CloseCom();
                    return Error;
                }
                else
                {
                    CloseCom();
                    return -267;
                }
            }
            return -38;
        }


        /// <summary>
        /// Funktion um für ein anzuschließendes Anzeigemodul einen Kanal einzustellen.
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="param_i16_ChannelNumber"></param>
        /// <param name="ref_param_AddressOfAttachedModule"></param>
        /// <returns></returns>
        public short SetEB3000DisplayChannel(int param_i32_IDNumber, Int16 param_i16_ChannelNumber, ref short ref_param_AddressOfAttachedModule)
        {
            // Writes the module address to the channel with the set code, then reads it back with
            // the read code and returns the read-back address. Unlike the Get counterpart this
            // method does not open or close the port. -61 remains when the node's stored address
            // differs from the library's.
            if (param_i16_ChannelNumber < 20)
            {
                short priority = 0;
                int integer = ref_param_AddressOfAttachedModule;
                double Float = GerätespezifischeCodes.EB3000.ADR_SetzeAdresseKanal1 + param_i16_ChannelNumber;

                short Error = -61;
                short KnotenIndex = IsNodeAttached(param_i32_IDNumber);
                if (KnotenIndex >= 0)
                {
                    short KnotenAdresse = Functions.GetAddress(param_i32_IDNumber);
                    if (Nodes[KnotenIndex].Address == KnotenAdresse)
                    {
                        Error = Functions.Transmit(KnotenAdresse, EBTransmitFunktion.EB_208,
                                               ref priority, ref Float, ref integer);

                        if (Error >= 0)
                        {
                            priority = 0;
                            integer = ref_param_AddressOfAttachedModule;
                            Float = GerätespezifischeCodes.EB3000.ADR_LeseAdresseKanal1 + param_i16_ChannelNumber;

                            Error = Functions.Transmit(KnotenAdresse, EBTransmitFunktion.EB_208,
                                                       ref priority, ref Float, ref integer);

                            if (Error >= 0)
                            {
                                ref_param_AddressOfAttachedModule = (Int16)integer;
                                return ref_param_AddressOfAttachedModule;
                            }
                        }
                    }
                    return Error;                    
                }
                else
                {
                    return -267;
                }
            }
            return -38;
        }

        #endregion

        #region Einlesen des Gerätestrangs
        /// <summary>
        /// Diese Funktion sucht nach angeschlossenen Modulen am COM-Port, welche über Layer-1 befragt
        /// werden können.
        /// </summary>
        /// <param name="param_b_BreakAfterAddressHadNotRespond">
        /// Kennung ob die Suche hinter der ersten nicht antwortenden Adresse abgebrochen werden soll, z.B. bei 34, 35 usw.
        /// </param>
        /// <returns>
        /// Die Anzahl der gefundenen Module oder ein negativer Fehlerwert beim Öffnen bzw. Schließen des COM-Ports.
        /// </returns>
        public short ScanEasybusForAttachedModules(bool param_b_BreakAfterAddressHadNotRespond)
        {
            // Opens the port, resets all modules at 255 and probes addresses 0 to 238 one by one
            // with GetIDNumber. A hit adds the module, records the address in i16_HighestAddress
            // and resets the miss counter; a miss after address 0 is counted and, when requested,
            // a -23 ends the scan. Returns the number found or the close error.
            short ret = OpenCom();
            short i = 0;
            if (ret < 0)
            {
                CloseCom();
                return ret;
            }

            int Integer = 0;
            short Priority = 0;
            double Float = 0.0;
            ret = Functions.Transmit(255, EBTransmitFunktion.EB_ResetModul, ref Priority, ref Float, ref Integer);

            string sRes;

            // The same "SeekModules" label is loaded into both strings; sRes is then overwritten
            // with "Address", so a hit shows "<SeekModules> <ID> <Address>(i)".
            XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "SeekModules", SystemInformation.SystemLanguage.ToString(), out sRes);
            string sRes2;
            XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "SeekModules", SystemInformation.SystemLanguage.ToString(), out sRes2);
            Progress_Initialize((sRes), ProgressBarStyle.Marquee);

            XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "Address", SystemInformation.SystemLanguage.ToString(), out sRes);
            
            Int16 AddressNotAttached = 0;
            Int16 AdressNotAttachedLimit = 239;
            Int16 ModulesFound = 0;


            for (; i < 239 && AddressNotAttached < AdressNotAttachedLimit; i++)
            {
                Int32 NewID = Functions.GetIDNumber(i);
                if (NewID >= 0)
                {
                    Progress_Update(sRes2 + " " + Conversions.GetIDNumberAsString(NewID) + " " + sRes +
                                                   "(" + i.ToString() + ")", 3);
                    AddModule(NewID, i);
                    i16_HighestAddress = i;
                    AddressNotAttached = 0;
                    ModulesFound++;
                    
                }
                else if (i > 0)
                {
                    AddressNotAttached++;
                   

                    if (param_b_BreakAfterAddressHadNotRespond == true && NewID == -23)
                        break;
                   
                    Progress_Update(sRes2 + " (" + i.ToString() + ")" , 3);                    
                }
                Application.DoEvents();                
            }
            ret = CloseCom();
            if (ret < 0)
            {
                Progress_Finish();
                return ret;
            }

            return ModulesFound;
        }        

        /// <summary>
        /// Diese Funktion sucht nach angeschlossenen EASYBUS-Komponenten, welche über Layer-2 befragt
        /// werden können.
        /// </summary>
        /// <param name="param_b_BreakAfterAddressHadNotRespond">
        /// Kennung ob die Suche hinter der ersten nicht antwortenden Adresse abgebrochen werden soll, z.B. bei 34, 35 usw.
        /// </param>
        /// <returns>
        /// Die Anzahl der gefundenen Knoten oder ein negativer Fehlerwert.
        /// </returns>
        public short ScanEasybusForAttachedNodes(bool param_b_BreakAfterAddressHadNotRespond)
        {
            // Resets at 0x0FFC and probes the addresses Index + 507 for Index 1 to 14, which is
            // 508 to 521. Each answer adds a node. The first address that does not answer ends the
            // scan: with the break flag set, -23 leaves the loop and returns the count; any other
            // failure finishes the progress, closes the port and returns that code.
            short Index = 0;
            short NodesFound = 0;
            short ret = OpenCom();
            if (ret < 0)
            {
                CloseCom();
                return ret;
            }

            int ID = 0;
            short PriorityReturn = 0;
            double dbl_dummy = 0;
            Functions.Transmit(0x0FFC, EBTransmitFunktion.EB_ResetModul, ref PriorityReturn, ref dbl_dummy, ref ID);

            string sRes;

            XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "SeekNodes", SystemInformation.SystemLanguage.ToString(), out sRes);
            string sRes2;
            XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "SeekNodes", SystemInformation.SystemLanguage.ToString(), out sRes2);

            Progress_Initialize((sRes), ProgressBarStyle.Marquee);

            XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "Address", SystemInformation.SystemLanguage.ToString(), out sRes);
            while (Index < 14)
            {
                Index++;
                Int32 NewID = Functions.GetIDNumber((short)(Index + 507));
                if (NewID >= 0)
                {   
                    // The address shown in parentheses is Index + 1, which is not the address that
                    // was probed.
                    Progress_Update(sRes2 + " " + Conversions.GetIDNumberAsString(NewID) + " " + sRes + 
                                                    "(" + (Index + 1).ToString() + ")", 3);
                    AddNode(NewID, (short)(Index + 507));
                    NodesFound++;
                }
                else
                {
                    if (param_b_BreakAfterAddressHadNotRespond == true && NewID == -23)
                        break;

                    Progress_Finish();  
                    CloseCom();
                    return (short)NewID;
                }
            }
           
            ret = CloseCom();
            if (ret < 0)
            {                
                CloseCom();
                Progress_Finish();
                return ret;
            }

            // The number of nodes found during the scan is returned.
            return NodesFound;
        }
        #endregion

        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_b_BreakAfterAddressHasNotRespond"></param>
        /// <param name="inAdditionalDelay"></param>
        /// <returns></returns>
        public short ScanForNodesInBackground(bool param_b_BreakAfterAddressHasNotRespond, int inAdditionalDelay)
        {            
            // Hands the port's open, close and add methods to the worker, then closes the port so
            // the worker thread can open it. While the worker runs, this thread sleeps in 100 ms
            // steps and pumps messages; that pumping is what lets the worker's ProgressChanged and
            // RunWorkerCompleted callbacks run here and call AddNode and Progress_Update.
            BackgroundFunctions.ScanForNodes SFN = new BackgroundFunctions.ScanForNodes();
            SFN.SetOpenCom = new BackgroundFunctions.ScanForNodes.dlg_OpenCom(this.OpenCom);
            SFN.SetCloseCom = new BackgroundFunctions.ScanForNodes.dlg_CloseCom(this.CloseCom);
            SFN.SetAddNode = new BackgroundFunctions.ScanForNodes.dlg_AddNode(this.AddNode);
            CloseCom();

            SFN.StartProcessInBackground(param_b_BreakAfterAddressHasNotRespond, inAdditionalDelay);
            // The progress delegate is assigned after the start. The worker always waits 500 ms
            // before its first probe, so the delegate is in place before the first progress
            // report.
            SFN.SetProgress_Update = new BackgroundFunctions.ScanForNodes.dlg_Progress_Update(this.Progress_Update);

            String sResult, sResult2;
            XML_Helper_Functions.GetLabelFromXMLFile
                    (EASYBUSCommands.SystemInformation.XML_Path + "HauptMenü.XML", "SeekNodes",
                     EASYBUSCommands.SystemInformation.SystemLanguage.ToString(), out sResult);
            XML_Helper_Functions.GetLabelFromXMLFile
                (EASYBUSCommands.SystemInformation.XML_Path + "HauptMenü.XML", "SeekNodes",
                 EASYBUSCommands.SystemInformation.SystemLanguage.ToString(), out sResult2);
            Progress_Initialize((sResult), ProgressBarStyle.Marquee);

            while (SFN.ProcessRunning)
            {
                Thread.Sleep(100);
                Application.DoEvents();
                
            }

            // Nodes is set in the finished handler, which runs before ProcessRunning becomes
            // false, so it already holds the worker's result (a count or a negative code) when the
            // loop ends.
            return SFN.Nodes;                           
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param_b_BreakAfterAddressHasNotRespond"></param>
        /// <param name="out_b_AreThereGaps"></param>
        /// <param name="inAdditionalDelay"></param>
        /// <returns></returns>
        public short ScanForModulesInBackground(bool param_b_BreakAfterAddressHasNotRespond, out bool out_b_AreThereGaps, int inAdditionalDelay)
        {
            // Same arrangement as ScanForNodesInBackground, with AddModule as the callback.
            // Besides the count, it reports through the out flag whether a module answered after a
            // silent address.
            BackgroundFunctions.ScanForModules SFM = new BackgroundFunctions.ScanForModules();
            SFM.SetOpenCom = new BackgroundFunctions.ScanForModules.dlg_OpenCom(this.OpenCom);
            SFM.SetCloseCom = new BackgroundFunctions.ScanForModules.dlg_CloseCom(this.CloseCom);
            SFM.SetAddModule = new BackgroundFunctions.ScanForModules.dlg_AddModule(this.AddModule);
            CloseCom();

            SFM.StartProcessInBackground(param_b_BreakAfterAddressHasNotRespond, inAdditionalDelay);
            SFM.SetProgress_Update = new BackgroundFunctions.ScanForModules.dlg_Progress_Update(this.Progress_Update);

            String sResult, sResult2;
            XML_Helper_Functions.GetLabelFromXMLFile
                    (EASYBUSCommands.SystemInformation.XML_Path + "HauptMenü.XML", "ReadInModulesAndInformations",
                     EASYBUSCommands.SystemInformation.SystemLanguage.ToString(), out sResult);
            XML_Helper_Functions.GetLabelFromXMLFile
                (EASYBUSCommands.SystemInformation.XML_Path + "HauptMenü.XML", "ReadInModulesAndInformations",
                 EASYBUSCommands.SystemInformation.SystemLanguage.ToString(), out sResult2);
            Progress_Initialize((sResult), ProgressBarStyle.Marquee);

            while (SFM.ProcessRunning)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }

            out_b_AreThereGaps = SFM.AreThereGaps;
            return SFM.Modules;            
        }

        #region LastError
        public string GetLastError()
        {
            // The library's message language is set to the name of ecs_Language before its current
            // error text is read.
            EASYBUSFunctions.ErrorReport.LanguageNameInEnglish = ecs_Language.ToString();
            return EASYBUSFunctions.ErrorReport.ErrorMessageBoxMessage;
        }
        #endregion
        #region Neuer Scanning-Algorithmus
        /// <summary>
        /// Diese Methode versucht die Master-Module herauszufinden, welche am angegebenen COM-Port
        /// angeschlossen sind.
        /// </summary>
        /// <returns>
        /// Bei Erfolg wird 1 zurückgegeben.
        /// 
        /// Im Fehlerfall kommt eine negative Zahl zurück.
        /// 
        /// </returns>
        public short InitializeMasterModulesOnComPort()
        {
            /*
             * Es kann sein, dass der COM-Port noch geöffnet ist, das wird durch die melde-Fkt.
             * in der nachelagerten Klasse geregelt.
             * */
            String sRes;
            // Opens the port and asks the library for the bus master. A non-zero delay reported by
            // the master is applied, and because the AdditionalDelay setter reopens the port it
            // stays open. A master whose name contains "EBUW232" is registered as transformer
            // under the part of the name before the first space. If the converter type must be
            // overridden, the port is closed and the method returns ChangeConverter's result (0 or
            // -234) without the final progress update. Otherwise 1 means a master was found, and
            // the close result means none was.
            XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "SeekMaster", SystemInformation.SystemLanguage.ToString(), out sRes);

            Progress_Initialize(sRes, ProgressBarStyle.Marquee);
            Application.DoEvents();
            Application.DoEvents();

            /* Suchen nach Mastermodulen am angegeben COM-Port*/
            BusMaster bm;
            short ret = OpenCom ();            
            if (ret >= 0)
            {
                ret = Functions.SearchEasyBusMaster(out bm);
                if (bm != null)
                {
                    if (bm.AdditionalDelay != 0 || bm.OverwriteConverterType == true)
                    {
                        if (bm.AdditionalDelay != 0)
                            AdditionalDelay = bm.AdditionalDelay;
                        if (bm.Name.Contains("EBUW232"))
                        {                                
                            // The name must contain a space, because Remove is called with
                            // IndexOf(" ") and a -1 there throws.
                            ChangeTransformer(bm.Name.Remove(bm.Name.IndexOf(" ")), bm.ProductRevision, bm.SupportsRemoteInquiry);                            
                        }
                        if (bm.OverwriteConverterType == true)
                        {
                            ret = CloseCom();
                            ret = ChangeConverter((Int16)bm.ConverterType);
                            return ret;
                        }
                    }

                    Progress_Update(sRes + ": " + bm.Name + " V" + bm.ProductRevision, 100);
                    Application.DoEvents();
                }
                ret = CloseCom();
                if (bm != null)
                {
                    return 1;
                }
                else
                {
                    return ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public int InitializeNodesOnComPort()
        {
            // Runs master detection, opens the port and counts nodes with NodeSysinit. With a
            // transformer name containing "232A" it returns -67009, which the int return type can
            // hold. Each node gets an address from SearchIDAndAssignAddress and is added. Its
            // settings are then cleared: 26 channel addresses set to 255, 20 channels deleted, 20
            // help texts set to two NUL characters, 20 display times set to 0, and 4 outputs
            // deleted. Returns the node count.
            String sRes;
            XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "SeekNodes", SystemInformation.SystemLanguage.ToString(), out sRes);
           
            Progress_Initialize(sRes, ProgressBarStyle.Marquee);
            Application.DoEvents();

            InitializeMasterModulesOnComPort();

            OpenCom();
            short NumberOfModules = Functions.NodeSysinit();

            /***************************************************************************
             *****************************************************************************
             *****************************************************************************
             ******** Suche und Einpflegung der angeschlossenen EASYBUS-Knoten ***********
             *****************************************************************************
             *****************************************************************************/


            /* Und wenn Master eine NodeSysinit unterstützt, dann ist evtl. auch noch ein
             * EB3000 angeschlossen?!
             */
            if (NumberOfModules > 0)
            {
                if (TransformerName.Contains("232A"))
                    return -67009;

                XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "FoundNNodes", SystemInformation.SystemLanguage.ToString(), out sRes);
                Progress_Update(sRes.Replace("&&n&&", NumberOfModules.ToString()), 10);
                Application.DoEvents();

                for (Int16 i = 0; i < NumberOfModules; i++)
                {
                    // An exception while one node is processed is swallowed, so the remaining
                    // nodes are still handled.
                    try
                    {
                        XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "AssigningAddresses", SystemInformation.SystemLanguage.ToString(), out sRes);
                        // The number shown is 252 + ((i + 1) << 8), the same formula the
                        // background node scan probes; for i = 0 that is 508.
                        Progress_Update(sRes + " "
                                                + ((Int16)(252 + ((i + 1) << 8))).ToString(),
                                                (Int16)(i / NumberOfModules * 100));
                        Application.DoEvents();

                        Int16 i16_NeueAdresse = i;
                        int NewID;
                        // The address starts at the loop index and is passed by ref, so the node
                        // is added at whatever address the library leaves in the variable.
                        short ret = Functions.SearchIDAndAssignAddress(ref i16_NeueAdresse, out NewID);

                        if (ret >= 0)
                        {                            
                            AddNode(NewID, i16_NeueAdresse);
                        }
                        else
                        {
                            return ret;
                        }

                        /* Entfernen der Kanalbelegung */                        
                        for (Int16 j = 0; j < (Int16)26; j++)
                        {
                            XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "EB3000RemovingChannelAssignment", SystemInformation.SystemLanguage.ToString(), out sRes);
                            Progress_Update(sRes,1);
                            ret = Functions.EB3000SetChannelAddres(
                                                            i16_NeueAdresse,
                                                            (Int16)(255), j);
                            Application.DoEvents();
                        }
                        
                        /* Löschen der Kanäle */                        
                        for (Int16 j = 0; j < (Int16)20; j++)
                        {
                            ret =EASYBUSFunctions.EB3000_SpecialFunctions.DeleteChannel(i16_NeueAdresse, j);
                            Application.DoEvents();
                        }
                        
                        /* Löschen der Hilfeinformation */                        
                        for (Int16 j = 0; j < (Int16)20; j++)
                        {   
                            String IndispensableInformation = "\0" + "\0";
                            ret = Functions.EB3000SetChannelAuxDisplay(i16_NeueAdresse,
                                                                            j, ref IndispensableInformation);
                            Application.DoEvents();
                        }

                        /* Kanalanzeigezeit auf 0 setzen */                        
                        for (Int16 j = 0; j < (Int16)20; j++)
                        {
                            double DisplayTime = 0.0;
                            ret = Functions.EB3000SetChannelDisplayTime(
                                            i16_NeueAdresse,
                                            j, ref  DisplayTime);
                            Application.DoEvents();
                        }
                        
                        /* Löschen aller Schaltfunktionsinformationen */
                        for (Int16 j = 0; j < (Int16)4; j++)
                        {
                            ret = EASYBUSFunctions.EB3000_SpecialFunctions.DeleteOutput(i16_NeueAdresse, j);
                            Application.DoEvents();
                        }
                    }
                    catch (Exception)
                    {

                    }

                }
            }

            return NumberOfModules;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public short InitializeModulesOnComPort()
        {
            // Counts modules with Sysinit(255) and records count + 1 as i16_HighestAddress. For
            // each position it lets the library find an ID and assign an address starting from the
            // index, then adds the module at the resulting address. The first failed assignment
            // returns its code; otherwise the Sysinit count is returned. This method does not open
            // or close the port.
            String sRes;
            XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "ReadInModulesAndInformations", SystemInformation.SystemLanguage.ToString(), out sRes);

            Progress_Initialize(sRes, ProgressBarStyle.Marquee);
          
            Application.DoEvents();
            short Ret = Functions.Sysinit(255);

            i16_HighestAddress = (short)(Ret + 1);

            /* prüfen ob EASYBUS-Module gefunden wurden */
            if (Ret > 0)
            {
                XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "FoundNModules", SystemInformation.SystemLanguage.ToString(), out sRes);
                Progress_Update(sRes.Replace("&&n&&", Ret.ToString()), 10);
                Application.DoEvents();

                /* positive Anzahl, Module gefunden */

                for (int i = 0; i < Ret; i++)
                {
                    XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "AssigningAddresses", SystemInformation.SystemLanguage.ToString(), out sRes);

                    Progress_Update(sRes + " "
                                            + ((Int16)(i + 1)).ToString(),
                                            (Int16)(i / Ret * 100));
                    Application.DoEvents();

                    Int16 NeueAdresse = (Int16)i;
                    int NewID;
                    short AssignResult = Functions.SearchIDAndAssignAddress(ref NeueAdresse, out NewID);

                    if (AssignResult >= 0)
                    {                       
                        AddModule(NewID, NeueAdresse);
                    }
                    else
                    {
                        return AssignResult;
                    }
                }
            }
            return Ret;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public short SeekMainLevelModules()
        {
            // With nodes present, supervision and then the repeater are switched off on every node
            // before probing, and switched on again afterward; a failure while switching off
            // returns at once. A module becomes main level only if it is not yet main level or a
            // node member, its stored address equals its list position + 1 (for example the third
            // entry at address 3), and that address does not answer with -23.
            if (ModuleCount > 0)
            {
                short ret=0;
                String sRes;
                XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "SeekingMainLevelModules", SystemInformation.SystemLanguage.ToString(), out sRes);

                Progress_Initialize(sRes, ProgressBarStyle.Marquee);
                Application.DoEvents();

                /* wenn Nodes, dann Fehlersuche ein-/ausschalten */
                if (NodeCount > 0)
                {
                    ret = ÜberwachungsFunktionAusschalten();
                    if (ret < 0)
                        return ret;
                    ret = RepeaterFunktionAusschalten();
                    if (ret < 0)
                        return ret;
                }

                for (Int16 i = 0; i < ModuleCount; i++)
                {
                    Progress_Update(sRes + " [" + ((Int16)(i + 1)).ToString() + "]", (Int16)(i / ModuleCount * 100));
                    Application.DoEvents();

                    /* I) Falls das Modul immer noch auf der Ebene 1 liegt, haben wir ein EASYBUS-Subsystem gefunden!*/
                    Int16 ModulAdresse = (Int16)(i + 1);
                    int ModulNummer = Modules[i].ID_Number;
                    short ModulIndex = IsModuleAttached(ModulNummer);
                    if (!Modules[ModulIndex].IsMainLevel &&
                        !Modules[ModulIndex].IsKnotenMember &&
                        ModulAdresse == Modules[ModulIndex].Address)
                    {
                        /* Hiermit stellen wir fest, ob das zu testende Modul überhaupt noch vorhanden ist                   
                         * das interessierende Modul wurde gefunden, Ebene wird nachgetragen
                         * und nicht weiter bearbeitet.  */

                        if(EASYBUSFunctions.Functions.GetIDNumber(ModulAdresse) != -23)
                        {
                            Progress_Update(sRes + " ID:" + Conversions.GetIDNumberAsString(Modules[ModulIndex].ID_Number), (Int16)(i / ModuleCount * 100));
                            Application.DoEvents();

                            Modules[ModulIndex].IsKnotenMember = false;
                            Modules[ModulIndex].IsContainer = false;
                            Modules[ModulIndex].IsContainerMember = false;
                            Modules[ModulIndex].IsMainLevel = true;                            
                        }
                        ret = 0;
                    }
                }

                /* wenn Nodes, dann Fehlersuche ein-/ausschalten */
                if (NodeCount > 0)
                {
                    ret = ÜberwachungsFunktionAnschalten();
                    if (ret < 0)
                        return ret;
                    ret = RepeaterFunktionAnschalten();
                    return ret;
                }
                return ret;
            }
            return 0;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public short SeekSubLevelModules()
        {
            // Switches the repeater off on all nodes, then works one node at a time: it switches
            // that node's repeater on and enters every still unclassified module that answers into
            // the node's channel table at channel 0, 1, 2 and so on, then switches all repeaters
            // off again. At the end supervision and repeater are switched on twice each with short
            // pauses. The percentage is (i * 100) / NodeCount; for example, node 1 of 4 shows 25.
            short ret = 0;
            if (ModuleCount > 0)
            {
                /* wenn Nodes, dann Fehlersuche ausschalten */
                ret = RepeaterFunktionAusschalten();
                if (ret < 0)
                    return ret;
                String sRes;
                XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "SeekingSubLevelModules", SystemInformation.SystemLanguage.ToString(), out sRes);

                Progress_Initialize(sRes, ProgressBarStyle.Marquee);
                Application.DoEvents();
              
                //Es werden aber tatsächlich die Module immer einzeln hintereinander, weil an
                //einen Knoten senden kann evtl. eine Warteschlange für einen anderen Knoten unterbrechen => Fehler

                ret = 0;
                for (short i = 0; i < NodeCount; i++)
                {
                    String sRes2;

                    XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "SeekModules", ecs_Language.ToString(), out sRes2);
                    EASYBUSFunctions.Functions.GetType(Nodes[i].ID_Number, out sRes);
                    sRes = sRes + " (" + Conversions.GetIDNumberAsString(Nodes[i].ID_Number) + ") ";

                    sRes += sRes2;
                    Progress_Update(sRes, (Int16)((i * 100) / NodeCount));
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);

                    ret = RepeaterFunktionAnschalten(i);

                    Int16 ChannelCounter = 0;
                    for (Int16 j = 0; j < ModuleCount; j++)
                    {
                        /* I) Falls das Modul immer noch auf der Ebene 1 liegt, haben wir ein EASYBUS-Subsystem gefunden!*/
                        Int16 Addr = Modules[j].Address;
                        int ID = Modules[j].ID_Number;
                        short ArrayPosition = IsModuleAttached(ID);

                        if (Modules[ArrayPosition].IsMainLevel == false &&
                            Modules[ArrayPosition].IsKnotenMember == false &&
                            Modules[ArrayPosition].IsContainerMember == false &&
                               Addr == Modules[ArrayPosition].Address)
                        {
                            /* Hiermit stellen wir fest, ob das zu testende Modul überhaupt noch vorhanden ist                   
                             * das interessierende Modul wurde gefunden, Ebene wird nachgetragen
                             * und nicht weiter bearbeitet.  */

                            int forID = EASYBUSFunctions.Functions.GetIDNumber(Addr);                            
                            if (forID != -23)
                            {
                                Progress_Update(sRes + " ID:" + Conversions.GetIDNumberAsString(Modules[ArrayPosition].ID_Number), (Int16)(i / ModuleCount * 100));
                                Application.DoEvents();

                                Modules[ArrayPosition].IsKnotenMember = true;
                                Modules[ArrayPosition].IsContainer = false;
                                Modules[ArrayPosition].IsContainerMember = false;
                                Modules[ArrayPosition].IsMainLevel = false;

                                Int16 EASYBUS_ADR = Nodes[i].Address;
                                // The channel entry is written and then read back into Addr.
                                // ChannelCounter only advances for modules that answered, so
                                // channels are filled without gaps.
                                ret = Functions.EB3000SetChannelAddres(EASYBUS_ADR, Addr, ChannelCounter);
                                ret = Functions.EB3000GetChannelAddres(EASYBUS_ADR, out Addr, ChannelCounter);
                                ChannelCounter++;
                            }
                            else if (forID == -23)
                            {
                                ret = 0;
                            }
                        }
                    }

                    /* Dem Knoten/EB3000 verbieten, dem Konverter Störmeldungen zukommen zu lassen */
                    System.Threading.Thread.Sleep(10);
                    RepeaterFunktionAusschalten();
                }
            }

            /* wenn Nodes, dann Fehlersuche einschalten/ausschalten */
            if (NodeCount > 0)
            {
                System.Threading.Thread.Sleep(10);
                ret = ÜberwachungsFunktionAnschalten();
                System.Threading.Thread.Sleep(30);
                ret = ÜberwachungsFunktionAnschalten();
                if (ret < 0)
                    return ret;
                System.Threading.Thread.Sleep(10);
                ret = RepeaterFunktionAnschalten();
                System.Threading.Thread.Sleep(30);
                ret = RepeaterFunktionAnschalten();
                return ret;
            }
            return ret;        
        }

        #region SystemCheck
        /// <summary>
        /// Diese Funktion beinhaltet Unterfunktionen welche den COM-Port überprüfen
        /// und auch die angeschlossenen Module finden.
        /// </summary>
        /// <param name="SystemCheck_ComPortName">
        /// Der aktuelle COM-Port muss angegeben werden, auf dem gesucht werden soll 
        /// </param>
        /// <returns>
        /// 
        /// Bei Erfolg wird die Anzahl der gefundenen Knoten (ab Bit 10) und Module zurückgegeben als POSITIVE Zahl.
        /// 
        /// Im Fehlerfall kommt hingegen eine NEGATIVE Zahl zurück.
        /// 
        /// </returns>
        public short SystemCheck(string SystemCheck_ComPortName)
        {
            // Full detection run: open, reset nodes (0x0FFC) and modules (255), identify the
            // master from the reply at 254, count nodes with NodeSysinit, then search modules
            // directly (no nodes) or through the nodes with channel assignment, and finally link
            // the transformer's alarm module. The result packs both counts into one short: for
            // example, 2 nodes and 5 modules give (2 << 10) + 5 = 2053. Negative values are the
            // codes returned on the way.
            short Status = OpenCom();
            short ret = 0;
            int Integer = 0;
            double dbl_dummy = 0.0;
            short TransmitResult;
            
            short NodeAmount = 0;
            // This local shadows the ModuleCount property. Inside SystemCheck it holds the count
            // reported by the bus, not the length of the module list.
            short ModuleCount = 0;
            String sRes = "";
            String sResult;
            short ScanningStep = 3;
            

            #region Start des Scanning-Prozesses
            if (Status >= 0)
            {
                XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "ReadingSystemInformation", SystemInformation.SystemLanguage.ToString(), out sRes);
                Progress_Initialize(sRes + " ...", ProgressBarStyle.Marquee);

                /* Zurücksetzen aller Knoten und Busmodule */                
                Functions.Transmit(0x0FFC, EBTransmitFunktion.EB_ResetModul, ref ret, ref dbl_dummy, ref Integer);
                Functions.Transmit(255,  EBTransmitFunktion.EB_ResetModul, ref ret, ref dbl_dummy, ref Integer);


                /*********************************************************************
                *********************************************************************
                *********************************************************************
                ********    Welche Hardware ist am Rechner installiert?   ***********
                *********************************************************************
                *********************************************************************/

                /* Suchen des Mastermoduls */
                bool EB2000_Master = false;
                bool Rest_Prog_AL = false;
                bool Rest_Prog_AH = false;

                XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "SeekMaster", SystemInformation.SystemLanguage.ToString(), out sRes);
                Progress_Update(sRes, ScanningStep);
                ret = 0;
                Integer = 0;
                dbl_dummy = 0.0;

                TransmitResult = Functions.Transmit(254, EBTransmitFunktion.EB_ChangeOutputControlLineReadAddress, ref ret, ref dbl_dummy, ref Integer);
                // Both 0 and -38 count as an answer. The integer then selects the master type, and
                // the float carries a version in tenths.
                if (TransmitResult == 0 || TransmitResult == -38)
                {
                    switch (Integer)
                    {
                        /* Mastermodel ist UW232 */
                        case 52: /* Ist auch die Software des UW232A */
                            {
                                // Worked version: a float of 23 gives a major part of (short)(23 /
                                // 10.0) = 2 and a minor part of 23 - 2 * 10 = 3, so the name ends
                                // in "2.3" and the stored version is 2.3. A -38 reply registers a
                                // transformer without alarm capability; 0 registers an
                                // alarm-capable one.
                                double UW232_Version = dbl_dummy / 10.0;
                                if (TransmitResult == -38)
                                    ChangeTransformer("EBUW232" + " Version " + ((short)(dbl_dummy / 10.0)).ToString() + "."
                                                                + ((short)(dbl_dummy - ((short)(dbl_dummy / 10.0) * 10))).ToString(),
                                                                UW232_Version,
                                                                false);
                                else
                                    ChangeTransformer("EBUW232A" + " Version " + ((short)(dbl_dummy / 10.0)).ToString() + "."
                                                                    + ((short)(dbl_dummy - ((short)(dbl_dummy / 10.0) * 10))).ToString(),
                                                                UW232_Version,
                                                                true);
                                // Assigning the delay reopens the port through the property
                                // setter.
                                AdditionalDelay = 12;
                                sRes = "EBUW232A" + " Version " + ((short)(dbl_dummy / 10.0)).ToString() + "."
                                                                    + ((short)(dbl_dummy - ((short)(dbl_dummy / 10.0) * 10))).ToString();
                                break;
                            }
                        /* Mastermodul ist EB2000 */
                        case 176: 
                            {
                                EB2000_Master = true;
                                // A float below 31 counts as a plain master with converter type 0
                                // and neither Rest flag. From 31 up the master is named with its
                                // version and both flags are set; only that case reaches the
                                // dialog in the layer-1 search.
                                if (dbl_dummy < 31)
                                {
                                    Rest_Prog_AH = false;               
                                    Rest_Prog_AL = false;
                                    ChangeConverter(0);                        
                                    sRes = "EB2000";
                                }
                                else
                                {
                                    sRes = "EB2000 MC Version " + ((Int16)(dbl_dummy / 10)).ToString()
                                                      + "." + ((Int16)(dbl_dummy - ((Int16)(dbl_dummy / 10) * 10))).ToString();

                                    Rest_Prog_AH = true;
                                    Rest_Prog_AL = true;

                                    ChangeConverter(sRes, 0);                        
                                }
                                break;
                            }
                        default:
                            {
                                /* Mastermodell ist neuer EB2000 */
                                if (TransmitResult == -38)
                                {                                    
                                    // A -38 reply with an unlisted integer is still treated as
                                    // this master type, with converter type 0, Rest_Prog_AH set
                                    // and Rest_Prog_AL cleared.
                                    ChangeConverter(0);

                                    EB2000_Master = true;
                                    Rest_Prog_AH = true;
                                    Rest_Prog_AL = false;
                                    sRes = "EB2000";
                                }
                                else
                                    sRes = "?";
                                break;
                            }                            
                    }
                    
                    /* Reste löschen */
                    Functions.Transmit(0x0FFC, EBTransmitFunktion.EB_ResetModul, ref ret, ref dbl_dummy, ref Integer);
                    /* Zurücksetzen aller Knoten und Busmodule */                
                    Functions.Transmit(255,  EBTransmitFunktion.EB_ResetModul, ref ret, ref dbl_dummy, ref Integer);
                    Progress_Update("Master: " + sRes, ScanningStep);
                }



                /***************************************************************************
                *****************************************************************************
                *****************************************************************************
                ******** Suche und Einpflegung der angeschlossenen EASYBUS-Knoten ***********
                *****************************************************************************
                *****************************************************************************/
                
                XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "SeekNodes", SystemInformation.SystemLanguage.ToString(), out sRes);
                Progress_Update(sRes, ScanningStep);
                NodeAmount = Functions.NodeSysinit();                

                XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "KnotenMehrzahl", SystemInformation.SystemLanguage.ToString(), out sRes);
               
                Progress_Update(sRes + ": " + NodeAmount.ToString(), ScanningStep);
                Application.DoEvents();

                /* Wenn Knoten gefunden wurden und gleichzeitig ein EB2000 als Master
                 gefunden wurde, ist eine Weiterverarbeitung nicht möglich.*/              
                if (NodeAmount > 0)
                {
                    // Nodes together with this master type stop the run with -301. Otherwise the
                    // converter type is forced to 1, and a connected transformer gets 20 ms more
                    // delay, which again reopens the port.
                    if (EB2000_Master)
                    {
                        Progress_Finish();
                        return -301;
                    }

                    /* Ansonsten ist keine Kommunikation mit den EB3000-Modulen möglich */
                    if (ConverterType != 1)                    
                        ChangeConverter(1);
                    

                    if (IsTransformerConnected)                    
                        AdditionalDelay += 20;                    
                }
                // More than 14 nodes returns -302, and -47 from the node count returns -304, each
                // after finishing the progress.
                if (NodeAmount > 14)
                {
                    /* MAXIMAL 14 Knoten kann ein 232/24 verkraften. */
                    Progress_Finish();
                    return -302;                    
                }
                if (NodeAmount == -47)
                {
                    /* Keine Fehlermeldung sieht die Priotität von der Übertragungsfunktion
                     * beim Suchen nach EB3000-Knoten vor; da jedoch unmöglich eine Kommunikation mit Prio 2
                     * auf einem EB-Netz möglich ist, ist das ein Zeichen, dass keine EB3000-Module/Knoten vorhanden sind.
                     * 
                     * Ergo wird hier ein Abbruch gemacht.
                     */
                    Progress_Finish();
                    return -304;
                }                
                if (NodeAmount <= 0)
                {
                    /*********************************************************************
                     *********************************************************************
                     ** Wenn kein Knoten angeschlossen wurde, dann Layer-1-Suche starten **
                     *********************************************************************
                     *********************************************************************/

                    if (ConverterType == 0)
                    {
                        ModuleCount = 0;
                        /*********************************************************************
                        *********************************************************************
                        *********************************************************************
                        **********   In UW232A suchen nach an 254 angeschl. Geräten  *******
                        *********************************************************************
                        *********************************************************************/

                        if (Rest_Prog_AL && Rest_Prog_AH)
                        {
                            if (EASYBUSFunctions.ErrorReport.ShowMessageBox(EASYBUSFunctions.ErrorReport.ProgramMessages.UW232A_UserSeesNoAlarmModBusStateChangeError) == DialogResult.Yes)
                            {
                                /* Master um Fehlermeldung auszuschalten*/                                
                                ret = 0;
                                Integer = 0;
                                dbl_dummy = 0.0;
                                TransmitResult = Functions.Transmit (254, EBTransmitFunktion.EB_ResetModul, ref ret, ref dbl_dummy, ref Integer);

                                XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "EB2000Sysinit", SystemInformation.SystemLanguage.ToString(), out sRes);

                                Progress_Update(sRes + ": " + NodeAmount.ToString(), ScanningStep);
                                // This polls until the total count returns exactly 0, every 250 ms
                                // and at most 40 times (10 s), so a master that keeps answering
                                // with an error ends the search with no modules.
                                short wiederholung = 0;
                                do
                                {
                                    wiederholung++;
                                    System.Threading.Thread.Sleep(250);
                                    Application.DoEvents();
                                    TransmitResult = Functions.Transmit(254, EBTransmitFunktion.EB_GetModuleCountInTotal, ref ret, ref dbl_dummy, ref Integer);                                    
                                }
                                while (TransmitResult != 0 && wiederholung < 40);

                                if (TransmitResult >= 0)
                                {
                                    ModuleCount = (Int16)Integer;
                                    
                                    XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "Module", SystemInformation.SystemLanguage.ToString(), out sRes);
                                    Progress_Update(sRes + ": " + ModuleCount.ToString(), ScanningStep);
                                    TransmitResult = Functions.Transmit(254, EBTransmitFunktion.EB_DipSwitch, ref ret, ref dbl_dummy, ref Integer);

                                    // Bits 0xC000 of the DIP-switch value abort with -47 and an
                                    // error box. For example, a value of 0x8000 has one of these
                                    // bits set.
                                    if (TransmitResult >= 0 && ((Int16)Integer & 0xC000) > 0)
                                    {
                                        /* upper addresses are being used; it was necessary to block them */
                                        ModuleCount = 0;
                                        Progress_Finish();
                                        EASYBUSFunctions.ErrorReport.ShowMessageBox(EASYBUSFunctions.ErrorReport.ProgrammErrors.EASYBUS_EB2000NotReadyForUsageOnEBUW232AUpperAddressArea);
                                        return -47;
                                    }
                                }
                            }
                            else
                            {
                                Progress_Finish();
                                EASYBUSFunctions.ErrorReport.ShowMessageBox(EASYBUSFunctions.ErrorReport.ProgrammErrors.EASYBUS_EB2000ModBusIsNotInConverterMode);
                                return -47;
                            }
                        }

                        if (ModuleCount > 0)
                        {
                            // Status is reused as the loop variable here. Every address from 1 to
                            // the reported count that answers with an ID is added at that address
                            // and then reset.
                            for (Status = 1; Status <= ModuleCount; Status++)
                            {
                                TransmitResult = Functions.Transmit(Status, EBTransmitFunktion.EB_GetID, ref ret, ref dbl_dummy, ref Integer);

                                if (TransmitResult >= 0)
                                {
                                    int ModuleID = Integer;
                                    AddModule(ModuleID, Status);
                                    TransmitResult = Functions.Transmit(Status, EBTransmitFunktion.EB_ResetModul, ref ret, ref dbl_dummy, ref Integer);
                                }
                            }
                        }
                    }
                    else
                    {

                        /*********************************************************************
                        *********************************************************************
                        *********************************************************************
                        *******    In EB Bussystem direkt verbunden Geräte suchen    ********
                        *********************************************************************
                        *********************************************************************/
                        
                        ModuleCount = Functions.Sysinit(255);
                        Application.DoEvents();
                        
                        /* Fehlermeldung auslesen */
                        if (ModuleCount == -47)
                        {
                            ret = 0;
                            Integer = 0;
                            dbl_dummy = 0.0;

                            /* Additionaldelay erhöhen */
                            AdditionalDelay += 55;
                                                        
                            /* COM-Port reseten */
                            TransmitResult = Functions.Transmit (254, EBTransmitFunktion.EB_ResetModul, ref ret, ref dbl_dummy, ref Integer);

                            TransmitResult = Functions.Transmit(255, EBTransmitFunktion.EB_ResetModul, ref ret, ref dbl_dummy, ref Integer);
                            
                            /* Warten bis Ruhe im System ist. */
                            System.Threading.Thread.Sleep(0);
                            Application.DoEvents();
                            
                            /* Nochmalige Sysinit. */
                            ModuleCount = Functions.Sysinit(255);
                            Application.DoEvents();
                        }
                            
                        if (ModuleCount < 0)
                        {
                            Progress_Finish();
                            return -305; // Fehler beim Suchvorgang entdeckt
                        }

                        XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "Module", SystemInformation.SystemLanguage.ToString(), out sRes);

                        Progress_Update(sRes + ": " + ModuleCount.ToString(), ScanningStep);
                        for (Status = 0; Status < ModuleCount; Status++)
                        {
                            Integer = Functions.EBReadID(Status);
                            AddModule(Integer, (Int16)(Status + 1));
                            Application.DoEvents();
                        }

                        TransmitResult = Functions.Transmit(255,(short)EBTransmitFunktion.EB_ResetModul, ref ret, ref dbl_dummy, ref Integer);
                    }
                }
                else
                {
                    /*********************************************************************
                    *********************************************************************
                    *********************************************************************
                    *******   EASYBUS-Knoten vorhanden, welche "Repeater" und    ********
                    *******   "Abschalten von Meldungen" können, umfangreicher   ********
                    *******   Einlese- und Zuweisungsakt benötigt                ********
                    *********************************************************************
                    *********************************************************************/

                    /* Den Master auf Parkadresse setzen */
                    TransmitResult = Functions.Transmit(255, EBTransmitFunktion.EB_ResetModul, ref ret, ref dbl_dummy, ref Integer);

                    for (short NodeIndex = 0; NodeIndex < NodeAmount; NodeIndex++)
                    {
                        AddNode(Functions.EBReadID(NodeIndex), (Int16)(508 + NodeIndex));
                        Application.DoEvents();   
                    }

                    /* EB3000-Fehlersuche einschalten */
                    TransmitResult = RepeaterFunktionAnschalten();

                    /* EBUW232-Überwachung deaktivieren */
                    TransmitResult = ÜberwachungsFunktionAusschalten();

                    /* Die Knoten auf Parkadresse setzen */
                    TransmitResult = AufParkadresseSetzen();
                    XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "SeekModules", SystemInformation.SystemLanguage.ToString(), out sRes);

                    Progress_Update(sRes + "... ", ScanningStep);
                    ModuleCount = Functions.Sysinit(255);

                    XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "Module", SystemInformation.SystemLanguage.ToString(), out sRes);
                    Progress_Update(sRes + ": " + ModuleCount.ToString(), ScanningStep);
                   
                    Application.DoEvents();

                    if (ModuleCount < 0)
                    {
                        Progress_Finish();
                        return -305; // Fehler beim Suchvorgang entdeckt
                    }

                    if (ModuleCount > 0)
                    {
                        for (Status = 0; Status < ModuleCount; Status++)
                        {
                            Integer = Functions.EBReadID(Status);
                            AddModule(Integer, (Int16)(Status + 1));

                            XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "ReadingIDNumbers", SystemInformation.SystemLanguage.ToString(), out sRes);
                            Progress_Update(sRes + ": " + EASYBUSFunctions.Conversions.GetIDNumberAsString(Integer) +  ModuleCount.ToString(), ScanningStep);
                            Application.DoEvents();                                               
                        }

                        //Adressen werden neu gesetzt, Module einzeln angesteuert
                        TransmitResult = SetAddresses();
                        TransmitResult = OpenCom();

                        /* EB3000-Fehlersuche ausschalten */
                        /* EBUW232-Überwachung aktivieren */
                        TransmitResult = RepeaterFunktionAusschalten();
                        TransmitResult = ÜberwachungsFunktionAnschalten();

                        // With repeaters off, every address from 1 to the count is asked for its
                        // ID. Modules that answer are marked main level and initialized; modules
                        // that do not are marked uninitialized, so the per-node pass below can
                        // assign them.
                        for (Status = 0; Status < ModuleCount; Status++)
                        {                                       
                            XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "SeekModules", SystemInformation.SystemLanguage.ToString(), out sResult);
                            sRes = sResult;
                            XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "MainLevel", SystemInformation.SystemLanguage.ToString(), out sResult);
                            sRes = sRes + "(" + sResult + ") ... "+ "[" + Status.ToString() + "]";
                            Progress_Update(sRes, ScanningStep);
                            Application.DoEvents();

                            TransmitResult = Functions.Transmit((Int16)(Status + 1), EBTransmitFunktion.EB_GetID, ref ret, ref dbl_dummy, ref Integer);
                            int ModuleID = -1;
                            short ModulePosition = -1;
                            if (TransmitResult >= 0)
                            {
                                /* ID des angeschlossenen EASYBUS-Moduls */
                                ModuleID = Integer;
                                
                                ModulePosition = IsModuleAttached(ModuleID);
                                if (ModulePosition >= 0)
                                {
                                    Modules[ModulePosition].IsMainLevel = true;
                                    Modules[ModulePosition].IsInitialized = true;                                                                        
                                }
                            }
                            else
                            {
                                // The module is looked up by its expected address, and the index
                                // is used without a check, so a module must be listed at every
                                // address from 1 to the count.
                                ModuleID = GetModuleID((Int16)(Status + 1));
                                ModulePosition = IsModuleAttached(ModuleID);

                                Modules[ModulePosition].IsInitialized = false;
                            }
                        }

                        /* nur aktivierte EB3000-Knoten können hinzugefügt werden */
                        for (short NodeIndex = 0; NodeIndex < NodeAmount; NodeIndex++)
                        {
                            XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "InitializingNodes", SystemInformation.SystemLanguage.ToString(), out sRes);
                            Progress_Update(sRes, ScanningStep);
                            Application.DoEvents();

                            /* EB3000-Fehlersuche einschalten */
                            TransmitResult = RepeaterFunktionAnschalten(NodeIndex);

                            /* Alarmausgang setzen, Dieser muss zuerst sein, ansonsten 
                             * steht den Relais der Adresszyklus für den anderen Kanal nicht zur Verfügung.
                             * */
                            for (Status = 1; Status <= 26; Status++)
                            {
                                XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "AssigningNodeSwitchingFunction", SystemInformation.SystemLanguage.ToString(), out sRes);
                                Progress_Update(sRes + " #" + Status.ToString(), ScanningStep);

                                dbl_dummy = 74752 + Status; // Reserve Alarm
                                Integer = 255;
                                TransmitResult = Functions.Transmit(Nodes[NodeIndex].Address, (short)EBTransmitFunktion.EB_208, ref ret, ref dbl_dummy, ref Integer);
                            }

                            /* Kanal füllung mit Daten stattfinden. */
                            int channel = 1;
                            for (Int16 i = 0; i < ModuleCount; i++)
                            {                                
                                TransmitResult = Functions.Transmit((Int16)(i + 1), (short)EBTransmitFunktion.EB_GetID, ref ret, ref dbl_dummy, ref Integer);
                                // -26 causes a wait of four times 50 ms, pumping messages in
                                // between, followed by one retry. A second -26 just skips that
                                // module.
                                if (TransmitResult == -26)
                                { /* BusyError  */                               
                                    System.Threading.Thread.Sleep(50);
                                    Application.DoEvents();
                                    System.Threading.Thread.Sleep(50);
                                    Application.DoEvents();
                                    System.Threading.Thread.Sleep(50);
                                    Application.DoEvents();
                                    System.Threading.Thread.Sleep(50);
                                    Application.DoEvents();
                                   
                                    TransmitResult = Functions.Transmit((Int16)(i + 1), (short)EBTransmitFunktion.EB_GetID, ref ret, ref dbl_dummy, ref Integer);
                                }
                                
                                Application.DoEvents();

                                if (TransmitResult >= 0)
                                {
                                   /* ID des angeschlossenen EASYBUS-Moduls */
                                   int ModuleID = Integer;

                                   /* Modulpostion im Array */
                                   short ModulePosition = IsModuleAttached(ModuleID);

                                   if (ModulePosition >= 0)
                                   {
                                       XML_Helper_Functions.GetLabelFromXMLFile(SystemInformation.XML_Path + "HauptMenü.XML", "ZugewiesenesModul", SystemInformation.SystemLanguage.ToString(), out sRes);
                                       sRes = sRes + " " + EASYBUSFunctions.Conversions.GetIDNumberAsString(ModuleID);
                                       Progress_Update(sRes, ScanningStep);

                                        /* Testen ob das Modul vom Scanning-Prozess schon weiter oben bearbeitet wurde */
                                       if (!Modules[ModulePosition].IsInitialized)
                                       {
                                            /* ja, Modul wurde noch nicht zugewiesen. */
                                            Modules[ModulePosition].IsMainLevel = false;
                                            Modules[ModulePosition].IsKnotenMember = true;
                                            Modules[ModulePosition].IsInitialized = true;

                                            /* Modul dem Knoten zuweisen */
                                            int EB3000_ID = Nodes[NodeIndex].ID_Number;
                                            if (EB3000_ID >= 0)
                                            {
                                                Nodes[NodeIndex].AttachModuleToEB3000(Modules[ModulePosition]);
                                                AttachModuleToNode(EB3000_ID, ModuleID);

                                                /* Alarmausgang setzen */
                                                dbl_dummy = 74752 + channel; // Reserve Alarm
                                                Integer = Modules[ModulePosition].Address;
                                                TransmitResult = Functions.Transmit(Nodes[NodeIndex].Address, (short)EBTransmitFunktion.EB_208, ref ret, ref dbl_dummy, ref Integer);

                                                channel++;
                                            }
                                       }
                                    }
                                }
                            }
                            /* EB3000-Fehlersuche ausschalten */
                            TransmitResult = RepeaterFunktionAusschalten();
                        }
                    }
                    // Scanning und somit auch Initialisierung abgeschlossen.
                    TransmitResult = Functions.Transmit(255, (short)EBTransmitFunktion.EB_ResetModul, ref ret, ref dbl_dummy, ref Integer);
                    TransmitResult = RepeaterFunktionAnschalten();
                }
            }
            #endregion
            // After the scan, a connected alarm-capable transformer is linked to whatever module
            // currently holds its control line, provided the reply names a positive ID.
            if (IsTransformerConnected && IsTransformerAlarmCapable)
            {
                int ID;
                short Address;
                if(GetEBUWAttachedModule(out ID, out Address) >= 0)
                {
                    if(ID > 0)                    
                        AddAlarmModuleToTransformer(ID);                   
                }
            }

            return (short)(  ( NodeAmount << 10) + ModuleCount);
        }
        #endregion

        #region Fehlersuchfunktion am Knoten
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public short RepeaterFunktionAnschalten()
        {
            // For each node, the node is addressed by its ID with up to 4 attempts until the
            // result is non-negative. Then EB_160_A4_ControlLogicalInterface is sent. The four
            // switch methods differ only in the values sent: repeater on uses float 0x0100 with
            // integer 0, repeater off 0x0100 with 1, supervision off 0x0101 with 1, and
            // supervision on 0x0101 with 0. The first failed switch telegram returns its code and
            // skips the remaining nodes.
            for (int i = 0; i < NodeCount; i++)
            {
                Int16 ret;
                short priority = 0;
                int dummy = 0;
                double dbl_dummy = 0;
                
                // Records in ErrorReport which step is running before each library call; the value
                // is changed again before the switch telegram.
                EASYBUSFunctions.ErrorReport.ErrorInFunctionCall = EASYBUSFunctions.ErrorReport.ProgrammFunctions.Masteradress;

                short wiederholung = 0;
                do
                {
                    wiederholung++;     
                    dummy = Nodes[i].ID_Number; //Masteradresse
                    ret = Functions.Transmit(Nodes[i].Address, EBTransmitFunktion.EB_SetAddressFromID,
                                             ref priority, ref dbl_dummy, ref dummy);
                    Application.DoEvents();
                }
                while (ret < 0 && wiederholung < 4);

                /* alle Schnittstellen aktivieren */
                dummy = 0;
                dbl_dummy = 0x0100;
                EASYBUSFunctions.ErrorReport.ErrorInFunctionCall = EASYBUSFunctions.ErrorReport.ProgrammFunctions.TransformerAlarmmodulAdress;
                ret = Functions.Transmit(Nodes[i].Address, EBTransmitFunktion.EB_160_A4_ControlLogicalInterface,
                                         ref priority, ref dbl_dummy, ref dummy);            
                if (ret < 0)
                    return ret;
            }
            return 0;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        public short RepeaterFunktionAnschalten(short Index)
        {
            // Single-node version for the node at Index. There is no bounds check, so Index must
            // be less than NodeCount.
            short i = Index;
            Int16 ret;
            short priority = 0;
            int dummy = 0;
            double dbl_dummy = 0;

            EASYBUSFunctions.ErrorReport.ErrorInFunctionCall = EASYBUSFunctions.ErrorReport.ProgrammFunctions.Masteradress;

            short wiederholung = 0;
            do
            {
                wiederholung++;
                dummy = Nodes[i].ID_Number; //Masteradresse
                ret = Functions.Transmit(Nodes[i].Address, EBTransmitFunktion.EB_SetAddressFromID,
                                         ref priority, ref dbl_dummy, ref dummy);
                Application.DoEvents();
            }
            while (ret < 0 && wiederholung < 4);

            /* alle Schnittstellen aktivieren */
            dummy = 0;
            dbl_dummy = 0x0100;
            EASYBUSFunctions.ErrorReport.ErrorInFunctionCall = EASYBUSFunctions.ErrorReport.ProgrammFunctions.TransformerAlarmmodulAdress;

            ret = Functions.Transmit(Nodes[i].Address, EBTransmitFunktion.EB_160_A4_ControlLogicalInterface,
                                     ref priority, ref dbl_dummy, ref dummy);

            if (ret < 0)
            {
                return ret;
            }
            return 0;
        }

        /// <summary>
        /// Diese Methode schaltet vom Hauptbus aus den Repeaterausgang der EB3000 aus.
        /// </summary>
        /// <returns>
        /// Bei Fehler wird ein negativer Wert retourniert.
        /// Ansonsten kommt 0 zurück.
        /// </returns>
        public short RepeaterFunktionAusschalten()
        {
            // Repeater off for every node, with the same addressing retries. The integer 1 with
            // float 0x0100 is the only difference from the switch-on telegram.
            for (int i = 0; i < NodeCount; i++)
            {
                Int16 ret;
                short priority = 0;
                int dummy = 0;
                double dbl_dummy = 0;

                EASYBUSFunctions.ErrorReport.ErrorInFunctionCall = EASYBUSFunctions.ErrorReport.ProgrammFunctions.Masteradress;

                short wiederholung = 0;
                do
                {
                    wiederholung++;
                    dummy = Nodes[i].ID_Number; //Masteradresse
                    ret = Functions.Transmit(Nodes[i].Address, EBTransmitFunktion.EB_SetAddressFromID,
                                             ref priority, ref dbl_dummy, ref dummy);
                    Application.DoEvents();
                }
                while (ret < 0 && wiederholung < 4);

                /* alle Schnittstellen deaktivieren */
                EASYBUSFunctions.ErrorReport.ErrorInFunctionCall = EASYBUSFunctions.ErrorReport.ProgrammFunctions.TransformerAlarmmodulSwitchOff;

                dummy = 1;
                dbl_dummy = 0x0100;
                ret = Functions.Transmit(Nodes[i].Address, EBTransmitFunktion.EB_160_A4_ControlLogicalInterface,
                                         ref priority, ref dbl_dummy, ref dummy);
                if (ret < 0)
                {
                    return ret;
                }
            }
            return 0;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        public short RepeaterFunktionAusschalten(short Index)
        {
            // Single-node repeater off. Unlike the other switch methods it does not update
            // ErrorReport.ErrorInFunctionCall.
            Int16 ret;
            short priority = 0;
            int dummy = 0;
            double dbl_dummy = 0;

            short wiederholung = 0;
            do
            {
                wiederholung++;
                dummy = Nodes[Index].ID_Number; //Masteradresse
                ret = Functions.Transmit(Nodes[Index].Address, EBTransmitFunktion.EB_SetAddressFromID,
                                         ref priority, ref dbl_dummy, ref dummy);
                Application.DoEvents();
            }
            while (ret < 0 && wiederholung < 4);

            dummy = 1;
            dbl_dummy = 0x0100;
            ret = Functions.Transmit(Nodes[Index].Address, EBTransmitFunktion.EB_160_A4_ControlLogicalInterface,
                                     ref priority, ref dbl_dummy, ref dummy);
            if (ret < 0)
            {
                return ret;
            }
            return 0;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public short ÜberwachungsFunktionAusschalten()
        {
            // Supervision off for every node, float 0x0101 with integer 1, after the usual
            // addressing retries.
            for (int i = 0; i < NodeCount; i++)
            {
                Int16 ret;
                short priority = 0;
                int dummy = 0;
                double dbl_dummy = 0;
                EASYBUSFunctions.ErrorReport.ErrorInFunctionCall = EASYBUSFunctions.ErrorReport.ProgrammFunctions.Masteradress;

                short wiederholung = 0;
                do
                {
                    wiederholung++;
                    dummy = Nodes[i].ID_Number; //Masteradresse
                    ret = Functions.Transmit(Nodes[i].Address, EBTransmitFunktion.EB_SetAddressFromID,
                                             ref priority, ref dbl_dummy, ref dummy);
                    Application.DoEvents();
                }
                while (ret < 0 && wiederholung < 4);

                /* alle Schnittstellen deaktivieren: Repeater = 0; error = 1 */
                EASYBUSFunctions.ErrorReport.ErrorInFunctionCall = EASYBUSFunctions.ErrorReport.ProgrammFunctions.TransformerAlarmmodulSwitchOff;

                dummy = 1;
                dbl_dummy = 0x0101;
                ret = Functions.Transmit(Nodes[i].Address, EBTransmitFunktion.EB_160_A4_ControlLogicalInterface,
                                         ref priority, ref dbl_dummy, ref dummy);
                if (ret < 0)
                {
                    return ret;
                }
            }
            return 0;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public short ÜberwachungsFunktionAnschalten()
        {
            // Supervision on for every node, float 0x0101 with integer 0. SeekSubLevelModules
            // calls this twice in a row with a pause in between.
            for (int i = 0; i < NodeCount; i++)
            {
                Int16 ret;

                short priority = 0;
                int dummy = 0;
                double dbl_dummy = 0;
                EASYBUSFunctions.ErrorReport.ErrorInFunctionCall = EASYBUSFunctions.ErrorReport.ProgrammFunctions.Masteradress;

                short wiederholung = 0;
                do
                {
                    wiederholung++;
                    dummy = Nodes[i].ID_Number; //Masteradresse
                    ret = Functions.Transmit(Nodes[i].Address, EBTransmitFunktion.EB_SetAddressFromID,
                                             ref priority, ref dbl_dummy, ref dummy);
                    Application.DoEvents();
                }
                while (ret < 0 && wiederholung < 4);

                /* alle Schnittstellen aktivieren */
                dummy = 0;
                dbl_dummy = 0x0101;
                EASYBUSFunctions.ErrorReport.ErrorInFunctionCall = EASYBUSFunctions.ErrorReport.ProgrammFunctions.TransformerAlarmmodulSwitchOn;

                ret = Functions.Transmit(Nodes[i].Address, EBTransmitFunktion.EB_160_A4_ControlLogicalInterface,
                                         ref priority, ref dbl_dummy, ref dummy);
                if (ret < 0)
                {
                    return ret;
                }
            }
            return 0;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private short AufParkadresseSetzen()
        {
            // Sends each node's ID with EB_SetAddressFromID to 0x0FFC, the same address used for
            // node resets, without retries; the first failure stops the loop.
            for (int i = 0; i < NodeCount; i++)
            {
                short priority = 0;
                int dummy = 0;
                double dbl_dummy = 0;
                EASYBUSFunctions.ErrorReport.ErrorInFunctionCall = EASYBUSFunctions.ErrorReport.ProgrammFunctions.Masteradress;

                dummy = Nodes[i].ID_Number; //Masteradresse
                
                Int16 ret = Functions.Transmit(0x0FFC, EBTransmitFunktion.EB_SetAddressFromID,
                                               ref priority, ref dbl_dummy, ref dummy);
                if (ret < 0)
                {
                    return ret;
                }
            }
            return 0;
        }
        #endregion

        #region Finde Modul in EB3000 Anzeigespeicher

        /// <summary>
        /// Asks the library, node by node, whether the module address is registered. On true, the
        /// outputs name the node's address and the memory location. On false the address output
        /// holds the last node checked (0 if there are no nodes), and the memory location is
        /// whatever the library left, starting from -1.
        /// </summary>
        public bool IsModuleRegisteredToAnyEB3000(Int16 param_i16_ModuleAddress, out Int16 out_i16_EB3000Address, out Int16 out_i16_EB3000MemoryLocation)
        {
            out_i16_EB3000Address = 0;
            out_i16_EB3000MemoryLocation = -1;

            for (short i = 0; i < NodeCount; i++)
            {
                out_i16_EB3000Address = Nodes[i].Address;
                if(EASYBUSFunctions.Functions.EB3000IsModuleRegistered(out_i16_EB3000Address,param_i16_ModuleAddress, ref out_i16_EB3000MemoryLocation))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
        /* folgende Klasse wird zur Übergabe im Scanning-Prozess benötigt */
        public class ModuleFound
        {
            /// <summary>
            /// Payload passed as UserState from the background workers to their ProgressChanged
            /// handlers. ScanForModules uses an ID of 0 to report an address that did not answer.
            /// </summary>
            public int ID;
            public Int16 Address;
            public ModuleFound(int param_IDNumber, short param_Address)
            {
                ID = param_IDNumber;
                Address = param_Address;                
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public class BackgroundFunctions
        {
            #region ScanForNodes

            public class ScanForNodes
            {
                /// <summary>
                /// The worker reaches the port only through these delegates.
                /// StartProcessInBackground starts the worker only when OpenCom, CloseCom and
                /// AddNode are all set; Progress_Update is not part of that check, and the port
                /// assigns it after the start.
                /// </summary>
                public delegate short dlg_AddNode(int param_i32_IDNumber, Int16 param_i16_Address);
                private dlg_AddNode AddNode;
                public dlg_AddNode SetAddNode { set { AddNode = value; } }

                /* Communikationsmittel mit dem EASYBUS-System*/
                public delegate short dlg_OpenCom();
                private dlg_OpenCom OpenCom;
                public dlg_OpenCom SetOpenCom { set { OpenCom = value; } }

                public delegate short dlg_CloseCom();
                private dlg_CloseCom CloseCom;
                public dlg_CloseCom SetCloseCom { set { CloseCom = value; } }

                /* Darstellung des Prozessfortschritts */
                public delegate void dlg_Progress_Update(string param_str_ProgressText, Int16 param_i16_ProgressPercentage);
                private dlg_Progress_Update Progress_Update;
                public dlg_Progress_Update SetProgress_Update { set { Progress_Update = value; } }

                #region klassenbasierte Eigenschaften

                /// <summary>
                /// Nodes receives the worker's final result from the finished handler: the number
                /// of nodes found or a negative code.
                /// </summary>
                private BackgroundWorker bgw;
                public Int16 Nodes;


                #endregion
                /// <summary>
                /// Methode, um eine Rückmeldung von einem Prozess im Hintergrund zu erhalten.
                /// </summary>        
                private void RaiseEvent(EventHandler e, object o)
                {
                    // Copy to a temporary variable to be thread-safe
                    EventHandler tmpEvent = e;

                    // Runs from RunWorkerCompleted; the message pump after the call lets the UI
                    // process what the handler changed.
                    if (tmpEvent != null)
                    {

                        tmpEvent(o, null);
                        Application.DoEvents();

                    }
                }

                /// <summary>
                /// 
                /// </summary>
                public ScanForNodes()
                {
                    // The worker and its handlers are created here, so each ScanForNodes instance
                    // owns exactly one BackgroundWorker.
                    InitializeComponents();
                }

                /// <summary>
                /// Stößt die Inititalisierung der Hintergrundfunktion an.
                /// </summary>
                private void InitializeComponents()
                {
                    InitializeBackgroundWorker();
                    
                    ErrorCode = 0;
                    _b_ProcessFinished = false;
                    _b_ProcessRunning = false;
                }

                /// <summary>
                /// 
                /// </summary>
                private void InitializeBackgroundWorker()
                {
                    // DoWork runs on a thread-pool thread, while ProgressChanged and
                    // RunWorkerCompleted are posted to the thread that started the worker when
                    // that thread has a Windows Forms context. That is why AddNode runs on the
                    // caller's thread.
                    bgw = new BackgroundWorker();
                    bgw.WorkerReportsProgress = true;
                    bgw.WorkerSupportsCancellation = true;
                    bgw.DoWork += new DoWorkEventHandler(DoWork);
                    bgw.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
                    bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
                }

                /// <summary>
                /// Abschlussbroadcasting, sobald die Funktion keine Arbeit mehr hat
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
                {
                    // e.Cancelled is true only when DoWork sets e.Cancel; CancelAsync alone only
                    // sets CancellationPending, so the error codes arrive through e.Result here.
                    // The finished event, which sets Nodes, is raised before ProcessRunning
                    // becomes false, which the polling loop relies on.
                    short ret = -1;
                    if (e.Cancelled == false)
                        ret = Convert.ToInt16(e.Result);

                    RaiseEvent(evh_ProgressFinished, ret);

                    _b_ProcessRunning = false;
                    _b_ProcessFinished = true;
                }

                /// <summary>
                /// Broadcasting, sobald die Funktion ein UI/Seitenrefreshing benötigt.
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void ProgressChanged(object sender, ProgressChangedEventArgs e)
                {
                    // The "SeekNodes" label is loaded into both strings, so the text reads
                    // "<SeekNodes> <ID> <SeekNodes>(address + 1)"; for example, a node at 508
                    // shows 509. The node is then added through the port's AddNode.
                    String sRes;
                    XML_Helper_Functions.GetLabelFromXMLFile
                        (EASYBUSCommands.SystemInformation.XML_Path + "HauptMenü.XML", "SeekNodes",
                         EASYBUSCommands.SystemInformation.SystemLanguage.ToString(), out sRes);

                    String sRes2;
                    XML_Helper_Functions.GetLabelFromXMLFile
                            (EASYBUSCommands.SystemInformation.XML_Path + "HauptMenü.XML", "SeekNodes",
                             EASYBUSCommands.SystemInformation.SystemLanguage.ToString(), out sRes2);

                    Progress_Update(sRes2 + " " + Conversions.GetIDNumberAsString(
                                                                (e.UserState as ModuleFound).ID) + " " + sRes +
                                                                "(" + ((Int16)((e.UserState as ModuleFound).Address + 1)).ToString() +
                                                                ")", 3);
                    AddNode((e.UserState as ModuleFound).ID, (e.UserState as ModuleFound).Address);                    
                }


                /// <summary>
                /// 
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void DoWork(object sender, DoWorkEventArgs e)
                {
                    // The result starts at -23. The loop probes 14 addresses computed as 252 +
                    // ((index + 1) << 8): 508 for index 0, 764 for index 1, up to 3836 for index
                    // 13, all within Int16. A hit raises the count, stores it as result and
                    // reports it. -25, -26 and -14 stop the scan with that code as result. Any
                    // other miss stores the code and continues, unless the break flag ends the
                    // scan on -23.
                    e.Result = -23;
                    bool param_b_BreakAfterAddressHasNotRespond = Convert.ToBoolean(e.Argument);

                    Int16 AddressIndex = 0;
                    Int16 AddressCounter = 0;

                    Int16 Status = 0;
                    Status = OpenCom();
                    if (Status < 0) //System ist blockiert
                    {
                        CloseCom();
                        e.Result = Status;
                    }

                    int Integer = 0;
                    Int16 Priority = 0;
                    double Float = 0.0;
                    EASYBUSFunctions.Functions.SetAdditionalDelayTime(privAdditionalDelay);
                    EASYBUSFunctions.Functions.Transmit(0x0FFC, EBTransmitFunktion.EB_ResetModul, ref Priority, ref Float, ref Integer);

                    // This 500 ms pause comes before the first probe on every run, including one
                    // whose OpenCom failed.
                    System.Threading.Thread.Sleep(500);
                    for (; AddressIndex < 14; AddressIndex++)
                    {
                        Int32 NewID = EASYBUSFunctions.Functions.GetIDNumber((Int16)(252 + ((AddressIndex + 1) << 8)));
                        if (NewID >= 0)
                        {
                            AddressCounter++;
                            e.Result = AddressCounter;
                            bgw.ReportProgress(0, new ModuleFound(NewID, (Int16)(252 + ((AddressIndex + 1) << 8))));                            
                        }
                        else
                        {
                            if (param_b_BreakAfterAddressHasNotRespond == true && NewID == -23)
                                break;
                            if ((Int16)NewID == -25)
                            {
                                bgw.CancelAsync();
                                e.Result = NewID;
                                Application.DoEvents();
                                break;
                            }
                            if ((Int16)NewID == -26)
                            {
                                bgw.CancelAsync();
                                e.Result = NewID;
                                Application.DoEvents();
                                break;
                            }
                            if ((Int16)NewID == -14)
                            {
                                bgw.CancelAsync();
                                e.Result = NewID;
                                Application.DoEvents();
                                break;
                            }
                            e.Result = (Int16)NewID;
                        }                                               
                    }
                    Status = CloseCom();
                    if (Status < 0) //System ist blockiert
                    {
                        CloseCom(); //schließen und nochmalig öffnen
                        e.Result = Status;
                    }
                    // A result still at -23 (no hit, or a last probe that answered -23) is
                    // replaced by the count. For example, two hits followed by silence give 2.
                    try
                    {
                        if (Convert.ToInt16(e.Result) == -23)
                            e.Result = AddressCounter;

                    }
                    catch (Exception)
                    {

                    }
                }

                /// <summary>
                /// Broadcasting for progressupdate
                /// </summary>
                public event EventHandler evh_ProgressUpdate;

                /// <summary>
                /// Broadcasting for progress-finish
                /// </summary>
                public event EventHandler evh_ProgressFinished;

                /// <summary>
                /// Startet den Hintergrundprozess
                /// </summary>
                /// <returns></returns>
                public void StartProcessInBackground(bool param_b_BreakAfterAddressHadNotRespond, int inAdditionalDelay)
                {
                    // Marks the process running before the start, and attaches the finished
                    // handler right after it. The worker's 500 ms wait means completion cannot
                    // arrive before the handler is in place.
                    privAdditionalDelay = inAdditionalDelay;
                    _b_ProcessRunning = true;
                    _b_ProcessFinished = false;
                    if (CloseCom != null && OpenCom != null && AddNode != null)
                        bgw.RunWorkerAsync(param_b_BreakAfterAddressHadNotRespond);
                    evh_ProgressFinished += new EventHandler(ScanForNodes_evh_ProgressFinished);
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);

                }

                /// <summary>
                /// 
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void ScanForNodes_evh_ProgressFinished(object sender, EventArgs e)
                {
                    // The handler detaches itself, so each run adds and removes exactly one
                    // subscription. The sender is the boxed short result from RunWorkerCompleted.
                    evh_ProgressFinished -= new EventHandler(ScanForNodes_evh_ProgressFinished);
                    Nodes = Convert.ToInt16(sender);
                }

                #region Eigenschaften

                /// <summary>
                /// Prüfen ob Hintergrundprozess abgeschlossen ist.
                /// </summary>
                public bool ProcessFinished { get { return _b_ProcessFinished; } }

                /// <summary>
                /// Prüfen ob Hintergrundprozess aktiv ist.
                /// </summary>
                public bool ProcessRunning { get { return _b_ProcessRunning; } }

                /* Fehlercode des Prozesses wird über die Eigenschaften bereitgestellt */
                /// <summary>
                /// 
                /// </summary>
                public Int16 Error
                {
                    // Positive values are ignored by the setter, so ErrorCode only ever holds 0 or
                    // a negative code.
                    get
                    {
                        return ErrorCode;
                    }
                    set
                    {
                        if (value <= 0)
                            ErrorCode = value;
                    }
                }
                private Int16 ErrorCode;
                private int privAdditionalDelay;
                private bool _b_ProcessFinished;
                private bool _b_ProcessRunning;
                #endregion
                
            }
            #endregion
            #region Neue Scanning-Prozesse als Hintergrundfunktion

            /// <summary>
            /// Module-scan counterpart to ScanForNodes. Besides the count it records whether a
            /// module answered after a silent address.
            /// </summary>
            public class ScanForModules
            {
                private int privAdditionalDelay;
                /* Darstellung der Informationen */
                public delegate short dlg_AddModule(int param_i32_IDNumber, Int16 param_i16_Address);
                private dlg_AddModule AddModule;
                public dlg_AddModule SetAddModule { set { AddModule = value; } }

                /* Communikationsmittel mit dem EASYBUS-System*/
                public delegate short dlg_OpenCom();
                private dlg_OpenCom OpenCom;
                public dlg_OpenCom SetOpenCom { set { OpenCom = value; } }

                public delegate short dlg_CloseCom();
                private dlg_CloseCom CloseCom;
                public dlg_CloseCom SetCloseCom { set { CloseCom = value; } }

                /* Darstellung des Prozessfortschritts */
                public delegate void dlg_Progress_Update(string param_str_ProgressText, Int16 param_i16_ProgressPercentage);
                private dlg_Progress_Update Progress_Update;
                public dlg_Progress_Update SetProgress_Update { set { Progress_Update = value; } }

                #region klassenbasierte Eigenschaften

                private BackgroundWorker bgw;
                /// <summary>
                /// Receives the final result from the finished handler: the number of modules found
                /// or the code that stopped the scan.
                /// </summary>
                public Int16 Modules;


                #endregion
                /// <summary>
                /// Methode, um eine Rückmeldung von einem Prozess im Hintergrund zu erhalten.
                /// </summary>        
                private void RaiseEvent(EventHandler e, object o)
                {
                    // Copy to a temporary variable to be thread-safe
                    EventHandler tmpEvent = e;

                    // Same pattern as in ScanForNodes: invoke, then pump messages.
                    if (tmpEvent != null)
                    {

                        tmpEvent(o, null);
                        Application.DoEvents();

                    }
                }

                /// <summary>
                /// 
                /// </summary>
                public ScanForModules()
                {
                    // Creates the worker and clears the running, finished and gap flags.
                    InitializeComponents();
                }

                /// <summary>
                /// Stößt die Inititalisierung der Hintergrundfunktion an.
                /// </summary>
                private void InitializeComponents()
                {
                    InitializeBackgroundWorker();

                    ErrorCode = 0;
                    _b_ProcessFinished = false;
                    _b_ProcessRunning = false;

                    _b_AreThereGaps = false;
                }

                /// <summary>
                /// 
                /// </summary>
                private void InitializeBackgroundWorker()
                {
                    // Wiring identical to ScanForNodes: the callbacks are posted back to the
                    // starting thread, where AddModule is called.
                    bgw = new BackgroundWorker();
                    bgw.WorkerReportsProgress = true;
                    bgw.WorkerSupportsCancellation = true;
                    bgw.DoWork += new DoWorkEventHandler(DoWork);
                    bgw.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
                    bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
                }

                /// <summary>
                /// Abschlussbroadcasting, sobald die Funktion keine Arbeit mehr hat
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
                {
                    // The same Cancelled rule applies, so abort codes also arrive through
                    // e.Result.
                    short ret = -1;
                    if (e.Cancelled == false)
                        ret = Convert.ToInt16(e.Result);

                    RaiseEvent(evh_ProgressFinished, ret);

                    _b_ProcessRunning = false;
                    _b_ProcessFinished = true;
                }

                /// <summary>
                /// Broadcasting, sobald die Funktion ein UI/Seitenrefreshing benötigt.
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void ProgressChanged(object sender, ProgressChangedEventArgs e)
                {                    
                    // A non-zero ID adds the module and shows "<label> <ID> (<Adresse label>
                    // address)". An ID of 0 only shows the placeholder "--- -----" for that
                    // address.
                    String sRes;
                    XML_Helper_Functions.GetLabelFromXMLFile
                        (EASYBUSCommands.SystemInformation.XML_Path + "HauptMenü.XML", "ReadInModulesAndInformations",
                         EASYBUSCommands.SystemInformation.SystemLanguage.ToString(), out sRes);

                    String sRes2;
                    XML_Helper_Functions.GetLabelFromXMLFile
                       (EASYBUSCommands.SystemInformation.XML_Path + "HauptMenü.XML", "Adresse",
                        EASYBUSCommands.SystemInformation.SystemLanguage.ToString(), out sRes2);

                    if ((e.UserState as ModuleFound).ID != 0)
                    {
                        Progress_Update(sRes + " " + Conversions.GetIDNumberAsString(
                                                                (e.UserState as ModuleFound).ID) + " (" + sRes2 + " " +
                                                                (e.UserState as ModuleFound).Address.ToString() +
                                                                ")", 3);
                        AddModule((e.UserState as ModuleFound).ID, (e.UserState as ModuleFound).Address);
                    }
                    else
                    {
                        Progress_Update(sRes + " --- ----- (" + sRes2 + " " +
                            (e.UserState as ModuleFound).Address.ToString() +
                            ")", 3);
                    }
                }


                /// <summary>
                /// 
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void DoWork(object sender, DoWorkEventArgs e)
                {
                    // Probes addresses 1 to 238 after a reset at 0x00FF and a 125 ms plus 500 ms
                    // wait. Any result other than -14, -26, -25 and -23 is reported as a found
                    // module ID. -23 counts as a silent address and reports ID 0. The other three
                    // codes abort with that code.
                    bool param_b_BreakAfterAddressHasNotRespond = Convert.ToBoolean(e.Argument);

                    Int16 Status = 0;
                    Status = OpenCom();
                    Int16 AddressIndex = 1;
                    if (Status < 0) //System ist blockiert
                    {
                        CloseCom();
                        e.Result = Status;
                    }

                    int Integer = 0;
                    Int16 Priority = 0;
                    double Float = 0.0;

                    System.Threading.Thread.Sleep(125);
                    Status = EASYBUSFunctions.Functions.Transmit(0x00FF, EBTransmitFunktion.EB_ResetModul, ref Priority, ref Float, ref Integer);
                    EASYBUSFunctions.Functions.GetAdditionalDelayTime();                    
                    // The delay is applied on the worker thread before probing; it is the value
                    // the caller passed to StartProcessInBackground.
                    EASYBUSFunctions.Functions.SetAdditionalDelayTime(privAdditionalDelay);
                    System.Threading.Thread.Sleep(500);

                    Int16 AddressCounter = 0;
                    Int16 AddressNotAttachedLimit = 239;
                    Int16 ModulesFound = 0;
                    Int32 NewID = 0;
                    bool abort = false;
                    bool Vorherige_Adresse_fehlte = false;                    
                    for (; AddressIndex < 239 && AddressCounter < AddressNotAttachedLimit; AddressIndex++)
                    {
                        NewID = EASYBUSFunctions.Functions.GetIDNumber(AddressIndex);
                        if (NewID != -14
                            && NewID != -26
                            && NewID != -25
                            && NewID != -23)
                        {
                            bgw.ReportProgress(0, new ModuleFound(NewID, AddressIndex));
                            AddressCounter = 0;
                            ModulesFound++;

                            // Gap detection: modules at 1, 2 and 4 with 3 silent set AreThereGaps,
                            // while modules at 1 and 2 followed only by silence leave it false,
                            // because the flag is set only when a later address answers.
                            if(Vorherige_Adresse_fehlte)
                            {
                                /* Ist ein Modul drangehängt worden wird das als zusätzlicher 
                                 * Hinweis gemarkert */
                                _b_AreThereGaps = true;
                                Vorherige_Adresse_fehlte = false;
                            }
                        }
                        else if (AddressIndex > 0)
                        {
                            if ((Int16)NewID == -25)
                            {
                                bgw.CancelAsync();
                                abort = true;
                                e.Result = NewID;
                                break;
                            }
                            if ((Int16)NewID == -26)
                            {
                                bgw.CancelAsync();
                                abort = true;
                                e.Result = NewID;
                                break;
                            }
                            if ((Int16)NewID == -14)
                            {
                                bgw.CancelAsync();
                                abort = true;
                                e.Result = NewID;
                                break;
                            }
                            if ((Int16)NewID == -23)
                            {
                                AddressCounter++;
                                if (param_b_BreakAfterAddressHasNotRespond == true && NewID == -23)
                                    break;

                                bgw.ReportProgress(0, new ModuleFound(0, AddressIndex));
                                Vorherige_Adresse_fehlte = true;
                            }
                            else
                            {
                                bgw.CancelAsync();
                                e.Result = NewID;
                                ErrorCode = (Int16)NewID;
                                break;
                            }
                        }
                    }

                    /* COMPort wieder schliessen */
                    Status = CloseCom();
                    if (Status < 0) //System ist blockiert
                    {
                        e.Result = Status;
                    }

                    // After an abort the result is the abort code. Otherwise the result becomes
                    // the number of modules found.
                    if (abort)
                    {
                        bgw.CancelAsync();
                        e.Result = NewID;
                        return;
                    }

                    e.Result = ModulesFound;
                }

                /// <summary>
                /// Broadcasting for progressupdate
                /// </summary>
                public event EventHandler evh_ProgressUpdate;

                /// <summary>
                /// Broadcasting for progress-finish
                /// </summary>
                public event EventHandler evh_ProgressFinished;

                /// <summary>
                /// Startet den Hintergrundprozess
                /// </summary>
                /// <returns></returns>
                public void StartProcessInBackground(bool param_b_BreakAfterAddressHadNotRespond, int inAdditionalDelay)
                {
                    // Same start sequence as ScanForNodes, except that AddModule is the callback
                    // that must be set.
                    privAdditionalDelay = inAdditionalDelay;
                    _b_ProcessRunning = true;
                    _b_ProcessFinished = false;
                    if (CloseCom != null && OpenCom != null && AddModule != null)
                        bgw.RunWorkerAsync(param_b_BreakAfterAddressHadNotRespond);
                    evh_ProgressFinished += new EventHandler(ScanForModules_evh_ProgressFinished);
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);

                }

                /// <summary>
                /// 
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void ScanForModules_evh_ProgressFinished(object sender, EventArgs e)
                {
                    // Detaches itself and stores the worker's result, which
                    // ScanForModulesInBackground returns.
                    evh_ProgressFinished -= new EventHandler(ScanForModules_evh_ProgressFinished);
                    Modules = Convert.ToInt16(sender);
                }

                #region Eigenschaften

                /// <summary>
                /// Prüfen ob Hintergrundprozess abgeschlossen ist.
                /// </summary>
                public bool ProcessFinished { get { return _b_ProcessFinished; } }

                /// <summary>
                /// Prüfen ob Hintergrundprozess aktiv ist.
                /// </summary>
                public bool ProcessRunning { get { return _b_ProcessRunning; } }

                /// <summary>
                /// Set by DoWork when a module answers after a silent address;
                /// ScanForModulesInBackground copies it to its out parameter.
                /// </summary>
                public bool AreThereGaps { get { return _b_AreThereGaps; } }

                /* Fehlercode des Prozesses wird über die Eigenschaften bereitgestellt */
                /// <summary>
                /// 
                /// </summary>
                public Int16 Error
                {
                    // As in ScanForNodes, only zero or negative values are stored. DoWork writes
                    // an unexpected code here when it ends the scan.
                    get
                    {
                        return ErrorCode;
                    }
                    set
                    {
                        if (value <= 0)
                            ErrorCode = value;
                    }
                }
                private Int16 ErrorCode;
                private bool _b_ProcessFinished;
                private bool _b_ProcessRunning;

                private bool _b_AreThereGaps;
                #endregion
                
            }
            #endregion
        }
        #endregion
    }
}
