/*
 * Tests the DigitAnzeige input field and the WithImageCursor drag helper without a user at the
 * keyboard. The field tests call Control's protected OnKeyPress and OnLeave by reflection to act
 * as a key press or as focus leaving. The MaxValue test runs once under the German culture and
 * once under the US culture, and restores the thread culture afterwards. The drag tests pass
 * StartDragging a delegate that stands in for starting the drag. One of them pumps a WinForms
 * timer to catch any message box that repeated drags might open.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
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
            // With Digits 5 and two decimals, three digits are left before the point, so 123.45
            // gives "123.45". The expected text uses the current culture, so its decimal separator
            // matches what the field writes.
            Assert.Equal(123.45.ToString("000.00"), text);
            Assert.Equal(text, anzeige.Text);
        }

        [Fact]
        public void DigitAnzeige_MinusKeyKeepsTheSignOffWhenNegativeValuesAreRefused()
        {
            // as the output delay box of uc_AusgangsKonfiguration
            DigitAnzeige anzeige = new DigitAnzeige();
            // With negative values refused, the '-' key must not add a sign to the text "12".
            anzeige.AllowNegativeValues = false;
            anzeige.Text = "12";
            // OnKeyPress is protected on Control, so it is found through typeof(Control) and
            // invoked on the field. The invoke dispatches to the field's own override, as a real
            // key press would.
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(anzeige, new object[] { new KeyPressEventArgs('-') });
            Assert.Equal("12", anzeige.Text);
        }

        [Theory]
        [InlineData("de-DE")]
        [InlineData("en-US")]
        public void DigitAnzeige_MaxValueCountsDigitsInEveryCulture(string culture)
        {
            // The culture is set on the thread and restored in finally, so the tests that run next
            // still see the culture they started with.
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try
            {
                // the switching delay of uc_AusgangsKonfiguration: three digits, two decimals, maximum 200 = 2.00
                DigitAnzeige anzeige = new DigitAnzeige();
                // MaxValue counts in digit units. With DecimalPointPosition 2, 200 stands for
                // 2.00.
                anzeige.MaxValue = 200;
                anzeige.Digits = 3;
                anzeige.DecimalPointPosition = 2;
                anzeige.Value = 1.5;
                typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(anzeige, new object[] { System.EventArgs.Empty });
                // 1.5 becomes DigitValue 150, which is under 200, so it stays. In the next step
                // 2.5 becomes 250, which is above 200, so leaving the field clamps it to 200.
                Assert.Equal(150, anzeige.DigitValue);
                anzeige.Value = 2.5;
                typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(anzeige, new object[] { System.EventArgs.Empty });
                Assert.Equal(200, anzeige.DigitValue);

                // a maximum of four digits, two of them decimals: 1234 is 12.34
                anzeige.MaxValue = 1234;
                anzeige.Digits = 4;
                anzeige.Value = 20;
                typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(anzeige, new object[] { System.EventArgs.Empty });
                // 20 becomes 2000 digit units, which is above the maximum of 1234, so leaving the
                // field sets Value to 12.34.
                Assert.Equal(12.34, anzeige.Value);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }
        }

        [Fact]
        public void WithImageCursor_BuildsDragCursorOfImageAndText()
        {
            // The cursor is kept so the test can show that StartDragging puts a new cursor in the
            // static field.
            Cursor before = WithImageCursor.csr_AllowDragAndDrop;
            TreeNode node = new TreeNode("Modul 1");
            object dragged = null;
            // The lambda takes the place of the drag call. It records the data it is given and
            // reports every effect as allowed.
            WithImageCursor.StartDragging(node, new Bitmap(16, 16), (data, effects) => { dragged = data; return DragDropEffects.All; });

            Assert.Same(node, dragged);
            Assert.NotSame(before, WithImageCursor.csr_AllowDragAndDrop);
            // A drop event is built around a DataObject that holds the node, and GetData must
            // return true and give back the same node.
            DragEventArgs e = new DragEventArgs(new DataObject(node), 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
            object dropped;
            Assert.True(WithImageCursor.GetData(e, out dropped));
            Assert.Same(node, dropped);
        }

        [Fact]
        public void WithImageCursor_NextDragReleasesTheCursorsWithoutAnErrorBox()
        {
            // the tree builds the cursors anew on every drag start
            List<string> boxes = new List<string>();
            // A WinForms timer ticks only while messages are pumped, so it also runs inside the
            // modal loop of a message box. There it can record the box and close it.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // The message box form is found by its runtime class name, because that
                        // type is not public.
                        if (box.GetType().Name == "MessageBoxForm" && box.Visible)
                        {
                            boxes.Add(box.Text);
                            // Setting DialogResult closes the modal box, so the drag call that
                            // opened it returns.
                            box.DialogResult = DialogResult.OK;
                        }
                    }
                };
                timer.Start();
                for (int i = 0; i < 3; i++)
                    WithImageCursor.StartDragging(new TreeNode("Modul " + i), null, (data, effects) => DragDropEffects.All);
            }
            // An empty list means none of the three drags showed a message box.
            Assert.Empty(boxes);
        }
    }
}
