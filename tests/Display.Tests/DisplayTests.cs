using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DragAndDropHelper;
using Xunit;

namespace Display.Tests
{
    public class DisplayTests
    {
        [Fact]
        public void DigitAnzeige_ShowsValueWithDigitsAndDecimalPoint()
        {
            DigitAnzeige anzeige = new DigitAnzeige();
            anzeige.Digits = 5;
            string text = anzeige.SetValue(123.45, 2);
            Assert.Equal(123.45.ToString("000.00"), text);
            Assert.Equal(text, anzeige.Text);
        }

        [Fact]
        public void DigitAnzeige_MinusKeyKeepsTheSignOffWhenNegativeValuesAreRefused()
        {
            // as the output delay box of uc_AusgangsKonfiguration
            DigitAnzeige anzeige = new DigitAnzeige();
            anzeige.AllowNegativeValues = false;
            anzeige.Text = "12";
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(anzeige, new object[] { new KeyPressEventArgs('-') });
            Assert.Equal("12", anzeige.Text);
        }

        [Fact]
        public void WithImageCursor_BuildsDragCursorOfImageAndText()
        {
            Cursor before = WithImageCursor.csr_AllowDragAndDrop;
            TreeNode node = new TreeNode("Modul 1");
            object dragged = null;
            WithImageCursor.StartDragging(node, new Bitmap(16, 16), (data, effects) => { dragged = data; return DragDropEffects.All; });

            Assert.Same(node, dragged);
            Assert.NotSame(before, WithImageCursor.csr_AllowDragAndDrop);
            DragEventArgs e = new DragEventArgs(new DataObject(node), 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
            object dropped;
            Assert.True(WithImageCursor.GetData(e, out dropped));
            Assert.Same(node, dropped);
        }
    }
}
