/*
 * Drives a GIA20EB module: each parameter is read by sending its function code through
 * Functions.Transmit and written by sending a write code, then read back so the caller's ref and
 * the cached field hold the device's value. The public Get and Set methods open and close the port
 * around each exchange, while cl_Properties, cl_Values and the output classes call Transmit
 * without opening it. Nested BackgroundWorker classes read or program the 30-pair user table and
 * report through events that the module re-raises. The foreground methods share the scratch fields
 * priv_dbl_FloatValue, priv_i32_IntegerValue and priv_i16_Priority, so their calls must not
 * overlap.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using ErrorLogging;
using EASYBUSCommands;
using EASYBUSFunctions;
using XML_Helper;


namespace EASYBUSModule
{
  /// <summary>
  /// Caches each parameter after a successful read and sets SettingsChanged after each write
  /// attempt; SaveSettingsAndReset clears it again. Until PortSettings runs, every call uses COM 2,
  /// 4800 baud and converter 6. GetDecimalPointPosition should succeed before GetTableValues or
  /// SetTableValues, because both pass on the cached position, which is 0 until then and selects
  /// the table output factor.
  /// </summary>
  public class GIA20EB : cl_BusModule
  {
    #region UserVariablen

    /// <summary>
    /// Set to true by every setter whose port opened, whether or not its write succeeded, and by
    /// any change of the output configuration through priv_Output. Only SaveSettingsAndReset clears
    /// it, and only after its own port opened.
    /// </summary>
    private bool b_SettingsChanged;
    public bool SettingsChanged { get { return b_SettingsChanged; } }

    /// <summary>
    /// Passed by reference to every foreground Transmit call, so whatever value Transmit leaves in
    /// it carries over into the next call made by any method of this class.
    /// </summary>
    private short priv_i16_Priority;
    /// <summary>
    /// Shared integer payload: GetInput, GetDecimalPointPosition, GetGIA20Output, SetGIA20Output
    /// and GetGIA20Information send or read their value through it, so a second call running at the
    /// same time could overwrite it between send and use.
    /// </summary>
    private int priv_i32_IntegerValue;
    /// <summary>
    /// Shared function-code argument for Transmit; each method assigns its own code just before its
    /// call, so the value left here says nothing about later calls.
    /// </summary>
    private double priv_dbl_FloatValue;
    private short priv_i16_Error;
    private double priv_dbl_EingangsWertMin;
    private e_GIA20EB_Output priv_GIA20EB_Output;
    /// <summary>
    /// Cached low input value; GetInLow updates it only on success, and the InLow setter changes it
    /// without contacting the device.
    /// </summary>
    private int priv_InLow;
    /// <summary>
    /// Cached high input value, handled the same way as priv_InLow by GetInHigh and the InHigh
    /// setter.
    /// </summary>
    private int priv_InHigh;
    private int priv_Sensor;
    private int priv_Input;
    /// <summary>
    /// Cached decimal-point position, 0 until GetDecimalPointPosition succeeds. The table workers,
    /// FormatTabellenAusgangsWerte and FormatIntegerValue all scale by it.
    /// </summary>
    private short priv_i16_DecimalPointPosition;
    /// <summary>
    /// Holds the raw filter reading multiplied by 0.01, so a raw 200 is kept as 2.0.
    /// </summary>
    private double priv_dbl_Filter;
    private short priv_i16_Limit;
    private short priv_i16_Vorteiler;
    private short priv_i16_DisplayLow;
    private short priv_i16_DisplayHigh;
    /// <summary>
    /// Module name as last read from the device with null characters removed. It is null until
    /// GetModuleName or SetModuleName succeeds, and SaveSettingsAndReset only sends a name while it
    /// is non-null.
    /// </summary>
    private string priv_str_ModuleIdentification;
    private int priv_Offset;
    private int priv_Scale;

    /// <summary>
    /// Port settings used by every foreground call; PortSettings replaces all three, and each
    /// background worker receives a copy when GetTableValues or SetTableValues creates it.
    /// </summary>
    private short priv_i16_ComPortNumber = 2;
    /// <summary>
    /// 4800 is also the lowest baud rate the background workers accept in StartProcessInBackground.
    /// </summary>
    private short priv_i16_BaudRate = 4800;
    private short priv_i16_ConverterType = 6;
    /// <summary>
    /// Table scaling defaults for decimal-point position 0: factor 1 and output range -1999 to
    /// 9999. FormatTabellenAusgangsWerte replaces the three output values after each successful
    /// decimal-point read.
    /// </summary>
    private double priv_dbl_EingangsWertFaktor = 1;
    private double priv_dbl_AusgangsWertFaktor = 1;
    private double priv_dbl_AusgangsWertMax = 9999;
    private double priv_dbl_AusgangsWertMin = -1999;
    private double priv_dbl_EingangsWertMax = 20000;
    /// <summary>
    /// Starts as the plain variant; GetGIA20Information switches it to GIA20EB_PK when the device
    /// answers its probe, and GetInput relies on it to remap input code 2.
    /// </summary>
    private uc_GIA20EB_Einstellungen.e_GIA_GeräteType priv_GeräteType = uc_GIA20EB_Einstellungen.e_GIA_GeräteType.GIA20EB;

    #endregion

    #region Hilfsklassen

    #region ---> Conversion <---

    /// <summary>
    /// Stateless helpers: they map localized labels back to enum values, give the input range of a
    /// sensor, combine input and sensor codes into one sensor enum, and convert between user-table
    /// values and device digits in both directions.
    /// </summary>
    public class Conversions
    {
      /// <summary>
      /// Subtracted before scaling in CalculateDigitValue and added back after scaling in
      /// CalculateTabellenEingabeValue, so a table value of 4 maps to digit 0 and digit 0 back to
      /// 4.
      /// </summary>
      private const Double GIA20EB_Strom_4_20mA_MinWert = 4.0;
      private const Double GIA20EB_Widerstand_20_390Ohm_MinWert = 20.0;

      #region ---> GetGIA20EB<PK>FunctionValues <---

      /// <summary>
      /// Returns the input range of a sensor through two out values. Sensors the switch does not
      /// list, such as the thermocouples and the standalone TTL, NPN and PNP members, leave both at
      /// 0, so such a sensor yields a range of 0 to 0.
      /// </summary>
      public static void GetGIA20EBPKInHighAndLowValue(e_GIA20EB_Sens param_Sensor,
                                                       out Int32 out_i32_InHigh,
                                                       out Int32 out_i32InLow)
      {
        // Defaults kept for any sensor without a case below.
        out_i32_InHigh = 0;
        out_i32InLow = 0;

        switch (param_Sensor)
        {
          #region ---> Spannung <---

          case e_GIA20EB_Sens.Normsignal_Spannung_0_1V:
            out_i32_InHigh = 1000;
            out_i32InLow = 0;
            break;

          case e_GIA20EB_Sens.Normsignal_Spannung_0_10V:
            out_i32_InHigh = 1000;
            out_i32InLow = 0;
            break;

          case e_GIA20EB_Sens.Normsignal_Spannung_0_2V:
            out_i32_InHigh = 2000;
            out_i32InLow = 0;
            break;

          case e_GIA20EB_Sens.Normsignal_Spannung_0_50mV:
            out_i32_InHigh = 5000;
            out_i32InLow = 0;
            break;

          #endregion

          #region ---> Strom <---

          case e_GIA20EB_Sens.Normsignal_Strom_0_20mA:
            out_i32_InHigh = 2000;
            out_i32InLow = 0;
            break;

          // Both current ranges use 2000 as high value; the 4 to 20 mA low of 400 is one fifth of
          // it, as 4 is of 20.
          case e_GIA20EB_Sens.Normsignal_Strom_4_20mA:
            out_i32_InHigh = 2000;
            out_i32InLow = 400;
            break;

          #endregion

          #region ---> Temperatursensoren <---

          // Pt100 and Pt1000 share -200 to 850; the high-resolution Pt100 range is narrower, -50
          // to 100.
          case e_GIA20EB_Sens.Pt100:
            out_i32_InHigh = 850;
            out_i32InLow = -200;
            break;

          case e_GIA20EB_Sens.Pt100_HighRes:
            out_i32_InHigh = 100;
            out_i32InLow = -50;
            break;

          case e_GIA20EB_Sens.Pt1000:
            out_i32_InHigh = 850;
            out_i32InLow = -200;
            break;

          #endregion

          #region ---> Frequenz <---

          // The TTL, NPN and PNP variants of each frequency range share one set of limits: 9, 99,
          // 999 and 9999 for the four ranges.
          case e_GIA20EB_Sens.Frequenz_0_10Hz_TTL:
          case e_GIA20EB_Sens.Frequenz_0_10Hz_NPN:
          case e_GIA20EB_Sens.Frequenz_0_10Hz_PNP:
            out_i32_InHigh = 9;
            out_i32InLow = 0;
            break;

          case e_GIA20EB_Sens.Frequenz_0_100Hz_TTL:
          case e_GIA20EB_Sens.Frequenz_0_100Hz_NPN:
          case e_GIA20EB_Sens.Frequenz_0_100Hz_PNP:
            out_i32_InHigh = 99;
            out_i32InLow = 0;
            break;

          case e_GIA20EB_Sens.Frequenz_0_1kHz_TTL:
          case e_GIA20EB_Sens.Frequenz_0_1kHz_NPN:
          case e_GIA20EB_Sens.Frequenz_0_1kHz_PNP:
            out_i32_InHigh = 999;
            out_i32InLow = 0;
            break;

          case e_GIA20EB_Sens.Frequenz_0_10kHz_TTL:
          case e_GIA20EB_Sens.Frequenz_0_10kHz_NPN:
          case e_GIA20EB_Sens.Frequenz_0_10kHz_PNP:
            out_i32_InHigh = 9999;
            out_i32InLow = 0;
            break;

          #endregion

          #region ---> Widerstand <---

          case e_GIA20EB_Sens.Widerstand_0_3900_OHM:
            out_i32_InHigh = 3900;
            out_i32InLow = 0;
            break;

          // The only resistor range with a non-zero low value, 20.
          case e_GIA20EB_Sens.Widerstand_20_390_OHM:
            out_i32_InHigh = 390;
            out_i32InLow = 20;
            break;

          #endregion

          #region ---> Counter <---

          // All three counter input kinds run from 0 to 9999.
          case e_GIA20EB_Sens.Counter_Upwards_TTL:
          case e_GIA20EB_Sens.Counter_Upwards_NPN:
          case e_GIA20EB_Sens.Counter_Upwards_PNP:
            out_i32_InHigh = 9999;
            out_i32InLow = 0;
            break;

          #endregion

          default:
            break;
        }
      }

      /// <summary>
      /// Finds the input kind whose localized label, read from the XML file for the given language,
      /// equals the text exactly, using C#'s ordinal, case-sensitive string equality. The ten
      /// candidates are tried in the order below and the first match wins, so two identical labels
      /// resolve to the earlier one. Text matching no label yields Voltage, the same result as a
      /// genuine Voltage match.
      /// </summary>
      public static e_GIA20EB_Input GetGIA20EBInputFromString(string param_str_InputText,
                                                              string param_str_XMLPathAndName,
                                                              Sprache param_Language)
      {
        string str_XMLLabel = "";
        // The language enum's name is the language key handed to every XML lookup below.
        string str_Language = param_Language.ToString();

        // Each lookup uses the enum member's name as the label key, so renaming a member changes
        // which XML entry is read.
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Input.Voltage.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Input.Voltage;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Input.Current.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Input.Current;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Input.Resistor.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Input.Resistor;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Input.TemperatureResistor.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Input.TemperatureResistor;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Input.TemperatureThermocouple.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Input.TemperatureThermocouple;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Input.Frequency.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Input.Frequency;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Input.RPM.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Input.RPM;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Input.SerialInterface.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Input.SerialInterface;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Input.CounterUp.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Input.CounterUp;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Input.CounterDown.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Input.CounterDown;
        }
        // Fallback when no label matched.
        return e_GIA20EB_Input.Voltage;
      }

      /// <summary>
      /// Same first-match lookup over 19 sensor kinds: the standard voltage and current signals,
      /// two resistor ranges, three resistance thermometers, five thermocouples and the TTL, NPN
      /// and PNP kinds. The per-range frequency and counter members are not candidates, so text can
      /// never resolve to them; unmatched text yields Normsignal_Spannung_0_10V.
      /// </summary>
      public static e_GIA20EB_Sens GetGIA20EBSensFromString(string param_str_InputText,
                                                            string param_str_XMLPathAndName,
                                                            Sprache param_Language)
      {
        string str_XMLLabel = "";
        string str_Language = param_Language.ToString();

        // Candidate order is voltage from smallest to largest range, then current, resistance,
        // resistance thermometers, thermocouples and the transistor input kinds.
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.Normsignal_Spannung_0_50mV.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.Normsignal_Spannung_0_50mV;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.Normsignal_Spannung_0_1V.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.Normsignal_Spannung_0_1V;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.Normsignal_Spannung_0_2V.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.Normsignal_Spannung_0_2V;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.Normsignal_Spannung_0_10V.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.Normsignal_Spannung_0_10V;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.Normsignal_Strom_0_20mA.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.Normsignal_Strom_0_20mA;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.Normsignal_Strom_4_20mA.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.Normsignal_Strom_4_20mA;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.Widerstand_0_3900_OHM.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.Widerstand_0_3900_OHM;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.Widerstand_20_390_OHM.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.Widerstand_20_390_OHM;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.Pt100.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.Pt100;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.Pt100_HighRes.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.Pt100_HighRes;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.Pt1000.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.Pt1000;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.TypeK.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.TypeK;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.TypeS.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.TypeS;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.TypeN.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.TypeN;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.TypeJ.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.TypeJ;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.TypeT.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.TypeT;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.TTL.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.TTL;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.NPN.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.NPN;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Sens.PNP.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_InputText)
        {
          return e_GIA20EB_Sens.PNP;
        }
        // Fallback for unmatched text, also reachable by a genuine 0 to 10 V match.
        return e_GIA20EB_Sens.Normsignal_Spannung_0_10V;
      }

      /// <summary>
      /// Packs the input code into the high byte and the sensor code into the low byte, then maps
      /// the number to a sensor enum. For example input 1 and sensor 3 give 1 &lt;&lt; 8 | 3 = 259,
      /// which is 0x103. Both shorts are widened to int first, so a negative sensor code
      /// sign-extends and sets every high bit, and a sensor code above 255 overlaps the input byte.
      /// </summary>
      public static e_GIA20EB_Sens GetGIA20EBSensFromInputAnsSensor(Int16 param_i16_Input,
                                                                     Int16 param_i16_Sensor)
      {
        return NeedfulThings.Conversions.NumToEnum<e_GIA20EB_Sens>(param_i16_Input << 8 | param_i16_Sensor);
      }

      /// <summary>
      /// Maps a localized output-configuration label to its enum value with the same first-match
      /// lookup over six configurations; unmatched text yields SwitchingOutput_None, which is also
      /// the first candidate.
      /// </summary>
      public static e_GIA20EB_Output GetOutputConfigurationString(string param_str_OutputConfigurationText,
                                                                  string param_str_XMLPathAndName,
                                                                  Sprache param_ecs_Language)
      {
        string str_XMLLabel = "";
        string str_Language = param_ecs_Language.ToString();

        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Output.SwitchingOutput_None.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_OutputConfigurationText)
        {
          return e_GIA20EB_Output.SwitchingOutput_None;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Output.SwitchingOutput_2_Point.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_OutputConfigurationText)
        {
          return e_GIA20EB_Output.SwitchingOutput_2_Point;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Output.SwitchingOutput_2_Point_With_Alarm.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_OutputConfigurationText)
        {
          return e_GIA20EB_Output.SwitchingOutput_2_Point_With_Alarm;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Output.SwitchingOutput_3_Point.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_OutputConfigurationText)
        {
          return e_GIA20EB_Output.SwitchingOutput_3_Point;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Output.AlarmOutput_Common.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_OutputConfigurationText)
        {
          return e_GIA20EB_Output.AlarmOutput_Common;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_GIA20EB_Output.AlarmOutput_Seperated.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_OutputConfigurationText)
        {
          return e_GIA20EB_Output.AlarmOutput_Seperated;
        }
        return e_GIA20EB_Output.SwitchingOutput_None;
      }
      /// <summary>
      /// Maps a localized output-mode label to e_OutputMode, trying three transistor modes and then
      /// the two current and one voltage analog modes. Unmatched text yields NPN, the first
      /// candidate.
      /// </summary>
      public static e_OutputMode GetOutputModeFromString(string param_str_OutputModeText,
                                                               string param_str_XMLPathAndName,
                                                               Sprache param_ecs_Language)
      {
        string str_XMLLabel = "";
        string str_Language = param_ecs_Language.ToString();

        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_OutputMode.NPN.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_OutputModeText)
        {
          return e_OutputMode.NPN;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_OutputMode.PNP.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_OutputModeText)
        {
          return e_OutputMode.PNP;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_OutputMode.PushPull.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_OutputModeText)
        {
          return e_OutputMode.PushPull;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_OutputMode.mA_0_to_20.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_OutputModeText)
        {
          return e_OutputMode.mA_0_to_20;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_OutputMode.mA_4_to_20.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_OutputModeText)
        {
          return e_OutputMode.mA_4_to_20;
        }
        XML_Helper_Functions.GetLabelFromXMLFile(param_str_XMLPathAndName, e_OutputMode.V_0_to_10.ToString(), str_Language, out str_XMLLabel);
        if (str_XMLLabel == param_str_OutputModeText)
        {
          return e_OutputMode.V_0_to_10;
        }
        return e_OutputMode.NPN;
      }

      #endregion

      #region ---> Tabellenwerte <---

      /// <summary>
      /// Rechnet einen Tabelleneingabewert in den Digitwert des Gerätes um.
      /// </summary>
      /// <param name="param_dbl_TabellenEingabeWert">Tabelleneingabewert</param>
      /// <param name="param_GIA20EB_Sens">Sensor</param>
      /// <returns>Digitwert, -99999 bei nicht unterstütztem Sensor</returns>
      public static Int32 CalculateDigitValue(Double param_dbl_TabellenEingabeWert,
                                              e_GIA20EB_Sens param_GIA20EB_Sens)
      {
        // Each sensor has one linear factor, and Convert.ToInt32 rounds half to even and throws
        // OverflowException outside the Int32 range. Examples: 2.5 on the 10 kHz range gives
        // Convert.ToInt32(2.5) = 2. Sensors without a case, such as the resistance thermometers
        // and thermocouples, keep -99999, and the table writers send that value unchanged.
        Int32 i32_DigitValue = -99999;

        switch (param_GIA20EB_Sens)
        {
          #region ---> Spannung <---

          // At the top of each range named by the member the digit is 20000: 10 × 2000, 1 × 20000,
          // 2 × 10000 and 50 × 400.
          case e_GIA20EB_Sens.Normsignal_Spannung_0_10V:
            i32_DigitValue = Convert.ToInt32(2000d * param_dbl_TabellenEingabeWert);
            break;

          case e_GIA20EB_Sens.Normsignal_Spannung_0_1V:
            i32_DigitValue = Convert.ToInt32(20000d * param_dbl_TabellenEingabeWert);
            break;

          case e_GIA20EB_Sens.Normsignal_Spannung_0_2V:
            i32_DigitValue = Convert.ToInt32(10000d * param_dbl_TabellenEingabeWert);
            break;

          case e_GIA20EB_Sens.Normsignal_Spannung_0_50mV:
            i32_DigitValue = Convert.ToInt32(400d * param_dbl_TabellenEingabeWert);
            break;

          #endregion

          #region ---> Strom <---

          // Both current ranges also reach 20000 at 20: 1000 × 20, and 1250 × (20 − 4) = 1250 ×
          // 16. A table value of 12 on 4 to 20 mA gives 1250 × 8 = 10000.
          case e_GIA20EB_Sens.Normsignal_Strom_0_20mA:
            i32_DigitValue = Convert.ToInt32(1000d * param_dbl_TabellenEingabeWert);
            break;

          case e_GIA20EB_Sens.Normsignal_Strom_4_20mA:
            i32_DigitValue = Convert.ToInt32(1250d * (param_dbl_TabellenEingabeWert - GIA20EB_Strom_4_20mA_MinWert));
            break;

          #endregion

          #region ---> Frequenz <---

          // Each frequency range is scaled so its top maps to 10000: 10 × 1000, 100 × 100, 1000 ×
          // 10 and 10000 × 1.
          case e_GIA20EB_Sens.Frequenz_0_10Hz_TTL:
          case e_GIA20EB_Sens.Frequenz_0_10Hz_NPN:
          case e_GIA20EB_Sens.Frequenz_0_10Hz_PNP:
            i32_DigitValue = Convert.ToInt32(1000d * param_dbl_TabellenEingabeWert);
            break;

          case e_GIA20EB_Sens.Frequenz_0_100Hz_TTL:
          case e_GIA20EB_Sens.Frequenz_0_100Hz_NPN:
          case e_GIA20EB_Sens.Frequenz_0_100Hz_PNP:
            i32_DigitValue = Convert.ToInt32(100d * param_dbl_TabellenEingabeWert);
            break;

          case e_GIA20EB_Sens.Frequenz_0_1kHz_TTL:
          case e_GIA20EB_Sens.Frequenz_0_1kHz_NPN:
          case e_GIA20EB_Sens.Frequenz_0_1kHz_PNP:
            i32_DigitValue = Convert.ToInt32(10d * param_dbl_TabellenEingabeWert);
            break;

          case e_GIA20EB_Sens.Frequenz_0_10kHz_TTL:
          case e_GIA20EB_Sens.Frequenz_0_10kHz_NPN:
          case e_GIA20EB_Sens.Frequenz_0_10kHz_PNP:
            i32_DigitValue = Convert.ToInt32(1d * param_dbl_TabellenEingabeWert);
            break;

          #endregion

          #region ---> Widerstand <---

          // Both resistor ranges subtract a base, 1000 or 100, before scaling, so inputs below the
          // base give negative digits. For example 2000 on the 0 to 3900 range gives round(5.6642
          // × 1000) = 5664.
          case e_GIA20EB_Sens.Widerstand_0_3900_OHM:
            i32_DigitValue = Convert.ToInt32(5.664241209533354 * (param_dbl_TabellenEingabeWert - 1000d));
            break;

          case e_GIA20EB_Sens.Widerstand_20_390_OHM:
            i32_DigitValue = Convert.ToInt32(56.64241209533354 * (param_dbl_TabellenEingabeWert - 100d));
            break;

          #endregion

          #region ---> Counter <---

          // Counter values pass through unchanged apart from rounding to the nearest integer.
          case e_GIA20EB_Sens.Counter_Upwards_TTL:
          case e_GIA20EB_Sens.Counter_Upwards_NPN:
          case e_GIA20EB_Sens.Counter_Upwards_PNP:
            i32_DigitValue = Convert.ToInt32(1d * param_dbl_TabellenEingabeWert);
            break;

          #endregion

          default:
            break;
        }
        return i32_DigitValue;
      }

      /// <summary>
      /// Rechnet einen Digitwert des Gerätes in den Tabelleneingabewert um.
      /// </summary>
      /// <param name="param_i32_GIA20GeräteWert">Digitwert des Gerätes</param>
      /// <param name="param_GIA20EB_Sens">Sensor</param>
      /// <returns>Tabelleneingabewert, 0 bei nicht unterstütztem Sensor</returns>
      public static Double CalculateTabellenEingabeValue(Int32 param_i32_GIA20GeräteWert,
                                                         e_GIA20EB_Sens param_GIA20EB_Sens)
      {
        // Inverse of CalculateDigitValue: each factor is the reciprocal of the one used there and
        // the same base is added back. For example 10000 on 4 to 20 mA gives 0.0008 × 10000 + 4 =
        // 12, and 5664 on the 0 to 3900 ohm range gives about 1999.96. Sensors without a case
        // return 0.
        Double dbl_TabellenEingabeWert = 0;

        switch (param_GIA20EB_Sens)
        {
          #region ---> Spannung <---

          // 1/2000, so digit 10000 reads back as 5.
          case e_GIA20EB_Sens.Normsignal_Spannung_0_10V:
            dbl_TabellenEingabeWert = 0.0005 * param_i32_GIA20GeräteWert;
            break;

          case e_GIA20EB_Sens.Normsignal_Spannung_0_1V:
            dbl_TabellenEingabeWert = 5e-05 * param_i32_GIA20GeräteWert;
            break;

          case e_GIA20EB_Sens.Normsignal_Spannung_0_2V:
            dbl_TabellenEingabeWert = 0.0001 * param_i32_GIA20GeräteWert;
            break;

          case e_GIA20EB_Sens.Normsignal_Spannung_0_50mV:
            dbl_TabellenEingabeWert = 0.0025 * param_i32_GIA20GeräteWert;
            break;

          #endregion

          #region ---> Strom <---

          case e_GIA20EB_Sens.Normsignal_Strom_0_20mA:
            dbl_TabellenEingabeWert = 0.001 * param_i32_GIA20GeräteWert;
            break;

          // The 4 mA base is added after scaling, so digit 0 reads back as 4.
          case e_GIA20EB_Sens.Normsignal_Strom_4_20mA:
            dbl_TabellenEingabeWert = 0.0008 * param_i32_GIA20GeräteWert + GIA20EB_Strom_4_20mA_MinWert;
            break;

          #endregion

          #region ---> Frequenz <---

          case e_GIA20EB_Sens.Frequenz_0_10Hz_TTL:
          case e_GIA20EB_Sens.Frequenz_0_10Hz_NPN:
          case e_GIA20EB_Sens.Frequenz_0_10Hz_PNP:
            dbl_TabellenEingabeWert = 0.001 * param_i32_GIA20GeräteWert;
            break;

          case e_GIA20EB_Sens.Frequenz_0_100Hz_TTL:
          case e_GIA20EB_Sens.Frequenz_0_100Hz_NPN:
          case e_GIA20EB_Sens.Frequenz_0_100Hz_PNP:
            dbl_TabellenEingabeWert = 0.01 * param_i32_GIA20GeräteWert;
            break;

          case e_GIA20EB_Sens.Frequenz_0_1kHz_TTL:
          case e_GIA20EB_Sens.Frequenz_0_1kHz_NPN:
          case e_GIA20EB_Sens.Frequenz_0_1kHz_PNP:
            // 0.0999… equals 0.1 within double precision, so digit 999 reads back as about 99.9.
            dbl_TabellenEingabeWert = 0.09999999999999999 * param_i32_GIA20GeräteWert;
            break;

          case e_GIA20EB_Sens.Frequenz_0_10kHz_TTL:
          case e_GIA20EB_Sens.Frequenz_0_10kHz_NPN:
          case e_GIA20EB_Sens.Frequenz_0_10kHz_PNP:
            dbl_TabellenEingabeWert = 1d * param_i32_GIA20GeräteWert;
            break;

          #endregion

          #region ---> Widerstand <---

          // Negative digits are valid here: -5664 on the 0 to 3900 range reads back as about 0.04.
          case e_GIA20EB_Sens.Widerstand_0_3900_OHM:
            dbl_TabellenEingabeWert = 0.17654615384615385 * param_i32_GIA20GeräteWert + 1000d;
            break;

          case e_GIA20EB_Sens.Widerstand_20_390_OHM:
            dbl_TabellenEingabeWert = 0.017654615384615383 * param_i32_GIA20GeräteWert + 100d;
            break;

          #endregion

          #region ---> Counter <---

          case e_GIA20EB_Sens.Counter_Upwards_TTL:
          case e_GIA20EB_Sens.Counter_Upwards_NPN:
          case e_GIA20EB_Sens.Counter_Upwards_PNP:
            dbl_TabellenEingabeWert = 1d * param_i32_GIA20GeräteWert;
            break;

          #endregion

          default:
            break;
        }
        return dbl_TabellenEingabeWert;
      }

      #endregion
    }
    #endregion

    #endregion

    #region ---> Inits <---

    #region ---> Variablendefinition <---

    /// <summary>
    /// Output objects for the current configuration; both start empty, and the priv_Output setter
    /// resizes and refills them whenever the configuration changes.
    /// </summary>
    private cl_GIA20EB_AlarmOutput[] AlarmOutput = new cl_GIA20EB_AlarmOutput[0];
    private cl_GIA20EB_SwitchingOutput[] SwitchingOutput = new cl_GIA20EB_SwitchingOutput[0];

    #endregion

    /// <summary>
    /// Only passes the ID and bus address to cl_BusModule; nothing is read from the device until a
    /// Get method or GetGIA20Information runs.
    /// </summary>
    public GIA20EB(Int32 param_i32_IDNumber, Int16 param_i16_Address)
      : base(param_i32_IDNumber, param_i16_Address)
    {
    }

    /// <summary>
    /// Only stores the values; nothing is opened or checked here. Workers copy the settings when
    /// they are created, so a later call does not reach a worker that is already running.
    /// </summary>
    public void PortSettings(Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, Int16 param_i16_ConverterType)
    {
      priv_i16_ComPortNumber = param_i16_ComPortNumber;
      priv_i16_ConverterType = param_i16_ConverterType;
      priv_i16_BaudRate = param_i16_BaudRate;
    }

    #endregion

    #region ---> Events <---

    /// <summary>
    /// Forwards the reading worker's per-pair event with the worker's arguments: the tag
    /// "TablePairs", the zero-based step index, the input value and the output value.
    /// </summary>
    public event EventHandler evh_ReceivedGIA20EBPKTablePair;
    /// <summary>
    /// Forwards a worker's completion with the tag "ProcessHadBeenFinished", the worker result (0
    /// or a negative status) and the worker itself.
    /// </summary>
    public event EventHandler evh_BackgroundTaskFinished;
    #endregion

    #region TableValues

    /// <summary>
    /// Starts a new reading worker with the current port settings and the cached decimal-point
    /// position, then returns at once. It always returns 0; when StartProcessInBackground refuses
    /// with -1 to -4 that code is not passed on, and neither event fires.
    /// </summary>
    public Int16 GetTableValues(e_GIA20EB_Sens _Sens)
    {
      cl_GetTableValuesInBackground bgw = new cl_GetTableValuesInBackground();
      bgw.PortSettings(priv_i16_ComPortNumber, priv_i16_BaudRate, priv_i16_ConverterType);
      bgw.evh_GotTablePairs += new EventHandler(bgw_GetTableValuePairs_evh_GotTablePairs);
      bgw.evh_ProcessFinished += new EventHandler(bgw_GetTableValuePairs_evh_ProcessFinished);
      bgw.StartProcessInBackground(Address, _Sens, DecimalPointPosition);
      return 0;
    }
    /// <summary>
    /// Set the input and output values of the GIA20EB according to the user table.
    /// </summary>
    /// <param name="param_o_DataSet">cl_GIA20EBUserWerteTabelleDataSource[]</param>
    /// <param name="_Sens">e_GIA20EB_Sens</param>
    /// <returns></returns>
    public Int16 SetTableValues(object param_o_DataSet,
                                e_GIA20EB_Sens _Sens)
    {
      // Each call creates its own worker; nothing here waits for or rejects a worker still running
      // from an earlier call.
      cl_ProgrammTableValuesInBackground bgw = new cl_ProgrammTableValuesInBackground();
      bgw.PortSettings(priv_i16_ComPortNumber, priv_i16_BaudRate, priv_i16_ConverterType);
      // Wired to the same handlers as the reading worker, so both kinds of job report through
      // evh_ReceivedGIA20EBPKTablePair and evh_BackgroundTaskFinished.
      bgw.evh_GotTablePairs += new EventHandler(bgw_GetTableValuePairs_evh_GotTablePairs);
      bgw.evh_ProcessFinished += new EventHandler(bgw_GetTableValuePairs_evh_ProcessFinished);
      // The cached position selects the factor the worker divides table outputs by, so it must be
      // current before this call.
      Int16 i16_DecimalPointPos = DecimalPointPosition;
      bgw.StartProcessInBackground(Address, param_o_DataSet, _Sens, i16_DecimalPointPos);
      return 0;
    }

    /// <summary>
    /// Runs on whichever thread raised the worker's finish event. The cast expects RaiseEvent to
    /// deliver its arguments as an object[] in sender and throws InvalidCastException otherwise.
    /// </summary>
    private void bgw_GetTableValuePairs_evh_ProcessFinished(object sender, EventArgs e)
    {
      NeedfulThings.Functions.RaiseEvent(evh_BackgroundTaskFinished, (object[])sender);
    }

    /// <summary>
    /// Called from inside the reading worker's DoWork, so subscribers run on the BackgroundWorker
    /// thread, not the caller's thread.
    /// </summary>
    private void bgw_GetTableValuePairs_evh_GotTablePairs(object sender, EventArgs e)
    {
      NeedfulThings.Functions.RaiseEvent(evh_ReceivedGIA20EBPKTablePair, (object[])sender);
    }


    #endregion

    #region ---> Properties <---
    /// <summary>
    /// Just serves the multiplcation value for the data output when doing a user configuration
    /// </summary>
    public double EingangsWertFaktor
    {
      get
      {
        return priv_dbl_EingangsWertFaktor;
      }
      set { priv_dbl_EingangsWertFaktor = value; }
    }
    /// <summary>
    /// Just serves the multiplcation value for the data output when doing a user configuration
    /// </summary>
    public double AusgangsWertFaktor
    {
      // Replaced by FormatTabellenAusgangsWerte after every successful decimal-point read, so a
      // value set here lasts only until the next such read.
      get
      {
        return priv_dbl_AusgangsWertFaktor;
      }
      set { priv_dbl_AusgangsWertFaktor = value; }
    }
    /// <summary>
    /// Only serves as a range value for the user datagrid
    /// </summary>
    public double AusgangsWertMax
    {
      // Like AusgangsWertMin, reset to the range for the current decimal-point position by
      // FormatTabellenAusgangsWerte.
      get
      {
        return priv_dbl_AusgangsWertMax;
      }
      set { priv_dbl_AusgangsWertMax = value; }
    }
    /// <summary>
    /// Only serves as a range value for the user datagrid
    /// </summary>
    public double AusgangsWertMin
    {
      get
      {
        return priv_dbl_AusgangsWertMin;
      }
      set { priv_dbl_AusgangsWertMin = value; }
    }
    /// <summary>
    /// Only serves as a range value for the user datagrid
    /// </summary>
    public double EingangsWertMax
    {
      get
      {
        return priv_dbl_EingangsWertMax;
      }
      set { priv_dbl_EingangsWertMax = value; }
    }
    /// <summary>
    /// Only serves as a range value for the user datagrid
    /// </summary>
    public double EingangsWertMin
    {
      // priv_dbl_EingangsWertMin has no initializer, so this reads 0 until set.
      get
      {
        return priv_dbl_EingangsWertMin;
      }
      set { priv_dbl_EingangsWertMin = value; }
    }
    /// <summary>
    /// Opens the port, sends code 378 with the release identifier, writes the cached module name
    /// when one is known, closes the port and clears SettingsChanged. The status returned is that
    /// of the last transmit made, so with a known name it is the name write's status.
    /// </summary>
    public Int16 SaveSettingsAndReset()
    {
      Double dbl_FloatValue = 378;
      Int32 i32_IntegerValue = (Int32)e_FreigabeKennungen.FreigabeKennung;
      Int16 i16_Priority = 0;

      Int16 i16_RueckgabeWert = Functions.OpenCom(priv_i16_ComPortNumber,
                                                     priv_i16_BaudRate,
                                                     priv_i16_ConverterType);

      // When the port fails to open nothing is sent, the open status is returned and
      // SettingsChanged keeps its value.
      if (i16_RueckgabeWert >= 0)
      {
        i16_RueckgabeWert = Functions.Transmit(Address,
                                                  EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                                  ref i16_Priority,
                                                  ref dbl_FloatValue,
                                                  ref i32_IntegerValue);
        //
        if (this.ModuleIdentification != null)
        {
          // Character count plus one, e.g. 6 for a five-character name.
          Int16 i16_Length = (Int16)(ModuleIdentification.Length + 1);
          String str_DataPointer = this.ModuleIdentification;
          //
          i16_RueckgabeWert = Functions.TransmitString(Address,
                                                          EBTransmitStringFunktion.iArt_EB_SetName,
                                                          ref i16_Priority,
                                                          ref str_DataPointer,
                                                          ref i16_Length);
        }
        Functions.CloseCom(priv_i16_ComPortNumber);
        //
        b_SettingsChanged = false;
      }
      return i16_RueckgabeWert;
    }
    #endregion

    #region ---> Functions <---

    #region --->GIA20EB_GerätespezifischeFunktionen<---

    public void SetGIA20EB_OutputFromFile(e_GIA20EB_Output param_Output, string param_str_Password)
    {
      // Only an exact match with the literal compared here lets the configuration through; any
      // other string is ignored without an error or return value.
      if (param_str_Password == "PASSWORD_PLACEHOLDER")
      {
        priv_Output = param_Output;
      }
    }
    /// <summary>
    /// A different value resizes the output arrays and reads each new output's points from the
    /// device; an equal value does nothing. Counts: Common and Seperated give one alarm output,
    /// 2_Point one switching output, 2_Point_With_Alarm one of each, 3_Point two switching outputs,
    /// and any other value none.
    /// </summary>
    private e_GIA20EB_Output priv_Output
    {
      get { return priv_GIA20EB_Output; }
      set
      {
        if (value != priv_GIA20EB_Output)
        {
          switch (value)
          {
            case e_GIA20EB_Output.AlarmOutput_Common:
              SwitchingOutput = new cl_GIA20EB_SwitchingOutput[0];
              AlarmOutput = new cl_GIA20EB_AlarmOutput[1];
              break;

            case e_GIA20EB_Output.AlarmOutput_Seperated:
              SwitchingOutput = new cl_GIA20EB_SwitchingOutput[0];
              AlarmOutput = new cl_GIA20EB_AlarmOutput[1];
              break;

            case e_GIA20EB_Output.SwitchingOutput_2_Point:
              SwitchingOutput = new cl_GIA20EB_SwitchingOutput[1];
              AlarmOutput = new cl_GIA20EB_AlarmOutput[0];
              break;

            case e_GIA20EB_Output.SwitchingOutput_2_Point_With_Alarm:
              SwitchingOutput = new cl_GIA20EB_SwitchingOutput[1];
              AlarmOutput = new cl_GIA20EB_AlarmOutput[1];
              break;

            case e_GIA20EB_Output.SwitchingOutput_3_Point:
              SwitchingOutput = new cl_GIA20EB_SwitchingOutput[2];
              AlarmOutput = new cl_GIA20EB_AlarmOutput[0];
              break;

            default:
              SwitchingOutput = new cl_GIA20EB_SwitchingOutput[0];
              AlarmOutput = new cl_GIA20EB_AlarmOutput[0];
              break;
          }
          priv_GIA20EB_Output = value;

          // Switching outputs are numbered from 1, and the alarm outputs continue the same
          // counter, so with SwitchingOutput_2_Point_With_Alarm the alarm output is created as
          // number 2 and uses the Out2 codes.
          Int16 i16_i = 1;

          // Assigning array elements inside foreach is allowed for arrays. Each new object reads
          // its off point, on point and preferred position through helpers that call Transmit
          // directly, without opening the port, and that throw when Address is negative.
          foreach (cl_GIA20EB_SwitchingOutput cl_SO in SwitchingOutput)
          {
            SwitchingOutput[i16_i - 1] = new cl_GIA20EB_SwitchingOutput(Address, i16_i);

            Double dbl_OutputWerteAusGerät = 0;
            Boolean bln_PreferredOutputPosition = false;
            SwitchingOutput[i16_i - 1].GetTurnOffPoint(out dbl_OutputWerteAusGerät);
            SwitchingOutput[i16_i - 1].GetTurnOnPoint(out dbl_OutputWerteAusGerät);
            SwitchingOutput[i16_i - 1].GetPreferredOutputPosition(out bln_PreferredOutputPosition);

            i16_i++;
          }

          Int16 i16_j = 1;
          foreach (cl_GIA20EB_AlarmOutput alr_O in AlarmOutput)
          {
            AlarmOutput[i16_j - 1] = new cl_GIA20EB_AlarmOutput(Address, i16_i);

            Double dbl_OutputWerteAusGerät = 0;
            AlarmOutput[i16_j - 1].GetMaxAlarmOutputValue(out dbl_OutputWerteAusGerät);
            AlarmOutput[i16_j - 1].GetMinAlarmOutputValue(out dbl_OutputWerteAusGerät);

            i16_i++;
            i16_j++;
          }

          // Set although only the cached objects changed; the configuration itself is not written
          // to the device here.
          b_SettingsChanged = true;
        }
      }
    }
    /// <summary>
    /// A different value is sent to the device and read back into the backing field. The read-back
    /// does not pass through priv_Output, so the output arrays are not rebuilt by this setter, and
    /// no port is opened here.
    /// </summary>
    public e_GIA20EB_Output Output
    {
      get { return priv_GIA20EB_Output; }
      set
      {
        if (priv_GIA20EB_Output != value)
        {
          SetGIA20Output(ref value);
        }
      }
    }
    /// <summary>
    /// Sends the Output function code and maps the integer reply to e_GIA20EB_Output with
    /// NumToEnum, storing it straight into the backing field without rebuilding the output arrays.
    /// No port is opened here.
    /// </summary>
    private Int16 GetGIA20Output(out e_GIA20EB_Output out_GIA20EB_Output)
    {
      priv_dbl_FloatValue = (Double)e_GIA20EB_GerätespezifischeFunktionen.Output;

      Int16 i16_Ret = Functions.Transmit(Address,
                                            EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                            ref priv_i16_Priority,
                                            ref priv_dbl_FloatValue,
                                            ref priv_i32_IntegerValue);

      out_GIA20EB_Output = NeedfulThings.Conversions.NumToEnum<e_GIA20EB_Output>(priv_i32_IntegerValue);

      priv_GIA20EB_Output = out_GIA20EB_Output;
      return i16_Ret;
    }
    /// <summary>
    /// Writes the configuration with code 267, then reads it back through GetGIA20Output so the
    /// caller's ref holds the device's value; the status returned is that of the read, not of the
    /// write.
    /// </summary>
    private Int16 SetGIA20Output(ref e_GIA20EB_Output ref_GIA20EB_Output)
    {
      priv_dbl_FloatValue = 267;
      priv_i32_IntegerValue = (Int16)ref_GIA20EB_Output;

      Int16 i16_Ret = Functions.Transmit(Address,
                                            EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                            ref priv_i16_Priority,
                                            ref priv_dbl_FloatValue,
                                            ref priv_i32_IntegerValue);
      //
      i16_Ret = GetGIA20Output(out ref_GIA20EB_Output);
      return i16_Ret;
    }

    #endregion
    #region --->InLow<---

    /// <summary>
    /// The setter only changes the cached value; SetInLow is the way to change the device.
    /// </summary>
    public int InLow
    {
      get { return priv_InLow; }
      set { priv_InLow = value; }
    }
    /// <summary>
    /// Opens the port, requests the InLow code, caches the reply on success and closes the port. If
    /// the port cannot be opened the out value is 0 and that status is returned; on a failed
    /// transmit the cache is kept and the out value is whatever Transmit left in it.
    /// </summary>
    public Int16 GetInLow(out int out_InLow)
    {
      out_InLow = 0;

      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);


      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_GIA20EB_GerätespezifischeFunktionen.InLow;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref out_InLow);

        if (i16_GetStatus >= 0)
        {
          priv_InLow = out_InLow;
        }
        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// Writes the value with code 0x103, closes the port and re-reads through GetInLow, so the
    /// caller's ref ends up holding the device's value. The status returned is the read-back's, and
    /// SettingsChanged is set whenever the port opened, even if the write failed.
    /// </summary>
    public Int16 SetInLow(ref int ref_InLow)
    {
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);


      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = 0x103;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref ref_InLow);

        Functions.CloseCom(priv_i16_ComPortNumber);

        // The port is closed first because GetInLow opens and closes it itself, keeping every
        // OpenCom paired with one CloseCom.
        i16_GetStatus = GetInLow(out ref_InLow);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }

    #endregion
    #region --->InHigh<---

    public int InHigh
    {
      get { return priv_InHigh; }
      set { priv_InHigh = value; }
    }
    /// <summary>
    /// Same read pattern as GetInLow, for the InHigh code.
    /// </summary>
    public Int16 GetInHigh(out int out_InHigh)
    {
      out_InHigh = 0;

      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);


      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_GIA20EB_GerätespezifischeFunktionen.InHigh;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref out_InHigh);

        if (i16_GetStatus >= 0)
        {
          priv_InHigh = out_InHigh;
        }
        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// Same write pattern as SetInLow, with code 0x104 and read-back through GetInHigh.
    /// </summary>
    public Int16 SetInHigh(ref int ref_InHigh)
    {
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);


      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = 0x104;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref ref_InHigh);

        Functions.CloseCom(priv_i16_ComPortNumber);

        i16_GetStatus = GetInHigh(out ref_InHigh);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }

    #endregion
    #region --->Sensor<---

    /// <summary>
    /// Read-only cache; only GetSensor and SetSensor change it.
    /// </summary>
    public int Sensor
    {
      get { return priv_Sensor; }
    }
    /// <summary>
    /// Same read pattern as GetInLow for the Sensor code; the raw integer is cached unchanged.
    /// </summary>
    public Int16 GetSensor(out int out_i32_Sensor)
    {
      out_i32_Sensor = 0;

      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);

      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_GIA20EB_GerätespezifischeFunktionen.Sensor;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref out_i32_Sensor);
        if (i16_GetStatus >= 0)
        {
          priv_Sensor = out_i32_Sensor;
        }

        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// Writes with code 0x101 and reads back through GetSensor; SettingsChanged is set whenever the
    /// port opened.
    /// </summary>
    public Int16 SetSensor(ref int ref_i32_Sensor)
    {
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = 0x101;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref ref_i32_Sensor);

        Functions.CloseCom(priv_i16_ComPortNumber);

        i16_GetStatus = GetSensor(out ref_i32_Sensor);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }

    #endregion
    #region --->Input<---

    public int Input
    {
      get { return priv_Input; }
    }
    /// <summary>
    /// Reads the input code into the shared integer, then copies it into the cache and the out
    /// value on success. On a GIA20EB_PK device code 2 is reported as 12, so callers see 12 for
    /// that input; SetInput turns it back before writing.
    /// </summary>
    public Int16 GetInput(out int out_i32_Input)
    {
      out_i32_Input = 0;

      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);

      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_GIA20EB_GerätespezifischeFunktionen.Input;

        i16_GetStatus = Functions.Transmit(Address,
                                                   EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                                   ref priv_i16_Priority,
                                                   ref priv_dbl_FloatValue,
                                                   ref priv_i32_IntegerValue);
        if (i16_GetStatus >= 0)
        {
          // Depends on priv_GeräteType, so GetGIA20Information should have run; before that the
          // device counts as the plain variant and 2 stays 2.
          if (priv_i32_IntegerValue == 2 && priv_GeräteType == uc_GIA20EB_Einstellungen.e_GIA_GeräteType.GIA20EB_PK)
          {
            priv_i32_IntegerValue = 12; // TCouple wert: von 2 auf 12 umbiegen...
          }
          priv_Input = priv_i32_IntegerValue;
          out_i32_Input = priv_i32_IntegerValue;
        }
        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// Maps 12 to 2 before writing with code 0x100, on any device type, then reads back through
    /// GetInput. On a PK device the read turns 2 into 12 again, so a caller passing 12 gets 12
    /// back.
    /// </summary>
    public Int16 SetInput(ref int ref_i32_Input)
    {
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = 0x100;
        if (ref_i32_Input == 12)
        {
          ref_i32_Input = 2; // TCouple wert: von 12 auf 2 zurückbiegen...
        }
        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref ref_i32_Input);

        Functions.CloseCom(priv_i16_ComPortNumber);

        i16_GetStatus = GetInput(out ref_i32_Input);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }

    #endregion
    #region --->DecimalPointPosition<---

    /// <summary>
    /// Derives the output factor and display range from the cached position: the base range -1999
    /// to 9999 is scaled by 10^-position, e.g. position 2 gives factor 0.01 and -19.99 to 99.99.
    /// Positions other than 1, 2 and 3, negatives included, fall back to position 0.
    /// </summary>
    private void FormatTabellenAusgangsWerte()
    {
      switch (DecimalPointPosition)
      {
        case 1:
          priv_dbl_AusgangsWertFaktor = 0.1;
          priv_dbl_AusgangsWertMax = 999.9;
          priv_dbl_AusgangsWertMin = -199.9;
          break;
        case 2:
          priv_dbl_AusgangsWertFaktor = 0.01;
          priv_dbl_AusgangsWertMax = 99.99;
          priv_dbl_AusgangsWertMin = -19.99;
          break;
        case 3:
          priv_dbl_AusgangsWertFaktor = 0.001;
          priv_dbl_AusgangsWertMax = 9.999;
          priv_dbl_AusgangsWertMin = -1.999;
          break;

        default:
          priv_dbl_AusgangsWertFaktor = 1;
          priv_dbl_AusgangsWertMax = 9999;
          priv_dbl_AusgangsWertMin = -1999;
          break;
      }
    }
    /// <summary>
    /// Cached value; GetDecimalPointPosition refreshes it together with the table factor and
    /// ranges.
    /// </summary>
    public Int16 DecimalPointPosition
    {
      get { return priv_i16_DecimalPointPosition; }
    }
    /// <summary>
    /// On success narrows the reply to Int16, caches it and recomputes the table factor and ranges;
    /// on failure the cache and ranges stay as they were and the out value is 0.
    /// </summary>
    public Int16 GetDecimalPointPosition(out Int16 out_i16_DecimalPointPosition)
    {
      out_i16_DecimalPointPosition = 0;

      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);

      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_GIA20EB_GerätespezifischeFunktionen.DecimalPointPosition;

        i16_GetStatus = Functions.Transmit(Address,
                                                EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                                ref priv_i16_Priority,
                                                ref priv_dbl_FloatValue,
                                                ref priv_i32_IntegerValue);
        if (i16_GetStatus >= 0)
        {
          out_i16_DecimalPointPosition = (Int16)priv_i32_IntegerValue;
          priv_i16_DecimalPointPosition = out_i16_DecimalPointPosition;
          FormatTabellenAusgangsWerte();
        }

        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// Copies the position into the shared integer, writes it with code 0x105 and reads it back,
    /// which also refreshes the table factor and ranges through GetDecimalPointPosition.
    /// </summary>
    public Int16 SetDecimalPointPosition(ref Int16 ref_i16_DecimalPointPosition)
    {
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_i32_IntegerValue = ref_i16_DecimalPointPosition;
        priv_dbl_FloatValue = 0x105;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref priv_i32_IntegerValue);

        Functions.CloseCom(priv_i16_ComPortNumber);

        i16_GetStatus = GetDecimalPointPosition(out ref_i16_DecimalPointPosition);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }
    #endregion
    #region --->Filter<---

    /// <summary>
    /// Scaled filter value: the raw device value times 0.01.
    /// </summary>
    public double Filter
    {
      get { return priv_dbl_Filter; }
    }
    /// <summary>
    /// The out value stays raw while the cache holds raw × 0.01; raw 150 gives out 150 and Filter
    /// 1.5.
    /// </summary>
    public Int16 GetFilter(out int out_i32_Filter)
    {
      out_i32_Filter = 0;

      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);

      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_GIA20EB_GerätespezifischeFunktionen.Filter;

        i16_GetStatus = Functions.Transmit(Address,
                                                EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                                ref priv_i16_Priority,
                                                ref priv_dbl_FloatValue,
                                                ref out_i32_Filter);
        if (i16_GetStatus >= 0)
        {
          priv_dbl_Filter = out_i32_Filter * Math.Pow(10, -2);
        }

        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// Takes the raw integer, not the scaled value: to reach Filter 2.0 pass 200. Writes with code
    /// 0x109, retries once in the case checked below, then reads back.
    /// </summary>
    public Int16 SetFilter(ref int ref_i32_Filter)
    {
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = 0x109;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref ref_i32_Filter);
        // When the device answers -44 and the value still reads 0 after the call, the same code is
        // sent again with 200; the retry's status replaces the first, and the read-back status
        // replaces both.
        if (i16_GetStatus == -44 &&
            ref_i32_Filter == 0)
        {
          ref_i32_Filter = 200;
          i16_GetStatus = Functions.Transmit(Address,
                                                EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                                ref priv_i16_Priority,
                                                ref priv_dbl_FloatValue,
                                                ref ref_i32_Filter);
        }
        Functions.CloseCom(priv_i16_ComPortNumber);
        //
        i16_GetStatus = GetFilter(out ref_i32_Filter);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }

    #endregion
    #region --->Limit<---

    /// <summary>
    /// Cached through an Int16 cast in GetLimit.
    /// </summary>
    public Int16 Limit
    {
      get { return priv_i16_Limit; }
    }
    /// <summary>
    /// The cache receives the reply narrowed to Int16, so a raw 65535 is cached as -1 in the
    /// default unchecked context while the out value keeps 65535.
    /// </summary>
    public Int16 GetLimit(out int out_i32_Limit)
    {
      out_i32_Limit = 0;

      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);

      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_GIA20EB_GerätespezifischeFunktionen.Limit;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref out_i32_Limit);
        if (i16_GetStatus >= 0)
        {
          priv_i16_Limit = (Int16)out_i32_Limit;
        }

        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// Writes with code 0x108 and reads back through GetLimit.
    /// </summary>
    public Int16 SetLimit(ref int ref_i32_Limit)
    {
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = 0x108;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref ref_i32_Limit);

        Functions.CloseCom(priv_i16_ComPortNumber);

        i16_GetStatus = GetLimit(out ref_i32_Limit);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }

    #endregion
    #region --->Vorteiler<---

    /// <summary>
    /// Cached value of the Prescaler code, narrowed to Int16 like Limit.
    /// </summary>
    public Int16 Vorteiler
    {
      get { return priv_i16_Vorteiler; }
    }
    /// <summary>
    /// Same read pattern as GetLimit, using the Prescaler function code.
    /// </summary>
    public Int16 GetVorteiler(out int out_i32_Vorteiler)
    {
      out_i32_Vorteiler = 0;

      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);

      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_GIA20EB_GerätespezifischeFunktionen.Prescaler;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref out_i32_Vorteiler);
        if (i16_GetStatus >= 0)
        {
          priv_i16_Vorteiler = (Int16)out_i32_Vorteiler;
        }

        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// Writes with code 0x10A and reads back through GetVorteiler.
    /// </summary>
    public Int16 SetVorteiler(ref int ref_i32_Vorteiler)
    {
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = 0x10A;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref ref_i32_Vorteiler);

        Functions.CloseCom(priv_i16_ComPortNumber);

        i16_GetStatus = GetVorteiler(out ref_i32_Vorteiler);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }

    #endregion
    #region --->DisplayLow<---

    public Int16 DisplayLow
    {
      get { return priv_i16_DisplayLow; }
    }
    /// <summary>
    /// The UInt16 cast keeps the low 16 bits of the reply, which then pass through
    /// ConvertFromUInt16; the result is cached and also replaces the out value, unlike GetLimit,
    /// which leaves the out value raw.
    /// </summary>
    public Int16 GetDisplayLow(out int out_i32_DisplayLow)
    {
      out_i32_DisplayLow = 0;

      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);

      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_GIA20EB_GerätespezifischeFunktionen.DisplayLow;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref out_i32_DisplayLow);
        if (i16_GetStatus >= 0)
        {
          priv_i16_DisplayLow = NeedfulThings.Conversions.ConvertFromUInt16((UInt16)out_i32_DisplayLow);
          out_i32_DisplayLow = priv_i16_DisplayLow;
        }

        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// Sends the value as given with code 0x106 and reads back through GetDisplayLow.
    /// </summary>
    public Int16 SetDisplayLow(ref int ref_i32_DisplayLow)
    {
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = 0x106;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref ref_i32_DisplayLow);

        Functions.CloseCom(priv_i16_ComPortNumber);

        i16_GetStatus = GetDisplayLow(out ref_i32_DisplayLow);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }

    #endregion
    #region --->DisplayHigh<---

    public Int16 DisplayHigh
    {
      get { return priv_i16_DisplayHigh; }
    }
    /// <summary>
    /// Same conversion as GetDisplayLow, using the DisplayHigh code.
    /// </summary>
    public Int16 GetDisplayHigh(out int out_i32_DisplayHigh)
    {
      out_i32_DisplayHigh = 0;

      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);

      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_GIA20EB_GerätespezifischeFunktionen.DisplayHigh;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref out_i32_DisplayHigh);
        if (i16_GetStatus >= 0)
        {
          priv_i16_DisplayHigh = NeedfulThings.Conversions.ConvertFromUInt16((UInt16)out_i32_DisplayHigh);
          out_i32_DisplayHigh = priv_i16_DisplayHigh;
        }

        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// Before the port opens, the value is cut to Int16 and passed through ConvertFromInt16, so the
    /// caller's ref changes even if the port then fails to open. Writes with code 0x107 and reads
    /// back.
    /// </summary>
    public Int16 SetDisplayHigh(ref int ref_i32_DisplayHigh)
    {
      ref_i32_DisplayHigh = NeedfulThings.Conversions.ConvertFromInt16((Int16)ref_i32_DisplayHigh);

      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = 0x107;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref ref_i32_DisplayHigh);

        Functions.CloseCom(priv_i16_ComPortNumber);

        i16_GetStatus = GetDisplayHigh(out ref_i32_DisplayHigh);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }

    #endregion
    #region --->MaxOutputValue<---

    /// <summary>
    /// Channel 1 reads Out1Off, channel 2 Out2Off and any other number Out1On. The reply is cut to
    /// 16 bits and passed through ConvertFromUInt16; it is returned but not cached.
    /// </summary>
    public Int16 GetMaxOutputValue(out int out_i32_MaxOutputValue, Int16 param_i16_ChannelNumber)
    {
      e_GIA20EB_GerätespezifischeFunktionen e_gia20;

      switch (param_i16_ChannelNumber)
      {
        case 1:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1Off;
          break;
        case 2:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out2Off;
          break;
        default:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1On;
          break;
      }
      //
      out_i32_MaxOutputValue = 0;
      //
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);

      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_gia20;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref out_i32_MaxOutputValue);
        if (i16_GetStatus >= 0)
        {
          out_i32_MaxOutputValue = NeedfulThings.Conversions.ConvertFromUInt16((UInt16)out_i32_MaxOutputValue);
        }

        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// Limits the value to the display range before writing. For example, with a display of -1999
    /// to 9999, 12000 is sent as 9999. The two display reads each open and close the port, and
    /// a failure there is returned without writing.
    /// </summary>
    public Int16 SetMaxOutputValue(ref int ref_i32_MaxOutputValue, Int16 param_i16_ChannelNumber)
    {
      e_GIA20EB_GerätespezifischeFunktionen e_gia20;

      switch (param_i16_ChannelNumber)
      {
        case 1:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1Off;
          break;
        case 2:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out2Off;
          break;
        default:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1On;
          break;
      }

      Int32 i32_MaxValue;
      Int32 i32_MinValue;
      Int16 i16_DisplayHighStatus = GetDisplayHigh(out i32_MaxValue);
      Int16 i16_DisplayLowStatus = GetDisplayLow(out i32_MinValue);
      if (i16_DisplayHighStatus < 0)
      {
        return i16_DisplayHighStatus;
      }
      if (i16_DisplayLowStatus < 0)
      {
        return i16_DisplayLowStatus;
      }

      // If DisplayLow exceeds DisplayHigh, the second check wins and the value sent is DisplayLow.
      if (ref_i32_MaxOutputValue > i32_MaxValue)
      {
        ref_i32_MaxOutputValue = i32_MaxValue;
      }
      if (ref_i32_MaxOutputValue < i32_MinValue)
      {
        ref_i32_MaxOutputValue = i32_MinValue;
      }
      //
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        // The write code is the channel's read code plus 0x100, the same offset cl_Properties.Set
        // uses.
        priv_dbl_FloatValue = (Double)e_gia20 + 0x100;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref ref_i32_MaxOutputValue);

        Functions.CloseCom(priv_i16_ComPortNumber);

        // The read-back replaces both the caller's value and the returned status.
        i16_GetStatus = GetMaxOutputValue(out ref_i32_MaxOutputValue, param_i16_ChannelNumber);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }

    #endregion
    #region --->MinOutputValue<---

    /// <summary>
    /// Mirror of GetMaxOutputValue with the codes swapped: channel 1 reads Out1On, channel 2 Out2On
    /// and any other number Out1Off.
    /// </summary>
    public Int16 GetMinOutputValue(out int out_i32_MinOutputValue, Int16 param_i16_ChannelNumber)
    {
      e_GIA20EB_GerätespezifischeFunktionen e_gia20;

      switch (param_i16_ChannelNumber)
      {
        case 1:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1On;
          break;
        case 2:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out2On;
          break;
        default:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1Off;
          break;
      }
      out_i32_MinOutputValue = 0;

      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);

      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_gia20;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref out_i32_MinOutputValue);
        if (i16_GetStatus >= 0)
        {
          out_i32_MinOutputValue = NeedfulThings.Conversions.ConvertFromUInt16((UInt16)out_i32_MinOutputValue);
        }

        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// Clamps to the display range like SetMaxOutputValue, then writes the channel's On code plus
    /// 0x100 and reads back.
    /// </summary>
    public Int16 SetMinOutputValue(ref int ref_i32_MinOutputValue, Int16 param_i16_ChannelNumber)
    {
      e_GIA20EB_GerätespezifischeFunktionen e_gia20;

      switch (param_i16_ChannelNumber)
      {
        case 1:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1On;
          break;
        case 2:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out2On;
          break;
        default:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1Off;
          break;
      }

      Int32 i32_MaxValue;
      Int32 i32_MinValue;
      Int16 i16_DisplayHighStatus = GetDisplayHigh(out i32_MaxValue);
      Int16 i16_DisplayLowStatus = GetDisplayLow(out i32_MinValue);
      if (i16_DisplayHighStatus < 0)
      {
        return i16_DisplayHighStatus;
      }
      if (i16_DisplayLowStatus < 0)
      {
        return i16_DisplayLowStatus;
      }

      // With DisplayLow -1999, a request of -5000 is sent as -1999.
      if (ref_i32_MinOutputValue > i32_MaxValue)
      {
        ref_i32_MinOutputValue = i32_MaxValue;
      }
      if (ref_i32_MinOutputValue < i32_MinValue)
      {
        ref_i32_MinOutputValue = i32_MinValue;
      }
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_gia20 + 0x100;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref ref_i32_MinOutputValue);

        Functions.CloseCom(priv_i16_ComPortNumber);

        i16_GetStatus = GetMinOutputValue(out ref_i32_MinOutputValue, param_i16_ChannelNumber);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }

    #endregion
    #region --->VerzögerungsValue<---
    /// <summary>
    /// Reads a channel's delay as a raw integer; channel 2 uses Out2Delay and every other number
    /// Out1Delay. Nothing is cached or converted.
    /// </summary>
    public Int16 GetVerzögerungsValue(out int out_i32_VerzögerungsValue, Int16 param_i16_ChannelNumber)
    {
      e_GIA20EB_GerätespezifischeFunktionen e_gia20;

      switch (param_i16_ChannelNumber)
      {
        case 1:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1Delay;
          break;
        case 2:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out2Delay;
          break;
        default:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1Delay;
          break;
      }
      //
      out_i32_VerzögerungsValue = 0;
      //
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_gia20;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref out_i32_VerzögerungsValue);

        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// Writes the raw delay with the delay code plus 0x100 and reads it back through
    /// GetVerzögerungsValue.
    /// </summary>
    public Int16 SetVerzögerungsValue(ref int ref_i32_VerzögerungsValue, Int16 param_i16_ChannelNumber)
    {
      e_GIA20EB_GerätespezifischeFunktionen e_gia20;

      switch (param_i16_ChannelNumber)
      {
        case 1:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1Delay;
          break;
        case 2:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out2Delay;
          break;
        default:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1Delay;
          break;
      }
      //  
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_gia20 + 0x100;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref ref_i32_VerzögerungsValue);

        Functions.CloseCom(priv_i16_ComPortNumber);
        //
        i16_GetStatus = GetVerzögerungsValue(out ref_i32_VerzögerungsValue, param_i16_ChannelNumber);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }

    #endregion
    #region --->VorzugsLage<---

    /// <summary>
    /// Channels 1 and 2 read their preferred-position codes; any other number reads Out1Delay. The
    /// raw integer is returned uncached.
    /// </summary>
    public Int16 GetVorzugsLage(out int out_i32_VorzugsLage, Int16 param_i16_ChannelNumber)
    {
      e_GIA20EB_GerätespezifischeFunktionen e_gia20;

      switch (param_i16_ChannelNumber)
      {
        case 1:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1PreferredOutputPosition;
          break;
        case 2:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out2PreferredOutputPosition;
          break;
        default:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1Delay;
          break;
      }
      //
      out_i32_VorzugsLage = 0;
      //
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_gia20;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref out_i32_VorzugsLage);
        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// Writes with the chosen code plus 0x100 and reads back through GetVorzugsLage.
    /// </summary>
    public Int16 SetVorzugsLage(ref int ref_i32_VorzugsLage, Int16 param_i16_ChannelNumber)
    {
      e_GIA20EB_GerätespezifischeFunktionen e_gia20;

      switch (param_i16_ChannelNumber)
      {
        case 1:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1PreferredOutputPosition;
          break;
        case 2:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out2PreferredOutputPosition;
          break;
        default:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1Delay;
          break;
      }
      //  
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_gia20 + 0x100;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref ref_i32_VorzugsLage);

        Functions.CloseCom(priv_i16_ComPortNumber);
        //
        i16_GetStatus = GetVorzugsLage(out ref_i32_VorzugsLage, param_i16_ChannelNumber);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }

    #endregion
    #region --->AusgangsArt<---
    /// <summary>
    /// Reads a channel's output mode as a raw integer; numbers other than 1 and 2 read Out1Delay.
    /// </summary>
    public Int16 GetAusgangsArt(out int out_i32_AusgangsArt, Int16 param_i16_ChannelNumber)
    {
      e_GIA20EB_GerätespezifischeFunktionen e_gia20;

      switch (param_i16_ChannelNumber)
      {
        case 1:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1Mode;
          break;
        case 2:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out2Mode;
          break;
        default:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1Delay;
          break;
      }
      //
      out_i32_AusgangsArt = 0;
      //
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_gia20;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref out_i32_AusgangsArt);
        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }

    /// <summary>
    /// Sends the raw integer as given, with no check of the mode value here, then reads back
    /// through GetAusgangsArt.
    /// </summary>
    public Int16 SetAusgangsArt(ref int ref_i32_AusgangsArt, Int16 param_i16_ChannelNumber)
    {
      e_GIA20EB_GerätespezifischeFunktionen e_gia20;

      switch (param_i16_ChannelNumber)
      {
        case 1:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1Mode;
          break;
        case 2:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out2Mode;
          break;
        default:
          e_gia20 = e_GIA20EB_GerätespezifischeFunktionen.Out1Delay;
          break;
      }
      //  
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_gia20 + 0x100;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref ref_i32_AusgangsArt);

        Functions.CloseCom(priv_i16_ComPortNumber);
        //
        i16_GetStatus = GetAusgangsArt(out ref_i32_AusgangsArt, param_i16_ChannelNumber);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }
    #endregion

    #region --->ModuleName<

    /// <summary>
    /// Read-only; set by GetModuleName and SetModuleName.
    /// </summary>
    public string ModuleIdentification
    {
      get { return priv_str_ModuleIdentification; }
    }
    /// <summary>
    /// Requests the name with a length argument of 17. Null characters are removed from the reply,
    /// which is then stored in the base ModuleName and the cache; a null reply leaves both
    /// unchanged.
    /// </summary>
    public Int16 GetModuleName(out string out_str_ModuleIdentification)
    {
      out_str_ModuleIdentification = "";

      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        Int16 i16_Index = 17;

        i16_GetStatus = Functions.TransmitString(Address,
                                                    EBTransmitStringFunktion.iArt_EB_GetName,
                                                    ref priv_i16_Priority,
                                                    ref out_str_ModuleIdentification,
                                                    ref i16_Index);
        Functions.CloseCom(priv_i16_ComPortNumber);
        //
        if (out_str_ModuleIdentification != null)
        {
          // Removes every null character, wherever it appears in the reply.
          out_str_ModuleIdentification = out_str_ModuleIdentification.Replace("\0", "");
          ModuleName = out_str_ModuleIdentification;

          priv_str_ModuleIdentification = out_str_ModuleIdentification;
        }
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// A null name returns 0 without touching the device. Otherwise writes the name with its length
    /// plus one, reads it back through GetModuleName and stores the result; a null read-back
    /// becomes an empty string.
    /// </summary>
    public Int16 SetModuleName(ref string ref_str_ModuleIdentification)
    {
      if (ref_str_ModuleIdentification != null)
      {
        Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
        if (i16_GetStatus >= 0)
        {
          Int16 i16_Index = (Int16)(ref_str_ModuleIdentification.Length + 1);

          i16_GetStatus = Functions.TransmitString(Address,
                                                      EBTransmitStringFunktion.iArt_EB_SetName,
                                                      ref priv_i16_Priority,
                                                      ref ref_str_ModuleIdentification,
                                                      ref i16_Index);
          Functions.CloseCom(priv_i16_ComPortNumber);
          //
          i16_GetStatus = GetModuleName(out ref_str_ModuleIdentification);
          //
          if (ref_str_ModuleIdentification == null)
          {
            ref_str_ModuleIdentification = "";
          }
          ref_str_ModuleIdentification = ref_str_ModuleIdentification.Replace("\0", "");

          ModuleName = ref_str_ModuleIdentification;

          priv_str_ModuleIdentification = ref_str_ModuleIdentification;
        }
        return i16_GetStatus;
      }
      return 0;
    }
    #endregion

    #region --->Offset<---

    /// <summary>
    /// Cached through a short cast in GetOffset.
    /// </summary>
    public int Offset
    {
      get { return priv_Offset; }
    }
    /// <summary>
    /// Like GetLimit, the cache receives a 16-bit narrowing while the out value stays raw.
    /// </summary>
    public Int16 GetOffset(out int out_Offset)
    {
      out_Offset = 0;

      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);

      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_GIA20EB_GerätespezifischeFunktionen.Offset;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref out_Offset);
        if (i16_GetStatus >= 0)
        {
          priv_Offset = (short)out_Offset;
        }

        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// Writes with code 0x10D and reads back through GetOffset.
    /// </summary>
    public Int16 SetOffset(ref int ref_Offset)
    {
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = 0x10D;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref ref_Offset);

        Functions.CloseCom(priv_i16_ComPortNumber);

        i16_GetStatus = GetOffset(out ref_Offset);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }

    #endregion
    #region --->Scale<---

    public int Scale
    {
      get { return priv_Scale; }
    }
    /// <summary>
    /// Same pattern as GetOffset, using the Scale code.
    /// </summary>
    public Int16 GetScale(out int out_Scale)
    {
      out_Scale = 0;

      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);

      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = (Double)e_GIA20EB_GerätespezifischeFunktionen.Scale;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref out_Scale);
        if (i16_GetStatus >= 0)
        {
          priv_Scale = (short)out_Scale;
        }

        Functions.CloseCom(priv_i16_ComPortNumber);
      }
      return i16_GetStatus;
    }
    /// <summary>
    /// Writes with code 0x10E and reads back through GetScale.
    /// </summary>
    public Int16 SetScale(ref int ref_Scale)
    {
      Int16 i16_GetStatus = Functions.OpenCom(priv_i16_ComPortNumber,
                                                  priv_i16_BaudRate,
                                                  priv_i16_ConverterType);
      if (i16_GetStatus >= 0)
      {
        priv_dbl_FloatValue = 0x10E;

        i16_GetStatus = Functions.Transmit(Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref priv_i16_Priority,
                                              ref priv_dbl_FloatValue,
                                              ref ref_Scale);

        Functions.CloseCom(priv_i16_ComPortNumber);

        i16_GetStatus = GetScale(out ref_Scale);

        b_SettingsChanged = true;
      }
      return i16_GetStatus;
    }
    #endregion

    #region --->GeräteType<

    /// <summary>
    /// The plain variant until GetGIA20Information gets a successful reply to its probe.
    /// </summary>
    public uc_GIA20EB_Einstellungen.e_GIA_GeräteType GeräteType
    {
      get { return priv_GeräteType; }
    }

    #endregion

    #region --->GIA20Information<---

    /// <summary>
    /// Probes the device with code 130: any non-negative status marks it as the PK variant, a
    /// failure as the plain one. It then reads the output configuration. No port is opened here,
    /// and 0 is returned whatever the individual calls report.
    /// </summary>
    public Int16 GetGIA20Information()
    {
      priv_dbl_FloatValue = 130;

      Int16 i16_GetStatus = Functions.Transmit(Address,
                                                    EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                                    ref priv_i16_Priority,
                                                    ref priv_dbl_FloatValue,
                                                    ref priv_i32_IntegerValue);
      if (i16_GetStatus >= 0)
      {
        priv_GeräteType = uc_GIA20EB_Einstellungen.e_GIA_GeräteType.GIA20EB_PK;
      }
      else
      {
        priv_GeräteType = uc_GIA20EB_Einstellungen.e_GIA_GeräteType.GIA20EB;
      }
      e_GIA20EB_Output e_gia20_out;

      GetGIA20Output(out e_gia20_out);
      priv_Output = e_gia20_out;
      return 0;
    }

    #endregion

    #region --->Hilfsfunktionen<---
    /// <summary>
    /// Formatiert den Integerwert eines Schaltpunktes entsprechend der Dezimalpunktposition.
    /// </summary>
    /// <param name="param_i32_Integer">Integerwert</param>
    /// <param name="param_dbl_Funktion">Gerätespezifische Funktion</param>
    /// <returns></returns>
    private double FormatIntegerValue(Int32 param_i32_Integer, Double param_dbl_Funktion)
    {
      // The function code is converted to Int16, which rounds fractions and throws
      // OverflowException outside -32768 to 32767, and mapped to the enum. Only the four
      // switching-point codes are scaled by 10^-DecimalPointPosition, e.g. 1234 at position 2
      // gives 12.34; any other code returns the integer as a double.
      e_GIA20EB_GerätespezifischeFunktionen Funktion = NeedfulThings.Conversions.NumToEnum<e_GIA20EB_GerätespezifischeFunktionen>((Int32)Convert.ToInt16(param_dbl_Funktion));
      Double dbl_Return = Convert.ToDouble(param_i32_Integer);

      switch (Funktion)
      {
        case e_GIA20EB_GerätespezifischeFunktionen.Out1On:
        case e_GIA20EB_GerätespezifischeFunktionen.Out1Off:
        case e_GIA20EB_GerätespezifischeFunktionen.Out2On:
        case e_GIA20EB_GerätespezifischeFunktionen.Out2Off:
          dbl_Return = Convert.ToDouble(param_i32_Integer * Math.Pow(10, (-1 * DecimalPointPosition)));
          break;

        default:
          break;
      }
      return dbl_Return;
    }

    #endregion

    #endregion

    #region ---> Classes <---

    /// <summary>
    /// Reads the 30 input/output pairs of the user table on a BackgroundWorker. Call PortSettings,
    /// then StartProcessInBackground; each pair is raised through evh_GotTablePairs from the worker
    /// thread, and evh_ProcessFinished follows with the result.
    /// </summary>
    public class cl_GetTableValuesInBackground
    {
      #region Inits

      private BackgroundWorker bgw;

      #endregion

      #region Variables

      /// <summary>
      /// _b_ProcessRunning is set at start and cleared in RunWorkerCompleted, _b_ProcessFinished
      /// the other way round; before the first start both are false.
      /// </summary>
      private Boolean _b_ProcessFinished;
      private Boolean _b_ProcessRunning;

      private e_GIA20EB_Sens priv_Sensor;

      /// <summary>
      /// Filled by GetValuesFromSensorAndDecimalPointPosition at start; each raw output reading is
      /// multiplied by it.
      /// </summary>
      private double _dbl_AusgangsFaktor;
      private Int16 _i16_DecimalPointPosition;
      private Int16 _dbl_EingangsDecimalPointPosition;
      private double _dbl_AusgangsWertMin;
      private double _dbl_AusgangsWertMax;
      private double _dbl_EingangsWertMin;
      private double _dbl_EingangsWertMax;

      /// <summary>
      /// Worker-local transmit state, separate from the module's scratch fields.
      /// </summary>
      private short _i16_Priority;
      private double _dbl_FloatValue;
      private int _i32_IntegerValue;
      /// <summary>
      /// Reset to 0 by a successful start; DoWork overwrites it with each bus call's status and
      /// returns it as the result when negative.
      /// </summary>
      public Int16 ErrorCode;
      #endregion

      #region EventHandler

      /// <summary>
      /// Private step between RunWorkerCompleted and the public evh_ProcessFinished, which adds the
      /// worker itself as a third argument.
      /// </summary>
      private event EventHandler evh_ProcessHadBeenFinished;
      public event EventHandler evh_ProcessFinished;
      public event EventHandler evh_GotTablePairs;

      #endregion

      #region Properties
      /// <summary>
      /// -1 means not set; StartProcessInBackground refuses to run until PortSettings supplies
      /// usable values.
      /// </summary>
      Int16 _i16_ComPort = -1;
      Int16 _i16_BaudRate = -1;
      Int16 _i16_PegelWandler = -1;
      Int16 _i16_Address = -1;

      #endregion

      #region Functions and Co

      /// <summary>
      /// Creates one BackgroundWorker that every start reuses, so starting again while a run is in
      /// progress makes RunWorkerAsync throw InvalidOperationException.
      /// </summary>
      public cl_GetTableValuesInBackground()
      {
        InitializeComponents();
        evh_ProcessHadBeenFinished += new EventHandler(GetTableValuesInBackground_evh_ProcessHadBeenFinished);
      }

      private void GetTableValuesInBackground_evh_ProcessHadBeenFinished(object sender, EventArgs e)
      {
        Object[] obj_Args = (Object[])sender;
        // Passes on the tag and result and appends this worker as the third argument.
        NeedfulThings.Functions.RaiseEvent(evh_ProcessFinished, obj_Args[0], obj_Args[1], this);
      }

      private void InitializeComponents()
      {
        InitializeBackgroundWorker();
        _b_ProcessFinished = false;
        _b_ProcessRunning = false;
        _i16_ComPort = -1;
        _i16_BaudRate = -1;
        _i16_PegelWandler = -1;
        _i16_Address = -1;
      }


      #endregion

      #region Background Worker

      private void InitializeBackgroundWorker()
      {
        bgw = new BackgroundWorker();
        bgw.WorkerReportsProgress = true;
        bgw.WorkerSupportsCancellation = true;

        bgw.DoWork += new DoWorkEventHandler(DoWork);
        bgw.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
        bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
      }

      /// <summary>
      /// Runs after DoWork returns, on the thread that started the worker when that thread has a
      /// synchronization context. Updates the two flags, then raises the private event with the tag
      /// and e.Result, which DoWork sets to an Int16, 0 or the negative status.
      /// </summary>
      void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
        Int16 i16_CalcPerc = 0;
        if (e.Result != null)
        {
          i16_CalcPerc = Convert.ToInt16(e.Result);
        }

        _b_ProcessRunning = false;
        _b_ProcessFinished = true;

        NeedfulThings.Functions.RaiseEvent(evh_ProcessHadBeenFinished, new object[] { "ProcessHadBeenFinished", e.Result });
      }

      private void ProgressChanged(object sender, ProgressChangedEventArgs e)
      {
      }

      /// <summary>
      /// Opens the port, then walks the device codes from 130: each even code returns an input
      /// digit and the odd code after it the matching output digit. A failed request stops the
      /// loop, and the port is closed afterwards in every case, including after an exception.
      /// </summary>
      private void DoWork(object sender, DoWorkEventArgs e)
      {
        try
        {
          ErrorCode = Functions.OpenCom(_i16_ComPort, _i16_BaudRate, _i16_PegelWandler);
          //
          if (ErrorCode >= 0)
          {
            _dbl_FloatValue = 130;

            Int32 i32_NumberOfProgrammingSteps = 0;
            // Codes 130, 132 … 188 give 30 iterations; after the last pair the code is 190.
            while (_dbl_FloatValue < 189 && ErrorCode >= 0)
            {
              Int32 i32_IntegerInpuValue = 0;
              Int32 i32_IntegerOutputValue = 0;
              ErrorCode = Functions.Transmit(_i16_Address,
                                             EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                             ref _i16_Priority,
                                             ref _dbl_FloatValue,
                                             ref i32_IntegerInpuValue);
              // The code advances right after each request, so a failed input read leaves it one
              // past the input slot.
              _dbl_FloatValue = _dbl_FloatValue + 1;
              //
              if (ErrorCode >= 0)
              {
                // The UInt16 cast keeps the low 16 bits before ConvertFromUInt16.
                i32_IntegerInpuValue = NeedfulThings.Conversions.ConvertFromUInt16((UInt16)i32_IntegerInpuValue);
                //
                ErrorCode = Functions.Transmit(_i16_Address,
                                               EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                               ref _i16_Priority,
                                               ref _dbl_FloatValue,
                                               ref i32_IntegerOutputValue);
                _dbl_FloatValue = _dbl_FloatValue + 1;
              }
              if (ErrorCode >= 0)
              {
                i32_IntegerOutputValue = NeedfulThings.Conversions.ConvertFromUInt16((UInt16)i32_IntegerOutputValue);

                // Input digits become table values through the sensor conversion, rounded to 3
                // decimals; outputs are multiplied by the factor and rounded to 4, e.g. 1234 ×
                // 0.01 = 12.34.
                double dbl_TabellenEingabeWert = Math.Round(Conversions.CalculateTabellenEingabeValue(i32_IntegerInpuValue, priv_Sensor), 3);
                double dbl_TabellenAusgabeWert = Math.Round(i32_IntegerOutputValue * _dbl_AusgangsFaktor, 4);

                EventHandler handler = this.evh_GotTablePairs;

                // Raised from the worker thread once per pair, with the zero-based step index.
                NeedfulThings.Functions.RaiseEvent(handler,
                                                   "TablePairs",
                                                   i32_NumberOfProgrammingSteps,
                                                   dbl_TabellenEingabeWert,
                                                   dbl_TabellenAusgabeWert);
              }

              // Share of the 60 codes passed: after the first pair (code 132) it is 3, after the
              // last (code 190) it is 100.
              Int32 i32_Fortschritt = (Int32)(((_dbl_FloatValue - 130d) / 60d) * 100);
              bgw.ReportProgress(i32_Fortschritt, new object[] { "ProgressChanged", _i16_ComPort, _dbl_FloatValue });
              i32_NumberOfProgrammingSteps++;
            }
          }
        }
        catch (Exception ex)
        {
          // The exception is logged with this method's stack frame. ErrorCode is left as it was,
          // so the result is 0 unless a bus call had already failed.
          StackTrace m_Methode = new StackTrace(true);
          String str_Msg = String.Format("{0}{1}{2}{3}{4}{5}", "Function: ", m_Methode.GetFrame(0).GetMethod(), "in File: ",
                             m_Methode.GetFrame(0).GetFileName(), " in Line: ",
                             m_Methode.GetFrame(0).GetFileLineNumber());


          EventLogging.WriteEventLog(str_Msg + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
        }
        // Runs whether or not the open succeeded or an exception occurred.
        Functions.CloseCom(_i16_ComPort);
        //
        if (ErrorCode < 0)
        {
          e.Result = ErrorCode;
        }
        else
        {
          e.Result = (Int16)0;
        }
      }

      #endregion

      #region Main Functions and Co

      /// <summary>
      /// Reads the values (pair) of the gia-20 eb device,
      /// </summary>
      /// <param name="param_i16_Address"></param>
      /// <returns>
      /// if returnvalue == 0 then no errors
      /// </returns>
      public Int16 StartProcessInBackground(Int16 param_i16_Address, e_GIA20EB_Sens param_GIA20EB_Sensor, Int16 param_i16_DecimalPointPosition)
      {
        // The sensor, position and range and factor fields are set before the port check, so they
        // change even when the start is refused. A run starts only with converter ≥ 0, port > 0
        // and baud ≥ 4800; otherwise -1 means negative port, -2 negative converter, -3 negative
        // baud, and -4 anything else, such as port 0 or baud 2400.
        _i16_DecimalPointPosition = param_i16_DecimalPointPosition;
        priv_Sensor = param_GIA20EB_Sensor;
        uc_GIA20EPPK_DataGrid.Conversion.GetValuesFromSensorAndDecimalPointPosition(priv_Sensor,
                                                                                    _i16_DecimalPointPosition,
                                                                                    out _dbl_AusgangsWertMin,
                                                                                    out _dbl_AusgangsWertMax,
                                                                                    out _dbl_AusgangsFaktor,
                                                                                    out _dbl_EingangsWertMin,
                                                                                    out _dbl_EingangsWertMax,
                                                                                    out _dbl_EingangsDecimalPointPosition);
        if (_i16_PegelWandler > -1 &&
            _i16_ComPort > 0 &&
            _i16_BaudRate >= 4800)
        {
          _b_ProcessRunning = true;
          _b_ProcessFinished = false;
          _i16_Address = param_i16_Address;
          //
          ErrorCode = 0;
          bgw.RunWorkerAsync();
          return 0;
        }
        // The checks run in this order, so a worker whose settings are all -1 reports -1.
        if (_i16_ComPort < 0)
        {
          return -1;
        }
        if (_i16_PegelWandler < 0)
        {
          return -2;
        }
        if (_i16_BaudRate < 0)
        {
          return -3;
        }
        // Only the -4 case marks the process finished; the -1 to -3 returns leave both flags
        // unchanged.
        _b_ProcessRunning = false;
        _b_ProcessFinished = true;
        return -4;
      }
      /// <summary>
      /// Must run before StartProcessInBackground; the worker keeps these values for every later
      /// run.
      /// </summary>
      public void PortSettings(Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, Int16 param_i16_ConverterType)
      {
        _i16_ComPort = param_i16_ComPortNumber;
        _i16_PegelWandler = param_i16_ConverterType;
        _i16_BaudRate = param_i16_BaudRate;

      }

      #endregion

      #region Properties

      public Boolean ProcessFinished { get { return _b_ProcessFinished; } }
      public Boolean ProcessRunning { get { return _b_ProcessRunning; } }
      public Int16 ComPort { get { return _i16_ComPort; } }
      #endregion
    }
    /// <summary>
    /// Writes the user table into the device's 30 table slots on a BackgroundWorker, then sends the
    /// table release and the smallest and largest output digit. Starting works as in the reading
    /// worker, plus the data set, which must be a cl_GIA20EBUserWerteTabelleDataSource array.
    /// </summary>
    public class cl_ProgrammTableValuesInBackground
    {
      #region Inits

      /// <summary>
      /// Rows of the user table; only the first 30 are sent.
      /// </summary>
      uc_GIA20EPPK_DataGrid.cl_GIA20EBUserWerteTabelleDataSource[] DataSource;
      private BackgroundWorker bgw;

      #endregion

      #region Variables

      private Boolean _b_ProcessFinished;
      private Boolean _b_ProcessRunning;

      private e_GIA20EB_Sens priv_Sensor;

      private Int16 _i16_DecimalPointPosition;
      private Int16 _dbl_EingangsDecimalPointPosition;
      private double _dbl_AusgangsWertMin;
      private double _dbl_AusgangsWertMax;
      private double _dbl_EingangsWertMin;
      private double _dbl_EingangsWertMax;

      private short _i16_Priority;
      private double _dbl_FloatValue;
      private int _i32_IntegerValue;
      public Int16 ErrorCode;
      #endregion

      #region EventHandler

      private event EventHandler evh_ProcessHadBeenFinished;
      public event EventHandler evh_ProcessFinished;
      public event EventHandler evh_GotTablePairs;

      #endregion
      //
      #region Properties

      Int16 _i16_ComPort = -1;
      Int16 _i16_BaudRate = -1;
      Int16 _i16_PegelWandler = -1;
      Int16 _i16_Address = -1;
      /// <summary>
      /// Replaced at start by the factor from GetValuesFromSensorAndDecimalPointPosition; table
      /// outputs are divided by it.
      /// </summary>
      double _dbl_AusgangsFaktor = 1;
      #endregion

      #region Functions and Co

      public cl_ProgrammTableValuesInBackground()
      {
        InitializeComponents();
        evh_ProcessHadBeenFinished += new EventHandler(GetTableValuesInBackground_evh_ProcessHadBeenFinished);
      }

      private void GetTableValuesInBackground_evh_ProcessHadBeenFinished(object sender, EventArgs e)
      {
        Object[] obj_Args = (Object[])sender;
        NeedfulThings.Functions.RaiseEvent(evh_ProcessFinished, obj_Args[0], obj_Args[1], this);
      }

      private void InitializeComponents()
      {
        InitializeBackgroundWorker();
        _b_ProcessFinished = false;
        _b_ProcessRunning = false;
        _i16_ComPort = -1;
        _i16_BaudRate = -1;
        _i16_PegelWandler = -1;
        _i16_Address = -1;
      }

      #endregion

      #region Background Worker

      private void InitializeBackgroundWorker()
      {
        bgw = new BackgroundWorker();
        bgw.WorkerReportsProgress = true;
        bgw.WorkerSupportsCancellation = true;

        bgw.DoWork += new DoWorkEventHandler(DoWork);
        bgw.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
        bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
      }

      void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
        Int16 i16_CalcPerc = 0;
        if (e.Result != null)
        {
          i16_CalcPerc = Convert.ToInt16(e.Result);
        }

        _b_ProcessRunning = false;
        _b_ProcessFinished = true;

        NeedfulThings.Functions.RaiseEvent(evh_ProcessHadBeenFinished, new object[] { "ProcessHadBeenFinished", e.Result });
      }

      private void ProgressChanged(object sender, ProgressChangedEventArgs e)
      {
      }

      private void DoWork(object sender, DoWorkEventArgs e)
      {
        try
        {
          ErrorCode = Functions.OpenCom(_i16_ComPort, _i16_BaudRate, _i16_PegelWandler);
          //
          if (ErrorCode >= 0)
          {
            // Code 496 is sent first with the release identifier; the table is written only when
            // that succeeds.
            _dbl_FloatValue = 496;
            _i32_IntegerValue = (int)e_FreigabeKennungen.FreigabeKennung;
            ErrorCode = Functions.Transmit(_i16_Address,
                                           EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                           ref _i16_Priority,
                                           ref _dbl_FloatValue,
                                           ref _i32_IntegerValue);

            // The start values lie outside the digit range so the first row replaces both; after
            // the loop they hold the smallest and largest output digits written, repeated last
            // rows included.
            int minOutputValue = 99999;
            int maxOutputValue = -99999;

            if (ErrorCode >= 0)
            {
              _dbl_FloatValue = 130;

              Int16 i16_NumberOfProgrammingSteps = 0;
              // Waits 1250 ms after the release before the first table write.
              System.Threading.Thread.Sleep(1250);
              while (_dbl_FloatValue < 189 && ErrorCode >= 0)
              {
                Double dbl_Value;
                int integerInputValue;
                int integerOutputValue;
                // A table shorter than 30 rows repeats its last row for the remaining slots. An
                // empty table throws here; the exception is caught and logged, and the result
                // reports a failure.
                if (DataSource.Length > i16_NumberOfProgrammingSteps)
                {
                    // The input goes through the sensor conversion, e.g. 5 V on 0 to 10 V gives
                    // 10000; the output is divided by the factor and rounded half to even, so
                    // 12.34 at factor 0.01 gives 1234.
                    integerInputValue = Conversions.CalculateDigitValue(
                                            DataSource[i16_NumberOfProgrammingSteps].EingangsWert,
                                            priv_Sensor);
                    integerOutputValue = Convert.ToInt32(
                                            DataSource[i16_NumberOfProgrammingSteps].AusgangsWert / _dbl_AusgangsFaktor);
                }
                else // programm rest of programming steps with last value
                {
                    integerInputValue = Conversions.CalculateDigitValue(
                                            DataSource[DataSource.Length - 1].EingangsWert,
                                            priv_Sensor);
                    integerOutputValue = Convert.ToInt32(
                                            DataSource[DataSource.Length - 1].AusgangsWert / _dbl_AusgangsFaktor);
                }
                if (minOutputValue > integerOutputValue)
                    minOutputValue = integerOutputValue;
                if (maxOutputValue < integerOutputValue)
                    maxOutputValue = integerOutputValue;

                // Write codes are the read codes plus 256, so the first pair goes to 386 and 387
                // and the last to 444 and 445.
                dbl_Value = 256 + (short)_dbl_FloatValue;
                ErrorCode = Functions.Transmit(_i16_Address,
                                               EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                               ref _i16_Priority,
                                               ref dbl_Value,
                                               ref integerInputValue);
                _dbl_FloatValue = _dbl_FloatValue + 1;
                //
                if (ErrorCode >= 0)
                {
                    dbl_Value = 256 + (short)_dbl_FloatValue;
                    ErrorCode = Functions.Transmit(_i16_Address,
                                                   EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                                   ref _i16_Priority,
                                                   ref dbl_Value,
                                                   ref integerOutputValue);
                  _dbl_FloatValue = _dbl_FloatValue + 1;
                }
                // Same progress formula as the reading worker: 3 after the first pair, 100 after
                // the last.
                Int32 i32_Fortschritt = (Int32)(((_dbl_FloatValue - 130d) / 60d) * 100);

                bgw.ReportProgress(i32_Fortschritt, new object[] { "ProgressChanged", _i16_ComPort, _dbl_FloatValue });
                i16_NumberOfProgrammingSteps++;
              }
              if (ErrorCode >= 0)
              {
                  // A 15 ms pause precedes the table release with code 446.
                  System.Threading.Thread.Sleep(15);
                  int i32_DeviceAccept = (int)e_FreigabeKennungen.TabellenFreigabeKennung;
                  double dbl_DeviceAccept = 446;
                  ErrorCode = Functions.Transmit(_i16_Address,
                                                  EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                                  ref _i16_Priority,
                                                  ref dbl_DeviceAccept,
                                                  ref i32_DeviceAccept);
              }
              if (ErrorCode >= 0)
              {
                  // Codes 262 and 263 receive the smallest and largest output digits found in the
                  // loop, in that order.
                  Double dbl_Value32 = 262;
                  ErrorCode = Functions.Transmit(_i16_Address,
                                                  EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                                  ref _i16_Priority,
                                                  ref dbl_Value32,
                                                  ref minOutputValue);
              }
              if (ErrorCode >= 0)
              {
                  Double dbl_Value32 = 263;
                  ErrorCode = Functions.Transmit(_i16_Address,
                                                  EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                                  ref _i16_Priority,
                                                  ref dbl_Value32,
                                                  ref maxOutputValue);
              }
            }
          }
        }
        catch (Exception ex)
        {
          // An earlier bus error is kept; otherwise the exception is reported as GENERALERROR, so
          // the result is never 0 after an exception.
          if (ErrorCode >= 0)
          {
            ErrorCode = (Int16)ErrorReport.ProgrammErrors.GENERALERROR;
          }
          StackTrace m_Methode = new StackTrace(true);
          String str_Msg = String.Format("{0}{1}{2}{3}{4}{5}", "Function: ", m_Methode.GetFrame(0).GetMethod(), "in File: ",
                             m_Methode.GetFrame(0).GetFileName(), " in Line: ",
                             m_Methode.GetFrame(0).GetFileLineNumber());


          EventLogging.WriteEventLog(str_Msg + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
        }
        Functions.CloseCom(_i16_ComPort);
        //
        if (ErrorCode < 0)
        {
          e.Result = ErrorCode;
        }
        else
        {
          e.Result = (Int16)0;
        }
      }

      #endregion

      #region Main Functions and Co
      /// <summary>
      /// Writes the values (pair) of the user table into the gia-20 eb device,
      /// </summary>
      /// <param name="param_i16_Address"></param>
      /// <returns>
      /// if returnvalue == 0 then no errors
      /// </returns>
      public Int16 StartProcessInBackground(Int16 param_i16_Address, object param_o_DataSet, e_GIA20EB_Sens param_GIA20EB_Sensor, Int16 param_i16_DecimalPointPosition)
      {
        _i16_DecimalPointPosition = param_i16_DecimalPointPosition;
        priv_Sensor = param_GIA20EB_Sensor;
        uc_GIA20EPPK_DataGrid.Conversion.GetValuesFromSensorAndDecimalPointPosition(priv_Sensor,
                                                                                    _i16_DecimalPointPosition,
                                                                                    out _dbl_AusgangsWertMin,
                                                                                    out _dbl_AusgangsWertMax,
                                                                                    out _dbl_AusgangsFaktor,
                                                                                    out _dbl_EingangsWertMin,
                                                                                    out _dbl_EingangsWertMax,
                                                                                    out _dbl_EingangsDecimalPointPosition);

        // Any other type throws InvalidCastException here, in the caller's thread; null passes the
        // cast and fails later in DoWork, where it is caught and reported as GENERALERROR.
        DataSource = (uc_GIA20EPPK_DataGrid.cl_GIA20EBUserWerteTabelleDataSource[])param_o_DataSet;
        //
        if (_i16_PegelWandler > -1 &&
            _i16_ComPort > 0 &&
            _i16_BaudRate >= 4800)
        {
          _b_ProcessRunning = true;
          _b_ProcessFinished = false;
          _i16_Address = param_i16_Address;
          //
          ErrorCode = 0;
          bgw.RunWorkerAsync();
          return 0;
        }
        if (_i16_ComPort < 0)
        {
          return -1;
        }
        if (_i16_PegelWandler < 0)
        {
          return -2;
        }
        if (_i16_BaudRate < 0)
        {
          return -3;
        }
        _b_ProcessRunning = false;
        _b_ProcessFinished = true;
        return -4;
      }
      public void PortSettings(Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, Int16 param_i16_ConverterType)
      {
        _i16_ComPort = param_i16_ComPortNumber;
        _i16_PegelWandler = param_i16_ConverterType;
        _i16_BaudRate = param_i16_BaudRate;
      }


      #endregion

      #region Properties

      public Boolean ProcessFinished { get { return _b_ProcessFinished; } }
      public Boolean ProcessRunning { get { return _b_ProcessRunning; } }
      public Int16 ComPort { get { return _i16_ComPort; } }
      #endregion
    }
    /// <summary>
    /// Writes the input parameter array and then the user table in one worker run: the parameters,
    /// two release codes, the 30 table pairs, the table release, and the smallest and largest
    /// output digits. Port checks and start codes are the same as in the table writer.
    /// </summary>
    public class cl_ProgrammEverythingInBackground
    {
      #region Inits

      private BackgroundWorker bgw;

      #endregion

      #region Variables

      private Boolean _b_ProcessFinished;
      private Boolean _b_ProcessRunning;

      /// <summary>
      /// Parameter values, written one per code from 0x100 upward; index 12 is skipped and element
      /// 5 also sets the output factor.
      /// </summary>
      private short[] InputValues;
      uc_GIA20EPPK_DataGrid.cl_GIA20EBUserWerteTabelleDataSource[] UserTabelle;
      private e_GIA20EB_Sens priv_Sensor;
      private short _i16_Priority;
      private double _dbl_FloatValue;
      private int _i32_IntegerValue;
      public Int16 ErrorCode;
      #endregion

      #region EventHandler

      private event EventHandler evh_ProcessHadBeenFinished;
      public event EventHandler evh_ProcessFinished;
      public event EventHandler evh_GotTablePairs;

      #endregion
      //
      #region Properties

      Int16 _i16_ComPort = -1;
      Int16 _i16_BaudRate = -1;
      Int16 _i16_PegelWandler = -1;
      Int16 _i16_Address = -1;
      double _dbl_AusgangsFaktor = 1;
      #endregion

      #region Functions and Co

      public cl_ProgrammEverythingInBackground()
      {
        InitializeComponents();
        evh_ProcessHadBeenFinished += new EventHandler(GetTableValuesInBackground_evh_ProcessHadBeenFinished);
      }

      private void GetTableValuesInBackground_evh_ProcessHadBeenFinished(object sender, EventArgs e)
      {
        Object[] obj_Args = (Object[])sender;
        NeedfulThings.Functions.RaiseEvent(evh_ProcessFinished, obj_Args[0], obj_Args[1], this);
      }

      private void InitializeComponents()
      {
        InitializeBackgroundWorker();
        _b_ProcessFinished = false;
        _b_ProcessRunning = false;
        _i16_ComPort = -1;
        _i16_BaudRate = -1;
        _i16_PegelWandler = -1;
        _i16_Address = -1;
      }

      #endregion

      #region Background Worker

      private void InitializeBackgroundWorker()
      {
        bgw = new BackgroundWorker();
        bgw.WorkerReportsProgress = true;
        bgw.WorkerSupportsCancellation = true;

        bgw.DoWork += new DoWorkEventHandler(DoWork);
        bgw.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
        bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
      }

      void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
        Int16 i16_CalcPerc = 0;
        if (e.Result != null)
        {
          i16_CalcPerc = Convert.ToInt16(e.Result);
        }

        _b_ProcessRunning = false;
        _b_ProcessFinished = true;

        NeedfulThings.Functions.RaiseEvent(evh_ProcessHadBeenFinished, new object[] { "ProcessHadBeenFinished", e.Result });
      }

      private void ProgressChanged(object sender, ProgressChangedEventArgs e)
      {
      }

      private void DoWork(object sender, DoWorkEventArgs e)
      {
        try
        {
          ErrorCode = Functions.OpenCom(_i16_ComPort, _i16_BaudRate, _i16_PegelWandler);
          //
          if (ErrorCode >= 0)
          {
            short i = 0;
            // Index i goes to code 0x100 + i; a 14-element array writes indexes 0 to 11 and 13, to
            // codes 256 to 267 and 269. The loop stops at the first failed write.
            while (i < InputValues.Length && ErrorCode >= 0)
            {
              double dbl_Value32 = i + 0x100;
              int i32_Value = InputValues[i];
              ErrorCode = Functions.Transmit(_i16_Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref _i16_Priority,
                                              ref dbl_Value32,
                                              ref i32_Value);
              i++;
              // Index 12 is never written: after index 11 the counter jumps to 13.
              if (i == 0x0c)
              {
                i++;
              }
            }
            // These two fixed commands are sent only while every earlier write succeeded, so an
            // earlier failure is kept in ErrorCode.
            double dbl_Value = 378;
            int i32_Value32 = (int)e_FreigabeKennungen.FreigabeKennung;
            if (ErrorCode >= 0)
            ErrorCode = Functions.Transmit(_i16_Address,
                                            EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                            ref _i16_Priority,
                                            ref dbl_Value,
                                            ref i32_Value32);

            // Code 496 with the release identifier, the code the table-only writer also sends
            // before its table.
            dbl_Value = 496;
            i32_Value32 = (int)e_FreigabeKennungen.FreigabeKennung;
            if (ErrorCode >= 0)
            ErrorCode = Functions.Transmit(_i16_Address,
                                            EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                            ref _i16_Priority,
                                            ref dbl_Value,
                                            ref i32_Value32);

            int minOutputValue = 99999;
            int maxOutputValue = -99999;

            if (ErrorCode >= 0)
            {
              _dbl_FloatValue = 130;

              Int16 programmingStepCounter = 0;
              // Same 30-pair table write as the table-only writer, without its 1250 ms wait.
              while (_dbl_FloatValue < 189 && ErrorCode >= 0)
              {
                Int32 i32_Value = 0;
                Double dblValue2 = 0;
                Int32 integerOutputValue = 0;
                // Rows beyond the table's end reuse its last row; an empty table throws and ends
                // as GENERALERROR.
                if (UserTabelle.Length > programmingStepCounter)
                {
                  i32_Value = Conversions.CalculateDigitValue(UserTabelle[programmingStepCounter].EingangsWert,
                                                              priv_Sensor);
                  integerOutputValue = Convert.ToInt32((UserTabelle[programmingStepCounter].AusgangsWert / _dbl_AusgangsFaktor));
                }
                else
                {
                  i32_Value = Conversions.CalculateDigitValue(UserTabelle[UserTabelle.Length - 1].EingangsWert,
                                                              priv_Sensor);
                  integerOutputValue = Convert.ToInt32((UserTabelle[UserTabelle.Length - 1].AusgangsWert / _dbl_AusgangsFaktor));
                }
                if (minOutputValue > integerOutputValue)
                  minOutputValue = integerOutputValue;
                if (maxOutputValue < integerOutputValue)
                  maxOutputValue = integerOutputValue;

                dblValue2 = 256 + (short) _dbl_FloatValue;
                ErrorCode = Functions.Transmit(_i16_Address,
                                               EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                               ref _i16_Priority,
                                               ref dblValue2,
                                               ref i32_Value);
                _dbl_FloatValue = _dbl_FloatValue + 1;
                //
                if (ErrorCode >= 0)
                {
                   dblValue2 = 256 + (short)_dbl_FloatValue;
                   ErrorCode = Functions.Transmit(_i16_Address,
                                                 EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                                 ref _i16_Priority,
                                                 ref dblValue2,
                                                 ref integerOutputValue);
                  _dbl_FloatValue = _dbl_FloatValue + 1;
                }
                Int32 i32_Fortschritt = (Int32)(((_dbl_FloatValue - 130d) / 60d) * 100);
                bgw.ReportProgress(i32_Fortschritt, new object[] { "ProgressChanged", _i16_ComPort, _dbl_FloatValue });
                programmingStepCounter++;
              }
              // The table release follows the last pair directly, without a pause.
              if (ErrorCode >= 0)
              {
                int i32_DeviceAccept = (int)e_FreigabeKennungen.TabellenFreigabeKennung;
                double dbl_DeviceAccept = 446;
                ErrorCode = Functions.Transmit(_i16_Address,
                                               EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                               ref _i16_Priority,
                                               ref dbl_DeviceAccept,
                                               ref i32_DeviceAccept);
              }
              if (ErrorCode >= 0)
              {
                Double dbl_Value32 = 262;
                ErrorCode = Functions.Transmit(_i16_Address,
                                               EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                               ref _i16_Priority,
                                               ref dbl_Value32,
                                               ref minOutputValue);
              }
              if (ErrorCode >= 0)
              {
                Double dbl_Value32 = 263;
                ErrorCode = Functions.Transmit(_i16_Address,
                                               EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                               ref _i16_Priority,
                                               ref dbl_Value32,
                                               ref maxOutputValue);
              }
            }
          }
        }
        catch (Exception ex)
        {
          if (ErrorCode >= 0)
          {
            ErrorCode = (Int16)ErrorReport.ProgrammErrors.GENERALERROR;
          }
          StackTrace m_Methode = new StackTrace(true);
          String str_Msg = String.Format("{0}{1}{2}{3}{4}{5}", "Function: ", m_Methode.GetFrame(0).GetMethod(), "in File: ",
                             m_Methode.GetFrame(0).GetFileName(), " in Line: ",
                             m_Methode.GetFrame(0).GetFileLineNumber());


          EventLogging.WriteEventLog(str_Msg + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
        }
        Functions.CloseCom(_i16_ComPort);
        //
        if (ErrorCode < 0)
        {
          e.Result = ErrorCode;
        }
        else
        {
          e.Result = (Int16)0;
        }
      }
      #endregion

      #region Main Functions and Co
      /// <summary>
      /// Writes the input values and the user table into the gia-20 eb device,
      /// </summary>
      /// <param name="param_i16_Address"></param>
      /// <returns>
      /// if returnvalue == 0 then no errors
      /// </returns>
      public Int16 StartProcessInBackground(Int16 param_i16_Address,
                                            object param_o_DataSet,
                                            object param_InputValues,
                                            e_GIA20EB_Sens param_GIA20EB_Sensor)
      {
        // InputValues must be a short array of at least six elements: element 5 sets the factor,
        // e.g. 2 gives 10^-2 = 0.01. A shorter array, another type or null throws here, in the
        // caller's thread, before any port check.
        priv_Sensor = param_GIA20EB_Sensor;
        InputValues = (Int16[])param_InputValues;
        _dbl_AusgangsFaktor = Math.Pow(10, (-1 * InputValues[5]));
        UserTabelle = (uc_GIA20EPPK_DataGrid.cl_GIA20EBUserWerteTabelleDataSource[])param_o_DataSet;

        if (_i16_PegelWandler > -1 &&
            _i16_ComPort > 0 &&
            _i16_BaudRate >= 4800)
        {
          _b_ProcessRunning = true;
          _b_ProcessFinished = false;
          _i16_Address = param_i16_Address;
          //
          ErrorCode = 0;
          bgw.RunWorkerAsync();
          return 0;
        }
        if (_i16_ComPort < 0)
        {
          return -1;
        }
        if (_i16_PegelWandler < 0)
        {
          return -2;
        }
        if (_i16_BaudRate < 0)
        {
          return -3;
        }
        _b_ProcessRunning = false;
        _b_ProcessFinished = true;
        return -4;
      }
      public void PortSettings(Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, Int16 param_i16_ConverterType)
      {
        _i16_ComPort = param_i16_ComPortNumber;
        _i16_PegelWandler = param_i16_ConverterType;
        _i16_BaudRate = param_i16_BaudRate;
      }

      #endregion

      #region Properties

      public Boolean ProcessFinished { get { return _b_ProcessFinished; } }
      public Boolean ProcessRunning { get { return _b_ProcessRunning; } }
      public Int16 ComPort { get { return _i16_ComPort; } }
      #endregion
    }
    /// <summary>
    /// Raw integer access to one device function without opening the port: Get sends the function
    /// code and returns the reply, and Set sends the code plus 0x100, then reads back. A negative
    /// address throws.
    /// </summary>
    private static class cl_Properties
    {
      public static Int16 Get(Int16 param_i16_Address,
                              e_GIA20EB_GerätespezifischeFunktionen param_Funktion,
                              out Int32 out_i32_Value)
      {
        // i16_Funktion is the priority argument passed to Transmit; it starts at 0 on every call.
        Int16 i16_Funktion = 0;
        Double dbl_Funktionswert = 0;
        Int16 i16_RueckgabeWert = 0;
        out_i32_Value = 0;
        //
        if (param_i16_Address >= 0)
        {
          // The enum is narrowed to Int16 before it becomes the double function code.
          dbl_Funktionswert = Convert.ToDouble((Int16)param_Funktion);

          i16_RueckgabeWert = Functions.Transmit(param_i16_Address,
                                                    EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                                    ref i16_Funktion,
                                                    ref dbl_Funktionswert,
                                                    ref out_i32_Value);
          return i16_RueckgabeWert;
        }
        else
        {
          // Logs and throws for a negative address instead of returning a status.
          EventLogging.WriteEventLog("Address has not been set!\n", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Address has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
      }
      public static Int16 Set(Int16 param_i16_Address,
                              e_GIA20EB_GerätespezifischeFunktionen param_Funktion,
                              ref Int32 ref_i32_Value)
      {
        Int16 i16_Funktion = 0;
        Double dbl_Funktionswert = 0;
        Int16 i16_Return = -38;

        if (param_i16_Address >= 0)
        {
          // For example, a function code of 5 is written with 261.
          dbl_Funktionswert = dbl_Funktionswert + (Int16)param_Funktion + 0x100;

          i16_Return = Functions.Transmit(param_i16_Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref i16_Funktion,
                                              ref dbl_Funktionswert,
                                              ref ref_i32_Value);
          // Success or -44 leads to a read-back, which replaces the caller's value and the
          // returned status; any other status returns as is, with the value as Transmit left it.
          if (i16_Return >= 0 ||
              i16_Return == -44)
          {
            return Get(param_i16_Address,
                       param_Funktion,
                       out ref_i32_Value);
          }
          else
          {
            return i16_Return;
          }
        }
        else
        {
          throw new Exception("Address has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
      }
    }
    /// <summary>
    /// Decimal access: the device's number of decimals comes from a receiver-configuration request,
    /// and the function's integer is scaled by it on read and on write. Like cl_Properties, it does
    /// not open the port, and a negative address throws.
    /// </summary>
    private static class cl_Values
    {
      public static Int16 Get(Int16 param_i16_Address,
                              e_GIA20EB_GerätespezifischeFunktionen param_Funktion,
                              out double out_dbl_Value)
      {
        Int16 i16_Funktion = 0;
        Int32 i32_Funktionswert = 0;
        Double dbl_Funktionswert = 0;
        out_dbl_Value = 0;

        Int16 i16_RueckgabeWert = -38;
        //
        if (param_i16_Address >= 0)
        {
          i16_RueckgabeWert = Functions.Transmit(param_i16_Address,
                                                    EBTransmitFunktion.iArt_EB_Get_Receiver_Configuration,
                                                    ref i16_Funktion,
                                                    ref dbl_Funktionswert,
                                                    ref i32_Funktionswert);
          if (i16_RueckgabeWert >= 0)
          {
            // The configuration reply is used as the decimal count; i32_Funktionswert is then
            // reused for the value itself.
            Int16 i16_CountDigits = (Int16)i32_Funktionswert;

            dbl_Funktionswert = Convert.ToDouble((Int16)param_Funktion);
            i16_RueckgabeWert = Functions.Transmit(param_i16_Address,
                                                      EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                                      ref i16_Funktion,
                                                      ref dbl_Funktionswert,
                                                      ref i32_Funktionswert);
            // The reply is cut to 16 bits and passed through ConvertFromUInt16 before formatting.
            Boolean bln_Neg = false;
            String str_Sign = NeedfulThings.Conversions.ConvertFromUInt16((UInt16)i32_Funktionswert).ToString();

            if (str_Sign.Contains("-"))
            {
              bln_Neg = true;
              str_Sign = str_Sign.Replace("-", "");
            }
            // Pads to at least 4 digits, then inserts the separator. For example, raw 5 with 2
            // digits becomes "0005", then "00.05", which is 0.05; raw -12 becomes "-00.12". The
            // separator goes before the last i16_CountDigits digits.
            while (str_Sign.Length < 4)
            {
              str_Sign = "0" + str_Sign;
            }
            if (i16_CountDigits > 0)
            {
              // A count above the padded length gives a negative index, which String.Insert
              // rejects with ArgumentOutOfRangeException; e.g. a count of 5 with "0012" needs
              // index -1.
              str_Sign = str_Sign.Insert(str_Sign.Length - i16_CountDigits, NeedfulThings.SystemInfo.DecimalPointSeperator);
            }
            if (bln_Neg == true)
            {
              str_Sign = "-" + str_Sign;
            }
            //
            out_dbl_Value = NeedfulThings.Conversions.ConvertStringToDouble(str_Sign);
          }
          return i16_RueckgabeWert;
        }
        else
        {
          EventLogging.WriteEventLog("Address has not been set!\n", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Address has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
      }
      /// <summary>
      /// Reads the decimal count, turns the value into an integer by text formatting, writes it
      /// with the function code plus 0x100 and, on success or -44, reads it back into the caller's
      /// ref.
      /// </summary>
      public static Int16 Set(Int16 param_i16_Address,
                              e_GIA20EB_GerätespezifischeFunktionen param_Funktion,
                              ref double ref_dbl_Value)
      {
        Int16 i16_Funktion = 0;
        Int32 i32_Funktionswert = 0;
        Double dbl_Funktionswert = 0;
        Int16 i16_Return = -38;

        if (param_i16_Address >= 0)
        {
          i16_Return = Functions.Transmit(param_i16_Address,
                                          EBTransmitFunktion.iArt_EB_Get_Receiver_Configuration,
                                          ref i16_Funktion,
                                          ref dbl_Funktionswert,
                                          ref i32_Funktionswert);
          if (i16_Return >= 0)
          {
            dbl_Funktionswert = dbl_Funktionswert + (Int16)param_Funktion + 0x100;

            // Formats the value with the device's number of decimals, then removes both separator
            // characters to get the digit integer. For example, 12.5 with two decimals becomes
            // 1250.
            String str_Text = ref_dbl_Value.ToString("F" + i32_Funktionswert);
            str_Text = str_Text.Replace(".", "");
            str_Text = str_Text.Replace(",", "");
            //
            i32_Funktionswert = Convert.ToInt32(str_Text);
            //
            i16_Return = Functions.Transmit(param_i16_Address,
                                              EBTransmitFunktion.iArt_EB_Get_Device_and_HW_Information,
                                              ref i16_Funktion,
                                              ref dbl_Funktionswert,
                                              ref i32_Funktionswert);
            if (i16_Return >= 0 ||
              i16_Return == -44)
            {
              i16_Return = Get(param_i16_Address, param_Funktion, out ref_dbl_Value);
            }
          }
          return i16_Return;
        }
        else
        {
          throw new Exception("Address has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
      }
    }
    /// <summary>
    /// Converts between e_OutputMode and the raw integer cl_Properties uses: the enum is narrowed
    /// to Int16 on the way out and mapped back with NumToEnum on the way in.
    /// </summary>
    private static class cl_OutputModes
    {
      /// <summary>
      /// This function sets the output mode of an output of the device.
      /// </summary>
      /// <param name="param_i16_Address">
      /// Number of gerätenummer...
      /// </param>
      /// <param name="ref_OutputMode">
      /// e_OutputMode
      /// </param>
      /// <returns></returns>
      public static Int16 Set(Int16 param_i16_Address,
                              e_GIA20EB_GerätespezifischeFunktionen _GerätespezifischeFuntion ,
                              ref e_OutputMode ref_OutputMode)
      {
        Int16 i16_Return = -38;

        Int32 i32_OutputMode = (Int16)ref_OutputMode;
        i16_Return = cl_Properties.Set(param_i16_Address,
                                       _GerätespezifischeFuntion,
                                       ref i32_OutputMode);
        // After Set, the caller's mode becomes the value the device reported on read-back.
        ref_OutputMode = NeedfulThings.Conversions.NumToEnum<e_OutputMode>(i32_OutputMode);
        return i16_Return;
      }
      /// <summary>
      /// This function gets the output mode of an output of the device.
      /// </summary>
      /// <param name="param_i16_Address">
      /// Number of gerätenummer...
      /// </param>
      /// <param name="out_OutputMode">
      /// e_OutputMode
      /// </param>
      /// <returns></returns>
      public static Int16 Get(Int16 param_i16_Address,
                              e_GIA20EB_GerätespezifischeFunktionen _GerätespezifischeFuntion,
                              out e_OutputMode out_OutputMode)
      {
        Int32 i32_OutputMode;
        Int16 i16_Return = cl_Properties.Get(param_i16_Address,
                                             _GerätespezifischeFuntion,
                                             out i32_OutputMode);
        out_OutputMode = NeedfulThings.Conversions.NumToEnum<e_OutputMode>(i32_OutputMode);
        return i16_Return;
      }
    }

    /// <summary>
    /// Derived class from cl_SwitchingOutput
    /// </summary>
    public class cl_GIA20EB_SwitchingOutput : cl_SwitchingOutput
    {
      /// <summary>
      /// Bus address and output number; every accessor accepts only output 1 or 2 and logs and
      /// throws for any other number.
      /// </summary>
      Int16 priv_i16_Address = -1;
      Int16 priv_i16_OutputNumber = -1;

      /// <param name="param_i16_Address"></param>
      /// <param name="param_i16_OutputNumber">
      /// 1 First switching output in common output configuration, in the other
      /// case the first switching output.
      /// 2 Second switching output in common output configuration, in the other
      /// case the second switching output.</param>
      public cl_GIA20EB_SwitchingOutput(Int16 param_i16_Address,
                                        Int16 param_i16_OutputNumber)
        : base(e_OutputType.Switch_NPN_PNP_PushPull, 0)
      {
        // Only stores the values; nothing is read from the device here.
        priv_i16_Address = param_i16_Address;
        //
        priv_i16_OutputNumber = param_i16_OutputNumber; 
    
      }

      /// <summary>
      /// Output 1 uses Out1Off and output 2 Out2Off; the value comes through cl_Values, scaled by
      /// the device's decimal count.
      /// </summary>
      public override Int16 GetTurnOffPoint(out double out_dbl_TurnOffPoint)
      {
        Int16 i16_Return = -38;
        //
        e_GIA20EB_GerätespezifischeFunktionen e_Function;
        if (priv_i16_OutputNumber == 1)//Out1
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1Off;
        }
        else if (priv_i16_OutputNumber == 2)//Out2
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2Off;
        }
        else
        {
          EventLogging.WriteEventLog("private void InitializeComponents()...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
        i16_Return = cl_Values.Get(priv_i16_Address,
                                        e_Function,
                                        out out_dbl_TurnOffPoint);
        return i16_Return;
      }
      /// <summary>
      /// Written through cl_Values.Set, which reads the value back into the caller's ref on success
      /// or -44.
      /// </summary>
      public override Int16 SetTurnOffPoint(ref double ref_dbl_TurnOffPoint)
      {
        Int16 i16_Return = -38;
        //
        e_GIA20EB_GerätespezifischeFunktionen e_Function;
        if (priv_i16_OutputNumber == 1)//Out1
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1Off;
        }
        else if (priv_i16_OutputNumber == 2)//Out2
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2Off;
        }
        else
        {
          EventLogging.WriteEventLog("private void InitializeComponents()...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
        //
        i16_Return = cl_Values.Set(priv_i16_Address,
                                        e_Function,
                                        ref ref_dbl_TurnOffPoint);
        return i16_Return;
      }
      /// <summary>
      /// Output 1 uses Out1On and output 2 Out2On, read through cl_Values like the off point.
      /// </summary>
      public override Int16 GetTurnOnPoint(out double out_dbl_TurnOnPoint)
      {
        Int16 i16_Return = -38;

        e_GIA20EB_GerätespezifischeFunktionen e_Function;
        if (priv_i16_OutputNumber == 1)//Out1
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1On;
        }
        else if (priv_i16_OutputNumber == 2)//Out2
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2On;
        }
        else
        {
          EventLogging.WriteEventLog("private void InitializeComponents()...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
        i16_Return = cl_Values.Get(priv_i16_Address,
                                        e_Function,
                                        out out_dbl_TurnOnPoint);
        return i16_Return;
      }
      public override Int16 SetTurnOnPoint(ref double ref_dbl_TurnOnPoint)
      {
        Int16 i16_Return = -38;

        e_GIA20EB_GerätespezifischeFunktionen e_Function;
        if (priv_i16_OutputNumber == 1)//Out1
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1On;
        }
        else if (priv_i16_OutputNumber == 2)//Out2
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2On;
        }
        else
        {
          EventLogging.WriteEventLog("private void InitializeComponents()...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
        i16_Return = cl_Values.Set(priv_i16_Address,
                                        e_Function,
                                        ref ref_dbl_TurnOnPoint);
        return i16_Return;
      }
      /// <summary>
      /// Convert.ToBoolean maps 0 to false and any other integer to true.
      /// </summary>
      public override Int16 GetPreferredOutputPosition(out Boolean out_b_PreferredOutputPosition)
      {
        Int16 i16_Return = -38;
        Int32 i32_PreferredOutputPosition;

        e_GIA20EB_GerätespezifischeFunktionen e_Function;
        if (priv_i16_OutputNumber == 1)//Out1
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1PreferredOutputPosition;
        }
        else if (priv_i16_OutputNumber == 2)//Out2
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2PreferredOutputPosition;
        }
        else
        {
          EventLogging.WriteEventLog("private void InitializeComponents()...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
        i16_Return = cl_Properties.Get(priv_i16_Address,
                                          e_Function,
                                          out i32_PreferredOutputPosition);
        out_b_PreferredOutputPosition = Convert.ToBoolean(i32_PreferredOutputPosition);
        return i16_Return;
      }
      /// <summary>
      /// true is sent as 1 and false as 0; the read-back in cl_Properties.Set can change the
      /// caller's flag.
      /// </summary>
      public override Int16 SetPreferredOutputPosition(ref Boolean ref_b_PreferredOutputPosition)
      {
        Int16 i16_Return = -38;
        Int32 i32_PreferredOutputPosition = Convert.ToInt32(ref_b_PreferredOutputPosition);

        e_GIA20EB_GerätespezifischeFunktionen e_Function;
        if (priv_i16_OutputNumber == 1)//Out1
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1PreferredOutputPosition;
        }
        else if (priv_i16_OutputNumber == 2)//Out2
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2PreferredOutputPosition;
        }
        else
        {
          EventLogging.WriteEventLog("private void InitializeComponents()...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
        i16_Return = cl_Properties.Set(priv_i16_Address,
                                          e_Function,
                                          ref i32_PreferredOutputPosition);
        ref_b_PreferredOutputPosition = Convert.ToBoolean(i32_PreferredOutputPosition);
        return i16_Return;
      }
      /// <summary>
      /// The delay arrives as a raw integer through cl_Properties and is turned into a decimal by
      /// text below.
      /// </summary>
      public override Int16 GetOutputDelay(out double out_dbl_OutputDelay)
      {
        Int16 i16_Return = -38;
        Int32 i32_OutputDelay;

        e_GIA20EB_GerätespezifischeFunktionen e_Function;
        if (priv_i16_OutputNumber == 1)//Out1
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1Delay;
        }
        else if (priv_i16_OutputNumber == 2)//Out2
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2Delay;
        }
        else
        {
          EventLogging.WriteEventLog("public override Int16 GetOutputDelay(out double out_dbl_OutputDelay)...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
        i16_Return = cl_Properties.Get(priv_i16_Address,
                                          e_Function,
                                          out i32_OutputDelay);
        // pad to at least 3 digits and insert the decimal separator after the first digit
        String str_Number = i32_OutputDelay.ToString();
        // For example raw 5 becomes "005" and then "0.05"; raw 123 becomes "1.23".
        while (str_Number.Length < 3)
        {
          str_Number = "0" + str_Number;
        }
        str_Number = str_Number.Insert(1, NeedfulThings.SystemInfo.DecimalPointSeperator);
        //
        out_dbl_OutputDelay = NeedfulThings.Conversions.ConvertStringToDouble(str_Number);
        return i16_Return;
      }
      /// <summary>
      /// A status of 0 or -44 leads to a fresh GetOutputDelay, so the caller's ref receives the
      /// device's delay as a double; any other status, a positive one included, returns without
      /// that read.
      /// </summary>
      public override Int16 SetOutputDelay(ref double ref_dbl_OutputDelay)
      {
        Int16 i16_Return = -38;
        // Formats with two decimals, then removes the separators to get the raw integer. For
        // example, 1.23 becomes 123 and 1.2 becomes 120.
        Int32 i32_OutputDelay = Convert.ToInt32(ref_dbl_OutputDelay.ToString("F2").Replace(".", "").Replace(",", ""));

        e_GIA20EB_GerätespezifischeFunktionen e_Function;
        if (priv_i16_OutputNumber == 1)//Out1
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1Delay;
        }
        else if (priv_i16_OutputNumber == 2)//Out2
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2Delay;
        }
        else
        {
          EventLogging.WriteEventLog("public override Int16 GetOutputDelay(out double out_dbl_OutputDelay)...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
        i16_Return = cl_Properties.Set(priv_i16_Address,
                                          e_Function,
                                          ref i32_OutputDelay);
        if (i16_Return == 0 ||
            i16_Return == -44)
        {
          return GetOutputDelay(out ref_dbl_OutputDelay);
        }
        else
        {
          return i16_Return;
        }
      }
      /// <summary>
      /// Output 1 uses Out1Mode and output 2 Out2Mode; the mode comes through cl_OutputModes.
      /// </summary>
      public override Int16 GetOutputMode(out e_OutputMode out_OutputMode)
      {
        e_GIA20EB_GerätespezifischeFunktionen e_Function;
        if (priv_i16_OutputNumber == 1)//Out1
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1Mode;
        }
        else if (priv_i16_OutputNumber == 2)//Out2
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2Mode;
        }
        else
        {
          EventLogging.WriteEventLog("public override Int16 SetOutputType(ref e_OutputType ref_OutputType)...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
        Int16 i16_Return = cl_OutputModes.Get(priv_i16_Address,
                                              e_Function,
                                              out out_OutputMode);
        return i16_Return;
      }
      /// <summary>
      /// Accepts only NPN, PNP and PushPull; any other mode, such as the analog current and voltage
      /// modes, is logged and thrown before anything is sent.
      /// </summary>
      public override Int16 SetOutputMode(ref e_OutputMode ref_OutputMode)
      {
        Int16 i16_Return = -38;
        //
        switch (ref_OutputMode)
        {
          case e_OutputMode.NPN:
          case e_OutputMode.PNP:
          case e_OutputMode.PushPull:

            e_GIA20EB_GerätespezifischeFunktionen e_Function;
            if (priv_i16_OutputNumber == 1)//Out1
            {
              e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1Mode;
            }
            else if (priv_i16_OutputNumber == 2)//Out2
            {
              e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2Mode;
            }
            else
            {
              EventLogging.WriteEventLog("public override Int16 SetOutputType(ref e_OutputType ref_OutputType)...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
              throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
            }
            i16_Return = cl_OutputModes.Set(priv_i16_Address,
                                            e_Function,
                                            ref ref_OutputMode);
            break;

          default:
            EventLogging.WriteEventLog("The output type: " + ref_OutputMode.ToString() + " is not valid for an GIA 20 EB switching output!", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
            throw new Exception("The output type: " +
                                ref_OutputMode.ToString() +
                                " is not valid for an GIA 20 EB switching output!\n" +
                                System.Reflection.Assembly.GetExecutingAssembly());
        }
        return i16_Return;
      }
    }
    /// <summary>
    /// Derived class from cl_AlarmOutput
    /// </summary>
    public class cl_GIA20EB_AlarmOutput : cl_AlarmOutput
    {
      /// <summary>
      /// Output number 1 or 2; GIA20EB numbers alarm outputs after its switching outputs, so this
      /// can be 2 with one switching output present.
      /// </summary>
      Int16 priv_i16_Address = -1;
      Int16 priv_i16_OutputNumber = -1;

      /// <param name="param_i16_Address"></param>
      /// <param name="param_i16_OutputNumber">
      /// 1 First switching output in common output configuration, in the other
      /// case the first switching output.
      /// 2 Second switching output in common output configuration, in the other
      /// case the second switching output.</param>
      public cl_GIA20EB_AlarmOutput(Int16 param_i16_Address,
                                  Int16 param_i16_OutputNumber)
        : base(e_OutputType.Switch_NPN)
      {
        priv_i16_Address = param_i16_Address;
        //
        priv_i16_OutputNumber = param_i16_OutputNumber;

      }

      /// <summary>
      /// The minimum alarm value sits under the output's Off code and the maximum under its On
      /// code.
      /// </summary>
      public override Int16 GetMinAlarmOutputValue(out double out_dbl_MinAlarmOutputValue)
      {
        Int16 i16_Return = -38;
        //
        e_GIA20EB_GerätespezifischeFunktionen e_Function;
        if (priv_i16_OutputNumber == 1)//Out1
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1Off;
        }
        else if (priv_i16_OutputNumber == 2)//Out2
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2Off;
        }
        else
        {
          EventLogging.WriteEventLog("private void InitializeComponents()...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
        i16_Return = cl_Values.Get(priv_i16_Address,
                                        e_Function,
                                        out out_dbl_MinAlarmOutputValue);
        return i16_Return;
      }
      public override Int16 SetMinAlarmOutputValue(ref double ref_dbl_MinAlarmOutputValue)
      {
        Int16 i16_Return = -38;
        //
        e_GIA20EB_GerätespezifischeFunktionen e_Function;
        if (priv_i16_OutputNumber == 1)//Out1
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1Off;
        }
        else if (priv_i16_OutputNumber == 2)//Out2
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2Off;
        }
        else
        {
          EventLogging.WriteEventLog("private void InitializeComponents()...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
        //
        i16_Return = cl_Values.Set(priv_i16_Address,
                                        e_Function,
                                        ref ref_dbl_MinAlarmOutputValue);
        return i16_Return;
      }

      /// <summary>
      /// Reads the On code of the output through cl_Values, scaled by the device's decimal count.
      /// </summary>
      public override Int16 GetMaxAlarmOutputValue(out double out_dbl_MaxAlarmOutputValue)
      {
        Int16 i16_Return = -38;

        e_GIA20EB_GerätespezifischeFunktionen e_Function;
        if (priv_i16_OutputNumber == 1)//Out1
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1On;
        }
        else if (priv_i16_OutputNumber == 2)//Out2
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2On;
        }
        else
        {
          EventLogging.WriteEventLog("private void InitializeComponents()...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
        i16_Return = cl_Values.Get(priv_i16_Address,
                                        e_Function,
                                        out out_dbl_MaxAlarmOutputValue);
        return i16_Return;
      }
      public override Int16 SetMaxAlarmOutputValue(ref double ref_dbl_MaxAlarmOutputValue)
      {
        Int16 i16_Return = -38;

        e_GIA20EB_GerätespezifischeFunktionen e_Function;
        if (priv_i16_OutputNumber == 1)//Out1
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1On;
        }
        else if (priv_i16_OutputNumber == 2)//Out2
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2On;
        }
        else
        {
          EventLogging.WriteEventLog("private void InitializeComponents()...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
        i16_Return = cl_Values.Set(priv_i16_Address,
                                        e_Function,
                                        ref ref_dbl_MaxAlarmOutputValue);
        return i16_Return;
      }

      /// <summary>
      /// The alarm delay is returned as the raw integer without decimal scaling, unlike the
      /// switching output's delay.
      /// </summary>
      public override Int16 GetAlarmDelay(out double out_dbl_AlarmDelay)
      {
        Int16 i16_Return = -38;
        Int32 i32_AlarmDelay;

        e_GIA20EB_GerätespezifischeFunktionen e_Function;
        if (priv_i16_OutputNumber == 1)//Out1
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1Delay;
        }
        else if (priv_i16_OutputNumber == 2)//Out2
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2Delay;
        }
        else
        {
          EventLogging.WriteEventLog("public override Int16 GetOutputDelay(out double out_dbl_OutputDelay)...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
        i16_Return = cl_Properties.Get(priv_i16_Address,
                                          e_Function,
                                          out i32_AlarmDelay);
        out_dbl_AlarmDelay = Convert.ToDouble(i32_AlarmDelay);
        return i16_Return;
      }
      /// <summary>
      /// Re-reads through GetAlarmDelay when the write returns 0 or -44; other statuses return
      /// directly.
      /// </summary>
      public override Int16 SetAlarmDelay(ref double ref_dbl_AlarmDelay)
      {
        Int16 i16_Return = -38;
        Int32 i32_AlarmDelay = Convert.ToInt32(Convert.ToString(ref_dbl_AlarmDelay).Replace(".", "").Replace(",", ""));

        e_GIA20EB_GerätespezifischeFunktionen e_Function;
        if (priv_i16_OutputNumber == 1)//Out1
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1Delay;
        }
        else if (priv_i16_OutputNumber == 2)//Out2
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2Delay;
        }
        else
        {
          EventLogging.WriteEventLog("public override Int16 GetOutputDelay(out double out_dbl_OutputDelay)...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
        i16_Return = cl_Properties.Set(priv_i16_Address,
                                          e_Function,
                                          ref i32_AlarmDelay);
        if (i16_Return == 0 ||
            i16_Return == -44)
        {
          return GetAlarmDelay(out ref_dbl_AlarmDelay);
        }
        else
        {
          return i16_Return;
        }
      }

      public override Int16 GetOutputMode(out e_OutputMode out_OutputMode)
      {
        e_GIA20EB_GerätespezifischeFunktionen e_Function;
        if (priv_i16_OutputNumber == 1)//Out1
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1Mode;
        }
        else if (priv_i16_OutputNumber == 2)//Out2
        {
          e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2Mode;
        }
        else
        {
          EventLogging.WriteEventLog("public override Int16 SetOutputType(ref e_OutputType ref_OutputType)...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
          throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
        }
        Int16 i16_Return = cl_OutputModes.Get(priv_i16_Address,
                                              e_Function,
                                              out out_OutputMode);
        return i16_Return;
      }
      /// <summary>
      /// Accepts the same three transistor modes as the switching output and throws for any other.
      /// </summary>
      public override Int16 SetOutputMode(ref e_OutputMode ref_OutputMode)
      {
        Int16 i16_Return = -38;
        //
        switch (ref_OutputMode)
        {
          case e_OutputMode.NPN:
          case e_OutputMode.PNP:
          case e_OutputMode.PushPull:

            e_GIA20EB_GerätespezifischeFunktionen e_Function;
            if (priv_i16_OutputNumber == 1)//Out1
            {
              e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out1Mode;
            }
            else if (priv_i16_OutputNumber == 2)//Out2
            {
              e_Function = e_GIA20EB_GerätespezifischeFunktionen.Out2Mode;
            }
            else
            {
              EventLogging.WriteEventLog("public override Int16 SetOutputType(ref e_OutputType ref_OutputType)...", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
              throw new Exception("Output has not been set!\n" + System.Reflection.Assembly.GetExecutingAssembly());
            }
            i16_Return = cl_OutputModes.Set(priv_i16_Address,
                                            e_Function,
                                            ref ref_OutputMode);
            break;

          default:
            EventLogging.WriteEventLog("The output type: " + ref_OutputMode.ToString() + " is not valid for an GIA 20 EB switching output!", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
            throw new Exception("The output type: " +
                                ref_OutputMode.ToString() +
                                " is not valid for an GIA 20 EB switching output!\n" +
                                System.Reflection.Assembly.GetExecutingAssembly());
        }
        return i16_Return;
      }
    }
    #endregion

    #region ---> Enums <---

    /// <summary>
    /// Thirteen members numbered 0 to 12 without gaps.
    /// </summary>
    public enum e_InputValue
    {
      Input                 = 0,
      Sensor                = 1, 
      DisplayDecimalPointPosition  = 2,
      DisplayHigh           = 3,
      DisplayLow            = 4,
      DisplayUnit           = 5,
      Limit                 = 6,
      Filter                = 7,
      LowestFrequency       = 8,
      HighestFrequency      = 9,
      UpperCountingLimit    = 10,
      Presacler             = 11,
      Flank                 = 12
    }
    /// <summary>
    /// Two pairs share values: MinAlarmGrenze and AusschaltPunkt are 0, MaxAlarmGrenze and
    /// EinschaltPunkt are 1. The members of each pair compare equal, and Enum.ToString may return
    /// either name for a shared value.
    /// </summary>
    public enum e_ChannelValue       
    {
      MaxAlarmGrenze            = 1,
      MinAlarmGrenze            = 0,
      AusschaltPunkt            = 0,
      EinschaltPunkt            = 1,
      Verzögerung               = 2,
      AusgangsArt               = 3,
      VorzugsLage               = 4
    }

    #endregion
  }
}
