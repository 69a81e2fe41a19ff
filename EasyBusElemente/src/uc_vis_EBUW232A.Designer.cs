namespace EasyBusElemente
{
    partial class uc_vis_EBUW232A
    {

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.gb_ModuleInformation = new System.Windows.Forms.GroupBox();
            this.tlp_ModuleInformation = new System.Windows.Forms.TableLayoutPanel();
            this.da_Address = new Display.DigitAnzeige();
            this.ls_ModuleDesignator = new System.Windows.Forms.Label();
            this.l_ModuleIDNumber = new System.Windows.Forms.Label();
            this.ls_ModuleType = new System.Windows.Forms.Label();
            this.l_ModuleType = new System.Windows.Forms.Label();
            this.ls_ModuleIDNumber = new System.Windows.Forms.Label();
            this.ls_ModuleVersion = new System.Windows.Forms.Label();
            this.l_ModuleVersion = new System.Windows.Forms.Label();
            this.ls_ModuleAddress = new System.Windows.Forms.Label();
            this.mtb_DeviceDesignator = new System.Windows.Forms.MaskedTextBox();
            this.p_Background = new System.Windows.Forms.Panel();
            this.gb_EBUW232A = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.da_Modul = new Display.DigitAnzeige();
            this.ls_AnzahlDerÜberwachtenModule = new System.Windows.Forms.Label();
            this.l_Module = new System.Windows.Forms.Label();
            this.ls_AlarmOutputModule = new System.Windows.Forms.Label();
            this.l_EBUWVersion = new System.Windows.Forms.Label();
            this.ls_ModuleVersion2 = new System.Windows.Forms.Label();
            this.cb_AlarmOutputModule = new System.Windows.Forms.ComboBox();
            this.cb_AlarmAusgangInvertiert = new System.Windows.Forms.CheckBox();
            this.gb_ModuleInformation.SuspendLayout();
            this.tlp_ModuleInformation.SuspendLayout();
            this.p_Background.SuspendLayout();
            this.gb_EBUW232A.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_ModuleInformation
            // 
            this.gb_ModuleInformation.BackColor = System.Drawing.Color.Transparent;
            this.gb_ModuleInformation.Controls.Add(this.tlp_ModuleInformation);
            this.gb_ModuleInformation.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gb_ModuleInformation.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.gb_ModuleInformation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_ModuleInformation.Location = new System.Drawing.Point(0, 130);
            this.gb_ModuleInformation.Margin = new System.Windows.Forms.Padding(0);
            this.gb_ModuleInformation.Name = "gb_ModuleInformation";
            this.gb_ModuleInformation.Padding = new System.Windows.Forms.Padding(0);
            this.gb_ModuleInformation.Size = new System.Drawing.Size(433, 123);
            this.gb_ModuleInformation.TabIndex = 1;
            this.gb_ModuleInformation.TabStop = false;
            this.gb_ModuleInformation.Text = "%ModuleInformation%";
            this.gb_ModuleInformation.UseCompatibleTextRendering = true;
            // 
            // tlp_ModuleInformation
            // 
            this.tlp_ModuleInformation.ColumnCount = 5;
            this.tlp_ModuleInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 158F));
            this.tlp_ModuleInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tlp_ModuleInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tlp_ModuleInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tlp_ModuleInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 99F));
            this.tlp_ModuleInformation.Controls.Add(this.da_Address, 1, 4);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleDesignator, 0, 1);
            this.tlp_ModuleInformation.Controls.Add(this.l_ModuleIDNumber, 1, 3);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleType, 0, 0);
            this.tlp_ModuleInformation.Controls.Add(this.l_ModuleType, 1, 0);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleIDNumber, 0, 3);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleVersion, 0, 2);
            this.tlp_ModuleInformation.Controls.Add(this.l_ModuleVersion, 1, 2);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleAddress, 0, 4);
            this.tlp_ModuleInformation.Controls.Add(this.mtb_DeviceDesignator, 1, 1);
            this.tlp_ModuleInformation.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlp_ModuleInformation.Location = new System.Drawing.Point(0, 13);
            this.tlp_ModuleInformation.Margin = new System.Windows.Forms.Padding(0);
            this.tlp_ModuleInformation.Name = "tlp_ModuleInformation";
            this.tlp_ModuleInformation.RowCount = 5;
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tlp_ModuleInformation.Size = new System.Drawing.Size(433, 106);
            this.tlp_ModuleInformation.TabIndex = 0;
            this.tlp_ModuleInformation.Visible = false;
            // 
            // da_Address
            // 
            this.da_Address.AllowNegativeValues = true;
            this.da_Address.DecimalPointPosition = 0;
            this.da_Address.DecimalPointSeperatorCharacter = ',';
            this.da_Address.DecimalPointSeperatorString = ",";
            this.da_Address.Digits = 3;
            this.da_Address.Dock = System.Windows.Forms.DockStyle.Left;
            this.da_Address.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.da_Address.Location = new System.Drawing.Point(158, 84);
            this.da_Address.Margin = new System.Windows.Forms.Padding(0);
            this.da_Address.MaxLeadingDigitWhenNegative = ((short)(1));
            this.da_Address.Name = "da_Address";
            this.da_Address.Size = new System.Drawing.Size(36, 20);
            this.da_Address.TabIndex = 38;
            this.da_Address.Text = "0";
            this.da_Address.Value = 0;
            this.da_Address.Leave += new System.EventHandler(this.da_Address_Leave);
            // 
            // ls_ModuleDesignator
            // 
            this.ls_ModuleDesignator.AutoSize = true;
            this.ls_ModuleDesignator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ModuleDesignator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_ModuleDesignator.Location = new System.Drawing.Point(3, 20);
            this.ls_ModuleDesignator.Name = "ls_ModuleDesignator";
            this.ls_ModuleDesignator.Size = new System.Drawing.Size(152, 24);
            this.ls_ModuleDesignator.TabIndex = 37;
            this.ls_ModuleDesignator.Text = "%Designator%";
            this.ls_ModuleDesignator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_ModuleIDNumber
            // 
            this.l_ModuleIDNumber.AutoSize = true;
            this.tlp_ModuleInformation.SetColumnSpan(this.l_ModuleIDNumber, 4);
            this.l_ModuleIDNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_ModuleIDNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_ModuleIDNumber.Location = new System.Drawing.Point(161, 64);
            this.l_ModuleIDNumber.Name = "l_ModuleIDNumber";
            this.l_ModuleIDNumber.Size = new System.Drawing.Size(269, 20);
            this.l_ModuleIDNumber.TabIndex = 6;
            this.l_ModuleIDNumber.Text = "%phyID-Number%";
            this.l_ModuleIDNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_ModuleType
            // 
            this.ls_ModuleType.AutoSize = true;
            this.ls_ModuleType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ModuleType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_ModuleType.Location = new System.Drawing.Point(3, 0);
            this.ls_ModuleType.Name = "ls_ModuleType";
            this.ls_ModuleType.Size = new System.Drawing.Size(152, 20);
            this.ls_ModuleType.TabIndex = 2;
            this.ls_ModuleType.Text = "%Module-Type%";
            this.ls_ModuleType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_ModuleType
            // 
            this.l_ModuleType.AutoSize = true;
            this.tlp_ModuleInformation.SetColumnSpan(this.l_ModuleType, 4);
            this.l_ModuleType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_ModuleType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_ModuleType.Location = new System.Drawing.Point(161, 0);
            this.l_ModuleType.Name = "l_ModuleType";
            this.l_ModuleType.Size = new System.Drawing.Size(269, 20);
            this.l_ModuleType.TabIndex = 8;
            this.l_ModuleType.Text = "%phyModule  Type%";
            this.l_ModuleType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_ModuleIDNumber
            // 
            this.ls_ModuleIDNumber.AutoSize = true;
            this.ls_ModuleIDNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ModuleIDNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_ModuleIDNumber.Location = new System.Drawing.Point(3, 64);
            this.ls_ModuleIDNumber.Name = "ls_ModuleIDNumber";
            this.ls_ModuleIDNumber.Size = new System.Drawing.Size(152, 20);
            this.ls_ModuleIDNumber.TabIndex = 0;
            this.ls_ModuleIDNumber.Text = "%ID-Number%";
            this.ls_ModuleIDNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_ModuleVersion
            // 
            this.ls_ModuleVersion.AutoSize = true;
            this.ls_ModuleVersion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ModuleVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_ModuleVersion.Location = new System.Drawing.Point(3, 44);
            this.ls_ModuleVersion.Name = "ls_ModuleVersion";
            this.ls_ModuleVersion.Size = new System.Drawing.Size(152, 20);
            this.ls_ModuleVersion.TabIndex = 35;
            this.ls_ModuleVersion.Text = "%Version%";
            this.ls_ModuleVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_ModuleVersion
            // 
            this.l_ModuleVersion.AutoSize = true;
            this.tlp_ModuleInformation.SetColumnSpan(this.l_ModuleVersion, 4);
            this.l_ModuleVersion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_ModuleVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_ModuleVersion.Location = new System.Drawing.Point(161, 44);
            this.l_ModuleVersion.Name = "l_ModuleVersion";
            this.l_ModuleVersion.Size = new System.Drawing.Size(269, 20);
            this.l_ModuleVersion.TabIndex = 36;
            this.l_ModuleVersion.Text = "%phyModuleVersion%";
            this.l_ModuleVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_ModuleAddress
            // 
            this.ls_ModuleAddress.AutoSize = true;
            this.ls_ModuleAddress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ModuleAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_ModuleAddress.Location = new System.Drawing.Point(3, 84);
            this.ls_ModuleAddress.Name = "ls_ModuleAddress";
            this.ls_ModuleAddress.Size = new System.Drawing.Size(152, 24);
            this.ls_ModuleAddress.TabIndex = 1;
            this.ls_ModuleAddress.Text = "%Address%";
            this.ls_ModuleAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mtb_DeviceDesignator
            // 
            this.tlp_ModuleInformation.SetColumnSpan(this.mtb_DeviceDesignator, 4);
            this.mtb_DeviceDesignator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mtb_DeviceDesignator.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mtb_DeviceDesignator.Location = new System.Drawing.Point(158, 20);
            this.mtb_DeviceDesignator.Margin = new System.Windows.Forms.Padding(0, 0, 7, 0);
            this.mtb_DeviceDesignator.Name = "mtb_DeviceDesignator";
            this.mtb_DeviceDesignator.PromptChar = ' ';
            this.mtb_DeviceDesignator.Size = new System.Drawing.Size(268, 22);
            this.mtb_DeviceDesignator.TabIndex = 31;
            this.mtb_DeviceDesignator.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mtb_DeviceDesignator_KeyPress);
            this.mtb_DeviceDesignator.Leave += new System.EventHandler(this.mtb_DeviceDesignator_Leave);
            // 
            // p_Background
            // 
            this.p_Background.Controls.Add(this.gb_EBUW232A);
            this.p_Background.Controls.Add(this.gb_ModuleInformation);
            this.p_Background.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_Background.Location = new System.Drawing.Point(0, 0);
            this.p_Background.Margin = new System.Windows.Forms.Padding(0);
            this.p_Background.Name = "p_Background";
            this.p_Background.Size = new System.Drawing.Size(433, 253);
            this.p_Background.TabIndex = 2;
            // 
            // gb_EBUW232A
            // 
            this.gb_EBUW232A.Controls.Add(this.tableLayoutPanel1);
            this.gb_EBUW232A.Dock = System.Windows.Forms.DockStyle.Top;
            this.gb_EBUW232A.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_EBUW232A.Location = new System.Drawing.Point(0, 0);
            this.gb_EBUW232A.Margin = new System.Windows.Forms.Padding(0);
            this.gb_EBUW232A.Name = "gb_EBUW232A";
            this.gb_EBUW232A.Padding = new System.Windows.Forms.Padding(0);
            this.gb_EBUW232A.Size = new System.Drawing.Size(433, 113);
            this.gb_EBUW232A.TabIndex = 2;
            this.gb_EBUW232A.TabStop = false;
            this.gb_EBUW232A.Text = "EBUW232A";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 158F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 99F));
            this.tableLayoutPanel1.Controls.Add(this.da_Modul, 4, 3);
            this.tableLayoutPanel1.Controls.Add(this.ls_AnzahlDerÜberwachtenModule, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.l_Module, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.ls_AlarmOutputModule, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.l_EBUWVersion, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.ls_ModuleVersion2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cb_AlarmOutputModule, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.cb_AlarmAusgangInvertiert, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 13);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 13F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(433, 100);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // da_Modul
            // 
            this.da_Modul.AllowNegativeValues = true;
            this.da_Modul.DecimalPointPosition = 0;
            this.da_Modul.DecimalPointSeperatorCharacter = ',';
            this.da_Modul.DecimalPointSeperatorString = ",";
            this.da_Modul.Digits = 3;
            this.da_Modul.Dock = System.Windows.Forms.DockStyle.Fill;
            this.da_Modul.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.da_Modul.Location = new System.Drawing.Point(334, 74);
            this.da_Modul.Margin = new System.Windows.Forms.Padding(0);
            this.da_Modul.MaxLeadingDigitWhenNegative = ((short)(1));
            this.da_Modul.Name = "da_Modul";
            this.da_Modul.Size = new System.Drawing.Size(99, 20);
            this.da_Modul.TabIndex = 39;
            this.da_Modul.Text = "0";
            this.da_Modul.Value = 0;
            this.da_Modul.Visible = false;
            // 
            // ls_AnzahlDerÜberwachtenModule
            // 
            this.ls_AnzahlDerÜberwachtenModule.AutoSize = true;
            this.ls_AnzahlDerÜberwachtenModule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_AnzahlDerÜberwachtenModule.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_AnzahlDerÜberwachtenModule.Location = new System.Drawing.Point(3, 74);
            this.ls_AnzahlDerÜberwachtenModule.Name = "ls_AnzahlDerÜberwachtenModule";
            this.ls_AnzahlDerÜberwachtenModule.Size = new System.Drawing.Size(152, 26);
            this.ls_AnzahlDerÜberwachtenModule.TabIndex = 41;
            this.ls_AnzahlDerÜberwachtenModule.Text = "%ÜberwachteModule%";
            this.ls_AnzahlDerÜberwachtenModule.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_Module
            // 
            this.l_Module.AutoSize = true;
            this.l_Module.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_Module.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_Module.Location = new System.Drawing.Point(161, 74);
            this.l_Module.Name = "l_Module";
            this.l_Module.Size = new System.Drawing.Size(58, 26);
            this.l_Module.TabIndex = 40;
            this.l_Module.Text = "0";
            this.l_Module.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.l_Module.Visible = false;
            // 
            // ls_AlarmOutputModule
            // 
            this.ls_AlarmOutputModule.AutoSize = true;
            this.ls_AlarmOutputModule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_AlarmOutputModule.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_AlarmOutputModule.Location = new System.Drawing.Point(3, 20);
            this.ls_AlarmOutputModule.Name = "ls_AlarmOutputModule";
            this.ls_AlarmOutputModule.Size = new System.Drawing.Size(152, 28);
            this.ls_AlarmOutputModule.TabIndex = 37;
            this.ls_AlarmOutputModule.Text = "%Alarm Ausgabe Modul%";
            this.ls_AlarmOutputModule.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_EBUWVersion
            // 
            this.l_EBUWVersion.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.l_EBUWVersion, 4);
            this.l_EBUWVersion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_EBUWVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_EBUWVersion.Location = new System.Drawing.Point(161, 0);
            this.l_EBUWVersion.Name = "l_EBUWVersion";
            this.l_EBUWVersion.Size = new System.Drawing.Size(269, 20);
            this.l_EBUWVersion.TabIndex = 36;
            this.l_EBUWVersion.Text = "%phyModuleVersion%";
            this.l_EBUWVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_ModuleVersion2
            // 
            this.ls_ModuleVersion2.AutoSize = true;
            this.ls_ModuleVersion2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ModuleVersion2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_ModuleVersion2.Location = new System.Drawing.Point(3, 0);
            this.ls_ModuleVersion2.Name = "ls_ModuleVersion2";
            this.ls_ModuleVersion2.Size = new System.Drawing.Size(152, 20);
            this.ls_ModuleVersion2.TabIndex = 35;
            this.ls_ModuleVersion2.Text = "%Version%";
            this.ls_ModuleVersion2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_AlarmOutputModule
            // 
            this.cb_AlarmOutputModule.AllowDrop = true;
            this.cb_AlarmOutputModule.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cb_AlarmOutputModule.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.tableLayoutPanel1.SetColumnSpan(this.cb_AlarmOutputModule, 4);
            this.cb_AlarmOutputModule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_AlarmOutputModule.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_AlarmOutputModule.FormattingEnabled = true;
            this.cb_AlarmOutputModule.Location = new System.Drawing.Point(161, 23);
            this.cb_AlarmOutputModule.Margin = new System.Windows.Forms.Padding(3, 3, 7, 3);
            this.cb_AlarmOutputModule.Name = "cb_AlarmOutputModule";
            this.cb_AlarmOutputModule.Size = new System.Drawing.Size(265, 21);
            this.cb_AlarmOutputModule.TabIndex = 38;
            this.cb_AlarmOutputModule.Text = "%DragToAddModule%";
            this.cb_AlarmOutputModule.DropDown += new System.EventHandler(this.cb_AlarmOutputModule_DropDown);
            this.cb_AlarmOutputModule.DropDownClosed += new System.EventHandler(this.cb_AlarmOutputModule_DropDownClosed);
            this.cb_AlarmOutputModule.DragDrop += new System.Windows.Forms.DragEventHandler(this.cb_AlarmOutputModule_DragDrop);
            this.cb_AlarmOutputModule.DragEnter += new System.Windows.Forms.DragEventHandler(this.cb_AlarmOutputModule_DragEnter);
            this.cb_AlarmOutputModule.DragOver += new System.Windows.Forms.DragEventHandler(this.cb_AlarmOutputModule_DragOver);
            this.cb_AlarmOutputModule.DragLeave += new System.EventHandler(this.cb_AlarmOutputModule_DragLeave);
            this.cb_AlarmOutputModule.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cb_AlarmOutputModule_KeyDown);
            // 
            // cb_AlarmAusgangInvertiert
            // 
            this.cb_AlarmAusgangInvertiert.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.cb_AlarmAusgangInvertiert, 5);
            this.cb_AlarmAusgangInvertiert.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_AlarmAusgangInvertiert.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_AlarmAusgangInvertiert.Location = new System.Drawing.Point(3, 51);
            this.cb_AlarmAusgangInvertiert.Name = "cb_AlarmAusgangInvertiert";
            this.cb_AlarmAusgangInvertiert.Size = new System.Drawing.Size(427, 20);
            this.cb_AlarmAusgangInvertiert.TabIndex = 39;
            this.cb_AlarmAusgangInvertiert.Text = "%AlarmAusgangInvertiert%";
            this.cb_AlarmAusgangInvertiert.UseVisualStyleBackColor = true;
            this.cb_AlarmAusgangInvertiert.CheckedChanged += new System.EventHandler(this.cb_AlarmAusgangInvertiert_CheckedChanged);
            this.cb_AlarmAusgangInvertiert.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cb_AlarmAusgangInvertiert_KeyDown);
            // 
            // uc_vis_EBUW232A
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.p_Background);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "uc_vis_EBUW232A";
            this.Size = new System.Drawing.Size(433, 253);
            this.VisibleChanged += new System.EventHandler(this.uc_vis_EBUW232A_VisibleChanged);
            this.gb_ModuleInformation.ResumeLayout(false);
            this.tlp_ModuleInformation.ResumeLayout(false);
            this.tlp_ModuleInformation.PerformLayout();
            this.p_Background.ResumeLayout(false);
            this.gb_EBUW232A.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox gb_ModuleInformation;
        private System.Windows.Forms.TableLayoutPanel tlp_ModuleInformation;
        private System.Windows.Forms.Label l_ModuleIDNumber;
        private System.Windows.Forms.Label ls_ModuleType;
        private System.Windows.Forms.Label l_ModuleType;
        private System.Windows.Forms.Label ls_ModuleIDNumber;
        private System.Windows.Forms.Label ls_ModuleVersion;
        private System.Windows.Forms.Label l_ModuleVersion;
        private System.Windows.Forms.Label ls_ModuleAddress;
        private System.Windows.Forms.Panel p_Background;
        private System.Windows.Forms.GroupBox gb_EBUW232A;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label l_EBUWVersion;
        private System.Windows.Forms.Label ls_ModuleVersion2;
        private System.Windows.Forms.Label ls_AlarmOutputModule;
        private System.Windows.Forms.ComboBox cb_AlarmOutputModule;
        private System.Windows.Forms.MaskedTextBox mtb_DeviceDesignator;
        private System.Windows.Forms.Label ls_ModuleDesignator;
        private Display.DigitAnzeige da_Address;
        private System.Windows.Forms.CheckBox cb_AlarmAusgangInvertiert;
        private System.Windows.Forms.Label ls_AnzahlDerÜberwachtenModule;
        private System.Windows.Forms.Label l_Module;
        private Display.DigitAnzeige da_Modul;

    }
}
