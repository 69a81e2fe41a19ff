using System;
using System.Windows.Forms;
using Display;
using EASYBUSCommands;
using EASYBUSFunctions;
using EASYBUSModule;
using XML_Helper;

namespace EasyBusElemente
{
    public partial class uc_EasybusModule : UserControl
    {
        #region Eigenschaften

        /// <summary>
        /// Das angezeigte Modul; ConnectedModule setzt es, alle Buszugriffe des Panels gehen an seine Adresse.
        /// </summary>
        private cl_Module Module;

        /// <summary>
        /// Set by Form1 when the panel is created; nothing in the panel reads it back, the state
        /// shown comes from the module (cb_DoNotInterruptActiveLogger).
        /// </summary>
        public bool _b_DoNotInterruptActiveLogger;

        /// <summary>
        /// Konstruktor; der Pfad ist der Ordner der Labeldatei HauptMenü.XML (mit Trenner am Ende).
        /// </summary>
        public uc_EasybusModule(string param_str_XMLPath)
        {
            InitializeComponent();
            // Module addresses end at 239, as in the other panels.
            this.da_Address.MaxValue = 239;
            this.Module = null;
            this.XML_Path = param_str_XMLPath;
        }

        public string XML_Path
        {
            get { return str_XML_Path; }
            set
            {
                str_XML_Path = value;
                NameStaticLabels();
            }
        }

        public Sprache SystemLanguage
        {
            get { return _u_Language; }
            set
            {
                _u_Language = value;
                if (this.Module != null)
                {
                    this.Module.SystemLanguage = value;
                }
                NameStaticLabels();
            }
        }

        /// <summary>
        /// The language enum name is the key of the XML lookups.
        /// </summary>
        private string str_Language
        {
            get { return _u_Language.ToString(); }
        }

        /// <summary>
        /// Dezimaltrennzeichen der Auswahl für die Kommastelle; die Einträge "####", "###,#" ... werden damit neu geschrieben.
        /// </summary>
        public string DecimalPointSeperator
        {
            get { return str_DecimalPointSeperator; }
            set
            {
                str_DecimalPointSeperator = value;
                for (int i = 1; i < this.cb_DecimalPointPosition.Items.Count; i++)
                {
                    // Entry i has i places after the separator: 2 gives "##" + separator + "##".
                    this.cb_DecimalPointPosition.Items[i] = new string('#', 4 - i) + value + new string('#', i);
                }
            }
        }

        /// <summary>
        /// Kommastelle der Anzeige. The combo lists the positions 0 to 3 in order, so the position
        /// is its index; setting it from code raises no SelectionChangeCommitted.
        /// </summary>
        public short DecimalPointPosition
        {
            get { return _i16_DecimalPointPosition; }
            set
            {
                _i16_DecimalPointPosition = value;
                if (value >= 0 && value < this.cb_DecimalPointPosition.Items.Count)
                {
                    this.cb_DecimalPointPosition.SelectedIndex = value;
                }
            }
        }

        public short ModuleAddress
        {
            get { return this.Address; }
        }

        /// <summary>
        /// Einheiten der Auswahlliste in der Programmsprache (Form1 sendet sie bei jedem Sprachwechsel).
        /// </summary>
        public string[] UnitStrings
        {
            set { this._on_UpdateMeasuringUnit(value, EventArgs.Empty); }
        }

        /// <summary>
        /// Messarten der Auswahlliste in der Programmsprache.
        /// </summary>
        public string[] MeasurementStrings
        {
            set { this._on_UpdateMeasuringKind(value, EventArgs.Empty); }
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Form1 calls this when the background address change is over. The module object then
        /// holds the new address, which the fields and all later bus calls of the panel take over.
        /// </summary>
        public void AddressChanged()
        {
            this.Address = this.Module.Address;
            this.da_Address.Value = this.Address;
            this.l_ModuleAddress.Text = this.Address.ToString();
        }

        /// <summary>
        /// Hides (false) or shows (true) the value areas. ConnectedModule hides them before the
        /// new module is read, so values of the previous module are never shown.
        /// </summary>
        private void ShowItems(bool param_b_Show)
        {
            this.tlp_ModuleInformation.Visible = param_b_Show;
            this.tlp_MeasuringSettings.Visible = param_b_Show;
            this.tlp_AlarmSettings.Visible = param_b_Show;
            this.tc_Settings.Visible = param_b_Show;
        }

        private void RaiseEvent(EventHandler param_Handler, params object[] param_Args)
        {
            NeedfulThings.Functions.RaiseEvent(param_Handler, param_Args);
        }

        /// <summary>
        /// Typ, Bezeichner, Version, ID-Nummer und Adresse des Moduls. true forces the values to be
        /// read from the module again. Returns the result of OpenCom or CloseCom.
        /// </summary>
        private Int16 PopulateModuleSettings(bool param_b_Refresh)
        {
            if (param_b_Refresh)
                this.NeedsRefresh = true;

            Int16 i16_Error = this.OpenCom();
            if (i16_Error < 0)
                return i16_Error;

            this.l_ModuleType.Text = this.Module.ModuleType;
            this.l_ModuleType.Visible = true;

            this.mtb_DeviceDesignator.Text = this.l_ModuleDesignator.Text = this.Module.ModuleName;
            this.l_ModuleDesignator.Visible = this.mtb_DeviceDesignator.Visible = true;
            // The name read is written back once as a probe; a module without names refuses it.
            this.mtb_DeviceDesignator.Enabled = this.Module._ModuleName.IsWriteable;

            this.l_ModuleIDNumber.Text = EASYBUSFunctions.Conversions.GetIDNumberAsString(this.Module.ID_Number);
            this.l_ModuleIDNumber.Visible = true;

            // The version is stored in tenths: 15 shows as "1.50".
            this.l_ModuleVersion.Text = (this.Module.ModuleVersion / 10.0).ToString("0.00").Replace(",", ".");
            this.l_ModuleVersion.Visible = true;

            this.l_ModuleAddress.Text = this.Address.ToString();
            this.l_ModuleAddress.Visible = true;
            this.da_Address.Value = this.Address;
            this.da_Address.Visible = true;

            return this.CloseCom();
        }

        /// <summary>
        /// Anzeigebereich, Einheit, Messart (ReadDisplaySettings) und die Kommastelle der Anzeige.
        /// </summary>
        private Int16 PopulateDisplaySettings(bool param_b_Refresh)
        {
            if (param_b_Refresh)
                this.NeedsRefresh = true;

            Int16 i16_Error = this.ReadDisplaySettings();
            if (i16_Error < 0)
                return i16_Error;

            i16_Error = this.OpenCom();
            if (i16_Error < 0)
                return i16_Error;

            // The combo is shown only for a module that reports its decimal point; a module that
            // refuses a new one answers the change in cb_DecimalPointPosition_SelectionChangeCommitted.
            Int16 i16_DecimalPointPosition;
            this.cb_DecimalPointPosition.Visible = this.ls_DecimalPointPosition.Visible = (Functions.GetDecimalPointPosition(this.Address, out i16_DecimalPointPosition) >= 0);
            this.DecimalPointPosition = i16_DecimalPointPosition;

            return this.CloseCom();
        }

        private Int16 PopulateMeasuringSettings(bool param_b_Refresh)
        {
            if (param_b_Refresh)
                this.NeedsRefresh = true;

            return this.ReadMeasuringSettings();
        }

        private Int16 PopulateAlarmSettings(bool param_b_Refresh)
        {
            if (param_b_Refresh)
                this.NeedsRefresh = true;

            return this.ReadAlarmSettings();
        }

        /// <summary>
        /// Messbereich (von, bis) und Messeinheit des Moduls; they can only be read. Each label is
        /// shown only when its value could be read.
        /// </summary>
        private Int16 ReadMeasuringSettings()
        {
            Int16 i16_Error = this.OpenCom();
            if (i16_Error < 0)
                return i16_Error;

            this.tlp_MeasuringSettings.Visible = true;

            short i16_DecimalPointPosition;
            Functions.GetMeasurmentDecimalPointPosition(this.Module.Address, out i16_DecimalPointPosition);

            double dbl_Min, dbl_Max;
            this.l_MinMessbereich.Visible = this.Module.GetMeasurementValueMin(out dbl_Min) >= 0;
            this.l_MaxMessbereich.Visible = this.Module.GetMeasurementValueMax(out dbl_Max) >= 0;

            // Both limits use the larger of the two field lengths, so min and max show the same
            // number of digits.
            short i16_Digits = this.Module.MeasurementValueMax.FieldLength;
            if (i16_Digits < this.Module.MeasurementValueMin.FieldLength)
                i16_Digits = this.Module.MeasurementValueMin.FieldLength;

            this.l_MinMessbereich.Text = FormatMeasuringValue(dbl_Min, i16_Digits, i16_DecimalPointPosition);
            this.l_MaxMessbereich.Text = FormatMeasuringValue(dbl_Max, i16_Digits, i16_DecimalPointPosition);

            short i16_Unit;
            string str_Unit;
            this.l_MeasuringUnit.Visible = this.Module.GetMeasurementUnit(out i16_Unit) >= 0;
            Functions.GetUnit(i16_Unit, out str_Unit);
            this.l_MeasuringUnit.Text = str_Unit;

            return this.CloseCom();
        }

        /// <summary>
        /// Formats a measuring range limit like a display field; only positive values get a "+".
        /// </summary>
        private static string FormatMeasuringValue(double param_dbl_Value, short param_i16_Digits, short param_i16_DecimalPointPosition)
        {
            DigitAnzeige da = new DigitAnzeige();
            da.Digits = param_i16_Digits;
            da.DecimalPointPosition = param_i16_DecimalPointPosition;
            da.Value = param_dbl_Value;
            return (da.Value > 0 ? "+" : "") + da.Text;
        }

        /// <summary>
        /// Runs inside the caller's OpenCom/CloseCom bracket, so it neither opens nor closes the port
        /// (the first CloseCom would release it before the caller's own read back). A new decimal
        /// point, display range or alarm limit can make the module rescale the display range and the
        /// alarm limits, so these are read again and shown. A value the module does not know (-38)
        /// is no error here; its field is hidden anyway.
        /// </summary>
        private Int16 ReadModuleSettingAfterChangingImportantItems()
        {
            Int16 i16_Error = 0;
            cl_Eigenschaft[] ar_Properties = { this.Module.DisplayValueMax, this.Module.DisplayValueMin, this.Module.AlarmMax, this.Module.AlarmMin };
            foreach (cl_Eigenschaft l_Property in ar_Properties)
            {
                Int16 i16_Result = l_Property.GetValueViaEasyBus(this.Address);
                if (i16_Result < 0 && i16_Result != -38)
                    i16_Error = i16_Result;
            }

            this.dA_MaxAnzeigebereich.DecimalPointPosition = this.Module.DisplayValueMax.EASYBusDecimalPointPosition;
            this.dA_MaxAnzeigebereich.Value = this.Module.DisplayValueMax.Value;
            // Min takes the decimal point of the max field, as in ReadDisplaySettings.
            this.dA_MinAnzeigebereich.DecimalPointPosition = this.dA_MaxAnzeigebereich.DecimalPointPosition;
            this.dA_MinAnzeigebereich.Value = this.Module.DisplayValueMin.Value;

            this.da_MaxAlarm.DecimalPointPosition = this.Module.AlarmMax.EASYBusDecimalPointPosition;
            this.da_MaxAlarm.Value = this.Module.AlarmMax.Value;
            this.da_MinAlarm.DecimalPointPosition = this.Module.AlarmMin.EASYBusDecimalPointPosition;
            this.da_MinAlarm.Value = this.Module.AlarmMin.Value;

            return i16_Error;
        }

        /// <summary>
        /// Reads the flags 60 (erweiterte Grenzen), 61 and 62 (Anzeige von FE1 / FE2 aus) with
        /// EB_GetFlags: flag number in the double, state in the long (1 = set). A flag the module
        /// does not know stays hidden. The CheckedChanged handlers are taken off while a box is
        /// filled, as they would write the value back.
        /// </summary>
        private void ErweiterteLoggerFlagsLesen()
        {
            if (this.OpenCom() < 0)
                return;

            CheckBox[] ar_Flags = { this.cb_ErweiterteGrenzen, this.cb_AnzeigeVonFE1Aus, this.cb_AnzeigeVonFE2Aus };
            EventHandler[] ar_Handlers = { this.cb_ErweiterteGrenzen_CheckedChanged, this.cb_AnzeigeVonFE1Aus_CheckedChanged, this.cb_AnzeigeVonFE2Aus_CheckedChanged };
            for (int i = 0; i < ar_Flags.Length; i++)
            {
                short Bits = 0;
                int Long = 0;
                double Double = 60 + i;
                short Fehler = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_GetFlags, ref Bits, ref Double, ref Long);

                ar_Flags[i].CheckedChanged -= ar_Handlers[i];
                ar_Flags[i].Checked = (Fehler >= 0 && Long == 1);
                ar_Flags[i].CheckedChanged += ar_Handlers[i];
                ar_Flags[i].Visible = ar_Flags[i].Enabled = (Fehler >= 0);
            }

            this.CloseCom();
        }

        /// <summary>
        /// Namen der statischen Labels in der gewählten Sprache (Labeldatei HauptMenü im XML-Ordner).
        /// </summary>
        private void NameStaticLabels()
        {
            // With no path set, none of the labels are renamed.
            if (this.XML_Path == null)
                return;

            object[,] ar_Labels =
            {
                { this.gb_ModuleInformation, "ModuleInformationBoxName" }, { this.ls_ModuleType, "ModulTyp" },
                { this.ls_ModuleDesignator, "ModulBezeichner" }, { this.ls_ModuleDesignator2, "ModulBezeichner" },
                { this.ls_ModuleVersion, "Version" }, { this.ls_ModuleIDNumber, "IDNummer" },
                { this.ls_ModuleAddress, "Adresse" }, { this.ls_ModuleAddress2, "Adresse" },
                { this.ls_MeasunringRangeFrom, "MeasuringRangeFrom" }, { this.ls_MeasunringRangeTo, "to" },
                { this.ls_MeasunringRangeTo2, "to" }, { this.ls_DisplayValue, "MeasuringValue" },
                { this.tp_ModuleSettings, "Modul-Einstellungen" }, { this.tp_PulseSettings, "Impuls-Logger-Einstellungen" },
                { this.tp_OffsetAndScale, "OffsetAndScale" }, { this.cb_ErweiterteGrenzen, "ErweiterteGrenzen" },
                { this.cb_DoNotInterruptActiveLogger, "DoNotInterruptActiveLogger" }, { this.cb_AnzeigeVonFE1Aus, "AnzeigeVonFE1Aus" },
                { this.cb_AnzeigeVonFE2Aus, "AnzeigeVonFE2Aus" }, { this.l_LoggerStatus, "LoggeraufzeichnungLäuft" },
                { this.b_LoggerDatenLöschen, "LoggerDatenLöschen" }, { this.ls_xxxSekunden, "xxxSekunden" },
                { this.ls_xxxImpulseIn, "xxxImpulseIn" }, { this.ls_Maximal, "Maximal" },
                { this.ls_MinMaxDpPosWählen, "MinMaxDpPosWählen" }, { this.ls_EinheitWählen, "EinheitWählen" },
                { this.ls_ImpulsLoggerBeispiel, "ImpulsLoggerBeispiel" }, { this.ls_Offset, "Offset" },
                { this.ls_Scale, "Scale" }, { this.gb_MeasuringSettings, "MeasuringSettings" },
                { this.ls_MeasuringKind, "MeasuringKind" }, { this.ls_MeasuringUnit, "MeasuringUnit" },
                { this.ls_DecimalPointPosition, "DecimalPointPosition" }, { this.ls_DisplayRange, "DisplayRangeFrom" },
                { this.gb_AlarmSettings, "AlarmSettings" }, { this.ls_MinAlarm, "MinAlarm" },
                { this.ls_MaxAlarm, "MaxAlarm" }, { this.ls_AlarmDelay, "AlarmDelay" },
            };
            for (int i = 0; i < ar_Labels.GetLength(0); i++)
            {
                string str;
                XML_Helper_Functions.GetLabelFromXMLFile(this.XML_Path + "HauptMenü", (string)ar_Labels[i, 1], this.str_Language, out str);
                ((Control)ar_Labels[i, 0]).Text = str;
            }
        }

        #endregion

        #region Eventhandler

        private void da_Address_Leave(object sender, EventArgs e)
        {
            // The address is compared as text with the module's current address.
            if (this.da_Address.Text != this.Module.Address.ToString())
            {
                // The sender is an array of ID number, current address, entered address text and
                // control name, as in the other panels. Form1 runs the change before it returns.
                this.RaiseEvent(this.ev_ModuleAddressChanged, this.Module.ID_Number, this.Module.Address, this.da_Address.Text, this.Name);
                // The field always returns to the address the module has after the change.
                this.da_Address.Text = this.Module.Address.ToString();
            }
        }

        private void mtb_DeviceDesignator_Leave(object sender, EventArgs e)
        {
            // Names longer than 16 characters keep only their first 16.
            if (this.mtb_DeviceDesignator.Text.Length > 16)
                this.mtb_DeviceDesignator.Text = this.mtb_DeviceDesignator.Text.Remove(16);

            // The name is written only when it differs and is then read back from the module.
            if (this.mtb_DeviceDesignator.Text != this.Module.ModuleName)
            {
                this.Error = this.OpenCom();
                if (this.Error >= 0)
                {
                    this.Module._ModuleName.Value = this.mtb_DeviceDesignator.Text;
                    this.Module._ModuleName.SetValueViaEasyBus(this.Address);
                    this.mtb_DeviceDesignator.Text = this.l_ModuleDesignator.Text = this.Module.ModuleName;
                    this.RaiseEvent(this.evh_ModuleNameChanged, this.Module.ID_Number, this.Module.ModuleName);
                    this.CloseCom();
                }
            }
        }

        private void mtb_DeviceDesignator_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter commits the name at once.
            if (e.KeyChar == '\r')
                this.mtb_DeviceDesignator_Leave(sender, EventArgs.Empty);

            // At 16 characters every key except backspace (8) is dropped.
            if (this.mtb_DeviceDesignator.Text.Length >= 16 && e.KeyChar != 8)
                e.KeyChar = '\0';
        }

        /// <summary>
        /// Neue Anzeigeeinheit. The text is mapped back to its unit code by the module's own lookup;
        /// the unit write saves and restores the alarm limits, and the module reports the unit it
        /// stored. Form1 then changes the icon of the module in the tree.
        /// </summary>
        private void cb_MeasuringUnit_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Int16 i16_OriginalUnit = this.Module.DisplayMeasurementUnit.Value;
            this.Module.__DisplayMeasurementUnitString = this.cb_DisplayUnit.SelectedItem.ToString();
            if (this.Module.DisplayMeasurementUnit.Value == i16_OriginalUnit)
                return;

            this.tmr_MesswertLesen.Stop();
            this.Error = this.OpenCom();
            if (this.Error >= 0)
            {
                this.Error = this.Module.DisplayMeasurementUnit.SetValueViaEasyBus(this.Address);
                if (this.Error >= 0 || this.Error == -44)
                {
                    this.Error = this.ReadModuleSettingAfterChangingImportantItems();
                    this.RaiseEvent(this.evh_ModuleDisplayMeasuringUnitChanged, this.Module.ID_Number, this.Module.DisplayMeasurementUnit.Value);
                }
                this.CloseCom();
            }
            else
            {
                this.Module.DisplayMeasurementUnit.Value = i16_OriginalUnit;
            }
            // The box shows the unit the module holds now.
            this.cb_DisplayUnit.SelectedItem = this.Module.__DisplayMeasurementUnitString;
            this.tmr_MesswertLesen.Start();
        }

        /// <summary>
        /// Neue Messart der Anzeige, same course as the unit.
        /// </summary>
        private void cb_MeasuringKind_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Int16 i16_OriginalKind = this.Module.DisplayMeasurment.Value;
            this.Module.__DisplayMeasurementString = this.cb_DisplayMeasuringKind.SelectedItem.ToString();
            if (this.Module.DisplayMeasurment.Value == i16_OriginalKind)
                return;

            this.tmr_MesswertLesen.Stop();
            this.Error = this.OpenCom();
            if (this.Error >= 0)
            {
                this.Error = this.Module.DisplayMeasurment.SetValueViaEasyBus(this.Address);
                if (this.Error < 0 && this.Error != -44)
                    this.Module.DisplayMeasurment.Value = i16_OriginalKind;
                this.CloseCom();
            }
            else
            {
                this.Module.DisplayMeasurment.Value = i16_OriginalKind;
            }
            this.cb_DisplayMeasuringKind.SelectedItem = Functions.GetMeasurmentString(this.Module.DisplayMeasurment.Value, this._u_Language);
            this.tmr_MesswertLesen.Start();
        }

        #endregion
    }
}
