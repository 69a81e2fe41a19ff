/*
 * Provides string views of the module's display and measurement unit and kind codes, plus a
 * decimal-point value and the bus power of the module. The unit getters turn the numeric code held
 * in DisplayMeasurementUnit or MeasurementUnit into text through Functions.GetUnit. The unit
 * setters go the other way by scanning codes until one yields the same text. The kind getters
 * reuse the String property of DisplayMeasurment or Measurement, and their setters ask
 * Functions.GetMeasurmentCode for the code. Bus power is zero for modules marked as container or
 * IsKnotenMember members, and otherwise comes from the module type.
 */
using System;
using EASYBUSFunctions;
using EASYBUSCommands;
using System.Windows.Forms;

namespace EASYBUSModule
{
    public partial class cl_Module : cl_BusModule
    {

        /// <summary>
        /// Unit text for the display unit code; reading it needs no bus traffic, it only maps the
        /// cached code.
        /// </summary>
        public String __DisplayMeasurementUnitString
        {
            get
            {
                String NoUnitCode = "";
                // A negative result from GetUnit means the code has no text, so an empty string is
                // returned instead of whatever GetUnit left in the out value.
                if (EASYBUSFunctions.Functions.GetUnit(Convert.ToInt16(DisplayMeasurementUnit.Value), out NoUnitCode) >= 0)
                    return NoUnitCode;
                else
                    return "";
            }
            set
            {
                String NoUnitCode = "";
                Int16 i16_Value = 0;
                // Linear search over codes 0 to 12499 for the first code whose unit text equals
                // value, stopping at the first match; if nothing matches, i16_Value keeps 0 and
                // code 0 is stored. The bound stays inside the Int16 range, whose maximum is
                // 32767.
                for (Int16 i = 0; i < 12500; i++)
                {
                    EASYBUSFunctions.Functions.GetUnit(i, out NoUnitCode);
                    if (value == NoUnitCode)
                    {
                        i16_Value = i;
                        break;
                    }
                }
                DisplayMeasurementUnit.Value = i16_Value;
            }
        }

        public String __DisplayMeasurementString
        {
            get
            {
                // Both branches yield the same text; an unknown kind already comes back empty from
                // the String property itself.
                if (DisplayMeasurment.String == "")
                    return "";
                else
                    return DisplayMeasurment.String;
            }
            set
            {
                // An empty string is stored as kind code 0 without asking GetMeasurmentCode.
                if (value == "")
                {
                    DisplayMeasurment.Value = 0;
                    return;
                }
                DisplayMeasurment.Value = Functions.GetMeasurmentCode(value);
            }
        }

        /// <summary>
        /// Same mapping as __DisplayMeasurementUnitString, but for the measurement unit held in
        /// MeasurementUnit.
        /// </summary>
        public String __MeasureUnitString
        {
            get
            {
                String NoUnitCode = "";
                if (EASYBUSFunctions.Functions.GetUnit(Convert.ToInt16(MeasurementUnit.Value), out NoUnitCode) >= 0)
                    return NoUnitCode;
                else
                    return "";
            }
            set
            {
                String NoUnitCode = "";
                Int16 i16_Value = 0;
                // Same first-match search over codes 0 to 12499 as the display unit setter; no
                // match stores 0.
                for (Int16 i = 0; i < 12500; i++)
                {
                    EASYBUSFunctions.Functions.GetUnit(i, out NoUnitCode);
                    if (value == NoUnitCode)
                    {
                        i16_Value = i;
                        break;
                    }
                }
                MeasurementUnit.Value = i16_Value;
            }
        }

        /// <summary>
        /// Kind text of the measurement, taken from Measurement.String; the setter maps text back
        /// through GetMeasurmentCode.
        /// </summary>
        public String __MesuringString
        {
            get
            {
                if (Measurement.String == "")
                    return "";
                else
                    return Measurement.String;
            }
            set
            {
                if (value == "")
                {
                    // Empty text is stored as code 0 without a lookup.
                    Measurement.Value = 0;
                    return;
                }
                Measurement.Value = Functions.GetMeasurmentCode(value);
            }
        }
        #region ModulTyp abhängige Properties

        #region DecimalPointPosition

        /// <summary>
        /// The getter refreshes the cached i16_DecimalPointPosition from
        /// DisplayDecimalPointPosition on every read, so a number given to the setter lasts only
        /// until the next get while that property object exists.
        /// </summary>
        public Int16 DecimalPointPosition
        {
            get
            {
                //hole den eingestellten Dezimalpunkt aus der Eigenschaft
                if (this.DisplayDecimalPointPosition != null)
                {
                    i16_DecimalPointPosition = this.DisplayDecimalPointPosition.Value;
                    // A stored 4 is reported as 0; any other value passes through, so Value 2
                    // gives 2 and Value 4 gives 0.
                    if (i16_DecimalPointPosition == 4)
                    {
                        return 0;
                    }
                    else
                    {
                        return this.i16_DecimalPointPosition;
                    }
                }
                else
                {
                    // When the property object does not exist yet it is created here and -1 is
                    // returned for this call; the next get reads the new object's Value.
                    this.DisplayDecimalPointPosition = new cl_DisplayDecimalPointPosition();
                    return -1;
                }
            }
            set
            {
                i16_DecimalPointPosition = value;
            }
        }

        #endregion

        #region BusPower

        /// <summary>
        /// Zero for container members and for IsKnotenMember members; otherwise the power is looked
        /// up from ModuleType. The setter hands the value to the base class unchanged.
        /// </summary>
        public override Double BusPower
        {
            get
            {
                if (!IsContainerMember)
                {
                    if (!IsKnotenMember)
                    {
                        return Functions.GetBusPowerFromType(this.ModuleType);
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }

            }
            set
            {
                base.BusPower = value;
            }
        }

        /// <summary>
        /// Unlike BusPower, this ignores IsKnotenMember: a module that is an IsKnotenMember member
        /// but not in a container still gets the power for its type here.
        /// </summary>
        public Double GetBusPower
        {

            get
            {
                if (!IsContainerMember)
                {
                    return Functions.GetBusPowerFromType(this.ModuleType);
                }
                else
                {
                    return 0;
                }
            }
        }
        #endregion

        #endregion

    }
}
