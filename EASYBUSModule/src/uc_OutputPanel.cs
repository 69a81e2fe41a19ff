/*
 * Lets the user pick an output configuration for a GIA20EB device from a combo box, and shows
 * zero, one or two uc_AusgangsKonfiguration editors below it in a table layout to match. The combo
 * entries and the group box caption are read from HauptMenü.XML in the current directory, using
 * the current language as the key. Edits inside either child editor are passed on as this
 * control's own events, with the same object-array payload. A combo selection change is raised as
 * evh_OutputModeChanged. Callers write per-channel values through the setter methods and read them
 * back through GetOutputValues, which reports only the channels currently placed in the table.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Display;
using EASYBUSCommands;
using EASYBUSFunctions;
using Functions = NeedfulThings.Functions; using Conversions = EASYBUSModule.GIA20EB.Conversions;
using NeedfulThings;
using XML_Helper;
using ErrorLogging;

namespace EASYBUSModule
{
    /// <summary>
    ///  UserControl representing a panel for configuring outputs of a GIA20EB device.
    /// </summary>
    public class uc_OutputPanel : UserControl
    {
        /// <summary>
        ///  The directory holding the XML language files.
        /// </summary>
        private string XMLPath;

        /// <summary>
        /// Language whose ToString() value is the language key for every XML lookup; the
        /// SystemLanguage setter reloads the labels only when this changes.
        /// </summary>
        private Sprache ecs_Language;

        /// <summary>
        ///  The output configuration for this panel.
        /// </summary>
        private e_GIA20EB_Output priv_OutputConfiguration;

        /// <summary>
        /// The designer method has to run first, because InitializeComponents fills cb_AusgangsArt
        /// and subscribes to uc_Ausgang1 and uc_Ausgang2, which would still be null otherwise.
        /// </summary>
        public uc_OutputPanel()
        {
            this.InitializeComponent();
            InitializeComponents();
        }

        ///<summary>
        ///This method returns the XMLPath for our XML library.
        ///</summary>
        private String GetXMLPath()
        {
            //We need to get the xml path..
            XMLPath = SystemInfo.CurrentDirectory + @"\";
            // The trailing backslash lets callers append a file name directly, so XMLPath +
            // "HauptMenü.XML" forms a full path.
            return XMLPath;
        }

        /// <summary>
        ///  Method to initialize the components of this UserControl.
        /// </summary>
        private void InitializeComponents()
        {
            // Must run before NameStaticLabels, which does nothing while XMLPath is null or names
            // a directory that does not exist.
            GetXMLPath();
            // At this point ecs_Language still holds its default value, so the first set of labels
            // is loaded for that language until SystemLanguage is assigned.
            NameStaticLabels();
            InitializeToolTips();
            InitializeImages();
            // Puts the combo in row 0; ChangeOutputs clears the table and re-adds it there each
            // time the layout is rebuilt.
            tableLayoutPanel1.Controls.Add(this.cb_AusgangsArt, 0, 0);

            // Both child editors share one set of handlers; the output number travels inside the
            // event payload, so a handler does not need to know which child fired.
            uc_Ausgang1.evh_AusgangsArtVerändert += new EventHandler(uc_Ausgang_evh_AusgangsArtVerändert);
            uc_Ausgang1.evh_AusschaltPunktVerändert += new EventHandler(uc_Ausgang_evh_AusschaltPunktVerändert);
            uc_Ausgang1.evh_EinschaltPunktVerändert += new EventHandler(uc_Ausgang_evh_EinschaltPunktVerändert);
            uc_Ausgang1.evh_VerzögerungVerändert += new EventHandler(uc_Ausgang_evh_VerzögerungVerändert);
            uc_Ausgang1.evh_VorzugslageVerändert += new EventHandler(uc_Ausgang_evh_VorzugslageVerändert);

            uc_Ausgang2.evh_AusgangsArtVerändert += new EventHandler(uc_Ausgang_evh_AusgangsArtVerändert);
            uc_Ausgang2.evh_AusschaltPunktVerändert += new EventHandler(uc_Ausgang_evh_AusschaltPunktVerändert);
            uc_Ausgang2.evh_EinschaltPunktVerändert += new EventHandler(uc_Ausgang_evh_EinschaltPunktVerändert);
            uc_Ausgang2.evh_VerzögerungVerändert += new EventHandler(uc_Ausgang_evh_VerzögerungVerändert);
            uc_Ausgang2.evh_VorzugslageVerändert += new EventHandler(uc_Ausgang_evh_VorzugslageVerändert);
        }


        /// <summary>
        /// The child passes an object array in place of the sender; this unpacks it and re-raises
        /// it through Functions.RaiseEvent as a fresh array. Unboxing needs the exact types, so
        /// values[1] must be a boxed short (a boxed int would throw) and values[2] a ComboBox.
        /// </summary>
        void uc_Ausgang_evh_AusgangsArtVerändert(object sender, EventArgs e)
        {
            //[0] = OutputMode;
            //[1] = OutputNumber;
            //[2] = sender (ComboBox)
            Object[] values = (Object[])sender;
            Functions.RaiseEvent(this.evh_AusgangsArtVerändert, new object[] { (string)values[0], (short)values[1], (ComboBox)values[2] });
        }

        void uc_Ausgang_evh_VorzugslageVerändert(object sender, EventArgs e)
        {
            //[0] = OutputMode;
            //[1] = OutputNumber;
            //[2] = sender (ComboBox);
            Object[] values = (Object[])sender;
            Functions.RaiseEvent(this.evh_VorzugslageVerändert, new object[] { (string)values[0], (short)values[1], (ComboBox)values[2] });
        }

        /// <summary>
        /// Same forwarding as the combo-based events, except that the third element must be a
        /// DigitAnzeige; a ComboBox there would make the cast throw.
        /// </summary>
        void uc_Ausgang_evh_VerzögerungVerändert(object sender, EventArgs e)
        {
            //[0] = OutputMode;
            //[1] = OutputNumber;
            //[2] = sender (DigitAnzeige);
            Object[] values = (Object[])sender;
            Functions.RaiseEvent(this.evh_VerzögerungVerändert, new object[] { (string)values[0], (short)values[1], (DigitAnzeige)values[2] });
        }

        void uc_Ausgang_evh_EinschaltPunktVerändert(object sender, EventArgs e)
        {
            //[0] = OutputMode;
            //[1] = OutputNumber;
            //[2] = sender (DigitAnzeige);
            Object[] values = (Object[])sender;
            Functions.RaiseEvent(this.evh_EinschaltPunktVerändert, new object[] { (string)values[0], (short)values[1], (DigitAnzeige)values[2] });
        }

        void uc_Ausgang_evh_AusschaltPunktVerändert(object sender, EventArgs e)
        {
            //[0] = OutputMode;
            //[1] = OutputNumber;
            //[2] = sender (DigitAnzeige);
            Object[] values = (Object[])sender;
            Functions.RaiseEvent(this.evh_AusschaltPunktVerändert, new object[] { (string)values[0], (short)values[1], (DigitAnzeige)values[2] });
        }

        /// <summary>
        /// Sets the maximum output value for the specified channel.
        /// </summary>
        /// <param name="param_i32_MaxValue">The maximum output value.</param>
        /// <param name="param_i16_ChannelNumber">The channel number.</param>
        public void MaxOutputValue(int param_i32_MaxValue, short param_i16_ChannelNumber)
        {
            // Any channel number other than 1, such as 0 or 3, falls to uc_Ausgang2.
            // SetOutputValues instead rejects numbers other than 1 and 2.
            if (param_i16_ChannelNumber == 1)
            {
                uc_Ausgang1.MaxValue = param_i32_MaxValue;
            }
            else
            {
                uc_Ausgang2.MaxValue = param_i32_MaxValue;
            }
        }

        /// <summary>
        /// Sets the minimum output value for the specified channel.
        /// </summary>
        /// <param name="param_i32_MinValue">The minimum output value.</param>
        /// <param name="param_i16_ChannelNumber">The channel number.</param>
        public void MinOutputValue(int param_i32_MinValue, short param_i16_ChannelNumber)
        {
            if (param_i16_ChannelNumber == 1)
            {
                uc_Ausgang1.MinValue = param_i32_MinValue;
            }
            else
            {
                uc_Ausgang2.MinValue = param_i32_MinValue;
            }
        }

        /// <summary>
        /// Sets the delay value for the specified channel.
        /// </summary>
        /// <param name="param_i32_DelayValue">The delay value.</param>
        /// <param name="param_i16_ChannelNumber">The channel number.</param>
        public void OutputDelayValue(int param_i32_DelayValue, short param_i16_ChannelNumber)
        {
            // Same channel rule as MaxOutputValue: 1 selects the first editor and every other
            // number selects the second.
            if (param_i16_ChannelNumber == 1)
            {
                uc_Ausgang1.Verzögerung = param_i32_DelayValue;
            }
            else
            {
                uc_Ausgang2.Verzögerung = param_i32_DelayValue;
            }
        }

        /// <summary>
        /// Sets the preference position for the output of the specified channel.
        /// </summary>
        /// <param name="param_i32_OutputVorzugsLage">The preference position for the output.</param>
        /// <param name="param_i16_ChannelNumber">The channel number.</param>
        public void OutputVorzugsLage(int param_i32_OutputVorzugsLage, short param_i16_ChannelNumber)
        {
            if (param_i16_ChannelNumber == 1)
            {
                uc_Ausgang1.Vorzugslage = param_i32_OutputVorzugsLage;
            }
            else
            {
                uc_Ausgang2.Vorzugslage = param_i32_OutputVorzugsLage;
            }
        }

        /// <summary>
        /// Sets the output type for the specified channel.
        /// </summary>
        /// <param name="param_i32_AusgangsArt">The output type.</param>
        /// <param name="param_i16_ChannelNumber">The channel number.</param>
        public void AusgangsArt(int param_i32_AusgangsArt, short param_i16_ChannelNumber)
        {
            // Sets only the child editor's own value. The panel's mode combo and its layout are
            // left untouched; those follow OutputConfiguration.
            if (param_i16_ChannelNumber == 1)
            {
                uc_Ausgang1.AusgangsArt = param_i32_AusgangsArt;
            }
            else
            {
                uc_Ausgang2.AusgangsArt = param_i32_AusgangsArt;
            }
        }

        /// <summary>
        /// Named static labels for the UI elements.
        /// </summary>
        private void NameStaticLabels()
        {
            // When the directory is missing, the combo keeps whatever items it already has, which
            // is none on the first call.
            if (XMLPath != null && Directory.Exists(XMLPath))
            {
                String localizedText = "";
                // The enum member name of the language is the key the XML helper uses to pick the
                // translation.
                String stringSprache = ecs_Language.ToString();
                //Set us to empty
                cb_AusgangsArt.Items.Clear();

                // Name the output configuration output possibilities.
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + @"HauptMenü.XML", "SwitchingOutput_None", stringSprache, out localizedText);
                // The six entries are always added in this fixed order. The SystemLanguage setter
                // depends on that order, because it restores the selection by index after
                // reloading.
                cb_AusgangsArt.Items.Add(localizedText);
                // Selecting the first entry can raise SelectedIndexChanged. During construction
                // the handler is attached, while the SystemLanguage setter detaches it before
                // calling here.
                cb_AusgangsArt.SelectedItem = localizedText;

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + @"HauptMenü.XML", "SwitchingOutput_2_Point", stringSprache, out localizedText);
                cb_AusgangsArt.Items.Add(localizedText);

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + @"HauptMenü.XML", "SwitchingOutput_2_Point_With_Alarm", stringSprache, out localizedText);
                cb_AusgangsArt.Items.Add(localizedText);

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + @"HauptMenü.XML", "SwitchingOutput_3_Point", stringSprache, out localizedText);
                cb_AusgangsArt.Items.Add(localizedText);

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + @"HauptMenü.XML", "AlarmOutput_Common", stringSprache, out localizedText);
                cb_AusgangsArt.Items.Add(localizedText);

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + @"HauptMenü.XML", "AlarmOutput_Seperated", stringSprache, out localizedText);
                cb_AusgangsArt.Items.Add(localizedText);

                // The group box caption comes from the same file, under its own key.
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + @"HauptMenü.XML", "Ausgangseinstellungen", stringSprache, out localizedText);
                gb_Output.Text = localizedText;
            }
        }

        /// <summary>
        /// Initializes the tool tips for the UI elements.
        /// </summary>
        private void InitializeToolTips()
        {
        }

        /// <summary>
        /// Initializes the images for the UI elements.
        /// </summary>
        private void InitializeImages()
        {
        }

        /// <summary>
        ///  The system language.
        /// </summary>
        public Sprache SystemLanguage
        {
            get
            {
                // Returns the current system language.
                return ecs_Language;
            }
            set
            {
                // Detached so that clearing, refilling and re-selecting the combo during a
                // language switch does not raise evh_OutputModeChanged.
                cb_AusgangsArt.SelectedIndexChanged -= cb_AusgangsArt_SelectedIndexChanged;
                // Any exception inside is swallowed, and the handler is reattached after the block
                // in every case, so a failed reload still leaves the combo reporting changes.
                try
                {
                    // -1 stands for no selection, and in that case the index restore below is
                    // skipped.
                    short currentIndex = -1;
                    if (cb_AusgangsArt != null)
                    {
                        currentIndex = (short)cb_AusgangsArt.SelectedIndex;
                    }
                    // Pushed before the comparison below, so the shared SystemInformation and
                    // ErrorReport receive the language even when it has not changed.
                    EASYBUSCommands.SystemInformation.SystemLanguage = value;

                    ErrorReport.LanguageNameInEnglish = value.ToString();

                    // Labels and tool tips are reloaded only for a language that differs from the
                    // stored one.
                    if (this.ecs_Language != value)
                    {
                        this.ecs_Language = value;
                        // Sets the system language.
                        EASYBUSCommands.SystemInformation.SystemLanguage = value;
                        if (XMLPath == "")
                        {
                            XMLPath = GetXMLPath();
                        }
                        NameStaticLabels();
                        InitializeToolTips();
                    }

                    // The children always receive the language, even when it is unchanged, so they
                    // can refresh their own texts.
                    uc_Ausgang1.SystemLanguage = value;
                    uc_Ausgang2.SystemLanguage = value;

                    // Restore the selected index if valid.
                    if (currentIndex >= 0)
                    {
                        // Works because NameStaticLabels always refills the same six entries in
                        // the same order. For example, index 3 stays the 3-point entry in any
                        // language.
                        cb_AusgangsArt.SelectedIndex = currentIndex;
                        cb_AusgangsArt.Text = cb_AusgangsArt.SelectedItem.ToString();
                    }
                }
                catch (Exception)
                {
                }
                // Restore the event handler for ComboBox change
                cb_AusgangsArt.SelectedIndexChanged += cb_AusgangsArt_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// The position of the decimal point.
        /// </summary>
        public Int16 DecimalPointPosition
        {
            get
            {
                // Returns the current decimal point position.
                return uc_Ausgang1.DecimalPointPosition;
            }
            // The getter reads only channel 1, so the setter writes both channels to keep them
            // equal.
            set
            {
                // Sets the decimal point position.
                uc_Ausgang1.DecimalPointPosition = value;
                uc_Ausgang2.DecimalPointPosition = value;
            }
        }

        /// <summary>
        ///  The active output configuration.
        /// </summary>
        public e_GIA20EB_Output OutputConfiguration
        {
            get
            {
                // Returns the current output configuration.
                return priv_OutputConfiguration;
            }
            set
            {
                // Assigning the value already held does nothing, and this includes the field's
                // initial default. The layout is therefore only rebuilt once a differing value is
                // assigned.
                if (priv_OutputConfiguration != value)
                {
                    priv_OutputConfiguration = value;
                    // Get the output configuration
                    String XMLString;
                    // Looks up the localized text by the enum member name, which matches the keys
                    // NameStaticLabels used to fill the combo.
                    XML_Helper_Functions.GetLabelFromXMLFile(XMLPath + @"HauptMenü.XML", value.ToString(), ecs_Language.ToString(), out XMLString);
                    // The combo is updated only when it already has a selection and contains the
                    // translated text. Setting SelectedItem can raise SelectedIndexChanged and so
                    // evh_OutputModeChanged. The layout below is rebuilt either way.
                    if (cb_AusgangsArt.SelectedItem != null)
                    {
                        if (cb_AusgangsArt.Items.Contains(XMLString))
                        {
                            // Sets the combo box for the output configuration.
                            cb_AusgangsArt.SelectedItem = XMLString;
                        }
                    }
                    // Call the function for UI adjustments.
                    ChangeOutputs();
                }
            }
        }

        /// <summary>
        /// Rebuilds the table for priv_OutputConfiguration with the combo in row 0 and the active
        /// editors in rows 1 and 2. Suspend and resume wrap the changes so the table lays out only
        /// once.
        /// </summary>
        private void ChangeOutputs()
        {
            tableLayoutPanel1.SuspendLayout();
            // Editors are removed here and added back only for active channels. GetOutputValues
            // uses their presence in the table to decide whether a channel is active.
            tableLayoutPanel1.Controls.Clear();

            tableLayoutPanel1.Controls.Add(cb_AusgangsArt, 0, 0);

            // Reset on every rebuild. Only the two-point-with-alarm and common-alarm modes set it
            // to 2; every other mode leaves channel 2 with number 0.
            uc_Ausgang2.AusgangsNummer = 0;

            switch (priv_OutputConfiguration)
            {
                // Only the combo remains in the table, so GetOutputValues returns false for both
                // channels. An enum value that matches no case below also ends up with only the
                // combo.
                case e_GIA20EB_Output.SwitchingOutput_None:
                    {
                        uc_Ausgang1.Visible = false;
                        uc_Ausgang2.Visible = false;
                        break;
                    }
                // uc_Ausgang2 is not added back, so it is not shown even though its Visible flag
                // is left as it was.
                case e_GIA20EB_Output.SwitchingOutput_2_Point:
                    {
                        uc_Ausgang1.Visible = true;
                        uc_Ausgang1.Output = e_Output.SwitchingOutput;
                        tableLayoutPanel1.Controls.Add(uc_Ausgang1, 0, 1);
                        break;
                    }
                // Channel 1 switches in row 1 and channel 2 serves as an alarm with number 2 in
                // row 2.
                case e_GIA20EB_Output.SwitchingOutput_2_Point_With_Alarm:
                    {
                        uc_Ausgang1.Visible = true;
                        uc_Ausgang1.Output = e_Output.SwitchingOutput;
                        uc_Ausgang2.Visible = true;
                        uc_Ausgang2.AusgangsNummer = 2;
                        uc_Ausgang2.Output = e_Output.AlarmOutput;
                        tableLayoutPanel1.Controls.Add(uc_Ausgang1, 0, 1);
                        tableLayoutPanel1.Controls.Add(uc_Ausgang2, 0, 2);
                        break;
                    }
                // Both editors are switching outputs, and channel 2 keeps number 0 from the reset
                // above.
                case e_GIA20EB_Output.SwitchingOutput_3_Point:
                    {
                        uc_Ausgang1.Visible = true;
                        uc_Ausgang1.Output = e_Output.SwitchingOutput;
                        uc_Ausgang2.Visible = true;
                        uc_Ausgang2.Output = e_Output.SwitchingOutput;
                        tableLayoutPanel1.Controls.Add(uc_Ausgang1, 0, 1);
                        tableLayoutPanel1.Controls.Add(uc_Ausgang2, 0, 2);
                        break;
                    }
                // Only the second editor is shown, in row 1, as an alarm with number 2. Channel 1
                // is absent from the table, so GetOutputValues reports it as inactive.
                case e_GIA20EB_Output.AlarmOutput_Common:
                    {
                        uc_Ausgang1.Visible = false;
                        uc_Ausgang2.AusgangsNummer = 2;
                        uc_Ausgang2.Output = e_Output.AlarmOutput;
                        uc_Ausgang2.Visible = true;
                        tableLayoutPanel1.Controls.Add(uc_Ausgang2, 0, 1);
                        break;
                    }
                // Laid out like the common alarm, but with number 0 on the second editor. This
                // number is the only difference between the two alarm-only modes in this method.
                case e_GIA20EB_Output.AlarmOutput_Seperated:
                    {
                        uc_Ausgang1.Visible = false;
                        uc_Ausgang2.AusgangsNummer = 0;
                        uc_Ausgang2.Output = e_Output.AlarmOutput;
                        uc_Ausgang2.Visible = true;
                        tableLayoutPanel1.Controls.Add(uc_Ausgang2, 0, 1);
                        break;
                    }
            }
            tableLayoutPanel1.ResumeLayout();
        }

        /// <summary>
        /// The payload is the combo itself plus the value Conversions.GetOutputConfigurationString
        /// maps back from the selected localized text. It uses the same XML file and language that
        /// filled the list.
        /// </summary>
        private void cb_AusgangsArt_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Raise an event
            ComboBox control = (ComboBox)sender;
            Functions.RaiseEvent(this.evh_OutputModeChanged, new object[] { sender, Conversions.GetOutputConfigurationString(control.SelectedItem.ToString(), XMLPath + @"HauptMenü.XML", ecs_Language) });
        }

        /// <summary>
        ///  Raised when the output mode is changed in the combo box.
        /// </summary>
        public event EventHandler evh_OutputModeChanged;
        //Routinen um an den Event CB-Art-Verändert zu kommen

        public event EventHandler evh_EinschaltPunktVerändert;
        //Routinen um an den Event EinschaltPunkt-Verändert zu kommen

        public event EventHandler evh_AusschaltPunktVerändert;
        //Routinen um an den Event AusschaltPunkt-Verändert zu kommen

        public event EventHandler evh_VerzögerungVerändert;
        //Routinen um an den Event Verzögerung-Verändert zu kommen

        public event EventHandler evh_VorzugslageVerändert;
        //Routinen um an den Event Vorzugslage-Verändert zu kommen

        public event EventHandler evh_AusgangsArtVerändert;
        //Routinen um an den Event AusgangsArt-Verändert zu kommen


        /// <summary>
        /// Get the output values of a specific channel.
        /// </summary>
        /// <param name="param_i16_ChannelNumber">The channel number.</param>
        /// <param name="out_Output">The output type.</param>
        /// <param name="out_i32_MaxValue">The maximum output value.</param>
        /// <param name="out_i32_MinValue">The minimum output value.</param>
        /// <param name="out_i32_Verzögerung">The delay value.</param>
        /// <param name="out_i32_Vorzugslage">The preference position.</param>
        /// <param name="out_i32_AusgangsArt">The output type.</param>
        /// <returns>True if successful, false otherwise.</returns>
        public bool GetOutputValues(short param_i16_ChannelNumber, out e_Output out_Output, out Int32 out_i32_MaxValue, out Int32 out_i32_MinValue, out Int32 out_i32_Verzögerung, out Int32 out_i32_Vorzugslage, out Int32 out_i32_AusgangsArt)
        {
            // Every out parameter is given a value up front, because C# requires this on the false
            // paths as well.
            out_i32_MaxValue = 0;
            out_i32_MinValue = 0;
            out_i32_AusgangsArt = 0;
            out_i32_Vorzugslage = 0;
            out_i32_Verzögerung = 0;
            out_Output = e_Output.AlarmOutput;

            // A channel counts only when its editor is currently in the table; the Visible flag is
            // not checked. In the common-alarm mode, channel 1 returns false and channel 2 returns
            // true.
            if (param_i16_ChannelNumber == 1)
            {
                if (tableLayoutPanel1.Controls.Contains(uc_Ausgang1))
                {
                    out_Output = uc_Ausgang1.Output;
                    out_i32_MaxValue = uc_Ausgang1.MaxValue;
                    out_i32_MinValue = uc_Ausgang1.MinValue;
                    out_i32_AusgangsArt = uc_Ausgang1.AusgangsArt;
                    out_i32_Vorzugslage = uc_Ausgang1.Vorzugslage;
                    out_i32_Verzögerung = uc_Ausgang1.Verzögerung;
                    return true;
                }
            }
            else if (param_i16_ChannelNumber == 2)
            {
                if (tableLayoutPanel1.Controls.Contains(uc_Ausgang2))
                {
                    out_Output = uc_Ausgang2.Output;
                    out_i32_MaxValue = uc_Ausgang2.MaxValue;
                    out_i32_MinValue = uc_Ausgang2.MinValue;
                    out_i32_AusgangsArt = uc_Ausgang2.AusgangsArt;
                    out_i32_Vorzugslage = uc_Ausgang2.Vorzugslage;
                    out_i32_Verzögerung = uc_Ausgang2.Verzögerung;
                    return true;
                }
            }
            // Reached for a channel number other than 1 or 2, or for a channel whose editor is not
            // in the current layout.
            return false;
        }

        /// <summary>
        /// Set the output values of a specific channel.
        /// </summary>
        /// <param name="param_i16_ChannelNumber">The channel number.</param>
        /// <param name="param_Output">The output type.</param>
        /// <param name="param_i32_MaxValue">The maximum output value.</param>
        /// <param name="param_i32_MinValue">The minimum output value.</param>
        /// <param name="param_i32_Verzögerung">The delay value.</param>
        /// <param name="param_i32_Vorzugslage">The preference position.</param>
        /// <param name="param_i32_AusgangsArt">The output type.</param>
        /// <returns>True if successful, false otherwise.</returns>
        public bool SetOutputValues(short param_i16_ChannelNumber, e_Output param_Output, Int32 param_i32_MaxValue, Int32 param_i32_MinValue, Int32 param_i32_Verzögerung, Int32 param_i32_Vorzugslage, Int32 param_i32_AusgangsArt)
        {
            // Writes the values whether or not the channel is shown, so they stay in the editor
            // and appear when a later mode adds that editor to the table.
            if (param_i16_ChannelNumber == 1)
            {
                uc_Ausgang1.Output = param_Output;
                uc_Ausgang1.MaxValue = param_i32_MaxValue;
                uc_Ausgang1.MinValue = param_i32_MinValue;
                uc_Ausgang1.AusgangsArt = param_i32_AusgangsArt;
                uc_Ausgang1.Vorzugslage = param_i32_Vorzugslage;
                uc_Ausgang1.Verzögerung = param_i32_Verzögerung;
                return true;
            }
            else if (param_i16_ChannelNumber == 2)
            {
                uc_Ausgang2.Output = param_Output;
                uc_Ausgang2.MaxValue = param_i32_MaxValue;
                uc_Ausgang2.MinValue = param_i32_MinValue;
                uc_Ausgang2.AusgangsArt = param_i32_AusgangsArt;
                uc_Ausgang2.Vorzugslage = param_i32_Vorzugslage;
                uc_Ausgang2.Verzögerung = param_i32_Verzögerung;
                return true;
            }
            // Only channel numbers other than 1 and 2 reach this point. Channels 1 and 2 always
            // return true.
            return false;
        }
        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer container, then lets the base class dispose the child
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.GroupBox gb_Output;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// uc_Ausgang2 is the second channel's editor in the two-channel modes. It is also the only
        /// editor shown in both alarm-only modes.
        /// </summary>
        private uc_AusgangsKonfiguration uc_Ausgang1;
        private uc_AusgangsKonfiguration uc_Ausgang2;
        /// <summary>
        /// The mode selector; its localized items and its position in the table are managed in
        /// code, not by the designer.
        /// </summary>
        private System.Windows.Forms.ComboBox cb_AusgangsArt;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            gb_Output = new GroupBox();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            cb_AusgangsArt = new ComboBox();
            uc_Ausgang1 = new uc_AusgangsKonfiguration();
            uc_Ausgang2 = new uc_AusgangsKonfiguration();
            gb_Output.SuspendLayout();
            SuspendLayout();
            // 
            // gb_Output
            // 
            gb_Output.Controls.Add(tableLayoutPanel1);
            gb_Output.Dock = DockStyle.Fill;
            gb_Output.Location = new System.Drawing.Point(0, 0);
            gb_Output.Name = "gb_Output";
            gb_Output.Size = new System.Drawing.Size(213, 427);
            gb_Output.TabIndex = 0;
            gb_Output.TabStop = false;
            gb_Output.Text = "groupBox1";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.Size = new System.Drawing.Size(207, 408);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // cb_AusgangsArt
            // 
            cb_AusgangsArt.Dock = DockStyle.Fill;
            cb_AusgangsArt.FormattingEnabled = true;
            cb_AusgangsArt.Location = new System.Drawing.Point(220, 3);
            cb_AusgangsArt.Name = "cb_AusgangsArt";
            cb_AusgangsArt.Size = new System.Drawing.Size(212, 21);
            cb_AusgangsArt.TabIndex = 0;
            cb_AusgangsArt.SelectedIndexChanged += cb_AusgangsArt_SelectedIndexChanged;
            // 
            // uc_Ausgang1
            // 
            uc_Ausgang1.AusgangsArt = 0;
            uc_Ausgang1.DecimalPointPosition = ((short)(2));
            uc_Ausgang1.Location = new System.Drawing.Point(3, 28);
            uc_Ausgang1.MaxValue = 0;
            uc_Ausgang1.MinValue = 0;
            uc_Ausgang1.Name = "uc_Ausgang1";
            uc_Ausgang1.Output = e_Output.SwitchingOutput;
            uc_Ausgang1.OutputNumber = 1;
            uc_Ausgang1.Size = new System.Drawing.Size(210, 160);
            uc_Ausgang1.TabIndex = 1;
            uc_Ausgang1.SystemLanguage = ecs_Language;
            uc_Ausgang1.Verzögerung = 0;
            uc_Ausgang1.Vorzugslage = -1;
            // 
            // uc_Ausgang2
            // 
            uc_Ausgang2.AusgangsArt = 0;
            uc_Ausgang2.DecimalPointPosition = ((short)(2));
            uc_Ausgang2.Location = new System.Drawing.Point(220, 28);
            uc_Ausgang2.MaxValue = 0;
            uc_Ausgang2.MinValue = 0;
            uc_Ausgang2.Name = "uc_Ausgang2";
            uc_Ausgang2.Output = e_Output.SwitchingOutput;
            uc_Ausgang2.OutputNumber = 2;
            uc_Ausgang2.Size = new System.Drawing.Size(210, 160);
            uc_Ausgang2.TabIndex = 2;
            uc_Ausgang2.SystemLanguage = ecs_Language;
            uc_Ausgang2.Verzögerung = 0;
            uc_Ausgang2.Vorzugslage = -1;
            // 
            // uc_OutputPanel
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(gb_Output);
            Name = "uc_OutputPanel";
            Size = new Size(213, 427);
            gb_Output.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
