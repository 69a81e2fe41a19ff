/*
 * Drives Form1 end to end on a bus described by a device file. Program1 prepares program data,
 * environment and working folder once, then starts a fresh form per test with its own device file
 * and List.XML settings. It also answers the message boxes the program shows while a toolbar or
 * menu item is clicked. The tests read the form's private controls by reflection, flatten the tree
 * into indented text lines, and check module addresses through Functions directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EasybusKonfigurator;
using EASYBUSFunctions;
using Xunit;

namespace EASYBUSKonfigurator.Tests
{
    /// <summary>
    /// Starts Form1 the way start.sh does (program data under CommonApplicationData, the driver's
    /// version file via SystemRoot, working directory = program folder), with a device file and a
    /// List.XML of the test's own, and answers the message boxes the program asks.
    /// </summary>
    static class Program1
    {
        /// <summary>
        /// Relative folder used under CommonApplicationData and, in Start, under Home; Jobs3Tests'
        /// static constructor spells out the same text.
        /// </summary>
        const string Product = "{08B2EFFD-6CAD-45B8-829F-F5649E195CB0}/EASYBus-Configurator";
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// One folder per test process, so several test processes never share settings or device
        /// files; it is removed at process exit.
        /// </summary>
        static readonly string Home = Path.Combine(Path.GetTempPath(), "easybus-jobs-" + System.Diagnostics.Process.GetCurrentProcess().Id);

        /// <summary>
        /// Elements placed inside PROGRAMM_SETTINGS. Tests change a setting with Replace on an
        /// exact substring such as "&lt;EXTENDED_PROGRAMM_MODE&gt;False", so these spellings must
        /// stay or the Replace changes nothing.
        /// </summary>
        public const string Settings =
            "<SELECTED_COM_PORT>1</SELECTED_COM_PORT><ALLOW_OVERWRITING_CHANNEL>False</ALLOW_OVERWRITING_CHANNEL>" +
            "<ASK_WHEN_OVERWRITING_CHANNEL>False</ASK_WHEN_OVERWRITING_CHANNEL><KEEP_DISPLAY_TIME>False</KEEP_DISPLAY_TIME>" +
            "<ADDITIONAL_DELAY>0</ADDITIONAL_DELAY><CONVERTER_NAME></CONVERTER_NAME><EXTENDED_PROGRAMM_MODE>False</EXTENDED_PROGRAMM_MODE>" +
            "<LANGUAGE>0</LANGUAGE><VIEW_SETTINGS>1</VIEW_SETTINGS>";

        /// <summary>
        /// Runs once, before Program1 is first used. It copies XML_DATA and ICONS from the build
        /// output into the common program folder, overwriting older copies, and writes a default
        /// List.XML there only when none exists.
        /// </summary>
        static Program1()
        {
            string common = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Product);
            foreach (string dir in new[] { "XML_DATA", "ICONS" })
            {
                Directory.CreateDirectory(Path.Combine(common, dir));
                foreach (string file in Directory.GetFiles(Path.Combine(Bin, dir)))
                    File.Copy(file, Path.Combine(common, dir, Path.GetFileName(file)), true);
            }
            if (!File.Exists(Path.Combine(common, "XML_DATA", "List.XML")))
                WriteList(Path.Combine(common, "XML_DATA", "List.XML"), Settings);
            // Home becomes XDG_DATA_HOME, under which Start writes each test's List.XML in the
            // same Product/XML_DATA layout.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Home);
            // GetFullPath folds the ../ steps into a plain absolute path four folders above the
            // build output, so it stays valid when the working directory changes on the next line.
            Environment.SetEnvironmentVariable("SystemRoot", Path.GetFullPath(Path.Combine(Bin, "../../../../stubs/EASYB32E")));
            Directory.SetCurrentDirectory(Bin);
            // Cleanup at process exit; an IOException, such as a file still held open, is
            // swallowed so the exit goes on.
            AppDomain.CurrentDomain.ProcessExit += delegate { try { Directory.Delete(Home, true); } catch (IOException) { } };
        }

        /// <summary>
        /// Creates the folder if needed and overwrites any existing file. The settings text is
        /// inserted as it is, so it must already be well-formed XML.
        /// </summary>
        static void WriteList(string param_str_File, string param_str_Settings)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(param_str_File));
            File.WriteAllText(param_str_File, "<?xml version=\"1.0\" encoding=\"utf-8\"?><EG_EB><PROGRAMM_INFORMATION></PROGRAMM_INFORMATION><PROGRAMM_SETTINGS>" +
                                              param_str_Settings + "</PROGRAMM_SETTINGS></EG_EB>");
        }

        /// <summary>
        /// The form started last; Start disposes it before making the next one.
        /// </summary>
        static Form1 priv_Last;

        /// <summary>
        /// Form1 shown on a bus of its own (device file text) with the given program settings. The
        /// form of the test before is disposed (closing it would end the process, Form1_FormClosing).
        /// </summary>
        public static Form1 Start(string param_str_Devices, string param_str_Settings = Settings)
        {
            // A form the test already disposed itself, as Jobs3Tests.Close does, is skipped.
            if (priv_Last != null && !priv_Last.IsDisposed)
                priv_Last.Dispose();
            // A new GUID-named file on every start, so a form never reads the devices of an
            // earlier test. The variable is set before Form1 is constructed.
            string devices = Path.Combine(Home, Guid.NewGuid() + ".conf");
            Directory.CreateDirectory(Home);
            File.WriteAllText(devices, param_str_Devices);
            Environment.SetEnvironmentVariable("EASYBUS_SIM_CONFIG", devices);
            WriteList(Path.Combine(Home, Product, "XML_DATA", "List.XML"), param_str_Settings);
            Form1 form = priv_Last = new Form1();
            // DoEvents after Show handles the messages queued by showing the form before the test
            // touches its controls.
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>Private control or field of the form.</summary>
        public static T Get<T>(object param_Owner, string param_str_Name)
        {
            // Looks the field up on the runtime type. A wrong name makes GetField return null and
            // GetValue throw NullReferenceException; a wrong T throws InvalidCastException.
            return (T)param_Owner.GetType().GetField(param_str_Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(param_Owner);
        }

        /// <summary>Texts of the tree, one line per node, indented by level.</summary>
        public static List<string> Tree(Form1 param_Form)
        {
            List<string> lines = new List<string>();
            // Starts at the roots of the EasyBusStruktur tree with no indent.
            Walk(Get<TreeView>(param_Form, "EasyBusStruktur").Nodes, "", lines);
            return lines;
        }

        /// <summary>
        /// Depth-first, parent before children, two spaces more per level: "COM1", then "
        /// EBW1/64/240", then "    01000123 - Kessel" for a module under that converter.
        /// </summary>
        static void Walk(TreeNodeCollection param_Nodes, string param_str_Indent, List<string> param_Lines)
        {
            foreach (TreeNode node in param_Nodes)
            {
                param_Lines.Add(param_str_Indent + node.Text);
                Walk(node.Nodes, param_str_Indent + "  ", param_Lines);
            }
        }

        /// <summary>Text of a label of the program's label file.</summary>
        public static string Label(string param_str_Key, string param_str_Language = "Deutsch")
        {
            string text;
            // Reads the label file in the build output, not the copy in the common folder; German
            // is the default language.
            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(Path.Combine(Bin, "XML_DATA", "HauptMenü.XML"), param_str_Key, param_str_Language, out text);
            return text;
        }

        /// <summary>
        /// Runs the user's action and answers the message boxes it shows with the given answers
        /// (OK once they are used up); returns the texts of the boxes.
        /// </summary>
        public static List<string> Answering(Action param_Action, params DialogResult[] param_Answers)
        {
            // Box texts are gathered in the order the boxes appear.
            List<string> captions = new List<string>();
            Queue<DialogResult> answers = new Queue<DialogResult>(param_Answers);
            // A Windows Forms timer ticks on the UI thread, also while a modal box runs its own
            // message loop, so it can answer boxes shown inside param_Action. It is disposed
            // afterwards, so boxes appearing later are left open.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    // ToList takes a copy because setting DialogResult closes the box, which
                    // changes OpenForms during the loop.
                    foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // Boxes are told apart by their runtime type name, and their text is read
                        // from the private msgbox_text field; a box not yet visible is left for a
                        // later tick.
                        if (box.GetType().Name == "MessageBoxForm" && box.Visible)
                        {
                            captions.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                            // Answers are used in the order given; once the queue is empty, every
                            // further box gets OK.
                            box.DialogResult = answers.Count > 0 ? answers.Dequeue() : DialogResult.OK;
                        }
                    }
                };
                timer.Start();
                param_Action();
                // Handles messages left over after the action returns, while the timer still runs.
                Application.DoEvents();
            }
            return captions;
        }
    }

    /// <summary>
    /// xUnit runs the tests of one collection one after another. Jobs3Tests is in this collection
    /// too, and both rely on the same environment variable and on Program1's last form.
    /// </summary>
    [Collection("Bus")]
    public class Jobs1Tests
    {
        // TP converter, an EB3000 node with a module behind it, modules at scattered addresses
        const string NodeBus =
            "[port 1]\nconverter = 1\n" +
            "[device]\nkind = temp id = 0x01000123 address = 9 name = Kessel\n" +
            "[device]\nkind = relay id = 0x03000007 address = 2 name = Alarm\n" +
            "[device]\nkind = eb3000 id = 0x09000001 address = 1020 name = Halle\n" +
            "[device]\nkind = rh id = 0x01100201 address = 5 behind = 0x09000001 name = Feuchte\n";

        // PC converter with an EBUW232A transformer, modules at 1, 2 and 4 (a gap at 3)
        const string GapBus =
            "[port 1]\nconverter = 6\nmaster = EBUW232A 2.3\n" +
            "[device]\nkind = temp id = 0x01000123 address = 1 name = Kessel\n" +
            "[device]\nkind = rh id = 0x01100201 address = 2 name = Lager\n" +
            "[device]\nkind = press id = 0x01200300 address = 4 name = Druck\n";

        /// <summary>
        /// Looks the toolstrip item up by field name and clicks it under Program1.Answering,
        /// returning the box texts.
        /// </summary>
        static List<string> Click(Form1 param_Form, string param_str_Item, params DialogResult[] param_Answers)
        {
            return Program1.Answering(() => Program1.Get<ToolStripItem>(param_Form, param_str_Item).PerformClick(), param_Answers);
        }

        /// <summary>
        /// Calls the control's protected On... handler with EventArgs.Empty, as if the event had
        /// happened; only handlers taking a single EventArgs are found.
        /// </summary>
        static void Raise(object param_Control, string param_str_Method)
        {
            param_Control.GetType().GetMethod(param_str_Method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(EventArgs) }, null)
                         .Invoke(param_Control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Opens the port for this one read and closes it again. Returns the ID, or a negative code
        /// such as -23 when no module answers at that address.
        /// </summary>
        static int IDAt(short param_i16_Port, short param_i16_Address)
        {
            Functions.OpenCom(param_i16_Port, 4800, 1);
            int id = Functions.GetIDNumber(param_i16_Address);
            Functions.CloseCom(param_i16_Port);
            return id;
        }

        #region System initialisation
        [Fact]
        public void SystemInit_AssignsAddressesInIdOrder_TreeShowsNodeWithItsModule()
        {
            Form1 form = Program1.Start(NodeBus);
            // Exactly one box, the reinit question, answered Yes.
            Assert.Equal(new[] { Program1.Label("IsReinitBus") }, Click(form, "tbb_SystemInit", DialogResult.Yes));

            List<string> tree = Program1.Tree(form);
            Assert.Equal("COM1", tree[0]);
            Assert.Equal("  EBW1/64/240", tree[1]);
            Assert.Contains("    01000123 - Kessel", tree);
            Assert.Contains("    03000007 - Alarm", tree);
            Assert.Equal("      01100201 - Feuchte", tree[tree.IndexOf("    09000001 - Halle") + 1]);
            // IDs rise 0x01000123 < 0x01100201 < 0x03000007, so they get 1, 2 and 3, including the
            // module behind the node, while the node itself is at 508. In the tree that module
            // sits on the line after its node, one level deeper.
            Assert.Equal(0x01000123, IDAt(1, 1));
            Assert.Equal(0x01100201, IDAt(1, 2));
            Assert.Equal(0x03000007, IDAt(1, 3));
            Assert.Equal(0x09000001, IDAt(1, 508));
            // All three toolbar buttons still have their images after the init.
            Assert.All(new[] { "tbb_SystemInit", "tbb_ModuleSuchen", "tbb_BusDurchsuchen" }, b => Assert.NotNull(Program1.Get<ToolStripButton>(form, b).Image));
        }

        [Fact]
        public void SystemInit_WithTransformer_TreeShowsTransformer()
        {
            Form1 form = Program1.Start(GapBus);
            Click(form, "HM_SystemInit", DialogResult.Yes);

            List<string> tree = Program1.Tree(form);
            // With a transformer the tree gains a level: the transformer with its version, the
            // converter under it, and the modules one level further.
            Assert.Equal(new[] { "COM1", "  EBUW232A Version 2.3", "    EBW1/2/3/64/240" }, tree.GetRange(0, 3));
            Assert.Contains("      01200300 - Druck", tree);
            // Druck moves from 4 to 3, closing the gap, since its ID is the highest of the three.
            Assert.Equal(0x01200300, IDAt(1, 3));
        }

        [Fact]
        public void SystemInit_No_LeavesBusAlone()
        {
            Form1 form = Program1.Start(NodeBus);
            // With No, the tree keeps only the port and Kessel is still at 9.
            Click(form, "tbb_SystemInit", DialogResult.No);

            Assert.Equal(new[] { "COM1" }, Program1.Tree(form));
            Assert.Equal(0x01000123, IDAt(1, 9));
        }

        [Fact]
        public void SystemInit_NoDeviceAnswers_ReportsItAndDropsConverter()
        {
            // With power = off the module is listed but nothing answers; the second box is
            // answered Cancel.
            Form1 form = Program1.Start("[port 1]\nconverter = 1\npower = off\n" +
                                        "[device]\nkind = temp id = 0x01000123 address = 1\n");
            Assert.Equal(new[] { Program1.Label("IsReinitBus"), Program1.Label("NoEASYBusModuleFound") },
                         Click(form, "tbb_SystemInit", DialogResult.Yes, DialogResult.Cancel));

            Assert.Equal(new[] { "COM1" }, Program1.Tree(form));
        }

        [Fact]
        public void SystemInit_PortInUse_ReportsIt()
        {
            // Port 2 has no devices. The test holds it open while clicking and closes it in
            // finally so later tests can open it.
            Form1 form = Program1.Start("[port 1]\nconverter = 1\n[device]\nkind = temp id = 0x01000123 address = 1\n[port 2]\n");
            Functions.OpenCom(2, 4800, 6);
            try
            {
                Assert.Equal(new[] { Program1.Label("IsReinitBus"), Program1.Label("ComPortInUse") },
                             Click(form, "tbb_SystemInit", DialogResult.Yes, DialogResult.Cancel));
            }
            finally
            {
                Functions.CloseCom(2);
            }
        }

        [Fact]
        public void SystemInit_NodesBehindEBUW232A_Refused()
        {
            // NodeBus with a transformer line added after the converter line.
            Form1 form = Program1.Start(NodeBus.Replace("converter = 1", "converter = 1\nmaster = EBUW232A 2.3"));
            // [1] is the second box, after the reinit question. The tree keeps only the port and
            // converter.
            Assert.Equal(Program1.Label("EB3000_Nodes_With_EBUW232A"),
                         Click(form, "tbb_SystemInit", DialogResult.Yes)[1]);

            Assert.Equal(new[] { "COM1", "  EBW1/64/240" }, Program1.Tree(form));
        }
        #endregion

        #region Search modules / the whole bus
        [Fact]
        public void SearchModules_StopsAtFirstGap_TreeShowsTransformer()
        {
            Form1 form = Program1.Start(GapBus);
            // The search stops at the empty address 3, so Druck at 4 is not found. Unlike after
            // the init, the transformer line has no version.
            Click(form, "tbb_ModuleSuchen");

            List<string> tree = Program1.Tree(form);
            Assert.Equal(new[] { "COM1", "  EBUW232A", "    EBW1/2/3/64/240" }, tree.GetRange(0, 3));
            Assert.Contains("      01100201 - Lager", tree);
            Assert.DoesNotContain("      01200300 - Druck", tree);
        }

        [Fact]
        public void SearchWholeBus_FindsModulesBehindGap()
        {
            Form1 form = Program1.Start(GapBus);
            // The whole-bus search goes past the empty address 3 and finds Druck at 4.
            Click(form, "HM_BusDurchsuchen");

            List<string> tree = Program1.Tree(form);
            Assert.Contains("      01000123 - Kessel", tree);
            Assert.Contains("      01200300 - Druck", tree);
        }

        [Fact]
        public void SearchModules_NoDeviceAnswers_Reported()
        {
            Form1 form = Program1.Start("[port 1]\npower = off\n[device]\nkind = temp id = 0x01000123 address = 1\n");
            Assert.Equal(new[] { Program1.Label("NoEASYBusModuleFound") }, Click(form, "tbb_ModuleSuchen", DialogResult.Cancel));
            Assert.Equal(new[] { "COM1" }, Program1.Tree(form));
        }

        [Fact]
        public void SearchModules_TwoModulesOnOneAddress_Reported()
        {
            // GapBus contains "address = 4" only once, so only Druck moves, onto address 2 where
            // Lager already is.
            Form1 form = Program1.Start(GapBus.Replace("address = 4", "address = 2"));
            Assert.Equal(new[] { Program1.Label("FrameOrAddressError") }, Click(form, "tbb_ModuleSuchen"));
        }

        [Fact]
        public void SearchModules_OldModuleVersionRefused_TreeEmptied()
        {
            // Kessel gets module version 1.5; the Yes/No box is answered No.
            Form1 form = Program1.Start(GapBus.Replace("name = Kessel", "name = Kessel version = 1.5"));
            List<string> boxes = Click(form, "tbb_ModuleSuchen", DialogResult.No);

            // Placeholders filled as in the box: the version with one decimal in the current
            // culture ("1,5" under a German culture), EB-T, and the ID as eight hex digits.
            Assert.Equal(Program1.Label("Error_Msg_YesNo_Alarmstatus").Replace("%/String1/%", 1.5.ToString("0.0"))
                         .Replace("%/String2/%", "EB-T").Replace("%/String3/%", "01000123"), boxes[0]);
            Assert.DoesNotContain(Program1.Tree(form), l => l.Contains("Lager"));
        }

        [Fact]
        public void SearchWholeBus_NoDeviceAnswers_Reported()
        {
            Form1 form = Program1.Start("[port 1]\npower = off\n[device]\nkind = temp id = 0x01000123 address = 1\n");
            Assert.Equal(new[] { Program1.Label("NoEASYBusModuleFound") }, Click(form, "tbb_BusDurchsuchen", DialogResult.Cancel));
        }
        #endregion

        #region COM port and additional delay
        [Fact]
        public void ComPortChoice_StatusShowsPort_SearchRunsThere()
        {
            // Ports 1 and 3 each have one module at address 1; port 2 is absent.
            Form1 form = Program1.Start("[port 1]\nconverter = 6\n[device]\nkind = temp id = 0x01000123 address = 1 name = Kessel\n" +
                                        "[port 3]\nconverter = 6\n[device]\nkind = rh id = 0x01100201 address = 1 name = Keller\n");
            ToolStripComboBox ports = Program1.Get<ToolStripComboBox>(form, "HM_EinstellungenCOMPortSelection");
            // OnDropDown fills the list from the ports found, and OnDropDownClosed applies the
            // chosen one.
            Raise(ports, "OnDropDown");
            Assert.Equal(new object[] { "COM1", "COM3" }, ports.Items.Cast<object>());
            ports.SelectedItem = "COM3";
            Raise(ports, "OnDropDownClosed");

            // The status bar shows the label's text followed by the port number.
            Assert.Equal(Program1.Label("ComPort") + "3", Program1.Get<ToolStripStatusLabel>(form, "stsl_ComPort").Text);
            Click(form, "tbb_ModuleSuchen");
            List<string> tree = Program1.Tree(form);
            Assert.Equal("COM3", tree[0]);
            Assert.Contains("    01100201 - Keller", tree);
        }

        const string OneModule = "[port 1]\nconverter = 6\n[device]\nkind = temp id = 0x01000123 address = 1 name = Kessel\n";

        [Fact]
        public void AdditionalDelay_TakenOverBySearch()
        {
            Form1 form = Program1.Start(OneModule);
            // The delay typed into the toolbar box goes to the driver only when a search runs; it
            // is read back through Functions with no port open.
            Program1.Get<ToolStripTextBox>(form, "tstbAdditionalDelay").Text = "35";
            Click(form, "tbb_ModuleSuchen");
            Assert.Equal(35, Functions.GetAdditionalDelayTime());
        }

        [Fact]
        public void AdditionalDelay_NegativeKeepsPrevious()
        {
            Form1 form = Program1.Start(OneModule);
            // 20 is set straight through Functions, and the negative entry leaves it in place.
            Functions.SetAdditionalDelayTime(20);
            Program1.Get<ToolStripTextBox>(form, "tstbAdditionalDelay").Text = "-5";
            Click(form, "tbb_ModuleSuchen");
            Assert.Equal(20, Functions.GetAdditionalDelayTime());
        }
        #endregion

        #region Language, views, program mode, EB3000 handling
        [Fact]
        public void Language_MenusAndPanelUnitsFollow_FrenchEntryGivesFrench()
        {
            Form1 form = Program1.Start(OneModule);
            Click(form, "tbb_ModuleSuchen");
            TreeView tree = Program1.Get<TreeView>(form, "EasyBusStruktur");
            // Tree nodes are keyed by the ID in decimal: 0x01000123 is 16777507.
            tree.SelectedNode = tree.Nodes.Find("16777507", true)[0];
            Application.DoEvents();
            // The unit box is found inside the module panel shown for the selected node.
            ComboBox units = (ComboBox)Program1.Get<Control>(form, "vis_EasybusModule").Controls.Find("cb_DisplayUnit", true)[0];
            ToolStripComboBox languages = Program1.Get<ToolStripComboBox>(form, "cb_EinstellungenSprache");
            ToolStripMenuItem init = Program1.Get<ToolStripMenuItem>(form, "HM_SystemInit");
            Assert.Equal(Program1.Label("HM_SystemInit"), init.Text);
            // German unit text; after switching to English it is replaced by %RH.
            Assert.Contains("%r.F.", units.Items.Cast<string>());

            languages.SelectedItem = Program1.Label("English");
            Raise(languages, "OnDropDownClosed");
            Assert.Equal(Program1.Label("HM_SystemInit", "English"), init.Text);
            Assert.Equal("English", languages.Text);
            Assert.Contains("%RH", units.Items.Cast<string>());
            Assert.DoesNotContain("%r.F.", units.Items.Cast<string>());

            // The list entry "French" yields the labels of the Français column.
            languages.SelectedItem = "French";
            Raise(languages, "OnDropDownClosed");
            Assert.Equal(Program1.Label("HM_SystemInit", "Français"), init.Text);
        }

        [Fact]
        public void ViewModes_RelabelTree()
        {
            Form1 form = Program1.Start(OneModule);
            Click(form, "tbb_ModuleSuchen");
            Assert.Contains("    01000123 - Kessel", Program1.Tree(form));

            // The detailed view appends " - EB-T - (1)" to the module's line. The menu item of the
            // active view carries an image and the other one has none.
            Click(form, "HM_ViewDetailed");
            Assert.Contains("    01000123 - Kessel - EB-T - (1)", Program1.Tree(form));
            Assert.NotNull(Program1.Get<ToolStripMenuItem>(form, "HM_ViewDetailed").Image);
            Assert.Null(Program1.Get<ToolStripMenuItem>(form, "HM_ViewRecommended").Image);

            Click(form, "HM_ViewRecommended");
            Assert.Contains("    01000123 - Kessel", Program1.Tree(form));
        }

        [Fact]
        public void ProgramMode_StartsNormal_ExpertMenusHidden()
        {
            // Expert mode is stored as True, yet the form starts in normal mode with the expert
            // menus unavailable.
            Form1 form = Program1.Start(OneModule, Program1.Settings.Replace("<EXTENDED_PROGRAMM_MODE>False", "<EXTENDED_PROGRAMM_MODE>True"));
            Assert.True(Program1.Get<ToolStripMenuItem>(form, "HM_EinstellungenProgrammModeNormal").Checked);
            Assert.False(Program1.Get<ToolStripMenuItem>(form, "HM_EinstellungenProgrammModeExpert").Checked);
            Assert.False(Program1.Get<ToolStripMenuItem>(form, "HM_Handling").Available);
            Assert.False(Program1.Get<ToolStripMenuItem>(form, "HM_EinstellungenErweitert").Available);
        }

        [Fact]
        public void EB3000Handling_AskingImpliesOverwriting()
        {
            // Only asking is set in the settings, yet overwriting is shown ticked as well.
            Form1 form = Program1.Start(OneModule, Program1.Settings.Replace("<ASK_WHEN_OVERWRITING_CHANNEL>False", "<ASK_WHEN_OVERWRITING_CHANNEL>True"));
            Assert.True(Program1.Get<ToolStripMenuItem>(form, "HM_EB3000_AskWhenOverwriting").Checked);
            Assert.True(Program1.Get<ToolStripMenuItem>(form, "HM_EB3000_AllowOverwrite").Checked);
        }
        #endregion
    }
}
