/*
 * A WinForms user control that shows one EBB OUT bus module: a fixed block with address,
 * designator, ID number and version, and below it a table with one row per relay holding its
 * number, an LED state control and a toggle button, plus two check boxes for the module's settings
 * bits. The host must set SetOpenCom and SetCloseCom and then ModuleToShow. That setter reads the
 * relay bit mask to derive the relay count, which builds the table, and then reads the current
 * value to light the LEDs. Every bus exchange sits between an OpenCom and a CloseCom call, and
 * results pass through the static Float, Integer and Priority fields. Captions come from the XML
 * file at XML_Path + "HauptMenü", looked up by key and language. Which captions the table shows
 * depends on the switch-module bit (bit 0) of the module settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EASYBUSCommands;
using XML_Helper;
using EASYBUSModule;
using Display;
using EASYBUSFunctions;

namespace EasyBusElemente {
    /// <summary>
    /// Diese Klasse enthält die Visualisierung eines EB-Bauelementes vom Typ EBB OUT (EASY-BUS-Busmodul)
    /// </summary>
    public partial class uc_vis_EBBOUT : UserControl {
        /// <summary>
        /// Enthält die Anzahl der Ausgabelabels
        /// </summary>
        private Label[] lsar_RelaisNumber;
        /// <summary>
        /// Enthält die Tabellenüberschriften-Labels
        /// </summary>
        private Label[] lsar_RelayTableCaption;
        /// <summary>
        /// Enthält die TableLayoutPanel-Objekte zur Darstellung der Tabelle
        /// </summary>
        private TableLayoutPanel tlp_Relays;
        /// <summary>
        /// Enthält die Anzahl der Schaltbuttons
        /// </summary>
        private Button[] bar_ToggleRelayState;
        /// <summary>
        /// Enthält die Anzahl der Status-Labels
        /// </summary>
        private Label[] lar_ActualRelayState;
        /// <summary>
        /// Enthält die Anzahl der Status-Labels
        /// </summary>
        private Label[] lar_RelayStateInError;
        /// <summary>
        /// Enthält die Anzahl der LED-User-Controls
        /// </summary>
        private uc_RelayState[] RelayState;

        /// <summary>
        /// Static, so every instance of this control shares these fields; Functions.Transmit fills
        /// them by ref, and Float carries the relay bit mask or the relay value from one call to
        /// the next.
        /// </summary>
        private static short Priority;
        /// <summary>
        /// Receives the integer result of Functions.Transmit by ref; shared by all instances like
        /// the other static fields.
        /// </summary>
        private static int Integer;
        /// <summary>
        /// Holds the bit mask from GetRelayBits or the relay value from GetValue, and in
        /// Toggle_Click also the new value sent with ToggleState.
        /// </summary>
        private static double Float;
        /// <summary>
        /// Backing field of the Error property; holds the status of the latest bus call only,
        /// because every assignment overwrites it.
        /// </summary>
        private static short ErrorCode;
        /// <summary>
        /// Backing field of RelaisAnzahl; it starts at 0, so the first value of 2 or more counts as
        /// a change and builds the relay table.
        /// </summary>
        private short _i16_RelaisAnzahl;
        /// <summary>
        /// Backing delegate of evh_ChangeSize; its add and remove accessors swap it with
        /// compare-exchange, and the RelaisAnzahl setter raises it after the table has been built.
        /// </summary>
        private EventHandler evh_ChangeSize_var;
        /// <summary>
        /// Enthält die Methode zum Öffnen der COM-Schnitstelle
        /// </summary>
        /// <returns>0: OK; ungleich 0: Fehler</returns>
        private dlg_OpenCom OpenCom;
        /// <summary>
        /// Supplied by the host through SetOpenCom; a return of 0 means success, and it must be set
        /// before ModuleToShow, which calls it without a null check.
        /// </summary>
        public delegate short dlg_OpenCom();
        /// <summary>
        /// Enthält die Methode zum Schließen der COM-Schnitstelle
        /// </summary>
        /// <returns>0: OK; ungleich 0: Fehler</returns>
        private dlg_CloseCom CloseCom;
        /// <summary>
        /// Supplied through SetCloseCom and called after each group of bus calls to release the
        /// interface again.
        /// </summary>
        public delegate short dlg_CloseCom();

        /// <summary>
        /// XML-Speicherort
        /// </summary>
        private String str_XML_Path;
        /// <summary>
        /// Backing field of SystemLanguage; str_Language turns it into the enum name that serves as
        /// the language key for every XML lookup.
        /// </summary>
        private Sprache _u_Language;
        // Speichert das Modul
        private cl_Module Modul;
        /// <summary>
        /// Speichert die Adresse des Moduls
        /// </summary>
        private short _i16_ModuleAddress;


        /// <summary>
        /// Konstruktor zur Erzeugung des User-Controls
        /// </summary>
        public uc_vis_EBBOUT() : base() {
            // damit die Visual-Deklarationen
            // im Sourcecode auch bearbeitet werden
            InitializeComponent();
            // neue initialisieren
            InitializeComponents();
            // Assigned to the field directly, so the XML_Path setter and its label lookup do not
            // run here; the SystemLanguage setter on the next line then localizes the labels from
            // this folder.
            str_XML_Path = @"E:\C++ Dateien\EBK\EasybusKonfigurator\EasybusKonfigurator\bin\Debug\";
            // No module is loaded yet and RelaisAnzahl is 0, so this only runs NameStaticLabels,
            // which fills the static captions and the alarm-mode table captions.
            SystemLanguage = Sprache.DE;

            // Caps the address display at 239.
            da_Address.MaxValue = 239;
            // Stays null until ModuleToShow is set; several handlers read Modul.Address without
            // checking, so they assume a module has been shown.
            Modul = null;
        }

        /// <summary>
        /// Funktion zum Initialisieren der LEDs
        /// </summary>
        /// <param name="_FloatValue">Wert, der vom Modul gelesen wird</param>
        private void InitializeLEDs(double _FloatValue) {
            // Convert.ToInt16 rounds the double to the nearest whole number and throws
            // OverflowException for values outside the short range.
            short i16_Ergebnis = Convert.ToInt16(_FloatValue);

            // Bit i of the value drives LED i. For value 5 (binary 101), relays 0 and 2 show on
            // and relay 1 shows off.
            for(short i = 0; i < RelaisAnzahl; i++) {
                // 2 to the power i is the mask for relay i: 1, 2, 4, 8 and so on.
                short i16_Potenz = (short)Math.Pow(2, i);
                bool bitset = ((i16_Ergebnis & i16_Potenz) != 0);

                // RelayState has RelaisAnzahl entries only after the table was built, so this must
                // run after the relay count has been set.
                RelayState[i].LED = bitset;


            }
        }
        /// <summary>
        /// Initialisieren aller Objekte
        /// Diese Funktion wird beim Starten des UserControls aufgerufen
        /// </summary>
        private void InitializeComponents() {// initialisieren der Arrays
            // Every relay array starts out empty; the RelaisAnzahl setter calls this method again
            // before each rebuild and then grows the arrays one slot per relay.
            lsar_RelaisNumber = new Label[0];
            // Only caption indices 0 to 2 are placed in the table and given text by
            // Name_ModuleArt_Labels.
            lsar_RelayTableCaption = new Label[4];
            lar_ActualRelayState = new Label[0];
            lar_RelayStateInError = new Label[0];
            bar_ToggleRelayState = new Button[0];
            RelayState = new uc_RelayState[0];
            //Tabelle initialisieren
            tlp_Relays = new TableLayoutPanel();
            // A new panel is created on each call and stays hidden until the RelaisAnzahl setter
            // fills it and adds it to the relay tab page.
            tlp_Relays.Location = new System.Drawing.Point(5, 35);
            tlp_Relays.AutoSize = false;
            tlp_Relays.Visible = false;
            //ab hier wird alle nicht-global relevanten Controls neu angelegt
            for(short i = 0; i < lsar_RelayTableCaption.Length; i++) {
                // Captions get their font and alignment here; their text comes later from
                // Name_ModuleArt_Labels.
                lsar_RelayTableCaption[i] = new Label();

                lsar_RelayTableCaption[i].AutoSize = true;
                lsar_RelayTableCaption[i].Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                lsar_RelayTableCaption[i].Name = "lsar_RelayTableCaption" + i.ToString();
                lsar_RelayTableCaption[i].TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            }
        }

        /// <summary>
        /// Enthält den vom Modul gelesenen Fehlercode
        /// </summary>
        private static short Error {
            // Static like ErrorCode, so a status written by one instance is the status seen by all
            // of them.
            get { return ErrorCode; }
            set { ErrorCode = value; }
        }

        /// <summary>
        /// Enthält die ID-Nummer des Moduls
        /// </summary>
        public int IDNumber {
            // Returns 0 while no module has been shown.
            get {
                if(Modul != null)
                    return Modul.ID_Number;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Enthält die Anzahl der Relais
        /// Beim Setzen wird die Tabelle automatisch initialisiert
        /// </summary>
        private short RelaisAnzahl {
            get { return _i16_RelaisAnzahl; }
            // The table is rebuilt only when the value changes and is 2 or more; a new value of 0
            // or 1 is just stored, and the old table stays in place.
            set {
                if(value != _i16_RelaisAnzahl) {
                    // Made visible on every change, including the first one from ModuleToShow.
                    gb_ModuleInformation.Visible = true;
                    _i16_RelaisAnzahl = value;
                    if(_i16_RelaisAnzahl >= 2) {
                        // Dereferences Modul, so this setter may only receive a new value after
                        // Modul has been assigned, as ModuleToShow and
                        // cb_AlarmModule_CheckedChanged do.
                        if(Modul.ModuleType == "EBB-OUT") {
                            l_ModuleType.Text = "EBB " + RelaisAnzahl.ToString() + " OUT";
                        }
                        // The old panel is disposed together with the controls it holds, and
                        // InitializeComponents then makes a fresh hidden panel and empty arrays,
                        // so a rebuild never keeps the rows of the previous count.
                        tlp_Relays.Dispose();
                        InitializeComponents();
                        // The three columns hold the relay number, the LED control and the toggle
                        // button.
                        tlp_Relays.ColumnCount = 3;
                        // Each of the three columns gets 100 / 3, about 33.3 percent.
                        float fl2_Relativ2 = 100f / tlp_Relays.ColumnCount;
                        for(short j = 0; j < tlp_Relays.ColumnCount; j++) {
                            tlp_ModuleInformation.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, fl2_Relativ2));
                        }

                        // One caption row, one row per relay and one more: 4 relays give 6 rows,
                        // and each percentage is 100 / 6, about 16.7.
                        tlp_Relays.RowCount = (RelaisAnzahl + 2);
                        float fl1_Relativ = 100f / (RelaisAnzahl + 2);
                        for(short j = 0; j < RelaisAnzahl; j++) {
                            tlp_ModuleInformation.RowStyles.Add(new RowStyle(SizeType.Percent, fl1_Relativ));
                        }

                        tlp_Relays.Visible = true;
                        // Row 0 holds the three column captions.
                        for(short j = 0; j < tlp_Relays.ColumnCount; j++) {
                            tlp_Relays.Controls.Add(lsar_RelayTableCaption[j], j, 0);
                        }

                        // Relay i goes into row i + 1, below the captions; each pass grows the
                        // arrays by one slot, so when the loop ends their length equals
                        // RelaisAnzahl.
                        for(short i16_CounterRelays = 0; i16_CounterRelays < RelaisAnzahl; i16_CounterRelays++) {
                            Array.Resize(ref lsar_RelaisNumber, i16_CounterRelays + 1);
                            Array.Resize(ref RelayState, i16_CounterRelays + 1);
                            Array.Resize(ref lar_RelayStateInError, i16_CounterRelays + 1);
                            Array.Resize(ref bar_ToggleRelayState, i16_CounterRelays + 1);

                            lsar_RelaisNumber[i16_CounterRelays] = new Label();
                            RelayState[i16_CounterRelays] = new uc_RelayState();
                            lar_RelayStateInError[i16_CounterRelays] = new Label();
                            bar_ToggleRelayState[i16_CounterRelays] = new Button();

                            // The shown number counts from 1, so relay index 0 reads "1".
                            lsar_RelaisNumber[i16_CounterRelays].Text = (i16_CounterRelays + 1).ToString();
                            lsar_RelaisNumber[i16_CounterRelays].AutoSize = true;
                            lsar_RelaisNumber[i16_CounterRelays].Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                            lsar_RelaisNumber[i16_CounterRelays].Name = "ls_RelayNumber" + lsar_RelaisNumber[i16_CounterRelays].Text;
                            lsar_RelaisNumber[i16_CounterRelays].TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

                            lar_RelayStateInError[i16_CounterRelays].Text = (i16_CounterRelays + 1).ToString();
                            lar_RelayStateInError[i16_CounterRelays].AutoSize = true;
                            lar_RelayStateInError[i16_CounterRelays].Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                            lar_RelayStateInError[i16_CounterRelays].Name = "l_RelayStateInError" + i16_CounterRelays.ToString();
                            lar_RelayStateInError[i16_CounterRelays].TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

                            bar_ToggleRelayState[i16_CounterRelays].Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                            String str1;
                            // Each button's caption is looked up again from the XML file under the
                            // key "Toggle".
                            XML_Helper_Functions.GetLabelFromXMLFile((XML_Path + "HauptMenü"), "Toggle", str_Language, out str1);
                            bar_ToggleRelayState[i16_CounterRelays].Text = str1;
                            // The name ends with the zero-based relay index; Toggle_Click strips
                            // the prefix and parses that index, so the prefix and this suffix must
                            // stay in step.
                            bar_ToggleRelayState[i16_CounterRelays].Name = "bar_ToggleRelayState" + i16_CounterRelays.ToString();

                            tlp_Relays.Controls.Add(lsar_RelaisNumber[i16_CounterRelays], 0, i16_CounterRelays + 1);
                            tlp_Relays.Controls.Add(RelayState[i16_CounterRelays], 1, i16_CounterRelays + 1);
                            tlp_Relays.Controls.Add(bar_ToggleRelayState[i16_CounterRelays], 2, i16_CounterRelays + 1);

                            lsar_RelaisNumber[i16_CounterRelays].Dock = DockStyle.Fill;
                            RelayState[i16_CounterRelays].Dock = DockStyle.None;
                            lar_RelayStateInError[i16_CounterRelays].Dock = DockStyle.Fill;
                            bar_ToggleRelayState[i16_CounterRelays].Dock = DockStyle.Fill;

                            lsar_RelaisNumber[i16_CounterRelays].Visible = true;
                            RelayState[i16_CounterRelays].Visible = true;
                            // Each LED control receives the XML folder so that it can look up its
                            // own captions.
                            RelayState[i16_CounterRelays].XML_Path = XML_Path;
                            lar_RelayStateInError[i16_CounterRelays].Visible = true;
                            bar_ToggleRelayState[i16_CounterRelays].Visible = true;
                            // Every button shares one handler, which tells the relays apart only
                            // by the button's name.
                            bar_ToggleRelayState[i16_CounterRelays].Click += new EventHandler(Toggle_Click);
                        }
                        tlp_Relays.Dock = DockStyle.Fill;

                        this.AutoSize = true;
                        // A first height estimate, made while the panel is not yet on the tab
                        // page; it is replaced further down.
                        this.Height = gb_ModuleInformation.Height + tp_RelayInformation.Height + 77;

                        // Height of the relay tab page plus the panel's own height and top margin;
                        // it sizes the tab control until the final height is worked out below.
                        int i16_Height = tp_RelayInformation.PreferredSize.Height +
                                         tlp_Relays.Height + tlp_Relays.Margin.Top;
                        tc_ModuleSettings.AutoSize = false;
                        tc_ModuleSettings.Height = i16_Height;
                        tp_RelayInformation.Controls.Add(tlp_Relays);
                        tlp_Relays.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;

                        // Tells listeners that the size has changed; the sender they receive is an
                        // object array, as RaiseEvent builds it.
                        RaiseEvent(evh_ChangeSize_var, null, null);

                        // The final height is summed per row, from each button's height plus the
                        // panel's top and bottom margins. With 4 buttons 23 px high and 3 px
                        // margins, that is 4 × 29 = 116, plus 53 below, 169.
                        i16_Height = 0;
                        foreach(Button bTmp in bar_ToggleRelayState) {
                            i16_Height += bTmp.Height;
                            i16_Height += tlp_Relays.Margin.Top + tlp_Relays.Margin.Bottom;
                        }

                        tc_ModuleSettings.Height = i16_Height +
                                             53;
                        // AutoSize is switched off again so that the height set next stays fixed:
                        // tab control, group box and this control's margins.
                        this.AutoSize = false;
                        this.Height = tc_ModuleSettings.Height +
                                             gb_ModuleInformation.Height +
                                             this.Margin.Top +
                                             this.Margin.Bottom;
                    }
                }

                // Runs on every assignment, even without a rebuild, and passes the language to the
                // first RelaisAnzahl LED controls.
                for(short j = 0; j < RelaisAnzahl; j++) { RelayState[j].SystemLanguage = _u_Language; }
            }
        }

        /// <summary>
        /// Event welches gefeuert werden soll, wenn sich die Größe verändert
        /// </summary>
        public event EventHandler evh_ChangeSize {
            // Lock-free add: read the current delegate, combine it with the new handler, and store
            // the result only if nobody has changed the field meanwhile; otherwise retry with the
            // value just read.
            add {
                EventHandler eh_Handler2;
                EventHandler eh_Handler1 = this.evh_ChangeSize_var;
                do {
                    eh_Handler2 = eh_Handler1;
                    EventHandler eh_Handler3 = (EventHandler)Delegate.Combine(eh_Handler2, value);
                    eh_Handler1 = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.evh_ChangeSize_var, eh_Handler3, eh_Handler2);
                } while(eh_Handler1 != eh_Handler2);
            }
            // Same retry loop as add, but removes the handler with Delegate.Remove.
            remove {
                EventHandler eh_Handler2;
                EventHandler eh_Handler1 = this.evh_ChangeSize_var;
                do {
                    eh_Handler2 = eh_Handler1;
                    EventHandler eh_Handler3 = (EventHandler)Delegate.Remove(eh_Handler2, value);
                    eh_Handler1 = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.evh_ChangeSize_var, eh_Handler3, eh_Handler2);
                } while(eh_Handler1 != eh_Handler2);
            }
        }

        /// <summary>
        /// Optimale Breite des UserControls
        /// </summary>
        public int GetOptimalWidth {
            // A fixed width of 430 that does not depend on the relay count.
            get { return 430; }
        }

        /// <summary>
        /// Optimale Höhe des UserControls
        /// </summary>
        public int GetOptimalHeight {
            get {
                // Adds up the group box's height, top and margin, the preferred heights of the
                // relay panel and the tab control, and the margins.
                return gb_ModuleInformation.Height + gb_ModuleInformation.Top +
                       gb_ModuleInformation.Margin.Top + tlp_Relays.PreferredSize.Height +
                       tc_ModuleSettings.PreferredSize.Height  +
                       tc_ModuleSettings.Margin.Top + this.Margin.Top + this.Margin.Bottom;
            }
        }
        /// <summary>
        /// Methode zum Setzen der OpenCOM-Funktion
        /// </summary>
        public dlg_OpenCom SetOpenCom {
            // Write-only; ModuleToShow and the bus handlers call the stored delegate, so it must
            // be set first.
            set { OpenCom = value; }
        }

        /// <summary>
        /// Methode zum Setzen der CloseCOM-Funktion
        /// </summary>
        public dlg_CloseCom SetCloseCom {
            // Write-only; paired with SetOpenCom and called after each group of bus calls.
            set { CloseCom = value; }
        }
        /// <summary>
        /// XML-Speicherort
        /// </summary>
        public String XML_Path {
            get { return str_XML_Path; }
            // Setting the folder relocalizes all static labels at once, and through
            // Name_ModuleArt_Labels it may also read the module settings over the bus.
            set {
                str_XML_Path = value;
                NameStaticLabels(); 
            }
        }
        private string str_Language {
            // The enum name, for example "DE" for Sprache.DE, is the language key passed to
            // GetLabelFromXMLFile.
            get { return _u_Language.ToString(); }
        }

        /// <summary>
        /// Gewählte Sprache
        /// </summary>
        public Sprache SystemLanguage {
            get { return _u_Language; }
            // Passes the language on to the module and to the existing LED controls, then reloads
            // every caption.
            set {
                _u_Language = value;
                if(Modul != null) {
                    Modul.SystemLanguage = value;
                }
                for(short i = 0; i < RelaisAnzahl; i++) { RelayState[i].SystemLanguage = value; }
                NameStaticLabels();
            }
        }

        private string _str_LabelText_ModuleType {
            get { return ls_ModuleType.Text; }
            set { ls_ModuleType.Text = value; }
        }

        private string _str_LabelText_ModuleDesignator {
            get { return ls_ModuleDesignator.Text; }
            set { ls_ModuleDesignator.Text = value; }
        }

        private string _str_LabelText_ModuleVersion {
            get { return ls_ModuleVersion.Text; }
            set { ls_ModuleVersion.Text = value; }
        }

        private string _str_LabelText_ModuleIDNumber {
            get { return ls_ModuleIDNumber.Text; }
            set { ls_ModuleIDNumber.Text = value; }
        }

        private string _str_LabelText_ModuleAddress {
            get { return ls_ModuleAddress.Text; }
            set { ls_ModuleAddress.Text = value; }
        }

        private string _str_LabelText_ModuleInformation {
            get { return gb_ModuleInformation.Text; }
            set { gb_ModuleInformation.Text = value; }
        }

        /// <summary>
        /// Die Versionsnummer des verbundenen Modul
        /// </summary>
        public double VersionNumber {
            get {
                try {
                    // Parsed with the invariant culture, so "1.50" reads as 1.5; any text that
                    // does not parse, such as the designer placeholder, yields 0.
                    return Convert.ToDouble(l_ModuleVersion.Text.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }
                catch {
                    return 0;
                }
            }
            set {
                // Formatted with the current culture and any comma then swapped for a dot, so 1.5
                // always shows as "1.50"; the label is made visible for positive values only and
                // is never hidden here.
                l_ModuleVersion.Text = value.ToString("0.00").Replace(",", ".");
                if(value > 0) {
                    l_ModuleVersion.Visible = true;
                }
            }
        }

        /// <summary>
        /// Das Modul welches vom Control aus gesteuert werden soll
        /// </summary>
        public cl_Module ModuleToShow {
            // A null value is ignored. Otherwise the module is stored first, because the
            // RelaisAnzahl setter further down reads Modul.ModuleType.
            set {
                if(value != null) {
                    this.Modul = value;
                    da_Address.Value = Modul.Address;
                    mtb_DeviceDesignator.Text = Modul.ModuleName;
                    // Called without a null check; SetOpenCom must have been set before this
                    // point.
                    OpenCom();
                    l_ModuleIDNumber.Text = EASYBUSFunctions.Conversions.GetIDNumberAsString(Modul.ID_Number);
                    // The stored version is in tenths, so 15 shows as "1.50".
                    l_ModuleVersion.Text = (Modul.ModuleVersion / 10.0).ToString("0.00").Replace(",", ".");
                    // GetRelayBits puts a bit mask into Float with one bit set for each relay.
                    Functions.Transmit(Modul.Address, EBTransmitFunktion.GetRelayBits, ref Priority, ref Float, ref Integer);
                    // The relay count is the floor of log2(mask + 1): mask 15 gives log2(16) = 4
                    // relays, mask 7 gives 3, and mask 14 gives 3.9, truncated to 3.
                    RelaisAnzahl = (short)(Math.Log(Float + 1, 2));
                    // The interface is closed first because Name_ModuleArt_Labels opens and closes
                    // it itself.
                    CloseCom();
                    Name_ModuleArt_Labels();
                    OpenCom();
                    // GetValue puts the current relay states into Float as a bit mask, which
                    // InitializeLEDs splits bit by bit.
                    Functions.Transmit(Modul.Address, EBTransmitFunktion.GetValue, ref Priority, ref Float, ref Integer);
                    InitializeLEDs(Float);
                    CloseCom();
                    Name_ModuleArt_Labels();
                    // Shows the module information block, which the designer leaves hidden.
                    ShowElementsAndNames(true);
                }
            }
        }

        private void Toggle_Click(object sender, EventArgs e) {
            Button pb = (Button)sender;
            // Recovers the relay index from the button name, so "bar_ToggleRelayState2" gives 2.
            short i16_Deklaration = Convert.ToInt16(pb.Name.Replace("bar_ToggleRelayState", ""));
            // Each assignment to Error overwrites the previous status, so only the result of the
            // last call remains.
            Error = OpenCom();
            Error = Functions.Transmit(Modul.Address, EBTransmitFunktion.GetValue, ref Priority, ref Float, ref Integer);
            // Flips the relay's bit in the value just read. With Float 5 and index 1, 5 & 2 = 0,
            // so Float becomes 7; with index 2, 5 & 4 = 4, so it becomes 1.
            short i16_Test = (short)((short)Float & (short)Math.Pow(2, i16_Deklaration));
            if(i16_Test == 0) {
                Float = Float + Math.Pow(2, i16_Deklaration);
            }
            else {
                Float = Float - Math.Pow(2, i16_Deklaration);
            }

            // Sends the changed value with ToggleState and then reads the value back.
            Error = Functions.Transmit(Modul.Address, EBTransmitFunktion.ToggleState, ref Priority, ref Float, ref Integer);
            Error = Functions.Transmit(Modul.Address, EBTransmitFunktion.GetValue, ref Priority, ref Float, ref Integer);
            Error = CloseCom();

            // The LED shows the bit from the read-back value, not the value that was sent, so it
            // reflects what the module reports.
            RelayState[i16_Deklaration].LED = !(((short)Float & (short)(Math.Pow(2, i16_Deklaration))) == 0);
        }

        /// <summary>
        /// Methode zum Anzeigen oder Verstecken der Namen sowie der Label
        /// </summary>
        /// <param name="trueorfalse">Gibt an, ob die Anzeigen versteckt werden sollen (false) oder angezeigen (true)</param>
        public void ShowElementsAndNames(bool trueorfalse) {
            // Shows or hides the group box and the table inside it together.
            gb_ModuleInformation.Visible = trueorfalse;
            tlp_ModuleInformation.Visible = trueorfalse;
        }

        /// <summary>
        /// Namen der Statischen Labels setzen, anhand der Sprache
        /// </summary>
        private void NameStaticLabels() {
            // Without a folder no caption is loaded, and the labels keep the text they already
            // have.
            if(XML_Path != null) {
                string str;

                // Each lookup reads the file XML_Path + "HauptMenü" with a key and the current
                // language and writes the result into the matching caption.
                XML_Helper_Functions.GetLabelFromXMLFile((XML_Path + "HauptMenü"), "ModulTyp", str_Language, out str);
                _str_LabelText_ModuleType = str;

                XML_Helper_Functions.GetLabelFromXMLFile((XML_Path + "HauptMenü"), "ModulBezeichner", str_Language, out str);
                _str_LabelText_ModuleDesignator = str;

                XML_Helper_Functions.GetLabelFromXMLFile((XML_Path + "HauptMenü"), "Version", str_Language, out str);
                _str_LabelText_ModuleVersion = str;

                XML_Helper_Functions.GetLabelFromXMLFile((XML_Path + "HauptMenü"), "IDNummer", str_Language, out str);
                _str_LabelText_ModuleIDNumber = str;

                XML_Helper_Functions.GetLabelFromXMLFile((XML_Path + "HauptMenü"), "Adresse", str_Language, out str);
                _str_LabelText_ModuleAddress = str;

                XML_Helper_Functions.GetLabelFromXMLFile((XML_Path + "HauptMenü"), "ModuleInformationBoxName", str_Language, out str);
                _str_LabelText_ModuleInformation = str;

                XML_Helper_Functions.GetLabelFromXMLFile((XML_Path + "HauptMenü"), "Schaltmodul", str_Language, out str);
                cb_SchaltModul.Text = str;

                XML_Helper_Functions.GetLabelFromXMLFile((XML_Path + "HauptMenü"), "ModulFlags", str_Language, out str);
                tp_ModuleFlags.Text = str;

                XML_Helper_Functions.GetLabelFromXMLFile((XML_Path + "HauptMenü"), "InvertRelays", str_Language, out str);
                cb_InvertRelais.Text = str;


                // Finishes with the captions that depend on the module mode; when a module and
                // OpenCom are set, this also reads the module settings over the bus.
                Name_ModuleArt_Labels();
            }
        }
        /// <summary>
        /// Methode zur Benennung modulartspezifische Bezeichner
        /// </summary>
        private void Name_ModuleArt_Labels() {
            // zunächst ermitteln, ober Alarmausgabe
            if(OpenCom != null && Modul != null) {
                // Reads the settings only when a module is loaded and OpenCom has been set;
                // otherwise the check boxes keep their state.
                Error = OpenCom();

                int i32_Settings = 0;
                // The settings word holds the switch-module flag in bit 0 and the relay-invert
                // flag in bit 1.
                Error = EBBOUT_SpecialFunctions.GetModuleSettings(out i32_Settings,Modul.Address);

                // Closed before the check boxes are set, because their CheckedChanged handlers
                // open the interface on their own.
                Error = CloseCom();

                // Setting Checked raises CheckedChanged only when the value really changes; in
                // that case the handler writes the settings back and rebuilds the captions.
                if(NeedfulThings.Conversions.IsBitSet(i32_Settings, 0)) {
                    cb_SchaltModul.Checked = true;
                }
                else {
                    cb_SchaltModul.Checked = false;
                }
                //Invertierung ermitteln
                if(NeedfulThings.Conversions.IsBitSet(i32_Settings, 1)) {
                    // Bit 1 of the settings word decides the invert check box in the same way as
                    // bit 0 decides the switch-module box.
                    cb_InvertRelais.Checked = true;
                }
                else {
                    cb_InvertRelais.Checked = false;
                }
            }
            // The table captions depend on the mode read above, so they are set only after the
            // check boxes are in their final state.
            if(XML_Path != null) {
                string str;

                
                // Caption 1 heads the LED column and caption 2 heads the button column.
                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "ActualState", str_Language, out str);
                lsar_RelayTableCaption[1].Text = str;

                // This "Toggle" text also becomes every button's caption in the loops below.
                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "Toggle", str_Language, out str);
                lsar_RelayTableCaption[2].Text = str;

                // Switch mode numbers the rows from 1 and names the module "EBB n OUT", for
                // example "EBB 4 OUT"; the early return keeps the alarm branch from running.
                if(cb_SchaltModul.Checked) {
                    for(short i16_Counter = 0; i16_Counter < RelaisAnzahl; i16_Counter++) {
                        bar_ToggleRelayState[i16_Counter].Text = str;
                        lsar_RelaisNumber[i16_Counter].Text = (i16_Counter + 1).ToString();
                    }
                    XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "Schaltausgang", str_Language, out str);
                    tp_RelayInformation.Text = str;
                    XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "Number", str_Language, out str);
                    lsar_RelayTableCaption[0].Text = str;
                    l_ModuleType.Text = "EBB " + RelaisAnzahl.ToString() + " OUT";
                    return;
                }

                // Alarm mode is reached when the switch-module box is unchecked.
                if(!cb_SchaltModul.Checked) {
                    for(short i16_Counter = 0; i16_Counter < RelaisAnzahl; i16_Counter++) {
                        bar_ToggleRelayState[i16_Counter].Text = str;
                    }
                    // With at least four relays, rows 0 to 3 get the captions looked up under
                    // "Allgemein", "Min", "Max" and "TransmissionError" instead of numbers.
                    if(RelaisAnzahl >= 4) {
                        XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "Allgemein", str_Language, out str);
                        lsar_RelaisNumber[0].Text = str;
                        XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "Min", str_Language, out str);
                        lsar_RelaisNumber[1].Text = str;
                        XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "Max", str_Language, out str);
                        lsar_RelaisNumber[2].Text = str;
                        XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "TransmissionError", str_Language, out str);
                        lsar_RelaisNumber[3].Text = str;
                    }
                    XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "AlarmAusgabe", str_Language, out str);
                    tp_RelayInformation.Text = str;
                    XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", "Alarm", str_Language, out str);
                    lsar_RelayTableCaption[0].Text = str;
                    // In alarm mode the type label shows no relay count.
                    l_ModuleType.Text = "EBB OUT";
                    return;
                }
            }
        }
        /// <summary>
        /// Methode zur Übernahme des Gerätebezeichners nach dem Verlassen des Textfeldes
        /// </summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">Event-Argumente</param>
        private void mtb_DeviceDesignator_Leave(object sender, EventArgs e) {
            // Cuts the text down to 16 characters, matching the limit the KeyPress handler
            // applies.
            if(mtb_DeviceDesignator.Text.Length > 16) {
                mtb_DeviceDesignator.Text = mtb_DeviceDesignator.Text.Remove(16);
            }
            // The bus is used only when the name differs from the module's; this handler reads
            // Modul without checking for null.
            if(mtb_DeviceDesignator.Text != Modul.ModuleName) {
                OpenCom();
                Modul._ModuleName.Value = mtb_DeviceDesignator.Text;
                // Writes the name to the module at its address; the next line shows the module's
                // name as it stands after the write.
                Modul._ModuleName.SetValueViaEasyBus(Modul.Address);
                mtb_DeviceDesignator.Text = Modul.ModuleName;
                // Listeners receive an object array as sender holding the ID number, the new name,
                // the event delegate and null.
                RaiseEvent(evh_ModuleNameChanged, Modul.ID_Number, Modul.ModuleName);
                CloseCom();
            }
        }
        /// <summary>
        /// Methode zum Prüfen, ob weniger als 16 Zeichen im Tesfeld stehen
        /// </summary>
        /// <param name="sender">Textbox</param>
        /// <param name="e">Event-Argumente</param>
        private void mtb_DeviceDesignator_KeyPress(object sender, KeyPressEventArgs e) {
            // Enter commits the name at once, as if the field had been left.
            if(e.KeyChar == '\r') {
                mtb_DeviceDesignator_Leave(sender, EventArgs.Empty);
            }
            // At 16 characters or more, every key except backspace (code 8) is swallowed by
            // setting KeyChar to '\0'.
            if((mtb_DeviceDesignator.Text.Length >= 16) && (e.KeyChar != 8)) {
                e.KeyChar = '\0';
            }
        }
        /// <summary>
        /// Methode zur Übernahme der Gerätebezeichner nach dem Verlassen des Textfeldes
        /// </summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">Event-Argumente</param>
        private void da_Address_Leave(object sender, EventArgs e) {
            // Compares the shown text with the module's address as a string; if the user typed 12
            // while the module sits at 10, the change event is raised.
            if(da_Address.Text != Modul.Address.ToString()) {
                ModuleAddressChanged();
            }
        }
        /// <summary>
        /// Event wird aufgerufen, wenn sich die Adresse des Moduls geändert hat
        /// </summary>
        public event EventHandler ev_ModuleAddressChanged;
        /// <summary>
        /// Event wird aufgerufen, wenn sich der Name des Moduls geändert hat
        /// </summary>
        public event EventHandler evh_ModuleNameChanged;

        /// <summary>
        /// Dieses Ereignis wird aufgerufen
        /// </summary>
        /// <param name="e">Das Ereignis, welches gefeuert werden soll</param>
        private void RaiseEvent(EventHandler e, Object FirstParameter, Object SecondParameter) {
            // Listeners get their data packed into the sender as an object array; the EventArgs
            // they receive are null.
            Object[] evArgsArray = new Object[] { FirstParameter, SecondParameter, e, null };

            EventHandler temp = e;
            if(temp != null) {
                temp(evArgsArray, null);
                // Lets pending window messages run after the listeners return, before the caller
                // goes on.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Methode zur Auslösung des Ereignisses, wenn sich die Adresse geändert hat
        /// </summary>
        private void ModuleAddressChanged() {
            // Sender layout for listeners: ID number, old address, the newly typed text and this
            // control's name.
            object[] oParameters = new object[4];
            oParameters[0] = Modul.ID_Number;
            oParameters[1] = Modul.Address;
            oParameters[2] = da_Address.Text;
            oParameters[3] = this.Name;
            EventHandler eh_Temp = ev_ModuleAddressChanged;
            if(eh_Temp != null) {
                eh_Temp(oParameters, null);
                Application.DoEvents();
            }
            // Leave is detached so that resetting the text cannot raise the change again.
            da_Address.Leave -= new EventHandler(da_Address_Leave);
            Application.DoEvents();
            Application.DoEvents();
            // Shows Modul.Address as it stands after the listeners have run.
            da_Address.Text = Modul.Address.ToString();
            da_Address.Leave += new EventHandler(da_Address_Leave);
        }
        /// <summary>
        /// Methode zum Updaten der Captions
        /// </summary>
        /// <param name="sender">Das Objekt welches aufruft</param>
        /// <param name="e">Die gesendeten Argumente</param>
        private void p_Background_VisibleChanged(object sender, EventArgs e) {
            // Refreshes the mode-dependent captions, which also reads the module settings when a
            // module is loaded.
            Name_ModuleArt_Labels();
        }

        /// <summary>
        /// Methode zum Aufruf, wenn sich die Relais-Invertierung geändert hat.
        /// Es wird im EBB-Modul die Einstellung geändert
        /// </summary>
        /// <param name="sender">Aufrufendes Objekt</param>
        /// <param name="e">Event-Argumente</param>
        private void cb_InvertRelais_CheckedChanged(object sender, EventArgs e) {
            // Detached while it runs, so the Checked changes made by NameStaticLabels cannot call
            // this handler again.
            cb_InvertRelais.CheckedChanged -= cb_InvertRelais_CheckedChanged;
            int i32_Settings = 0;
            if(OpenCom != null) {
                Error = OpenCom();
                EBBOUT_SpecialFunctions.GetModuleSettings(out i32_Settings, Modul.Address);

                // Only bit 1 is changed, and only when it differs from the box; the word is
                // written back in either case.
                if(NeedfulThings.Conversions.IsBitSet(i32_Settings,1) != cb_InvertRelais.Checked) {
                    if(cb_InvertRelais.Checked) {
                        // OR with 2 sets bit 1, so settings 1 become 3.
                        i32_Settings = (i32_Settings | 2);
                    }
                    else {
                        // 65533 is 0xFFFD, every low 16 bit except bit 1, so settings 3 become 1;
                        // bits above 15 are cleared too.
                        i32_Settings = (i32_Settings & 65533);
                    }
                }
                // Writes the whole word, so bit 0 keeps the value just read from the module.
                EBBOUT_SpecialFunctions.SetModuleSettings(ref i32_Settings,Modul.Address);
                Error = CloseCom();
            }
            // Reloads every caption, which also reads the settings back and sets both check boxes.
            NameStaticLabels();
            tp_RelayInformation.Visible = true;
            tc_ModuleSettings.SelectedIndex = 2;
            cb_InvertRelais.CheckedChanged += cb_InvertRelais_CheckedChanged;
        }
        /// <summary>
        /// Methode zum Aufruf, wenn sich der Alarmmodusstatus geändert hat.
        /// Es wird im EBB-Modul die Einstellung geändert
        /// </summary>
        /// <param name="sender">Aufrufendes Objekt</param>
        /// <param name="e">Event-Argumente</param>
        private void cb_AlarmModule_CheckedChanged(object sender, EventArgs e) {
            //Eventhandler entfernen, da sonst wiederholter Aufruf erzeugt
            cb_SchaltModul.CheckedChanged -= cb_AlarmModule_CheckedChanged;
            // Same steps as the invert handler, but for bit 0, the switch-module flag.
            int i32_Settings = 0;
            if(OpenCom != null) {
                Error = OpenCom();
                EBBOUT_SpecialFunctions.GetModuleSettings(out i32_Settings, Modul.Address);

                // OR with 1 sets bit 0; AND with 65534 (0xFFFE) clears it, so settings 3 become 2.
                if(NeedfulThings.Conversions.IsBitSet(i32_Settings,0) != cb_SchaltModul.Checked) {
                    if(cb_SchaltModul.Checked) {
                        i32_Settings = (i32_Settings | 1);
                    }
                    else {
                        i32_Settings = (i32_Settings & 65534);
                    }
                }
                EBBOUT_SpecialFunctions.SetModuleSettings(ref i32_Settings,Modul.Address);
                // The mode change can alter the relay mask the module reports, so the relay count
                // is read again and the table is rebuilt if the count changed.
                Error = Functions.Transmit(Modul.Address, EBTransmitFunktion.GetRelayBits, ref Priority, ref Float, ref Integer);
                RelaisAnzahl = (short)(Math.Log(Float + 1, 2));
                Error = CloseCom();
            }
            // Refreshes the captions for the new mode; Name_ModuleArt_Labels runs twice here,
            // because NameStaticLabels also ends with it.
            NameStaticLabels();
            Name_ModuleArt_Labels();
            tp_RelayInformation.Visible = true;
            tc_ModuleSettings.SelectedIndex = 2;
            cb_SchaltModul.CheckedChanged += cb_AlarmModule_CheckedChanged;
        }
   }
}
