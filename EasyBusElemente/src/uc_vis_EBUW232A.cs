/*
 * Shows and edits the settings of an EBUW232A unit: which alarm-output module is assigned to it,
 * whether its alarm output is inverted, and a count it stores as the highest address. All of these
 * are exchanged over the bus with EASYBUSFunctions.Functions.Transmit at address 254. Each
 * exchange sits between the host-supplied OpenCom and CloseCom delegates, so SetOpenCom and
 * SetCloseCom must be assigned before any property or handler that talks to the bus is used.
 * Dropping a tree node on the combo box only raises ev_ItemDropped. The module itself arrives
 * through the AlarmAusgangsModul setter, which writes it to the unit and fills the
 * module-information panel. Captions are read from the "HauptMenü" XML file under XML_Path in the
 * current SystemLanguage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EASYBUSCommands;
using EASYBUSModule;
using EASYBUSFunctions;
using XML_Helper;
using DragAndDropHelper;
using System.Diagnostics;

namespace EasyBusElemente
{
    public partial class uc_vis_EBUW232A : UserControl
    {
        /// <summary>
        /// Scratch values passed by ref to Transmit. They are static, so every instance of this
        /// control shares them, and each call overwrites them with whatever the bus returned.
        /// </summary>
        private static short Priority;
        private static Int32 Integer;
        private static Double Float;
        /// <summary>
        /// Backing store for Error. It holds the status of the most recent OpenCom, Transmit or
        /// CloseCom call, and the checks below treat negative values as failure.
        /// </summary>
        private static Int16 ErrorCode;

        /// <summary>
        /// The alarm-output module currently assigned. It stays null until AlarmAusgangsModul is
        /// given a non-null module.
        /// </summary>
        private cl_Module Modul;
        private dlg_OpenCom OpenCom;
        /// <summary>
        /// Cached result of the last successful function-208 read at address 254. It is static, so
        /// all instances share it, and it is written back with function 209 whenever the alarm
        /// module is set or removed.
        /// </summary>
        private static short i16_HighestAddress;

        private dlg_CloseCom CloseCom;
        private string str_XML_Path;
        private Sprache _u_Language;
        private Int16 _i16_ModuleAddress;

        /// <summary>
        /// Both delegates return a status, and every caller here treats a value of 0 or more as
        /// success.
        /// </summary>
        public delegate Int16 dlg_CloseCom();
        public delegate Int16 dlg_OpenCom();

        /// <summary>
        /// Wraps the shared static ErrorCode, so an error stored by one instance is visible to all
        /// instances.
        /// </summary>
        private static Int16 Error
        {
            get
            {
                return ErrorCode;
            }
            set
            {
                ErrorCode = value;
            }
        }

        /// <summary>
        /// The setter assigns Checked only when the value differs. Setting Checked raises
        /// CheckedChanged, and that handler reads and writes the flag over the bus.
        /// </summary>
        public Boolean AlarmAusgangInvertiert
        {
            get
            {
                return cb_AlarmAusgangInvertiert.Checked;
            }
            set
            {
                if (value != cb_AlarmAusgangInvertiert.Checked)
                    cb_AlarmAusgangInvertiert.Checked = value;
            }
        }

        /// <summary>
        /// Builds the controls and hides the module-information panel. SystemLanguage is assigned
        /// through its setter, which relabels only when the new value differs from the field's
        /// current value.
        /// </summary>
        public uc_vis_EBUW232A()
        {
            InitializeComponent();
            ShowAlarmOutputModuleInformation(false);

            str_XML_Path = "E:\\C++ Dateien\\EBK\\EasybusKonfigurator\\EasybusKonfigurator\\bin\\Debug\\";


            SystemLanguage = Sprache.SystemDefault;

            // Limits what can be entered as the module address to at most 239.
            da_Address.MaxValue = 239;

            Modul = null;
            short error;
            Int32 int32_Value = 0;
            Double double_Version = 4.0;

            if (OpenCom != null)
            {
                short Priority = 0;

                error = OpenCom();
                if (error >= 0)
                {
                    // Reads the inversion flag from address 254 with version 4.0. A returned value
                    // of exactly 1 ticks the checkbox, and any other value clears it.
                    error = EASYBUSFunctions.Functions.Transmit((Int16)254, EBTransmitFunktion.Read, ref Priority, ref double_Version, ref int32_Value);
                    if (int32_Value == 1)
                        cb_AlarmAusgangInvertiert.Checked = true;
                    else
                        cb_AlarmAusgangInvertiert.Checked = false;

                    error = CloseCom();
                }

            }
        }

        /// <summary>
        /// Write-only, because the control only needs to call the delegate, never to hand it out
        /// again.
        /// </summary>
        public dlg_OpenCom SetOpenCom
        {
            set
            {
                OpenCom = value;
            }
        }

        public dlg_CloseCom SetCloseCom
        {
            set
            {
                CloseCom = value;
            }
        }

        /// <summary>
        /// The getter opens the bus and reads function 208 at address 254. On success it caches the
        /// value and shows it in l_Module, making that label visible, and in da_Modul. If OpenCom
        /// is unassigned or the read fails, no display changes and the last cached value is
        /// returned, which starts at 0.
        /// </summary>
        public Int16 HighestAddress
        {
            get
            {
                if (OpenCom != null)
                {
                    Error = OpenCom();
                    Error = EASYBUSFunctions.Functions.Transmit((Int16)254, (Int16)208, ref Priority, ref Float, ref Integer);
                    if (Error >= 0)
                    {
                        i16_HighestAddress = (Int16)Integer;
                        l_Module.Text = i16_HighestAddress.ToString();
                        l_Module.Visible = true;
                        da_Modul.Text = i16_HighestAddress.ToString();
                    }
                    Error = CloseCom();
                }
                return i16_HighestAddress;
            }
            // Writes the new value with function 209, then reads it back with 208, so the cache
            // and labels show what the unit reports. Only the status of that read-back decides
            // whether the display is updated.
            set
            {
                if (OpenCom != null)
                {
                    Error = OpenCom();
                    Float = 1;
                    Integer = value;
                    Error = EASYBUSFunctions.Functions.Transmit((Int16)254, (Int16)209, ref Priority, ref Float, ref Integer);
                    Error = EASYBUSFunctions.Functions.Transmit((Int16)254, (Int16)208, ref Priority, ref Float, ref Integer);
                    if (Error >= 0)
                    {
                        i16_HighestAddress = (Int16)Integer;
                        l_Module.Text = i16_HighestAddress.ToString();
                        l_Module.Visible = true;
                        da_Modul.Text = i16_HighestAddress.ToString();
                    }
                    Error = CloseCom();
                }
            }
        }

        /// <summary>
        /// A null value is ignored. If the module's ID number already matches the displayed one,
        /// the bus write and panel refresh are skipped, but the inversion flag is still read again
        /// further down.
        /// </summary>
        public cl_Module AlarmAusgangsModul
        {
            get
            {
                return Modul;
            }
            set
            {
                if (value != null)
                {
                    string str_Label = "";

                    if (l_ModuleIDNumber.Text != EASYBUSFunctions.Conversions.GetIDNumberAsString(value.ID_Number))
                    {
                        Error = OpenCom();
                        Float = 1;
                        // Reads the currently stored module address with function 212. Function
                        // 213 is written only when it differs, followed by the cached highest
                        // address via 209.
                        Error = EASYBUSFunctions.Functions.Transmit((Int16)254, (Int16)212, ref Priority, ref Float, ref Integer);
                        if (Integer != value.Address)
                        {
                            Integer = value.Address;
                            Float = 1;
                            Error = EASYBUSFunctions.Functions.Transmit((Int16)254, (Int16)213, ref Priority, ref Float, ref Integer);
                            Float = 1;
                            Integer = i16_HighestAddress;
                            Error = EASYBUSFunctions.Functions.Transmit((Int16)254, (Int16)209, ref Priority, ref Float, ref Integer);
                        }
                        CloseCom();

                        // At this point Error holds the status of the last Transmit: the 212 read
                        // if the address was unchanged, otherwise the 209 write. The CloseCom
                        // result is not stored.
                        if (Error >= 0)
                        {
                            XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "DeleteModule", str_Language, out str_Label);
                            // The combo ends up with two items: the module's ID string, which is
                            // selected, and the localized DeleteModule entry. Choosing the second
                            // entry is what cb_AlarmOutputModule_DropDownClosed treats as a
                            // removal request.
                            cb_AlarmOutputModule.Items.Clear();
                            cb_AlarmOutputModule.Items.Add(EASYBUSFunctions.Conversions.GetIDNumberAsString(value.ID_Number));
                            cb_AlarmOutputModule.SelectedIndex = 0;
                            cb_AlarmOutputModule.Items.Add(str_Label);

                            Modul = value;
                            l_ModuleIDNumber.Text = EASYBUSFunctions.Conversions.GetIDNumberAsString(Modul.ID_Number);
                            if (Modul.ModuleType == "")
                                OpenCom();
                            l_ModuleType.Text = Modul.ModuleType;
                            l_ModuleVersion.Visible = false;

                            // A negative ModuleVersion is treated as not yet known, so the version
                            // is fetched from the module before it is displayed.
                            if (Modul.ModuleVersion < 0)
                            {
                                Error = OpenCom();
                                Error = Modul.GetModuleVersion(out Float);
                                Error = CloseCom();
                            }

                            if (Modul.ModuleVersion >= 0)
                            {
                                // The version is divided by 10 and formatted with two decimals. A
                                // comma is replaced by a period so the text reads the same under
                                // cultures that use a decimal comma.
                                l_ModuleVersion.Text = (Modul.ModuleVersion / 10).ToString("0.00").Replace(",", ".");
                                l_ModuleVersion.Visible = true;
                            }


                            mtb_DeviceDesignator.Text = Modul.ModuleName;
                            da_Address.Value = (Double)Modul.Address;
                            l_ModuleType.Text = Modul.ModuleType;
                            mtb_DeviceDesignator.Text = Modul.ModuleName;

                            ShowAlarmOutputModuleInformation(true);
                        }

                    }

                    short error;
                    Int32 int32_Value = 0;
                    Double double_Version = 4.0;
                    short i16_Priority = 0;

                    // Runs whether or not the module changed, so the checkbox always reflects the
                    // unit's stored inversion flag after an assignment.
                    if (OpenCom != null)
                    {
                        int32_Value = 0;
                        double_Version = 4.0;

                        error = OpenCom();
                        if (error >= 0)
                        {
                            error = EASYBUSFunctions.Functions.Transmit((Int16)254, EBTransmitFunktion.Read, ref i16_Priority, ref double_Version, ref int32_Value);
                            if (int32_Value == 1)
                                cb_AlarmAusgangInvertiert.Checked = true;
                            else
                                cb_AlarmAusgangInvertiert.Checked = false;

                            error = CloseCom();
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Shows or hides the panel and each of its captions and values. The version label is only
        /// ever hidden here, because the AlarmAusgangsModul setter shows it only once a version is
        /// known.
        /// </summary>
        private void ShowAlarmOutputModuleInformation(Boolean _b_Visible)
        {
            tlp_ModuleInformation.Visible = _b_Visible;
            ls_ModuleAddress.Visible = _b_Visible;
            ls_ModuleDesignator.Visible = _b_Visible;
            ls_ModuleIDNumber.Visible = _b_Visible;
            ls_ModuleType.Visible = _b_Visible;
            l_ModuleIDNumber.Visible = _b_Visible;
            l_ModuleType.Visible = _b_Visible;
            da_Address.Visible = _b_Visible;
            mtb_DeviceDesignator.Visible = _b_Visible;

            if (!_b_Visible)
                l_ModuleVersion.Visible = false;

        }

        /// <summary>
        /// Setting the path relabels immediately. "HauptMenü" is appended directly to this string,
        /// so the path must end with a directory separator.
        /// </summary>
        public string XML_Path
        {
            get
            {
                return str_XML_Path;
            }
            set
            {
                str_XML_Path = value;
                NameStaticLabels();
            }
        }

        /// <summary>
        /// The enum member's name is the language key passed to every XML label lookup.
        /// </summary>
        private string str_Language
        {
            get
            {
                return _u_Language.ToString();
            }
        }

        /// <summary>
        /// Setting the same language does nothing. Otherwise the new language is passed to the
        /// assigned module and all captions are relabeled. The drag placeholder and the delete
        /// entry, found by their text in the old language, are then swapped for the new-language
        /// text at the same index. Only the placeholder is reselected, so an assigned module's ID
        /// stays selected.
        /// </summary>
        public Sprache SystemLanguage
        {
            get
            {
                return _u_Language;
            }
            set
            {
                if (_u_Language != value)
                {
                    Sprache _u_LanguageOld = _u_Language;
                    _u_Language = value;

                    if (Modul != null)
                        Modul.SystemLanguage = value;

                    NameStaticLabels();
                    string str_Label;
                    XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "DragToAddModule", _u_LanguageOld.ToString(), out str_Label);
                    if (cb_AlarmOutputModule.Items.Contains(str_Label))
                    {
                        String str_LabelNew;
                        XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "DragToAddModule", _u_Language.ToString(), out str_LabelNew);
                        Int16 index = (Int16)cb_AlarmOutputModule.Items.IndexOf(str_Label);
                        cb_AlarmOutputModule.Items.RemoveAt(index);
                        cb_AlarmOutputModule.Items.Insert(index, str_LabelNew);
                        cb_AlarmOutputModule.SelectedIndex = (int)index;
                    }
                    XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "DeleteModule", _u_LanguageOld.ToString(), out str_Label);
                    if (cb_AlarmOutputModule.Items.Contains(str_Label))
                    {
                        String str_LabelNew;
                        XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "DeleteModule", _u_Language.ToString(), out str_LabelNew);
                        Int16 index = (Int16)cb_AlarmOutputModule.Items.IndexOf(str_Label);
                        cb_AlarmOutputModule.Items.RemoveAt(index);
                        cb_AlarmOutputModule.Items.Insert(index, str_LabelNew);
                    }
                }
            }
        }

        private string _str_LabelText_ModuleType
        {
            get
            {
                return ls_ModuleType.Text;
            }
            set
            {
                ls_ModuleType.Text = value;
            }
        }

        private string _str_LabelText_ModuleDesignator
        {
            get
            {
                return ls_ModuleDesignator.Text;
            }
            set
            {
                ls_ModuleDesignator.Text = value;
            }
        }
        /// <summary>
        /// One caption feeds two labels: the version row in the module panel and the version row of
        /// the unit itself.
        /// </summary>
        private string _str_LabelText_ModuleVersion
        {
            get
            {
                return ls_ModuleVersion.Text;
            }
            set
            {
                ls_ModuleVersion.Text = value;
                ls_ModuleVersion2.Text = value;
            }
        }
        private string _str_LabelText_ModuleIDNumber
        {
            get
            {
                return ls_ModuleIDNumber.Text;
            }
            set
            {
                ls_ModuleIDNumber.Text = value;
            }
        }

        private string _str_LabelText_ModuleAddress
        {
            get
            {
                return ls_ModuleAddress.Text;
            }
            set
            {
                ls_ModuleAddress.Text = value;
            }
        }

        private string _str_LabelText_ModuleInformation
        {
            get
            {
                return gb_ModuleInformation.Text;
            }
            set
            {
                gb_ModuleInformation.Text = value;
            }
        }

        private string _str_AlarmOutputModule
        {
            get
            {
                return ls_AlarmOutputModule.Text;
            }
            set
            {
                ls_AlarmOutputModule.Text = value;
            }
        }

        /// <summary>
        /// The getter parses the label with the invariant culture and returns 0 when the text is
        /// not a number, for example while it still shows its placeholder. The setter formats with
        /// two decimals, so 1.5 becomes "1.50" even under a decimal-comma culture. It makes the
        /// label visible only for values above 0 and never hides it.
        /// </summary>
        public double VersionNumber
        {
            get
            {
                try
                {
                    return Convert.ToDouble(l_EBUWVersion.Text.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                l_EBUWVersion.Text = value.ToString("0.00").Replace(",", ".");
                if (value > 0)
                    l_EBUWVersion.Visible = true;
            }
        }

        /// <summary>
        /// Does nothing while XML_Path is null. Otherwise it loads every static caption for the
        /// current language from the "HauptMenü" file.
        /// </summary>
        private void NameStaticLabels()
        {

            if (XML_Path != null)
            {
                String str_Label;

                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "ModulTyp", str_Language, out str_Label);
                _str_LabelText_ModuleType = str_Label;

                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "ModulBezeichner", str_Language, out str_Label);
                _str_LabelText_ModuleDesignator = str_Label;

                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "Version", str_Language, out str_Label);
                _str_LabelText_ModuleVersion = str_Label;

                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "IDNummer", str_Language, out str_Label);
                _str_LabelText_ModuleIDNumber = str_Label;

                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "Adresse", str_Language, out str_Label);
                _str_LabelText_ModuleAddress = str_Label;

                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "AlarmAusgangInvertiert", str_Language, out str_Label);
                cb_AlarmAusgangInvertiert.Text = str_Label;

                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "AlarmAusgabe", str_Language, out str_Label);
                _str_LabelText_ModuleInformation = str_Label;

                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "Modul", str_Language, out str_Label);
                ls_AnzahlDerÜberwachtenModule.Text = str_Label;

                // The group box title and the combo's caption are joined from two lookups with a
                // hyphen. For example, captions "A" and "M" give "A-M".
                _str_AlarmOutputModule = _str_LabelText_ModuleInformation + '-' + str_Label;
                _str_LabelText_ModuleInformation = _str_AlarmOutputModule;

                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "ModuleInformationBoxName", str_Language, out str_Label);
                // This runs only while the combo holds at most one item, meaning no module is
                // assigned. A leftover designer placeholder containing '%' is removed, and the
                // drag placeholder is added if the lookup returned text.
                if (cb_AlarmOutputModule.Items.Count <= 1)
                {
                    if (cb_AlarmOutputModule.Items.Count == 1 && cb_AlarmOutputModule.Items[0].ToString().Contains('%'))
                        cb_AlarmOutputModule.Items.Clear();
                        
                    XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "DragToAddModule", str_Language, out str_Label);
                    if (str_Label != "")
                    {
                        cb_AlarmOutputModule.Items.Add(str_Label);
                        cb_AlarmOutputModule.SelectedItem = str_Label;
                    }
                }
            }
        }

        /// <summary>
        /// Puts the value labels back to their placeholders, empties the designator and address,
        /// and leaves only the drag placeholder in the combo. Hiding the panel is left to the
        /// caller.
        /// </summary>
        private void ReLabelValues()
        {
            l_ModuleType.Text = "%phyModule  Type%";
            l_ModuleVersion.Text = "%phyModuleVersion%";
            l_ModuleIDNumber.Text = "%phyID-Number%";
            mtb_DeviceDesignator.Text = "";
            da_Address.Value = 0;
            cb_AlarmOutputModule.Items.Clear();
            string str_Label;
            XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "DragToAddModule", str_Language, out str_Label);
            cb_AlarmOutputModule.Items.Add(str_Label);
            cb_AlarmOutputModule.Text = str_Label;
        }

        /// <summary>
        /// Raised after an acceptable module is dropped. The handler receives a string array as
        /// sender and null event arguments.
        /// </summary>
        public event EventHandler ev_ItemDropped;

        /// <summary>
        /// Sends a five-string array as the sender. The first string is the displayed ID, or, while
        /// that label still holds its '%' placeholder, the ID converted from param_str_ValueToSend,
        /// which must then parse as an integer. Application.DoEvents lets pending messages run
        /// before returning.
        /// </summary>
        private void RaiseEvent(EventHandler e, string param_str_ValueToSend, string param_str_ActorName)
        {
            string[] args =
                {
                        l_ModuleIDNumber.Text.Contains('%') ? EASYBUSFunctions.Conversions.GetIDNumberAsString(Convert.ToInt32(param_str_ValueToSend)) : l_ModuleIDNumber.Text,
                        param_str_ValueToSend,
                        "",
                        param_str_ActorName,
                        "EBUW232A"
                    };

            EventHandler TheEvent = e;

            //Raise the event!        
            if (TheEvent != null)
            {
                TheEvent(args, null);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Removes empty entries, and a second entry that duplicates the first, before checking. A
        /// drop is accepted only while the combo holds at most one item, since an assigned module
        /// leaves two (its ID plus the delete entry).
        /// </summary>
        private void cb_AlarmOutputModule_DragDrop(object sender, DragEventArgs e)
        {
            if (cb_AlarmOutputModule.Items.Contains(""))
                cb_AlarmOutputModule.Items.Remove("");


            if (cb_AlarmOutputModule.Items.Count > 1 && cb_AlarmOutputModule.Items[0].ToString() == cb_AlarmOutputModule.Items[1].ToString())
                cb_AlarmOutputModule.Items.RemoveAt(1);

            if (cb_AlarmOutputModule.Items.Count <= 1)
            {
                TreeNode moveNode = new TreeNode();
                object OutObject;
                // The dragged node's Name is parsed as the module ID number. The drop counts only
                // if Functions.GetType succeeds and the type contains "EBB-OUT". Any exception
                // from the cast or parse is swallowed, leaving the combo unchanged.
                if (WithImageCursor.StopDragging(e, out OutObject))
                {
                    try
                    {
                        moveNode = (TreeNode)OutObject;
                        Int32 _i32_ModuleIDNumber = 0;
                        _i32_ModuleIDNumber = Convert.ToInt32(moveNode.Name.ToString());
                        String ModuleName = "";
                        short error = Functions.GetType(_i32_ModuleIDNumber, out ModuleName);
                        if (error >= 0)
                            if (ModuleName.Contains("EBB-OUT"))
                            {
                                cb_AlarmOutputModule.Text = EASYBUSFunctions.Conversions.GetIDNumberAsString(_i32_ModuleIDNumber);
                                // The actor argument is the text "11". It is passed as the fourth
                                // element of the raised string array.
                                RaiseEvent(ev_ItemDropped, _i32_ModuleIDNumber.ToString(), ((short)11).ToString());
                            }

                    }
                    catch { }
                }

            }

        }

        /// <summary>
        /// Uses the same ID and type check as the drop to choose the cursor effect. If GetData
        /// finds no data, the effect is left as it was.
        /// </summary>
        private void cb_AlarmOutputModule_DragEnter(object sender, DragEventArgs e)
        {
            object OutValue;
            if (WithImageCursor.GetData(e, out OutValue))
            {
                try
                {
                    TreeNode moveNode = new TreeNode();
                    moveNode = (TreeNode)OutValue;
                    Int32 _i32_ModuleIDNumber = 0;
                    _i32_ModuleIDNumber = Convert.ToInt32(moveNode.Name.ToString());
                    String ModuleName = "";
                    short error = Functions.GetType(_i32_ModuleIDNumber, out ModuleName);
                    if (error >= 0)
                    {
                        if (ModuleName.Contains("EBB-OUT"))
                            e.Effect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll;
                        else
                            e.Effect = DragDropEffects.None;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                    }

                }
                catch { }
            }

        }

        private void cb_AlarmOutputModule_DragLeave(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Repeats the DragEnter check on every move, so the effect stays in step with the node
        /// under the cursor.
        /// </summary>
        private void cb_AlarmOutputModule_DragOver(object sender, DragEventArgs e)
        {
            TreeNode moveNode = new TreeNode();
            object OutObject;
            if (WithImageCursor.GetData(e, out OutObject))
            {
                try
                {
                    moveNode = (TreeNode)OutObject;
                    Int32 _i32_ModuleIDNumber = 0;
                    _i32_ModuleIDNumber = Convert.ToInt32(moveNode.Name.ToString());
                    String ModuleName = "";
                    short error = Functions.GetType(_i32_ModuleIDNumber, out ModuleName);
                    if (error >= 0)
                    {
                        if (ModuleName.Contains("EBB-OUT"))
                            e.Effect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll;
                        else
                            e.Effect = DragDropEffects.None;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Each time the control is shown or hidden, the panel is hidden and its values reset.
        /// Modul itself is left as it was.
        /// </summary>
        private void uc_vis_EBUW232A_VisibleChanged(object sender, EventArgs e)
        {
            tlp_ModuleInformation.Visible = false;
            ReLabelValues();
        }

        /// <summary>
        /// Cuts the designator to 16 characters. A changed name is written to the module over the
        /// bus and then read back, so the box shows what was stored. After that,
        /// evh_ModuleNameChanged is raised with the ID number and the new name.
        /// </summary>
        private void mtb_DeviceDesignator_Leave(object sender, EventArgs e)
        {
            if (mtb_DeviceDesignator.Text.Length > 16)
                mtb_DeviceDesignator.Text = mtb_DeviceDesignator.Text.Remove(16);

            if (mtb_DeviceDesignator.Text != Modul.ModuleName)
            {
                OpenCom();
                Modul._ModuleName.Value = mtb_DeviceDesignator.Text;
                Modul._ModuleName.SetValueViaEasyBus(Modul.Address);
                mtb_DeviceDesignator.Text = Modul.ModuleName;
                RaiseEvent(evh_ModuleNameChanged, Modul.ID_Number, Modul.ModuleName);
                CloseCom();
            }


        }

        /// <summary>
        /// Enter (character 13) commits at once. Once 16 characters are reached, every key except
        /// backspace (8) is suppressed by setting KeyChar to 0.
        /// </summary>
        private void mtb_DeviceDesignator_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (Char)13)
                mtb_DeviceDesignator_Leave(sender, System.EventArgs.Empty);

            if (mtb_DeviceDesignator.Text.Length >= 16 && e.KeyChar != (Char)8)
                e.KeyChar = (Char)0;
        }

        /// <summary>
        /// Compares the typed text with the module's current address, and only a difference starts
        /// the change request.
        /// </summary>
        private void da_Address_Leave(object sender, EventArgs e)
        {
            if (da_Address.Text != Modul.Address.ToString())
            {
                ModuleAddressChanged();
            }
        }

        /// <summary>
        /// If DropDown emptied the list and nothing was picked, the drag placeholder is put back.
        /// If the delete entry was chosen, the captions and values are reset, 213 is written as 0
        /// and 209 as the cached highest address, 208 is read, and function 241 is sent to the
        /// module's own address. The panel is then hidden.
        /// </summary>
        private void cb_AlarmOutputModule_DropDownClosed(object sender, EventArgs e)
        {
            string str_Label;
            if (cb_AlarmOutputModule.Items.Count == 0)
            {
                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "DragToAddModule", str_Language, out str_Label);
                cb_AlarmOutputModule.Items.Add(str_Label);
            }

            XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "DeleteModule", str_Language, out str_Label);
            if (cb_AlarmOutputModule.SelectedItem != null && cb_AlarmOutputModule.SelectedItem.ToString() == str_Label)
            {
                cb_AlarmOutputModule.Items.Clear();

                NameStaticLabels();
                ReLabelValues();

                Error = OpenCom();
                Integer = 0;
                Float = 1;
                Error = EASYBUSFunctions.Functions.Transmit((Int16)254, (Int16)213, ref Priority, ref Float, ref Integer);
                Integer = i16_HighestAddress;
                Error = EASYBUSFunctions.Functions.Transmit((Int16)254, (Int16)209, ref Priority, ref Float, ref Integer);
                Error = EASYBUSFunctions.Functions.Transmit((Int16)254, (Int16)208, ref Priority, ref Float, ref Integer);
                Error = EASYBUSFunctions.Functions.Transmit(Modul.Address, (Int16)241, ref Priority, ref Float, ref Integer);

                Error = CloseCom();
                ShowAlarmOutputModuleInformation(false);


            }

        }

        /// <summary>
        /// Clears the list while it holds only the drag placeholder, so the placeholder is not
        /// offered as a choice. DropDownClosed adds it back.
        /// </summary>
        private void cb_AlarmOutputModule_DropDown(object sender, EventArgs e)
        {
            String str_Label;
            XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "DragToAddModule", str_Language, out str_Label);
            if (cb_AlarmOutputModule.Items.Contains(str_Label))
                cb_AlarmOutputModule.Items.Clear();
        }

        /// <summary>
        /// Points ErrorReport at the current XML path and language before reading its message, so
        /// the text comes back localized.
        /// </summary>
        public String GetLastError()
        {
            ErrorReport.XMLPathAndFileName = XML_Path;
            ErrorReport.LanguageNameInEnglish = _u_Language.ToString();

            return ErrorReport.ErrorMessageBoxMessage;
        }

        public event EventHandler ev_ModuleAddressChanged;
        public event EventHandler evh_ModuleNameChanged;

        /// <summary>
        /// Sends a four-element object array as the sender: the two parameters, the handler itself,
        /// and null.
        /// </summary>
        private void RaiseEvent(EventHandler e, object FirstParameter, object SecondParameter)
        {
            object[] args =
                {
                        FirstParameter,
                        SecondParameter,
                        e,
                        null
                    };

            EventHandler TheEvent = e;

            //Raise the event!        
            if (TheEvent != null)
            {
                TheEvent(args, null);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Raises ev_ModuleAddressChanged with the ID number, the current address, the typed text
        /// and the control's name. The Leave handler is detached while the text is reset to
        /// Modul.Address, so the reset does not trigger another request. The box therefore shows
        /// whatever address the module holds after the handlers ran.
        /// </summary>
        private void ModuleAddressChanged()
        {
            object[] args =
            {
                Modul.ID_Number,
                Modul.Address,
                da_Address.Text,
                this.Name
            };

            EventHandler TheEvent = ev_ModuleAddressChanged;

            //Raise the event!        
            if (TheEvent != null)
            {
                TheEvent(args, null);
                Application.DoEvents();
            }
            da_Address.Leave -= new System.EventHandler(da_Address_Leave);
            Application.DoEvents();
            Application.DoEvents();
            da_Address.Text = Modul.Address.ToString();
            da_Address.Leave += new System.EventHandler(da_Address_Leave);
        }

        /// <summary>
        /// Detaches itself first, so setting Checked inside this handler does not recurse, and
        /// reattaches at the end. It refreshes the highest address and reads the stored flag. If
        /// the read fails, the stored flag is taken as false. Only a mismatch writes the flag; it
        /// is then read back, and the checkbox follows what the unit reports.
        /// </summary>
        private void cb_AlarmAusgangInvertiert_CheckedChanged(object sender, EventArgs e)
        {
            cb_AlarmAusgangInvertiert.CheckedChanged -= new EventHandler(cb_AlarmAusgangInvertiert_CheckedChanged);
            if (OpenCom != null)
            {
                short error;
                short i16_Priority = 0;
                Int32 int32_Value = 0;
                Double double_Version = 4.0;
                Boolean AlarmAusgangInvertiert = false;
                error = OpenCom();
                if (error >= 0)
                {
                    error = EASYBUSFunctions.Functions.Transmit((Int16)254, (Int16)208, ref i16_Priority, ref Float, ref Integer);
                    if (error >= 0)
                    {
                        i16_HighestAddress = (Int16)Integer;
                        l_Module.Text = i16_HighestAddress.ToString();
                        l_Module.Visible = true;
                        da_Modul.Text = i16_HighestAddress.ToString();
                    }
                    error = EASYBUSFunctions.Functions.Transmit((Int16)254, EBTransmitFunktion.Read, ref i16_Priority, ref double_Version, ref int32_Value);
                    error = CloseCom();

                    // Example: the user ticks the box while the unit reports 0. The values differ,
                    // so 1 is written, the read-back returns 1, and the box stays ticked.
                    if (int32_Value == 1)
                        AlarmAusgangInvertiert = true;
                }
                
                if (AlarmAusgangInvertiert != cb_AlarmAusgangInvertiert.Checked)
                {
                    error = OpenCom();
                    if (error >= 0)
                    {
                        i16_Priority = 0;
                        int32_Value = 0;
                        if (cb_AlarmAusgangInvertiert.Checked == true)
                            int32_Value = 1;
                        double_Version = 4.0;
                        error = EASYBUSFunctions.Functions.Transmit((Int16)254, EBTransmitFunktion.Set, ref i16_Priority, ref double_Version, ref int32_Value);
                        error = EASYBUSFunctions.Functions.Transmit((Int16)254, EBTransmitFunktion.Read, ref i16_Priority, ref double_Version, ref int32_Value);
                        error = CloseCom();
                        if (int32_Value == 1)
                            cb_AlarmAusgangInvertiert.Checked = true;
                        else
                            cb_AlarmAusgangInvertiert.Checked = false;
                    }
                }
            }
            cb_AlarmAusgangInvertiert.CheckedChanged += new EventHandler(cb_AlarmAusgangInvertiert_CheckedChanged);
        }

        /// <summary>
        /// Enter writes the typed number as the highest address through the HighestAddress setter.
        /// This handler is attached only while da_Modul is visible.
        /// </summary>
        private void da_Modul_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == 13)
                HighestAddress = Convert.ToInt16(da_Modul.Text);

        }

        private void cb_AlarmAusgangInvertiert_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Alt+Shift+1 shows or hides the normally hidden da_Modul editor, and attaches or detaches
        /// its Enter handler to match its visibility.
        /// </summary>
        private void cb_AlarmOutputModule_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Alt == true && e.Shift == true && e.KeyCode == Keys.D1)
            {
                da_Modul.Visible = !da_Modul.Visible;
                if (da_Modul.Visible == true)
                    da_Modul.KeyDown += new KeyEventHandler(da_Modul_KeyDown);
                else
                    da_Modul.KeyDown -= new KeyEventHandler(da_Modul_KeyDown);
            }
        }

    }
}
