/*
 * Defines the nested property classes of cl_Module, each tied to a read function and, when
 * writeable, a write function of the EASYBUS protocol, with its last value kept in the inherited
 * o_Value. GetValueViaEasyBus reads through Functions.Transmit, which fills the inherited
 * Priority, Float and Integer fields by reference, stores the result and, on the first read of a
 * writeable class, writes the value straight back to learn whether the property accepts writes.
 * SetValueViaEasyBus sends the stored Value and updates IsWriteable from the result code. A -38
 * answer to a read clears the readable and writeable flags, after which reads and writes return
 * -38 without bus traffic. Classes with only a read function answer every write with -38.
 */
using System;
using EASYBUSCommands;
using EASYBUSFunctions;
using NT = NeedfulThings;

namespace EASYBUSModule{
    public partial class cl_Module
    {
        #region Module eigene Eigenschaften
        #region Eigenschaften der Eigenschaften
        /// <summary>
        /// Lower alarm limit as a Double carried in the Float slot of the transmission; on reads,
        /// Integer carries the decimal-point position used for FieldLength.
        /// </summary>
        public class cl_AlarmMin : cl_Eigenschaft
        {

            #region " Konstruktoren "

            public cl_AlarmMin()
            {
                // Only sets the read and write function codes; the state flags keep whatever the
                // base class gives them.
                InitializeComponents();
            }

            #endregion

            #region Private Methods

            private void InitializeComponents()
            {
                Lesefunktion = EBTransmitFunktion.ALARM_MIN_READ;
                Schreibfunktion = EBTransmitFunktion.ALARM_MIN_WRITE;
            }

            #endregion

            #region " ÖFF METHODEN / EIGENSCHAFTEN "

            public override Int16 GetValueViaEasyBus(Int16 i16_Address)
            {
                // The read goes ahead while the property is still counted as readable or has never
                // been read; once IsRead is true, only IsReadable decides.
                if (IsReadable | !IsRead)
                {
                    // Transmit fills Float with the value and Integer with the decimal-point
                    // position through the ref fields that SetValueViaEasyBus also uses, so the
                    // order of calls matters.
                    Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                    IsRead = true;
                    if (Error >= 0)
                    {
                        IsReadable = true;
                        Value = Float;
                        EASYBusDecimalPointPosition = (Int16)Integer;
                        // FieldLength counts the digits of the value formatted with Integer
                        // decimal places over four digit positions: for Float 12.5 and Integer 1
                        // the format "000.0" gives "012.5", and dropping comma, point and minus
                        // leaves "0125", length 4. String.Insert accepts only Integer from 0 to 4
                        // here.
                        FieldLength = (Int16)Float.ToString("0000".Insert(4 - Integer, ".")).Replace(",", "").Replace(".", "").Replace("-", "").Length;
                        // On the first successful read the value just read is written straight
                        // back, which sets IsWriteable from the module's answer; Error is then
                        // reset to 0 so a refused write-back does not turn the read into a
                        // failure.
                        if (!IsWritten)
                        {
                            SetValueViaEasyBus(i16_Address);
                            Error = 0;
                        }
                    }
                    else if (Error == -38)
                    {
                        // A -38 read marks the property unreadable, already written and not
                        // writeable; with IsRead now true, later reads and writes both return -38
                        // at once.
                        WasReadSuccessfully = false;
                        IsReadable = false;
                        IsWritten = true;
                        IsWriteable = false;
                    }
                    else
                    {
                        // Any other failure only records the unsuccessful read; IsReadable keeps
                        // its value, so a later call tries the bus again if it was true.
                        WasReadSuccessfully = false;
                    }
                    return Error;
                }
                else
                {
                    // Reached when the property has been read and IsReadable is false; no
                    // transmission happens.
                    Error = -38; // nicht mehr lesbar
                    return Error;
                }
            }

            public override Int16 SetValueViaEasyBus(Int16 i16_Address)
            {
                // The write goes ahead while the property is writeable or has never been written,
                // so a property with IsWritten false is written regardless of IsWriteable.
                if (IsWriteable | !IsWritten)
                {
                    // A write sends the value in Float with Priority and Integer zeroed; Transmit
                    // may change all three by reference.
                    Priority = 0;
                    Float = Value;
                    Integer = 0;
                    Error = Functions.Transmit(i16_Address, Schreibfunktion, ref Priority, ref Float, ref Integer);
                    // Both flags are set whatever the result, so a later read does not repeat the
                    // write-back probe.
                    IsWritten = true;
                    IsRead = true;
                    // Success marks the property writeable; a -38 answer clears IsWriteable so
                    // later writes stop at the gate, and a -44 answer replaces Value with the
                    // Float that Transmit handed back.
                    if (Error >= 0)
                    {
                        IsWriteable = true;
                    }
                    else if (Error == -38)
                    {
                        // schlägt bei schreibgeschützten Eigenschaften fehl
                        IsWriteable = false;
                    }
                    else if (Error == -44)
                    {
                        // Wert ausserhalb des Bereichs. Gültigen Typen holen.
                        Value = Float;
                    }

                    return Error;
                }
                else
                {
                    // nicht schreibbar (-38)
                    Error = -38;
                    return Error;
                }
            }

            /// <summary>
            /// Returns -9999 while o_Value is null, otherwise o_Value converted to Double.
            /// </summary>
            public Double Value
            {
                get
                {
                    if (this.o_Value != null)
                    {
                        return Convert.ToDouble(this.o_Value);
                    }
                    else
                    {
                        return -9999;
                    }
                }
                set
                {
                    o_Value = value;
                }
            }

            #endregion

        }
        /// <summary>
        /// Upper alarm limit; reads, writes and flag handling follow exactly the pattern of
        /// cl_AlarmMin with the ALARM_MAX function codes.
        /// </summary>
        public class cl_AlarmMax : cl_Eigenschaft
        {

            #region " Konstruktoren "

            public cl_AlarmMax()
            {
                InitializeComponents();
            }

            #endregion

            #region Private Methods

            private void InitializeComponents()
            {
                Lesefunktion = EBTransmitFunktion.ALARM_MAX_READ;
                Schreibfunktion = EBTransmitFunktion.ALARM_MAX_WRITE;
            }

            #endregion

            #region " ÖFF METHODEN / EIGENSCHAFTEN "

            public override Int16 GetValueViaEasyBus(Int16 i16_Address)
            {
                // Same gate as cl_AlarmMin: read while readable or not yet read.
                if (this.IsReadable | !this.IsRead)
                {
                    Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                    IsRead = true;
                    if (Error >= 0)
                    {
                        IsReadable = true;
                        Value = Float;
                        EASYBusDecimalPointPosition = (Int16)Integer;
                        // Same FieldLength derivation as in cl_AlarmMin; Integer must be between 0
                        // and 4.
                        FieldLength = (Int16)Float.ToString("0000".Insert(4 - Integer, ".")).Replace(",", "").Replace(".", "").Replace("-", "").Length;
                        if (!IsWritten)
                        {
                            // First-read write-back probe; its result only changes the flags,
                            // Error is forced to 0 afterwards.
                            SetValueViaEasyBus(i16_Address);
                            Error = 0;
                        }
                    }
                    else if (Error == -38)
                    {
                        WasReadSuccessfully = false;
                        IsReadable = false;
                        IsWritten = true;
                        IsWriteable = false;
                    }
                    else
                    {
                        WasReadSuccessfully = false;
                    }
                    return Error;
                }
                else
                {
                    Error = -38; // nicht mehr lesbar
                    return Error;
                }
            }

            public override Int16 SetValueViaEasyBus(Int16 i16_Address)
            {
                if (IsWriteable | !IsWritten)
                {
                    Priority = 0;
                    Float = Value;
                    Integer = 0;
                    // The reply can overwrite Float; on -44 that returned Float becomes the new
                    // Value.
                    Error = Functions.Transmit(i16_Address, Schreibfunktion, ref Priority, ref Float, ref Integer);
                    IsWritten = true;
                    IsRead = true;
                    if (Error >= 0)
                    {
                        IsWriteable = true;
                    }
                    else if (Error == -38)
                    {
                        // schlägt bei schreibgeschützten Eigenschaften fehl
                        IsWriteable = false;
                    }
                    else if (Error == -44)
                    {
                        // Wert ausserhalb des Bereichs. Gültigen Typen holen.
                        Value = Float;
                    }

                    return Error;
                }
                else
                {
                    // nicht schreibbar (-38)

                    Error = -38;
                    return Error;
                }
            }

            /// <summary>
            /// -9999 while no value is stored.
            /// </summary>
            public Double Value
            {
                get
                {
                    if (this.o_Value != null)
                    {
                        return Convert.ToDouble(this.o_Value);
                    }
                    else
                    {
                        return -9999;
                    }
                }
                set
                {
                    o_Value = value;
                }
            }

            #endregion

        }
        /// <summary>
        /// Alarm delay carried as an integer: reads take the value from Integer, writes put it
        /// there and send Float as 0, and no decimal-point position or FieldLength is recorded.
        /// </summary>
        public class cl_AlarmDelay : cl_Eigenschaft
        {

            #region " Konstruktoren "

            public cl_AlarmDelay()
            {
                InitializeComponents();
            }

            #endregion

            #region Private Methods

            private void InitializeComponents()
            {
                Lesefunktion = EBTransmitFunktion.ALARM_DELAY_TIME_READ;
                Schreibfunktion = EBTransmitFunktion.ALARM_DELAY_TIME_WRITE;
            }

            #endregion

            #region " ÖFF METHODEN / EIGENSCHAFTEN "

            public override Int16 GetValueViaEasyBus(Int16 i16_Address)
            {
                if (IsReadable | !IsRead)
                {
                    Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                    IsRead = true;
                    if (Error >= 0)
                    {
                        IsReadable = true;
                        // The 32-bit Integer from the reply is cast down to the Int16 Value.
                        Value = (Int16)Integer;
                        if (!IsWritten)
                        {
                            // First-read write-back probe as in cl_AlarmMin; Error is reset to 0
                            // afterwards.
                            SetValueViaEasyBus(i16_Address);
                            Error = 0;
                        }
                    }
                    else if (Error == -38)
                    {
                        WasReadSuccessfully = false;
                        IsReadable = false;
                        IsWritten = true;
                        IsWriteable = false;
                    }
                    else
                    {
                        WasReadSuccessfully = false;
                    }
                    return Error;
                }
                else
                {
                    Error = -38;
                    return Error;
                }
            }

            public override Int16 SetValueViaEasyBus(Int16 i16_Address)
            {
                if (IsWriteable | !IsWritten)
                {
                    Priority = 0;
                    // The Int16 Value widens into the Int32 Integer slot; Float is sent as 0.
                    Integer = Value;
                    Float = 0;
                    Error = Functions.Transmit(i16_Address, Schreibfunktion, ref Priority, ref Float, ref Integer);
                    IsWritten = true;
                    IsRead = true;
                    if (Error >= 0)
                    {
                        IsWriteable = true;
                    }
                    else if (Error == -38)
                    {
                        // schlägt bei schreibgeschützten Eigenschaften fehl
                        IsWriteable = false;
                    }
                    else if (Error == -44)
                    {
                        // Wert ausserhalb des Bereichs. Gültigen Typen holen.
                        Value = (Int16)Integer;
                    }

                    return Error;
                }
                else
                {
                    // nicht schreibbar (-38)
                    Error = -38;
                    return Error;
                }
            }

            /// <summary>
            /// Int16 value; -9999 while o_Value is null.
            /// </summary>
            public Int16 Value
            {
                get
                {
                    if (this.o_Value != null)
                    {
                        return Convert.ToInt16(this.o_Value);
                    }
                    else
                    {
                        return -9999;
                    }
                }
                set
                {
                    o_Value = value;
                }
            }

            #endregion

        }

        /// <summary>
        /// Upper display range limit as a Double. Its write differs from the plain pattern: both
        /// alarm limits are read from the module first and written back after the display limit has
        /// been sent.
        /// </summary>
        public class cl_DisplayValueMax : cl_Eigenschaft
        {

            #region Public Fields

            /// <summary>
            /// Hold the alarm limits read at the start of SetValueViaEasyBus until they are written
            /// back at its end; Transmit fills them by reference.
            /// </summary>
            public Double MinAlarmValue;
            public Double MaxAlarmValue;

            #endregion

            #region " Konstruktoren "

            public cl_DisplayValueMax()
            {
                InitializeComponents();
            }

            #endregion

            #region Private Methods

            private void InitializeComponents()
            {
                Lesefunktion = EBTransmitFunktion.DISPLAY_VALUE_MAX_READ;
                Schreibfunktion = EBTransmitFunktion.DISPLAY_VALUE_MAX_WRITE;
            }

            #endregion

            #region " ÖFF METHODEN / EIGENSCHAFTEN "

            public override Int16 GetValueViaEasyBus(Int16 i16_Address)
            {
                if (IsReadable | !IsRead)
                {
                    // Read follows the cl_AlarmMin pattern, including the decimal-point position
                    // and FieldLength from the reply.
                    Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                    IsRead = true;
                    if (Error >= 0)
                    {
                        IsReadable = true;
                        Value = Float;
                        EASYBusDecimalPointPosition = (Int16)Integer;
                        FieldLength = (Int16)Float.ToString("0000".Insert(4 - Integer, ".")).Replace(",", "").Replace(".", "").Replace("-", "").Length;
                        if (!IsWritten)
                        {
                            // The probe write also reads and rewrites both alarm limits, so the
                            // first read can cause up to five transmissions.
                            SetValueViaEasyBus(i16_Address);
                            Error = 0;
                        }
                    }
                    else if (Error == -38)
                    {
                        WasReadSuccessfully = false;
                        IsReadable = false;
                        IsWritten = true;
                        IsWriteable = false;
                    }
                    else
                    {
                        WasReadSuccessfully = false;
                    }
                    return Error;
                }
                else
                {
                    Error = -38;
                    return Error;
                }
            }

            public override Int16 SetValueViaEasyBus(Int16 i16_Address)
            {
                // Starts at -38 so a closed gate returns -38 without any transmission; Error is
                // assigned only once, at the end.
                Int16 i16_Err = -38;
                if (IsWriteable | !IsWritten)
                {


                    // Both alarm limits are captured before the display limit changes; these reads
                    // overwrite Integer, which is set back to 0 before each write that follows.
                    Int16 i16_ErrMin = Functions.Transmit(i16_Address, EBTransmitFunktion.ALARM_MIN_READ,
                        ref Priority, ref MinAlarmValue, ref Integer);
                    Int16 i16_ErrMax = Functions.Transmit(i16_Address, EBTransmitFunktion.ALARM_MAX_READ,
                        ref Priority, ref MaxAlarmValue, ref Integer);

                    Priority = 0;
                    Float = Value;
                    Integer = 0;
                    // Only the result of this display-limit write decides IsWriteable and the
                    // return value; the alarm write-backs below do not affect either.
                    i16_Err = Functions.Transmit(i16_Address, Schreibfunktion, ref Priority, ref Float, ref Integer);

                    IsWritten = true;
                    IsRead = true;

                    if (i16_Err >= 0)
                    {
                        IsWriteable = true;
                    }
                    else if (i16_Err == -38)
                    {
                        // schlägt bei schreibgeschützten Eigenschaften fehl
                        IsWriteable = false;
                    }
                    else if (i16_Err == -44)
                    {
                        // Wert ausserhalb des Bereichs. Gültigen Typen holen.
                        Value = Float;
                    }

                    // Each alarm limit is written back only when its read returned exactly 0,
                    // using the value captured before the display write; a positive code, accepted
                    // as success elsewhere, skips the write-back.
                    if (i16_ErrMin == 0)
                    {
                        Integer = 0;
                        Functions.Transmit(i16_Address, EBTransmitFunktion.ALARM_MIN_WRITE, ref Priority, ref MinAlarmValue,
                        ref Integer);
                        //wert muss im modul auch gesetzt werden
                    }

                    if (i16_ErrMax == 0)
                    {
                        Integer = 0;
                        Functions.Transmit(i16_Address, EBTransmitFunktion.ALARM_MAX_WRITE, ref Priority, ref MaxAlarmValue,
                        ref Integer);
                        //wert muss im modul auch gesetzt werden
                    }

                }
                // Error receives the display-write result, or -38 when the gate was closed.
                Error = i16_Err;
                return i16_Err;
            }


            /// <summary>
            /// -9999 while no value is stored.
            /// </summary>
            public Double Value
            {
                get
                {
                    if (this.o_Value != null)
                    {
                        return Convert.ToDouble(this.o_Value);
                    }
                    else
                    {
                        return -9999;
                    }
                }
                set
                {
                    o_Value = value;
                }
            }

            #endregion

        }
        /// <summary>
        /// Lower display range limit; mirrors cl_DisplayValueMax, except that a read records no
        /// decimal-point position or FieldLength while a successful write records both from what
        /// the write returned.
        /// </summary>
        public class cl_DisplayValueMin : cl_Eigenschaft
        {

            #region Public Fields
            public Double MinAlarmValue;
            public Double MaxAlarmValue;
            #endregion

            #region " Konstruktoren "

            public cl_DisplayValueMin()
            {
                InitializeComponents();
            }

            #endregion

            #region Private Methods

            private void InitializeComponents()
            {
                Lesefunktion = EBTransmitFunktion.DISPLAY_VALUE_MIN_READ;
                Schreibfunktion = EBTransmitFunktion.DISPLAY_VALUE_MIN_WRITE;
            }

            #endregion

            #region " ÖFF METHODEN / EIGENSCHAFTEN "

            public override Int16 GetValueViaEasyBus(Int16 i16_Address)
            {
                if (IsReadable | !IsRead)
                {
                    Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                    IsRead = true;
                    if (Error >= 0)
                    {
                        IsReadable = true;
                        // Unlike cl_DisplayValueMax, the read leaves EASYBusDecimalPointPosition
                        // and FieldLength untouched.
                        Value = Float;
                        if (!IsWritten)
                        {
                            SetValueViaEasyBus(i16_Address);
                            Error = 0;
                        }
                    }
                    else if (Error == -38)
                    {
                        WasReadSuccessfully = false;
                        IsReadable = false;
                        IsWritten = true;
                        IsWriteable = false;
                    }
                    else
                    {
                        WasReadSuccessfully = false;
                    }
                    return Error;
                }
                else
                {
                    Error = -38;
                    return Error;
                }
            }

            public override Int16 SetValueViaEasyBus(Int16 i16_Address)
            {
                // -38 unless the gate opens, as in cl_DisplayValueMax.
                Int16 i16_Err = -38;
                if (IsWriteable | !IsWritten)
                {


                    // Alarm limits are captured before the display limit is written, and Integer
                    // is overwritten by these reads.
                    Int16 i16_ErrMin = Functions.Transmit(i16_Address, EBTransmitFunktion.ALARM_MIN_READ,
                        ref Priority, ref MinAlarmValue, ref Integer);
                    Int16 i16_ErrMax = Functions.Transmit(i16_Address, EBTransmitFunktion.ALARM_MAX_READ,
                        ref Priority, ref MaxAlarmValue, ref Integer);

                    Priority = 0;
                    Float = Value;
                    Integer = 0;
                    i16_Err = Functions.Transmit(i16_Address, Schreibfunktion, ref Priority, ref Float, ref Integer);

                    IsWritten = true;
                    IsRead = true;
                    if (i16_Err >= 0)
                    {
                        // Integer is the value the display write returned by reference, taken as
                        // the decimal-point position; FieldLength is derived as in cl_AlarmMin, so
                        // Integer must lie between 0 and 4.
                        EASYBusDecimalPointPosition = (Int16)Integer;
                        FieldLength = (Int16)Float.ToString("0000".Insert(4 - Integer, ".")).Replace(",", "").Replace(".", "").Replace("-", "").Length;
                        IsWriteable = true;
                    }
                    else if (i16_Err == -38)
                    {
                        // schlägt bei schreibgeschützten Eigenschaften fehl
                        IsWriteable = false;
                    }
                    else if (i16_Err == -44)
                    {
                        // Wert ausserhalb des Bereichs. Gültigen Typen holen.
                        Value = Float;
                    }

                    // Alarm limits are restored only when their earlier read returned exactly 0.
                    if (i16_ErrMin == 0)
                    {
                        Integer = 0;
                        Functions.Transmit(i16_Address, EBTransmitFunktion.ALARM_MIN_WRITE, ref Priority, ref MinAlarmValue,
                        ref Integer);//wert muss im modul auch gesetzt werden
                    }

                    if (i16_ErrMax == 0)
                    {
                        Integer = 0;
                        Functions.Transmit(i16_Address, EBTransmitFunktion.ALARM_MAX_WRITE, ref Priority, ref MaxAlarmValue,
                        ref Integer);//wert muss im modul auch gesetzt werden
                    }

                }
                // The display-write result, or -38 for a closed gate, becomes Error.
                Error = i16_Err;
                return i16_Err;
            }


            public Double Value
            {
                get
                {
                    if (this.o_Value != null)
                    {
                        return Convert.ToDouble(this.o_Value);
                    }
                    else
                    {
                        return -9999;
                    }
                }
                set
                {
                    o_Value = value;
                }
            }

            #endregion

        }
        
        /// <summary>
        /// Display unit code carried in Integer, read with DISPLAY_VALUE_UNIT_READ and written with
        /// DISPLAY_UNIT_WRITE. Each write is followed by a read-back that sets Value, and the alarm
        /// limits are captured and restored around it as in cl_DisplayValueMax.
        /// </summary>
        public class cl_DisplayUnit : cl_Eigenschaft
        {

            #region Public Fields

            public Double MinAlarmValue;
            public Double MaxAlarmValue;

            #endregion

            #region Private Fields

            /// <summary>
            /// Checked in the -38 branch of SetValueViaEasyBus: IsWriteable is cleared only while
            /// this is false.
            /// </summary>
            private Boolean b_HasBeenWritten;

            #endregion

            #region " Konstruktoren "

            public cl_DisplayUnit()
            {
                InitializeComponents();
                // IsRead is cleared after InitializeComponents, so the first GetValueViaEasyBus
                // passes its gate and reads from the bus.
                this.IsRead = false;
            }

            #endregion

            #region Private Methods

            private void InitializeComponents()
            {
                b_HasBeenWritten = false;
                Lesefunktion = EBTransmitFunktion.DISPLAY_VALUE_UNIT_READ;
                Schreibfunktion = EBTransmitFunktion.DISPLAY_UNIT_WRITE;
            }

            #endregion

            #region " ÖFF METHODEN / EIGENSCHAFTEN "

            public override Int16 GetValueViaEasyBus(Int16 i16_Address)
            {
                if (IsReadable | !IsRead)
                {
                    // Unit code arrives in Integer; Float is not used for this property.
                    Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                    IsRead = true;
                    if (Error >= 0)
                    {
                        IsReadable = true;
                        Value = (Int16)Integer;
                        if (!IsWritten)
                        {
                            // First-read write-back probe; Error is then reset to 0.
                            SetValueViaEasyBus(i16_Address);
                            Error = 0;
                        }
                    }
                    else if (Error == -38)
                    {
                        WasReadSuccessfully = false;
                        IsReadable = false;
                        IsWritten = true;
                        IsWriteable = false;
                    }
                    else
                    {
                        WasReadSuccessfully = false;
                    }
                    return Error;
                }
                else
                {
                    Error = -38;
                    return Error;
                }
            }

            public override Int16 SetValueViaEasyBus(Int16 i16_Address)
            {
                if (IsWriteable | !IsWritten)
                {

                    // Alarm limits are captured before the unit changes; these reads overwrite
                    // Integer, which is then set to Value for the write.
                    Int16 i16_ErrMin = Functions.Transmit(i16_Address, EBTransmitFunktion.ALARM_MIN_READ,
                        ref Priority, ref MinAlarmValue, ref Integer);
                    Int16 i16_ErrMax = Functions.Transmit(i16_Address, EBTransmitFunktion.ALARM_MAX_READ,
                        ref Priority, ref MaxAlarmValue, ref Integer);

                    Priority = 0;
                    Float = 0;
                    Integer = Value;
                    // The write result is kept in Error; the read-back on the next line has its
                    // result code ignored.
                    Error = Functions.Transmit(i16_Address, Schreibfunktion, ref Priority, ref Float, ref Integer);
                    Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                    // Value takes the Integer left by the read-back, so it reflects what the
                    // module answered rather than only the requested code.
                    Value = (Int16)Integer;
                    IsWritten = true;
                    IsRead = true;

                    if (Error >= 0)
                    {
                        IsWriteable = true;
                    }
                    else if (Error == -38)
                    {
                        // schlägt bei schreibgeschützten Eigenschaften fehl
                        if (!b_HasBeenWritten)
                        {
                            IsWriteable = false;
                        }
                    }
                    else if (Error == -44)
                    {
                        // Wert ausserhalb des Bereichs. Gültigen Typen holen.
                        Value = (Int16)Integer;
                    }

                    // Alarm limits are written back only when their earlier read returned exactly
                    // 0.
                    if (i16_ErrMin == 0)
                    {
                        Integer = 0;
                        Functions.Transmit(i16_Address, EBTransmitFunktion.ALARM_MIN_WRITE, ref Priority, ref MinAlarmValue,
                        ref Integer);
                        //wert muss im modul auch gesetzt werden
                    }

                    if (i16_ErrMax == 0)
                    {
                        Integer = 0;
                        Functions.Transmit(i16_Address, EBTransmitFunktion.ALARM_MAX_WRITE, ref Priority, ref MaxAlarmValue,
                        ref Integer);
                        //wert muss im modul auch gesetzt werden
                    }

                    return Error;
                }
                else
                {
                    Error = -38;
                    return Error;
                }
            }


            /// <summary>
            /// Int16 unit code; -9999 while o_Value is null.
            /// </summary>
            public Int16 Value
            {
                get
                {
                    if (this.o_Value != null)
                    {
                        return Convert.ToInt16(this.o_Value);
                    }
                    else
                    {
                        return -9999;
                    }
                }
                set
                {
                    o_Value = value;
                }
            }

            /// <summary>
            /// Unit text for Value through Functions.GetUnit, empty when GetUnit returns a negative
            /// code; an unset Value passes -9999 to the lookup.
            /// </summary>
            public String String
            {
                get
                {
                    String NoUnitCode = "";
                    if (EASYBUSFunctions.Functions.GetUnit(this.Value, out NoUnitCode) >= 0)
                    {
                        return NoUnitCode;
                    }
                    return "";
                }
            }
            #endregion

        };
        /// <summary>
        /// Display measurement kind code carried in Integer. Assigning Value also refreshes
        /// ImageKey, and writes capture and restore the alarm limits as in cl_DisplayValueMax.
        /// </summary>
        public class cl_DisplayMeasurment : cl_Eigenschaft
        {

            #region Public Fields

            public Double MinAlarmValue;
            public Double MaxAlarmValue;
            /// <summary>
            /// Image key for the current kind, set by the Value setter through
            /// Conversions.GetImageKeyFromMeasuringKind.
            /// </summary>
            public Object ImageKey;

            #endregion

            #region Private Fields

            /// <summary>
            /// Becomes true after the first successful write; from then on a -38 write answer no
            /// longer clears IsWriteable.
            /// </summary>
            private Boolean b_HasBeenWritten;

            #endregion

            #region " Konstruktoren "

            public cl_DisplayMeasurment()
            {
                InitializeComponents();
            }

            #endregion

            #region Private Methods

            private void InitializeComponents()
            {
                Lesefunktion = EBTransmitFunktion.DISPLAY_MEASURMENT_READ;
                Schreibfunktion = EBTransmitFunktion.DISPLAY_MEASURMENT_WRITE;
                // With IsWriteable false from the start, SetValueViaEasyBus goes ahead only while
                // IsWritten is false or after a write has succeeded.
                IsWriteable = false;
                b_HasBeenWritten = false;
            }

            #endregion

            #region " ÖFF METHODEN / EIGENSCHAFTEN "

            public override Int16 GetValueViaEasyBus(Int16 i16_Address)
            {
                if (IsReadable | !IsRead)
                {
                    Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                    IsRead = true;
                    if (Error >= 0)
                    {
                        IsReadable = true;
                        // Assigning Value here also updates ImageKey from the kind just read.
                        Value = (Int16)Integer;
                        if (!IsWritten)
                        {
                            SetValueViaEasyBus(i16_Address);
                            Error = 0;
                        }
                    }
                    else if (Error == -38)
                    {
                        WasReadSuccessfully = false;
                        IsReadable = false;
                        IsWritten = true;
                        IsWriteable = false;
                    }
                    else
                    {
                        WasReadSuccessfully = false;
                    }
                    return Error;
                }
                else
                {
                    Error = -38;
                    return Error;
                }
            }

            public override Int16 SetValueViaEasyBus(Int16 i16_Address)
            {
                if (IsWriteable | !IsWritten)
                {

                    // The alarm limits are read first; these reads overwrite Integer, which is set
                    // to Value right after.
                    Int16 i16_ErrMin = Functions.Transmit(i16_Address, EBTransmitFunktion.ALARM_MIN_READ,
                        ref Priority, ref MinAlarmValue, ref Integer);
                    Int16 i16_ErrMax = Functions.Transmit(i16_Address, EBTransmitFunktion.ALARM_MAX_READ,
                        ref Priority, ref MaxAlarmValue, ref Integer);

                    Priority = 0;
                    Float = 0;
                    Integer = Value;
                    Error = Functions.Transmit(i16_Address, Schreibfunktion, ref Priority, ref Float, ref Integer);
                    IsWritten = true;
                    IsRead = true;
                    // Success sets both b_HasBeenWritten and IsWriteable; a -38 answer clears
                    // IsWriteable only before any write has succeeded, and a -44 answer takes the
                    // returned Integer as Value.
                    if (Error >= 0)
                    {
                        b_HasBeenWritten = true;
                        IsWriteable = true;
                    }
                    else if (Error == -38)
                    {
                        // schlägt bei schreibgeschützten Eigenschaften fehl
                        if (!b_HasBeenWritten)
                        {
                            IsWriteable = false;
                        }
                    }
                    else if (Error == -44)
                    {
                        // Wert ausserhalb des Bereichs. Gültigen Typen holen.
                        Value = (Int16)Integer;
                    }

                    // Alarm limits are restored only when their earlier read returned exactly 0.
                    if (i16_ErrMin == 0)
                    {
                        Integer = 0;
                        Functions.Transmit(i16_Address, EBTransmitFunktion.ALARM_MIN_WRITE, ref Priority, ref MinAlarmValue,
                        ref Integer);
                        //wert muss im modul auch gesetzt werden
                    }

                    if (i16_ErrMax == 0)
                    {
                        Integer = 0;
                        Functions.Transmit(i16_Address, EBTransmitFunktion.ALARM_MAX_WRITE, ref Priority, ref MaxAlarmValue,
                        ref Integer);
                        //wert muss im modul auch gesetzt werden
                    }
                    return Error;
                }
                else
                {
                    Error = -38;
                    return Error;
                }
            }


            /// <summary>
            /// Int16 kind code; -9999 while o_Value is null.
            /// </summary>
            public Int16 Value
            {
                get
                {
                    if (this.o_Value != null)
                    {
                        return Convert.ToInt16(this.o_Value);
                    }
                    else
                    {
                        return -9999;
                    }
                }
                // Every assignment, including those from reads and from the -44 path, also
                // recomputes ImageKey.
                set
                {
                    o_Value = value;

                    //ImageKey
                    String s = Conversions.GetImageKeyFromMeasuringKind(value);
                    this.ImageKey = s;
                }
            }


            /// <summary>
            /// Kind text through Functions.GetMeasurement, empty when the lookup returns a negative
            /// code.
            /// </summary>
            public String String
            {
                get
                {
                    String NoUnitCode = "";
                    if (EASYBUSFunctions.Functions.GetMeasurement(this.Value, out NoUnitCode) >= 0)
                    {
                        return NoUnitCode;
                    }
                    return "";
                }
            }
            #endregion

        }
        /// <summary>
        /// Display decimal-point position carried in Integer with Float sent as 0; it starts not
        /// writeable, so writes depend on IsWritten or on an earlier success.
        /// </summary>
        public class cl_DisplayDecimalPointPosition : cl_Eigenschaft
        {

            #region " Konstruktoren "

            public cl_DisplayDecimalPointPosition()
            {
                InitializeComponents();
            }

            #endregion

            #region Private Methods

            private void InitializeComponents()
            {
                Lesefunktion = EBTransmitFunktion.DISPLAY_DECIMALPOINT_READ;
                Schreibfunktion = EBTransmitFunktion.DISPLAY_DECIMALPOINT_WRITE;
                // The write gate then opens only while IsWritten is false or after a successful
                // write.
                IsWriteable = false;
            }

            #endregion

            #region " ÖFF METHODEN / EIGENSCHAFTEN "

            public override Int16 GetValueViaEasyBus(Int16 i16_Address)
            {
                if (IsReadable | !IsRead)
                {
                    Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                    IsRead = true;
                    if (Error >= 0)
                    {
                        IsReadable = true;
                        // The position comes from Integer, cast down to Int16.
                        Value = (Int16)Integer;
                        if (!IsWritten)
                        {
                            // First-read write-back probe; Error is reset to 0 afterwards.
                            SetValueViaEasyBus(i16_Address);
                            Error = 0;
                        }
                    }
                    else if (Error == -38)
                    {
                        WasReadSuccessfully = false;
                        IsReadable = false;
                        IsWritten = true;
                        IsWriteable = false;
                    }
                    else
                    {
                        WasReadSuccessfully = false;
                    }
                    return Error;
                }
                else
                {
                    Error = -38;
                    return Error;
                }
            }

            public override Int16 SetValueViaEasyBus(Int16 i16_Address)
            {
                if (IsWriteable | !IsWritten)
                {
                    Priority = 0;
                    Float = 0;
                    // The position travels in Integer; Float is sent as 0.
                    Integer = Value;
                    Error = Functions.Transmit(i16_Address, Schreibfunktion, ref Priority, ref Float, ref Integer);
                    IsWritten = true;
                    IsRead = true;
                    if (Error >= 0)
                    {
                        IsWriteable = true;
                    }
                    else if (Error == -38)
                    {
                        // schlägt bei schreibgeschützten Variablen fehl
                        IsWriteable = false;
                    }
                    else if (Error == -44)
                    {
                        // Wert ausserhalb des Bereichs. Gültigen Typen holen.
                        Value = (Int16)Integer;
                    }

                    return Error;
                }
                else
                {
                    // nicht schreibbar (-38)
                    Error = -38;
                    return Error;
                }
            }


            /// <summary>
            /// -9999 while no value is stored; the module's DecimalPointPosition reports a stored 4
            /// as 0.
            /// </summary>
            public Int16 Value
            {
                get
                {
                    if (this.o_Value != null)
                    {
                        return Convert.ToInt16(this.o_Value);
                    }
                    else
                    {
                        return -9999;
                    }
                }
                set
                {
                    o_Value = value;
                }
            }

            #endregion

        }

        /// <summary>
        /// Read-only upper limit of the measuring range: only a read function is set, a read never
        /// triggers a write-back, and SetValueViaEasyBus returns -38 in every case.
        /// </summary>
        public class cl_MeasurmentValueMax : cl_Eigenschaft
        {

            #region " Konstruktoren "

            public cl_MeasurmentValueMax()
            {
                InitializeComponents();
            }

            #endregion

            #region Private Methods

            private void InitializeComponents()
            {
                Lesefunktion = EBTransmitFunktion.DISPLAY_MAX_READ;
                IsWritten = false;
                IsWriteable = false;
            }

            #endregion

            #region " ÖFF METHODEN / EIGENSCHAFTEN "

            public override Int16 GetValueViaEasyBus(Int16 i16_Address)
            {
                if (this.IsReadable | !this.IsRead)
                {
                    Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                    IsRead = true;
                    if (Error >= 0)
                    {
                        // Decimal-point position and FieldLength are taken from the reply before
                        // Value, derived as in cl_AlarmMin, so Integer must lie between 0 and 4.
                        EASYBusDecimalPointPosition = (Int16)Integer;
                        FieldLength = (Int16)Float.ToString("0000".Insert(4 - Integer, ".")).Replace(",", "").Replace(".", "").Replace("-", "").Length;
                        IsReadable = true;
                        Value = Float;
                    }
                    else if (Error == -38)
                    {
                        // -38 closes the flags so later reads return -38 without bus traffic.
                        WasReadSuccessfully = false;
                        IsReadable = false;
                        IsWritten = true;
                        IsWriteable = false;
                    }
                    else
                    {
                        WasReadSuccessfully = false;
                    }
                    return Error;
                }
                else
                {
                    Error = -38; // nicht lesbar
                    return Error;
                }
            }

            /// <summary>
            /// Stores -38 in Error as well as returning it, whatever the flags.
            /// </summary>
            public override Int16 SetValueViaEasyBus(Int16 i16_Address)
            {
                Error = -38;
                return Error;
            }

            /// <summary>
            /// Double value; -9999 while o_Value is null.
            /// </summary>
            public Double Value
            {
                get
                {
                    if (this.o_Value != null)
                    {
                        return Convert.ToDouble(this.o_Value);
                    }
                    else
                    {
                        return -9999;
                    }
                }
                set
                {
                    o_Value = value;
                }
            }


            #endregion

        };
        /// <summary>
        /// Read-only lower limit of the measuring range; behaves like cl_MeasurmentValueMax with
        /// DISPLAY_MIN_READ.
        /// </summary>
        public class cl_MeasurmentValueMin : cl_Eigenschaft
        {

            #region " Konstruktoren "

            public cl_MeasurmentValueMin()
            {
                InitializeComponents();
            }

            #endregion

            #region Private Methods
            private void InitializeComponents()
            {
                Lesefunktion = EBTransmitFunktion.DISPLAY_MIN_READ;
                IsWritten = false;
                IsWriteable = false;
            }

            #endregion

            #region " ÖFF METHODEN / EIGENSCHAFTEN "

            public override Int16 GetValueViaEasyBus(Int16 i16_Address)
            {
                if (IsReadable | !IsRead)
                {
                    Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                    IsRead = true;
                    if (Error >= 0)
                    {
                        IsReadable = true;
                        // Decimal-point position and FieldLength from the reply, as in
                        // cl_AlarmMin.
                        EASYBusDecimalPointPosition = (Int16)Integer;
                        FieldLength = (Int16)Float.ToString("0000".Insert(4 - Integer, ".")).Replace(",", "").Replace(".", "").Replace("-", "").Length;
                        Value = Float;
                    }
                    else if (Error == -38)
                    {
                        WasReadSuccessfully = false;
                        IsReadable = false;
                        IsWritten = true;
                        IsWriteable = false;
                    }
                    else
                    {
                        WasReadSuccessfully = false;
                    }
                    return Error;
                }
                else
                {
                    Error = -38; // nicht lesbar
                    return Error;
                }
            }

            /// <summary>
            /// Every write is refused with -38, which also goes into Error.
            /// </summary>
            public override Int16 SetValueViaEasyBus(Int16 i16_Address)
            {
                Error = -38;
                return Error;
            }

            public Double Value
            {
                get
                {
                    if (this.o_Value != null)
                    {
                        return Convert.ToDouble(this.o_Value);
                    }
                    else
                    {
                        return -9999;
                    }
                }
                set
                {
                    o_Value = value;
                }
            }

            #endregion

        };
        /// <summary>
        /// Read-only measurement unit code carried in Integer; writes always answer -38.
        /// </summary>
        public class cl_MeasurmentUnit : cl_Eigenschaft
        {

            #region " Konstruktoren "

            public cl_MeasurmentUnit()
            {
                InitializeComponents();
            }

            #endregion

            #region Private Methods

            private void InitializeComponents()
            {
                Lesefunktion = EBTransmitFunktion.DISPLAY_UNIT_READ;
                IsWriteable = false;
            }

            #endregion

            #region " ÖFF METHODEN / EIGENSCHAFTEN "

            public override Int16 GetValueViaEasyBus(Int16 i16_Address)
            {
                if (IsReadable | !IsRead)
                {
                    Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                    IsRead = true;
                    if (Error >= 0)
                    {
                        IsReadable = true;
                        // The unit code is taken from Integer; Float is ignored.
                        Value = (Int16)Integer;
                    }
                    else if (Error == -38)
                    {
                        WasReadSuccessfully = false;
                        IsReadable = false;
                        IsWritten = true;
                        IsWriteable = false;
                    }
                    else
                    {
                        WasReadSuccessfully = false;
                    }
                    return Error;
                }
                else
                {
                    Error = -38; // nicht lesbar
                    return Error;
                }
            }

            /// <summary>
            /// Every write is refused with -38, which also goes into Error.
            /// </summary>
            public override Int16 SetValueViaEasyBus(Int16 i16_Address)
            {
                Error = -38;
                return Error;
            }

            /// <summary>
            /// Int16 unit code; -9999 while o_Value is null.
            /// </summary>
            public Int16 Value
            {
                get
                {
                    if (this.o_Value != null)
                    {
                        return Convert.ToInt16(this.o_Value);
                    }
                    else
                    {
                        return -9999;
                    }
                }
                set
                {
                    o_Value = value;
                }
            }

            #endregion

        };
        /// <summary>
        /// Boolean logger option read and written through the logger flag functions; the flag
        /// travels in Integer as 0 or 1, with Float set to 48 before both the read and the write.
        /// </summary>
        public class cl_DoNotInterruptActiveLogger : cl_Eigenschaft
        {

            #region " Konstruktoren "

            public cl_DoNotInterruptActiveLogger()
            {
                InitializeComponents();
            }

            #endregion

            #region Private Methods

            private void InitializeComponents()
            {
                this.Lesefunktion = EBTransmitFunktion.LOGGER_FLAGS_READ;
                this.Schreibfunktion = EBTransmitFunktion.LOGGER_FLAGS_WRITE;
            }

            #endregion

            #region " ÖFF METHODEN / EIGENSCHAFTEN "

            public override Int16 GetValueViaEasyBus(Int16 i16_Address)
            {
                // Unlike the other classes, the gate checks IsReadable alone, so a property whose
                // IsReadable is false is never read, not even the first time.
                if (this.IsReadable)
                {
                    this.Float = 48;
                    Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                    IsRead = true;
                    if (Error >= 0)
                    {
                        IsReadable = true;
                        // Convert.ToBoolean on Integer gives true for any nonzero value.
                        Value = Convert.ToBoolean(Integer);
                        if (!IsWritten)
                        {
                            // First-read write-back probe; Error is reset to 0 afterwards.
                            SetValueViaEasyBus(i16_Address);
                            Error = 0;
                        }
                    }
                    else
                    {
                        // Every failure records the unsuccessful read; only -38 also forces Value
                        // to false and closes all four flags.
                        WasReadSuccessfully = false;
                        if (Error == -38) // nicht lesbar
                        {
                            this.Value = false;
                            IsReadable = false;
                            IsWritten = true;
                            IsWriteable = false;
                        }
                    }
                    return Error;
                }
                else
                {
                    // nicht lesbar (-38)
                    Error = -38;
                    return Error;
                }
            }

            public override Int16 SetValueViaEasyBus(Int16 i16_Address)
            {
                if (IsWriteable | !IsWritten)
                {
                    Priority = 0;
                    Float = 48;
                    // Convert.ToInt16 turns true into 1 and false into 0.
                    Integer = Convert.ToInt16(Value);
                    Error = Functions.Transmit(i16_Address, Schreibfunktion, ref Priority, ref Float, ref Integer);
                    IsWritten = true;
                    IsRead = true;
                    if (Error >= 0)
                    {
                        IsWriteable = true;
                    }
                    else if (Error == -38)
                    {
                        // schlägt bei schreibgeschützten Eigenschaften fehl
                        IsWriteable = false;
                    }
                    else if (Error == -44)
                    {
                        // On -44 the Integer returned by Transmit becomes the flag again.
                        Value = Convert.ToBoolean(Integer);
                    }

                    return Error;
                }
                else
                {
                    // nicht schreibbar (-38)
                    Error = -38;
                    return Error;
                }
            }


            public Boolean Value
            {
                get
                {
                    // A null o_Value reads as false; otherwise the stored object is converted to
                    // Boolean.
                    return (this.o_Value != null) && Convert.ToBoolean(this.o_Value);
                }
                set
                {
                    o_Value = value;
                }
            }


            #endregion
        }

        /// <summary>
        /// Read-only measurement kind code carried in Integer; String gives its text through
        /// Functions.GetMeasurement, and writes always answer -38.
        /// </summary>
        public class cl_Measurment : cl_Eigenschaft
        {

            #region " Konstruktoren "

            public cl_Measurment()
            {
                InitializeComponents();
            }

            #endregion

            #region Private Methods

            private void InitializeComponents()
            {
                Lesefunktion = EBTransmitFunktion.DISPLAY_KIND_READ;
                IsWriteable = false;
            }

            #endregion

            #region " ÖFF METHODEN / EIGENSCHAFTEN "

            public override Int16 GetValueViaEasyBus(Int16 i16_Address)
            {
                if (IsReadable | !IsRead)
                {
                    Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                    IsRead = true;
                    if (Error >= 0)
                    {
                        IsReadable = true;
                        // The kind code comes from Integer, cast down to Int16.
                        Value = (Int16)Integer;
                    }
                    else if (Error == -38)
                    {
                        WasReadSuccessfully = false;
                        IsReadable = false;
                        IsWritten = true;
                        IsWriteable = false;
                    }
                    else
                    {
                        WasReadSuccessfully = false;
                    }
                    return Error;
                }
                else
                {
                    Error = -38; // nicht lesbar
                    return Error;
                }
            }

            /// <summary>
            /// Every write is refused with -38, which also goes into Error.
            /// </summary>
            public override Int16 SetValueViaEasyBus(Int16 i16_Address)
            {
                Error = -38;
                return Error;
            }

            public Int16 Value
            {
                get
                {
                    if (this.o_Value != null)
                    {
                        return Convert.ToInt16(this.o_Value);
                    }
                    else
                    {
                        return -9999;
                    }
                }
                set
                {
                    o_Value = value;
                }
            }


            /// <summary>
            /// Empty when GetMeasurement returns a negative code; an unset Value passes -9999 to
            /// the lookup.
            /// </summary>
            public String String
            {
                get
                {
                    String str = "";
                    if (Functions.GetMeasurement(this.Value, out str) >= 0)
                    {
                        return str;
                    }
                    return "";
                }
            }
            #endregion

        }
        /// <summary>
        /// Read-only decimal-point position of the measurement, carried in Integer.
        /// </summary>
        public class cl_MeasurmentDecimalPointPosition : cl_Eigenschaft
        {

            #region " Konstruktoren "
            public cl_MeasurmentDecimalPointPosition()
            {
                InitializeComponents();
            }

            #endregion

            #region Private Methods

            private void InitializeComponents()
            {
                Lesefunktion = EBTransmitFunktion.DISPLAY_LENG_READ;
                IsWriteable = false;
            }

            #endregion

            #region " ÖFF METHODEN / EIGENSCHAFTEN "

            public override Int16 GetValueViaEasyBus(Int16 i16_Address)
            {
                if (IsReadable | !IsRead)
                {
                    Error = Functions.Transmit(i16_Address, Lesefunktion, ref Priority, ref Float, ref Integer);
                    IsRead = true;
                    if (Error >= 0)
                    {
                        WasReadSuccessfully = false;
                        IsReadable = true;
                        Value = (Int16)Integer;
                        // The write-back probe calls a SetValueViaEasyBus that returns -38 without
                        // changing any state, so Error keeps the read's code.
                        if (!IsWritten)
                        {
                            SetValueViaEasyBus(i16_Address);
                        }
                    }
                    else if (Error == -38) // nicht lesbar
                    {
                        // -38 closes the readable and writeable flags but, unlike the other
                        // classes, leaves WasReadSuccessfully alone; other failures change nothing
                        // beyond IsRead.
                        IsReadable = false;
                        IsWritten = true;
                        IsWriteable = false;
                    }
                    return Error;
                }
                else
                {
                    // nicht lesbar (-38)
                    Error = -38;
                    return Error;
                }
            }

            /// <summary>
            /// Returns -38 without storing it in Error.
            /// </summary>
            public override Int16 SetValueViaEasyBus(Int16 i16_Address)
            {
                return -38;
            }


            /// <summary>
            /// Int16 position; -9999 while o_Value is null.
            /// </summary>
            public Int16 Value
            {
                get
                {
                    if (this.o_Value != null)
                    {
                        return Convert.ToInt16(this.o_Value);
                    }
                    else
                    {
                        return -9999;
                    }
                }
                set
                {
                    o_Value = value;
                }
            }

            #endregion

        }
        #endregion


        #endregion
    }
}
