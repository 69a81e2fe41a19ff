namespace EasybusKonfigurator {
    using System;

    public partial class Form1 : System.Windows.Forms.Form {
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tbb_ModuleSuchen = new System.Windows.Forms.ToolStripButton();
            this.tbb_BusDurchsuchen = new System.Windows.Forms.ToolStripButton();
            this.tbb_SystemInit = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.HM_System = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_SystemNeu = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_SystemInit = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_SystemCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_ModuleSuchen = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_BusDurchsuchen = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_SystemWartung = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_SystemSpeichern = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_SystemWiederHerstellen = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_SystemDrucken = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_Einstellungen = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_EinstellungenCOMPort = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_EinstellungenCOMPortSelection = new System.Windows.Forms.ToolStripComboBox();
            this.HM_EinstellungenAdditionalDelay = new System.Windows.Forms.ToolStripMenuItem();
            this.tstbAdditionalDelay = new System.Windows.Forms.ToolStripTextBox();
            this.HM_EinstellungenErweitert = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_EinstellungenConverterSelection = new System.Windows.Forms.ToolStripComboBox();
            this.HM_EinstellungenAdditionalDelaySelection = new System.Windows.Forms.ToolStripTextBox();
            this.cb_EinstellungenSprache = new System.Windows.Forms.ToolStripComboBox();
            this.HM_EinstellungenProgrammMode = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_EinstellungenProgrammModeNormal = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_EinstellungenProgrammModeExpert = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_View = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_ViewMinimal = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_ViewRecommended = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_ViewDetailed = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_ViewUltra = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_Help = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_HelpQuestionMark = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_HelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_HelpShortReference = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_HelpSystemInformation = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_Handling = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.HM_EB3000 = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_EB3000_KeepDisplayTime = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.HM_EB3000_AllowOverwrite = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_EB3000_AskWhenOverwriting = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.stsl_ComPort = new System.Windows.Forms.ToolStripStatusLabel();
            this.pb_ProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.l_Progress = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.sc_Statusbar = new System.Windows.Forms.SplitContainer();
            this.but_PrintStruktur = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sc_Statusbar)).BeginInit();
            this.sc_Statusbar.Panel1.SuspendLayout();
            this.sc_Statusbar.Panel2.SuspendLayout();
            this.sc_Statusbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainer1.Panel1MinSize = 0;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2MinSize = 0;
            this.splitContainer1.Size = new System.Drawing.Size(1016, 689);
            this.splitContainer1.SplitterDistance = 37;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip1.GripMargin = new System.Windows.Forms.Padding(0);
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(30, 30);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbb_ModuleSuchen,
            this.tbb_BusDurchsuchen,
            this.tbb_SystemInit,
            this.toolStripLabel1});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(0);
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip1.Size = new System.Drawing.Size(1016, 37);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tbb_ModuleSuchen
            // 
            this.tbb_ModuleSuchen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_ModuleSuchen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_ModuleSuchen.Name = "tbb_ModuleSuchen";
            this.tbb_ModuleSuchen.Size = new System.Drawing.Size(23, 4);
            this.tbb_ModuleSuchen.Text = "toolStripButton3";
            this.tbb_ModuleSuchen.Click += new System.EventHandler(this.bIcon_Scan_Click);
            // 
            // tbb_BusDurchsuchen
            // 
            this.tbb_BusDurchsuchen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_BusDurchsuchen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_BusDurchsuchen.Name = "tbb_BusDurchsuchen";
            this.tbb_BusDurchsuchen.Size = new System.Drawing.Size(23, 4);
            this.tbb_BusDurchsuchen.Text = "toolStripButton4";
            this.tbb_BusDurchsuchen.Click += new System.EventHandler(this.bIcon_Scan1_10_Click);
            // 
            // tbb_SystemInit
            // 
            this.tbb_SystemInit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_SystemInit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_SystemInit.Name = "tbb_SystemInit";
            this.tbb_SystemInit.Size = new System.Drawing.Size(23, 4);
            this.tbb_SystemInit.Text = "toolStripButton2";
            this.tbb_SystemInit.Click += new System.EventHandler(this.bSysInitInBackGround_Click_1);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(0, 0);
            // 
            // splitContainer2
            // 
            this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer2.Panel1MinSize = 22;
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.AutoScroll = true;
            this.splitContainer2.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer2.Panel2MinSize = 22;
            this.splitContainer2.Size = new System.Drawing.Size(1016, 651);
            this.splitContainer2.SplitterDistance = 353;
            this.splitContainer2.SplitterWidth = 1;
            this.splitContainer2.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Location = new System.Drawing.Point(0, 0);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(200, 100);
            this.tabPage2.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(0, 0);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(200, 100);
            this.tabPage1.TabIndex = 0;
            // 
            // menuStrip1
            // 
            this.menuStrip1.GripMargin = new System.Windows.Forms.Padding(0);
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(30, 30);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HM_System,
            this.HM_Einstellungen,
            this.HM_View,
            this.HM_Help,
            this.HM_Handling});
            this.menuStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(0);
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.menuStrip1.Size = new System.Drawing.Size(1016, 19);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // HM_System
            // 
            this.HM_System.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HM_SystemNeu,
            this.HM_SystemCheck,
            this.HM_SystemWartung});
            this.HM_System.Name = "HM_System";
            this.HM_System.Size = new System.Drawing.Size(77, 19);
            this.HM_System.Text = "%System%";
            // 
            // HM_SystemNeu
            // 
            this.HM_SystemNeu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HM_SystemInit});
            this.HM_SystemNeu.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HM_SystemNeu.Name = "HM_SystemNeu";
            this.HM_SystemNeu.Size = new System.Drawing.Size(183, 22);
            this.HM_SystemNeu.Text = "%Neu%";
            // 
            // HM_SystemInit
            // 
            this.HM_SystemInit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HM_SystemInit.Name = "HM_SystemInit";
            this.HM_SystemInit.Size = new System.Drawing.Size(203, 22);
            this.HM_SystemInit.Text = "%SystemInitialisierung%";
            this.HM_SystemInit.Click += new System.EventHandler(this.bSysInitInBackGround_Click_1);
            // 
            // HM_SystemCheck
            // 
            this.HM_SystemCheck.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HM_ModuleSuchen,
            this.HM_BusDurchsuchen});
            this.HM_SystemCheck.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HM_SystemCheck.Name = "HM_SystemCheck";
            this.HM_SystemCheck.Size = new System.Drawing.Size(183, 22);
            this.HM_SystemCheck.Text = "%Check%";
            // 
            // HM_ModuleSuchen
            // 
            this.HM_ModuleSuchen.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HM_ModuleSuchen.Name = "HM_ModuleSuchen";
            this.HM_ModuleSuchen.Size = new System.Drawing.Size(171, 22);
            this.HM_ModuleSuchen.Text = "%SeekModules%";
            this.HM_ModuleSuchen.Click += new System.EventHandler(this.bIcon_Scan_Click);
            // 
            // HM_BusDurchsuchen
            // 
            this.HM_BusDurchsuchen.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HM_BusDurchsuchen.Name = "HM_BusDurchsuchen";
            this.HM_BusDurchsuchen.Size = new System.Drawing.Size(171, 22);
            this.HM_BusDurchsuchen.Text = "%SeekWholeBus%";
            this.HM_BusDurchsuchen.Click += new System.EventHandler(this.bIcon_Scan1_10_Click);
            // 
            // HM_SystemWartung
            // 
            this.HM_SystemWartung.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HM_SystemSpeichern,
            this.HM_SystemWiederHerstellen,
            this.HM_SystemDrucken});
            this.HM_SystemWartung.Name = "HM_SystemWartung";
            this.HM_SystemWartung.Size = new System.Drawing.Size(183, 22);
            this.HM_SystemWartung.Text = "HM_SystemWartung";
            // 
            // HM_SystemSpeichern
            // 
            this.HM_SystemSpeichern.Name = "HM_SystemSpeichern";
            this.HM_SystemSpeichern.Size = new System.Drawing.Size(227, 22);
            this.HM_SystemSpeichern.Text = "HM_SystemSpeichern";
            this.HM_SystemSpeichern.Click += new System.EventHandler(this.HM_SystemSpeichern_Click);
            // 
            // HM_SystemWiederHerstellen
            // 
            this.HM_SystemWiederHerstellen.Name = "HM_SystemWiederHerstellen";
            this.HM_SystemWiederHerstellen.Size = new System.Drawing.Size(227, 22);
            this.HM_SystemWiederHerstellen.Text = "HM_SystemWiederHerstellen";
            this.HM_SystemWiederHerstellen.Click += new System.EventHandler(this.HM_SystemWiederHerstellen_Click);
            // 
            // HM_SystemDrucken
            // 
            this.HM_SystemDrucken.Name = "HM_SystemDrucken";
            this.HM_SystemDrucken.Size = new System.Drawing.Size(227, 22);
            this.HM_SystemDrucken.Text = "HM_SystemDrucken";
            this.HM_SystemDrucken.Click += new System.EventHandler(this.HM_SystemDrucken_Click);
            // 
            // HM_Einstellungen
            // 
            this.HM_Einstellungen.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HM_EinstellungenCOMPort,
            this.HM_EinstellungenErweitert,
            this.cb_EinstellungenSprache,
            this.HM_EinstellungenProgrammMode});
            this.HM_Einstellungen.Name = "HM_Einstellungen";
            this.HM_Einstellungen.Size = new System.Drawing.Size(81, 19);
            this.HM_Einstellungen.Text = "%Settings%";
            // 
            // HM_EinstellungenCOMPort
            // 
            this.HM_EinstellungenCOMPort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HM_EinstellungenCOMPortSelection,
            this.HM_EinstellungenAdditionalDelay});
            this.HM_EinstellungenCOMPort.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HM_EinstellungenCOMPort.Name = "HM_EinstellungenCOMPort";
            this.HM_EinstellungenCOMPort.Size = new System.Drawing.Size(182, 22);
            this.HM_EinstellungenCOMPort.Text = "%ComPort%";
            this.HM_EinstellungenCOMPort.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            // 
            // HM_EinstellungenCOMPortSelection
            // 
            this.HM_EinstellungenCOMPortSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.HM_EinstellungenCOMPortSelection.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.HM_EinstellungenCOMPortSelection.Name = "HM_EinstellungenCOMPortSelection";
            this.HM_EinstellungenCOMPortSelection.Size = new System.Drawing.Size(121, 23);
            this.HM_EinstellungenCOMPortSelection.DropDown += new System.EventHandler(this.tsmi_cb_ComPortSelectBox_DropDown);
            this.HM_EinstellungenCOMPortSelection.DropDownClosed += new System.EventHandler(this.tsmi_cb_ComPortSelectBox_DropDownClosed);
            // 
            // HM_EinstellungenAdditionalDelay
            // 
            this.HM_EinstellungenAdditionalDelay.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tstbAdditionalDelay});
            this.HM_EinstellungenAdditionalDelay.Name = "HM_EinstellungenAdditionalDelay";
            this.HM_EinstellungenAdditionalDelay.Size = new System.Drawing.Size(181, 22);
            this.HM_EinstellungenAdditionalDelay.Text = "AdditionalDelay";
            // 
            // tstbAdditionalDelay
            // 
            this.tstbAdditionalDelay.Name = "tstbAdditionalDelay";
            this.tstbAdditionalDelay.Size = new System.Drawing.Size(100, 23);
            this.tstbAdditionalDelay.Text = "0";
            this.tstbAdditionalDelay.ToolTipText = "Additional Delay";
            // 
            // HM_EinstellungenErweitert
            // 
            this.HM_EinstellungenErweitert.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HM_EinstellungenConverterSelection,
            this.HM_EinstellungenAdditionalDelaySelection});
            this.HM_EinstellungenErweitert.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HM_EinstellungenErweitert.Name = "HM_EinstellungenErweitert";
            this.HM_EinstellungenErweitert.Size = new System.Drawing.Size(182, 22);
            this.HM_EinstellungenErweitert.Text = "%Enhanced%";
            this.HM_EinstellungenErweitert.Visible = false;
            // 
            // HM_EinstellungenConverterSelection
            // 
            this.HM_EinstellungenConverterSelection.Name = "HM_EinstellungenConverterSelection";
            this.HM_EinstellungenConverterSelection.Size = new System.Drawing.Size(121, 23);
            // 
            // HM_EinstellungenAdditionalDelaySelection
            // 
            this.HM_EinstellungenAdditionalDelaySelection.Name = "HM_EinstellungenAdditionalDelaySelection";
            this.HM_EinstellungenAdditionalDelaySelection.Size = new System.Drawing.Size(100, 23);
            // 
            // cb_EinstellungenSprache
            // 
            this.cb_EinstellungenSprache.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_EinstellungenSprache.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.cb_EinstellungenSprache.Name = "cb_EinstellungenSprache";
            this.cb_EinstellungenSprache.Size = new System.Drawing.Size(121, 23);
            this.cb_EinstellungenSprache.DropDownClosed += new System.EventHandler(this.toolStripComboBox3_DropDownClosed);
            // 
            // HM_EinstellungenProgrammMode
            // 
            this.HM_EinstellungenProgrammMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HM_EinstellungenProgrammModeNormal,
            this.HM_EinstellungenProgrammModeExpert});
            this.HM_EinstellungenProgrammMode.Name = "HM_EinstellungenProgrammMode";
            this.HM_EinstellungenProgrammMode.Size = new System.Drawing.Size(182, 22);
            this.HM_EinstellungenProgrammMode.Text = "%ProgrammMode%";
            this.HM_EinstellungenProgrammMode.Visible = false;
            // 
            // HM_EinstellungenProgrammModeNormal
            // 
            this.HM_EinstellungenProgrammModeNormal.Checked = true;
            this.HM_EinstellungenProgrammModeNormal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.HM_EinstellungenProgrammModeNormal.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HM_EinstellungenProgrammModeNormal.Name = "HM_EinstellungenProgrammModeNormal";
            this.HM_EinstellungenProgrammModeNormal.Size = new System.Drawing.Size(165, 22);
            this.HM_EinstellungenProgrammModeNormal.Text = "%NormalMode%";
            this.HM_EinstellungenProgrammModeNormal.Visible = false;
            this.HM_EinstellungenProgrammModeNormal.Click += new System.EventHandler(this.tsmi_Mode_NormalMode_Click);
            // 
            // HM_EinstellungenProgrammModeExpert
            // 
            this.HM_EinstellungenProgrammModeExpert.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HM_EinstellungenProgrammModeExpert.Name = "HM_EinstellungenProgrammModeExpert";
            this.HM_EinstellungenProgrammModeExpert.Size = new System.Drawing.Size(165, 22);
            this.HM_EinstellungenProgrammModeExpert.Text = "%ExpertMode%";
            this.HM_EinstellungenProgrammModeExpert.Visible = false;
            this.HM_EinstellungenProgrammModeExpert.Click += new System.EventHandler(this.tsmi_Mode_ExpertMode_Click);
            // 
            // HM_View
            // 
            this.HM_View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HM_ViewMinimal,
            this.HM_ViewRecommended,
            this.HM_ViewDetailed,
            this.HM_ViewUltra});
            this.HM_View.Name = "HM_View";
            this.HM_View.Size = new System.Drawing.Size(64, 19);
            this.HM_View.Text = "%View%";
            // 
            // HM_ViewMinimal
            // 
            this.HM_ViewMinimal.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.HM_ViewMinimal.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HM_ViewMinimal.ImageTransparentColor = System.Drawing.Color.White;
            this.HM_ViewMinimal.Name = "HM_ViewMinimal";
            this.HM_ViewMinimal.Size = new System.Drawing.Size(175, 22);
            this.HM_ViewMinimal.Text = "%Minimal%";
            this.HM_ViewMinimal.Visible = false;
            this.HM_ViewMinimal.Click += new System.EventHandler(this.tsmi_AnsichtMinimal_Click);
            // 
            // HM_ViewRecommended
            // 
            this.HM_ViewRecommended.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.HM_ViewRecommended.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HM_ViewRecommended.ImageTransparentColor = System.Drawing.Color.White;
            this.HM_ViewRecommended.Name = "HM_ViewRecommended";
            this.HM_ViewRecommended.Size = new System.Drawing.Size(175, 22);
            this.HM_ViewRecommended.Text = "%Recommended%";
            this.HM_ViewRecommended.Click += new System.EventHandler(this.tsmi_AnsichtEmpfohlen_Click);
            // 
            // HM_ViewDetailed
            // 
            this.HM_ViewDetailed.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.HM_ViewDetailed.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HM_ViewDetailed.ImageTransparentColor = System.Drawing.Color.White;
            this.HM_ViewDetailed.Name = "HM_ViewDetailed";
            this.HM_ViewDetailed.Size = new System.Drawing.Size(175, 22);
            this.HM_ViewDetailed.Text = "%Detailed%";
            this.HM_ViewDetailed.Click += new System.EventHandler(this.tsmi_AnsichtDetails_Click);
            // 
            // HM_ViewUltra
            // 
            this.HM_ViewUltra.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.HM_ViewUltra.ForeColor = System.Drawing.SystemColors.WindowText;
            this.HM_ViewUltra.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HM_ViewUltra.ImageTransparentColor = System.Drawing.Color.White;
            this.HM_ViewUltra.Name = "HM_ViewUltra";
            this.HM_ViewUltra.Size = new System.Drawing.Size(175, 22);
            this.HM_ViewUltra.Text = "%Ultra%";
            this.HM_ViewUltra.Visible = false;
            this.HM_ViewUltra.Click += new System.EventHandler(this.tsmi_AnsichtUltra_Click);
            // 
            // HM_Help
            // 
            this.HM_Help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HM_HelpQuestionMark,
            this.HM_HelpAbout,
            this.HM_HelpShortReference,
            this.HM_HelpSystemInformation});
            this.HM_Help.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HM_Help.Name = "HM_Help";
            this.HM_Help.Size = new System.Drawing.Size(57, 17);
            this.HM_Help.Text = "%Help%";
            // 
            // HM_HelpQuestionMark
            // 
            this.HM_HelpQuestionMark.Name = "HM_HelpQuestionMark";
            this.HM_HelpQuestionMark.Size = new System.Drawing.Size(176, 22);
            this.HM_HelpQuestionMark.Text = "&?";
            this.HM_HelpQuestionMark.Visible = false;
            this.HM_HelpQuestionMark.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // HM_HelpAbout
            // 
            this.HM_HelpAbout.Name = "HM_HelpAbout";
            this.HM_HelpAbout.Size = new System.Drawing.Size(176, 22);
            this.HM_HelpAbout.Text = "%About%";
            this.HM_HelpAbout.Visible = false;
            this.HM_HelpAbout.Click += new System.EventHandler(this.überToolStripMenuItem_Click);
            // 
            // HM_HelpShortReference
            // 
            this.HM_HelpShortReference.Name = "HM_HelpShortReference";
            this.HM_HelpShortReference.Size = new System.Drawing.Size(176, 22);
            this.HM_HelpShortReference.Text = "%ShortReference%";
            this.HM_HelpShortReference.Visible = false;
            this.HM_HelpShortReference.Click += new System.EventHandler(this.kurzanleitungToolStripMenuItem_Click);
            // 
            // HM_HelpSystemInformation
            // 
            this.HM_HelpSystemInformation.Name = "HM_HelpSystemInformation";
            this.HM_HelpSystemInformation.Size = new System.Drawing.Size(176, 22);
            this.HM_HelpSystemInformation.Text = "%SystemInformation%";
            this.HM_HelpSystemInformation.Click += new System.EventHandler(this.systemInformationenToolStripMenuItem_Click);
            // 
            // HM_Handling
            // 
            this.HM_Handling.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.HM_EB3000});
            this.HM_Handling.Name = "HM_Handling";
            this.HM_Handling.Size = new System.Drawing.Size(88, 19);
            this.HM_Handling.Text = "%Handling%";
            this.HM_Handling.Visible = false;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(128, 6);
            // 
            // HM_EB3000
            // 
            this.HM_EB3000.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HM_EB3000_KeepDisplayTime,
            this.toolStripSeparator2,
            this.HM_EB3000_AllowOverwrite,
            this.HM_EB3000_AskWhenOverwriting});
            this.HM_EB3000.Name = "HM_EB3000";
            this.HM_EB3000.Size = new System.Drawing.Size(131, 22);
            this.HM_EB3000.Text = "%EB3000%";
            this.HM_EB3000.Visible = false;
            // 
            // HM_EB3000_KeepDisplayTime
            // 
            this.HM_EB3000_KeepDisplayTime.CheckOnClick = true;
            this.HM_EB3000_KeepDisplayTime.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HM_EB3000_KeepDisplayTime.MergeIndex = 0;
            this.HM_EB3000_KeepDisplayTime.Name = "HM_EB3000_KeepDisplayTime";
            this.HM_EB3000_KeepDisplayTime.Size = new System.Drawing.Size(232, 22);
            this.HM_EB3000_KeepDisplayTime.Text = "%Keep Display Time%";
            this.HM_EB3000_KeepDisplayTime.Visible = false;
            this.HM_EB3000_KeepDisplayTime.Click += new System.EventHandler(this.tsmi_EB3000_Channel_KeepDisplayTime_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(229, 6);
            // 
            // HM_EB3000_AllowOverwrite
            // 
            this.HM_EB3000_AllowOverwrite.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HM_EB3000_AllowOverwrite.MergeIndex = 0;
            this.HM_EB3000_AllowOverwrite.Name = "HM_EB3000_AllowOverwrite";
            this.HM_EB3000_AllowOverwrite.Size = new System.Drawing.Size(232, 22);
            this.HM_EB3000_AllowOverwrite.Text = "%Allow overwriting channel%";
            this.HM_EB3000_AllowOverwrite.Visible = false;
            this.HM_EB3000_AllowOverwrite.Click += new System.EventHandler(this.tsmi_EB3000_Channel_AllowOverwrite_Click);
            // 
            // HM_EB3000_AskWhenOverwriting
            // 
            this.HM_EB3000_AskWhenOverwriting.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HM_EB3000_AskWhenOverwriting.MergeIndex = 0;
            this.HM_EB3000_AskWhenOverwriting.Name = "HM_EB3000_AskWhenOverwriting";
            this.HM_EB3000_AskWhenOverwriting.Size = new System.Drawing.Size(232, 22);
            this.HM_EB3000_AskWhenOverwriting.Text = "%Ask when overwriting%";
            this.HM_EB3000_AskWhenOverwriting.Visible = false;
            this.HM_EB3000_AskWhenOverwriting.Click += new System.EventHandler(this.tsmi_EB3000_Channel_AskWhenOverwriting_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusStrip1.GripMargin = new System.Windows.Forms.Padding(0);
            this.statusStrip1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stsl_ComPort,
            this.pb_ProgressBar,
            this.l_Progress,
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1016, 25);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // stsl_ComPort
            // 
            this.stsl_ComPort.Margin = new System.Windows.Forms.Padding(0);
            this.stsl_ComPort.Name = "stsl_ComPort";
            this.stsl_ComPort.Size = new System.Drawing.Size(42, 25);
            this.stsl_ComPort.Text = "COM#";
            // 
            // pb_ProgressBar
            // 
            this.pb_ProgressBar.Margin = new System.Windows.Forms.Padding(0);
            this.pb_ProgressBar.Name = "pb_ProgressBar";
            this.pb_ProgressBar.Size = new System.Drawing.Size(200, 25);
            this.pb_ProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pb_ProgressBar.Visible = false;
            // 
            // l_Progress
            // 
            this.l_Progress.Name = "l_Progress";
            this.l_Progress.Size = new System.Drawing.Size(0, 20);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(118, 25);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Visible = false;
            // 
            // sc_Statusbar
            // 
            this.sc_Statusbar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_Statusbar.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.sc_Statusbar.IsSplitterFixed = true;
            this.sc_Statusbar.Location = new System.Drawing.Point(0, 19);
            this.sc_Statusbar.Margin = new System.Windows.Forms.Padding(0);
            this.sc_Statusbar.Name = "sc_Statusbar";
            this.sc_Statusbar.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // sc_Statusbar.Panel1
            // 
            this.sc_Statusbar.Panel1.Controls.Add(this.splitContainer1);
            this.sc_Statusbar.Panel1MinSize = 5;
            // 
            // sc_Statusbar.Panel2
            // 
            this.sc_Statusbar.Panel2.Controls.Add(this.statusStrip1);
            this.sc_Statusbar.Panel2.Controls.Add(this.but_PrintStruktur);
            this.sc_Statusbar.Panel2MinSize = 22;
            this.sc_Statusbar.Size = new System.Drawing.Size(1016, 715);
            this.sc_Statusbar.SplitterDistance = 689;
            this.sc_Statusbar.SplitterWidth = 1;
            this.sc_Statusbar.TabIndex = 3;
            // 
            // but_PrintStruktur
            // 
            this.but_PrintStruktur.Location = new System.Drawing.Point(1073, 12);
            this.but_PrintStruktur.Name = "but_PrintStruktur";
            this.but_PrintStruktur.Size = new System.Drawing.Size(75, 22);
            this.but_PrintStruktur.TabIndex = 0;
            this.but_PrintStruktur.Text = "PrintStruktur";
            this.but_PrintStruktur.UseVisualStyleBackColor = true;
            this.but_PrintStruktur.Visible = false;
            this.but_PrintStruktur.Click += new System.EventHandler(this.button1_Click);
            // 
            // Form1
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.sc_Statusbar);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "EASYBus-Configurator";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.sc_Statusbar.Panel1.ResumeLayout(false);
            this.sc_Statusbar.Panel2.ResumeLayout(false);
            this.sc_Statusbar.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sc_Statusbar)).EndInit();
            this.sc_Statusbar.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
