/*
 * Exercises the EASYBUSModule classes end to end through the Functions port calls, and every
 * expected value on the bus comes from the device file written in the static constructor. Each
 * test opens port 1 at 4800 with OpenCom, requires a positive result, and closes the port in a
 * finally block so the next test can open it again. Writes are checked by reading back, often
 * through a fresh object or a later read. The out and ref parameters show what the device handed
 * back. Two GIA20EB tests start background work and wait for its finished event before asserting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EASYBUSCommands;
using EASYBUSFunctions;
using EASYBUSModule;
using Xunit;

namespace EASYBUSModule.Tests
{
    /// <summary>
    /// The models against the stand-in driver, on a bus described by a device file of its own.
    /// </summary>
    public class ModelTests
    {
        /// <summary>
        /// Port number passed to every OpenCom and CloseCom call; it matches the [port 1] section
        /// of the device file, and the numeric addresses used below match the address entries
        /// there.
        /// </summary>
        const short Port = 1;

        /// <summary>
        /// A static constructor runs once, before the first test of the class, so the file exists
        /// and the environment variable is set before any OpenCom call; the variable is
        /// process-wide, so every test in the process sees the same file.
        /// </summary>
        static ModelTests()
        {
            string file = Path.Combine(Path.GetTempPath(), "easybus-module-tests.conf");
            // WriteAllText replaces any earlier copy in the temp folder, so each run starts from
            // these lines and not from what an earlier run stored; the 90 in the alarm entry and
            // the 120 in the display entry of address 1 are the values the first test expects.
            File.WriteAllText(file,
                "[port 1]\nconverter = 1\n" +
                "[device]\nkind = temp id = 0x01000123 address = 1 display = 0 120 1 alarm = 10 90 5 unit = 1\n" +
                "[device]\nkind = relay id = 0x03000007 address = 2 relays = 4\n" +
                "[device]\nkind = gia20eb-pk id = 0x02000300 address = 3 p = 5:1 6:0 7:1000\n" +
                "[device]\nkind = gia20eb-pk id = 0x02000301 address = 4 p = 0:0 1:0 5:1\n" +
                "[device]\nkind = gia20eb-pk id = 0x02000302 address = 5 p = 5:1\n" +
                "[device]\nkind = gia20eb id = 0x02000303 address = 6\n" +
                "[device]\nkind = eb3000 id = 0x09000001 address = 508\n" +
                "[device]\nkind = temp id = 0x01000124 address = 7 display = 0 120 1\n" +
                "[device]\nkind = gia20eb id = 0x02000304 address = 8\n");
            Environment.SetEnvironmentVariable("EASYBUS_SIM_CONFIG", file);
        }

        [Fact]
        public void ModuleProperty_IsReadAndWritten_NotSupportedMakesItUnreadable()
        {
            Assert.True(Functions.OpenCom(Port, 4800, 1) > 0);
            try
            {
                cl_Module module = new cl_Module(0x01000123, 1);
                double max;
                Assert.Equal(0, module.GetAlarmMax(out max));
                Assert.Equal(90, max);
                max = 80;
                Assert.Equal(0, module.SetAlarmMax(ref max));
                // above the display range: the device keeps its limit and hands it back
                double tooHigh = 500;
                // The rejected 500 comes back as 120, the top of the display entry for this
                // device, along with the return code -44.
                Assert.Equal(-44, module.SetAlarmMax(ref tooHigh));
                Assert.Equal(120, tooHigh);
                double min = 5;
                Assert.Equal(0, module.SetDisplayValueMin(ref min));
                short unit = 2;
                Assert.Equal(0, module.SetDisplayMeasurementUnit(ref unit));

                // A new object reads the device afresh, so these checks show what was stored: the
                // alarm max is 120, not the 80 written earlier, because the rejected write left
                // the device at the limit it handed back.
                cl_Module again = new cl_Module(0x01000123, 1);
                Assert.Equal(0, again.GetAlarmMax(out max));
                Assert.Equal(120, max);
                Assert.Equal(0, again.GetDisplayValueMin(out min));
                Assert.Equal(5, min);
                Assert.Equal(0, again.GetDisplayMeasurementUnit(out unit));
                Assert.Equal(2, unit);

                // a relay module has no alarm limits
                cl_Module relay = new cl_Module(0x03000007, 2);
                // Reading an alarm limit from the relay module returns -38; after that the
                // property is marked neither readable nor writeable, and a second read still
                // returns -38.
                Assert.Equal(-38, relay.GetAlarmMin(out min));
                Assert.False(relay.AlarmMin.IsReadable);
                Assert.False(relay.AlarmMin.IsWriteable);
                Assert.Equal(-38, relay.GetAlarmMin(out min));
            }
            finally
            {
                Functions.CloseCom(Port);
            }
        }

        [Fact]
        public void ModuleDisplayRange_OutOfRange_KeepsTheLimitTheDeviceHandsBack()
        {
            Assert.True(Functions.OpenCom(Port, 4800, 1) > 0);
            try
            {
                // beyond the measuring range (-50 to 150) the device keeps its limit and hands it back
                cl_Module module = new cl_Module(0x01000124, 7);
                // -500 lies below -50, so the call returns -44 and min is overwritten with -50.
                double min = -500;
                Assert.Equal(-44, module.SetDisplayValueMin(ref min));
                Assert.Equal(-50, min);
                // Same rule through the property path: Value is set directly, SetValueViaEasyBus
                // sends it to the node's address, and on rejection Value becomes 150.
                module.DisplayValueMax.Value = 500;
                Assert.Equal(-44, module.DisplayValueMax.SetValueViaEasyBus(module.Address));
                Assert.Equal(150, module.DisplayValueMax.Value);
            }
            finally
            {
                Functions.CloseCom(Port);
            }
        }

        [Fact]
        public void EB3000_DisplayChannelAssigned_OutputPointsWritten()
        {
            // The node and module objects are built and linked before the port is opened; both
            // attach calls are made with the same module.
            cl_EB3000 node = new cl_EB3000(0x09000001, 508, "Halle", "EB3000");
            cl_Module module = new cl_Module(0x01000123, 1);
            node.AttachModuleToEB3000(module);
            node.AttatchModule(module.ID_Number);
            Assert.True(Functions.OpenCom(Port, 4800, 1) > 0);
            try
            {
                // AddModuleToChannel is expected to return 1 here, not 0; the channel read
                // afterwards confirms that channel 3 now holds the module's ID.
                Assert.Equal(1, node.AddModuleToChannel(module.ID_Number, 3));
                Assert.Equal(0, node.ReadChannelInformation(3));
                Assert.Equal(module.ID_Number, node.Channels[3].ModuleID);

                // Output 2 is read before it is changed and read again at the end, so the asserted
                // channel and points come from the device and not from the values just assigned.
                node.ReadOutputInformation(2);
                Assert.Equal(0, node.AddModuleToOutput(3, 2));
                node.Outputs[2].TurnOnPoint.Value = 30;
                Assert.Equal(0, node.Outputs[2].TurnOnPoint.SetValueViaEasyBus(node.Address));
                node.Outputs[2].TurnOffPoint.Value = 25;
                Assert.Equal(0, node.Outputs[2].TurnOffPoint.SetValueViaEasyBus(node.Address));

                node.ReadOutputInformation(2);
                Assert.Equal(3, node.Outputs[2].Channel);
                Assert.Equal(30, node.Outputs[2].TurnOnPoint.Value);
                Assert.Equal(25, node.Outputs[2].TurnOffPoint.Value);
            }
            finally
            {
                Functions.CloseCom(Port);
            }
        }

        [Fact]
        public void EB3000_ValuesOfAnEarlierChannelAndOutput_GoToThatChannelAndOutput()
        {
            cl_EB3000 node = new cl_EB3000(0x09000001, 508, "Halle", "EB3000");
            Assert.True(Functions.OpenCom(Port, 4800, 1) > 0);
            try
            {
                // all channels and outputs read, then values of the first ones written
                node.ReadChannelInformation();
                // Index 20 is written after a read of all channels, and the later single read of
                // channel 20 checks that the value reached that channel; only a non-negative
                // result is required for this write.
                node.Channels[20].LED.Value = 2;
                Assert.True(node.Channels[20].LED.SetValueViaEasyBus(node.Address) >= 0);
                node.ReadOutputInformation();
                // Output 0 is bound to channel 5 before its turn-on point is set to 40.
                Assert.Equal(0, node.AddModuleToOutput(5, 0));
                node.Outputs[0].TurnOnPoint.Value = 40;
                Assert.Equal(0, node.Outputs[0].TurnOnPoint.SetValueViaEasyBus(node.Address));

                node.ReadChannelInformation(20);
                Assert.Equal(2, node.Channels[20].LED.Value);
                node.ReadOutputInformation(0);
                Assert.Equal(40, node.Outputs[0].TurnOnPoint.Value);
            }
            finally
            {
                Functions.CloseCom(Port);
            }
        }

        [Fact]
        public void Names_AGivenNameIsWritten_AFailedWriteKeepsTheNameBefore()
        {
            cl_EB3000 node = new cl_EB3000(0x09000001, 508, "Halle", "EB3000");
            cl_SubModule module = new cl_SubModule(0x01000123, 1);
            string name;
            Assert.True(Functions.OpenCom(Port, 4800, 1) > 0);
            try
            {
                // the name a restored layout hands on
                node._str_ModuleName = "Halle 3";
                // With the port open, assigning _str_ModuleName is expected to be enough for the
                // device at address 508 to report "Halle 3".
                Functions.GetDeviceDesignator(508, out name);
                Assert.Equal("Halle 3", name);
            }
            finally
            {
                Functions.CloseCom(Port);
            }

            // the port is closed, so neither write reaches the device
            node.ModuleName = "Halle 4";
            // The write through ModuleName failed, so the property still reads "Halle 3";
            // SetModuleName reports its failure with a negative result.
            Assert.Equal("Halle 3", node.ModuleName);
            name = "Kessel 9";
            Assert.True(module.SetModuleName(ref name) < 0);

            Assert.True(Functions.OpenCom(Port, 4800, 1) > 0);
            try
            {
                // After reopening, the same two writes succeed and are read back through
                // GetDeviceDesignator at addresses 508 and 1.
                node.ModuleName = "Halle 4";
                Functions.GetDeviceDesignator(508, out name);
                Assert.Equal("Halle 4", name);
                name = "Kessel 9";
                Assert.Equal(0, module.SetModuleName(ref name));
                Functions.GetDeviceDesignator(1, out name);
                Assert.Equal("Kessel 9", name);
            }
            finally
            {
                Functions.CloseCom(Port);
            }
        }

        /// <summary>
        /// Builds a GIA20EB, stores port settings on it, and opens the port only for the
        /// information read. Tests that use the returned object then call its Set and Get methods
        /// without opening the port themselves and still expect 0.
        /// </summary>
        static GIA20EB Gia(int id, short address)
        {
            GIA20EB gia = new GIA20EB(id, address);
            gia.PortSettings(Port, 4800, 1);
            Assert.True(Functions.OpenCom(Port, 4800, 1) > 0);
            gia.GetGIA20Information();
            Functions.CloseCom(Port);
            return gia;
        }

        [Fact]
        public void GIA20EB_ParametersAreReadAndSet()
        {
            GIA20EB gia = Gia(0x02000300, 3);
            Assert.Equal(uc_GIA20EB_Einstellungen.e_GIA_GeräteType.GIA20EB_PK, gia.GeräteType);
            short dp = 2;
            Assert.Equal(0, gia.SetDecimalPointPosition(ref dp));
            Assert.Equal(2, dp);
            // Two decimals give an output factor of 0.01.
            Assert.Equal(0.01, gia.AusgangsWertFaktor);
            // on the PK type the device's input 2 is shown as 12
            int input = 12;
            Assert.Equal(0, gia.SetInput(ref input));
            Assert.Equal(12, input);
            // a switching point is held inside the display range
            int point = 12000;
            // 12000 lies above the display range of this device, so it comes back as 1000 while
            // the call still returns 0, not an error code.
            Assert.Equal(0, gia.SetMaxOutputValue(ref point, 1));
            Assert.Equal(1000, point);
            // The changes set SettingsChanged; SaveSettingsAndReset must return a non-negative
            // value and clears the flag.
            Assert.True(gia.SettingsChanged);
            Assert.True(gia.SaveSettingsAndReset() >= 0);
            Assert.False(gia.SettingsChanged);
        }

        [Fact]
        public void GIA20EBSwitchingOutput_PointAndDelayKeepTheDeviceDecimals()
        {
            GIA20EB gia = Gia(0x02000304, 8);
            short dp = 2;
            Assert.Equal(0, gia.SetDecimalPointPosition(ref dp));
            GIA20EB.cl_GIA20EB_SwitchingOutput output = new GIA20EB.cl_GIA20EB_SwitchingOutput(8, 1);
            double on = 12.5;
            double delay = 1.2;
            Assert.True(Functions.OpenCom(Port, 4800, 1) > 0);
            try
            {
                // With two decimals, 12.5 is stored as raw 1250 and the delay 1.2 as raw 120, as
                // the reads after closing show; on itself keeps 12.5.
                Assert.Equal(0, output.SetTurnOnPoint(ref on));
                Assert.Equal(0, output.SetOutputDelay(ref delay));
            }
            finally
            {
                Functions.CloseCom(Port);
            }
            Assert.Equal(12.5, on);
            int raw;
            Assert.Equal(0, gia.GetMinOutputValue(out raw, 1));
            Assert.Equal(1250, raw);
            Assert.Equal(0, gia.GetVerzögerungsValue(out raw, 1));
            Assert.Equal(120, raw);

            // with one decimal the same raw 1250 reads as 125.0
            dp = 1;
            Assert.Equal(0, gia.SetDecimalPointPosition(ref dp));
            Assert.True(Functions.OpenCom(Port, 4800, 1) > 0);
            try
            {
                // Read back under one decimal, the same raw 1250 gives 125, so scaling uses the
                // current decimal point and not the one in force when the value was written.
                Assert.Equal(0, output.GetTurnOnPoint(out on));
            }
            finally
            {
                Functions.CloseCom(Port);
            }
            Assert.Equal(125, on);
        }

        [Fact]
        public void GIA20EB_UserTableProgrammedAndReadInBackground()
        {
            GIA20EB gia = Gia(0x02000301, 4);
            short dp;
            Assert.Equal(0, gia.GetDecimalPointPosition(out dp));
            List<object[]> pairs = new List<object[]>();
            // AutoResetEvent resets after each successful wait, so the second WaitOne waits for
            // the second background task and not the first.
            AutoResetEvent finished = new AutoResetEvent(false);
            // The sender carries each table pair as an object array; pairs is locked because the
            // handler may run on a different thread from the test.
            gia.evh_ReceivedGIA20EBPKTablePair += (s, e) => { lock (pairs) pairs.Add((object[])s); };
            gia.evh_BackgroundTaskFinished += (s, e) => finished.Set();

            var table = new[] {
                new uc_GIA20EPPK_DataGrid.cl_GIA20EBUserWerteTabelleDataSource(0, -10),
                new uc_GIA20EPPK_DataGrid.cl_GIA20EBUserWerteTabelleDataSource(10, 100) };
            // Two points, 0 to -10 and 10 to 100, are sent for the 0 to 10 V input; WaitOne gives
            // up after 30 seconds, and the assert then fails.
            gia.SetTableValues(table, e_GIA20EB_Sens.Normsignal_Spannung_0_10V);
            Assert.True(finished.WaitOne(30000));
            int high;
            // The top display value 100 reads back as raw 1000.
            Assert.Equal(0, gia.GetDisplayHigh(out high));
            Assert.Equal(1000, high);

            gia.GetTableValues(e_GIA20EB_Sens.Normsignal_Spannung_0_10V);
            Assert.True(finished.WaitOne(30000));
            // Reading the table back yields 30 pairs, not the two written: index 0 holds the first
            // point (0, -10) and index 29 the last (10, 100), each tagged "TablePairs".
            Assert.Equal(30, pairs.Count);
            Assert.Equal(new object[] { "TablePairs", 0, 0.0, -10.0 }, pairs[0]);
            Assert.Equal(new object[] { "TablePairs", 29, 10.0, 100.0 }, pairs[29]);
        }

        [Fact]
        public void GIA20EBSettings_TableOnlyForPK_ProgrammedFromTheTable()
        {
            // A plain gia20eb device gets no table grid in its settings panel.
            uc_GIA20EB_Einstellungen plain = new uc_GIA20EB_Einstellungen();
            Assert.Equal(0, plain.InitializeComponents(0x02000303, 6, Port, 4800, 1, Sprache.Deutsch));
            Assert.Empty(plain.Controls.OfType<uc_GIA20EPPK_DataGrid>());

            uc_GIA20EB_Einstellungen panel = new uc_GIA20EB_Einstellungen();
            Assert.Equal(0, panel.InitializeComponents(0x02000302, 5, Port, 4800, 1, Sprache.Deutsch));
            // Single throws unless the PK panel holds exactly one grid control.
            uc_GIA20EPPK_DataGrid grid = panel.Controls.OfType<uc_GIA20EPPK_DataGrid>().Single();
            bool done = false;
            panel.Module.evh_BackgroundTaskFinished += (s, e) => done = true;
            grid.TabellenWerte = new[] {
                new uc_GIA20EPPK_DataGrid.cl_GIA20EBUserWerteTabelleDataSource(0, 0),
                new uc_GIA20EPPK_DataGrid.cl_GIA20EBUserWerteTabelleDataSource(10, 50) };
            // The click handler is called directly with a null sender; the test then waits for
            // BackgroundTaskFinished to set done.
            grid.btn_TabelleProgrammieren_Click(null, EventArgs.Empty);
            // Pumps the message loop for at most 600 rounds of 50 ms, about 30 seconds, so work
            // handed back to the UI thread can run; the loop ends early once done is set.
            for (int i = 0; i < 600 && !done; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            // Afterwards the grid must be enabled again, and the top value 50 reads back as raw
            // 500.
            Assert.True(grid.Enabled);
            int high;
            Assert.Equal(0, panel.Module.GetDisplayHigh(out high));
            Assert.Equal(500, high);
        }
    }
}
