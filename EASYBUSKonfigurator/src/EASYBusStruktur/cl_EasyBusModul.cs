/*
 * Adds a display unit to the device fields of cl_EASYBusBasis and lets one module be written to,
 * and rebuilt from, a single XML element. Reading over the bus runs the base reads and then
 * queries the display unit. XMLDescribtion writes every field as an attribute of a self-closing
 * Modul element, and XMLDatenEinlesenUndÜbernehmen parses those attributes back from a reader
 * placed on that element.
 */
using System;
using System.Xml;
using EASYBUSCommands;
using EASYBUSFunctions;


namespace EASYBusStruktur
{
    public class cl_EASYBusModul : cl_EASYBusBasis
    {
        #region Private Variables
        /// <summary>
        /// Display unit code read from the device, 0 after a failed read.
        /// </summary>
        Int16 priv_i16_AnzeigeEinheit;
        #endregion
        #region Constructors
        public cl_EASYBusModul()
        {
            InitializeComponents();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public cl_EASYBusModul(UInt32 param_ui32_SerienNummer, UInt16 param_ui16_Adresse)
            : base(param_ui32_SerienNummer, param_ui16_Adresse)
        {
            InitializeComponents();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public cl_EASYBusModul(cl_EASYBusModul param_EASYBusModul)
            : base(param_EASYBusModul.SerienNummer, param_EASYBusModul.Adresse, param_EASYBusModul.Bezeichner)
        {
            // The copy takes over only serial number, address and name; channel count, version and
            // display unit start at their defaults.
            InitializeComponents();
        }

        private void InitializeComponents()
        {
        }
        #endregion
        #region Methoden

        /// <param name="ref_ui16_ModulAdresse"></param>
        public Int16 AdresseNeuZuweisen(ref UInt16 ref_ui16_ModulAdresse)
        {
            // Passes the shared address counter through unchanged, so the base method advances it
            // for the next module.
            return base.AdresseNeuZuweisen(ref ref_ui16_ModulAdresse);
        }
        /// <summary>
        /// EASYBUS-BaseFunc 13 BADR <- AKty Schreibt zu IDNum die neue Adresse
        /// </summary>
        public Int16 AdresseZuweisen()
        {
           return base.AdresseSetzen();
        }

        /// <summary>
        /// Lesen Aktuelle Daten
        /// </summary>
        public Int16 AlleDatenÜberEASYBusLesen()
        {
            // The display unit is queried even when a base read failed; its status replaces the
            // result only when the base reads succeeded, so an earlier error is not hidden.
            Int16 i16Ret = base.AlleDatenÜberEASYBusLesen();
            if (i16Ret >= 0)
            {
                i16Ret = AnzeigeEinheitEinlesen();
            }
            else
            {
                AnzeigeEinheitEinlesen();
            }
            return i16Ret;
        }
       
        /// <summary>
        /// Setzen Neue Daten
        /// </summary>
        public Int16 AlleDatenÜberEASYBusProgrammieren()
        {
            //hier werden nur alle wichtige Sachen programmiert;
           return base.AlleDatenÜberEASYBusProgrammieren();
        }

        public Int16 AnzeigeEinheit
        {
            get
            {
                return priv_i16_AnzeigeEinheit;
            }
            set 
            {
                priv_i16_AnzeigeEinheit = value;
            }
        }
        public Int16 AnzeigeEinheitEinlesen()
        {
            Int16 i16Antwort = 0;
            double dblTempValue = 0;
            Int32 iTemplongValue = 0;

            // The display unit is returned in the long-data argument.
            Int16 ReturnValue = EASYBUSFunctions.Functions.Transmit((Int16)Adresse, EBTransmitFunktion.EB_ANZEIGEEINHEIT, ref i16Antwort, ref dblTempValue, ref iTemplongValue);

            if (ReturnValue >= 0)
            {
                priv_i16_AnzeigeEinheit = (Int16)iTemplongValue;
                return ReturnValue ;
            }
            else
            {
                // A failed read clears the unit to 0 and raises no error event here.
                priv_i16_AnzeigeEinheit = 0;
            }
            
            return ReturnValue;
        }
        #endregion
        #region XML
        /// <summary>
        /// Text attribute values are escaped, so a name with a quote or an ampersand still gives
        /// XML that can be read back. If an exception occurs, the element is closed with whatever
        /// attributes were written up to that point.
        /// </summary>
        public string XMLDescribtion
        {
            get
            {
                string XMLString = "<Modul ";
                try{
                //Modul DATEN
                    XMLString = XMLString + "Seriennummer=\"" + System.Security.SecurityElement.Escape(str_SerienNummer) + "\" ";
                    XMLString = XMLString + "KanalZahl=\"" + KanalZahl.ToString() + "\" ";
                    XMLString = XMLString + "Type=\"" + System.Security.SecurityElement.Escape(str_Type) + "\" ";
                    XMLString = XMLString + "Version=\"" + VersionsNummer.ToString("0.00") + "\" ";
                    // Padded to three digits, e.g. 5 becomes "005", which Convert.ToUInt16 reads
                    // back as 5.
                    XMLString = XMLString + "Adresse=\"" + Adresse.ToString("000") + "\" ";
                    XMLString = XMLString + "AnzeigeEinheit=\"" + AnzeigeEinheit.ToString() + "\" ";                    
                    XMLString = XMLString + "Bezeichner=\"" + System.Security.SecurityElement.Escape(Bezeichner.ToString()) + "\" ";
                }
                catch (Exception)
                {
                }
                XMLString = XMLString + "/>";
                return XMLString;
            }
        }

        /// <param name="ref_XMLReader"></param>
        public bool XMLDatenEinlesenUndÜbernehmen(ref XmlReader ref_XMLReader)
        {
            try
            {
                // All attributes are parsed into locals before any field is changed, so a bad
                // value throws, leaves the module untouched and returns false. A missing numeric
                // attribute yields null, which Convert turns into 0.
                double double_Version = Convert.ToDouble(ref_XMLReader.GetAttribute("Version"));
                Int16 Int16_KanalZahl = Convert.ToInt16(ref_XMLReader.GetAttribute("KanalZahl"));
                UInt16 UInt16_Adresse = Convert.ToUInt16(ref_XMLReader.GetAttribute("Adresse"));
                UInt16 UInt16_AnzeigeEinheit = Convert.ToUInt16(ref_XMLReader.GetAttribute("AnzeigeEinheit"));
                string string_SerienNummer = ref_XMLReader.GetAttribute("Seriennummer");
                UInt32 UInt32_SerienNummer = (UInt32)EASYBUSFunctions.Conversions.GetIDNumberFromString(string_SerienNummer);
                string string_Bezeichner = ref_XMLReader.GetAttribute("Bezeichner");
                
                // Only after every conversion has succeeded are the values stored; the reader is
                // not moved, so the caller must step past the element.
                SerienNummer = UInt32_SerienNummer;
                KanalZahl = Int16_KanalZahl;
                Adresse = UInt16_Adresse;
                Bezeichner = string_Bezeichner;
                AnzeigeEinheit = (Int16)UInt16_AnzeigeEinheit;
                VersionsNummer = double_Version;

                return true;
            }
            catch (Exception)
            {

            }
            return false;
        }
        #endregion        
    }
}
