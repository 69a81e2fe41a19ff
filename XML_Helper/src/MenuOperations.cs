using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace XML_Helper
{
    /// <summary>
    /// Names the main menu and the tool bar in the chosen language. The label key of an item is its
    /// Name (e.g. HM_System, tbb_SystemInit); items without a label keep their text. An item whose
    /// image file "&lt;Name&gt;.png" lies in the image folder gets that image.
    /// The language combo box is the combo whose label holds the list of languages
    /// ("Deutsch;English;..." as Sprache names); each language is shown by its own label.
    /// </summary>
    public static class MenuOperations
    {
        #region public
        public static void SetMainMenuNames(ref MenuStrip param_Menu, String param_str_XMLFile, String param_str_ImagePath,
                                            String param_str_Language, out String out_str_SelectedLanguage)
        {
            out_str_SelectedLanguage = "";
            foreach (ToolStripItem l_Item in param_Menu.Items)
            {
                SetItemNames(l_Item, param_str_XMLFile, param_str_ImagePath, param_str_Language, ref out_str_SelectedLanguage);
            }
        }

        public static void SetToolBarMenuNames(ref ToolStrip param_ToolStrip, String param_str_XMLFile, String param_str_ImagePath,
                                               String param_str_Language)
        {
            String str_SelectedLanguage = "";
            foreach (ToolStripItem l_Item in param_ToolStrip.Items)
            {
                SetItemNames(l_Item, param_str_XMLFile, param_str_ImagePath, param_str_Language, ref str_SelectedLanguage);
            }
        }
        #endregion

        #region private
        private static void SetItemNames(ToolStripItem param_Item, String param_str_XMLFile, String param_str_ImagePath,
                                         String param_str_Language, ref String ref_str_SelectedLanguage)
        {
            String str_Label;
            XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLFile, param_Item.Name, param_str_Language, out str_Label);
            if (str_Label != "")
            {
                if (param_Item is ToolStripComboBox)
                {
                    ref_str_SelectedLanguage = FillLanguageList((ToolStripComboBox)param_Item, str_Label.Split(';'),
                                                                param_str_XMLFile, param_str_Language);
                }
                else
                {
                    param_Item.Text = str_Label;
                }
            }

            String str_ImageFile = param_str_ImagePath + "\\" + param_Item.Name + ".png";
            if (param_Item.Image == null && File.Exists(str_ImageFile))
            {
                // read through File (not Image.FromFile), so that '\' in the path works under Mono
                param_Item.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(str_ImageFile)));
            }

            ToolStripDropDownItem l_DropDown = param_Item as ToolStripDropDownItem;
            if (l_DropDown != null)
            {
                foreach (ToolStripItem l_SubItem in l_DropDown.DropDownItems)
                {
                    SetItemNames(l_SubItem, param_str_XMLFile, param_str_ImagePath, param_str_Language, ref ref_str_SelectedLanguage);
                }
            }
        }

        /// <summary>
        /// Fills the combo with the names of the languages in the current language and returns the
        /// entry of the current language (of English when the current one is not in the list).
        /// </summary>
        private static String FillLanguageList(ToolStripComboBox param_ComboBox, String[] param_astr_Languages,
                                               String param_str_XMLFile, String param_str_Language)
        {
            String str_Selected = "";
            String str_Fallback = "";
            param_ComboBox.Items.Clear();
            foreach (String str_Language in param_astr_Languages)
            {
                String str_Name;
                XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLFile, str_Language, param_str_Language, out str_Name);
                param_ComboBox.Items.Add(str_Name);
                if (str_Language == param_str_Language)
                {
                    str_Selected = str_Name;
                }
                if (str_Language == XML_Helper_Functions.FallbackLanguage)
                {
                    str_Fallback = str_Name;
                }
            }
            return str_Selected != "" ? str_Selected : str_Fallback;
        }
        #endregion
    }
}
