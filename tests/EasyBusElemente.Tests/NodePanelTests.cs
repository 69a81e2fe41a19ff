/*
 * Tests for the EB3000 node panel, wired to the simulated bus through SimBus's open and close
 * delegates. One test fakes a tree drag by calling StartDragging with a callback that feeds a drop
 * straight into a channel box's protected OnDragDrop. The virtual channel tests build a fresh
 * panel for each read, so the values they check come back from the node rather than from a panel's
 * own controls. Events are checked through the object arrays their handlers receive as sender.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Display;
using DragAndDropHelper;
using EASYBUSModule;
using Xunit;

namespace EasyBusElemente.Tests
{
    public class NodePanelTests
    {
        [Fact]
        public void NodePanel_ModuleDraggedOntoChannel_IsShownAndStoredByTheNode()
        {
            using (Form form = new Form())
            {
                uc_vis_EB3000 panel = new uc_vis_EB3000();
                panel.XML_Path = Path.GetTempPath();
                panel.SetOpenCom = SimBus.OpenCom;
                panel.SetCloseCom = SimBus.CloseCom;
                form.Controls.Add(panel);
                form.Show();
                List<object[]> added = new List<object[]>();
                // Each AddedModuleToChannel event passes its data as an object array in sender,
                // which is collected here.
                panel.evh_AddedModuleToChannel += (sender, e) => added.Add((object[])sender);

                // the node with two modules registered to it, as the bus scan builds it
                cl_EB3000 node = new cl_EB3000(0x09000001, 508, "Halle 1", "EB3000");
                cl_Module module = new cl_Module(0x01000123, 1);
                cl_Module relay = new cl_Module(0x03000007, 2);
                // Each module goes through both attach calls, with the object and then its ID
                // number.
                foreach (cl_Module attached in new[] { module, relay })
                {
                    node.AttachModuleToEB3000(attached);
                    node.AttatchModule(attached.ID_Number);
                }
                panel.ConnectedEB3000 = node;

                // The control named with 2 is channel 3: the added event below reports short 3 for
                // it.
                ComboBox channel3 = SimBus.Find<ComboBox>(panel, "cb_ChannelModule2");
                DigitAnzeige displayTime3 = SimBus.Find<DigitAnzeige>(panel, "da_ChannelDisplayTime2");
                // The display time box stays disabled while the channel has no module.
                Assert.False(displayTime3.Enabled);

                // the tree starts the drag with the module's tree node (named with its ID number); it is dropped on channel 3
                System.Action<cl_Module> drag = dragged => WithImageCursor.StartDragging(new TreeNode("Modul") { Name = dragged.ID_Number.ToString() }, null, (data, effects) =>
                {
                    DragEventArgs drop = new DragEventArgs(new DataObject(data), 0, 0, 0, effects, DragDropEffects.None);
                    typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(channel3, new object[] { drop });
                    return DragDropEffects.Move;
                });
                drag(module);
                // without the option to overwrite, the channel keeps its module
                panel.AutomaticallyOverwriteAttachedModule = false;
                drag(relay);

                Assert.Equal("01000123", channel3.Text);
                Assert.True(displayTime3.Enabled);
                // Only the first drop raises the event: 01000123 on channel 3, and Single confirms
                // the relay drop added nothing.
                Assert.Equal(new object[] { (short)3, "01000123" }, added[0]);
                Assert.Single(added);
                // The simulated port is opened so the node can read its channel assignment. Index
                // 2 is channel 3 and is expected to give address 1, the module's own address.
                Assert.True(SimBus.OpenCom() > 0);
                short address;
                node.GetModuleAddressOnChannel(2, out address);
                SimBus.CloseCom();
                Assert.Equal(1, address);
            }
        }

        /// <summary>Node 09000001 read afresh by the node panel as Form1 builds it; its virtual channel 1.</summary>
        static VirtuelleFunktion VirtualChannel1(Form param_Form, List<object[]> param_Finished)
        {
            uc_vis_EB3000 panel = new uc_vis_EB3000();
            panel.XML_Path = Path.GetTempPath();
            panel.SetOpenCom = SimBus.OpenCom;
            panel.SetCloseCom = SimBus.CloseCom;
            panel.evh_Finished += (sender, e) => param_Finished.Add((object[])sender);
            param_Form.Controls.Add(panel);
            panel.ConnectedEB3000 = new cl_EB3000(0x09000001, 508, "Halle 1", "EB3000");
            return SimBus.Find<VirtuelleFunktion>(panel, "vf_VirtualChannel1");
        }

        /// <summary>The user chooses "Differenz", enters channel B and presses the program button.</summary>
        static void Programm(VirtuelleFunktion param_Channel, string param_str_ChannelB)
        {
            SimBus.Find<ComboBox>(param_Channel, "cb_VirtualChannelFunction").SelectedItem = "Differenz";
            SimBus.Find<DigitAnzeige>(param_Channel, "ParameterInputBoxes1").Text = param_str_ChannelB;
            SimBus.Raise(SimBus.Find<Button>(param_Channel, "b_Programm"), "OnClick");
        }

        [Fact]
        public void NodePanel_FunctionProgrammedIntoVirtualChannel1_ReadBackByAFreshPanel_DeleteClearsIt()
        {
            using (Form form = new Form())
            {
                List<object[]> finished = new List<object[]>();
                form.Show();
                // The first panel programs Differenz with channel B 5; the second panel below must
                // read both back from the node.
                Programm(VirtualChannel1(form, finished), "5");

                VirtuelleFunktion channel = VirtualChannel1(form, finished);
                Assert.Equal("Differenz", SimBus.Find<ComboBox>(channel, "cb_VirtualChannelFunction").Text);
                Assert.Equal("5", SimBus.Find<DigitAnzeige>(channel, "ParameterInputBoxes1").Text);

                SimBus.Raise(SimBus.Find<Button>(channel, "b_Delete"), "OnClick");
                // After Delete, a third fresh panel shows function index 0.
                Assert.Equal(0, SimBus.Find<ComboBox>(VirtualChannel1(form, finished), "cb_VirtualChannelFunction").SelectedIndex);
            }
        }

        [Fact]
        public void NodePanel_VirtualChannelFunctionUnknownToTheNode_RefusedAndTheNodesFunctionShown()
        {
            using (Form form = new Form())
            {
                List<object[]> finished = new List<object[]>();
                form.Show();
                VirtuelleFunktion channel = VirtualChannel1(form, finished);
                Programm(channel, "7");

                // a function file with a number the node does not know
                channel.FileHeader.Function = 9;
                SimBus.Raise(SimBus.Find<Button>(channel, "b_Programm"), "OnClick");

                // The last Finished event carries -44 with VirtuellerKanal. The box still shows
                // Differenz and 7, the function programmed before.
                Assert.Equal(new object[] { (short)-44, "VirtuellerKanal" }, finished[finished.Count - 1]);
                Assert.Equal("Differenz", SimBus.Find<ComboBox>(channel, "cb_VirtualChannelFunction").Text);
                Assert.Equal("7", SimBus.Find<DigitAnzeige>(channel, "ParameterInputBoxes1").Text);
            }
        }
    }
}
