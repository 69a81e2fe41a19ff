/*
 * Declares an abstract contract for device outputs: a base with output-mode accessors, plus
 * switching, alarm and analog variants that add their own settings. Every accessor returns a
 * short. Reads hand back their value through an out parameter, and most writes take a ref
 * parameter. No state or logic lives here, so concrete subclasses supply all behaviour.
 */
using NeedfulThings;

namespace EASYBUSModule
{
    #region cl_BaseOutput
    /// <summary>
    /// Basis für die switching, analog und alarm output classes
    /// </summary>
    public abstract class cl_BaseOutput
    {
        #region OutputMode
        /// <summary>
        /// Each subclass below re-declares this pair as abstract override, so every concrete output
        /// type must implement both mode accessors.
        /// </summary>
        public abstract short GetOutputMode(out e_OutputMode out_OutputMode);
        /// <summary>
        /// Passing by ref lets an implementation write a value back into the caller's variable.
        /// </summary>
        public abstract short SetOutputMode(ref e_OutputMode ref_OutputMode);
        #endregion
    }
    #endregion

    #region cl_SwitchingOutput
    /// <summary>
    /// class for switching output
    /// </summary>
    public abstract class cl_SwitchingOutput : cl_BaseOutput
    {
        /// <summary>
        /// There is no parameterless constructor, so a derived class must chain to this one or to
        /// the delay-time overload with base(...).
        /// </summary>
        public cl_SwitchingOutput(EASYBUSModule.e_OutputType param_OutputType) { }

        public cl_SwitchingOutput(EASYBUSModule.e_OutputType param_OutputType, double param_dbl_DelayTime)
        {
        }

        #region On-/Offset
        #region TurnOnPoint
        public abstract short GetTurnOnPoint(out double out_dbl_TurnOnPoint);
        public abstract short SetTurnOnPoint(ref double ref_dbl_TurnOnPoint);
        #endregion

        #region TurnOffPoint
        public abstract short GetTurnOffPoint(out double out_dbl_TurnOffPoint);
        public abstract short SetTurnOffPoint(ref double ref_dbl_TurnOffPoint);
        #endregion

        #region OutputDelay
        public abstract short GetOutputDelay(out double out_dbl_OutputDelay);
        public abstract short SetOutputDelay(ref double ref_dbl_OutputDelay);
        #endregion
        #endregion

        #region OutputMode
        /// <summary>
        /// abstract override keeps the inherited accessors abstract, so this class stays abstract
        /// and the duty to implement them passes to its subclasses.
        /// </summary>
        public abstract override short GetOutputMode(out e_OutputMode out_OutputMode);
        public abstract override short SetOutputMode(ref e_OutputMode ref_OutputMode);
        #endregion

        #region OutputPosition
        public abstract short GetPreferredOutputPosition(out bool out_b_PreferredOutputPosition);
        public abstract short SetPreferredOutputPosition(ref bool ref_b_PreferredOutputPosition);
        #endregion


    }
    #endregion

    #region cl_AlarmOutput
    /// <summary>
    /// class for alarm output
    /// </summary>
    public abstract class cl_AlarmOutput : cl_BaseOutput
    {
        /// <summary>
        /// As with cl_SwitchingOutput, subclasses must pass an e_OutputType through base(...).
        /// </summary>
        public cl_AlarmOutput(e_OutputType param_OutputType) { }

        public cl_AlarmOutput(e_OutputType param_OutputType, double param_dbl_DelayTime)
        {
            
        }

        #region AlarmValue
        /// <summary>
        /// Maximum and minimum alarm values are separate pairs, and nothing here enforces an order
        /// between them.
        /// </summary>
        public abstract short GetMaxAlarmOutputValue(out double out_dbl_MaxAlarmOutputValue);
        public abstract short SetMaxAlarmOutputValue(ref double ref_dbl_MaxAlarmOutputValue);

        public abstract short GetMinAlarmOutputValue(out double out_dbl_MinAlarmOutputValue);
        public abstract short SetMinAlarmOutputValue(ref double ref_dbl_MinAlarmOutputValue);
        #endregion

        #region AlarmDelay
        public abstract short GetAlarmDelay(out double out_dbl_AlarmDelay);
        public abstract short SetAlarmDelay(ref double ref_dbl_AlarmDelay);
        #endregion

        #region OutputMode
        public abstract override short GetOutputMode(out e_OutputMode out_OutputMode);
        public abstract override short SetOutputMode(ref e_OutputMode ref_OutputMode);
        #endregion


    }
    #endregion

    #region cl_AnalogOutput
    /// <summary>
    /// class for analog output
    /// </summary>
    public abstract class cl_AnalogOutput : cl_BaseOutput
    {
        #region AnalogOutut
        public abstract short GetDAHighValue(out double out_dbl_DAHighValue);
        /// <summary>
        /// The DA high and low setters take their value by value rather than by ref, so an
        /// implementation cannot return an adjusted value through the argument.
        /// </summary>
        public abstract short SetDAHighValue(double param_dbl_DAHighValue);

        public abstract short GetDALowValue(out double out_dbl_DALowValue);
        public abstract short SetDALowValue(double param_dbl_DALowValue);
        #endregion

        #region OutputMode
        public abstract override short GetOutputMode(out e_OutputMode out_OutputMode);
        public abstract override short SetOutputMode(ref e_OutputMode ref_OutputMode);
        #endregion

        #region OutputPosition
        /// <summary>
        /// This repeats the preferred-position pair of cl_SwitchingOutput, because both classes
        /// derive only from cl_BaseOutput, which lacks it.
        /// </summary>
        public abstract short GetPreferredOutputPosition(out bool out_b_PreferredOutputPosition);
        public abstract short SetPreferredOutputPosition(ref bool ref_b_PreferredOutputPosition);
        #endregion


    }
    #endregion
}
