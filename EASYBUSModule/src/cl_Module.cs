/*
 * Represents one EASYBUS module: it owns one instance of each nested property class, passes its
 * own Address to their read and write methods and exposes typed Get and Set wrappers around them.
 * Each wrapper that reaches the bus routes its result code through the Error property, whose
 * setter fills a five-language set of error texts on negative codes that GetLastError hands out
 * once and then clears. IsLoggerRunning and HasLoggerData query the module directly and overwrite
 * the public Integer, Priority and Float fields, while GetDisplayValue works with locals. Every
 * constructor runs InitializeComponents, which creates the property objects and relays the base
 * name-change event as evh_NameChanged.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EASYBUSCommands;
using EASYBUSFunctions;

#endregion

namespace EASYBUSModule
{
    public partial class cl_Module : cl_BusModule
    {

        #region Private Fields

        /// <summary>
        /// Last result code as set through the Error property; GetLastError resets it to 0.
        /// </summary>
        private Int16 _i16_error;
        /// <summary>
        /// One error text per Sprache value, indexed 0 to 4; filled by the Error setter and
        /// replaced by a fresh array in GetLastError.
        /// </summary>
        private String[] _str_LastError = new String[5];
        /// <summary>
        /// Static, so setting SystemLanguage on any cl_Module changes it for every instance.
        /// </summary>
        private static Sprache _u_Language;
        /// <summary>
        /// Cached decimal point; -1 until the DecimalPointPosition getter refreshes it from
        /// DisplayDecimalPointPosition.
        /// </summary>
        private Int16 i16_DecimalPointPosition;
        /// <summary>
        /// Backing values for Offset and Scale; nothing shown here applies them to readings.
        /// </summary>
        private Double _dbl_Offset;
        private Double _dbl_Scale;

        #endregion

        #region Public Fields

        /// <summary>
        /// Scratch slots passed by reference to Functions.Transmit by IsLoggerRunning and
        /// HasLoggerData; Float is also handed to the error-text lookup in the Error setter.
        /// </summary>
        public Int32 Integer;
        public Int16 Priority;
        public Double Float;
        public Boolean NeedsRefresh;
        public cl_DoNotInterruptActiveLogger DoNotInterruptActiveLogger;
        public cl_AlarmMin AlarmMin;
        public cl_AlarmMax AlarmMax;
        public cl_AlarmDelay AlarmDelay;
        public cl_DisplayValueMin DisplayValueMin;
        public cl_DisplayValueMax DisplayValueMax;
        public cl_DisplayUnit DisplayMeasurementUnit;
        public cl_DisplayMeasurment DisplayMeasurment;
        public cl_DisplayDecimalPointPosition DisplayDecimalPointPosition;
        public cl_MeasurmentValueMin MeasurementValueMin;
        public cl_MeasurmentValueMax MeasurementValueMax;
        public cl_MeasurmentUnit MeasurementUnit;
        public cl_Measurment Measurement;
        public Int16 i16_DecimalPointChangeable;
        public Int16 i16_DecimalPointReadable;
        #endregion

        #region Public Methods

        /// <summary>
        /// Gibt den in der entsprechenden Sprache abgelegten Fehlertext zurück und löscht das Array der Fehlertexte.
        /// </summary>
        public String GetLastError(Sprache ecs)
        {
            // The cast needs a Sprache value from 0 to 4; the text is taken before the array and
            // the code are reset, so a second call returns null until a new negative Error is set.
            String str = this._str_LastError[(Int16)ecs];
            this._str_LastError = new String[5];
            this._i16_error = 0;
            return str;
        }
        #endregion

        #region Public Properties

        public Int16 Error
        {
            get
            {
                return this._i16_error;
            }
            set
            {
                this._i16_error = value;
                // Only negative codes refresh the texts; zero or positive codes leave earlier
                // texts in place, so GetLastError can still return the text of an earlier failure.
                if (value < 0)
                {
                    for (Int16 i16 = 0; i16 < 5; i16++)
                    {
                        // Builds the message for each of the five languages from the code and the
                        // module's current Float.
                        _str_LastError[i16] = EasyBusFehlerMeldungen.GetEasybusFehlermeldung(value, this.Float, (Sprache)i16);
                    }
                }
            }
        }

        public String ImageKey
        {
            get
            {  
                // A module of type "EBB-OUT" always gets "SWITCH"; every other type goes through
                // the lookups below.
                if (this.ModuleType != "EBB-OUT")
                {
                    String s = "?";
                    // The unit image wins when the display unit was read successfully and maps to
                    // a key other than "?".
                    if (this.DisplayMeasurementUnit.WasReadSuccessfully)
                    {
                        s = Conversions.GetImageKeyFromUnitCode(this.DisplayMeasurementUnit.Value);
                    }
                    if (s != "?") return s;
                    // Next the measuring kind is tried if it was read successfully, and the ID
                    // number if it was not.
                    if (this.DisplayMeasurment.WasReadSuccessfully)
                    {
                        s = Conversions.GetImageKeyFromMeasuringKind(this.DisplayMeasurment.Value);
                    }
                    else
                    {
                        s = Conversions.GetImageKeyFromIDNumber(ID_Number);
                    }
                    if (s != "?") return s;
                }
                else
                {
                    return "SWITCH";
                }
                // Reached when every lookup gave "?"; the ID-number mapping is asked again and its
                // result returned as it is.
                return Conversions.GetImageKeyFromIDNumber(this.ID_Number);
            }
        }

        public String SelectedImageKey
        {
            get
            {
                // Prefixes the current key, so "SWITCH" becomes "SelectedSWITCH".
                return "Selected" + this.ImageKey;
            }
        }

        public Boolean IsLogger
        {
            get
            {
                String s = ModuleType;
                // Contains is case-sensitive and finds either name anywhere in ModuleType.
                if (s.Contains("EASYLOG") || s.Contains("MINILOG"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public Boolean IsLoggerRunning
        {
            get
            {
                // Every access queries the module and clears the shared fields first.
                Integer = 0;
                Priority = 0;
                Float = 0;
                Error = Functions.Transmit(Address, EBTransmitFunktion.EASYLOG_STATE_READ, ref Priority,
                    ref Float, ref Integer);

                if (Error >= 0)
                {
                    // Only states 0 and 7 from a successful read count as stopped; any other
                    // state, and any failed read, count as running.
                    if (Integer == 7)
                    {
                        return false;
                    }
                    if (Integer == 0)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public Boolean HasLoggerData
        {
            get
            {
                Integer = 0;
                Priority = 0;
                Float = 0;
                // Each access asks the module for its record count, overwriting the shared fields
                // and Error.
                Error = Functions.Transmit(this.Address, EBTransmitFunktion.EASYLOG_COUNT_READ, ref Priority,
                    ref Float, ref Integer);
                if (Error >= 0)
                {
                    if (Integer > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // A failed read answers true, the same as when records are present; only a
                    // successful count of 0 or less gives false.
                    return true;
                }
            }
        }

        /// <summary>
        /// Liefert die aktiven Sprache, in der EASYBUSsoftware betrieben wird
        /// </summary>
        public Sprache SystemLanguage
        {
            get
            {
                return _u_Language;
            }
            set
            {
                _u_Language = value;
            }

        }

        public Double Offset
        {
            get
            {
                return _dbl_Offset;
            }
            set
            {
                _dbl_Offset = value;
            }
        }

        public Double Scale
        {
            get
            {
                return _dbl_Scale;
            }
            set
            {
                _dbl_Scale = value;
            }
        }

        #endregion

        /// <summary>
        /// Raised by NameChanged with an object array of ID_Number and ModuleName as sender and
        /// null EventArgs.
        /// </summary>
        public event EventHandler evh_NameChanged;

        /// <summary>
        /// The Get wrappers share one shape: Error is cleared, the property reads at this module's
        /// Address, and the out value is filled from the property only on success, staying 0
        /// otherwise.
        /// </summary>
        public Int16 GetAlarmMin(out Double out_dbl_AlarmMin)
        {
            Error = 0;
            out_dbl_AlarmMin = 0;

            Error = AlarmMin.GetValueViaEasyBus(Address);
            if (Error >= 0)
            {
                out_dbl_AlarmMin = AlarmMin.Value;
            }
            return Error;
        }

        /// <summary>
        /// Transmits only when the new value differs from the cached one; an equal value returns 0
        /// without touching Error or the bus. Afterwards the ref argument gets the property's
        /// Value, which after a -44 answer holds the Float returned by Transmit.
        /// </summary>
        public Int16 SetAlarmMin(ref Double out_dbl_AlarmMin)
        {
            if (AlarmMin.Value != out_dbl_AlarmMin)
            {
                Error = 0;
                AlarmMin.Value = out_dbl_AlarmMin;
                Error = AlarmMin.SetValueViaEasyBus(Address);
                out_dbl_AlarmMin = AlarmMin.Value;
                return Error;
            }
            else
            {
                return 0;
            }
        }

        public Int16 GetAlarmMax(out Double out_dbl_AlarmMax)
        {
            Error = 0;
            out_dbl_AlarmMax = 0;

            Error = AlarmMax.GetValueViaEasyBus(Address);
            if (Error >= 0)
            {
                out_dbl_AlarmMax = AlarmMax.Value;
            }
            return Error;
        }

        /// <summary>
        /// Same compare-then-write shape as SetAlarmMin, for the upper alarm limit.
        /// </summary>
        public Int16 SetAlarmMax(ref Double out_dbl_AlarmMax)
        {
            if (AlarmMax.Value != out_dbl_AlarmMax)
            {
                Error = 0;
                AlarmMax.Value = out_dbl_AlarmMax;
                Error = AlarmMax.SetValueViaEasyBus(Address);
                out_dbl_AlarmMax = AlarmMax.Value;
                return Error;
            }
            else
            {
                return 0;
            }
        }

        public Int16 GetAlarmDelay(out Double out_dbl_AlarmDelay)
        {
            Error = 0;
            out_dbl_AlarmDelay = 0;

            Error = AlarmDelay.GetValueViaEasyBus(Address);
            if (Error >= 0)
            {
                // The Int16 delay is widened to Double for the caller.
                out_dbl_AlarmDelay = Convert.ToDouble(AlarmDelay.Value);
            }
            return Error;
        }

        public Int16 SetAlarmDelay(ref Double out_dbl_AlarmDelay)
        {
            // Compared as Double; Convert.ToInt16 rounds to the nearest integer with halves to
            // even, so 2.5 is stored as 2 and 3.5 as 4, and a value outside the Int16 range throws
            // OverflowException.
            Double dbl = Convert.ToDouble(AlarmDelay.Value);
            if (dbl != out_dbl_AlarmDelay)
            {
                Error = 0;
                AlarmDelay.Value = Convert.ToInt16(out_dbl_AlarmDelay);
                Error = AlarmDelay.SetValueViaEasyBus(Address);
                out_dbl_AlarmDelay = Convert.ToDouble(AlarmDelay.Value);
                return Error;
            }
            else
            {
                return 0;
            }
        }

        public Int16 GetDisplayValueMin(out Double out_dbl_DisplayValueMin)
        {
            Error = 0;
            out_dbl_DisplayValueMin = 0;

            Error = DisplayValueMin.GetValueViaEasyBus(Address);
            if (Error >= 0)
            {
                out_dbl_DisplayValueMin = DisplayValueMin.Value;
            }
            return Error;
        }

        /// <summary>
        /// Writing the lower display limit also reads and restores both alarm limits inside
        /// cl_DisplayValueMin.
        /// </summary>
        public Int16 SetDisplayValueMin(ref Double out_dbl_DisplayValueMin)
        {
            if (DisplayValueMin.Value != out_dbl_DisplayValueMin)
            {
                Error = 0;
                DisplayValueMin.Value = out_dbl_DisplayValueMin;
                Error = DisplayValueMin.SetValueViaEasyBus(Address);
                out_dbl_DisplayValueMin = DisplayValueMin.Value;
                return Error;
            }
            else
            {
                return 0;
            }
        }

        public Int16 GetDisplayValueMax(out Double out_dbl_DisplayValueMax)
        {
            Error = 0;
            out_dbl_DisplayValueMax = 0;
            Error = DisplayValueMax.GetValueViaEasyBus(Address);
            if (Error >= 0)
            {
                out_dbl_DisplayValueMax = DisplayValueMax.Value;
            }
            return Error;
        }

        public Int16 GetDisplayMeasurementUnit(out Int16 out_i16_DisplayMeasurementUnit)
        {
            Error = 0;
            out_i16_DisplayMeasurementUnit = 0;
            // The first read of the unit also triggers the write-back probe with its alarm capture
            // and read-back.
            Error = DisplayMeasurementUnit.GetValueViaEasyBus(Address);
            if (Error >= 0)
            {
                out_i16_DisplayMeasurementUnit = Convert.ToInt16(DisplayMeasurementUnit.Value);
            }
            return Error;
        }

        public Int16 SetDisplayMeasurementUnit(ref Int16 out_i16_DisplayMeasurementUnit)
        {
            // The cached code, -9999 when unset, is compared with the requested one before any
            // transmission.
            if (Convert.ToInt16(DisplayMeasurementUnit.Value) != out_i16_DisplayMeasurementUnit)
            {
                Error = 0;
                DisplayMeasurementUnit.Value = out_i16_DisplayMeasurementUnit;
                Error = DisplayMeasurementUnit.SetValueViaEasyBus(Address);
                out_i16_DisplayMeasurementUnit = Convert.ToInt16(DisplayMeasurementUnit.Value);
                return Error;
            }
            else
            {
                return 0;
            }
        }

        public Int16 GetDisplayDecimalPointPosition(out Int16 out_i16_DisplayDecimalPointPosition)
        {
            Error = 0;
            out_i16_DisplayDecimalPointPosition = 0;
            Error = DisplayDecimalPointPosition.GetValueViaEasyBus(Address);
            if (Error >= 0)
            {
                out_i16_DisplayDecimalPointPosition = Convert.ToInt16(DisplayDecimalPointPosition.Value);
            }
            return Error;
        }

        public Int16 SetDisplayDecimalPointPosition(ref Int16 out_i16_DisplayDecimalPointPosition)
        {
            // The display decimal point starts not writeable, so this write reaches the bus only
            // while IsWritten is false or after an earlier success.
            if (Convert.ToInt16(DisplayDecimalPointPosition.Value) != out_i16_DisplayDecimalPointPosition)
            {
                Error = 0;
                DisplayDecimalPointPosition.Value = out_i16_DisplayDecimalPointPosition;
                Error = DisplayDecimalPointPosition.SetValueViaEasyBus(Address);
                out_i16_DisplayDecimalPointPosition = Convert.ToInt16(DisplayDecimalPointPosition.Value);
                return Error;
            }
            else
            {
                return 0;
            }
        }

        public Int16 GetMeasurementValueMin(out Double out_dbl_MeasurementValueMin)
        {
            Error = 0;
            out_dbl_MeasurementValueMin = 0;

            Error = MeasurementValueMin.GetValueViaEasyBus(Address);
            if (Error >= 0)
            {
                out_dbl_MeasurementValueMin = MeasurementValueMin.Value;
            }
            return Error;
        }

        /// <summary>
        /// MeasurementValueMin accepts no writes: a differing number is kept in Value locally,
        /// SetValueViaEasyBus returns -38, and the ref argument gets that same number back.
        /// </summary>
        public Int16 SetMeasurementValueMin(ref Double out_dbl_MeasurementValueMin)
        {
            if (MeasurementValueMin.Value != out_dbl_MeasurementValueMin)
            {
                Error = 0;
                MeasurementValueMin.Value = out_dbl_MeasurementValueMin;
                Error = MeasurementValueMin.SetValueViaEasyBus(Address);
                out_dbl_MeasurementValueMin = MeasurementValueMin.Value;
                return Error;
            }
            else
            {
                return 0;
            }
        }

        public Int16 GetMeasurementValueMax(out Double out_dbl_MeasurementValueMax)
        {
            Error = 0;
            out_dbl_MeasurementValueMax = 0;
            Error = MeasurementValueMax.GetValueViaEasyBus(Address);
            if (Error >= 0)
            {
                out_dbl_MeasurementValueMax = MeasurementValueMax.Value;
            }
            return Error;
        }

        /// <summary>
        /// Same as SetMeasurementValueMin for the upper measuring limit; the write returns -38.
        /// </summary>
        public Int16 SetMeasurementValueMax(ref Double out_dbl_MeasurementValueMax)
        {
            if (MeasurementValueMax.Value != out_dbl_MeasurementValueMax)
            {
                Error = 0;
                MeasurementValueMax.Value = out_dbl_MeasurementValueMax;
                Error = MeasurementValueMax.SetValueViaEasyBus(Address);
                out_dbl_MeasurementValueMax = MeasurementValueMax.Value;
                return Error;
            }
            else
            {
                return 0;
            }
        }

        public Int16 GetMeasurementUnit(out Int16 out_i16_MeasurementUnit)
        {
            Error = 0;
            out_i16_MeasurementUnit = 0;
            Error = MeasurementUnit.GetValueViaEasyBus(Address);
            if (Error >= 0)
            {
                out_i16_MeasurementUnit = Convert.ToInt16(MeasurementUnit.Value);
            }
            return Error;
        }

        public Int16 SetMeasurementUnit(ref Int16 out_i16_MeasurementUnit)
        {
            // Compared as Double against the Int16 argument; a differing code is stored locally
            // and the read-only property answers -38.
            if (Convert.ToDouble(MeasurementUnit.Value) != out_i16_MeasurementUnit)
            {
                Error = 0;
                MeasurementUnit.Value = out_i16_MeasurementUnit;
                Error = MeasurementUnit.SetValueViaEasyBus(Address);
                out_i16_MeasurementUnit = Convert.ToInt16(MeasurementUnit.Value);
                return Error;
            }
            else
            {
                return 0;
            }
        }

        public Int16 GetMeasurement(out Int16 out_i16_Measurement)
        {
            Error = 0;
            out_i16_Measurement = 0;
            Error = Measurement.GetValueViaEasyBus(Address);
            if (Error >= 0)
            {
                out_i16_Measurement = Convert.ToInt16(Measurement.Value);
            }
            return Error;
        }

        public Int16 SetMeasurement(ref Int16 out_i16_Measurement)
        {
            // Measurement is read-only as well, so a differing code ends with -38 while Value
            // keeps the new code.
            if (Convert.ToDouble(Measurement.Value) != out_i16_Measurement)
            {
                Error = 0;
                Measurement.Value = out_i16_Measurement;
                Error = Measurement.SetValueViaEasyBus(Address);
                out_i16_Measurement = Convert.ToInt16(Measurement.Value);
                return Error;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads the live display value into locals, leaving the public Float, Integer and Priority
        /// fields untouched; the out value stays 0 on failure.
        /// </summary>
        public Int16 GetDisplayValue(out Double param_out_dbl_DisplayValue)
        {
            Error = 0;
            Int16 i16_Priority = 0;
            Int32 i32_Integer = 0;
            Double dbl_Float = 0;

            param_out_dbl_DisplayValue = 0;

            Error = Functions.Transmit(Address, EBTransmitFunktion.DISPLAY_VALUE_READ, ref i16_Priority, ref dbl_Float,
               ref i32_Integer);
            if (Error >= 0)
            {
                param_out_dbl_DisplayValue = dbl_Float;
            }

            return Error;
        }

        public Int16 GetDisplayValue(out String param_out_str_DisplayValue)
        {
            Error = 0;
            Int16 i16_Priority = 0;
            Int32 i32_Integer = 0;
            Double dbl_Float = 0;

            param_out_str_DisplayValue = "";

            Error = Functions.Transmit(Address, EBTransmitFunktion.DISPLAY_VALUE_READ, ref i16_Priority, ref dbl_Float,
               ref i32_Integer);
            if (Error >= 0)
            {
                // Integer gives the decimal places: with 1 the format "0000" becomes "000.0"; with
                // 0 or less it stays "0000", so the value is rounded to a whole number of at least
                // four digits.
                String str = "0000";
                if (i32_Integer > 0)
                {
                    str = str.Insert(4 - i32_Integer, ".");
                }

                param_out_str_DisplayValue = dbl_Float.ToString(str);
                // Strips up to three leading zeros while the separator is not at index 1: "000.0"
                // on 0.5 gives "000.5", then "00.5", then "0.5", and stops; "012.5" becomes
                // "12.5".
                for (Int16 i16 = 0; i16 < 3; i16++)
                {
                    if ((param_out_str_DisplayValue.Remove(1) == "0") & (param_out_str_DisplayValue.IndexOf(",") != 1) &
                        (param_out_str_DisplayValue.IndexOf(".") != 1))
                    {
                        param_out_str_DisplayValue = param_out_str_DisplayValue.Remove(0, 1);
                    }
                }
            }
            else
            {
                // On failure the out text is the error message in SystemLanguage, built from the
                // code and the Float that Transmit left.
                param_out_str_DisplayValue = EasyBusFehlerMeldungen.GetEasybusFehlermeldung(Error, dbl_Float, SystemLanguage);
            }

            return Error;
        }

        #region "Constructors"

        /// <summary>
        /// Sets both ModuleName and the base _ModuleName Value, then the display unit and kind
        /// codes; the kind assignment also sets DisplayMeasurment.ImageKey.
        /// </summary>
        public cl_Module(Int32 param_i32_ID_Nummer, Int16 param_i16_Addresse, String param_str_ModuleName,
            String param_str_ModuleType, Int16 param_i16_DispMeas, Int16 param_i16_DispMeasUnit) :
            base(param_i32_ID_Nummer, param_i16_Addresse)
        {
            InitializeComponents();
            this.ModuleName = param_str_ModuleName;
            this.ModuleType = param_str_ModuleType;
            this._ModuleName.Value = param_str_ModuleName;
            this.DisplayMeasurementUnit.Value = param_i16_DispMeasUnit;
            this.DisplayMeasurment.Value = param_i16_DispMeas;
        }

        public cl_Module(Int32 param_i32_ID_Nummer, Int16 param_i16_Addresse) :
            base(param_i32_ID_Nummer, param_i16_Addresse)
        {
            InitializeComponents();
        }

        public cl_Module(Int32 param_i32_ID_Nummer) :
            base(param_i32_ID_Nummer)
        {
            InitializeComponents();
        }

        public cl_Module()
        {
            InitializeComponents();
        }

        /// <summary>
        /// Creates every property object except DisplayDecimalPointPosition, which the
        /// DecimalPointPosition getter creates on first access.
        /// </summary>
        private void InitializeComponents()
        {
            this.NeedsRefresh = false;
            AlarmMin = new cl_AlarmMin();
            AlarmMax = new cl_AlarmMax();
            AlarmDelay = new cl_AlarmDelay();
            DisplayMeasurment = new cl_DisplayMeasurment();
            DisplayMeasurementUnit = new cl_DisplayUnit();
            DisplayValueMax = new cl_DisplayValueMax();
            DisplayValueMin = new cl_DisplayValueMin();
            MeasurementValueMin = new cl_MeasurmentValueMin();
            MeasurementValueMax = new cl_MeasurmentValueMax();
            MeasurementUnit = new cl_MeasurmentUnit();
            Measurement = new cl_Measurment();
            DoNotInterruptActiveLogger = new cl_DoNotInterruptActiveLogger();
            // -1 marks the cached decimal point as not yet read.
            i16_DecimalPointPosition = -1;
            i16_DecimalPointChangeable = -1;
            i16_DecimalPointReadable = 1;

            // Each constructor runs this once, so the handler is attached once per instance.
            evh_ModuleNameChanged += NameChanged;
        }

        private void NameChanged(object sender, EventArgs e)
        {
            // ID and name travel together as the sender of the relayed event.
            object[] arg = 
            {
                ID_Number, ModuleName
            };
            RaiseEvent(evh_NameChanged, arg);
        }

        private void RaiseEvent(EventHandler ev, object o)
        {
            if (ev != null)
            {
                // Invokes the delegate only when a handler is attached, passing null as EventArgs.
                ev(o, null);
            }
        }

        #endregion

    }
}
