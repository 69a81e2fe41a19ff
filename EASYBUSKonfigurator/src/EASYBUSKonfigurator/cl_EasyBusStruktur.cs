using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
//
using EASYBUSModule;
using EASYBUSFunctions;
using EASYBUSCommands;
using ErrorLogging;

namespace EasybusKonfigurator
{
    /// <summary>
    /// Summary description for cl_EasyBusStruktur.
    /// </summary>
    public class cl_EasyBusStruktur : System.Windows.Forms.TreeView
    {
        /// <summary>
        /// Edge length in pixels of the square icons. AddImagesToImageList gets the same value for
        /// width and height: 20 for normal icons, 30 when TreeViewSettings.LargeIcons is set.
        /// </summary>
        int NormalIcons = 20;
        int LargeIcons = 30;

        /// <summary>
        /// Display options shared by every port. GetNodeText, GetModuleText, ChangeName and
        /// ChangeAddress read it to build labels, and the rebuild methods read LargeIcons to pick
        /// the icon size.
        /// </summary>
        private class cl_TreeViewSettings
        {
            /// <summary>
            /// Each flag adds one part to a label. The label builders always add parts in the order
            /// ID, name, type, address, whatever order the flags are set in.
            /// </summary>
            private bool b_ShowIDNumbers;
            private bool b_ShowAddresses;
            private bool b_ShowDesignator;
            private bool b_ShowType;
            private bool b_LargeIcons;
            /// <summary>
            /// Text placed between two label parts. The label builders never put it before the
            /// first part.
            /// </summary>
            private string str_Seperator;

            public bool ShowIDNumbers
            {
                get { return b_ShowIDNumbers; }
                set { b_ShowIDNumbers = value; }
            }

            public bool ShowAddresses
            {
                get { return b_ShowAddresses; }
                set { b_ShowAddresses = value; }
            }

            public bool ShowDesignator
            {
                get { return b_ShowDesignator; }
                set { b_ShowDesignator = value; }
            }

            public bool ShowType
            {
                get { return b_ShowType; }
                set { b_ShowType = value; }
            }

            public bool LargeIcons
            {
                get { return b_LargeIcons; }
                set { b_LargeIcons = value; }
            }

            public string Seperator
            {
                get { return str_Seperator; }
                // A null assignment is ignored, so Seperator can never become null after
                // construction.
                set { if (value != null) str_Seperator = value; }
            }

            /// <summary>
            /// By default every part is shown with large icons, and the separator is space, dash,
            /// tab. Each ViewSettings* method overwrites the separator with " - ", and
            /// GetModuleText strips tabs from its result, so with the default a module label shows
            /// " -" between parts.
            /// </summary>
            public cl_TreeViewSettings()
            {
                this.b_ShowIDNumbers = true;
                this.b_ShowAddresses = true;
                this.b_ShowDesignator = true;
                this.b_ShowType = true;
                this.b_LargeIcons = true;
                this.str_Seperator = " -\x09";
            }
        }

        /// <summary>
        /// These three signatures match ChangeAddress, ChangeIcon and ChangeName, so each method
        /// can post itself to the UI thread through BeginInvoke with a boxed argument array.
        /// </summary>
        public delegate void ChangeAddressInvoker(short param_i16_ComPortIndex, int param_i32_ModuleID, short param_i16_ModuleAddress);
        public delegate void ChangeIconInvoker(short param_i16_ComPortIndex, int param_i32_ModuleID, string param_str_ImageKey);
        public delegate void ChangeNameInvoker(short param_i16_ComPortIndex, int param_i32_ModuleID, string param_str_ModuleName);
        /// <summary>
        /// Signature used by ChangeString to post itself to the UI thread.
        /// </summary>
        private delegate string ChangeStringInvoker(string StringToInvoke, string ReplacementString);

        /// <summary>
        /// A single instance is shared by every port. Switching views for one port therefore
        /// changes the labels of all ports on their next rebuild.
        /// </summary>
        private cl_TreeViewSettings TreeViewSettings = new cl_TreeViewSettings();

        /// <summary>
        /// Filled by AddImagesToImageList and assigned to the tree's ImageList. Every ImageKey or
        /// SelectedImageKey a node uses must be one of the keys added there, or the node shows no
        /// icon.
        /// </summary>
        public System.Windows.Forms.ImageList StrukturImageList;
        /// <summary>
        /// Replaced by a fresh object in __AfterSelect each time a node is recognised, and passed
        /// to SelectedItemChanged. Earlier receivers keep the old instance.
        /// </summary>
        public cl_SelectedItem Selected = new cl_SelectedItem();
        /// <summary>
        /// Grows by one slot per AddComPort through Array.Resize. The index into this array is the
        /// ComPortIndex taken by most methods here, and -1 means that no port matches.
        /// </summary>
        public cl_COMPort[] ComPorts = new cl_COMPort[0];
        private short i16_ComPortCount = 0;
        /// <summary>
        /// Set by a left MouseClick and consumed by the next left MouseUp. A left double click
        /// clears it, so that release does not re-report the selection.
        /// </summary>
        private bool b_MouseButtonClicked = false;
        /// <summary>
        /// Gate for __AfterSelect. While true, AfterSelect events are ignored. The mouse-release
        /// handler and the Eigenschaften menu item set it to false to let exactly one selection
        /// through; __AfterSelect sets it back to true on entry.
        /// </summary>
        private bool b_AlreadyRaisedEvent = false;
        /// <summary>
        /// Context menu with one "Eigenschaften" item. InitToolStripMenue replaces both objects on
        /// each reset.
        /// </summary>
        private ContextMenuStrip EigenschaftenToolStripMenu = new ContextMenuStrip();
        private ToolStripMenuItem EigenschaftenToolStripMenuItem = new ToolStripMenuItem();
        /// <summary>
        /// Folder that holds the PNG icon files. It stays empty until ImagePath is set to an
        /// existing directory.
        /// </summary>
        private string str_ImagePath = "";
        /// <summary>
        /// Created with 32-bit colour depth on every reset.
        /// </summary>
        private System.Windows.Forms.ImageList imageListDrag;

        /// <summary>
        /// The getter returns null instead of a path that does not exist, so callers can pass it
        /// straight to Directory.Exists. The setter stores only an existing directory and reloads
        /// the icons right away at the current size; other values are ignored and the old path
        /// stays.
        /// </summary>
        public string ImagePath
        {
            get
            {
                if (System.IO.Directory.Exists(str_ImagePath)) return str_ImagePath; else return null;
            }
            set
            {
                if ((ImagePath != "") && (System.IO.Directory.Exists(value)))
                {
                    str_ImagePath = value;
                    if (TreeViewSettings.LargeIcons)
                    {
                        AddImagesToImageList(LargeIcons, LargeIcons);
                    }
                    else
                    {
                        AddImagesToImageList(NormalIcons, NormalIcons);
                    }
                }
            }
        }
        #region Get Structure
        /// <summary>
        /// Adds one module under the converter node of the given port number, found by key
        /// "COM&lt;n&gt;Converter" anywhere in the tree. The child is keyed by the decimal ID and
        /// labelled with the formatted ID and the address in brackets. For example, port 3, ID 1234
        /// and address 5 search "COM3Converter" and add key "1234" with text "&lt;formatted ID&gt;
        /// (5)". Returns 1 when exactly one converter node matched.
        /// </summary>
        public short AddNode(short ComPortNumber, int ModuleIDNumber, short ModuleAddress)
        {
            var FoundNodes = Nodes.Find("COM" + ComPortNumber.ToString() + "Converter", true);
            if (FoundNodes.Length == 1)
            {
                string TypeName;
                EASYBUSFunctions.Functions.GetType(ModuleIDNumber, out TypeName);
                var ImageKey = Conversions.GetImageKeyFromIDNumber(ModuleIDNumber);
                // Image key and selected image key are the same here, so the node keeps one icon
                // when selected.
                FoundNodes[0].Nodes.Add(ModuleIDNumber.ToString(), Conversions.GetIDNumberAsString(ModuleIDNumber) + " (" + ModuleAddress.ToString() + ")", ImageKey, ImageKey);
                // Expands the whole tree so the new child is visible at once.
                ExpandAll();
                return (short)FoundNodes.Length;
            }
            else
            {
                // Reports failure as the negated match count: no converter node gives 0, two
                // matching nodes give -2. Nothing is added in either case.
                return (short)(FoundNodes.Length * -1);
            }
        }
        #endregion Get Structure

        #region TreeView Settings
        /// <summary>
        /// Minimal view: only ID numbers and large icons. The named port also gets its own minimal
        /// settings. An unknown name gives index -1, which skips the port and makes UpdateStruktur
        /// rebuild every port instead of one.
        /// </summary>
        public void ViewSettingsMinimal(string param_str_ComPortName)
        {
            TreeViewSettings.LargeIcons = true;
            TreeViewSettings.Seperator = " - ";
            TreeViewSettings.ShowAddresses = false;
            TreeViewSettings.ShowDesignator = false;
            TreeViewSettings.ShowIDNumbers = true;
            TreeViewSettings.ShowType = false;

            var ComPortIndex = GetComPortIndex(param_str_ComPortName);
            if (ComPortIndex >= 0)
            {
                ComPorts[ComPortIndex].ViewSettingsMinimal();
            }

            // With no ports there is nothing to rebuild, and UpdateStruktur would otherwise run
            // over an empty array.
            if (ComPortCount > 0) UpdateStruktur(param_str_ComPortName);
        }

        /// <summary>
        /// Recommended view: ID numbers and designators with large icons. InitializeComponents and
        /// the constructor use this view as the default.
        /// </summary>
        public void ViewSettingsRecommended(string param_str_ComPortName)
        {
            TreeViewSettings.LargeIcons = true;
            TreeViewSettings.Seperator = " - ";
            TreeViewSettings.ShowAddresses = false;
            TreeViewSettings.ShowDesignator = true;
            TreeViewSettings.ShowIDNumbers = true;
            TreeViewSettings.ShowType = false;

            var ComPortIndex = GetComPortIndex(param_str_ComPortName);
            if (ComPortIndex >= 0)
            {
                ComPorts[ComPortIndex].ViewSettingsRecommended();
            }

            if (ComPortCount > 0) UpdateStruktur(param_str_ComPortName);
        }

        /// <summary>
        /// Detailed view: all four label parts with normal-size icons.
        /// </summary>
        public void ViewSettingsDetailed(string param_str_ComPortName)
        {
            TreeViewSettings.LargeIcons = false;
            TreeViewSettings.Seperator = " - ";
            TreeViewSettings.ShowAddresses = true;
            TreeViewSettings.ShowDesignator = true;
            TreeViewSettings.ShowIDNumbers = true;
            TreeViewSettings.ShowType = true;

            var ComPortIndex = GetComPortIndex(param_str_ComPortName);
            if (ComPortIndex >= 0)
            {
                ComPorts[ComPortIndex].ViewSettingsDetailed();
            }

            if (ComPortCount > 0) UpdateStruktur(param_str_ComPortName);
        }

        /// <summary>
        /// The caller picks the parts and icons stay normal size. Only the name and type flags are
        /// passed on to the port, because cl_COMPort.ViewSettingsUser takes just those two.
        /// </summary>
        public void ViewSettingsUser(string param_str_ComPortName, bool param_b_ShowIDNumbers, bool param_b_ShowAddresses, bool param_b_ShowNames, bool param_b_Types)
        {
            TreeViewSettings.LargeIcons = false;
            TreeViewSettings.Seperator = " - ";
            TreeViewSettings.ShowAddresses = param_b_ShowAddresses;
            TreeViewSettings.ShowDesignator = param_b_ShowNames;
            TreeViewSettings.ShowIDNumbers = param_b_ShowIDNumbers;
            TreeViewSettings.ShowType = param_b_Types;

            var ComPortIndex = GetComPortIndex(param_str_ComPortName);
            if (ComPortIndex >= 0)
            {
                ComPorts[ComPortIndex].ViewSettingsUser(param_b_ShowNames, param_b_Types);
            }

            if (ComPortCount > 0) UpdateStruktur(param_str_ComPortName);
        }

        /// <summary>
        /// Builds a new context menu and item on every call. InitializeComponents calls it on every
        /// reset, so each new item gets its Click handler exactly once.
        /// </summary>
        private void InitToolStripMenue()
        {
            EigenschaftenToolStripMenu = new System.Windows.Forms.ContextMenuStrip();
            EigenschaftenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            EigenschaftenToolStripMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { EigenschaftenToolStripMenuItem });
            EigenschaftenToolStripMenu.Name = "EigenschaftenToolStripMenu1";
            EigenschaftenToolStripMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            EigenschaftenToolStripMenu.Size = new System.Drawing.Size(154, 48);
            EigenschaftenToolStripMenuItem.Name = "EigenschaftenToolStripMenuItem";
            EigenschaftenToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            EigenschaftenToolStripMenuItem.Text = "Eigenschaften";
            // Clicking "Eigenschaften" re-reports the node that is already selected.
            EigenschaftenToolStripMenuItem.Click += new System.EventHandler(__Eigenschaften);
        }

        #region Eigenschaften
        /// <summary>
        /// Opens the gate and runs __AfterSelect for the current SelectedNode, so
        /// SelectedItemChanged fires again even though the selection did not change.
        /// </summary>
        private void __Eigenschaften(object sender, System.EventArgs e)
        {
            b_AlreadyRaisedEvent = false;
            var e1 = new TreeViewEventArgs(SelectedNode);
            __AfterSelect(sender, e1);
        }
        #endregion

        /// <summary>
        /// Attaches the drag, selection and mouse handlers. Attaching twice would call each handler
        /// twice per event, which is why it always follows ReleaseEventHandlers.
        /// </summary>
        private void AddEventHandlers()
        {
            DragDrop += new DragEventHandler(__DragDrop);
            DragEnter += new DragEventHandler(__DragEnter);
            ItemDrag += new ItemDragEventHandler(__ItemDrag);
            DragOver += new DragEventHandler(__DragOver);
            DragLeave += new EventHandler(__DragLeave);
            AfterSelect += new TreeViewEventHandler(__AfterSelect);
            MouseUp += new MouseEventHandler(__MouseButtonRelease);
            MouseClick += new MouseEventHandler(__MouseButtonClick);
            MouseDoubleClick += new MouseEventHandler(__MouseButtonDoubleClick);
        }

        /// <summary>
        /// Removes the same handlers. Delegates to the same method on the same instance compare
        /// equal, so the new delegate objects here remove the ones added earlier, and removing one
        /// that is not attached does nothing.
        /// </summary>
        private void ReleaseEventHandlers()
        {
            DragDrop -= new DragEventHandler(__DragDrop);
            DragEnter -= new DragEventHandler(__DragEnter);
            ItemDrag -= new ItemDragEventHandler(__ItemDrag);
            DragOver -= new DragEventHandler(__DragOver);
            DragLeave -= new EventHandler(__DragLeave);
            AfterSelect -= new TreeViewEventHandler(__AfterSelect);
            MouseUp -= new MouseEventHandler(__MouseButtonRelease);
            MouseClick -= new MouseEventHandler(__MouseButtonClick);
            MouseDoubleClick -= new MouseEventHandler(__MouseButtonDoubleClick);
        }

        /// <summary>
        /// Puts the control back to an empty state with no ports, no nodes and a new Selected, then
        /// reloads icons when the folder exists, re-hooks the handlers once, recreates the menu and
        /// applies the recommended view. DeleteAll and the constructor both go through here.
        /// </summary>
        private void InitializeComponents()
        {
            Selected = new cl_SelectedItem();
            Nodes.Clear();
            // Handlers are removed before the counters and flags are reset, so no event sees a
            // half-reset state, and AddEventHandlers below then leaves exactly one subscription
            // each.
            ReleaseEventHandlers();
            i16_ComPortCount = 0;
            i32_Clicks = 0;
            // A zero-length array keeps ComPorts.Length equal to the count of 0.
            ComPorts = new cl_COMPort[i16_ComPortCount];

            if (System.IO.Directory.Exists(ImagePath))
            {
                if (TreeViewSettings.LargeIcons)
                {
                    AddImagesToImageList(LargeIcons, LargeIcons);
                }
                else
                {
                    AddImagesToImageList(NormalIcons, NormalIcons);
                }
            }

            AllowDrop = true;
            b_MouseButtonClicked = false;
            b_AlreadyRaisedEvent = false;

            AddEventHandlers();
            InitToolStripMenue();
            // With no ports, the empty name matches nothing and ComPortCount is 0, so only the
            // settings change and no rebuild starts.
            ViewSettingsRecommended("");
            // Created fresh on each reset, with 32-bit colour depth.
            imageListDrag = new ImageList();
            imageListDrag.ColorDepth = ColorDepth.Depth32Bit;
        }
        #endregion

        /// <summary>
        /// InitializeComponents runs before StrukturImageList exists. This works because the image
        /// path is still empty, so its image loading is skipped.
        /// </summary>
        public cl_EasyBusStruktur()
        {
            Scrollable = true;
            InitializeComponents();
            StrukturImageList = new ImageList();
            // With no ports yet this only sets the recommended settings; the name "COM1" matches
            // nothing.
            ViewSettingsRecommended("COM1");
            b_Updating = false;
        }

        /// <summary>
        /// Reloads every icon from ImagePath at the given size. Each plain key has a twin prefixed
        /// "Selected" read from the same file, because ChangeIcon sets SelectedImageKey to
        /// "Selected" plus the key. When the folder is missing nothing changes. When a file cannot
        /// be read the exception is logged, and the list keeps only the images added before the
        /// failure.
        /// </summary>
        private void AddImagesToImageList(int param_int_ImageWidth, int param_int_ImageHeight)
        {
            if (!System.IO.Directory.Exists(ImagePath))
            {
                return;
            }
            try
            {
                // Setting ColorDepth or ImageSize to a new value clears the images. The list is also
                // cleared explicitly, so each call starts with an empty list before adding.
                StrukturImageList.Images.Clear();
                StrukturImageList.ColorDepth = ColorDepth.Depth32Bit;
                System.Drawing.Size size;
                size = new System.Drawing.Size();
                size.Height = param_int_ImageHeight;
                size.Width = param_int_ImageWidth;
                StrukturImageList.ImageSize = size;
                // Keys here are the strings nodes use as ImageKey.
                // Conversions.GetImageKeyFromIDNumber and cl_COMPort must return keys from this
                // set.
                StrukturImageList.Images.Add("?", Image.FromFile(ImagePath + "\\Unknown.PNG"));
                StrukturImageList.Images.Add("C", Image.FromFile(ImagePath + "\\CO.png"));
                StrukturImageList.Images.Add("CO2", Image.FromFile(ImagePath + "\\CO2.png"));
                StrukturImageList.Images.Add("T", Image.FromFile(ImagePath + "\\T.png"));
                StrukturImageList.Images.Add("F", Image.FromFile(ImagePath + "\\F.png"));
                StrukturImageList.Images.Add("D", Image.FromFile(ImagePath + "\\D.png"));
                StrukturImageList.Images.Add("TF", Image.FromFile(ImagePath + "\\TF.png"));
                StrukturImageList.Images.Add("TFD", Image.FromFile(ImagePath + "\\TFD.png"));
                StrukturImageList.Images.Add("NORMSIGNAL", Image.FromFile(ImagePath + "\\Normsignal.png"));
                StrukturImageList.Images.Add("PPM", Image.FromFile(ImagePath + "\\PPM.png"));
                StrukturImageList.Images.Add("DISTANZ", Image.FromFile(ImagePath + "\\DISTANZ.png"));
                StrukturImageList.Images.Add("SCHALL", Image.FromFile(ImagePath + "\\SCHALL.png"));
                StrukturImageList.Images.Add("GEWICHT", Image.FromFile(ImagePath + "\\GEWICHT.png"));
                StrukturImageList.Images.Add("TF", Image.FromFile(ImagePath + "\\TF.png"));
                StrukturImageList.Images.Add("%", Image.FromFile(ImagePath + "\\%.png"));
                StrukturImageList.Images.Add("°", Image.FromFile(ImagePath + "\\°.png"));
                StrukturImageList.Images.Add("SCHALL", Image.FromFile(ImagePath + "\\SCHALL.png"));
                StrukturImageList.Images.Add("R", Image.FromFile(ImagePath + "\\R.png"));
                StrukturImageList.Images.Add("DURCHFLUSS", Image.FromFile(ImagePath + "\\DURCHFLUSS.png"));
                StrukturImageList.Images.Add("IMPULS", Image.FromFile(ImagePath + "\\IMPULS.png"));
                StrukturImageList.Images.Add("LEITFÄHIGKEIT", Image.FromFile(ImagePath + "\\Leitfähigkeit.png"));
                StrukturImageList.Images.Add("PH", Image.FromFile(ImagePath + "\\ph.png"));
                StrukturImageList.Images.Add("O2GAS", Image.FromFile(ImagePath + "\\O2Gas.png"));
                StrukturImageList.Images.Add("O2FLÜSSIG", Image.FromFile(ImagePath + "\\O2Flüssig.png"));
                StrukturImageList.Images.Add("EB2000", Image.FromFile(ImagePath + "\\EB2000.png"));
                StrukturImageList.Images.Add("COMPORT", Image.FromFile(ImagePath + "\\ComPort.png"));
                StrukturImageList.Images.Add("CONVERTER", Image.FromFile(ImagePath + "\\PegelWandler.png"));
                StrukturImageList.Images.Add("SWITCH", Image.FromFile(ImagePath + "\\SchaltModul.png"));
                StrukturImageList.Images.Add("REGLER", Image.FromFile(ImagePath + "\\Regler.png"));
                StrukturImageList.Images.Add("EB3000", Image.FromFile(ImagePath + "\\EB3000.png"));
                StrukturImageList.Images.Add("EBUW", Image.FromFile(ImagePath + "\\EBUW.png"));
                // From here on the "Selected" variants repeat the files above, so a selected node
                // shows the same picture under a different key.
                StrukturImageList.Images.Add("Selected?", Image.FromFile(ImagePath + "\\Unknown.PNG"));
                StrukturImageList.Images.Add("SelectedC", Image.FromFile(ImagePath + "\\CO.png"));
                StrukturImageList.Images.Add("SelectedCO2", Image.FromFile(ImagePath + "\\CO2.png"));
                StrukturImageList.Images.Add("SelectedT", Image.FromFile(ImagePath + "\\T.png"));
                StrukturImageList.Images.Add("SelectedF", Image.FromFile(ImagePath + "\\F.png"));
                StrukturImageList.Images.Add("SelectedD", Image.FromFile(ImagePath + "\\D.png"));
                StrukturImageList.Images.Add("SelectedTF", Image.FromFile(ImagePath + "\\TF.png"));
                StrukturImageList.Images.Add("SelectedTFD", Image.FromFile(ImagePath + "\\TFD.png"));
                StrukturImageList.Images.Add("SelectedNORMSIGNAL", Image.FromFile(ImagePath + "\\Normsignal.png"));
                StrukturImageList.Images.Add("SelectedPPM", Image.FromFile(ImagePath + "\\PPM.png"));
                StrukturImageList.Images.Add("SelectedDISTANZ", Image.FromFile(ImagePath + "\\DISTANZ.png"));
                StrukturImageList.Images.Add("SelectedSCHALL", Image.FromFile(ImagePath + "\\SCHALL.png"));
                StrukturImageList.Images.Add("SelectedGEWICHT", Image.FromFile(ImagePath + "\\GEWICHT.png"));
                StrukturImageList.Images.Add("Selected%", Image.FromFile(ImagePath + "\\%.png"));
                StrukturImageList.Images.Add("Selected°", Image.FromFile(ImagePath + "\\°.png"));
                StrukturImageList.Images.Add("SelectedSCHALL", Image.FromFile(ImagePath + "\\SCHALL.png"));
                StrukturImageList.Images.Add("SelectedR", Image.FromFile(ImagePath + "\\R.png"));
                StrukturImageList.Images.Add("SelectedDURCHFLUSS", Image.FromFile(ImagePath + "\\DURCHFLUSS.png"));
                StrukturImageList.Images.Add("SelectedIMPULS", Image.FromFile(ImagePath + "\\IMPULS.png"));
                StrukturImageList.Images.Add("SelectedLEITFÄHIGKEIT", Image.FromFile(ImagePath + "\\Leitfähigkeit.png"));
                StrukturImageList.Images.Add("SelectedPH", Image.FromFile(ImagePath + "\\ph.png"));
                StrukturImageList.Images.Add("SelectedO2GAS", Image.FromFile(ImagePath + "\\O2Gas.png"));
                StrukturImageList.Images.Add("SelectedO2FLÜSSIG", Image.FromFile(ImagePath + "\\O2Flüssig.png"));
                StrukturImageList.Images.Add("SelectedEB2000", Image.FromFile(ImagePath + "\\EB2000.png"));
                StrukturImageList.Images.Add("SelectedCOMPORT", Image.FromFile(ImagePath + "\\ComPort.png"));
                StrukturImageList.Images.Add("SelectedCONVERTER", Image.FromFile(ImagePath + "\\PegelWandler.png"));
                StrukturImageList.Images.Add("SelectedSWITCH", Image.FromFile(ImagePath + "\\SchaltModul.png"));
                StrukturImageList.Images.Add("SelectedREGLER", Image.FromFile(ImagePath + "\\Regler.png"));
                StrukturImageList.Images.Add("SelectedEB3000", Image.FromFile(ImagePath + "\\EB3000.png"));
                StrukturImageList.Images.Add("SelectedEBUW", Image.FromFile(ImagePath + "\\EBUW.png"));
                // Extra image under key "CheckedItem", with no Selected twin.
                StrukturImageList.Images.Add("CheckedItem", Image.FromFile(ImagePath + "\\checked.png"));


                // Handlers are taken off while ImageList and the image properties are swapped and
                // then put back. This re-attaches AfterSelect even when the caller had removed it,
                // which is why UpdateStruktur removes it again after calling this method.
                ReleaseEventHandlers();
                ImageList = StrukturImageList;
                ImageIndex = 0;
                SelectedImageIndex = 0;
                SelectedImageKey = "?";
                ImageKey = "?.png";
                AddEventHandlers();
            }
            catch (Exception e)
            {
                // The message and stack trace are written as an error entry to the event log, and
                // the exception is not passed on to the caller.
                var Exception = e.Message + "\nStackTrace: " + e.StackTrace;
                if (Exception != "" && Exception != null)
                {
                    EventLogging.WriteEventLog("MainException: " + Exception, System.Diagnostics.EventLogEntryType.Error);
                }
            }
        }
        #region ComPort
        /// <summary>
        /// Valid means the name contains "COM" and what remains after removing every "COM" parses
        /// as a 16-bit integer. "COM3" gives "3" and is valid. "COM" gives an empty string, "COMX"
        /// gives "X", and "COM40000" overflows; all three are caught and rejected. A null name
        /// throws from Contains instead of returning false.
        /// </summary>
        private bool IsComPortNameValid(string param_str_ComPortName)
        {
            if (param_str_ComPortName.Contains("COM"))
            {
                try
                {
                    Convert.ToInt16(param_str_ComPortName.Replace("COM", ""));
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Appends a port at index i16_ComPortCount with number, name "COM&lt;n&gt;", baud rate
        /// BB4800 and converter 6. The count rises only at the end, so every line before writes the
        /// new last slot.
        /// </summary>
        private void AddComPort(int param_i16_ComPortNumber)
        {
            Array.Resize(ref ComPorts, i16_ComPortCount + 1);
            ComPorts[i16_ComPortCount] = new cl_COMPort();
            ComPorts[i16_ComPortCount].Number = (short)param_i16_ComPortNumber;
            ComPorts[i16_ComPortCount].Name = "COM" + param_i16_ComPortNumber.ToString();
            ComPorts[i16_ComPortCount].BaudRate = (short)EasyBusBaseBand.BB4800;
            ComPorts[i16_ComPortCount].ChangeConverter((short)6);
            // Each port reports name changes here, so the tree label can follow.
            ComPorts[i16_ComPortCount].evh_ModuleChangedName += new EventHandler(OnModuleChangedName);
            i16_ComPortCount++;
        }

        /// <summary>
        /// The sender is expected to be an object array holding the module ID as int and the new
        /// name as string; any other sender throws on the casts. The first port that holds the ID
        /// as a module or as a bus node gets the label update, and the loop stops there.
        /// </summary>
        private void OnModuleChangedName(object sender, System.EventArgs e)
        {
            object[] argument = (object[])sender;
            var param_i32_ModuleID = (int)argument[0];
            var param_str_ModuleName = (string)argument[1];
            // The label is rebuilt by ChangeName for the port that holds the module. ChangeName
            // does nothing when no matching node is shown.
            for (short i = 0; i < i16_ComPortCount; i++)
            {
                if (ComPorts[i].IsModuleAttached(param_i32_ModuleID) >= 0 || ComPorts[i].IsNodeAttached(param_i32_ModuleID) >= 0)
                {
                    ChangeName(i, param_i32_ModuleID, param_str_ModuleName);
                    break;
                }
            }
        }
        #endregion ComPort

        /// <summary>
        /// Linear search by port number; returns the array index or -1.
        /// </summary>
        public short IsComPortAttached(short param_i16_ComPortNumber)
        {
            for (short i = 0; i < i16_ComPortCount; i++)
            {
                if (ComPorts[i].Number == param_i16_ComPortNumber) return i;
            }
            return -1;
        }

        /// <summary>
        /// Linear search by exact port name, so "COM3" and "com3" are different ports.
        /// </summary>
        public short IsComPortAttached(string param_str_ComPortName)
        {
            for (short i = 0; i < i16_ComPortCount; i++)
            {
                if (ComPorts[i].Name == param_str_ComPortName) return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns 0 after adding, or -285 when that port number is already listed. The cast to int
        /// selects the private overload, which does the actual append.
        /// </summary>
        public short AddComPort(short param_i16_ComPortNumber)
        {
            if (IsComPortAttached(param_i16_ComPortNumber) == -1)
            {
                AddComPort((int)param_i16_ComPortNumber);
                return 0;
            }
            else
            {
                return -285;
            }
        }

        /// <summary>
        /// Returns -284 for a name IsComPortNameValid rejects, -285 when the exact name is already
        /// listed, and 0 otherwise. For example "COM5" parses to 5 and goes through the number
        /// overload.
        /// </summary>
        public short AddComPort(string param_str_ComPortName)
        {
            if (IsComPortNameValid(param_str_ComPortName))
            {
                if (IsComPortAttached(param_str_ComPortName) == -1)
                {
                    var ComPortNumber = Convert.ToInt16(param_str_ComPortName.Replace("COM", ""));
                    AddComPort(ComPortNumber);
                    return 0;
                }
                else
                {
                    return -285;
                }
            }
            else
            {
                return -284;
            }
        }

        /// <summary>
        /// Clears the tree and every port by running the full reset.
        /// </summary>
        public void DeleteAll()
        {
            InitializeComponents();
        }

        public short ComPortCount
        {
            get
            {
                return i16_ComPortCount;
            }
        }

        /// <summary>
        /// Looks up the key among the children of the first child of the first root node, then
        /// selects the first root node. Nodes[0].Nodes[0] must exist, or
        /// ArgumentOutOfRangeException is thrown.
        /// </summary>
        public void SetSelectedNode(string str_NodeName)
        {
            SelectedNode = null;
            var i = Nodes[0].Nodes[0].Nodes.IndexOfKey(str_NodeName);
            SelectedNode = Nodes[0];
        }

        #region Struktur
        /// <summary>
        /// Builds a bus-node label from the parts enabled in TreeViewSettings, separated by
        /// Seperator, with no separator before the first part. With ID and address on, separator "
        /// - " and address 7, the result is "&lt;formatted ID&gt; - (7)". With only the address on
        /// it is " (7)", and with every part off it is an empty string.
        /// </summary>
        private string GetNodeText(short param_i16_ComPortIndex, short param_i16_NodeIndex)
        {
            var returnString = "";
            if (TreeViewSettings.ShowIDNumbers)
            {
                if (returnString != "")
                {
                    returnString = returnString + TreeViewSettings.Seperator + Conversions.GetIDNumberAsString(ComPorts[param_i16_ComPortIndex].Nodes[param_i16_NodeIndex].ID_Number);
                }
                else
                {
                    returnString = Conversions.GetIDNumberAsString(ComPorts[param_i16_ComPortIndex].Nodes[param_i16_NodeIndex].ID_Number);
                }
            }
            if (TreeViewSettings.ShowDesignator)
            {
                if (returnString != "")
                {
                    returnString = returnString + TreeViewSettings.Seperator + ComPorts[param_i16_ComPortIndex].Nodes[param_i16_NodeIndex].ModuleName;
                }
                else
                {
                    returnString = ComPorts[param_i16_ComPortIndex].Nodes[param_i16_NodeIndex].ModuleName;
                }
            }
            if (TreeViewSettings.ShowType)
            {
                if (returnString != "")
                {
                    returnString = returnString + TreeViewSettings.Seperator + ComPorts[param_i16_ComPortIndex].Nodes[param_i16_NodeIndex].ModuleType;
                }
                else   // Bei leerem returnString
                {
                    returnString = ComPorts[param_i16_ComPortIndex].Nodes[param_i16_NodeIndex].ModuleName; // Wenn nichts da ist der Modulname anstatt eines Zahlenwertes
                }
            }
            if (TreeViewSettings.ShowAddresses)
            {
                if (returnString != "")
                {
                    // The address follows the separator with no space before the bracket, unlike
                    // the " (" used when it is the only part.
                    returnString = returnString + TreeViewSettings.Seperator + "(" + ComPorts[param_i16_ComPortIndex].Nodes[param_i16_NodeIndex].Address + ")";

                }
                else
                {
                    returnString = " (" + ComPorts[param_i16_ComPortIndex].Nodes[param_i16_NodeIndex].Address + ")";
                }
            }
            return returnString;
        }

        /// <summary>
        /// Builds a module label in the same order as GetNodeText, reading from the port's Modules
        /// list. A negative index, as IsModuleAttached returns for an unknown ID, gives an empty
        /// string. When the stored name was not read successfully, the name is fetched over the
        /// bus. Application.DoEvents between parts keeps the window responsive while slow bus reads
        /// happen.
        /// </summary>
        private string GetModuleText(short param_i16_ComPortIndex, short param_i16_ModuleIndex)
        {
            var returnString = "";
            if (param_i16_ModuleIndex >= 0)
            {
                if (TreeViewSettings.ShowIDNumbers)
                {
                    if (returnString != "")
                    {
                        returnString = returnString + TreeViewSettings.Seperator + Conversions.GetIDNumberAsString(ComPorts[param_i16_ComPortIndex].Modules[param_i16_ModuleIndex].ID_Number);
                    }
                    else
                    {
                        returnString = Conversions.GetIDNumberAsString(ComPorts[param_i16_ComPortIndex].Modules[param_i16_ModuleIndex].ID_Number);
                    }
                }
                Application.DoEvents();

                if (TreeViewSettings.ShowDesignator)
                {
                    // Tabs are removed from the stored name before it is used.
                    var str_ModuleName = ComPorts[param_i16_ComPortIndex].Modules[param_i16_ModuleIndex]._ModuleName.Value.Replace("\t", "");
                    // Only a name whose read failed is fetched again. Names already read come from
                    // memory, so a rebuild does not touch the bus for them.
                    if (!ComPorts[param_i16_ComPortIndex].Modules[param_i16_ModuleIndex]._ModuleName.WasReadSuccessfully)
                    {
                        // The port is opened just for this read, and the finally block closes it
                        // even when the read throws. The exception itself is swallowed, leaving
                        // whatever name was there.
                        ComPorts[param_i16_ComPortIndex].OpenCom();
                        try
                        {
                            str_ModuleName = ComPorts[param_i16_ComPortIndex].Modules[param_i16_ModuleIndex]._ModuleName.Value.Replace("\t", "");
                            // The bus is queried only when the cached value is empty after
                            // stripping tabs.
                            if (str_ModuleName == "")
                            {
                                ComPorts[param_i16_ComPortIndex].Modules[param_i16_ModuleIndex]._ModuleName.GetValueViaEasyBus(ComPorts[param_i16_ComPortIndex].Modules[param_i16_ModuleIndex].Address);
                                str_ModuleName = ComPorts[param_i16_ComPortIndex].Modules[param_i16_ModuleIndex]._ModuleName.Value.Replace("\t", "");
                            }
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            ComPorts[param_i16_ComPortIndex].CloseCom();
                        }
                    }

                    if (returnString != "")
                    {
                        returnString = returnString + TreeViewSettings.Seperator + str_ModuleName;
                    }
                    else
                    {
                        returnString = str_ModuleName;
                    }
                    Application.DoEvents();
                }

                if (TreeViewSettings.ShowType)
                {
                    if (returnString != "")
                    {
                        returnString = returnString + TreeViewSettings.Seperator + ComPorts[param_i16_ComPortIndex].Modules[param_i16_ModuleIndex].ModuleType;
                    }
                    else
                    {
                        returnString = ComPorts[param_i16_ComPortIndex].Modules[param_i16_ModuleIndex].ModuleName;
                    }
                    Application.DoEvents();
                }
                if (TreeViewSettings.ShowAddresses)
                {
                    if (returnString != "")
                    {
                        returnString = returnString + TreeViewSettings.Seperator + "(" + ComPorts[param_i16_ComPortIndex].Modules[param_i16_ModuleIndex].Address + ")";
                    }
                    else
                    {
                        returnString = " (" + ComPorts[param_i16_ComPortIndex].Modules[param_i16_ModuleIndex].Address + ")";
                    }
                    Application.DoEvents();
                }
                // Tabs and NUL characters are removed last. For example "Sensor1\0\0" becomes
                // "Sensor1", and the default separator " -\t" becomes " -".
                returnString = returnString.Replace("\t", "").Replace("\0", "");
            }
            return returnString;
        }

        /// <summary>
        /// Runs the single-port rebuild for each port in order. Each of those calls clears Nodes
        /// first, so afterwards the tree shows the last port handled.
        /// </summary>
        private void UpdateStruktur()
        {
            for (short ComPortIndex = 0; ComPortIndex < ComPortCount; ComPortIndex++)  // Durchlaufen aller Com Ports
            {
                UpdateStruktur(ComPortIndex);
                Application.DoEvents();
            }
            ExpandAll();
            Application.DoEvents();
        }

        /// <summary>
        /// Translates a port name into its index. An unknown name gives -1, and
        /// UpdateStruktur(short) treats -1 as every port.
        /// </summary>
        public void UpdateStruktur(string param_str_ComPortName)
        {
            var ComPortIndex = GetComPortIndex(param_str_ComPortName);
            UpdateStruktur(ComPortIndex);
        }

        /// <summary>
        /// True while a rebuild delegate is running. It is set inside the delegate, so calls that
        /// arrive while a rebuild runs are dropped, not queued. Calls posted with BeginInvoke
        /// before the first one starts can still queue behind it.
        /// </summary>
        private bool b_Updating = false;

        /// <summary>
        /// Aktalisiert den TreeView
        /// </summary>
        /// <param name="param_i16_ComPortIndex">Index des ComPortes, für den der TreeView aktualisiert werden soll</param>
        public void UpdateStruktur(short param_i16_ComPortIndex)
        {
            // The rebuild is wrapped in a delegate so the same code can run directly on the UI
            // thread or be posted there from another thread.
            System.Windows.Forms.MethodInvoker methodInvokerDelegate;
            try
            {
                if (!b_Updating)
                {
                    // -1 selects every port.
                    if (param_i16_ComPortIndex == -1)
                    {
                        UpdateStruktur();
                    }
                    else
                    {
                        methodInvokerDelegate = () =>
                        {
                            // AfterSelect is detached for the whole rebuild, because assigning
                            // SelectedNode below would otherwise fire __AfterSelect and
                            // SelectedItemChanged for nodes being built.
                            b_Updating = true;
                            AfterSelect -= new TreeViewEventHandler(__AfterSelect);
                            try
                            {
                                if (TreeViewSettings.LargeIcons)
                                {
                                    this.AddImagesToImageList(LargeIcons, LargeIcons);
                                }
                                else
                                {
                                    this.AddImagesToImageList(NormalIcons, NormalIcons);
                                }
                                // AddImagesToImageList attaches the handlers again, so AfterSelect
                                // is taken off once more for the rebuild.
                                AfterSelect -= new TreeViewEventHandler(__AfterSelect);

                                short ComPortIndex = param_i16_ComPortIndex;
                                // The port's own view settings follow the shared name and type
                                // flags before any label is built.
                                ComPorts[ComPortIndex].ViewSettingsUser(TreeViewSettings.ShowDesignator, TreeViewSettings.ShowType);

                                string Name, Text;
                                Name = ComPorts[ComPortIndex].Name;
                                Text = ComPorts[ComPortIndex].Name;
                                SelectedNode = new TreeNode();

                                Nodes.Clear();
                                // Root node keyed and labelled with the port name, for example
                                // "COM3". __AfterSelect and __ItemDrag read this label as the
                                // first segment of FullPath to find the port.
                                Nodes.Add(Name, Text, ComPorts[ComPortIndex].ImageKey, ComPorts[ComPortIndex].SelectedImageKey);

                                // SelectedNode serves as the insertion point: first the root, then
                                // the transformer if present, then the converter that all bus
                                // nodes and free modules go under.
                                SelectedNode = Nodes[0];
                                // Without a converter, only the root node is shown.
                                if (ComPorts[ComPortIndex].IsConverterConnected)
                                {
                                    if (ComPorts[ComPortIndex].IsTransformerConnected)
                                    {
                                        Name = ComPorts[ComPortIndex].Name + "Transformer";
                                        Text = ComPorts[ComPortIndex].TransformerName;
                                        SelectedNode.Nodes.Add(Name, Text, ComPorts[ComPortIndex].TransformerImageKey, ComPorts[ComPortIndex].SelectedTransformerImageKey);
                                        SelectedNode = SelectedNode.Nodes[0];
                                    }

                                    // Key "COM3Converter" for port 3. AddNode, AddNodeToStruktur
                                    // and AddModuleToStruktur find the converter by this key, and
                                    // __AfterSelect recognises it by "Converter".
                                    Name = ComPorts[ComPortIndex].Name + "Converter";
                                    Text = ComPorts[ComPortIndex].ConverterName;
                                    SelectedNode.Nodes.Add(Name, Text, ComPorts[ComPortIndex].ConverterImageKey, ComPorts[ComPortIndex].SelectedConverterImageKey);
                                    SelectedNode = SelectedNode.Nodes[0];
                                    Update();

                                    var NodeCount = ComPorts[ComPortIndex].NodeCount;
                                    var ModuleCount = ComPorts[ComPortIndex].ModuleCount;

                                    // Bus nodes are added first and in order, so converter child
                                    // NodeIndex is always the bus node with that index. The module
                                    // loop relies on this when it writes
                                    // SelectedNode.Nodes[NodeIndex].
                                    for (short NodeIndex = 0; NodeIndex < NodeCount; NodeIndex++)
                                    {
                                        // Bus nodes and modules are keyed by the decimal ID.
                                        // ChangeName, ChangeAddress, ChangeIcon and __AfterSelect
                                        // look them up or parse them by that key.
                                        Name = ComPorts[ComPortIndex].Nodes[NodeIndex].ID_Number.ToString();
                                        Text = GetNodeText(ComPortIndex, NodeIndex);
                                        SelectedNode.Nodes.Add(Name, Text, ComPorts[ComPortIndex].Nodes[NodeIndex].ImageKey, ComPorts[ComPortIndex].Nodes[NodeIndex].SelectedImageKey);
                                        Update();
                                        ExpandAll();
                                        // Each inserted bus node is announced with its ID as
                                        // sender.
                                        AddedNewModuleToStructureEvent(ComPorts[ComPortIndex].Nodes[NodeIndex].ID_Number);

                                        // ModuleCount is reused for the modules attached to this
                                        // bus node.
                                        ModuleCount = ComPorts[ComPortIndex].Nodes[NodeIndex].AttatchedModules;

                                        for (short ModuleIndex = 0; ModuleIndex < ModuleCount; ModuleIndex++)
                                        {
                                            var attachedModuleID = ComPorts[ComPortIndex].Nodes[NodeIndex].GetConnectedModuleID(ModuleIndex);
                                            var attachedModuleAddress = ComPorts[ComPortIndex].Nodes[NodeIndex].GetConnectedModuleAddress(ModuleIndex);
                                            // IDs that the bus node lists but that are missing
                                            // from the port's Modules list are skipped.
                                            short attachedModuleIndex = ComPorts[ComPortIndex].IsModuleAttached(attachedModuleID);
                                            if (attachedModuleIndex >= 0)
                                            {
                                                // A container gets a group node keyed "<ID>
                                                // Hauptmodul" with the type as text. The container
                                                // itself and then each of its attached modules go
                                                // under that group. For ID 4711 the group key is
                                                // "4711 Hauptmodul" with a child keyed "4711".
                                                if (ComPorts[ComPortIndex].Modules[attachedModuleIndex].IsContainer)
                                                {

                                                    Name = attachedModuleID.ToString() + " Hauptmodul";
                                                    Text = ComPorts[ComPortIndex].Modules[attachedModuleIndex].ModuleType;
                                                    var ImageKey = Conversions.GetImageKeyFromIDNumber(ComPorts[ComPortIndex].Modules[attachedModuleIndex].ID_Number);
                                                    SelectedNode.Nodes[NodeIndex].Nodes.Add(Name, Text, ImageKey, ImageKey);
                                                    Name = attachedModuleID.ToString();
                                                    Text = Conversions.GetIDNumberAsString(attachedModuleID);
                                                    // Finds the group node just added; IndexOfKey
                                                    // returns -1 when no child has the key.
                                                    int subModulIndex = SelectedNode.Nodes[NodeIndex].Nodes.IndexOfKey(attachedModuleID.ToString() + " Hauptmodul");
                                                    Text = GetModuleText(param_i16_ComPortIndex, ComPorts[param_i16_ComPortIndex].IsModuleAttached(attachedModuleID));
                                                    SelectedNode.Nodes[NodeIndex].Nodes[subModulIndex].Nodes.Add(Name, Text, ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].ImageKey, ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].SelectedImageKey);
                                                    Update();
                                                    AddedNewModuleToStructureEvent(attachedModuleID);
                                                    // The count is read once into SubModuleIndex, and i1
                                                    // walks 0 up to that count over the container's
                                                    // attached modules.
                                                    for (short SubModuleIndex = ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].AttatchedModules, i1 = 0; i1 < SubModuleIndex; i1++)
                                                    {
                                                        attachedModuleID = ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].GetConnectedModuleID(i1);
                                                        attachedModuleAddress = ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].GetConnectedModuleAddress(i1);

                                                        Name = attachedModuleID.ToString();
                                                        Text = Conversions.GetIDNumberAsString(attachedModuleID);
                                                        short attachedModuleIndex1 = ComPorts[param_i16_ComPortIndex].IsModuleAttached(attachedModuleID);
                                                        if (attachedModuleIndex1 >= 0)
                                                        {
                                                            Text = GetModuleText(param_i16_ComPortIndex, ComPorts[param_i16_ComPortIndex].IsModuleAttached(attachedModuleID));
                                                            SelectedNode.Nodes[NodeIndex].Nodes[subModulIndex].Nodes.Add(Name, Text, ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex1].ImageKey, ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex1].SelectedImageKey);
                                                            Update();
                                                            AddedNewModuleToStructureEvent(attachedModuleID);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Modules that belong to a container are left out
                                                    // here, because they appear under their container's
                                                    // group node instead.
                                                    if (!ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].IsContainerMember)
                                                    {
                                                        Name = attachedModuleID.ToString();
                                                        Text = GetModuleText(param_i16_ComPortIndex, ComPorts[param_i16_ComPortIndex].IsModuleAttached(attachedModuleID));
                                                        SelectedNode.Nodes[NodeIndex].Nodes.Add(Name, Text, ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].ImageKey, ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].SelectedImageKey);
                                                        Update();
                                                        AddedNewModuleToStructureEvent(attachedModuleID);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Second pass over all port modules. Those that belong neither
                                    // to a bus node (IsKnotenMember) nor to a container become
                                    // direct children of the converter, with the same grouping for
                                    // containers.
                                    ModuleCount = ComPorts[ComPortIndex].ModuleCount;
                                    for (short ModuleIndex = 0; ModuleIndex < ModuleCount; ModuleIndex++)
                                    {
                                        bool IsKnotenMember = ComPorts[ComPortIndex].Modules[ModuleIndex].IsKnotenMember;
                                        bool IsContainerMember = ComPorts[ComPortIndex].Modules[ModuleIndex].IsContainerMember;
                                        int ModuleID = ComPorts[ComPortIndex].Modules[ModuleIndex].ID_Number;
                                        int ModuleAddress = ComPorts[ComPortIndex].Modules[ModuleIndex].Address;
                                        if (!IsKnotenMember && !IsContainerMember)
                                        {
                                            if (ComPorts[ComPortIndex].Modules[ModuleIndex].IsContainer)
                                            {
                                                Name = ModuleID.ToString() + " Hauptmodul";
                                                Text = ComPorts[ComPortIndex].Modules[ModuleIndex].ModuleType;
                                                var ImageKey = Conversions.GetImageKeyFromIDNumber(ComPorts[ComPortIndex].Modules[ModuleIndex].ID_Number);

                                                SelectedNode.Nodes.Add(Name, Text, ImageKey, ImageKey);
                                                Name = ModuleID.ToString();
                                                Text = Conversions.GetIDNumberAsString(ModuleID);
                                                int subModulIndex = SelectedNode.Nodes.IndexOfKey(ModuleID.ToString() + " Hauptmodul");
                                                Text = GetModuleText(param_i16_ComPortIndex, ComPorts[param_i16_ComPortIndex].IsModuleAttached(ModuleID));
                                                SelectedNode.Nodes[subModulIndex].Nodes.Add(Name, Text, ComPorts[ComPortIndex].Modules[ModuleIndex].ImageKey, ComPorts[ComPortIndex].Modules[ModuleIndex].SelectedImageKey);
                                                Update();
                                                AddedNewModuleToStructureEvent(ModuleID);


                                                var ubModuleIndex = ComPorts[ComPortIndex].Modules[ModuleIndex].AttatchedModules;
                                                for (short SubModuleIndex = 0; SubModuleIndex < ubModuleIndex; SubModuleIndex++)
                                                {
                                                    ModuleID = ComPorts[ComPortIndex].Modules[ModuleIndex].GetConnectedModuleID(SubModuleIndex);
                                                    ModuleAddress = ComPorts[ComPortIndex].Modules[ModuleIndex].GetConnectedModuleAddress(SubModuleIndex);
                                                    var attachedModule = ComPorts[ComPortIndex].IsModuleAttached(ModuleID);
                                                    Name = ModuleID.ToString();
                                                    Text = Conversions.GetIDNumberAsString(ModuleID);
                                                    if (attachedModule >= 0)
                                                    {
                                                        Text = GetModuleText(param_i16_ComPortIndex, ComPorts[param_i16_ComPortIndex].IsModuleAttached(ModuleID));
                                                        SelectedNode.Nodes[subModulIndex].Nodes.Add(Name, Text, ComPorts[param_i16_ComPortIndex].Modules[attachedModule].ImageKey, ComPorts[param_i16_ComPortIndex].Modules[attachedModule].SelectedImageKey);
                                                        Update();
                                                        AddedNewModuleToStructureEvent(ModuleID);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (!ComPorts[ComPortIndex].Modules[ModuleIndex].IsContainerMember)
                                                {
                                                    Name = ModuleID.ToString();
                                                    Text = Conversions.GetIDNumberAsString(ModuleID);
                                                    Text = GetModuleText(param_i16_ComPortIndex, ComPorts[param_i16_ComPortIndex].IsModuleAttached(ModuleID));
                                                    SelectedNode.Nodes.Add(Name, Text, ComPorts[ComPortIndex].Modules[ModuleIndex].ImageKey, ComPorts[ComPortIndex].Modules[ModuleIndex].SelectedImageKey);
                                                    Update();
                                                    AddedNewModuleToStructureEvent(ModuleID);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // Any exception ends the rebuild early and leaves a partly built
                                // tree. The finally block still clears b_Updating and re-attaches
                                // AfterSelect.
                                return;
                            }
                            finally
                            {
                                b_Updating = false;
                                // This is the only attach in the delegate after the extra removal
                                // above, so AfterSelect ends with one subscription.
                                AfterSelect += new TreeViewEventHandler(__AfterSelect);
                            }
                        };
                        // From a worker thread the rebuild is posted with BeginInvoke, and this
                        // method returns before the tree changes. On the UI thread it runs at
                        // once.
                        if (this.InvokeRequired)
                        {
                            this.BeginInvoke(methodInvokerDelegate);
                        }
                        else
                        {
                            methodInvokerDelegate();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the whole converter subtree in a detached TreeNode first, then clears the tree,
        /// reloads the icons and adds the root, optional transformer and finished subtree in one
        /// step. The old tree stays visible during the slow label reads. Unlike UpdateStruktur, it
        /// does not check InvokeRequired, has no try block and adds the converter whether or not
        /// IsConverterConnected is set. It must run on the UI thread.
        /// </summary>
        public void UpdateStrukt(short param_i16_ComPortIndex)
        {
            AfterSelect -= new TreeViewEventHandler(__AfterSelect);
            var Name = ComPorts[param_i16_ComPortIndex].Name;
            var Text = ComPorts[param_i16_ComPortIndex].Name;
            // The key "COM<number>Converter" matches the name-based key used by UpdateStruktur,
            // because port names are "COM" plus the number.
            TreeNode ConverterNode = new TreeNode(ComPorts[param_i16_ComPortIndex].ConverterName);
            ConverterNode.Name = "COM" + ComPorts[param_i16_ComPortIndex].Number.ToString() + "Converter";
            ConverterNode.ImageKey = ComPorts[param_i16_ComPortIndex].ConverterImageKey;
            ConverterNode.SelectedImageKey = ComPorts[param_i16_ComPortIndex].SelectedConverterImageKey;
            var NodeCount = ComPorts[param_i16_ComPortIndex].NodeCount;
            var ModuleCount = ComPorts[param_i16_ComPortIndex].ModuleCount;

            // As in UpdateStruktur, bus nodes are added in order, so
            // ConverterNode.Nodes[NodeIndex] is the bus node being filled.
            for (short NodeIndex = 0; NodeIndex < NodeCount; NodeIndex++)
            {
                Name = ComPorts[param_i16_ComPortIndex].Nodes[NodeIndex].ID_Number.ToString();
                Text = GetNodeText(param_i16_ComPortIndex, NodeIndex);
                ConverterNode.Nodes.Add(Name, Text, ComPorts[param_i16_ComPortIndex].Nodes[NodeIndex].ImageKey, ComPorts[param_i16_ComPortIndex].Nodes[NodeIndex].SelectedImageKey);
                ExpandAll();
                // DoEvents is called throughout so the window keeps repainting while GetModuleText
                // may be reading names over the bus.
                Application.DoEvents();
                AddedNewModuleToStructureEvent(ComPorts[param_i16_ComPortIndex].Nodes[NodeIndex].ID_Number);

                ModuleCount = ComPorts[param_i16_ComPortIndex].Nodes[NodeIndex].AttatchedModules;

                for (short ModuleIndex = 0; ModuleIndex < ModuleCount; ModuleIndex++)
                {
                    Application.DoEvents();
                    var attachedModuleID = ComPorts[param_i16_ComPortIndex].Nodes[NodeIndex].GetConnectedModuleID(ModuleIndex);
                    ComPorts[param_i16_ComPortIndex].Nodes[NodeIndex].GetConnectedModuleAddress(ModuleIndex);

                    short attachedModuleIndex = ComPorts[param_i16_ComPortIndex].IsModuleAttached(attachedModuleID);
                    if (attachedModuleIndex >= 0)
                    {
                        // Same container layout as UpdateStruktur: a "<ID> Hauptmodul" group
                        // holding the container and its attached modules.
                        if (ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].IsContainer)
                        {
                            Name = attachedModuleID.ToString() + " Hauptmodul";
                            Text = ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].ModuleType;
                            var ImageKey = Conversions.GetImageKeyFromIDNumber(ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].ID_Number);
                            ConverterNode.Nodes[NodeIndex].Nodes.Add(Name, Text, ImageKey, ImageKey);
                            Name = attachedModuleID.ToString();
                            Text = Conversions.GetIDNumberAsString(attachedModuleID) + " Hauptmodul";
                            int subModulIndex = ConverterNode.Nodes[NodeIndex].Nodes.IndexOfKey(attachedModuleID.ToString() + " Hauptmodul");
                            Text = GetModuleText(param_i16_ComPortIndex, ComPorts[param_i16_ComPortIndex].IsModuleAttached(attachedModuleID));
                            ConverterNode.Nodes[NodeIndex].Nodes[subModulIndex].Nodes.Add(Name, Text, ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].ImageKey, ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].SelectedImageKey);
                            ExpandAll();
                            Application.DoEvents();
                            AddedNewModuleToStructureEvent(attachedModuleID);
                            Application.DoEvents();
                            for (short SubModuleCount = ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].AttatchedModules, SubModuleIndex = 0; SubModuleIndex < SubModuleCount; SubModuleIndex++)
                            {
                                attachedModuleID = ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].GetConnectedModuleID(SubModuleIndex);
                                ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].GetConnectedModuleAddress(SubModuleIndex);
                                Name = attachedModuleID.ToString();
                                Text = Conversions.GetIDNumberAsString(attachedModuleID);
                                short subModuleAttachedIndex = ComPorts[param_i16_ComPortIndex].IsModuleAttached(attachedModuleID);
                                Application.DoEvents();
                                if (subModuleAttachedIndex >= 0)
                                {
                                    Text = GetModuleText(param_i16_ComPortIndex, ComPorts[param_i16_ComPortIndex].IsModuleAttached(attachedModuleID));
                                    ConverterNode.Nodes[NodeIndex].Nodes[subModulIndex].Nodes.Add(Name, Text, ComPorts[param_i16_ComPortIndex].Modules[subModuleAttachedIndex].ImageKey, ComPorts[param_i16_ComPortIndex].Modules[subModuleAttachedIndex].SelectedImageKey);
                                    ExpandAll();
                                    Application.DoEvents();
                                    AddedNewModuleToStructureEvent(attachedModuleID);
                                    Application.DoEvents();
                                }
                            }
                        }
                        else if (!ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].IsContainerMember)
                        {
                            Name = attachedModuleID.ToString();
                            Text = Conversions.GetIDNumberAsString(attachedModuleID);
                            Text = GetModuleText(param_i16_ComPortIndex, ComPorts[param_i16_ComPortIndex].IsModuleAttached(attachedModuleID));
                            Application.DoEvents();
                            ConverterNode.Nodes[NodeIndex].Nodes.Add(Name, Text, ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].ImageKey, ComPorts[param_i16_ComPortIndex].Modules[attachedModuleIndex].SelectedImageKey);
                            ExpandAll();
                            Application.DoEvents();
                            AddedNewModuleToStructureEvent(attachedModuleID);
                            Application.DoEvents();
                        }
                    }
                }
            }
            // Modules attached to neither a bus node nor a container hang directly off the
            // converter.
            ModuleCount = ComPorts[param_i16_ComPortIndex].ModuleCount;
            for (short ModuleIndex = 0; ModuleIndex < ModuleCount; ModuleIndex++)
            {
                Application.DoEvents();
                bool IsKnotenMember = ComPorts[param_i16_ComPortIndex].Modules[ModuleIndex].IsKnotenMember;
                bool IsContainerMember = ComPorts[param_i16_ComPortIndex].Modules[ModuleIndex].IsContainerMember;
                int ModuleID = ComPorts[param_i16_ComPortIndex].Modules[ModuleIndex].ID_Number;
                int ModuleAddress = ComPorts[param_i16_ComPortIndex].Modules[ModuleIndex].Address;
                if (!IsKnotenMember && !IsContainerMember)
                {
                    if (ComPorts[param_i16_ComPortIndex].Modules[ModuleIndex].IsContainer)
                    {
                        Name = ModuleID.ToString() + " Hauptmodul";
                        Text = ComPorts[param_i16_ComPortIndex].Modules[ModuleIndex].ModuleType;
                        Application.DoEvents();
                        var ImageKey = Conversions.GetImageKeyFromIDNumber(ComPorts[param_i16_ComPortIndex].Modules[ModuleIndex].ID_Number);
                        ConverterNode.Nodes.Add(Name, Text, ImageKey, ImageKey);
                        Name = ModuleID.ToString();
                        Text = Conversions.GetIDNumberAsString(ModuleID);
                        Application.DoEvents();
                        int subModulIndex = ConverterNode.Nodes.IndexOfKey(ModuleID.ToString() + " Hauptmodul");
                        Text = GetModuleText(param_i16_ComPortIndex, ComPorts[param_i16_ComPortIndex].IsModuleAttached(ModuleID));
                        ConverterNode.Nodes[subModulIndex].Nodes.Add(Name, Text, ComPorts[param_i16_ComPortIndex].Modules[ModuleIndex].ImageKey, ComPorts[param_i16_ComPortIndex].Modules[ModuleIndex].SelectedImageKey);
                        ExpandAll();
                        Application.DoEvents();
                        AddedNewModuleToStructureEvent(ModuleID);
                        for (short SubModuleCount = ComPorts[param_i16_ComPortIndex].Modules[ModuleIndex].AttatchedModules, SubModuleIndex = 0; SubModuleIndex < SubModuleCount; SubModuleIndex++)
                        {
                            ModuleID = ComPorts[param_i16_ComPortIndex].Modules[ModuleIndex].GetConnectedModuleID(SubModuleIndex);
                            ModuleAddress = ComPorts[param_i16_ComPortIndex].Modules[ModuleIndex].GetConnectedModuleAddress(SubModuleIndex);
                            var attachedModule = ComPorts[param_i16_ComPortIndex].IsModuleAttached(ModuleID);
                            Name = ModuleID.ToString();
                            Text = Conversions.GetIDNumberAsString(ModuleID);
                            Application.DoEvents();
                            if (attachedModule >= 0)
                            {
                                Text = GetModuleText(param_i16_ComPortIndex, ComPorts[param_i16_ComPortIndex].IsModuleAttached(ModuleID));
                                ConverterNode.Nodes[subModulIndex].Nodes.Add(Name, Text, ComPorts[param_i16_ComPortIndex].Modules[attachedModule].ImageKey, ComPorts[param_i16_ComPortIndex].Modules[attachedModule].SelectedImageKey);
                                ExpandAll();
                                Application.DoEvents();
                                AddedNewModuleToStructureEvent(ModuleID);
                                Application.DoEvents();
                            }
                        }
                    }
                    else if (!ComPorts[param_i16_ComPortIndex].Modules[ModuleIndex].IsContainerMember)
                    {
                        Name = ModuleID.ToString();
                        Text = Conversions.GetIDNumberAsString(ModuleID);
                        Application.DoEvents();
                        Text = GetModuleText(param_i16_ComPortIndex, ComPorts[param_i16_ComPortIndex].IsModuleAttached(ModuleID));
                        ConverterNode.Nodes.Add(Name, Text, ComPorts[param_i16_ComPortIndex].Modules[ModuleIndex].ImageKey, ComPorts[param_i16_ComPortIndex].Modules[ModuleIndex].SelectedImageKey);
                        ExpandAll();
                        Application.DoEvents();
                        AddedNewModuleToStructureEvent(ModuleID);
                        Application.DoEvents();
                    }
                }
            }

            // The tree is emptied only now that the subtree is complete, and the icons are
            // reloaded at the current size.
            SelectedNode = null;
            Nodes.Clear();
            if (TreeViewSettings.LargeIcons)
            {
                this.AddImagesToImageList(LargeIcons, LargeIcons);
            }
            else
            {
                this.AddImagesToImageList(NormalIcons, NormalIcons);
            }
            var ComPortIndex = param_i16_ComPortIndex;
            // Syncs the port's view settings, as UpdateStruktur does.
            ComPorts[ComPortIndex].ViewSettingsUser(TreeViewSettings.ShowDesignator, TreeViewSettings.ShowType);
            Name = ComPorts[param_i16_ComPortIndex].Name;
            Text = ComPorts[param_i16_ComPortIndex].Name;
            Nodes.Clear();
            // The root uses ImageKey for the selected state too.
            Nodes.Add(Name, Text, ComPorts[ComPortIndex].ImageKey, ComPorts[ComPortIndex].ImageKey);
            // With a transformer connected, the converter subtree goes under the transformer;
            // otherwise it goes under the root.
            if (ComPorts[ComPortIndex].IsTransformerConnected)
            {
                Name = ComPorts[ComPortIndex].Name + "Transformer";
                Text = ComPorts[ComPortIndex].TransformerName;
                Nodes[0].Nodes.Add(Name, Text, ComPorts[ComPortIndex].TransformerImageKey, ComPorts[ComPortIndex].SelectedTransformerImageKey);
                Nodes[0].Nodes[0].Nodes.Add(ConverterNode);
                ExpandAll();
                Application.DoEvents();
            }
            else
            {
                Nodes[0].Nodes.Add(ConverterNode);
                ExpandAll();
                Application.DoEvents();
            }
            AfterSelect += new TreeViewEventHandler(__AfterSelect);
        }
        #endregion Struktur

        /// <summary>
        /// On the UI thread this returns ReplacementString. From another thread it posts itself and
        /// pumps messages with DoEvents until the posted call has finished, then returns that
        /// call's result, which is again ReplacementString.
        /// </summary>
        private string ChangeString(string StringToInvoke, string ReplacementString)
        {
            if (!this.InvokeRequired)
            {
                return ReplacementString;
            }
            IAsyncResult AsyncResult = this.BeginInvoke(new ChangeStringInvoker(ChangeString), new object[] { StringToInvoke, ReplacementString });
            while (!AsyncResult.IsCompleted)
            {
                Application.DoEvents();
            }
            return (string)this.EndInvoke(AsyncResult);
        }

        /// <summary>
        /// Rewrites the label of the node keyed by the module ID with the new name, first looking
        /// for the ID as a module and then as a bus node. Nothing changes unless designators are
        /// shown and exactly one node has that key. The separator is always written before the
        /// name, so with IDs off and separator " - ", name "Boiler" gives " - Boiler".
        /// </summary>
        public void ChangeName(short param_i16_ComPortIndex, int param_i32_ModuleID, string param_str_ModuleName)
        {
            try
            {
                if (!this.InvokeRequired)
                {
                    if (TreeViewSettings.ShowDesignator)
                    {
                        var FoundNodes = Nodes.Find(param_i32_ModuleID.ToString(), true);
                        // The search covers all levels. A container's own key "<ID>" differs from
                        // its group key "<ID> Hauptmodul", so a container still yields a single
                        // match.
                        if (FoundNodes.Length == 1)
                        {
                            short AttachedIndex = ComPorts[param_i16_ComPortIndex].IsModuleAttached(param_i32_ModuleID);
                            if (AttachedIndex >= 0)
                            {
                                var NodeText = "";
                                if (TreeViewSettings.ShowIDNumbers)
                                {
                                    NodeText = Conversions.GetIDNumberAsString(ComPorts[param_i16_ComPortIndex].Modules[AttachedIndex].ID_Number);
                                }
                                if (TreeViewSettings.ShowDesignator)
                                {
                                    NodeText = NodeText + TreeViewSettings.Seperator + param_str_ModuleName;
                                }
                                if (TreeViewSettings.ShowType)
                                {
                                    NodeText = NodeText + TreeViewSettings.Seperator + ComPorts[param_i16_ComPortIndex].Modules[AttachedIndex].ModuleType;
                                }
                                if (TreeViewSettings.ShowAddresses)
                                {
                                    // The address follows the separator and a space, for example
                                    // "<ID> -  (7)" with " - ".
                                    NodeText = NodeText + TreeViewSettings.Seperator + " (" + ComPorts[param_i16_ComPortIndex].Modules[AttachedIndex].Address + ")";
                                }
                                FoundNodes[0].Text = NodeText;
                            }
                            else
                            {
                                AttachedIndex = ComPorts[param_i16_ComPortIndex].IsNodeAttached(param_i32_ModuleID);
                                if (AttachedIndex >= 0)
                                {
                                    var NodeText = "";
                                    if (TreeViewSettings.ShowIDNumbers)
                                    {
                                        NodeText = Conversions.GetIDNumberAsString(ComPorts[param_i16_ComPortIndex].Nodes[AttachedIndex].ID_Number);
                                    }
                                    if (TreeViewSettings.ShowDesignator)
                                    {
                                        NodeText = NodeText + TreeViewSettings.Seperator + param_str_ModuleName;
                                    }
                                    if (TreeViewSettings.ShowType)
                                    {
                                        NodeText = NodeText + TreeViewSettings.Seperator + ComPorts[param_i16_ComPortIndex].Nodes[AttachedIndex].ModuleType;
                                    }
                                    if (TreeViewSettings.ShowAddresses)
                                    {
                                        NodeText = NodeText + TreeViewSettings.Seperator + " (" + ComPorts[param_i16_ComPortIndex].Nodes[AttachedIndex].Address + ")";
                                    }
                                    FoundNodes[0].Text = NodeText;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // From another thread the method posts itself to the UI thread and blocks in
                    // 125 ms waits until the posted call has finished.
                    IAsyncResult AsyncResult = this.BeginInvoke(new ChangeNameInvoker(ChangeName), new object[] { param_i16_ComPortIndex, param_i32_ModuleID, param_str_ModuleName });
                    while (!AsyncResult.IsCompleted)
                    {
                        AsyncResult.AsyncWaitHandle.WaitOne(125, false);
                    }
                    this.EndInvoke(AsyncResult);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works like ChangeName but runs only when addresses are shown, and writes the given new
        /// address while the name comes from the stored module or bus-node data.
        /// </summary>
        public void ChangeAddress(short param_i16_ComPortIndex, int param_i32_ModuleID, short param_i16_ModuleAddress)
        {
            try
            {
                if (!this.InvokeRequired)
                {
                    if (TreeViewSettings.ShowAddresses)
                    {
                        var FoundNodes = Nodes.Find(param_i32_ModuleID.ToString(), true);
                        if (FoundNodes.Length == 1)
                        {
                            short AttachedIndex = ComPorts[param_i16_ComPortIndex].IsModuleAttached(param_i32_ModuleID);
                            if (AttachedIndex >= 0)
                            {
                                var NodeText = "";
                                if (TreeViewSettings.ShowIDNumbers)
                                {
                                    NodeText = Conversions.GetIDNumberAsString(ComPorts[param_i16_ComPortIndex].Modules[AttachedIndex].ID_Number);
                                }
                                if (TreeViewSettings.ShowDesignator)
                                {
                                    NodeText = NodeText + TreeViewSettings.Seperator + ComPorts[param_i16_ComPortIndex].Modules[AttachedIndex].ModuleName;
                                }
                                if (TreeViewSettings.ShowType)
                                {
                                    NodeText = NodeText + TreeViewSettings.Seperator + ComPorts[param_i16_ComPortIndex].Modules[AttachedIndex].ModuleType;
                                }
                                if (TreeViewSettings.ShowAddresses)
                                {
                                    NodeText = NodeText + TreeViewSettings.Seperator + " (" + param_i16_ModuleAddress + ")";
                                }
                                FoundNodes[0].Text = NodeText;
                            }
                            else
                            {
                                AttachedIndex = ComPorts[param_i16_ComPortIndex].IsNodeAttached(param_i32_ModuleID);
                                if (AttachedIndex >= 0)
                                {
                                    var NodeText = "";
                                    if (TreeViewSettings.ShowIDNumbers)
                                    {
                                        NodeText = Conversions.GetIDNumberAsString(ComPorts[param_i16_ComPortIndex].Nodes[AttachedIndex].ID_Number);
                                    }
                                    if (TreeViewSettings.ShowDesignator)
                                    {
                                        NodeText = NodeText + TreeViewSettings.Seperator + ComPorts[param_i16_ComPortIndex].Nodes[AttachedIndex].ModuleName;
                                    }
                                    if (TreeViewSettings.ShowType)
                                    {
                                        NodeText = NodeText + TreeViewSettings.Seperator + ComPorts[param_i16_ComPortIndex].Nodes[AttachedIndex].ModuleType;
                                    }
                                    if (TreeViewSettings.ShowAddresses)
                                    {
                                        NodeText = NodeText + TreeViewSettings.Seperator + " (" + param_i16_ModuleAddress + ")";
                                    }
                                    FoundNodes[0].Text = NodeText;
                                }
                            }
                        }
                    }
                }
                else
                {
                    IAsyncResult AsyncResult = this.BeginInvoke(new ChangeAddressInvoker(ChangeAddress), new object[] { param_i16_ComPortIndex, param_i32_ModuleID, param_i16_ModuleAddress });
                    while (!AsyncResult.IsCompleted)
                    {
                        AsyncResult.AsyncWaitHandle.WaitOne(125, false);
                    }
                    this.EndInvoke(AsyncResult);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Changes the icon of a module node. Only IDs found in the port's Modules list count; bus
        /// nodes are not handled. The selected icon is the "Selected" variant of the key, so "T"
        /// gives "SelectedT"; both keys exist only after AddImagesToImageList has run.
        /// </summary>
        public void ChangeIcon(short param_i16_ComPortIndex, int param_i32_ModuleID, string param_str_ImageKey)
        {
            try
            {
                if (!this.InvokeRequired)
                {
                    var FoundNodes = Nodes.Find(param_i32_ModuleID.ToString(), true);
                    if (FoundNodes.Length == 1 && ComPorts[param_i16_ComPortIndex].IsModuleAttached(param_i32_ModuleID) >= 0)
                    {
                        FoundNodes[0].ImageKey = param_str_ImageKey;
                        FoundNodes[0].SelectedImageKey = "Selected" + param_str_ImageKey;
                    }
                }
                else
                {
                    // The cross-thread path is the same blocking post-and-wait used by ChangeName.
                    IAsyncResult AsyncResult = this.BeginInvoke(new ChangeIconInvoker(ChangeIcon), new object[] { param_i16_ComPortIndex, param_i32_ModuleID, param_str_ImageKey });
                    while (!AsyncResult.IsCompleted)
                    {
                        AsyncResult.AsyncWaitHandle.WaitOne(125, false);
                    }
                    this.EndInvoke(AsyncResult);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rebuilds only the top of the structure: root, transformer when connected, and converter
        /// when connected, with no bus nodes or modules. SelectedNode is left on the converter
        /// node, or on the deepest node added.
        /// </summary>
        public void RenewStruktur(short param_i16_ComPortIndex)
        {
            SelectedNode = null;
            Nodes.Clear();
            AfterSelect -= new TreeViewEventHandler(__AfterSelect);
            if (TreeViewSettings.LargeIcons)
            {
                this.AddImagesToImageList(LargeIcons, LargeIcons);
            }
            else
            {
                this.AddImagesToImageList(NormalIcons, NormalIcons);
            }
            short ComPortIndex = param_i16_ComPortIndex;
            ComPorts[ComPortIndex].ViewSettingsUser(TreeViewSettings.ShowDesignator, TreeViewSettings.ShowType);
            string Name = ComPorts[ComPortIndex].Name;
            string Text = ComPorts[ComPortIndex].Name;
            SelectedNode = new TreeNode();
            Nodes.Clear();
            Nodes.Add(Name, Text, ComPorts[ComPortIndex].ImageKey, ComPorts[ComPortIndex].SelectedImageKey);
            ExpandAll();
            Application.DoEvents();
            // SelectedNode serves as the insertion point, as in UpdateStruktur.
            SelectedNode = Nodes[0];
            if (ComPorts[ComPortIndex].IsConverterConnected)
            {
                if (ComPorts[ComPortIndex].IsTransformerConnected)
                {
                    Name = ComPorts[ComPortIndex].Name + "Transformer";
                    Text = ComPorts[ComPortIndex].TransformerName;
                    Nodes[0].Nodes.Add(Name, Text, ComPorts[ComPortIndex].TransformerImageKey, ComPorts[ComPortIndex].SelectedTransformerImageKey);
                    SelectedNode = Nodes[0].Nodes[0];
                    ExpandAll();
                    Application.DoEvents();
                }
                Name = ComPorts[ComPortIndex].Name + "Converter";
                Text = ComPorts[ComPortIndex].ConverterName;
                SelectedNode.Nodes.Add(Name, Text, ComPorts[ComPortIndex].ConverterImageKey, ComPorts[ComPortIndex].SelectedConverterImageKey);
                SelectedNode = SelectedNode.Nodes[0];
                Update();
                ExpandAll();
                Application.DoEvents();
            }
            AfterSelect += new TreeViewEventHandler(__AfterSelect);
        }

        /// <summary>
        /// Adds a bus node under the port's converter node, keyed by the formatted ID and labelled
        /// with the type. The converter node must exist, or indexing the empty result throws.
        /// AddModuleToNodeStruktur later finds this node by the same formatted key.
        /// </summary>
        public void AddNodeToStruktur(short param_i16_ComPortIndex, cl_BusNode BusNode)
        {
            var SelectedNodes = Nodes.Find(ComPorts[param_i16_ComPortIndex].Name + "Converter", true);
            SelectedNode = SelectedNodes[0];
            SelectedNode.Nodes.Add(Conversions.GetIDNumberAsString(BusNode.ID_Number), BusNode.ModuleType);
            Application.DoEvents();
            ExpandAll();
        }

        /// <summary>
        /// Adds a module under the node whose key is the formatted node ID, as AddNodeToStruktur
        /// creates it. If no such node exists, the empty result throws on indexing.
        /// </summary>
        public void AddModuleToNodeStruktur(short param_i16_ComPortIndex, int NodeIDNumber, cl_BusModule BusModul)
        {
            var SelectedNodes = Nodes.Find(Conversions.GetIDNumberAsString(NodeIDNumber), true);
            SelectedNode = SelectedNodes[0];
            SelectedNode.Nodes.Add(Conversions.GetIDNumberAsString(BusModul.ID_Number), BusModul.ModuleType);
            Application.DoEvents();
            ExpandAll();
        }

        /// <summary>
        /// Moves an existing module node, found by its formatted ID, under the node with the
        /// formatted node ID. A TreeNode that still belongs to a tree cannot be added elsewhere, so
        /// it is removed first. Both lookups must find at least one node.
        /// </summary>
        public void AddModuleToNodeStruktur(short param_i16_ComPortIndex, int NodeIDNumber, int ModuleIDNumber)
        {
            var SelectedNodes1 = Nodes.Find(Conversions.GetIDNumberAsString(NodeIDNumber), true);
            var SelectedNodes2 = Nodes.Find(Conversions.GetIDNumberAsString(ModuleIDNumber), true);
            Nodes.Remove(SelectedNodes2[0]);
            SelectedNode = SelectedNodes1[0];
            SelectedNode.Nodes.Add(SelectedNodes2[0]);
            Application.DoEvents();
            ExpandAll();
        }

        /// <summary>
        /// Adds a module under the port's converter node. When there is none, it falls back to the
        /// first root node, which throws if the tree is empty.
        /// </summary>
        public void AddModuleToStruktur(short param_i16_ComPortIndex, cl_BusModule BusModul)
        {
            var SelectedNodes = Nodes.Find(ComPorts[param_i16_ComPortIndex].Name + "Converter", true);
            if (SelectedNodes.Length == 0)
            {
                if (SelectedNode == null)
                {
                    SelectedNode = new TreeNode();
                }
                SelectedNode = Nodes[0];
            }
            else
            {
                SelectedNode = SelectedNodes[0];
            }

            SelectedNode.Nodes.Add(Conversions.GetIDNumberAsString(BusModul.ID_Number), BusModul.ModuleType);
            Application.DoEvents();
            ExpandAll();
        }

        /// <summary>
        /// Raised for each bus node or module the rebuild methods insert. The sender is the boxed
        /// int ID, not this control, and the EventArgs are empty.
        /// </summary>
        public event EventHandler AddedNewModuleToStructure;

        private void AddedNewModuleToStructureEvent(int _i32_IDNumber)
        {
            // Reading the delegate into a local first means a handler removed between the null
            // check and the call cannot cause a null invocation.
            EventHandler Event = AddedNewModuleToStructure;
            if (Event != null)
            {
                var e = new System.EventArgs();
                object sender = _i32_IDNumber;
                Event(sender, e);
            }
        }

        /// <summary>
        /// Raised by __AfterSelect with the current Selected object as its argument.
        /// </summary>
        public event EventHandler SelectedItemChanged;

        #region DragnDrop
        /// <summary>
        /// Node being dragged, set in __ItemDrag just before dragging starts.
        /// </summary>
        private System.Windows.Forms.TreeNode dragNode = null;

        /// <summary>
        /// Same search as IsComPortAttached(string): index of the exact name or -1.
        /// </summary>
        public short GetComPortIndex(string param_str_ComPortName)
        {
            for (short i = 0; i < i16_ComPortCount; i++)
            {
                if (ComPorts[i].Name == param_str_ComPortName) return i;
            }
            return -1;
        }
        public short GetComPortIndex(short param_i16_ComPortNumber)
        {
            for (short i = 0; i < i16_ComPortCount; i++)
            {
                if (ComPorts[i].Number == param_i16_ComPortNumber) return i;
            }
            return -1;
        }

        /// <summary>
        /// The effect is always None, so the tree refuses every drop, including its own nodes.
        /// __DragDrop and __DragLeave do nothing.
        /// </summary>
        private void __DragEnter(object sender, DragEventArgs e)
        {
            DragAndDropHelper.WithImageCursor.IsDataValid(e);
            e.Effect = DragDropEffects.None;
        }

        private void __DragDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Starts dragging a module node with its icon as cursor, but only for a left-button drag
        /// of a numeric node key that passes the rules below. FullPath uses the tree's labels and
        /// the default backslash separator, so "COM3\..." yields "COM3" as the port name.
        /// </summary>
        private void __ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (SelectedNode != null)
            {
                string Path = SelectedNode.FullPath;
                short _i16_index = (short)Path.IndexOf("\\");
                if (_i16_index >= 0)
                {
                    Path = Path.Remove(_i16_index);
                }
                if (Path.Contains("COM"))
                {
                    short _i16_ComPortIndex = GetComPortIndex(Path);
                    SelectedNode = (TreeNode)e.Item;
                    var str_NodeName = SelectedNode.Name;
                    // Keys containing any of these strings, such as "COM3Converter", are never
                    // dragged.
                    if (!str_NodeName.Contains("EBUW") && !str_NodeName.Contains("EBW") && !str_NodeName.Contains("COM") && !str_NodeName.Contains("EB3000"))
                    {
                        int NewNodeID;
                        try
                        {
                            // A key that is not a decimal number, for example "4711 Hauptmodul",
                            // becomes 0 and so cannot be dragged.
                            NewNodeID = Convert.ToInt32(str_NodeName);
                        }
                        catch
                        {
                            NewNodeID = 0;
                        }
                        // An ID missing from the port's Modules list, such as a bus node's ID,
                        // also ends as 0.
                        short _i16_attachedModuleIndex = ComPorts[_i16_ComPortIndex].IsModuleAttached(NewNodeID);
                        if (_i16_attachedModuleIndex >= 0)
                        {
                            // A module with more than one attached module can only be dragged when
                            // it belongs to a bus node, and not through its group node. Other
                            // modules must not be node members, and their type name must contain
                            // "EBB-OUT".
                            if (ComPorts[_i16_ComPortIndex].Modules[_i16_attachedModuleIndex].AttatchedModules > 1)
                            {
                                if (ComPorts[_i16_ComPortIndex].Modules[_i16_attachedModuleIndex].IsKnotenMember)
                                {
                                    if (((TreeNode)e.Item).Name.Contains("Hauptmodul"))
                                    {
                                        NewNodeID = 0;
                                    }
                                }
                                else
                                {
                                    NewNodeID = 0;
                                }
                            }
                            else
                            {
                                if (!ComPorts[_i16_ComPortIndex].Modules[_i16_attachedModuleIndex].IsKnotenMember)
                                {
                                    string TypeName = "";
                                    EASYBUSFunctions.Functions.GetType(NewNodeID, out TypeName);
                                    if (!TypeName.Contains("EBB-OUT"))
                                    {
                                        NewNodeID = 0;
                                    }
                                }
                            }
                        }
                        else
                        {
                            NewNodeID = 0;
                        }

                        if (NewNodeID != 0)
                        {
                            // MouseButtons is the current button state, so a drag started with
                            // another button only changes the selection.
                            if (MouseButtons == System.Windows.Forms.MouseButtons.Left)
                            {
                                if (!SelectedNode.Name.Contains("COM"))
                                {
                                    dragNode = (TreeNode)e.Item;
                                    SelectedNode = dragNode;
                                    var CursorImage = ImageList != null ? ImageList.Images[SelectedNode.ImageKey] : null;
                                    DragAndDropHelper.WithImageCursor.StartDragging(SelectedNode, CursorImage, new DragAndDropHelper.WithImageCursor.dlg_DoDragDrop(this.DoDragDrop));
                                    // The cursor image is disposed as soon as StartDragging
                                    // returns. Without one the cursor shows the text only.
                                    if (CursorImage != null)
                                        CursorImage.Dispose();
                                }
                                else
                                {
                                    SelectedNode = (TreeNode)e.Item;
                                }
                            }
                            else
                            {
                                SelectedNode = (TreeNode)e.Item;
                            }
                        }
                    }
                }
            }
        }

        private void __DragLeave(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Same as DragEnter: refuses every drop over the tree.
        /// </summary>
        private void __DragOver(object sender, DragEventArgs e)
        {
            DragAndDropHelper.WithImageCursor.IsDataValid(e);
            e.Effect = DragDropEffects.None;
        }
        #endregion

        #region Funktionen
        /// <summary>
        /// Turns a node into a Selected description and raises SelectedItemChanged. A numeric key
        /// is tried as a module first, then as a bus node. Non-numeric keys are matched by name:
        /// "Hauptmodul" group, transformer or "EBUW232", converter or "EBW", and "COM". A numeric
        /// key that is neither a module nor a bus node, and matches no name rule, reports nothing.
        /// </summary>
        private void __AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!b_AlreadyRaisedEvent)
            {
                b_AlreadyRaisedEvent = true;
                var ComPortIndex = (short)0;
                // The first FullPath segment is the root label, which is the port name.
                var NodeText = e.Node.FullPath.ToString();
                if (NodeText.Contains("\\"))
                {
                    NodeText = NodeText.Remove(NodeText.IndexOf("\\"));
                }
                // When the first segment is no port name, the index is -1. ComPorts[-1] then
                // throws inside the try block below, which sends the node to the name-based
                // checks.
                ComPortIndex = GetComPortIndex(NodeText);
                string Node_Name = e.Node.Name;
                bool b_SelectedFilled = false;
                if (!b_SelectedFilled)
                {
                    try
                    {
                        // Keys like "COM3Converter" throw FormatException here, which leads into
                        // the catch that handles "Hauptmodul" groups.
                        int BusID = Convert.ToInt32(Node_Name);
                        short AttachedIndex;
                        if (ComPorts[ComPortIndex].IsModuleAttached(BusID) >= 0)
                        {
                            AttachedIndex = ComPorts[ComPortIndex].IsModuleAttached(BusID);
                            Selected = new cl_SelectedItem();
                            Selected.ItemIndex = AttachedIndex;
                            Selected.ItemID = BusID;
                            Selected.ItemAddress = ComPorts[ComPortIndex].Modules[AttachedIndex].Address;
                            Selected.ItemName = ComPorts[ComPortIndex].Modules[AttachedIndex].ModuleName;
                            // An empty type is replaced by "MODULE", so ItemType is never empty
                            // for a module.
                            if (ComPorts[ComPortIndex].Modules[AttachedIndex].ModuleType != "")
                            {
                                Selected.ItemType = ComPorts[ComPortIndex].Modules[AttachedIndex].ModuleType;
                            }
                            else
                            {
                                Selected.ItemType = "MODULE";
                            }
                            Selected.Device = "MODULE";
                            b_SelectedFilled = true;
                        }
                        else if (ComPorts[ComPortIndex].IsNodeAttached(BusID) >= 0)
                        {
                            AttachedIndex = ComPorts[ComPortIndex].IsNodeAttached(BusID);
                            Selected = new cl_SelectedItem();
                            Selected.ItemIndex = AttachedIndex;
                            Selected.ItemID = BusID;
                            Selected.ItemAddress = ComPorts[ComPortIndex].Nodes[AttachedIndex].Address;
                            Selected.ItemName = ComPorts[ComPortIndex].Nodes[AttachedIndex].ModuleName;
                            // Bus nodes get "NODE" when their type is empty.
                            if (ComPorts[ComPortIndex].Nodes[AttachedIndex].ModuleType != "")
                            {
                                Selected.ItemType = ComPorts[ComPortIndex].Nodes[AttachedIndex].ModuleType;
                            }
                            else
                            {
                                Selected.ItemType = "NODE";
                            }
                            Selected.Device = "NODE";
                            b_SelectedFilled = true;
                        }
                    }
                    catch
                    {
                        // Group nodes have no ID, index or address, so all three are -1 and the
                        // name is the label, which is the container's type.
                        if (Node_Name.Contains("Hauptmodul"))
                        {
                            Selected = new cl_SelectedItem();
                            Selected.ItemIndex = -1;
                            Selected.ItemID = -1;
                            Selected.ItemAddress = -1;
                            Selected.ItemName = e.Node.Text;
                            Selected.ItemType = "HAUPTMODUL";
                            b_SelectedFilled = true;
                            Selected.Device = "HAUPTMODUL";
                        }
                        else
                        {
                            b_SelectedFilled = false;
                        }
                    }
                }
                if (!b_SelectedFilled)
                {
                    // Matches the "<port>Transformer" key built by the rebuild methods.
                    if (Node_Name.Contains("EBUW232") || Node_Name.Contains("Transformer"))
                    {
                        Selected = new cl_SelectedItem();
                        Selected.ItemIndex = -1;
                        Selected.ItemID = -1;
                        Selected.ItemAddress = -1;
                        Selected.ItemName = e.Node.Text;
                        Selected.ItemType = "EBUW";
                        b_SelectedFilled = true;
                        Selected.Device = "EBUW";
                    }
                }
                if (!b_SelectedFilled)
                {
                    // For the converter, ItemName gets the key, for example "COM3Converter", and
                    // ItemType gets the label text.
                    if (Node_Name.Contains("EBW") || Node_Name.Contains("Converter"))
                    {
                        Selected = new cl_SelectedItem();
                        Selected.ItemIndex = -1;
                        Selected.ItemID = -1;
                        Selected.ItemAddress = -1;
                        if (Node_Name.Contains("Converter"))
                        {
                            Selected.ItemName = Node_Name;
                        }
                        else
                        {
                            Selected.ItemName = Node_Name;
                        }
                        Selected.Device = "EBW";
                        Selected.ItemType = e.Node.Text;
                        b_SelectedFilled = true;
                    }
                }
                // Only the root key is the bare port name, so it is checked last after the longer
                // keys that also contain "COM".
                if (!b_SelectedFilled && Node_Name.Contains("COM"))
                {
                    Selected = new cl_SelectedItem();
                    Selected.ItemIndex = -1;
                    Selected.ItemID = -1;
                    Selected.ItemAddress = -1;
                    Selected.ItemName = Node_Name;
                    Selected.ItemType = "COM";
                    Selected.Device = "COM";
                    b_SelectedFilled = true;
                }
                if (b_SelectedFilled && SelectedItemChanged != null)
                {
                    // For "EBB-OUT" and "GIA20EB" items, Device is set to the type name, so receivers
                    // can tell them apart from ordinary modules.
                    if (Selected.ItemType == "EBB-OUT" || Selected.ItemType == "GIA20EB")
                    {
                        Selected.Device = Selected.ItemType;
                    }
                    NeedfulThings.Functions.RaiseEvent(SelectedItemChanged, new object[] { Selected });
                }
            }
        }
        #endregion

        /// <summary>
        /// The base handler runs first, then the drag helper shows its own image cursor while a
        /// drag started in __ItemDrag is in progress.
        /// </summary>
        protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
        {
            base.OnGiveFeedback(gfbevent);
            DragAndDropHelper.WithImageCursor.DisplayCustomCursor(gfbevent);
        }

        #region Clickevents
        private int i32_Clicks;
        /// <summary>
        /// A left double click clears the click flag, so the following mouse release does not
        /// re-report the selection.
        /// </summary>
        private void __MouseButtonDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                b_MouseButtonClicked = false; 
            }
        }

        /// <summary>
        /// e.Clicks is stored in the field i32_Clicks, which InitializeComponents resets to 0.
        /// </summary>
        private void __MouseButtonClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            i32_Clicks = e.Clicks;
            // Only the left button arms the release handler.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                b_MouseButtonClicked = true;
            }
        }

        /// <summary>
        /// Left release after a left click reopens the gate and, when the pointer is over the
        /// selected node, re-reports it through __AfterSelect. Clicking the node that is already
        /// selected therefore raises SelectedItemChanged again. Any other left or right release
        /// closes the gate.
        /// </summary>
        private void __MouseButtonRelease(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (b_MouseButtonClicked)
                {
                    b_MouseButtonClicked = false;
                    b_AlreadyRaisedEvent = false;
                    // The hit test uses the event's client coordinates.
                    TreeNode tempNode = GetNodeAt(e.X, e.Y);
                    // Re-reporting happens only when the node under the pointer is the selected
                    // one; clicks on empty space or on another node leave the gate open for the
                    // next AfterSelect.
                    if (SelectedNode != null && tempNode == SelectedNode)
                    {
                        try
                        {
                            // Errors from __AfterSelect are swallowed so a bad node cannot break
                            // mouse handling.
                            __AfterSelect(null, new TreeViewEventArgs(SelectedNode));
                        }
                        catch (Exception)
                        {
                        }                        
                    }
                }
                else
                {
                    // A left release without a preceding left click, as after a double click,
                    // closes the gate so the next AfterSelect is ignored.
                    b_AlreadyRaisedEvent = true;
                }
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // A right-button release also closes the gate, so right-clicking does not report a
                // selection.
                b_AlreadyRaisedEvent = true;
            }
        }
        #endregion
    }
}
