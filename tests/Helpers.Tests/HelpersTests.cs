/*
 * Checks the shared helper libraries against the shipped XML_DATA files. It covers label lookup by
 * language, main-menu renaming, the event-raising helper, GIA20EB enum conversions, bit and number
 * conversions, and the culture-dependent decimal separator. XMLPath is found once from the test's
 * base directory and used by every test, so the tests read the real files. Only the culture test
 * changes shared state, and it restores that state.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EASYBUSCommands;
using EASYBUSModule;
using NeedfulThings;
using XML_Helper;
using Xunit;

namespace Helpers.Tests
{
    public class HelpersTests
    {
        // the shipped label file, as Form1 passes it: the XML_DATA folder with a trailing separator
        private static readonly string XMLPath = FindXMLPath();

        /// <summary>
        /// Walks up from the build output until it finds a folder that contains
        /// EASYBUSKonfigurator, so the tests must run somewhere below such a folder.
        /// </summary>
        private static string FindXMLPath()
        {
            DirectoryInfo l_Dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(l_Dir.FullName, "EASYBUSKonfigurator")))
                l_Dir = l_Dir.Parent;
            return Path.Combine(l_Dir.FullName, "EASYBUSKonfigurator", "XML_DATA") + Path.DirectorySeparatorChar;
        }

        [Fact]
        public void Label_InTwoLanguages_WithAndWithoutExtension_MissingKeyGivesEmpty()
        {
            string text;
            XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "FoundNNodes", "Deutsch", out text);
            Assert.Equal("3 Knoten gefunden", text.Replace("&&n&&", "3"));
            // the 004 panels pass the name without ".XML"
            XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü", "FoundNNodes", "English", out text);
            Assert.Equal("3 nodes found", text.Replace("&&n&&", "3"));
            // a language without texts (Sprache.Uninit) reads English
            XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü", "Toggle", "Uninit", out text);
            Assert.Equal("Toggle", text);

            XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "HauptMenü.XML", "NoSuchLabel", "Deutsch", out text);
            // An unknown label yields an empty string, and so does a file that does not exist, as
            // the next call shows.
            Assert.Equal("", text);
            XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + "Missing.XML", "Toggle", "Deutsch", out text);
            Assert.Equal("", text);
        }

        [Fact]
        public void MenuNames_AndLanguageList_AsForm1SetLanguageUsesThem()
        {
            // Only the settings item, its language combo and its delay box are built; the asserts
            // check the settings text, that the delay text keeps "0", and the language list.
            ToolStripMenuItem l_Settings = new ToolStripMenuItem("%Settings%") { Name = "HM_Einstellungen" };
            ToolStripComboBox l_Languages = new ToolStripComboBox("cb_EinstellungenSprache");
            ToolStripTextBox l_Delay = new ToolStripTextBox("tstbAdditionalDelay") { Text = "0" };
            l_Settings.DropDownItems.AddRange(new ToolStripItem[] { l_Languages, l_Delay });
            MenuStrip l_Menu = new MenuStrip();
            l_Menu.Items.Add(l_Settings);

            string selected;
            MenuOperations.SetMainMenuNames(ref l_Menu, XMLPath + "HauptMenü.XML", XMLPath, "Deutsch", out selected);
            Assert.Equal("Einstellungen", l_Settings.Text);
            Assert.Equal("0", l_Delay.Text);
            Assert.Equal(new object[] { "Deutsch", "Englisch", "Französisch", "Spanisch", "Tschechisch" }, l_Languages.Items.Cast<object>().ToArray());
            Assert.Equal("Deutsch", selected);

            // Form1 looks the returned name up in the combo (Form1.NodeModuleAndLanguage.cs:753); other languages list the English names
            MenuOperations.SetMainMenuNames(ref l_Menu, XMLPath + "HauptMenü.XML", XMLPath, "Czech", out selected);
            Assert.Equal("Nastavení", l_Settings.Text);
            // The returned name is the fifth entry, index 4, so it can be found in the combo.
            Assert.Equal(4, l_Languages.Items.IndexOf(selected));
            Assert.Equal("Czech", selected);
            MenuOperations.SetMainMenuNames(ref l_Menu, XMLPath + "HauptMenü.XML", XMLPath, "Uninit", out selected);
            Assert.Equal("English", selected);
        }

        [Fact]
        public void RaiseEvent_HandsTheArgumentsAsSenderArray()
        {
            object[] received = null;
            EventHandler handler = (sender, e) => received = (object[])sender;
            // Every argument after the handler ends up, in order, in one object[] that is passed
            // as sender.
            NeedfulThings.Functions.RaiseEvent(handler, "TablePairs", 3, 1.5);
            Assert.Equal(new object[] { "TablePairs", 3, 1.5 }, received);
            // A null handler must not throw; the test passes simply by reaching its end.
            NeedfulThings.Functions.RaiseEvent(null, "no subscriber");
        }

        [Fact]
        public void GIA20EB_MapsNumbersAndLabelsOntoItsEnums()
        {
            // input in the high byte, sensor in the low byte; a pair without member keeps its number
            Assert.Equal(e_GIA20EB_Sens.TypeK, GIA20EB.Conversions.GetGIA20EBSensFromInputAnsSensor(3, 0));
            // Input 1 with sensor 0 maps to the 4-20 mA current signal.
            Assert.Equal(e_GIA20EB_Sens.Normsignal_Strom_4_20mA, GIA20EB.Conversions.GetGIA20EBSensFromInputAnsSensor(1, 0));
            // 3 << 8 | 5 = 0x0305 has no enum member, so the cast back to short shows the raw
            // pair.
            Assert.Equal(0x0305, (short)GIA20EB.Conversions.GetGIA20EBSensFromInputAnsSensor(3, 5));
            // the output panel's combo text back to the configuration (3-point has value 2, declared after value 3)
            Assert.Equal(e_GIA20EB_Output.SwitchingOutput_3_Point,
                         GIA20EB.Conversions.GetOutputConfigurationString("3-Punkt-Regler", XMLPath + "HauptMenü.XML", Sprache.Deutsch));
            // The text is looked up in the given language's labels, so the English wording maps
            // just as the German one above does.
            Assert.Equal(e_GIA20EB_Output.AlarmOutput_Common,
                         GIA20EB.Conversions.GetOutputConfigurationString("Common alarm output", XMLPath + "HauptMenü.XML", Sprache.English));
        }

        [Fact]
        public void Conversions_Bits_SignedWords_ASCII()
        {
            // uc_vis_EBBOUT: bit 0 = switching module, bit 1 = inverted relays
            Assert.True(Conversions.IsBitSet(2, 1));
            Assert.False(Conversions.IsBitSet(2, 0));
            // bus error codes keep their number when ProgrammErrors has no member
            Assert.Equal("-4711", Conversions.NumToEnum<EASYBUSFunctions.ErrorReport.ProgrammErrors>(-4711).ToString());
            // GIA20EB display limits: 16-bit pattern <-> signed value
            Assert.Equal(-100, Conversions.ConvertFromUInt16(65436));
            Assert.Equal(65436, Conversions.ConvertFromInt16(-100));
            // EB3000 auxiliary display: two ASCII characters, first in the low byte
            byte[] chars = Conversions.GetASCIIByteFromString("AB");
            // The second character is shifted into the high byte before decoding, so the round
            // trip checks the byte order; null input gives an empty array.
            Assert.Equal("AB", Conversions.GetStringFromASCIIValue(chars[0] | chars[1] << 8));
            Assert.Empty(Conversions.GetASCIIByteFromString(null));
        }

        [Theory]
        [InlineData("de-DE", ",")]
        [InlineData("en-US", ".")]
        public void DecimalSeparator_AsGIA20EBBuildsAndReadsNumbers(string culture, string separator)
        {
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            // The separator follows the current thread culture, so the test switches the culture
            // and restores the old one in finally, which keeps other tests unaffected.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try
            {
                Assert.Equal(separator, SystemInfo.DecimalPointSeperator);
                // GetOutputDelay: raw 5 -> "005" -> "0<sep>05" -> 0.05
                Assert.Equal(0.05, Conversions.ConvertStringToDouble("005".Insert(1, SystemInfo.DecimalPointSeperator)));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }
        }
    }
}
