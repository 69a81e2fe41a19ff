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
                panel.evh_AddedModuleToChannel += (sender, e) => added.Add((object[])sender);

                // the node with two modules registered to it, as the bus scan builds it
                cl_EB3000 node = new cl_EB3000(0x09000001, 508, "Halle 1", "EB3000");
                cl_Module module = new cl_Module(0x01000123, 1);
                cl_Module relay = new cl_Module(0x03000007, 2);
                foreach (cl_Module attached in new[] { module, relay })
                {
                    node.AttachModuleToEB3000(attached);
                    node.AttatchModule(attached.ID_Number);
                }
                panel.ConnectedEB3000 = node;

                ComboBox channel3 = SimBus.Find<ComboBox>(panel, "cb_ChannelModule2");
                DigitAnzeige displayTime3 = SimBus.Find<DigitAnzeige>(panel, "da_ChannelDisplayTime2");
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
                Assert.Equal(new object[] { (short)3, "01000123" }, added[0]);
                Assert.Single(added);
                Assert.True(SimBus.OpenCom() > 0);
                short address;
                node.GetModuleAddressOnChannel(2, out address);
                SimBus.CloseCom();
                Assert.Equal(1, address);
            }
        }
    }
}
