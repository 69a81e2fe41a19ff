/*
 * Tests that start the configurator form as the application's Main does and check what it takes
 * from a stored device list and from the simulated bus. The private Start helper writes a per-test
 * list file and a device file into a fresh temporary folder and points the environment at them. It
 * then builds and shows Form1; each test reads menus, the port box or the device tree through
 * Program1's helpers. Restore must follow every Start, because Start swaps XDG_DATA_HOME in a
 * static field and Restore puts it back.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EasybusKonfigurator;
using Xunit;

namespace EASYBUSKonfigurator.Tests
{
    /// <summary>
    /// The start as Main runs it (new Form1, shown), with the program data installed as start.sh
    /// does (Program1), a device file of two ports and a stored list of the test's own.
    /// </summary>
    [Collection("Bus")]
    public class StartTests
    {
        [Fact]
        public void Start_TakesLanguagePortAndLayoutFromTheStoredList()
        {
            // Language 0 becomes 1 in the settings, so the visible menu texts asserted below are
            // that language's. The device file lists port 2 before port 5, so the port box is
            // expected to hold COM2 then COM5.
            Form1 form = Start("", "<UMWANDLER_VORHANDEN>NEIN</UMWANDLER_VORHANDEN>", Program1.Settings.Replace("<LANGUAGE>0", "<LANGUAGE>1"),
                               "[port 2]\nconverter = 6\n[device]\nkind = rh id = 0x01100201 address = 1\n");
            try
            {
                Assert.Equal("EASYBus-Configurator", form.Text);
                Assert.Equal(new[] { "System", "Settings", "View", "Help" },
                             Program1.Get<MenuStrip>(form, "menuStrip1").Items.Cast<ToolStripItem>().Where(i => i.Available).Select(i => i.Text));
                ToolStripComboBox ports = Program1.Get<ToolStripComboBox>(form, "HM_EinstellungenCOMPortSelection");
                Assert.Equal(new object[] { "COM2", "COM5" }, ports.Items.Cast<object>());
                // COM5 is chosen because it is the stored list's port, not because it is first in
                // the box.
                Assert.Equal("COM5", ports.SelectedItem);
                // Only COM5's branch is expected, with Kessel's stored ID 16777507 shown as
                // hexadecimal 01000123; the rh device on port 2 does not appear.
                Assert.Equal(new[] { "COM5", "  EBW2", "    01000123 - Kessel" }, Program1.Tree(form));
            }
            finally
            {
                Restore(form);
            }
        }

        [Fact]
        public void Start_NoComPort_StartsWithTheStoredSettings_PortChosenLater()
        {
            // This test calls Program1.Start rather than the local Start, so Restore is not called
            // and it ends with a plain Dispose.
            Form1 form = Program1.Start("");

            Assert.Equal(Program1.Label("HM_Einstellungen"), Program1.Get<ToolStripMenuItem>(form, "HM_Einstellungen").Text);
            ToolStripComboBox ports = Program1.Get<ToolStripComboBox>(form, "HM_EinstellungenCOMPortSelection");
            Assert.Empty(ports.Items);

            // the adapter is plugged in after the start
            File.WriteAllText(Environment.GetEnvironmentVariable("EASYBUS_SIM_CONFIG"), "[port 3]\nconverter = 6\n[device]\nkind = temp id = 0x01000123 address = 1 name = Kessel\n");
            // The protected OnDropDown is invoked through reflection, as opening the list would
            // invoke it. The COM3 selection that follows depends on the list having been refilled
            // from the device file written just above.
            typeof(ToolStripComboBox).GetMethod("OnDropDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(ports, new object[] { EventArgs.Empty });
            ports.SelectedItem = "COM3";
            typeof(ToolStripComboBox).GetMethod("OnDropDownClosed", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(ports, new object[] { EventArgs.Empty });
            // The module search click runs inside Program1.Answering rather than being clicked
            // directly.
            Program1.Answering(() => Program1.Get<ToolStripButton>(form, "tbb_ModuleSuchen").PerformClick());

            Assert.Contains("    01000123 - Kessel", Program1.Tree(form));
            form.Dispose();
        }

        /// <summary>
        /// Form1 started on a stored list of one port (COM5 with Kessel) whose program information,
        /// transformer part and settings are given, with the devices of other ports before COM5's;
        /// the caller calls Restore.
        /// </summary>
        static Form1 Start(string param_str_Information, string param_str_Transformer, string param_str_Settings = Program1.Settings, string param_str_OtherPorts = "")
        {
            // A fresh GUID folder per call keeps each test's list and device file apart.
            Program1.Label("Help");
            string home = Path.Combine(Path.GetTempPath(), "easybus-start-" + Guid.NewGuid());
            string list = Path.Combine(home, "{08B2EFFD-6CAD-45B8-829F-F5649E195CB0}", "EASYBus-Configurator", "XML_DATA");
            Directory.CreateDirectory(list);
            // Any 1 that closes a tag starting with SELECTED becomes 5, so the stored selection
            // matches SCHNITTSTELLEN_NUMMER 5. The stored bus holds one module, Kessel at address
            // 1.
            File.WriteAllText(Path.Combine(list, "List.XML"), "<EG_EB><PROGRAMM_INFORMATION>" + param_str_Information + "</PROGRAMM_INFORMATION><PROGRAMM_SETTINGS>" +
                param_str_Settings.Replace(">1</SELECTED", ">5</SELECTED") + "</PROGRAMM_SETTINGS>" +
                "<SCHNITTSTELLE><SCHNITTSTELLEN_NAME>COM5</SCHNITTSTELLEN_NAME><SCHNITTSTELLEN_INDEX>0</SCHNITTSTELLEN_INDEX>" +
                "<SCHNITTSTELLEN_NUMMER>5</SCHNITTSTELLEN_NUMMER><SCHNITTSTELLEN_BAUDRATE>4800</SCHNITTSTELLEN_BAUDRATE>" +
                "<UMWANDLER>" + param_str_Transformer + "<PEGELWANDLER><PEGELWANDLER_NAME>EBW1/2/3/64/240</PEGELWANDLER_NAME>" +
                "<PEGELWANDLER_TYPE>6</PEGELWANDLER_TYPE><PEGELWANDLER_DELAYTIME>0</PEGELWANDLER_DELAYTIME><PEGELWANDLER_KEY>CONVERTER</PEGELWANDLER_KEY>" +
                "<BUSSTRUKTUR><KNOTEN_ANZAHL>0</KNOTEN_ANZAHL><MODUL_ANZAHL>1</MODUL_ANZAHL><MODUL><MODUL_ID>16777507</MODUL_ID>" +
                "<MODUL_ADRESSE>1</MODUL_ADRESSE><MODUL_TYPE>EB-T</MODUL_TYPE><MODUL_KEY>T</MODUL_KEY><MODUL_NAME>Kessel</MODUL_NAME>" +
                "<MODUL_VERSION>1.0</MODUL_VERSION><MODUL_MESSART>1</MODUL_MESSART><MODUL_MESSEINHEIT>1</MODUL_MESSEINHEIT></MODUL>" +
                "</BUSSTRUKTUR></PEGELWANDLER></UMWANDLER></SCHNITTSTELLE></EG_EB>");
            // The other ports' sections come first, so they are listed before port 5 in the device
            // file.
            File.WriteAllText(Path.Combine(home, "devices.conf"), param_str_OtherPorts + "[port 5]\nconverter = 6\n[device]\nkind = temp id = 0x01000123 address = 1 name = Kessel\n");
            Environment.SetEnvironmentVariable("EASYBUS_SIM_CONFIG", Path.Combine(home, "devices.conf"));
            // The previous value is kept for Restore. The list path built above lies under the new
            // value, which the form is expected to read it from.
            priv_str_JobsHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            Form1 form = new Form1();
            form.Show();
            // Lets the messages queued by Show run before the caller asserts on the form.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Holds one saved value, so each Start has to be matched by its Restore before the next
        /// Start; the Bus collection runs these tests one at a time.
        /// </summary>
        static string priv_str_JobsHome;

        static void Restore(Form1 param_Form)
        {
            // Dispose, not Close: closing saves the list and ends the process.
            param_Form.Dispose();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", priv_str_JobsHome);
        }

        [Fact]
        public void Start_StoredListOfOtherLibraries_LayoutStillRead()
        {
            // The program information names two entries with their versions; the tree is still
            // expected to be read from the same bus layout.
            Form1 form = Start("<EASYBus-Configurator>Version: 1.0.0.0</EASYBus-Configurator><OldHelper>Version: 1.0.0.0</OldHelper>", "<UMWANDLER_VORHANDEN>NEIN</UMWANDLER_VORHANDEN>");
            try
            {
                Assert.Equal(new[] { "COM5", "  EBW2", "    01000123 - Kessel" }, Program1.Tree(form));
            }
            finally
            {
                Restore(form);
            }
        }

        [Fact]
        public void Start_StoredTransformerOfWholeVersion_KeepsItsVersion()
        {
            // With a transformer marked present and version 2, the first port's TransformerVersion
            // must come out as exactly 2.
            Form1 form = Start("", "<UMWANDLER_VORHANDEN>JA</UMWANDLER_VORHANDEN><UMWANDLER_NAME>EBUW232A</UMWANDLER_NAME>" +
                                   "<UMWANDLER_VERSION>2</UMWANDLER_VERSION><UMWANDLER_KEY>EBUW</UMWANDLER_KEY>");
            try
            {
                Assert.Equal(2, Program1.Get<cl_EasyBusStruktur>(form, "EasyBusStruktur").ComPorts[0].TransformerVersion);
            }
            finally
            {
                Restore(form);
            }
        }
    }
}
