/*
 * A Windows Forms control that shows the settings of one EASYBUS module, such as its designator,
 * address, display range, unit, measuring kind and alarm limits, and enables inputs only for
 * parameters that are writeable. Assigning ConnectedModule stores the module and reads its ID
 * number over the bus as a check that the bus responds. On success it runs UpdateAll, which
 * handles the logger checks and may ask whether a running logger should be interrupted before it
 * fills the panels. Bus access is wrapped in the OpenCom and CloseCom delegates supplied by the
 * host. Module parameters carry IsRead flags: the Read methods fetch over the bus only while a
 * flag is clear, and setting NeedsRefresh to true clears these flags.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Functions = EASYBUSFunctions.Functions;
using NeedfulThings;
using EASYBUSFunctions;
using EASYBUSCommands;
using XML_Helper;
using EASYBUSModule;
using DragAndDropHelper;

namespace EasyBusElemente
{
    public partial class uc_EasybusModule : UserControl
    {
        #region Eigenschaften

        #region Fields

        /// <summary>
        /// Container for the controls below, which are the panels, labels, digit displays and combo
        /// boxes that the Read and Populate methods fill.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel p_Background;
        private System.Windows.Forms.SplitContainer sC_Background;
        private System.Windows.Forms.GroupBox gb_ModuleInformation;
        private System.Windows.Forms.TableLayoutPanel tlp_ModuleInformation;
        private System.Windows.Forms.Label ls_ModuleIDNumber;
        private System.Windows.Forms.Label ls_ModuleAddress;
        private System.Windows.Forms.Label ls_ModuleType;
        private System.Windows.Forms.Label l_ModuleType;
        private System.Windows.Forms.Label l_ModuleAddress;
        private System.Windows.Forms.Label l_ModuleIDNumber;
        private System.Windows.Forms.Label ls_ModuleDesignator;
        private System.Windows.Forms.Label l_ModuleDesignator;
        private System.Windows.Forms.Label ls_MeasunringRangeFrom;
        private System.Windows.Forms.Label l_MinMessbereich;
        private System.Windows.Forms.Label ls_MeasunringRangeTo;
        private System.Windows.Forms.Label l_MaxMessbereich;
        private System.Windows.Forms.Label l_MeasuringUnit;
        private System.Windows.Forms.Label ls_ModuleVersion;
        private System.Windows.Forms.Label l_ModuleVersion;
        private System.Windows.Forms.Label ls_DisplayValue;
        private System.Windows.Forms.Label l_MeasuringValue;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TableLayoutPanel tlp_ModuleSettings;
        private System.Windows.Forms.Label ls_ModuleDesignator2;
        /// <summary>
        /// Address entry. UpdateAll caps it at 239, and AddressIsChangeable sets whether it can be
        /// edited.
        /// </summary>
        private Display.DigitAnzeige da_Address;
        private System.Windows.Forms.Label ls_ModuleAddress2;
        private System.Windows.Forms.GroupBox gb_MeasuringSettings;
        private TableLayoutPanel tlp_MeasuringSettings;
        private Label ls_DisplayRange;
        private Label ls_MeasuringUnit;
        private Label ls_MeasuringKind;
        private Label ls_MeasunringRangeTo2;
        private Label ls_DecimalPointPosition;
        private ComboBox cb_DisplayMeasuringKind;
        private Display.DigitAnzeige dA_MinAnzeigebereich;
        private ComboBox cb_DisplayUnit;
        private ComboBox cb_DecimalPointPosition;
        private Display.DigitAnzeige dA_MaxAnzeigebereich;
        private GroupBox gb_AlarmSettings;
        private TableLayoutPanel tlp_AlarmSettings;
        private Label ls_MinAlarm;
        private Label ls_MaxAlarm;
        private Label ls_AlarmDelay;
        private Display.DigitAnzeige da_MinAlarm;
        private Display.DigitAnzeige da_MaxAlarm;
        private Display.DigitAnzeige da_AlarmDelay;
        private Label l_Display_Unit3;
        private Label l_Display_Unit4;
        private Label l_AlarmUnit;
        private Label l_Display_Unit2;
        private CheckBox cb_DoNotInterruptActiveLogger;
        private MaskedTextBox mtb_DeviceDesignator;
        /// <summary>
        /// Measurement timer. UpdateAll keeps it stopped while it works and starts it only as its
        /// very last step.
        /// </summary>
        private Timer tmr_MesswertLesen;
        private CheckBox cb_ErweiterteGrenzen;
        private CheckBox cb_AnzeigeVonFE1Aus;
        private CheckBox cb_AnzeigeVonFE2Aus;
        /// <summary>
        /// ConnectedModule adds or removes tp_PulseSettings and tp_OffsetAndScale here, so that
        /// only one of the two pages is present.
        /// </summary>
        private TabControl tc_Settings;
        private TabPage tp_ModuleSettings;
        private TabPage tp_PulseSettings;
        private TableLayoutPanel tlp_PulseSettings;
        private Label ls_xxxSekunden;
        private Label ls_xxxImpulseIn;
        private Label ls_Maximal;
        private Display.DigitAnzeige da_Impulse;
        private Display.DigitAnzeige da_Zeitspanne;
        private Label ls_MinMaxDpPosWählen;
        private Label ls_EinheitWählen;
        private Label ls_ImpulsLoggerBeispiel;
        private TableLayoutPanel tlp_Settings;
        private Label l_LoggerStatus;
        private Button b_LoggerDatenLöschen;
        /// <summary>
        /// Holds the last status assigned through Error; negative values are error codes.
        /// </summary>
        private short _i16_Error;
        private bool b_DigitAnzeigeDebugInformation;
        /// <summary>
        /// Set in UpdateAll from the module's ID number; when true, UpdateAll queries the logger
        /// option and the logger state.
        /// </summary>
        private bool b_IsLogger;
        /// <summary>
        /// Stores the last value given to NeedsRefresh; only the setter's true branch changes
        /// module state.
        /// </summary>
        private bool b_NeedsRefresh;
        /// <summary>
        /// Host-supplied delegates that open and close the bus port and return a short status,
        /// negative on failure; they are invoked without a null check.
        /// </summary>
        private uc_EasybusModule.dlg_OpenCom OpenCom;
        private uc_EasybusModule.dlg_CloseCom CloseCom;
        /// <summary>
        /// Passed to RaiseEvent together with the module address or an error code and the tag
        /// "MODUL" once ConnectedModule or UpdateAll has finished, whether it succeeded or failed.
        /// </summary>
        public event EventHandler evh_Finished;
        private TabPage tp_OffsetAndScale;
        private TableLayoutPanel tableLayoutPanel1;
        private Label ls_Offset;
        private Label ls_Scale;
        private Display.DigitAnzeige da_Offset;
        private Display.DigitAnzeige da_Scale;
        /// <summary>
        /// Copy of Module.Address taken at the start of UpdateAll and used for its logger queries.
        /// </summary>
        private short Address;
        private string str_XML_Path;
        /// <summary>
        /// Language that ReadDisplaySettings uses to turn the measuring kind code into the text
        /// selected in the combo box.
        /// </summary>
        private Sprache _u_Language;
        private string str_DecimalPointSeperator; 
        private short _i16_DecimalPointPosition;

        #endregion

        #region Properties
        /// <summary>
        /// Setting a negative value also calls GetLastError(true). The value is stored first, so
        /// Error already holds the code during that call. Callers assign each step's result in
        /// turn, so only the last result can be read afterwards.
        /// </summary>
        public short Error
        {
            get { return _i16_Error; }
            private set
            {
                _i16_Error = value;

                if (value < 0)
                    GetLastError(true);
            }
        }
        /// <summary>
        /// Reads straight from the connected module, so it throws if no module has been assigned
        /// yet.
        /// </summary>
        public int ID_Number
        {
            get 
            {
                return Module.ID_Number;

            }
        }
        /// <summary>
        /// Setting it copies the flag into DebugActive of the digit displays listed below;
        /// da_Offset and da_Scale are not part of that list.
        /// </summary>
        public bool DigitAnzeigeDebugInformation
        {
            get { return b_DigitAnzeigeDebugInformation; }
            set
            {
                b_DigitAnzeigeDebugInformation = value;
                da_Address.DebugActive = b_DigitAnzeigeDebugInformation;
                da_AlarmDelay.DebugActive = b_DigitAnzeigeDebugInformation;
                da_Impulse.DebugActive = b_DigitAnzeigeDebugInformation;
                da_MaxAlarm.DebugActive = b_DigitAnzeigeDebugInformation;
                dA_MaxAnzeigebereich.DebugActive = b_DigitAnzeigeDebugInformation;
                da_MinAlarm.DebugActive = b_DigitAnzeigeDebugInformation;
                dA_MinAnzeigebereich.DebugActive = b_DigitAnzeigeDebugInformation;
                dA_MinAnzeigebereich.DebugActive = b_DigitAnzeigeDebugInformation;
                da_Zeitspanne.DebugActive = b_DigitAnzeigeDebugInformation;
            }
        }
        /// <summary>
        /// Write-only. Setting true marks every non-null parameter of the module as not read, not
        /// written, readable and writeable, so the next ReadAlarmSettings or ReadDisplaySettings
        /// fetches over the bus instead of reusing cached values. Setting false only stores the
        /// flag. Module must be assigned before this is used.
        /// </summary>
        public bool NeedsRefresh
        {
            set
            {
                b_NeedsRefresh = value;
                if (b_NeedsRefresh == true)
                {
                    // A parameter that is null is skipped; the others are still reset.
                    if (Module._ModuleName != null)
                    {
                        Module._ModuleName.IsRead = false;
                        Module._ModuleName.IsWritten = false;
                        Module._ModuleName.IsReadable = true;
                        Module._ModuleName.IsWriteable = true;
                    }

                    if (Module.AlarmDelay != null)
                    {
                        Module.AlarmDelay.IsRead = false;
                        Module.AlarmDelay.IsWritten = false;
                        Module.AlarmDelay.IsReadable = true;
                        Module.AlarmDelay.IsWriteable = true;
                    }
                    if (Module.AlarmMax != null)
                    {
                        Module.AlarmMax.IsRead = false;
                        Module.AlarmMax.IsWritten = false;
                        Module.AlarmMax.IsReadable = true;
                        Module.AlarmMax.IsWriteable = true;
                    }
                    if (Module.AlarmMin != null)
                    {
                        Module.AlarmMin.IsRead = false;
                        Module.AlarmMin.IsWritten = false;
                        Module.AlarmMin.IsReadable = true;
                        Module.AlarmMin.IsWriteable = true;
                    }

                    if (Module.DisplayDecimalPointPosition != null)
                    {
                        Module.DisplayDecimalPointPosition.IsRead = false;
                        Module.DisplayDecimalPointPosition.IsWritten = false;
                        Module.DisplayDecimalPointPosition.IsReadable = true;
                        Module.DisplayDecimalPointPosition.IsWriteable = true;
                    }
                    if (Module.DisplayMeasurementUnit != null)
                    {
                        Module.DisplayMeasurementUnit.IsRead = false;
                        Module.DisplayMeasurementUnit.IsWritten = false;
                        Module.DisplayMeasurementUnit.IsReadable = true;
                        Module.DisplayMeasurementUnit.IsWriteable = true;
                    }
                    if (Module.DisplayMeasurment != null)
                    {
                        Module.DisplayMeasurment.IsRead = false;
                        Module.DisplayMeasurment.IsWritten = false;
                        Module.DisplayMeasurment.IsReadable = true;
                        Module.DisplayMeasurment.IsWriteable = true;
                    }
                    if (Module.DisplayValueMax != null)
                    {
                        Module.DisplayValueMax.IsRead = false;
                        Module.DisplayValueMax.IsWritten = false;
                        Module.DisplayValueMax.IsReadable = true;
                        Module.DisplayValueMax.IsWriteable = true;
                    }
                    if (Module.DisplayValueMin != null)
                    {
                        Module.DisplayValueMin.IsRead = false;
                        Module.DisplayValueMin.IsWritten = false;
                        Module.DisplayValueMin.IsReadable = true;
                        Module.DisplayValueMin.IsWriteable = true;
                    }
                    if (Module.DoNotInterruptActiveLogger != null)
                    {
                        Module.DoNotInterruptActiveLogger.IsRead = false;
                        Module.DoNotInterruptActiveLogger.IsWritten = false;
                        Module.DoNotInterruptActiveLogger.IsReadable = true;
                        Module.DoNotInterruptActiveLogger.IsWriteable = true;
                    }
                    if (Module.Measurement != null)
                    {
                        Module.Measurement.IsRead = false;
                        Module.Measurement.IsWritten = false;
                        Module.Measurement.IsReadable = true;
                        Module.Measurement.IsWriteable = true;
                    }
                    if (Module.MeasurementUnit != null)
                    {
                        Module.MeasurementUnit.IsRead = false;
                        Module.MeasurementUnit.IsWritten = false;
                        Module.MeasurementUnit.IsReadable = true;
                        Module.MeasurementUnit.IsWriteable = true;
                    }
                    if (Module.MeasurementValueMax != null)
                    {
                        Module.MeasurementValueMax.IsRead = false;
                        Module.MeasurementValueMax.IsWritten = false;
                        Module.MeasurementValueMax.IsReadable = true;
                        Module.MeasurementValueMax.IsWriteable = true;
                    }
                    if (Module.MeasurementValueMin != null)
                    {
                        Module.MeasurementValueMin.IsRead = false;
                        Module.MeasurementValueMin.IsWritten = false;
                        Module.MeasurementValueMin.IsReadable = true;
                        Module.MeasurementValueMin.IsWriteable = true;
                    }
                }
            }
        }
        /// <summary>
        /// Both delegates must be set before ConnectedModule is assigned, because that setter and
        /// UpdateAll call OpenCom and CloseCom directly.
        /// </summary>
        public dlg_OpenCom SetOpenCom { set { OpenCom = value; } }
        public dlg_CloseCom SetCloseCom { set { CloseCom = value; } }
        #endregion

        #region Delegates

        #endregion

        #region Events

        #endregion

        #endregion
        #region Methoden


        /// <summary>
        /// Enables or disables only the address entry; every other input keeps its state.
        /// </summary>
        public void AddressIsChangeable(bool param_b_Changeable)
        {
            this.da_Address.Enabled = param_b_Changeable;
        }
        /// <summary>
        /// Refreshes the whole control for the current Module. It checks whether the module is a
        /// logger, may ask whether a running logger should be interrupted, fills the settings
        /// panels, reads the extended logger flags and raises evh_Finished. The measurement timer
        /// stays stopped throughout and is started last.
        /// </summary>
        private void UpdateAll()
        {
            
            this.tmr_MesswertLesen.Stop();


            Address = Module.Address;

            // Address input is capped at 239 for every module.
            da_Address.MaxValue = 239;
            p_Background.Visible = true;

            // Prüft ob es sich bei dem Modul um einen Logger handelt. 
            this.b_IsLogger = EASYBUSFunctions.Conversions.IsLogger(Module.ID_Number);
            // errors starts at 1, which the test below treats as not zero or less. A module that
            // is not a logger, or a logger found idle, keeps 1 and takes the else branch, where
            // the Populate methods get true. Only a result of zero or less from
            // AskIfLoggerShouldBeInterrupted leads to the first branch.
            short errors = 1;
            if(b_IsLogger)
            {
                // EasyBus öffnen
                this.Error = this.OpenCom();

                // Wert auslesen
                this.Module.DoNotInterruptActiveLogger.GetValueViaEasyBus(Address);

                // Divided by ten for the comparison with 3.0: a ModuleVersion of 31 gives 3.1 and
                // passes the test below, while 30 gives 3.0 and does not.
                Double dbl_FirmwareVersion = Module.ModuleVersion / 10d;

                bool b_DoNotInterrubtActiveLoggerChangeable = true;

                // Easy-BUS schließen
                this.Error = this.CloseCom();

                // Sicherstellen, dass das Setting in der Logger-Software ändenrbar ist
                if(dbl_FirmwareVersion > 3.0 || (Module.ID_Number & 36700160) == 36700160)
                {
                    // This branch runs when the firmware is above 3.0 or the ID number contains
                    // all bits of 36700160. The handler is detached while Checked takes the read
                    // value, so that this change from code does not run
                    // cb_DoNotInterruptActiveLogger_CheckStateChanged; it is then attached again.
                    cb_DoNotInterruptActiveLogger.CheckStateChanged -= new EventHandler(cb_DoNotInterruptActiveLogger_CheckStateChanged);
                    cb_DoNotInterruptActiveLogger.Checked = Module.DoNotInterruptActiveLogger.Value;
                    cb_DoNotInterruptActiveLogger.CheckStateChanged += new EventHandler(cb_DoNotInterruptActiveLogger_CheckStateChanged);

                    // If the read failed, the checkbox is hidden and the changeable flag becomes
                    // false, which skips the logger state query below.
                    cb_DoNotInterruptActiveLogger.Visible = Module.DoNotInterruptActiveLogger.WasReadSuccessfully;
                    cb_DoNotInterruptActiveLogger.Enabled = Module.DoNotInterruptActiveLogger.IsWriteable;
                    b_DoNotInterrubtActiveLoggerChangeable = Module.DoNotInterruptActiveLogger.WasReadSuccessfully;
                }
                else
                {
                    // For other firmware the option is unchecked and hidden, but the flag stays
                    // true, so the logger state is still queried.
                    cb_DoNotInterruptActiveLogger.Checked = false;
                    cb_DoNotInterruptActiveLogger.Visible = false;
                    cb_DoNotInterruptActiveLogger.Enabled = false;
                    b_DoNotInterrubtActiveLoggerChangeable = true;
                }

                // Der Logger läuft noch. Hier kann der Anwender den Logger stoppen.
                if(b_DoNotInterrubtActiveLoggerChangeable)
                {
                    // Needs its own open and close pair because the port was already closed after
                    // the first read.
                    this.Error = this.OpenCom();
                    LoggerState tmp_logger = Functions.LoggerState(Address);
                    this.Error = this.CloseCom();

                    // Only a logger that is not idle triggers the question. A result below -1 is
                    // stored in Error; -1 and higher stay only in errors, where they still select
                    // the first branch below.
                    if(tmp_logger != LoggerState.Idle)
                    {
                        errors = AskIfLoggerShouldBeInterrupted();
                        if(errors < -1)
                            this.Error = errors;
                    }
                    

                }
            }

            // Falls das Abfragen des Loggers nicht mit einem Fehler quittiert wurde, soll die EASY-BUS-Hardware angegangen werden
            if (errors <= 0)
            {
                // NeedsRefresh = true resets the module's read flags before the panels are filled
                // with false. Any exception is swallowed, which leaves the remaining panels as
                // they were; execution then goes on to the logger flags and the Finished event.
                try
                {
                    this.tmr_MesswertLesen.Stop();
                    this.NeedsRefresh = true;

                    Error = PopulateModuleSettings(false);
                    tlp_ModuleInformation.Visible = true;


                    Error = PopulateDisplaySettings(false);
                    Error = PopulateMeasuringSettings(false);
                    Error = PopulateAlarmSettings(false);

                    tlp_ModuleInformation.Visible = true;
                }
                catch
                {

                }
            }
            else
            {
                // NeedsRefresh = false only stores the flag; on this path the module's read and
                // write flags keep their current state.
                this.tmr_MesswertLesen.Stop();
                this.NeedsRefresh = false;

                Error = PopulateModuleSettings(true);
                tlp_ModuleInformation.Visible = true;

                Error = PopulateDisplaySettings(true);
                Error = PopulateMeasuringSettings(true);
                Error = PopulateAlarmSettings(true);
                
                tlp_ModuleInformation.Visible = true;
            }
            // The timer is stopped again before ErweiterteLoggerFlagsLesen and the Finished event,
            // and restarted only after both have returned.
            tmr_MesswertLesen.Stop();
            ErweiterteLoggerFlagsLesen();
            RaiseEvent(evh_Finished, this.ModuleAddress,"MODUL");

            tmr_MesswertLesen.Start();


        }


        // Setter
        public cl_Module ConnectedModule
        {
            // Write-only. It shows the control, hides p_Background, calls ShowItems(false), stores
            // the module and opens the bus to read the ID number at the module's address. Only
            // when that read and the following close succeed does it run UpdateAll, which raises
            // evh_Finished itself; every other path raises evh_Finished here and shows an error
            // box.
            set
            {
                // Any exception, including one thrown inside UpdateAll, ends up in the empty
                // catch. That skips the tab switching and leaves tc_Settings with its previous
                // visibility.
                try
                {
                    this.Visible = true;
                    p_Background.Visible = false;
                    this.ShowItems(false);

                    this.Module = null;
                    this.Module = value;

                    // The open status picks the path: a negative value means the port could not be
                    // opened and is reported in the final else.
                    short tmp = OpenCom();

                    if (tmp >= 0)
                    {
                        int errorcode;

                        // --> Es muss jetzt geprüft werden, ob der EASYBUS eingeschaltet ist!
                        errorcode = Functions.GetIDNumber(Module.Address);

                        // Only codes from -511 to -1 count as failure; zero, positive values and
                        // codes of -512 or lower are handled as success. For example, -25 shows
                        // the test-mode address message, -30 is mapped through NumToEnum, and -600
                        // goes on to UpdateAll.
                        if (errorcode < 0 && errorcode > -512)
                        {
                            CloseCom();
                            if (errorcode == -25 || errorcode == -26)
                            {
                                // For -25 and -26 the error code itself goes to RaiseEvent in
                                // place of the module address.
                                RaiseEvent(evh_Finished, (Int16) errorcode, "MODUL");
                                ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.Ungültige_Adresse_im_Testmodus_noch_vorhanden);
                            }
                            else
                            {
                                RaiseEvent(evh_Finished, this.ModuleAddress, "MODUL");
                                ErrorReport.ShowMessageBox(NeedfulThings.Conversions.NumToEnum<ErrorReport.ProgrammErrors>((Int16)errorcode));
                            }
                        }
                        else
                        {
                            // The port is closed on this success path, and on the error branch
                            // above as well.
                            tmp = CloseCom();

                            // A failed close is reported with its own code, and UpdateAll is not
                            // run.
                            if (tmp < 0)
                            {
                                RaiseEvent(evh_Finished, this.ModuleAddress, "MODUL");
                                ErrorReport.ShowMessageBox(NeedfulThings.Conversions.NumToEnum<ErrorReport.ProgrammErrors>(tmp));
                            }
                            else
                            {
                                // --> Das TABELLARISCHE-LAYOUT muss neu erzeugt werden, damit die Elemente auch sichtbar gemacht werden können.
                                UpdateAll();
                            }
                        }
                    }
                    else
                    {
                        // The port did not open, so no close is attempted on this path.
                        RaiseEvent(evh_Finished, this.ModuleAddress, "MODUL");
                        ErrorReport.ShowMessageBox(NeedfulThings.Conversions.NumToEnum<ErrorReport.ProgrammErrors>(tmp));
                    }

                    tmp = 0;
                    // If the ID number contains all bits of 52428800, the pulse tab replaces the
                    // offset and scale tab; otherwise the opposite happens. The Contains checks
                    // stop a page from being added twice or removed when absent. This step runs
                    // even after an error was reported above.
                    if((Module.ID_Number & 52428800) == 52428800)
                    { // DIe Logger brauchen weder Offsets noch Skalierung
                        if(tc_Settings.Contains(tp_OffsetAndScale))
                            tc_Settings.TabPages.Remove(tp_OffsetAndScale);
                        if(!tc_Settings.Contains(tp_PulseSettings))
                            tc_Settings.TabPages.Add(tp_PulseSettings);
                    }
                    else
                    {
                        if (!tc_Settings.Contains(tp_OffsetAndScale))
                            tc_Settings.TabPages.Add(tp_OffsetAndScale);
                        if (tc_Settings.Contains(tp_PulseSettings))
                            tc_Settings.TabPages.Remove(tp_PulseSettings);

                    }
                    tc_Settings.Visible = true;
                }
                catch { }
                
            }
        }


        /// <summary>
        /// Reads the measuring, display and alarm settings through the Read methods, then fills the
        /// module panel with PopulateModuleSettings(false). The status of each call is ignored and
        /// the result is always 0.
        /// </summary>
        private Int16 ReadAllInformations()
        {
            ReadMeasuringSettings();
            ReadDisplaySettings();
            ReadAlarmSettings();
            PopulateModuleSettings(false);

            return 0;
        }
        /// <summary>
        /// Passes the flag to the four Populate methods in the order alarm, display, measuring,
        /// module; their results are discarded and 0 is always returned.
        /// </summary>
        private Int16 ReadAllInformations(bool EASYBusRefresh)
        {
            PopulateAlarmSettings(EASYBusRefresh);
            PopulateDisplaySettings(EASYBusRefresh);
            PopulateMeasuringSettings(EASYBusRefresh);
            PopulateModuleSettings(EASYBusRefresh);

            return 0;
        }

        
        /// <summary>
        /// Wird zum Disablen bei einer Fehlbedienung genutzt.
        /// </summary>
        private void DisableAllFields(bool param_b_HideFields)
        {
            // Wird einfach variable, da ich in allen Feldern "enabled" übergeben kann
            bool tmp_b_Enabled = !param_b_HideFields;

            // true disables and false re-enables the designator, the alarm displays, the display
            // range displays and the unit and measuring kind combo boxes. The address, the decimal
            // point combo box and the checkboxes are left unchanged.
            mtb_DeviceDesignator.Enabled = tmp_b_Enabled;

            da_AlarmDelay.Enabled = tmp_b_Enabled;

            da_MaxAlarm.Enabled = tmp_b_Enabled;

            da_MinAlarm.Enabled = tmp_b_Enabled;
         
            dA_MaxAnzeigebereich.Enabled = tmp_b_Enabled;

            dA_MinAnzeigebereich.Enabled = tmp_b_Enabled;

            this.cb_DisplayUnit.Enabled = tmp_b_Enabled;

            this.cb_DisplayMeasuringKind.Enabled = tmp_b_Enabled;
            
        }
        /// <summary>
        /// Opens the bus, fetches the display range and alarm values that are not yet cached, and
        /// fills the alarm displays. A failed open is returned at once, with no close. Otherwise
        /// the result is the status of CloseCom, so failed parameter reads show up only as hidden
        /// or disabled controls.
        /// </summary>
        private Int16 ReadAlarmSettings()
        {

            Int16 b16_tmp_Wert = OpenCom();
            if (b16_tmp_Wert < 0)
                return b16_tmp_Wert;

            tlp_AlarmSettings.Visible = true;

            // Both display range values are fetched when DisplayValueMax is unread; the flag of
            // DisplayValueMin is not checked.
            if (!Module.DisplayValueMax.IsRead)
            {
                Module.DisplayValueMax.GetValueViaEasyBus(Module.Address);
                Module.DisplayValueMin.GetValueViaEasyBus(Module.Address);
            }

            // The alarm displays get the larger field length of the two measurement range limits;
            // for example, lengths 5 and 6 give 6 digits.
            Int16 Digits = Module.MeasurementValueMax.FieldLength;

            if (Digits < Module.MeasurementValueMin.FieldLength)
                Digits = Module.MeasurementValueMin.FieldLength;

            // All three alarm values are fetched together, based only on the read flag of
            // AlarmMax.
            if (!Module.AlarmMax.IsRead)
            {
                Module.AlarmMax.GetValueViaEasyBus(Module.Address);
                Module.AlarmMin.GetValueViaEasyBus(Module.Address);
                Module.AlarmDelay.GetValueViaEasyBus(Module.Address);
            }
            
            
            da_MaxAlarm.Digits = Digits;
            // The decimal point goes first: setting it reads the text as a row of digits, so a
            // text "10" set before it would turn into 1,0.
            da_MaxAlarm.DecimalPointPosition = Module.AlarmMax.EASYBusDecimalPointPosition;
            da_MaxAlarm.Text = Module.AlarmMax.Value.ToString();
            // Each alarm display and its unit label are shown only if the value was read, and the
            // display can be edited only if the parameter is writeable.
            da_MaxAlarm.Visible = Module.AlarmMax.WasReadSuccessfully;

            l_Display_Unit4.Visible = Module.AlarmMax.WasReadSuccessfully;

            da_MaxAlarm.Enabled = Module.AlarmMax.IsWriteable;

            da_MinAlarm.Digits = Digits;
            da_MinAlarm.DecimalPointPosition = Module.AlarmMin.EASYBusDecimalPointPosition;
            da_MinAlarm.Text = Module.AlarmMin.Value.ToString();
            da_MinAlarm.Visible = Module.AlarmMin.WasReadSuccessfully;

            l_Display_Unit3.Visible = Module.AlarmMin.WasReadSuccessfully;

            da_MinAlarm.Enabled = Module.AlarmMin.IsWriteable;

            // The delay is set as a number through Value instead of Text; here it gets no Digits
            // or decimal point setting, and its enabled state is not changed.
            da_AlarmDelay.Visible = Module.AlarmDelay.WasReadSuccessfully;
            da_AlarmDelay.Value = (Double) Module.AlarmDelay.Value;

            return CloseCom();
        }
        /// <summary>
        /// Opens the bus, fetches the display range if it is not cached, and fills the range
        /// displays, the unit combo box with its unit labels and the measuring kind combo box. A
        /// failed open is returned at once; otherwise the result is the status of CloseCom.
        /// </summary>
        private Int16 ReadDisplaySettings()
        {
            Int16 b16_tmp_Wert = OpenCom();
            if (b16_tmp_Wert < 0)
                return b16_tmp_Wert;



            // Wert für Display-Range überprüfen
            if (!Module.DisplayValueMax.IsRead)
            {
                Module.DisplayValueMax.GetValueViaEasyBus(Module.Address);
                Module.DisplayValueMin.GetValueViaEasyBus(Module.Address);
            }
            Double b_tmp_double;
            // Both range displays use the longer field length of the two display range values; for
            // example, lengths 4 and 5 give 5.
            Int16 Digits = Module.DisplayValueMax.FieldLength;

            if (Digits < Module.DisplayValueMin.FieldLength)
                Digits = Module.DisplayValueMin.FieldLength;

            // Visibility follows the getter's status, and a negative result hides the field. The
            // out value is not used, because the text comes from the parameter's Value.
            dA_MaxAnzeigebereich.Visible = (Module.GetDisplayValueMax(out b_tmp_double) < 0) ? false : true;
            dA_MaxAnzeigebereich.Digits = Digits;
            // Decimal point before text, as in ReadAlarmSettings.
            dA_MaxAnzeigebereich.DecimalPointPosition = Module.DisplayValueMax.EASYBusDecimalPointPosition;
            dA_MaxAnzeigebereich.Text = Module.DisplayValueMax.Value.ToString();

            dA_MinAnzeigebereich.Visible = (Module.GetDisplayValueMin(out b_tmp_double) < 0) ? false : true;
            dA_MinAnzeigebereich.Digits = Digits;
            // The min display copies the decimal point position just given to the max display, so
            // both range limits use the position of the max value.
            dA_MinAnzeigebereich.DecimalPointPosition = dA_MaxAnzeigebereich.DecimalPointPosition;
            dA_MinAnzeigebereich.Text = Module.DisplayValueMin.Value.ToString();



            // Wert für Einheit abfragen
            Int16 Unit_short;
            // This visibility is replaced below: once GetUnit has run, the combo box is shown
            // exactly when the unit code could be turned into text.
            cb_DisplayUnit.Visible = (Module.GetDisplayMeasurementUnit(out Unit_short)<0) ? false : true;
           
            string tmp_string;

            if (Functions.GetUnit(Unit_short, out tmp_string) >= 0)
            {
                cb_DisplayUnit.SelectedItem = tmp_string;

                l_Display_Unit2.Text = tmp_string;
                l_Display_Unit3.Text = tmp_string;
                l_Display_Unit4.Text = tmp_string;
                // l_AlarmUnit gets the fixed text "min", not the display unit.
                this.l_AlarmUnit.Text = "min";

                ls_MeasuringUnit.Visible = cb_DisplayUnit.Visible = l_Display_Unit2.Visible = l_Display_Unit3.Visible = l_Display_Unit4.Visible =l_AlarmUnit.Visible= true;
            }
            else
            {
                // Without a unit text, the unit selector and every unit label, including
                // l_AlarmUnit, are hidden.
                ls_MeasuringUnit.Visible = cb_DisplayUnit.Visible = l_Display_Unit2.Visible = l_Display_Unit3.Visible = l_Display_Unit4.Visible = l_AlarmUnit.Visible = false;
            }
            // Unit_short is reused as the out value for the measuring kind code, which is turned
            // into text in _u_Language and selected in the combo box.
            cb_DisplayMeasuringKind.Visible = (Module.GetMeasurement(out Unit_short) < 0) ? false : true;
            cb_DisplayMeasuringKind.SelectedItem = Functions.GetMeasurmentString(Unit_short,_u_Language); 

            return CloseCom();


        }
        #endregion
    }
}
