/*
 * Models a converter on the bus, holding a delay time and a converter type code whose setters also
 * rewrite the inherited module name. Set the type before the delay: type 6 gives a generic name
 * that a later valid delay narrows to "EBW2". Negative delays are rejected with a warning dialog
 * localized by SystemLanguage and Manufacturer.
 */
using System.Windows.Forms;
using EASYBUSCommands;
using EASYBUSModule;

namespace EasybusKonfigurator
{
    class cl_Converter : cl_BusMember
    {
        short i16_DelayTime;
        short i16_ConverterType;
        public Sprache SystemLanguage = Sprache.SP_NoValue;
        public Hersteller Manufacturer = Hersteller.HE_NoValue;

        public cl_Converter()
        {

            // -1 marks both values as unset, so DelayTime reports its error code until a
            // non-negative delay is stored.
            i16_DelayTime = -1;
            i16_ConverterType = -1;

        }

        public string ImageKey
        {
            get { return "CONVERTER"; }
        }

        public string SelectedImageKey
        {
            get
            {
                return "Selected" + this.ImageKey;
            }
        }

        #region propeties

        /// <summary>
        /// Because of "new", code holding a cl_BusMember reference reaches the base member, not
        /// this property.
        /// </summary>
        public new short DelayTime
        {
            get
            {

                if (i16_DelayTime >= 0)
                {
                    return i16_DelayTime;
                }
                else
                {
                    // Callers get an error code cast to short rather than an exception, so they
                    // must check for it.
                    return (short)Programmfehler.VerzoegerungszeitNegativ;
                }
            }

            set
            {
                if (value < 0)
                {
                    // The rejected value is not stored, so the previous delay stays in effect.
                    MessageBox.Show(

                       (EasyBusFehlerMeldungen.GetProgrammFehlermeldungsText((short)Programmfehler.VerzoegerungszeitNegativ, SystemLanguage, Manufacturer)),
                       "Warnung",
                       MessageBoxButtons.OK           
                        
                        );
                }
                else
                {
                    i16_DelayTime = value;

                    // E.g. ConverterType = 6, then DelayTime = 10 gives "EBW2"; in the reverse
                    // order the name stays "EBW1/2/3/64/240".
                    if (base.ModuleName == "EBW1/2/3/64/240")
                    {
                        base.ModuleName = "EBW2";
                    }
                }
            }
        }

        public short ConverterType
        {
            get
            {
                return i16_ConverterType;
            }

            set
            {
                switch (value)
                {

                    case 0:
                        base.ModuleName = "EB2000";
                        i16_ConverterType = value;
                        break;
                    case 1:
                        base.ModuleName = "EB3000";
                        i16_ConverterType = value;
                        break;
                    case 6:
                        base.ModuleName = "EBW1/2/3/64/240";
                        i16_ConverterType = value;
                        break;
                    case 7:
                        base.ModuleName = "EBW64E";
                        i16_ConverterType = value;
                        break;

                    // Codes other than 0, 1, 6 and 7 leave both the type and the module name
                    // unchanged.
                    default:
                        break;
                }

            }
        }
        #endregion
    }
}
