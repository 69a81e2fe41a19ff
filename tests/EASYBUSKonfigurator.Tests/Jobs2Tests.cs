/*
 * Runs the main window's menu jobs, tree clicks and module panel edits against a simulated
 * EASYBus, then reads the results back from the simulated devices. Each test starts a Form1
 * through Program1 with a bus description. Most tests first run the module search. Every user
 * action goes through Answer, which starts a timer that fills in file dialogs, answers message
 * boxes and closes print previews. Answer then pumps messages until no Form1 is disabled. The
 * private Read, Name and Slot helpers open port 1 themselves, call one bus function and close the
 * port again, so they can run between UI actions. The tests share the "Bus" xUnit collection, so
 * xUnit does not run them in parallel with each other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Display;
using EASYBUSCommands;
using EasyBusElemente;
using EasybusKonfigurator;
using Xunit;
using Functions = EASYBUSFunctions.Functions;

namespace EASYBUSKonfigurator.Tests
{
    /// <summary>
    /// Jobs of the main window: save, restore and print the structure, tree selection,
    /// module settings and address change.
    /// </summary>
    [Collection("Bus")]
    public class Jobs2Tests
    {
        // Kessel 1 and Halle Feuchte on the main bus, Druck behind the node; the node shows
        // Druck (3) on display channel 0 and has Halle Feuchte (2) in registry slot 0.
        const string Bus =
            "[port 1]\nconverter = 1\nmaster = EBUW232 1.4\n" +
            "[device]\nkind = temp id = 0x01000123 address = 1 name = Kessel 1 version = 2.1 display = 0 120 1 alarm = 10 90 5 formula = 0 work = 0 1\n" +
            "[device]\nkind = rh id = 0x01100201 address = 2 name = Halle Feuchte\n" +
            "[device]\nkind = eb3000 id = 0x09000001 address = 508 name = Halle 1 chan = 3 ports = 3 slots = 2\n" +
            "[device]\nkind = press id = 0x01200300 address = 3 behind = 0x09000001 name = Druck\n";

        #region Helfer
        /// <summary>Form1 on the bus after the user searched the modules (tbb_ModuleSuchen).</summary>
        static Form1 Searched(string param_str_Bus = Bus)
        {
            Form1 form = Program1.Start(param_str_Bus);
            // The search is run inside Program1.Answering, so the tests that follow start from a
            // tree that already holds the modules found on the bus.
            Program1.Answering(() => Program1.Get<ToolStripButton>(form, "tbb_ModuleSuchen").PerformClick());
            return form;
        }

        /// <summary>
        /// Runs the user's action; a file dialog it opens gets the file name and its OK button (Cancel
        /// when there is none), a message box the next answer (OK when none is left), a print
        /// preview is closed. Returns "caption: text" of each box and "PREVIEW" for a preview.
        /// </summary>
        static List<string> Answer(Action param_Action, string param_str_File = null, params DialogResult[] param_Answers)
        {
            // Boxes are recorded in the order the timer meets them, and answers are used in that
            // same order.
            List<string> seen = new List<string>();
            Queue<DialogResult> answers = new Queue<DialogResult>(param_Answers);
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    // Open forms are copied to a list first, because clicking or closing a box
                    // inside the loop changes Application.OpenForms while it is being walked.
                    List<Form> forms = new List<Form>();
                    foreach (Form f in Application.OpenForms)
                        forms.Add(f);
                    foreach (Form box in forms)
                    {
                        if (!box.Visible)
                            continue;
                        if (box.GetType().Name == "DialogForm")
                        {
                            // The dialog form keeps its FileDialog in a private field named
                            // "owner". The file name box and the buttons are read through
                            // typeof(FileDialog), because private fields of a base class are not
                            // found through the derived dialog type.
                            object dialog = Private<object>(box, "owner");
                            Private<ComboBox>(dialog, "fileNameComboBox", typeof(FileDialog)).Text = param_str_File;
                            // A null file name presses Cancel. Any other name is typed into the
                            // box and confirmed with the Open/Save button.
                            Private<Button>(dialog, param_str_File == null ? "cancelButton" : "openSaveButton", typeof(FileDialog)).PerformClick();
                        }
                        else if (box.GetType().Name == "MessageBoxForm")
                        {
                            seen.Add(box.Text + ": " + Private<string>(box, "msgbox_text"));
                            // Once the queued answers are used up, every further box is closed
                            // with OK.
                            box.DialogResult = answers.Count > 0 ? answers.Dequeue() : DialogResult.OK;
                        }
                        else if (box is PrintPreviewDialog)
                        {
                            seen.Add("PREVIEW");
                            box.Close();
                        }
                    }
                };
                // The timer starts before the action, so dialogs the action opens modally are
                // handled from inside their own message loop.
                timer.Start();
                param_Action();
                // The bus jobs run in the background with the form disabled.
                for (DateTime end = DateTime.Now.AddSeconds(30); DateTime.Now < end; System.Threading.Thread.Sleep(20))
                {
                    Application.DoEvents();
                    bool busy = false;
                    foreach (Form f in Application.OpenForms)
                        busy |= f is Form1 && !f.Enabled;
                    if (!busy)
                        break;
                }
                // One more pump after the wait lets messages that are still queued, such as a last
                // tree refresh, be handled before the caller asserts.
                Application.DoEvents();
            }
            return seen;
        }

        static T Private<T>(object param_Owner, string param_str_Name, Type param_Type = null)
        {
            // When param_Type is null, the owner's runtime type is searched. A missing field makes
            // GetField return null, and the GetValue call then throws.
            return (T)(param_Type ?? param_Owner.GetType()).GetField(param_str_Name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(param_Owner);
        }

        static List<string> Menu(Form1 param_Form, string param_str_Item, string param_str_File, params DialogResult[] param_Answers)
        {
            // Clicks the main menu item with the given control name. The file name and answers are
            // passed on to Answer.
            return Answer(() => Program1.Get<ToolStripMenuItem>(param_Form, param_str_Item).PerformClick(), param_str_File, param_Answers);
        }

        /// <summary>A left click on the tree node whose text contains the given text.</summary>
        static List<string> Click(Form1 param_Form, string param_str_Text, params DialogResult[] param_Answers)
        {
            TreeView tree = Program1.Get<TreeView>(param_Form, "EasyBusStruktur");
            // The click gives the tree the focus first (Mono then selects the top node).
            tree.Focus();
            Application.DoEvents();
            // Find returns the first node in pre-order whose text contains the given text. A short
            // text such as "Kessel" therefore picks the first module whose name starts with it.
            TreeNode node = Find(tree.Nodes, param_str_Text);
            // The click point lies 5 px inside the node's left edge at half its height, so the hit
            // test lands on this node.
            MouseEventArgs mouse = new MouseEventArgs(MouseButtons.Left, 1, node.Bounds.X + 5, node.Bounds.Y + node.Bounds.Height / 2, 0);
            return Answer(() =>
            {
                // Down, click and up are raised in the order a real click produces them. The tree
                // may act on any one of them.
                foreach (string ev in new[] { "OnMouseDown", "OnMouseClick", "OnMouseUp" })
                    typeof(Control).GetMethod(ev, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { mouse });
            }, null, param_Answers);
        }

        static TreeNode Find(TreeNodeCollection param_Nodes, string param_str_Text)
        {
            foreach (TreeNode node in param_Nodes)
            {
                // A node is checked before its children, and its children before its later
                // siblings. When no node matches, null is returned and Click then fails on
                // node.Bounds.
                TreeNode found = node.Text.Contains(param_str_Text) ? node : Find(node.Nodes, param_str_Text);
                if (found != null)
                    return found;
            }
            return null;
        }

        static uc_EasybusModule Panel(Form1 param_Form)
        {
            // Returns null when the form has no panel, which happens after a failed selection.
            return Program1.Get<uc_EasybusModule>(param_Form, "vis_EasybusModule");
        }

        static T Field<T>(Control param_Panel, string param_str_Name) where T : Control
        {
            // Searches all nested controls by name and takes the first match. When no control has
            // that name, indexing the empty array throws.
            return (T)param_Panel.Controls.Find(param_str_Name, true)[0];
        }

        /// <summary>The user's action on a panel field: a value typed and the field left, a choice committed.</summary>
        static List<string> Enter(Control param_Field, Action param_Change, params DialogResult[] param_Answers)
        {
            // The value is set first, and then the event the form reacts to is raised:
            // SelectionChangeCommitted for a combo box, Leave for every other field.
            param_Change();
            string method = param_Field is ComboBox ? "OnSelectionChangeCommitted" : "OnLeave";
            // The method is looked up on the field's runtime type with an explicit EventArgs
            // parameter, so the field's own override is the one that runs.
            return Answer(() => param_Field.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(EventArgs) }, null)
                                           .Invoke(param_Field, new object[] { EventArgs.Empty }), null, param_Answers);
        }

        /// <summary>Float and integer answer of a device, read through the bus functions.</summary>
        static double[] Read(short param_i16_Address, EBTransmitFunktion param_Function, double param_dbl_Selector = 0)
        {
            short priority = 0;
            // The selector goes in through value. After the call, value holds the float answer and
            // data the integer answer.
            double value = param_dbl_Selector;
            int data = 0;
            // Opening port 1 must return a positive result, or the read cannot be trusted.
            Assert.True(Functions.OpenCom(1, 4800, 1) > 0);
            short result = Functions.Transmit(param_i16_Address, param_Function, ref priority, ref value, ref data);
            Functions.CloseCom(1);
            // A negative result fails the test with the function and the result code in the
            // message.
            Assert.True(result >= 0, param_Function + " " + result);
            // Index 0 is the float answer and index 1 the integer answer, both as doubles.
            return new[] { value, data };
        }

        static string Name(short param_i16_Address)
        {
            string name;
            // Here the results of opening the port and of the call are not checked. A missing
            // device shows up as whatever name the call leaves, for example the empty string that
            // a later test expects.
            Functions.OpenCom(1, 4800, 1);
            Functions.GetDeviceDesignator(param_i16_Address, out name);
            Functions.CloseCom(1);
            return name;
        }

        static short Slot(short param_i16_Node, short param_i16_Slot)
        {
            short address;
            Functions.OpenCom(1, 4800, 1);
            // Reads the module address held in the given registry slot of the node at
            // param_i16_Node.
            Functions.EB3000GetChannelAddres(param_i16_Node, out address, param_i16_Slot);
            Functions.CloseCom(1);
            return address;
        }

        static string TempFile()
        {
            // A fresh GUID makes each file name unique within the temp folder. The files are not
            // deleted afterwards.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".XEC");
        }

        /// <summary>Replaces the devices of the running test (read again at the next open of the port).</summary>
        static void Devices(string param_str_Bus)
        {
            // Writing the file named by EASYBUS_SIM_CONFIG changes the simulated bus after the
            // form has already read it, so the tree and the bus can be made to disagree.
            File.WriteAllText(Environment.GetEnvironmentVariable("EASYBUS_SIM_CONFIG"), param_str_Bus);
        }
        #endregion

        #region Struktur speichern, wiederherstellen, drucken
        [Fact]
        public void Save_WritesTheStructureReadFromTheDevices()
        {
            Form1 form = Searched();
            string file = TempFile();

            Menu(form, "HM_SystemSpeichern", file);

            // The saved file must hold the devices as the search read them. Addresses are written
            // with three digits and versions with two decimals.
            string xec = File.ReadAllText(file);
            Assert.StartsWith("<EASYBus>", xec);
            Assert.Contains("<Modul Seriennummer=\"01000123\" KanalZahl=\"0\" Type=\"EB-T\" Version=\"2.10\" Adresse=\"001\" AnzeigeEinheit=\"1\" Bezeichner=\"Kessel 1\" />", xec);
            Assert.Contains("<Knoten Seriennummer=\"09000001\" Type=\"EB3000\" Version=\"2.00\" Adresse=\"508\" Bezeichner=\"Halle 1\">", xec);
            Assert.Contains("<Kanal00 Adresse=\"003\"/>", xec);
            Assert.Contains("<Kanal00 ModulSeriennummerHigh=\"FFFF\" ModulSeriennummerLow=\"FFFF\" ModulAdresse=\"003\" AnzeigeDauer=\"0\" TimeOut=\"8\"", xec);
            // The module behind the node is nested two tabs deep, inside the node's element.
            Assert.Contains("\t\t<Modul Seriennummer=\"01200300\" KanalZahl=\"0\" Type=\"EB-P\" Version=\"2.00\" Adresse=\"003\" AnzeigeEinheit=\"5\" Bezeichner=\"Druck\" />", xec);
            form.Dispose();
        }

        [Fact]
        public void Save_NamesWithAmpersand_FileRestoresModuleAndNode()
        {
            // Both the module name and the node name get an ampersand, so it must survive both the
            // writing and the reading of the file.
            Form1 form = Searched(Bus.Replace("name = Kessel 1", "name = Kessel & Sohn").Replace("name = Halle 1", "name = Halle 1 & 2"));
            string file = TempFile();
            Menu(form, "HM_SystemSpeichern", file);

            Assert.Empty(Menu(form, "HM_SystemWiederHerstellen", file));
            // the node's module is in the tree only when the node was read from the file too
            List<string> tree = Program1.Tree(form);
            // The tree indents by nesting depth. Kessel sits on the main bus with four spaces, and
            // Druck sits under the node with six.
            Assert.Contains("    01000123 - Kessel & Sohn", tree);
            Assert.Contains("      01200300 - Druck", tree);
            form.Dispose();
        }

        [Fact]
        public void Save_ModuleNoLongerAnswers_ListsItAndWritesNoFile()
        {
            Form1 form = Searched();
            // The humidity module is taken off the bus after the search, so the tree still lists
            // it but it no longer answers when the structure is saved.
            Devices(Bus.Replace("[device]\nkind = rh id = 0x01100201 address = 2 name = Halle Feuchte\n", ""));
            string file = TempFile();

            List<string> boxes = Menu(form, "HM_SystemSpeichern", file);

            // The box names the type and ID of each module that was not found, and no file may be
            // written.
            Assert.Equal(new[] { "Bussystem speichern: Das Bussystem stimmt nicht mit der Datei überein. Nicht gefunden:\nEB-RH 01100201\r\n" }, boxes);
            Assert.False(File.Exists(file));
            form.Dispose();
        }

        /// <summary>
        /// A restore file that moves Kessel to address 5 as "Ofen", the node to 764 as "Halle 2"
        /// and the pressure module to 7 as "Druck 2". It also gives the node a display channel and
        /// a switching output with function 2.
        /// </summary>
        const string Xec =
            "<EASYBus>\n<Modul Seriennummer=\"01000123\" KanalZahl=\"0\" Type=\"EB-T\" Version=\"2.10\" Adresse=\"005\" AnzeigeEinheit=\"1\" Bezeichner=\"Ofen\" />\n" +
            "<Knoten Seriennummer=\"09000001\" Type=\"EB3000\" Version=\"2.00\" Adresse=\"764\" Bezeichner=\"Halle 2\">\n" +
            "\t<RepeaterKanaele>\n\t\t<Kanal00 Adresse=\"007\"/>\n\t</RepeaterKanaele>\n" +
            "\t<AnzeigeKanaele>\n\t\t<Kanal01 ModulSeriennummerHigh=\"0120\" ModulSeriennummerLow=\"0300\" ModulAdresse=\"007\" AnzeigeDauer=\"5\" TimeOut=\"8\" HilfsAnzeige=\"P1\" EinheitenLEDs=\"02\"/>\n\t</AnzeigeKanaele>\n" +
            "\t<Schaltausgaenge>\n\t\t<Schaltausgang00 KanalIndex=\"01\" EinSchaltPunkt=\"45\" AusSchaltPunkt=\"40\" Verzoegerung=\"2\" SchaltFuntkion=\"2\"/>\n\t</Schaltausgaenge>\n" +
            "\t<Module>\n\t\t<Modul Seriennummer=\"01200300\" KanalZahl=\"0\" Type=\"EB-P\" Version=\"2.00\" Adresse=\"007\" AnzeigeEinheit=\"5\" Bezeichner=\"Druck 2\" />\n\t</Module>\n" +
            "</Knoten>\n</EASYBus>";

        [Fact]
        public void Restore_ProgramsTheFileIntoTheDevicesAndTheTree()
        {
            // Detailed view: the tree shows the addresses too.
            Form1 form = Program1.Start(Bus, Program1.Settings.Replace("<VIEW_SETTINGS>1<", "<VIEW_SETTINGS>2<"));
            string file = TempFile();
            File.WriteAllText(file, Xec);

            // An empty list means the restore showed no message box.
            Assert.Empty(Menu(form, "HM_SystemWiederHerstellen", file));

            // The node's name is read from the bus while it is being programmed, so only its ID,
            // type and address are certain.
            List<string> tree = Program1.Tree(form);
            // Entry 0 is the port and entry 1 the converter. Entry 3 is the module behind the
            // node, and entry 4 is Ofen. The detailed view adds type and address to each line.
            Assert.Equal(new[] { "COM1", "  EBW1/64/240", "      01200300 - Druck 2 - EB-P - (7)", "    01000123 - Ofen - EB-T - (5)" }, new[] { tree[0], tree[1], tree[3], tree[4] });
            Assert.StartsWith("    09000001 - ", tree[2]);
            Assert.EndsWith(" - EB3000 - (764)", tree[2]);
            Assert.Equal("Ofen", Name(5));
            Assert.Equal("Druck 2", Name(7));
            Assert.Equal("Halle 2", Name(764));
            // Both product-specific reads on the node are expected to return 7 as their integer
            // answer, the module address that the file puts in the node's channels.
            Assert.Equal(7, Read(764, EBTransmitFunktion.ProduktspezifischeFunktionen, 0x2000)[1]);
            Assert.Equal(7, Read(764, EBTransmitFunktion.ProduktspezifischeFunktionen, 0x1001)[1]);
            // the switching output's function is programmed and read back under its own code
            Assert.Equal(2, Read(764, EBTransmitFunktion.au8_EB3000GetOutputFunction, 0)[1]);
            // A fresh node object built from ID and address reads the switching outputs straight
            // from the bus. The port is opened and closed around the read, because the node object
            // does not open it itself.
            EASYBusStruktur.cl_EASYBusKnoten knoten = new EASYBusStruktur.cl_EASYBusKnoten(0x09000001, 764);
            Functions.OpenCom(1, 4800, 1);
            knoten.AlleSchaltAusgängeÜberEASYBusLesen();
            Functions.CloseCom(1);
            Assert.Equal(2, knoten.Schaltausgänge[0].SchaltFuntkion);
            form.Dispose();
        }

        [Fact]
        public void Restore_ModuleMissingOnTheBus_ListsItAndProgramsNothing()
        {
            Form1 form = Program1.Start(Bus);
            string file = TempFile();
            // Kessel's ID is changed in the file, so the file names a module that the bus does not
            // have.
            File.WriteAllText(file, Xec.Replace("01000123", "01000999"));

            List<string> boxes = Menu(form, "HM_SystemWiederHerstellen", file);

            Assert.Equal(new[] { "Bussystem wird wiederhergestellt ...: Das Bussystem stimmt nicht mit der Datei überein. Nicht gefunden:\nEB-T 01000999\r\n" }, boxes);
            // The old names at addresses 1 and 508 prove that nothing was programmed.
            Assert.Equal("Kessel 1", Name(1));
            Assert.Equal("Halle 1", Name(508));
            form.Dispose();
        }

        [Fact]
        public void Restore_FileWithoutStructure_IsRefused()
        {
            Form1 form = Program1.Start(Bus);
            string file = TempFile();
            // A root element other than EASYBus makes the file invalid, and the restore is refused
            // with one error box.
            File.WriteAllText(file, "<EG_EB></EG_EB>");

            Assert.Equal(new[] { "Fehler: Die Datei ist ungültig." }, Menu(form, "HM_SystemWiederHerstellen", file));
            form.Dispose();
        }

        [Fact]
        public void Print_PreviewListsTheDevicesReadFromTheBus()
        {
            Form1 form = Searched();

            // Mono draws the pages only with a printer installed (else it says so in a box of its own).
            Assert.Contains("PREVIEW", Menu(form, "HM_SystemDrucken", TempFile()));

            // The lines to print are kept in the private list priv_TextZumAusdrucken. A module
            // behind the node follows the node with the "  | " prefix, and names are padded inside
            // quotes.
            Assert.Equal(new object[] {
                "EB3000               09000001  \"Halle 1         \" V2",
                "  | EB-P             01200300  \"Druck           \" V2",
                "EB-RH                01100201  \"Halle Feuchte   \" V2",
                "EB-T                 01000123  \"Kessel 1        \" V2.1" },
                Private<System.Collections.ArrayList>(form, "priv_TextZumAusdrucken").ToArray());
            form.Dispose();
        }

        [Fact]
        public void Print_Cancelled_NextSaveIsAPlainSave()
        {
            Form1 form = Searched();
            // A null file name cancels the file dialog that printing opens, and no box or preview
            // may follow.
            Assert.Empty(Menu(form, "HM_SystemDrucken", null));
            string file = TempFile();

            // After the cancelled print, saving must write the file and show no print preview.
            Assert.DoesNotContain("PREVIEW", Menu(form, "HM_SystemSpeichern", file));
            Assert.True(File.Exists(file));
            form.Dispose();
        }
        #endregion

        #region Auswahl im Baum, Moduleinstellungen, Adresse
        [Fact]
        public void Select_ModuleShowsItsPanel_PortHidesIt()
        {
            Form1 form = Searched();

            Click(form, "Kessel 1");
            uc_EasybusModule panel = Panel(form);
            Assert.True(panel.Visible);
            // The panel shows the selected module's ID, type and name in its labels and name box.
            Assert.Equal("01000123", Field<Label>(panel, "l_ModuleIDNumber").Text);
            Assert.Equal("EB-T", Field<Label>(panel, "l_ModuleType").Text);
            Assert.Equal("Kessel 1", Field<MaskedTextBox>(panel, "mtb_DeviceDesignator").Text);

            // Selecting the port node instead of a module hides the module panel.
            Click(form, "COM1");
            Assert.False(panel.Visible);
            form.Dispose();
        }

        [Fact]
        public void Select_ModuleNoLongerAnswers_ReportsItInsteadOfThePanel()
        {
            Form1 form = Searched();
            // Kessel is moved to address 9 on the bus, so nothing answers under its old address 1.
            Devices(Bus.Replace("id = 0x01000123 address = 1", "id = 0x01000123 address = 9"));

            List<string> boxes = Click(form, "Kessel 1");

            // The single box names the address and the ID the tree expected there, and no panel is
            // built.
            Assert.Equal("Fehler: Unter Adresse 1 antwortet ? statt 01000123 (EB-T).\n?", Assert.Single(boxes));
            Assert.Null(Panel(form));
            form.Dispose();
        }

        [Fact]
        public void ModuleSettings_AreWrittenToTheModule()
        {
            Form1 form = Searched();
            Click(form, "Kessel 1");
            uc_EasybusModule panel = Panel(form);

            // Only the first edit is checked for boxes. The module's values are read back once all
            // the edits are done.
            Assert.Empty(Enter(Field<DigitAnzeige>(panel, "dA_MaxAnzeigebereich"), () => Field<DigitAnzeige>(panel, "dA_MaxAnzeigebereich").Value = 100));
            Enter(Field<DigitAnzeige>(panel, "dA_MinAnzeigebereich"), () => Field<DigitAnzeige>(panel, "dA_MinAnzeigebereich").Value = 5);
            Enter(Field<DigitAnzeige>(panel, "da_MinAlarm"), () => Field<DigitAnzeige>(panel, "da_MinAlarm").Value = 20);
            Enter(Field<DigitAnzeige>(panel, "da_MaxAlarm"), () => Field<DigitAnzeige>(panel, "da_MaxAlarm").Value = 80);
            Enter(Field<DigitAnzeige>(panel, "da_AlarmDelay"), () => Field<DigitAnzeige>(panel, "da_AlarmDelay").Value = 7);
            // Index 2 of the decimal point list is read back from the module as 2. The display
            // maximum of 100 is then shown as "100.00".
            Enter(Field<ComboBox>(panel, "cb_DecimalPointPosition"), () => Field<ComboBox>(panel, "cb_DecimalPointPosition").SelectedIndex = 2);
            Enter(Field<ComboBox>(panel, "cb_DisplayUnit"), () => Field<ComboBox>(panel, "cb_DisplayUnit").SelectedItem = "°F");
            // The check box has no commit event here, so only the change itself runs inside
            // Answer. It is later read back as flag 1 under selector 60.
            Answer(() => Field<CheckBox>(panel, "cb_ErweiterteGrenzen").Checked = true);
            Enter(Field<MaskedTextBox>(panel, "mtb_DeviceDesignator"), () => Field<MaskedTextBox>(panel, "mtb_DeviceDesignator").Text = "Ofen 3");
            // The offset and scale fields are on another tab, which is opened before they are
            // edited.
            Answer(() => Field<TabControl>(panel, "tc_Settings").SelectedTab = Field<TabPage>(panel, "tp_OffsetAndScale"));
            Enter(Field<DigitAnzeige>(panel, "da_Scale"), () => Field<DigitAnzeige>(panel, "da_Scale").Value = 2);

            // Minimum and maximum are read as floats. In the next read, the alarm delay is taken
            // from the integer answer.
            Assert.Equal(new double[] { 5, 100 }, new[] { Read(1, EBTransmitFunktion.DISPLAY_VALUE_MIN_READ)[0], Read(1, EBTransmitFunktion.DISPLAY_VALUE_MAX_READ)[0] });
            Assert.Equal(new double[] { 20, 80, 7 }, new[] { Read(1, EBTransmitFunktion.ALARM_MIN_READ)[0], Read(1, EBTransmitFunktion.ALARM_MAX_READ)[0], Read(1, EBTransmitFunktion.ALARM_DELAY_TIME_READ)[1] });
            Assert.Equal(2, Read(1, EBTransmitFunktion.DISPLAY_DECIMALPOINT_READ)[1]);
            Assert.Equal("100.00", Field<DigitAnzeige>(panel, "dA_MaxAnzeigebereich").Text);
            Assert.Equal(2, Read(1, EBTransmitFunktion.DISPLAY_VALUE_UNIT_READ)[1]);
            Assert.Equal(1, Read(1, EBTransmitFunktion.EB_GetFlags, 60)[1]);
            Assert.Equal("Ofen 3", Name(1));
            Assert.Contains("      01000123 - Ofen 3", Program1.Tree(form));
            Assert.Equal(2, Read(1, EBTransmitFunktion.EB_GetWorkScale)[0]);
            form.Dispose();
        }

        [Fact]
        public void ModuleSettings_ChangedMeasuringKind_ShownAfterSelectingTheModuleAnew()
        {
            // A module with measuring kinds 6 and 7 is used, together with a second module to
            // click between the selections.
            Form1 form = Searched("[port 1]\nconverter = 6\n[device]\nkind = norm id = 0x01300010 address = 1 name = Druck A measurings = 6 7\n" +
                                  "[device]\nkind = temp id = 0x01000123 address = 2 name = Kessel\n");
            Click(form, "Druck A");
            ComboBox kind = Field<ComboBox>(Panel(form), "cb_DisplayMeasuringKind");
            // The German text for kind 7 is the entry the combo box is expected to list and keep.
            string other = Functions.GetMeasurmentString(7, Sprache.Deutsch);

            Enter(kind, () => kind.SelectedItem = other);
            // Selecting another module and then this one again builds the panel anew, so the kind
            // shown must come from the module.
            Click(form, "Kessel");
            Click(form, "Druck A");

            Assert.Equal(other, Field<ComboBox>(Panel(form), "cb_DisplayMeasuringKind").SelectedItem);
            form.Dispose();
        }

        [Fact]
        public void ModuleSettings_ChangedOffset_ShownAfterSelectingTheModuleAnew()
        {
            Form1 form = Searched();
            Click(form, "Kessel 1");
            uc_EasybusModule panel = Panel(form);
            Answer(() => Field<TabControl>(panel, "tc_Settings").SelectedTab = Field<TabPage>(panel, "tp_OffsetAndScale"));
            Enter(Field<DigitAnzeige>(panel, "da_Offset"), () => Field<DigitAnzeige>(panel, "da_Offset").Value = 1.5);

            Click(form, "Halle Feuchte");
            Click(form, "Kessel 1");
            // The panel is fetched again after the new selection, and its tab is opened again
            // before the offset is read.
            panel = Panel(form);
            Answer(() => Field<TabControl>(panel, "tc_Settings").SelectedTab = Field<TabPage>(panel, "tp_OffsetAndScale"));

            Assert.Equal(1.5, Field<DigitAnzeige>(panel, "da_Offset").Value);
            // The offset field must be shown enabled, as well as holding the value written before.
            Assert.True(Field<DigitAnzeige>(panel, "da_Offset").Enabled);
            form.Dispose();
        }

        [Fact]
        public void ModuleSettings_OffsetAndScaleChangedAndSetBack_ModuleHoldsTheFormerValues()
        {
            Form1 form = Searched();
            Click(form, "Kessel 1");
            uc_EasybusModule panel = Panel(form);
            Answer(() => Field<TabControl>(panel, "tc_Settings").SelectedTab = Field<TabPage>(panel, "tp_OffsetAndScale"));
            DigitAnzeige offset = Field<DigitAnzeige>(panel, "da_Offset");
            DigitAnzeige scale = Field<DigitAnzeige>(panel, "da_Scale");

            // Each value is changed and then set back to its start value, and every change is
            // committed on its own.
            Enter(offset, () => offset.Value = 1.5);
            Enter(offset, () => offset.Value = 0);
            Enter(scale, () => scale.Value = 2);
            Enter(scale, () => scale.Value = 1);

            Assert.Equal(0, Read(1, EBTransmitFunktion.EB_GetWorkOffset)[0]);
            Assert.Equal(1, Read(1, EBTransmitFunktion.EB_GetWorkScale)[0]);
            form.Dispose();
        }

        [Fact]
        public void ModuleSettings_AlarmLimitOutOfRange_ModuleKeepsItsLimit()
        {
            Form1 form = Searched();
            Click(form, "Kessel 1");
            DigitAnzeige maxAlarm = Field<DigitAnzeige>(Panel(form), "da_MaxAlarm");

            // 500 is outside the range the module accepts.
            List<string> boxes = Enter(maxAlarm, () => maxAlarm.Value = 500);

            Assert.Single(boxes);
            Assert.StartsWith("EB_ValueOutOfRange", boxes[0]);
            // The module keeps 120 as its maximum alarm, and the field is set back to show the
            // same value.
            Assert.Equal(120, Read(1, EBTransmitFunktion.ALARM_MAX_READ)[0]);
            Assert.Equal(120, maxAlarm.Value);
            form.Dispose();
        }

        [Fact]
        public void ModuleSettings_RunningLogger_IsStoppedAndStartedAnewOnYes()
        {
            // A single logger module that is running with the value 120.
            Form1 form = Searched("[port 1]\nconverter = 6\n[device]\nkind = logger id = 0x02300042 address = 1 name = Kuehlraum logger = running 120\n");

            // The Yes answer goes to the question about the running logger.
            List<string> boxes = Click(form, "Kuehlraum", DialogResult.Yes);

            Assert.Equal(new[] { "Frage: Der Logger des Moduls läuft. Logger anhalten und fortfahren?" }, boxes);
            // After the Yes, the logger state reads 1 and its count reads 0. The panel is shown
            // afterwards.
            Assert.Equal(1, Read(1, EBTransmitFunktion.EASYLOG_STATE_READ)[1]);
            Assert.Equal(0, Read(1, EBTransmitFunktion.EASYLOG_COUNT_READ)[1]);
            Assert.True(Panel(form).Visible);
            form.Dispose();
        }

        [Fact]
        public void ModuleSettings_PulseLogger_PulsesAndTimeSpanWritten()
        {
            // A pulse module with 10 pulses and formula 5.
            Form1 form = Searched("[port 1]\nconverter = 6\n[device]\nkind = imp id = 0x03200007 address = 1 name = Zaehler pulses = 10 formula = 5\n");
            Click(form, "Zaehler");
            uc_EasybusModule panel = Panel(form);
            Answer(() => Field<TabControl>(panel, "tc_Settings").SelectedTab = Field<TabPage>(panel, "tp_PulseSettings"));
            Assert.Equal(10, Field<DigitAnzeige>(panel, "da_Impulse").Value);
            // The panel shows the pulse count and time span that it read from the module.
            Assert.Equal(2053, Field<DigitAnzeige>(panel, "da_Zeitspanne").Value);

            Enter(Field<DigitAnzeige>(panel, "da_Impulse"), () => Field<DigitAnzeige>(panel, "da_Impulse").Value = 20);
            Enter(Field<DigitAnzeige>(panel, "da_Zeitspanne"), () => Field<DigitAnzeige>(panel, "da_Zeitspanne").Value = 2100);

            // After entering 20 pulses and a time span of 2100, the module returns 20 as its
            // wait-time integer and 52 as its width float.
            Assert.Equal(20, Read(1, EBTransmitFunktion.EB_GetPulpWaitTime)[1]);
            Assert.Equal(52, Read(1, EBTransmitFunktion.EB_GetPulpWidth)[0]);
            form.Dispose();
        }

        [Fact]
        public void AddressChange_TakenAddress_SwapsBothModulesAndTheNodeSlot()
        {
            Form1 form = Searched();
            Click(form, "Kessel 1");
            DigitAnzeige address = Field<DigitAnzeige>(Panel(form), "da_Address");

            // Address 2 belongs to Halle Feuchte, so the change asks first, and it is confirmed
            // with Yes.
            List<string> boxes = Enter(address, () => address.Value = 2, DialogResult.Yes);

            Assert.Equal(new[] { "Frage: Die Adresse 2 ist schon belegt von Halle Feuchte EB-RH 01100201.\nTrotzdem Kessel 1 EB-T 01000123 von Adresse 1 auf 2 ändern?" }, boxes);
            Assert.Equal("Kessel 1", Name(2));
            Assert.Equal("Halle Feuchte", Name(1));
            // The modules swap addresses. Slot 0 of the node, which held address 2 before, now
            // holds address 1, the new address of Halle Feuchte.
            Assert.Equal(1, Slot(508, 0));
            Assert.Equal("2", address.Text);
            Assert.Equal("2", Field<Label>(Panel(form), "l_ModuleAddress").Text);
            form.Dispose();
        }

        [Fact]
        public void AddressChange_FreeAddress_NodeSlotFollows()
        {
            // With one slot configured, slot 0 of the node is expected to follow Kessel 1 to its
            // new address.
            Form1 form = Searched(Bus.Replace("slots = 2", "slots = 1"));
            Click(form, "Kessel 1");
            DigitAnzeige address = Field<DigitAnzeige>(Panel(form), "da_Address");

            List<string> boxes = Enter(address, () => address.Value = 9, DialogResult.Yes);

            // A free address gets only the plain question, without the note about a taken address.
            Assert.Equal(new[] { "Frage: Kessel 1 EB-T 01000123 von Adresse 1 auf 9 ändern?" }, boxes);
            Assert.Equal("Kessel 1", Name(9));
            Assert.Equal(9, Slot(508, 0));
            Assert.Equal("9", address.Text);
            form.Dispose();
        }

        [Fact]
        public void AddressChange_ModuleNoLongerAnswers_KeepsTheAddress()
        {
            Form1 form = Searched();
            Click(form, "Kessel 1");
            DigitAnzeige address = Field<DigitAnzeige>(Panel(form), "da_Address");
            // The module's ID changes after the panel is open, so the module under address 1 no
            // longer matches the one the panel shows.
            Devices(Bus.Replace("id = 0x01000123", "id = 0x01000999"));

            Enter(address, () => address.Value = 9, DialogResult.Yes);

            // Even with Yes given, the address stays 1, and nothing answers at 9, which the empty
            // name shows.
            Assert.Equal("1", address.Text);
            Assert.Equal("Kessel 1", Name(1));
            Assert.Equal("", Name(9));
            form.Dispose();
        }
        #endregion
    }
}
