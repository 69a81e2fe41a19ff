/*
 * Lets the user edit a module's offset, pulse and time-span fields and view its measuring range,
 * exchanging values over the EasyBus serial link. Each Leave handler detaches itself, opens the
 * port, transmits, and copies what the module returns back into the field. It then closes the port
 * and reattaches itself. Pressing Enter in a field runs the same handlers. A right-plus-middle
 * click on the range label reads the min, max and unit and shows them.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using XML_Helper;
using EASYBUSFunctions;
using EASYBUSModule;
using NF = NeedfulThings;
using EASYBUSCommands;
using Display;



namespace EasyBusElemente
{
	public partial class uc_EasybusModule : UserControl
	{
		/// <summary>
		/// Sends only when the shown value differs from Module.Offset, so leaving an unchanged
		/// field causes no bus traffic.
		/// </summary>
		void da_Offset_Leave(object sender, EventArgs e)
		{
			if (da_Offset.Value != Module.Offset)
			{
				// Detaching stops the handler from running again while the transfer is in
				// progress; the finally block reattaches it even when a transmit throws.
				da_Offset.Leave -= da_Offset_Leave;

				try
				{
					short iComSpec = 0; 	// Funktion
					int decimalPointPosition = 0; 		// Nachkommastellenstelle
					// Function, value and decimal position go by ref, so SET_FORMULA1 overwrites
					// them with the module's reply; that reply is what the field and Module.Offset
					// receive.
					double floatingPointValue = da_Offset.Value; 	// zu übertragender Wert

					Error = OpenCom();

					Error = Functions.Transmit(Module.Address, EBTransmitFunktion.SET_FORMULA2, ref iComSpec, ref floatingPointValue, ref decimalPointPosition);
					// Taken, or refused with -44: the offset the module keeps is read back and shown.
					if (Error >= 0 || Error == -44)
					{
						Error = Functions.Transmit(Module.Address, EBTransmitFunktion.SET_FORMULA1, ref iComSpec, ref floatingPointValue, ref decimalPointPosition);
						if (Error >= 0)
						{
							da_Offset.DecimalPointPosition = decimalPointPosition;
							da_Offset.Value = floatingPointValue;
							Module.Offset = floatingPointValue;
							System.Threading.Thread.Sleep(0);
						}
					}
				}
				catch { }
				finally
				{
					// Runs on success and after a swallowed exception alike, so the port is always
					// closed and the handler restored.
					Error = CloseCom();
					da_Offset.Leave += da_Offset_Leave;
				}
			}
		}

		void da_Impulse_Leave(object sender, EventArgs e)
		{
			// If OpenCom fails, nothing is sent and the handler is simply reattached.
			da_Impulse.Leave -= da_Impulse_Leave;

			Error = OpenCom();
			if (Error >= 0)
			{
				short iComSpec = 0; 	// Funktion
				// The pulse count travels in the decimal-position slot, and only that slot is read
				// back after SET_MEASURING_SPAN.
				int decimalPointPosition = Convert.ToInt32(da_Impulse.Value); 		// Nachkommastellenstelle
				double floatingPointValue = 0; 	// zu übertragender Wert

				Error = Functions.Transmit(Module.Address, EBTransmitFunktion.SET_OFFSET, ref iComSpec, ref floatingPointValue, ref decimalPointPosition);

				Error = Functions.Transmit(Module.Address, EBTransmitFunktion.SET_MEASURING_SPAN, ref iComSpec, ref floatingPointValue, ref decimalPointPosition);
				// Only the second transmit's result decides whether the field is updated.
				if (Error >= 0)
				{
					da_Impulse.Value = decimalPointPosition;
				}
				Error = CloseCom();
			}

			da_Impulse.Leave += da_Impulse_Leave;
		}

		void da_Zeitspanne_Leave(object sender, EventArgs e)
		{
			da_Zeitspanne.Leave -= da_Zeitspanne_Leave;

			Error = OpenCom();
			if (Error >= 0)
			{
				short iComSpec = 0; 	// Funktion
				int decimalPointPosition = 0; 		// Nachkommastellenstelle
				// The (int) cast truncates, e.g. 2100.7 becomes 52.
				double floatingPointValue = Convert.ToDouble(((int)(da_Zeitspanne.Value - 2048.0))); 	// zu übertragender Wert

				Error = Functions.Transmit(Module.Address, EBTransmitFunktion.SET_FORMULA2, ref iComSpec, ref floatingPointValue, ref decimalPointPosition);
				Error = Functions.Transmit(Module.Address, EBTransmitFunktion.SET_FORMULA1, ref iComSpec, ref floatingPointValue, ref decimalPointPosition);
				if (Error >= 0)
				{
					// A returned 60 is shown as 2108.
					da_Zeitspanne.Value = (short)(floatingPointValue + 2048.0);
				}
				Error = CloseCom();
			}

			da_Zeitspanne.Leave += da_Zeitspanne_Leave;
		}

		/// <summary>
		/// Enter (character 13) commits without leaving the field; any sender other than da_Impulse
		/// goes to the time-span handler. Null EventArgs is passed, and neither handler reads it.
		/// </summary>
		void da_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 13)
			{
				DigitAnzeige d = (DigitAnzeige)sender;

				switch (d.Name)
				{
					case "da_Zeitspanne":
						da_Zeitspanne_Leave(sender, null);
						break;
					case "da_Impulse":
						da_Impulse_Leave(sender, null);
						break;
					default:
						da_Zeitspanne_Leave(sender, null);
						break;
				}
			}
		}

		void ls_MeasunringRangeFrom_Click(object sender, EventArgs e)
		{
			// A left click returns at once; the panel fills only when the flags format exactly as
			// "Right, Middle".
			if (Control.MouseButtons == MouseButtons.Left) return;


			if (MouseButtons.ToString() == "Right, Middle")
			{
				OpenCom();
				short decimalPointPosition;
				Functions.GetMeasurmentDecimalPointPosition(Address, out decimalPointPosition);

				this.tlp_MeasuringSettings.Visible = true;
				OpenCom();

				// Min and max go over the bus only if not yet read, so later clicks reuse stored
				// values.
				if (!Module.MeasurementValueMax.IsRead)
				{
					Module.MeasurementValueMax.GetValueViaEasyBus(Module.Address);
				}

				if (!Module.MeasurementValueMin.IsRead)
				{
					Module.MeasurementValueMin.GetValueViaEasyBus(Module.Address);
				}

				double measuringValue;
				l_MinMessbereich.Visible = Module.GetMeasurementValueMin(out measuringValue) >= 0;



				CloseCom();

				short unit;
				string stUnit;

				// measure max and min

				short h_Digits = Module.MeasurementValueMax.FieldLength;
				// Both displays take the larger field length, so the min and max labels get the
				// same digit count.
				if (h_Digits < Module.MeasurementValueMin.FieldLength) h_Digits = Module.MeasurementValueMin.FieldLength;

				// An unplaced DigitAnzeige formats the value; its Text becomes the label, with "+"
				// added only for values above zero.
				DigitAnzeige da = new DigitAnzeige();
				da.Digits = h_Digits;
				da.DecimalPointPosition = (int)decimalPointPosition;
				da.Value = measuringValue;
				l_MinMessbereich.Text = "";
				if (da.Value > 0) l_MinMessbereich.Text = "+";
				l_MinMessbereich.Text += da.Text;

				string labelText;
				// Debugs
				labelText = "Min Messbereich labelText: " + l_MinMessbereich.Text + "; "
					+ "FieldText: " + da.Text + "; "
					+ "FieldValue: " + da.Value.ToString() + "; "
					+ "Measured Value: " + measuringValue.ToString() + "; "
					+ "Digits: " + Module.MeasurementValueMin.FieldLength.ToString() + "; "
					+ "DecimalPointPosition: " + Module.MeasurementValueMin.EASYBusDecimalPointPosition.ToString() + "; ";

				// The dialog blocks until dismissed and shows the label, formatted and raw values
				// plus the min field settings.
				MessageBox.Show(labelText);

				OpenCom();
				l_MaxMessbereich.Visible = Module.GetMeasurementValueMax(out measuringValue) >= 0;
				CloseCom();


				da = new DigitAnzeige();
				da.Digits = h_Digits;
				da.DecimalPointPosition = (int)decimalPointPosition;
				da.Value = measuringValue;
				l_MaxMessbereich.Text = "";
				if (da.Value > 0) l_MaxMessbereich.Text = "+";
				l_MaxMessbereich.Text += da.Text;

				// Debugs
				labelText = "Max Messbereich labelText: " + l_MaxMessbereich.Text + "; "
					+ "FieldText: " + da.Text + "; "
					+ "FieldValue: " + da.Value.ToString() + "; "
					+ "Measured Value: " + measuringValue.ToString() + "; "
					+ "Digits: " + Module.MeasurementValueMax.FieldLength.ToString() + "; "
					+ "DecimalPointPosition: " + Module.MeasurementValueMax.EASYBusDecimalPointPosition.ToString() + "; ";
				MessageBox.Show(labelText);


				// The label's visibility depends on the read result, but its text is set from
				// GetUnit either way.
				l_MeasuringUnit.Visible = Module.GetMeasurementUnit(out unit) >= 0;
				Functions.GetUnit(unit, out stUnit);
				l_MeasuringUnit.Text = stUnit;



				CloseCom();
			}
		}

		/// <summary>
		/// Releases designer components only when disposing is true, then defers to the base class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	}
}
