/*
 * Handlers that push edits from the module settings controls to an EasyBus module and show the
 * values the module stores. Most handlers follow one pattern. They compare the control with the
 * cached value in Module, open the bus through OpenCom and write with SetValueViaEasyBus or
 * Functions.Transmit. They then read back, close through CloseCom and leave the latest status in
 * the shared Error field. Some handlers detach themselves from their control's event while they
 * assign to that control, and the measurement timer tmr_MesswertLesen is paused around bus work.
 * AskIfLoggerShouldBeInterrupted uses message boxes to decide whether a running or filled logger
 * may be stopped and restarted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Display;
using EASYBUSCommands;
using EASYBUSFunctions;
using NeedfulThings;
using XML_Helper; using Functions = EASYBUSFunctions.Functions; using Conversions = NeedfulThings.Conversions;

namespace EasyBusElemente
{
    public partial class uc_EasybusModule
    {
        /// <summary>
        /// The combo's SelectedIndex is used directly as the decimal point position. The
        /// measurement timer is stopped first so its tick does no bus reads between these steps,
        /// and it is restarted at the end on every path.
        /// </summary>
        private void cb_DecimalPointPosition_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.tmr_MesswertLesen.Stop();
            this.Error = this.OpenCom();
            if (this.Error >= 0)
            {
                short Original_DecimalPointPosition;
                // The module's current position is read first, and a write happens only when it
                // differs from the chosen index. For example, if the module reports 1 and index 2
                // is picked, SetDecimalPointPosition is sent 2; if it reports 2, nothing is
                // written.
                this.Error = Functions.GetDecimalPointPosition(this.Address, out Original_DecimalPointPosition);
                if (this.Error >= 0)
                {
                    if (Original_DecimalPointPosition != this.cb_DecimalPointPosition.SelectedIndex)
                    {
                        this.Error = Functions.SetDecimalPointPosition(this.Address, (short)this.cb_DecimalPointPosition.SelectedIndex);
                        // A write returning -44 is handled like success, so the position is read
                        // back and the settings are reloaded in both cases.
                        if (this.Error >= 0 || this.Error == -44)
                        {
                            // The status of this read is replaced by the status of the reload two
                            // lines below, so only the reload's result remains in Error.
                            this.Error = Functions.GetDecimalPointPosition(this.Address, out Original_DecimalPointPosition);
                            this.DecimalPointPosition = Original_DecimalPointPosition;
                            this.Error = this.ReadModuleSettingAfterChangingImportantItems();
                        }
                    }
                }
            }

            // The handler is detached while DecimalPointPosition is assigned from the min display
            // control, so that assignment cannot call this handler again. This step runs even when
            // opening or reading failed.
            this.cb_DecimalPointPosition.SelectionChangeCommitted -= this.cb_DecimalPointPosition_SelectionChangeCommitted;
            this.DecimalPointPosition = (short)this.dA_MinAnzeigebereich.DecimalPointPosition;
            this.cb_DecimalPointPosition.SelectionChangeCommitted += this.cb_DecimalPointPosition_SelectionChangeCommitted;
            // CloseCom is called on every path here, including when OpenCom returned a negative
            // status.
            this.CloseCom();
            this.tmr_MesswertLesen.Start();
        }

        /// <summary>
        /// Runs when the min display range field loses focus, and only when its value differs from
        /// the cached Module.DisplayValueMin. The cache is updated before anything is sent. If
        /// opening fails, or the write returns a negative code other than -44, the cache and the
        /// field are set back to the previous value. For example, with cached 0 and entered 10, a
        /// write returning -5 puts both back to 0.
        /// </summary>
        private void dA_MinAnzeigebereich_Leave(object sender, EventArgs e)
        {
            if (this.Module.DisplayValueMin.Value != this.dA_MinAnzeigebereich.Value)
            {
                double Original_Value = this.Module.DisplayValueMin.Value;
                this.Module.DisplayValueMin.Value = this.dA_MinAnzeigebereich.Value;
                this.Error = this.OpenCom();
                if (this.Error < 0)
                {
                    this.Module.DisplayValueMin.Value = Original_Value;
                    // The field's decimal point position is taken from the max display field
                    // before the old value is put back, so both fields format alike.
                    this.dA_MinAnzeigebereich.DecimalPointPosition = this.dA_MaxAnzeigebereich.DecimalPointPosition;
                    this.dA_MinAnzeigebereich.Value = Original_Value;
                }
                else
                {
                    // SetValueViaEasyBus sends the value already placed in Module.DisplayValueMin
                    // two steps above.
                    this.Error = this.Module.DisplayValueMin.SetValueViaEasyBus(this.Address);
                    if (this.Error < 0 && this.Error != -44)
                    {
                        this.Module.DisplayValueMin.Value = Original_Value;
                        this.dA_MinAnzeigebereich.DecimalPointPosition = this.dA_MaxAnzeigebereich.DecimalPointPosition;
                        this.dA_MinAnzeigebereich.Value = Original_Value;
                    }
                    else
                    {
                        // After success or -44 the module settings are reloaded through
                        // ReadModuleSettingAfterChangingImportantItems, and its status becomes
                        // Error.
                        this.Error = this.ReadModuleSettingAfterChangingImportantItems();
                    }
                }
                // The bus is closed only inside the changed-value branch; when nothing changed it
                // was never opened.
                this.CloseCom();
            }
        }

        /// <summary>
        /// Same pattern as the min range, without restoring the decimal point. After any outcome
        /// the value is read back from the module, so the field ends up showing what the module
        /// stores even after a successful write.
        /// </summary>
        private void dA_MaxAnzeigebereich_Leave(object sender, EventArgs e)
        {
            if (this.Module.DisplayValueMax.Value != this.dA_MaxAnzeigebereich.Value)
            {
                double OriginalWert = this.Module.DisplayValueMax.Value;
                this.Module.DisplayValueMax.Value = this.dA_MaxAnzeigebereich.Value;
                this.Error = this.OpenCom();
                if (this.Error < 0)
                {
                    // The chained assignment puts OriginalWert into both the field and the cached
                    // value.
                    this.Module.DisplayValueMax.Value = this.dA_MaxAnzeigebereich.Value = OriginalWert;
                }
                else
                {
                    this.Error = this.Module.DisplayValueMax.SetValueViaEasyBus(this.Address);
                    if (this.Error < 0 && this.Error != -44)
                    {
                        this.Module.DisplayValueMax.Value = this.dA_MaxAnzeigebereich.Value = OriginalWert;
                    }
                    else
                    {
                        this.Error = this.ReadModuleSettingAfterChangingImportantItems();
                    }
                }
                // The status of this read-back is not kept, so Error still holds the write or
                // reload result.
                this.Module.DisplayValueMax.GetValueViaEasyBus(this.Address);
                this.dA_MaxAnzeigebereich.Value = this.Module.DisplayValueMax.Value;
                this.CloseCom();
            }
        }

        /// <summary>
        /// The min alarm is written without keeping the old value. Instead, the field is refilled
        /// from Module.AlarmMin after GetValueViaEasyBus, whatever the open or write returned.
        /// </summary>
        private void da_MinAlarm_Leave(object sender, EventArgs e)
        {
            if (this.Module.AlarmMin.Value != this.da_MinAlarm.Value)
            {
                this.Module.AlarmMin.Value = this.da_MinAlarm.Value;
                this.Error = this.OpenCom();
                if (this.Error >= 0)
                {
                    this.Error = this.Module.AlarmMin.SetValueViaEasyBus(this.Address);
                    if (this.Error >= 0 || this.Error == -44)
                    {
                        this.Error = this.ReadModuleSettingAfterChangingImportantItems();
                    }
                }
                this.Module.AlarmMin.GetValueViaEasyBus(this.Address);
                this.da_MinAlarm.Value = this.Module.AlarmMin.Value;
                this.CloseCom();
            }
        }

        /// <summary>
        /// For the max alarm, a failed open resets only the field to the previous value. A failed
        /// write re-reads the module's value. Success or -44 reloads the settings, and then the
        /// field shows the cached AlarmMax.
        /// </summary>
        private void da_MaxAlarm_Leave(object sender, EventArgs e)
        {
            if (this.Module.AlarmMax.Value != this.da_MaxAlarm.Value)
            {
                double Original_Value = this.Module.AlarmMax.Value;
                this.Module.AlarmMax.Value = this.da_MaxAlarm.Value;
                this.Error = this.OpenCom();
                if (this.Error < 0)
                {
                    this.da_MaxAlarm.Value = Original_Value;
                }
                else
                {
                    this.Error = this.Module.AlarmMax.SetValueViaEasyBus(this.Address);
                    if (this.Error < 0 && this.Error != -44)
                    {
                        this.Error = this.Module.AlarmMax.GetValueViaEasyBus(this.Address);
                        this.da_MaxAlarm.Value = this.Module.AlarmMax.Value;
                    }
                    else
                    {
                        this.Error = this.ReadModuleSettingAfterChangingImportantItems();
                        this.da_MaxAlarm.Value = this.Module.AlarmMax.Value;
                    }
                }
                this.CloseCom();
            }
        }

        /// <summary>
        /// The alarm delay is sent as a short. The delay is read back after any outcome, and the
        /// read's status replaces the write's in Error.
        /// </summary>
        private void da_AlarmDelay_Leave(object sender, EventArgs e)
        {
            if (this.Module.AlarmDelay.Value != this.da_AlarmDelay.Value)
            {
                // Convert.ToInt16 rounds to the nearest integer, with halves going to the even
                // neighbour: 2.5 becomes 2 and 3.5 becomes 4. Values outside the short range throw
                // OverflowException.
                this.Module.AlarmDelay.Value = Convert.ToInt16(this.da_AlarmDelay.Value);
                this.Error = this.OpenCom();
                if (this.Error >= 0)
                {
                    this.Error = this.Module.AlarmDelay.SetValueViaEasyBus(this.Address);
                }
                this.Error = this.Module.AlarmDelay.GetValueViaEasyBus(this.Address);
                this.da_AlarmDelay.Value = this.Module.AlarmDelay.Value;
                this.CloseCom();
            }
        }

        /// <summary>
        /// The sender must be an object array holding the new measuring kind entries; any other
        /// type fails the cast. The current text is saved before the items are cleared and
        /// reassigned afterwards, so the shown entry survives the replacement.
        /// </summary>
        public void _on_UpdateMeasuringKind(object sender, EventArgs e)
        {
            string OriginalString = this.cb_DisplayMeasuringKind.Text;
            this.cb_DisplayMeasuringKind.Items.Clear();
            this.cb_DisplayMeasuringKind.Items.AddRange((object[])sender);
            this.cb_DisplayMeasuringKind.Text = OriginalString;
        }

        /// <summary>
        /// Same as the measuring kind update, applied to the unit combo: sender must be an object
        /// array of unit entries.
        /// </summary>
        public void _on_UpdateMeasuringUnit(object sender, EventArgs e)
        {
            string OriginalString = this.cb_DisplayUnit.Text;
            this.cb_DisplayUnit.Items.Clear();
            this.cb_DisplayUnit.Items.AddRange((object[])sender);
            this.cb_DisplayUnit.Text = OriginalString;
        }

        /// <summary>
        /// Opens the bus, shows the module information panel and group box, and lets DoEvents
        /// process pending messages so they paint. It then closes the bus; the close status
        /// overwrites the open status in Error.
        /// </summary>
        private void GetModuleInformation()
        {
            this.Error = this.OpenCom();

            this.tlp_ModuleInformation.Visible = true;
            this.gb_ModuleInformation.Visible = true;
            Application.DoEvents();
            this.Error = this.CloseCom();
        }

        /// <summary>
        /// Decides whether a logger that is running or holds data may be interrupted before
        /// settings change. Possible returns are a negative bus status, 1 (restart failed, or a
        /// module not matching the version or ID test below was cleared), 0 (data or a running
        /// logger remains at the final check) and -1. -1 comes both after a successful restart and
        /// when no data remains at the end.
        /// </summary>
        public short AskIfLoggerShouldBeInterrupted()
        {
            this.Error = this.OpenCom();
            if (this.Error < 0)
            {
                return this.Error;
            }

            // HasLoggerData and IsLoggerRunning are sampled while the bus is open; either one
            // counts as logger data.
            bool hasLoggerData = this.Module.HasLoggerData || this.Module.IsLoggerRunning;
            this.CloseCom();

            if (hasLoggerData)
            {
                DialogResult dialogResult = DialogResult.None;
                // A question box is shown only when DoNotInterruptActiveLogger is off. A running
                // logger takes precedence over stored data, and containers or container members
                // get different messages from single modules.
                if (!this.Module.DoNotInterruptActiveLogger.Value)
                {
                    if (hasLoggerData)
                    {
                        if (this.Module.IsLoggerRunning)
                        {
                            if (this.Module.IsContainer || this.Module.IsContainerMember)
                            {
                                dialogResult = ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.Message_14764);
                            }
                            else
                            {
                                dialogResult = ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.Message_14768);
                            }
                        }
                        else if (this.Module.HasLoggerData)
                        {
                            if (this.Module.IsContainer || this.Module.IsContainerMember)
                            {
                                dialogResult = ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.Message_14765);
                            }
                            else
                            {
                                dialogResult = ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.Message_14769);
                            }
                        }
                    }
                }

                // When the flag is set, only an information box is shown. dialogResult stays None,
                // so the stop and restart branch below is skipped.
                if (hasLoggerData && this.Module.DoNotInterruptActiveLogger.Value)
                {
                    if (this.Module.IsContainer || this.Module.IsContainerMember)
                    {
                        ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.Message_14766);
                    }
                    else
                    {
                        ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.Message_14770);
                    }

                    Application.DoEvents();
                }

                // Only a Yes answer, with the flag still off, goes on to stop and restart the
                // logger.
                if (dialogResult == DialogResult.Yes && !this.Module.DoNotInterruptActiveLogger.Value)
                {
                    System.Windows.Forms.Application.DoEvents();
                    this.Error = this.OpenCom();
                    if (this.Error < 0)
                    {
                        return this.Error;
                    }

                    // The logger is stopped unless it reports stopped or no logger; if stopping
                    // fails, the bus is closed and the stop's code is returned.
                    LoggerState LoggerStatus = Functions.LoggerState(this.Module.Address);
                    switch (LoggerStatus)
                    {
                        case LoggerState.loggerStatus_Stopped:
                        case LoggerState.loggerStatus_NoLogger:
                            break;
                        default:
                            this.Error = Functions.StoppLogger(this.Module.Address);
                            if (this.Error < 0)
                            {
                                this.CloseCom();
                                return this.Error;
                            }
                            LoggerStatus = Functions.LoggerState(this.Address);
                            break;
                    }
                    // Restarting applies when ModuleVersion divided by 10 exceeds 3, or when
                    // ID_Number has every bit of the mask 36700160 set. For example, version 31
                    // gives 3.1 and qualifies, while 30 gives 3.0 and does not.
                    if (this.Module.ModuleVersion / 10.0 > 3 || (this.Module.ID_Number & 36700160) == 36700160)
                    {
                        if (this.Module.HasLoggerData)
                        {
                            // StartLogger with loggerStart_Alles restarts the logger. On failure 1
                            // is returned; on success evh_DeletedDataSets is raised with the
                            // module ID and the checkbox state, and -1 is returned.
                            this.Error = Functions.StartLogger(this.Module.Address, LoggerStartCase.loggerStart_Alles);
                            this.CloseCom();
                            if (this.Error < 0)
                            {
                                return 1;
                            }
                            this.RaiseEvent(this.evh_DeletedDataSets, this.ID_Number, this.cb_DoNotInterruptActiveLogger.Checked);
                            return -1;
                        }
                        else if (this.Error < 0)
                        {
                            this.CloseCom();
                            return this.Error;
                        }
                    }
                    else
                    {
                        // Modules that fail the version and ID test are not restarted: the event
                        // is raised and 1 is returned.
                        this.RaiseEvent(this.evh_DeletedDataSets, this.ID_Number, this.cb_DoNotInterruptActiveLogger.Checked);
                        return 1;
                    }
                }
            }
            // The final check reopens the bus and samples the logger again: 0 if data or a running
            // logger remains, -1 if not.
            this.Error = this.OpenCom();
            if (this.Error < 0)
            {
                return this.Error;
            }

            hasLoggerData = this.Module.HasLoggerData || this.Module.IsLoggerRunning;
            this.CloseCom();

            if (hasLoggerData)
            {
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// CheckStateChanged fires after the box has changed, so negating the new state gives the
        /// state before the click. The handler detaches itself so the Checked assignments below do
        /// not call it again, and it reattaches before the refresh step.
        /// </summary>
        private void cb_DoNotInterruptActiveLogger_CheckStateChanged(object sender, EventArgs e)
        {
            bool OriginalValue = !this.cb_DoNotInterruptActiveLogger.Checked;

            this.cb_DoNotInterruptActiveLogger.CheckStateChanged -= this.cb_DoNotInterruptActiveLogger_CheckStateChanged;

            this.Module.DoNotInterruptActiveLogger.Value = this.cb_DoNotInterruptActiveLogger.Checked;
            // ErrorCode follows the write and read-back. Error changes only when the write fails,
            // so a failed read-back leaves Error at the open status, and the box is then not
            // reverted.
            Int16 ErrorCode = this.Error = this.OpenCom();
            if (this.Error >= 0)
            {
                ErrorCode = this.Module.DoNotInterruptActiveLogger.SetValueViaEasyBus(this.Module.Address);
                if (ErrorCode >= 0)
                {
                    ErrorCode = this.Module.DoNotInterruptActiveLogger.GetValueViaEasyBus(this.Module.Address);
                    if (ErrorCode >= 0)
                    {
                        // The box is set from the value read back from the module, and
                        // evh_DoNotInterruptActiveLoggerFlagChanged reports it with the module ID.
                        this.cb_DoNotInterruptActiveLogger.Checked = this.Module.DoNotInterruptActiveLogger.Value;
                        this.RaiseEvent(this.evh_DoNotInterruptActiveLoggerFlagChanged, this.ID_Number, this.cb_DoNotInterruptActiveLogger.Checked);
                    }
                }
                else
                {
                    this.Error = ErrorCode;
                }
            }
            this.CloseCom();
            if (this.Error < 0)
            {
                // On a negative Error the box returns to its state before the click.
                this.cb_DoNotInterruptActiveLogger.Checked = OriginalValue;
            }
            this.cb_DoNotInterruptActiveLogger.CheckStateChanged += this.cb_DoNotInterruptActiveLogger_CheckStateChanged;

            // A refresh is done only when the box ends on a different state than before. For
            // example, checking it with a successful write moves false to true and refreshes; a
            // failed write reverts it and no refresh happens. NeedsRefresh is set only for the
            // duration of UpdateAll.
            if (OriginalValue != this.cb_DoNotInterruptActiveLogger.Checked)
            {
                this.Module.NeedsRefresh = true;
                this.UpdateAll();
                this.Module.NeedsRefresh = false;
            }
        }

        /// <summary>
        /// Builds the message for the current Error. ErrorReport is given the XML path and language
        /// name, Error is mapped to ProgrammErrors with NumToEnum, and the box is shown. The box
        /// text is returned, and the measurement timer is paused while the box is open.
        /// </summary>
        public string GetLastError(bool ShowMessageBox)
        {
            this.tmr_MesswertLesen.Stop();
            ErrorReport.XMLPathAndFileName = this.XML_Path;
            ErrorReport.LanguageNameInEnglish = this._u_Language.ToString();
            ErrorReport.SetErrorCode(Conversions.NumToEnum<ErrorReport.ProgrammErrors>(this.Error), 0.0, "");
            ErrorReport.ShowMessageBox();
            this.tmr_MesswertLesen.Start();
            return ErrorReport.ErrorMessageBoxMessage;
        }

        /// <summary>
        /// evh_DoNotInterruptActiveLoggerFlagChanged and evh_DeletedDataSets are raised in this
        /// document through RaiseEvent with the module ID and the checkbox state.
        /// </summary>
        public event EventHandler evh_ModuleNameChanged;
        public event EventHandler evh_ModuleDisplayMeasuringUnitChanged;
        public event EventHandler ev_ModuleAddressChanged;
        public event EventHandler evh_DoNotInterruptActiveLoggerFlagChanged;
        public event EventHandler evh_DeletedDataSets;

        private void cb_DoNotInterruptActiveLogger_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each tick stops the timer and starts it again only after the bus work, so a slow bus
        /// call does no bus reads between these steps. Polling happens only while the control is
        /// visible.
        /// </summary>
        private void tmr_MesswertLesen_Tick(object sender, EventArgs e)
        {
            this.tmr_MesswertLesen.Stop();
            if (this.Visible)
            {
                short ErrorCode = this.OpenCom();
                if (ErrorCode >= 0)
                {
                    this.ls_DisplayValue.Visible = true;
                    short bits = 0;

                    int outLong = 0;
                    double outDouble = 0.0;

                    // Transmit with EB_GetDynAlarmState fills the ref arguments, and the value it
                    // leaves in outDouble is shown as the measured value.
                    ErrorCode = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_GetDynAlarmState, ref bits, ref outDouble, ref outLong);

                    if (ErrorCode >= 0)
                    {
                        // A temporary DigitAnzeige copies digits, separator and decimal point
                        // position from the min display field, so the reading is formatted like
                        // that range; the unit text is appended after a space.
                        DigitAnzeige Anzeige = new DigitAnzeige();
                        Anzeige.Digits = this.dA_MinAnzeigebereich.Digits;
                        Anzeige.DecimalPointSeperatorString = this.dA_MinAnzeigebereich.DecimalPointSeperatorString;
                        Anzeige.DecimalPointPosition = this.dA_MinAnzeigebereich.DecimalPointPosition;
                        Anzeige.Value = outDouble;
                        this.l_MeasuringValue.ForeColor = Color.Black;
                        this.l_MeasuringValue.Text = Anzeige.Text + " " + this.cb_DisplayUnit.Text;
                    }
                    else
                    {
                        this.l_MeasuringValue.ForeColor = Color.Red;
                        // On a negative code the label turns red and shows the text
                        // EasyBusFehlerMeldungen gives for the code, outDouble and the current
                        // language.
                        this.l_MeasuringValue.Text = EasyBusFehlerMeldungen.GetEasybusFehlermeldung(ErrorCode, outDouble, this._u_Language);
                    }
                    this.l_MeasuringValue.Visible = true;
                }

                this.CloseCom();
            }

            this.tmr_MesswertLesen.Start();
        }

        private void cb_DisplayUnit_TextChanged(object sender, EventArgs e)
        {
            // Keeps the three unit labels showing the same text as the unit combo.
            this.l_Display_Unit2.Text = this.l_Display_Unit3.Text = this.l_Display_Unit4.Text = this.cb_DisplayUnit.Text;
        }

        private void gb_ModuleSettings_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The double argument 60 picks the flag and is passed the same way to both the get and the
        /// set call. Long carries 1 for on and 0 for off. Double is reset before each call because
        /// Transmit takes it by ref and may change it.
        /// </summary>
        private void cb_ErweiterteGrenzen_CheckedChanged(object sender, EventArgs e)
        {
            short Bits = 0;
            int Long = 0;
            double Double = 0.0;
            short Fehler = 0;

            short ErrorCode = this.OpenCom();
            if (ErrorCode >= 0)
            {
                Double = 60;
                Fehler = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_GetFlags, ref Bits, ref Double, ref Long);
                if (Fehler >= 0)
                {
                    // The module is written only when its flag differs from the box. After the
                    // write the flag is read again and the box is set from it; assigning the same
                    // state does not raise CheckedChanged again.
                    if (this.cb_ErweiterteGrenzen.Checked != (Long == 1))
                    {
                        Long = 0;
                        if (this.cb_ErweiterteGrenzen.Checked)
                        {
                            Long = 1;
                        }

                        Double = 60;
                        Fehler = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_SetFlags, ref Bits, ref Double, ref Long);
                        if (Fehler < 0)
                        {
                            ErrorCode = Fehler;
                        }

                        Double = 60;
                        Fehler = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_GetFlags, ref Bits, ref Double, ref Long);

                        if (Fehler >= 0)
                        {
                            this.cb_ErweiterteGrenzen.Checked = (Long == 1);
                        }
                    }
                }
                Fehler = this.CloseCom();
            }
        }

        /// <summary>
        /// Same get, compare, set and re-read sequence as for cb_ErweiterteGrenzen, with the flag
        /// selected by the double argument 61.
        /// </summary>
        private void cb_AnzeigeVonFE1Aus_CheckedChanged(object sender, EventArgs e)
        {
            short Bits = 0;
            int Long = 0;
            double Double = 0.0;
            short Fehler = 0;

            short ErrorCode = this.OpenCom();
            if (ErrorCode >= 0)
            {
                Double = 61;
                Fehler = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_GetFlags, ref Bits, ref Double, ref Long);
                if (Fehler >= 0)
                {
                    if (this.cb_AnzeigeVonFE1Aus.Checked != (Long == 1))
                    {
                        Long = 0;
                        if (this.cb_AnzeigeVonFE1Aus.Checked)
                        {
                            Long = 1;
                        }

                        Double = 61;
                        Fehler = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_SetFlags, ref Bits, ref Double, ref Long);
                        if (Fehler < 0)
                        {
                            ErrorCode = Fehler;
                        }

                        Double = 61;
                        Fehler = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_GetFlags, ref Bits, ref Double, ref Long);

                        if (Fehler >= 0)
                        {
                            this.cb_AnzeigeVonFE1Aus.Checked = (Long == 1);
                        }
                    }
                }
                Fehler = this.CloseCom();
            }
        }
        /// <summary>
        /// Same sequence again, with the flag selected by the double argument 62.
        /// </summary>
        private void cb_AnzeigeVonFE2Aus_CheckedChanged(object sender, EventArgs e)
        {
            short Bits = 0;
            int Long = 0;
            double Double = 0.0;
            short Fehler = 0;

            short ErrorCode = this.OpenCom();
            if (ErrorCode >= 0)
            {
                Double = 62;
                Fehler = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_GetFlags, ref Bits, ref Double, ref Long);
                if (Fehler >= 0)
                {
                    if (this.cb_AnzeigeVonFE2Aus.Checked != (Long == 1))
                    {
                        Long = 0;
                        if (this.cb_AnzeigeVonFE2Aus.Checked)
                        {
                            Long = 1;
                        }

                        Double = 62;
                        Fehler = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_SetFlags, ref Bits, ref Double, ref Long);
                        if (Fehler < 0)
                        {
                            ErrorCode = Fehler;
                        }

                        Double = 62;
                        Fehler = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_GetFlags, ref Bits, ref Double, ref Long);

                        if (Fehler >= 0)
                        {
                            this.cb_AnzeigeVonFE2Aus.Checked = (Long == 1);
                        }
                    }
                }
                Fehler = this.CloseCom();
            }
        }

        private void uc_EasybusModule_VisibleChanged(object sender, EventArgs e)
        {
            // OpenCom is compared with null, so it is a delegate member that may still be unset.
            // The extended logger flags are read only when it and Module exist and the control has
            // just become visible.
            if (this.OpenCom != null && this.Module != null)
            {
                if (this.Visible)
                {
                    this.ErweiterteLoggerFlagsLesen();
                }
            }
        }

        private void tc_Settings_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting the pulse tab hides both fields and reads two values; the fields become
            // visible again only when both reads succeed.
            if (this.tc_Settings.SelectedTab.Name == this.tp_PulseSettings.Name)
            {
                this.da_Zeitspanne.Visible = false;
                this.da_Impulse.Visible = false;
                this.Error = this.OpenCom();
                if (this.Error >= 0)
                {
                    short tempShort = 0;
                    int tempInt = 0;
                    double tempDouble = 0.0;
                    this.Error = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_GetPulpWaitTime, ref tempShort, ref tempDouble, ref tempInt);
                    if (this.Error >= 0)
                    {
                        //Impulse
                        this.da_Impulse.Value = tempInt;
                        this.Error = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_GetPulpWidth, ref tempShort, ref tempDouble, ref tempInt);
                        if (this.Error >= 0)
                        {
                            // The cast truncates toward zero; for example, a tempDouble of 100.7
                            // gives 2148.7 and then 2148.
                            this.da_Zeitspanne.Value = (short)(2048 + tempDouble);
                            this.da_Zeitspanne.Visible = true;
                            this.da_Impulse.Visible = true;
                        }
                    }
                    this.Error = this.CloseCom();
                }
            }
            else if (this.tc_Settings.SelectedTab.Name == this.tp_OffsetAndScale.Name)
            {
                // Selecting the offset and scale tab hides and disables both fields. The reads
                // below show them, and only the module offset and scale reads enable them and
                // attach the leave handlers.
                this.da_Offset.Visible = false;
                this.da_Scale.Visible = false;
                this.da_Offset.Enabled = false;
                this.da_Scale.Enabled = false;

                Int16 ErrorCode = this.OpenCom();
                if (ErrorCode >= 0)
                {
                    short tempShort = 0;
                    int tempInt = 0;
                    double tempDouble = 0.0;
                    double tempDouble2 = 0.0;
                    //Offset
                    ErrorCode = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_GetPulpWidth, ref tempShort, ref tempDouble, ref tempInt);
                    if (ErrorCode >= 0)
                    {
                        if (this.XML_Path != null)
                        {
                            // The label text comes from the HauptMenü XML labels in the current
                            // language, and the label spans one column so the value field sits
                            // beside it.
                            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XML_Path + "HauptMenü", "Offset", this.str_Language, out string test);
                            this.ls_Offset.Text = test;
                            this.tableLayoutPanel1.SetColumnSpan(this.ls_Offset, 1);
                        }
                        this.da_Offset.DecimalPointPosition = tempInt;
                        this.da_Offset.Value = tempDouble;
                        this.Module.Offset = tempDouble;
                        this.da_Offset.Visible = true;
                        // Thread.Sleep(0) gives up the rest of the current time slice to other
                        // ready threads.
                        System.Threading.Thread.Sleep(0);
                    }
                    else if (ErrorCode == -38)
                    {
                        if (this.XML_Path != null)
                        {
                            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XML_Path + "HauptMenü", "Offset", this.str_Language, out string test);
                            this.ls_Offset.Text = test;

                            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XML_Path + "HauptMenü", "WirdVomModulNichtUnterstützt", this.str_Language, out test);
                            this.ls_Offset.Text = this.ls_Offset.Text + " " + test;

                            this.tableLayoutPanel1.SetColumnSpan(this.ls_Offset, 2);
                        }
                    }


                    //Scale
                    ErrorCode = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_GetWorkScale, ref tempShort, ref tempDouble2, ref tempInt);
                    // Same handling as the offset: on success the value and decimal point are
                    // shown, and on -38 the extended label spans two columns.
                    if (ErrorCode >= 0)
                    {
                        if (this.XML_Path != null)
                        {
                            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XML_Path + "HauptMenü", "Scale", this.str_Language, out string test);
                            this.ls_Scale.Text = test;
                            this.tableLayoutPanel1.SetColumnSpan(this.ls_Scale, 1);
                        }
                        this.da_Scale.DecimalPointPosition = tempInt;
                        this.da_Scale.Value = tempDouble2;
                        this.Module.Scale = tempDouble2;
                        this.da_Scale.Visible = true;
                        System.Threading.Thread.Sleep(0);
                    }
                    else if (ErrorCode == -38)
                    {
                        if (this.XML_Path != null)
                        {
                            this.tableLayoutPanel1.SetColumnSpan(this.ls_Scale, 2);
                            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XML_Path + "HauptMenü", "Scale", this.str_Language, out string test);
                            this.ls_Scale.Text = test;

                            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(this.XML_Path + "HauptMenü", "WirdVomModulNichtUnterstützt", this.str_Language, out test);
                            this.ls_Scale.Text = this.ls_Scale.Text + " " + test;
                        }
                    }


                    //Modul-Offset
                    ErrorCode = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_GetWorkOffset, ref tempShort, ref tempDouble, ref tempInt);
                    // A successful module offset read overwrites the values shown above, enables
                    // the field and attaches da_Offset_Leave.
                    if (ErrorCode >= 0)
                    {
                        this.da_Offset.DecimalPointPosition = tempInt;
                        this.da_Offset.Value = tempDouble;
                        this.Module.Offset = tempDouble;
                        this.da_Offset.Enabled = true;
                        System.Threading.Thread.Sleep(0);
                        this.da_Offset.Leave += new System.EventHandler(this.da_Offset_Leave);
                    }


                    //Modul-Scale
                    ErrorCode = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_SetWorkScale, ref tempShort, ref tempDouble2, ref tempInt);
                    // The result of this call decides whether da_Scale is filled, enabled and
                    // given da_Scale_Leave.
                    if (ErrorCode >= 0)
                    {
                        this.da_Scale.DecimalPointPosition = tempInt;
                        this.da_Scale.Value = tempDouble2;
                        this.Module.Scale = tempDouble2;
                        this.da_Scale.Enabled = true;
                        System.Threading.Thread.Sleep(0);
                        this.da_Scale.Leave += new System.EventHandler(this.da_Scale_Leave);
                    }
                    ErrorCode = this.CloseCom();
                    // DoEvents lets the fields made visible above repaint before the handler
                    // returns.
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Writes a changed scale when the field loses focus, only if it differs from the cached
        /// Module.Scale. The handler is detached during the bus work and reattached in finally, so
        /// every path closes the bus and restores the handler. Exceptions inside are caught and
        /// discarded.
        /// </summary>
        private void da_Scale_Leave(object sender, EventArgs e)
        {
            if (this.da_Scale.Value != this.Module.Scale)
            {
                try
                {
                    this.da_Scale.Leave -= da_Scale_Leave;

                    short tempShort = 0;
                    int tempInt1 = 0;
                    double tempDouble = this.da_Scale.Value;

                    this.Error = this.OpenCom();

                    // tempDouble starts as the entered scale; because Transmit takes it by ref,
                    // after the read below it holds the module's stored scale.
                    this.Error = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_SetWorkScale, ref tempShort, ref tempDouble, ref tempInt1);
                    // Whether the module takes the new scale or refuses it with -44, its stored
                    // scale and decimal point are read and shown.
                    if (this.Error >= 0 || this.Error == -44)
                    {
                        this.Error = Functions.Transmit(this.Module.Address, EBTransmitFunktion.EB_GetWorkScale, ref tempShort, ref tempDouble, ref tempInt1);
                        if (this.Error >= 0)
                        {
                            // The field and the cached Module.Scale are set from the read-back
                            // value and decimal point, so a later leave compares against what the
                            // module stores.
                            this.da_Scale.DecimalPointPosition = tempInt1;
                            this.da_Scale.Value = tempDouble;
                            this.Module.Scale = tempDouble;
                            System.Threading.Thread.Sleep(0);
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    this.Error = this.CloseCom();
                    this.da_Scale.Leave += new System.EventHandler(this.da_Scale_Leave);
                }
            }
        }
    }
}
