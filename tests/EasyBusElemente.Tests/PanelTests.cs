/*
 * Drives three WinForms panels against the SimBus simulated bus and checks both what they show and
 * what they write. The module and relay panels sit on a shown Form and get SimBus.OpenCom/CloseCom
 * as their port delegates. Each is then handed a cl_Module whose id and address match a device in
 * the SimBus configuration, and Read queries that device over the same port to confirm the write.
 * The converter panel needs no bus and is checked only through its event.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Display;
using EASYBUSCommands;
using EASYBUSFunctions;
using EASYBUSModule;
using Xunit;

namespace EasyBusElemente.Tests
{
    public class PanelTests
    {
        /// <summary>
        /// Opens the port, runs one Transmit for the given address and function, and closes the
        /// port again, so the panel's own open and close calls find it closed; the value comes back
        /// through the ref double.
        /// </summary>
        static double Read(short param_i16_Address, EBTransmitFunktion param_Function)
        {
            short i16_Priority = 0;
            double dbl_Value = 0;
            int i32_Data = 0;
            Assert.True(SimBus.OpenCom() > 0);
            Assert.True(Functions.Transmit(param_i16_Address, param_Function, ref i16_Priority, ref dbl_Value, ref i32_Data) >= 0);
            SimBus.CloseCom();
            return dbl_Value;
        }

        [Fact]
        public void ModulePanel_ShowsModule_AlarmLimitWrittenOnLeave()
        {
            using (Form form = new Form())
            {
                uc_EasybusModule panel = new uc_EasybusModule(Path.GetTempPath());
                panel.SetOpenCom = SimBus.OpenCom;
                panel.SetCloseCom = SimBus.CloseCom;
                form.Controls.Add(panel);
                form.Show();

                // The SimBus configuration defines id 0x01000123 at address 1 with the name Kessel
                // 1 and alarm limits 10 and 90, which the asserts below expect.
                panel.ConnectedModule = new cl_Module(0x01000123, 1);

                Assert.Equal("Kessel 1", SimBus.Find<MaskedTextBox>(panel, "mtb_DeviceDesignator").Text);
                DigitAnzeige minAlarm = SimBus.Find<DigitAnzeige>(panel, "da_MinAlarm");
                Assert.True(minAlarm.Visible);
                Assert.Equal(10, minAlarm.Value);
                Assert.Equal(90, SimBus.Find<DigitAnzeige>(panel, "da_MaxAlarm").Value);

                minAlarm.Value = 20;
                // The limit is checked on the device only after Leave is raised, so the value is
                // changed first and Leave follows.
                SimBus.Raise(minAlarm, "OnLeave");

                Assert.Equal(20, Read(1, EBTransmitFunktion.ALARM_MIN_READ));
                Assert.Equal(20, minAlarm.Value);
            }
        }

        [Fact]
        public void RelayPanel_ToggleSwitchesRelay_LedFollows()
        {
            using (Form form = new Form())
            {
                uc_vis_EBBOUT panel = new uc_vis_EBBOUT();
                panel.XML_Path = Path.GetTempPath();
                panel.SetOpenCom = SimBus.OpenCom;
                panel.SetCloseCom = SimBus.CloseCom;
                form.Controls.Add(panel);
                form.Show();

                // The configured relay state 0x0002 has only bit 1 set, so relay 1 starts on and
                // relay 0 off.
                panel.ModuleToShow = new cl_Module(0x03000007, 2);

                var leds = SimBus.All<uc_RelayState>(panel);
                Assert.Equal(4, leds.Count);
                Assert.False(leds[0].LED);
                Assert.True(leds[1].LED);

                SimBus.Find<Button>(panel, "bar_ToggleRelayState0").PerformClick();

                Assert.True(leds[0].LED);
                Assert.True(leds[1].LED);
                // Toggling relay 0 adds bit 0: 0x0002 | 0x0001 = 3, read back from address 2.
                Assert.Equal(3, Read(2, EBTransmitFunktion.GetValue));
            }
        }

        [Fact]
        public void ConverterPanel_RaisesChosenConverter_NotTheShownOne()
        {
            uc_vis_EBW panel = new uc_vis_EBW();
            object changedTo = null;
            int changes = 0;
            panel.evh_ConverterTypeChanged += (sender, e) => { changedTo = sender; changes++; };
            panel.InitializeComponents("EBW2", "COM1", 4.5);

            ComboBox types = SimBus.Find<ComboBox>(panel, "cb_ConverterType");
            Assert.Equal("EBW2", types.SelectedItem);
            Assert.Equal("COM1", SimBus.Find<Label>(panel, "l_ComPort").Text);
            SimBus.Raise(types, "OnSelectionChangeCommitted");
            // Committing the type that is already shown raises no event.
            Assert.Equal(0, changes);

            types.SelectedItem = "EBW64E";
            SimBus.Raise(types, "OnSelectionChangeCommitted");
            Assert.Equal(1, changes);
            Assert.Equal("EBW64E", changedTo);
        }
    }
}
