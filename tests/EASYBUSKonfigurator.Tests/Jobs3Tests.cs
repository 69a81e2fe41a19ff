/*
 * Checks the device panels of Form1 after a module search. Each test starts the form on a device
 * file and selects a tree node with a left click built from the node's bounds. It finds the panel
 * shown in the right split panel, edits fields by setting text and raising their Leave, key or
 * selection events, and reads back what the device stores through Functions on port 1. Some tests
 * rewrite the device file after the search, so the next selection meets a device that is gone or
 * silent. Forms are disposed at the end of each test, never closed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Display;
using EASYBUSCommands;
using EASYBUSFunctions;
using EasybusKonfigurator;
using Xunit;

namespace EASYBUSKonfigurator.Tests
{
    /// <summary>
    /// The panels of the EB3000 node, its virtual channels, the transformer, the
    /// converter, the EBB-OUT, the GIA20EB and the system information, reached from the tree
    /// (or the menu) of Form1 on a bus found by "search modules".
    /// </summary>
    [Collection("Bus")]
    public class Jobs3Tests
    {
        /// <summary>
        /// Port 1 with converter 1 and an EBUW232 1.4 master; Transformer below uses EBUW232A
        /// instead.
        /// </summary>
        const string Head = "[port 1]\nconverter = 1\nmaster = EBUW232 1.4\n";
        /// <summary>
        /// The node at 508 with the rh module behind it at address 2. Relay also uses address 2, so
        /// the two are never combined on one bus.
        /// </summary>
        const string Node =
            "[device]\nkind = eb3000 id = 0x09000001 address = 508 name = Halle 1 chan = 2 outputs = 0\n" +
            "[device]\nkind = rh id = 0x01100201 address = 2 behind = 0x09000001 name = Feuchte\n";
        const string Temp = "[device]\nkind = temp id = 0x01000123 address = 1 name = Kessel\n";
        const string Relay = "[device]\nkind = relay id = 0x03000007 address = 2 name = Alarm relays = 4 settings = 1\n";

        /// <summary>
        /// Copies the eb3vc folder of the build output into the common program folder; the virtual
        /// channel test expects its function list from there.
        /// </summary>
        static Jobs3Tests()
        {
            // the virtual channel functions, installed beside XML_DATA as start.sh does
            string eb3vc = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "{08B2EFFD-6CAD-45B8-829F-F5649E195CB0}/EASYBus-Configurator/eb3vc");
            Directory.CreateDirectory(eb3vc);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "eb3vc")))
                File.Copy(file, Path.Combine(eb3vc, Path.GetFileName(file)), true);
        }

        #region helpers
        /// <summary>Form1 on the bus, after the user searched the modules.</summary>
        static Form1 Start(string param_str_Devices)
        {
            Form1 form = Program1.Start(param_str_Devices);
            // Every box of the search is answered OK.
            Program1.Answering(() => Program1.Get<ToolStripButton>(form, "tbb_ModuleSuchen").PerformClick());
            return form;
        }

        /// <summary>
        /// Hide and Dispose instead of Close; see Program1.Start.
        /// </summary>
        static void Close(Form1 param_Form)
        {
            param_Form.Hide();
            param_Form.Dispose();
        }

        /// <summary>The devices answer from now on as this device file says.</summary>
        static void Devices(string param_str_Devices)
        {
            // Writes to the path Program1.Start put in EASYBUS_SIM_CONFIG, so it must run after
            // Start.
            File.WriteAllText(Environment.GetEnvironmentVariable("EASYBUS_SIM_CONFIG"), param_str_Devices);
        }

        /// <summary>
        /// Hex ID text to the decimal text used as the tree node key: "09000001" becomes
        /// "150994945". Text that is not hex throws FormatException.
        /// </summary>
        static string Key(string param_str_IDNumber)
        {
            return Convert.ToInt32(param_str_IDNumber, 16).ToString();
        }

        /// <summary>A left click on the tree item (key) and the panel it shows; messages are answered with OK.</summary>
        static Control Select(Form1 param_Form, string param_str_Key, string param_str_Panel, System.Collections.Generic.List<string> param_Boxes = null)
        {
            TreeView tree = Program1.Get<TreeView>(param_Form, "EasyBusStruktur");
            // First node with this key anywhere in the tree; a missing key throws
            // IndexOutOfRangeException.
            TreeNode node = tree.Nodes.Find(param_str_Key, true)[0];
            Rectangle bounds = node.Bounds;
            // Left click 2 pixels in from the node's left edge, at half its height, so it lands on
            // the node's text.
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, bounds.X + 2, bounds.Y + bounds.Height / 2, 0);
            System.Collections.Generic.List<string> boxes = Program1.Answering(() =>
            {
                tree.SelectedNode = node;
                // The selection is set first, then click and mouse-up are raised, all inside
                // Answering so every box gets OK.
                Raise(tree, "OnMouseClick", click);
                Raise(tree, "OnMouseUp", click);
            });
            if (param_Boxes != null)
                param_Boxes.AddRange(boxes);
            // Only direct children of Panel2 are searched; null comes back when no panel of that
            // name exists or it is hidden.
            Control[] panel = Program1.Get<SplitContainer>(param_Form, "splitContainer2").Panel2.Controls.Find(param_str_Panel, false);
            return panel.Length > 0 && panel[0].Visible ? panel[0] : null;
        }

        static void Raise(Control param_Control, string param_str_Method, EventArgs param_Args)
        {
            MethodInfo method = null;
            // Walks up the base types until one declares the handler; DeclaredOnly keeps each step
            // to one type. A name no type declares runs type down to null and throws
            // NullReferenceException.
            for (Type type = param_Control.GetType(); method == null; type = type.BaseType)
                method = type.GetMethod(param_str_Method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            method.Invoke(param_Control, new object[] { param_Args });
            // Handles the messages the handler queued before the test reads the result.
            Application.DoEvents();
        }

        static T Find<T>(Control param_Parent, string param_str_Name) where T : Control
        {
            // Searches all descendants, takes the first match and casts it; a missing name throws
            // IndexOutOfRangeException.
            return (T)param_Parent.Controls.Find(param_str_Name, true)[0];
        }

        /// <summary>The user types a value into the field and leaves it.</summary>
        static void Enter(Control param_Field, string param_str_Text)
        {
            param_Field.Text = param_str_Text;
            // Only the text is set; the Leave event follows, as when the user moves on to another
            // field.
            Raise(param_Field, "OnLeave", EventArgs.Empty);
        }

        /// <summary>What the device at the address stores (value, data), read through the bus functions of the program.</summary>
        static double[] Read(short param_i16_Address, EBTransmitFunktion param_Code, double param_dbl_Value, int param_i32_Data = 0)
        {
            short i16_Priority = 0;
            // Opened with 1 as the third argument, like IDAt in Jobs1Tests, and closed after the
            // single call.
            Assert.True(Functions.OpenCom(1, 4800, 1) > 0);
            // Value and data go in by ref and come back as the device answered: value in [0], data
            // in [1].
            Assert.True(Functions.Transmit(param_i16_Address, param_Code, ref i16_Priority, ref param_dbl_Value, ref param_i32_Data) >= 0);
            Functions.CloseCom(1);
            return new double[] { param_dbl_Value, param_i32_Data };
        }
        #endregion

        [Fact]
        public void EB3000Node_ShowsItsChannelAndOutput_LedWrittenToTheNode()
        {
            Form1 form = Start(Head + Temp + Node);
            Control panel = Select(form, Key("09000001"), "vis_EB3000");

            // channel 1 shows the module the node displays there (address 2), output 1 switches on channel 1
            Assert.Equal("01100201", Find<ComboBox>(panel, "cb_ChannelModule0").Text);
            Assert.Equal("1", Find<ComboBox>(panel, "cb_OutputChannel0").Text);
            Assert.False(Find<DigitAnzeige>(panel, "da_ChannelLED1").Enabled);

            // The LED entry of the first channel, taken over on leave.
            Enter(Find<DigitAnzeige>(panel, "da_ChannelLED0"), "3");

            // 0x1100 goes in as the value of the read, and the node's answer comes back in data.
            Assert.Equal(3, Read(508, EBTransmitFunktion.au8_EB3000Parameter, 0x1100)[1]);
            Close(form);
        }

        [Fact]
        public void EB3000Node_NotAnswering_ErrorShownInsteadOfThePanel()
        {
            Form1 form = Start(Head + Temp + Node);
            // The node is removed from the device file after the search. Selecting it then shows a
            // box beginning with "Keine Antwort" and no panel.
            Devices(Head + Temp);
            System.Collections.Generic.List<string> boxes = new System.Collections.Generic.List<string>();

            Assert.Null(Select(form, Key("09000001"), "vis_EB3000", boxes));
            Assert.StartsWith("Keine Antwort", boxes[0]);
            Close(form);
        }

        [Fact]
        public void EB3000Channel_KeepDisplayTimeTicked_RemovedModuleLeavesTheDisplayTime()
        {
            // channel 1 shows the module behind the node, channel 2 Kessel
            Form1 form = Start(Head + Temp + Node.Replace("chan = 2", "chan = 2 1"));
            Control panel = Select(form, Key("09000001"), "vis_EB3000");
            // Both channels get display time 5. The stored number is only checked to be non-zero
            // here, and is compared again at the end.
            Enter(Find<DigitAnzeige>(panel, "da_ChannelDisplayTime0"), "5");
            Enter(Find<DigitAnzeige>(panel, "da_ChannelDisplayTime1"), "5");
            double displayTime = Read(508, EBTransmitFunktion.au8_EB3000Parameter, 0x1400)[1];
            Assert.NotEqual(0, displayTime);

            // ticked while the node is shown, then for the node shown anew
            Program1.Get<ToolStripMenuItem>(form, "HM_EB3000_KeepDisplayTime").PerformClick();
            ComboBox module = Find<ComboBox>(panel, "cb_ChannelModule0");
            // Index 1 of channel 1's module list is committed; any box the change shows is
            // answered OK.
            module.SelectedIndex = 1;
            Program1.Answering(() => Raise(module, "OnSelectionChangeCommitted", EventArgs.Empty));
            // Selecting the converter and then the node again builds the node's panel anew, so the
            // second change is made on a freshly shown node.
            Select(form, "COM1Converter", "vis_EBW");
            module = Find<ComboBox>(Select(form, Key("09000001"), "vis_EB3000"), "cb_ChannelModule1");
            module.SelectedIndex = 1;
            Program1.Answering(() => Raise(module, "OnSelectionChangeCommitted", EventArgs.Empty));

            // After both changes parameter 0x1001 reads 255, and both channels' display times are
            // still the ones written before.
            Assert.Equal(255, Read(508, EBTransmitFunktion.au8_EB3000Parameter, 0x1001)[1]);
            Assert.Equal(displayTime, Read(508, EBTransmitFunktion.au8_EB3000Parameter, 0x1400)[1]);
            Assert.Equal(displayTime, Read(508, EBTransmitFunktion.au8_EB3000Parameter, 0x1401)[1]);
            Close(form);
        }

        [Fact]
        public void EB3000Node_NewNameInMinimalView_TreeShowsTheIDOnly()
        {
            Form1 form = Program1.Start(Head + Temp + Node, Program1.Settings.Replace("<VIEW_SETTINGS>1<", "<VIEW_SETTINGS>0<"));
            Program1.Answering(() => Program1.Get<ToolStripButton>(form, "tbb_ModuleSuchen").PerformClick());
            Control panel = Select(form, Key("09000001"), "vis_EB3000");

            Enter(Find<MaskedTextBox>(panel, "mtb_DeviceDesignator"), "Halle 2");

            // In the minimal view the node's line holds only the ID, three levels below port,
            // transformer and converter.
            Assert.Contains("      09000001", Program1.Tree(form));
            Close(form);
        }

        [Fact]
        public void EB3000Output_DelayOutOfRange_NodeKeepsItsMaximum()
        {
            Form1 form = Start(Head + Temp + Node);
            Control panel = Select(form, Key("09000001"), "vis_EB3000");
            // The output settings are on the second tab.
            Find<TabControl>(panel, "tc_Settings").SelectedIndex = 1;
            DigitAnzeige delay = Find<DigitAnzeige>(panel, "da_OutputDelay0");

            // 12000 raises no box. The field falls back to 9999 and the node stores 9999, read
            // from value rather than data.
            Assert.Empty(Program1.Answering(() => Enter(delay, "12000")));

            Assert.Equal("9999", delay.Text);
            Assert.Equal(9999, Read(508, EBTransmitFunktion.au8_EB3000GetOutputDialTime, 0)[0]);
            Close(form);
        }

        [Fact]
        public void VirtualChannelFunction_ChosenFromItsFile_IsKeptByTheNode()
        {
            Form1 form = Start(Head + Temp + Node);
            Control panel = Select(form, Key("09000001"), "vis_EB3000");
            Find<TabControl>(panel, "tc_Settings").SelectedIndex = 2;
            Control channel = Find<Control>(panel, "vf_VirtualChannel1");
            ComboBox function = Find<ComboBox>(channel, "cb_VirtualChannelFunction");
            // The function names come from the copied eb3vc file, with "Keine Funktion" first.
            Assert.Equal(new object[] { "Keine Funktion", "Differenz" }, new System.Collections.ArrayList(function.Items).ToArray());

            function.SelectedItem = "Differenz";
            Application.DoEvents();
            // Choosing Differenz relabels the parameter fields; the second field gets 5 before
            // Programm is pressed.
            Assert.Equal("Kanal A", Find<Label>(channel, "l_ParameterLabel0").Text);
            Find<DigitAnzeige>(channel, "ParameterInputBoxes1").Text = "5";
            Find<Button>(channel, "b_Programm").PerformClick();

            // shown again when the node is selected anew
            Select(form, "COM1Converter", "vis_EBW");
            panel = Select(form, Key("09000001"), "vis_EB3000");
            channel = Find<Control>(panel, "vf_VirtualChannel1");
            Assert.Equal("Differenz", Find<ComboBox>(channel, "cb_VirtualChannelFunction").Text);
            Assert.Equal("5", Find<DigitAnzeige>(channel, "ParameterInputBoxes1").Text);
            Close(form);
        }

        const string Transformer = "[port 1]\nconverter = 1\nmaster = EBUW232A 1.5\n" + Temp + Relay;

        [Fact]
        public void Transformer_RelayDroppedAsAlarmModule_InvertedAndHighestAddressStored()
        {
            Form1 form = Start(Transformer);
            // The transformer node has the fixed key COM1Transformer; version 1.5 is shown with
            // two decimals.
            Control panel = Select(form, "COM1Transformer", "vis_EBUW232A");
            Assert.Equal("1.50", Find<Label>(panel, "l_EBUWVersion").Text);

            // the relay module is dragged from the tree onto the alarm output module box
            ComboBox alarmModule = Find<ComboBox>(panel, "cb_AlarmOutputModule");
            TreeNode relay = Program1.Get<TreeView>(form, "EasyBusStruktur").Nodes.Find(Key("03000007"), true)[0];
            // The callback gets the dragged data and the allowed effects, drops them on the box
            // through OnDragDrop, and reports Move back.
            DragAndDropHelper.WithImageCursor.StartDragging(relay, null, (data, effects) =>
            {
                Raise(alarmModule, "OnDragDrop", new DragEventArgs(new DataObject(data), 0, 0, 0, effects, DragDropEffects.None));
                return DragDropEffects.Move;
            });
            Assert.Equal("Alarm", Find<MaskedTextBox>(panel, "mtb_DeviceDesignator").Text);
            // The transformer is read at address 254: the read with value 1 gives 2, the relay's
            // address, and code 208 gives 2 as well.
            Assert.Equal(2, Read(254, EBTransmitFunktion.Read, 1)[1]);
            Assert.Equal(2, Read(254, (EBTransmitFunktion)208, 0)[1]);
            // Choosing index 1 and closing the drop-down sets the value read with 1 back to 0.
            alarmModule.SelectedIndex = 1;
            Raise(alarmModule, "OnDropDownClosed", EventArgs.Empty);
            Assert.Equal(0, Read(254, EBTransmitFunktion.Read, 1)[1]);

            // Ticking invert is stored at once: the value read with 4 becomes 1.
            Find<CheckBox>(panel, "cb_AlarmAusgangInvertiert").Checked = true;
            Assert.Equal(1, Read(254, EBTransmitFunktion.Read, 4)[1]);

            // Alt+Shift+1 on the box shows the highest address, Enter there sets it
            Raise(alarmModule, "OnKeyDown", new KeyEventArgs(Keys.D1 | Keys.Alt | Keys.Shift));
            DigitAnzeige highest = Find<DigitAnzeige>(panel, "da_Modul");
            highest.Text = "5";
            Raise(highest, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            Assert.Equal(5, Read(254, (EBTransmitFunktion)208, 0)[1]);
            Assert.Equal("5", Find<Label>(panel, "l_Module").Text);
            Close(form);
        }

        [Fact]
        public void Transformer_NotAnswering_ErrorShown()
        {
            Form1 form = Start(Transformer);
            // "none" replaces the master after the search. The panel still comes up after the
            // error box, with the invert box unticked.
            Devices(Transformer.Replace("EBUW232A 1.5", "none"));
            System.Collections.Generic.List<string> boxes = new System.Collections.Generic.List<string>();

            Control panel = Select(form, "COM1Transformer", "vis_EBUW232A", boxes);

            Assert.StartsWith("Keine Antwort", boxes[0]);
            Assert.False(Find<CheckBox>(panel, "cb_AlarmAusgangInvertiert").Checked);
            Close(form);
        }

        [Fact]
        public void Converter_ShowsPortAndBusPower_ChosenTypeKeptByThePort()
        {
            Form1 form = Start(Head + Temp + Node);
            Control panel = Select(form, "COM1Converter", "vis_EBW");
            // converter = 1 shows as EBW1/64/240, and the port and bus power labels follow it.
            Assert.Equal("EBW1/64/240", Find<ComboBox>(panel, "cb_ConverterType").Text);
            Assert.Equal("COM1", Find<Label>(panel, "l_ComPort").Text);
            Assert.Equal("2.0", Find<Label>(panel, "l_BusPower").Text);

            ComboBox types = Find<ComboBox>(panel, "cb_ConverterType");
            types.SelectedItem = "EBW64E";
            // Committing the selection stores the type; after leaving for a module panel and
            // coming back, EBW64E is still shown.
            Raise(types, "OnSelectionChangeCommitted", EventArgs.Empty);

            Select(form, Key("01000123"), "vis_EasybusModule");
            panel = Select(form, "COM1Converter", "vis_EBW");
            Assert.Equal("EBW64E", Find<ComboBox>(panel, "cb_ConverterType").Text);
            Close(form);
        }

        [Fact]
        public void RelayModule_AlarmModeAndInvertedRelays_StoredInTheModule()
        {
            Form1 form = Start(Head + Temp + Relay);
            Control panel = Select(form, Key("03000007"), "vis_EBBxOut");
            // relays = 4 gives the EBB 4 OUT type and one toggle button per relay, the fourth at
            // index 3.
            Assert.Equal("EBB 4 OUT", Find<Label>(panel, "l_ModuleType").Text);
            Assert.NotNull(Find<Button>(panel, "bar_ToggleRelayState3"));

            // alarm module: one relay is kept for the alarm
            Find<CheckBox>(panel, "cb_SchaltModul").Checked = false;
            // Unticking switch mode and ticking invert are each written to the module. The
            // settings then read back as 2, the type turns EBB OUT and the fourth relay's button
            // goes away.
            Find<CheckBox>(panel, "cb_InvertRelais").Checked = true;

            Assert.Equal(2, Read(2, EBTransmitFunktion.EBBOUT_SETTINGS_READ, 0)[1]);
            Assert.Equal("EBB OUT", Find<Label>(panel, "l_ModuleType").Text);
            Assert.Empty(panel.Controls.Find("bar_ToggleRelayState3", true));
            Close(form);
        }

        [Fact]
        public void RelayModule_Gone_MismatchShownInsteadOfThePanel()
        {
            Form1 form = Start(Head + Temp + Relay);
            // The relay is dropped from the device file after the search; the first box names its
            // ID and no panel is shown.
            Devices(Head + Temp);
            System.Collections.Generic.List<string> boxes = new System.Collections.Generic.List<string>();

            Assert.Null(Select(form, Key("03000007"), "vis_EBBxOut", boxes));
            Assert.Contains("03000007", boxes[0]);
            Close(form);
        }

        const string Gia = "[device]\nkind = gia20eb id = 0x02000300 address = 2 name = Pegel p = 5:1 6:0 7:1000 11:1 15:250 16:200\n";

        [Fact]
        public void GIA20EB_ShowsItsSettings_NameWrittenToTheModuleAndTheTree()
        {
            Form1 form = Start(Head + Temp + Gia);
            Control panel = Select(form, Key("02000300"), "vis_GIA20EB");
            Control output1 = Find<Control>(panel, "uc_Ausgang1");
            // The first output's turn-on point is shown with one decimal.
            Assert.Equal("25.0", Find<DigitAnzeige>(output1, "da_EinschaltPunkt").Text);
            // the editor's column of the output table has room
            TableLayoutPanel outputs = Find<TableLayoutPanel>(Find<Control>(panel, "uc_Ausgänge"), "tableLayoutPanel1");
            // The column holding the first output's editor must be wider than zero.
            Assert.True(outputs.GetColumnWidths()[outputs.GetColumn(output1)] > 0);
            TextBox name = Find<TextBox>(panel, "tb_ModulName");
            Assert.Equal("Pegel", name.Text);

            // The new name reaches the module, read back through GetDeviceDesignator at address 2,
            // and also the tree line three levels deep.
            Enter(name, "Tank");

            string str_Name;
            Assert.True(Functions.OpenCom(1, 4800, 1) > 0);
            Functions.GetDeviceDesignator(2, out str_Name);
            Functions.CloseCom(1);
            Assert.Equal("Tank", str_Name);
            Assert.Contains("      02000300 - Tank", Program1.Tree(form));
            Close(form);
        }

        [Fact]
        public void GIA20EB_TurnOnPointAboveTheDisplayRange_KeptAtItsEnd()
        {
            Form1 form = Start(Head + Temp + Gia);
            Control panel = Select(form, Key("02000300"), "vis_GIA20EB");
            DigitAnzeige turnOn = Find<DigitAnzeige>(Find<Control>(panel, "uc_Ausgang1"), "da_EinschaltPunkt");

            // 150.0 is above the display range: the module stores 1000 (read with value 15) and
            // the field shows 100.0.
            Enter(turnOn, "150.0");

            Assert.Equal(1000, Read(2, EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information, 15)[1]);
            Assert.Equal("100.0", turnOn.Text);
            Close(form);
        }

        [Fact]
        public void GIA20EB_OutputMode_WrittenToTheModule_SecondOutputShown()
        {
            Form1 form = Start(Head + Temp + Gia);
            Control panel = Select(form, Key("02000300"), "vis_GIA20EB");
            TableLayoutPanel outputs = Find<TableLayoutPanel>(Find<Control>(panel, "uc_Ausgänge"), "tableLayoutPanel1");
            // The mode box is at column 0, row 0; row 2 holds no control until mode 3 is chosen.
            ComboBox mode = (ComboBox)outputs.GetControlFromPosition(0, 0);
            Assert.Null(outputs.GetControlFromPosition(0, 2));

            // Picks the item whose text starts with "3"; if several match, the last one wins.
            foreach (object item in mode.Items)
                if (item.ToString().StartsWith("3"))
                    mode.SelectedItem = item;
            Application.DoEvents();

            // The value read with 11 becomes 2, and uc_Ausgang2 appears in row 2.
            Assert.Equal(2, Read(2, EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information, 11)[1]);
            Assert.Equal("uc_Ausgang2", outputs.GetControlFromPosition(0, 2).Name);
            Close(form);
        }

        /// <summary>The user presses the button of the PK user table and waits for the module; returns the table's grid.</summary>
        static DataGridView Table(Control param_Table, string param_str_Button)
        {
            // Waits up to 100 steps of 50 ms, about five seconds, for the table control to be
            // enabled again, handling messages meanwhile. If it is still disabled, the test fails.
            Find<Button>(param_Table, param_str_Button).PerformClick();
            for (int i = 0; i < 100 && !param_Table.Enabled; i++)
            {
                System.Threading.Thread.Sleep(50);
                Application.DoEvents();
            }
            Assert.True(param_Table.Enabled);
            return Find<DataGridView>(param_Table, "dgv_TabellenAnsicht");
        }

        const string GiaPK = "[device]\nkind = gia20eb-pk id = 0x02000300 address = 2 name = Pegel p = 5:1 6:0 7:1000 11:1 table = 0:0 100:500 200:1000\n";

        [Fact]
        public void GIA20EB_PK_UserTableReadFromTheModule()
        {
            Form1 form = Start(Head + Temp + GiaPK);
            Control table = Find<Control>(Select(form, Key("02000300"), "vis_GIA20EB"), "uc_UserTabelle");

            DataGridView grid = Table(table, "btn_TabelleEinlesen");

            // Second row, second column, as the grid formats it.
            Assert.Equal("50", grid.Rows[1].Cells[1].FormattedValue.ToString());
            Close(form);
        }

        [Fact]
        public void GIA20EB_PK_EditedOutputValue_ProgrammedIntoTheModule()
        {
            Form1 form = Start(Head + Temp + GiaPK);
            Control table = Find<Control>(Select(form, Key("02000300"), "vis_GIA20EB"), "uc_UserTabelle");
            DataGridView grid = Table(table, "btn_TabelleEinlesen");

            grid.CurrentCell = grid.Rows[1].Cells[1];
            // BeginEdit(true) opens the editor with its text selected, and EndEdit commits 60 to
            // the cell before the table is programmed.
            Assert.True(grid.BeginEdit(true));
            grid.EditingControl.Text = "60";
            grid.EndEdit();
            Table(table, "btn_TabelleProgrammieren");

            // read anew from the module
            Assert.Equal("60", Table(table, "btn_TabelleEinlesen").Rows[1].Cells[1].FormattedValue.ToString());
            Close(form);
        }

        [Fact]
        public void SystemInformation_ShowsTheVersions_LoggingTakenOver()
        {
            Form1 form = Program1.Start(Head + Temp);
            string versions = null;
            // The timer answers the system information dialog, which the menu item shows modally.
            // It stops itself at the first visible InfoPanel, so the dialog is handled only once.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    foreach (Form dialog in Application.OpenForms)
                    {
                        if (dialog is InfoPanel.InfoPanel && dialog.Visible)
                        {
                            timer.Stop();
                            versions = Find<TextBox>(dialog, "tb_Versionen").Text;
                            Find<CheckBox>(dialog, "cb_ActivateLogging").Checked = true;
                            Find<Button>(dialog, "but_DebugInformation").PerformClick();
                            // Setting DialogResult closes the dialog, so break leaves the loop
                            // over OpenForms, which that close changes.
                            dialog.DialogResult = DialogResult.OK;
                            break;
                        }
                    }
                };
                timer.Start();
                Program1.Get<ToolStripMenuItem>(form, "HM_HelpSystemInformation").PerformClick();
            }

            // The version text lists the driver by its file name and the program with its version.
            Assert.Contains("EASYB32E.dll\tVersion: 1.6.5.0", versions);
            Assert.Contains("EASYBus-Configurator\tVersion: ", versions);
            // Both the logging tick and the debug button take effect: one shows in the status bar
            // text, the other in the form's LoggingEnabled field.
            Assert.Equal("DigitAnzeige Debugging enabled", Program1.Get<ToolStripStatusLabel>(form, "l_Progress").Text);
            Assert.True(Program1.Get<bool>(form, "LoggingEnabled"));
            Close(form);
        }
    }
}
