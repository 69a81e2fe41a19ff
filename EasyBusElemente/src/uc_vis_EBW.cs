using System;
using System.Windows.Forms;
using EASYBUSCommands;
using XML_Helper;

namespace EasyBusElemente
{
    /// <summary>
    /// Diese Klasse enthält die Visualisierung des Konverters (EBW) eines COM-Ports: Konverter,
    /// COM-Port und Buslast; der Konvertertyp kann gewählt werden.
    /// </summary>
    public partial class uc_vis_EBW : UserControl
    {
        /// <summary>
        /// Die Konverternamen, die der Konverter des COM-Ports zu seinen Typen 0, 1, 6 und 7 führt.
        /// </summary>
        private static readonly string[] astr_ConverterTypes = { "EB2000", "EB3000", "EBW1/2/3/64/240", "EBW64E" };

        private String str_XML_Path;
        private String str_ConverterName;
        private Sprache _u_Language;

        /// <summary>
        /// Wird gefeuert, wenn der Anwender einen anderen Konverter wählt; sender ist dessen Name (String).
        /// </summary>
        public event EventHandler evh_ConverterTypeChanged;

        public uc_vis_EBW()
        {
            InitializeComponent();
            cb_ConverterType.Items.AddRange(astr_ConverterTypes);
        }

        /// <summary>
        /// Shows the converter of the port, the port and the bus power drawn by its modules and nodes.
        /// </summary>
        public void InitializeComponents(string param_str_ConverterName, string param_str_Path, double param_dbl_BusPower)
        {
            // A name the list does not hold (e.g. "EBW2" after a delay was set) is added, so the
            // box always shows the converter as it is.
            if (!cb_ConverterType.Items.Contains(param_str_ConverterName))
            {
                cb_ConverterType.Items.Add(param_str_ConverterName);
            }
            cb_ConverterType.SelectedItem = str_ConverterName = param_str_ConverterName;
            l_ComPort.Text = param_str_Path;
            l_BusPower.Text = param_dbl_BusPower.ToString("0.0");
        }

        /// <summary>
        /// XML-Speicherort; it must end with a directory separator.
        /// </summary>
        public String XML_Path
        {
            get { return str_XML_Path; }
            set
            {
                str_XML_Path = value;
                NameStaticLabels();
            }
        }

        public Sprache SystemLanguage
        {
            get { return _u_Language; }
            set
            {
                _u_Language = value;
                NameStaticLabels();
            }
        }

        private void NameStaticLabels()
        {
            // With no path set, none of the labels are renamed.
            if (XML_Path != null)
            {
                string str;
                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "ConverterInformation", _u_Language.ToString(), out str);
                gb_ConverterInformation.Text = str;
                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "Converter", _u_Language.ToString(), out str);
                ls_Converter.Text = str;
                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "ComPort", _u_Language.ToString(), out str);
                ls_ComPort.Text = str;
                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "BusPower", _u_Language.ToString(), out str);
                ls_BusPower.Text = str;
            }
        }

        /// <summary>
        /// Only a choice of the user comes here (InitializeComponents selects without it); choosing
        /// the converter already shown changes nothing.
        /// </summary>
        private void cb_ConverterType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            String str_Name = cb_ConverterType.SelectedItem.ToString();
            EventHandler eh_Temp = evh_ConverterTypeChanged;
            if (str_Name != str_ConverterName)
            {
                str_ConverterName = str_Name;
                if (eh_Temp != null)
                {
                    eh_Temp(str_Name, EventArgs.Empty);
                }
            }
        }
    }
}
