using System;
using System.IO;
using System.Xml;

namespace XML_Helper
{
    /// <summary>
    /// Reads the label files (HauptMenü.XML). Each label is one element under the root, named by its
    /// key, with one child per language (the names of Sprache):
    ///   &lt;Help&gt;&lt;Deutsch&gt;Hilfe&lt;/Deutsch&gt;&lt;English&gt;Help&lt;/English&gt;...&lt;/Help&gt;
    /// An element without language children holds its value as text (e.g. a list or a count).
    /// </summary>
    public static class XML_Helper_Functions
    {
        #region Constants
        /// <summary>
        /// Language used when a label has no text in the language asked for (e.g. Sprache.Uninit).
        /// </summary>
        internal const String FallbackLanguage = "English";
        #endregion

        #region OpenXMLFile
        /// <summary>
        /// Opens the file for reading; whitespace and comments are skipped. False (and no reader)
        /// when the file does not exist or cannot be opened. The caller closes the reader.
        /// </summary>
        public static bool OpenXMLFile(String param_str_FileName, out XmlReader out_Reader, bool param_b_Validate = false)
        {
            out_Reader = null;
            if (!File.Exists(param_str_FileName))
            {
                return false;
            }
            XmlReaderSettings l_Settings = new XmlReaderSettings();
            l_Settings.IgnoreWhitespace = true;
            l_Settings.IgnoreComments = true;
            l_Settings.CloseInput = true;
            if (param_b_Validate)
            {
                l_Settings.DtdProcessing = DtdProcessing.Parse;
                l_Settings.ValidationType = ValidationType.DTD;
            }
            try
            {
                // opened as stream, so that paths with '\' work under Mono (MONO_IOMAP) as well
                out_Reader = XmlReader.Create(File.OpenRead(param_str_FileName), l_Settings);
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region GetLabelFromXMLFile
        /// <summary>
        /// The text of the label in the language (Sprache.ToString()). The file name may come without
        /// ".XML". A label without text in that language gives the English text; a missing file or
        /// key gives "".
        /// </summary>
        public static void GetLabelFromXMLFile(String param_str_XMLFile, String param_str_Label, String param_str_Language, out String out_str_Label)
        {
            out_str_Label = "";
            String str_FileName = param_str_XMLFile;
            if (!str_FileName.EndsWith(".XML", StringComparison.OrdinalIgnoreCase))
            {
                str_FileName += ".XML";
            }

            XmlReader l_Reader;
            if (!OpenXMLFile(str_FileName, out l_Reader))
            {
                return;
            }
            XmlDocument l_Document = new XmlDocument();
            try
            {
                l_Document.Load(l_Reader);
            }
            catch (XmlException)
            {
                return;
            }
            finally
            {
                l_Reader.Close();
            }

            foreach (XmlNode l_Node in l_Document.DocumentElement.ChildNodes)
            {
                XmlElement l_Label = l_Node as XmlElement;
                if (l_Label == null || l_Label.Name != param_str_Label)
                {
                    continue;
                }
                XmlElement l_Text = l_Label[param_str_Language] ?? l_Label[FallbackLanguage];
                out_str_Label = (l_Text ?? l_Label).InnerText;
                return;
            }
        }
        #endregion
    }
}
