namespace EasyBusElemente {
    partial class uc_vis_EBBOUT {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// </summary>
        private void InitializeComponent() {
            this.tc_ModuleSettings = new System.Windows.Forms.TabControl();
            this.tp_RelayInformation = new System.Windows.Forms.TabPage();
            this.tp_ModuleFlags = new System.Windows.Forms.TabPage();
            this.cb_SchaltModul = new System.Windows.Forms.CheckBox();
            this.cb_InvertRelais = new System.Windows.Forms.CheckBox();
            this.gb_ModuleInformation = new System.Windows.Forms.GroupBox();
            this.tlp_ModuleInformation = new System.Windows.Forms.TableLayoutPanel();
            this.da_Address = new Display.DigitAnzeige();
            this.ls_ModuleType = new System.Windows.Forms.Label();
            this.ls_ModuleDesignator = new System.Windows.Forms.Label();
            this.l_ModuleIDNumber = new System.Windows.Forms.Label();
            this.l_ModuleType = new System.Windows.Forms.Label();
            this.ls_ModuleIDNumber = new System.Windows.Forms.Label();
            this.ls_ModuleVersion = new System.Windows.Forms.Label();
            this.l_ModuleVersion = new System.Windows.Forms.Label();
            this.ls_ModuleAddress = new System.Windows.Forms.Label();
            this.mtb_DeviceDesignator = new System.Windows.Forms.MaskedTextBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tc_ModuleSettings.SuspendLayout();
            this.tp_ModuleFlags.SuspendLayout();
            this.gb_ModuleInformation.SuspendLayout();
            this.tlp_ModuleInformation.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tc_ModuleSettings
            // 
            this.tc_ModuleSettings.Controls.Add(this.tp_RelayInformation);
            this.tc_ModuleSettings.Controls.Add(this.tp_ModuleFlags);
            this.tc_ModuleSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc_ModuleSettings.Location = new System.Drawing.Point(0, 0);
            this.tc_ModuleSettings.Name = "tc_ModuleSettings";
            this.tc_ModuleSettings.SelectedIndex = 0;
            this.tc_ModuleSettings.Size = new System.Drawing.Size(373, 253);
            this.tc_ModuleSettings.TabIndex = 3;
            // 
            // tp_RelayInformation
            // 
            this.tp_RelayInformation.Location = new System.Drawing.Point(4, 22);
            this.tp_RelayInformation.Name = "tp_RelayInformation";
            this.tp_RelayInformation.Padding = new System.Windows.Forms.Padding(3);
            this.tp_RelayInformation.Size = new System.Drawing.Size(365, 227);
            this.tp_RelayInformation.TabIndex = 0;
            this.tp_RelayInformation.Text = "%RelayInformation%";
            this.tp_RelayInformation.UseVisualStyleBackColor = true;
            // 
            // tp_ModuleFlags
            // 
            this.tp_ModuleFlags.Controls.Add(this.cb_SchaltModul);
            this.tp_ModuleFlags.Controls.Add(this.cb_InvertRelais);
            this.tp_ModuleFlags.Location = new System.Drawing.Point(4, 22);
            this.tp_ModuleFlags.Name = "tp_ModuleFlags";
            this.tp_ModuleFlags.Padding = new System.Windows.Forms.Padding(3);
            this.tp_ModuleFlags.Size = new System.Drawing.Size(365, 227);
            this.tp_ModuleFlags.TabIndex = 1;
            this.tp_ModuleFlags.Text = "%ModuleFlags%";
            this.tp_ModuleFlags.UseVisualStyleBackColor = true;
            // 
            // cb_SchaltModul
            // 
            this.cb_SchaltModul.AutoSize = true;
            this.cb_SchaltModul.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_SchaltModul.Location = new System.Drawing.Point(3, 6);
            this.cb_SchaltModul.Name = "cb_SchaltModul";
            this.cb_SchaltModul.Size = new System.Drawing.Size(123, 20);
            this.cb_SchaltModul.TabIndex = 40;
            this.cb_SchaltModul.Text = "cb_SchaltModul";
            this.cb_SchaltModul.UseVisualStyleBackColor = true;
            this.cb_SchaltModul.CheckedChanged += new System.EventHandler(this.cb_AlarmModule_CheckedChanged);
            // 
            // cb_InvertRelais
            // 
            this.cb_InvertRelais.AutoSize = true;
            this.cb_InvertRelais.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_InvertRelais.Location = new System.Drawing.Point(3, 34);
            this.cb_InvertRelais.Name = "cb_InvertRelais";
            this.cb_InvertRelais.Size = new System.Drawing.Size(120, 20);
            this.cb_InvertRelais.TabIndex = 39;
            this.cb_InvertRelais.Text = "cb_InvertRelais";
            this.cb_InvertRelais.UseVisualStyleBackColor = true;
            this.cb_InvertRelais.CheckedChanged += new System.EventHandler(this.cb_InvertRelais_CheckedChanged);
            // 
            // gb_ModuleInformation
            // 
            this.gb_ModuleInformation.BackColor = System.Drawing.Color.Transparent;
            this.gb_ModuleInformation.Controls.Add(this.tlp_ModuleInformation);
            this.gb_ModuleInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_ModuleInformation.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.gb_ModuleInformation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_ModuleInformation.Location = new System.Drawing.Point(0, 0);
            this.gb_ModuleInformation.Margin = new System.Windows.Forms.Padding(0);
            this.gb_ModuleInformation.Name = "gb_ModuleInformation";
            this.gb_ModuleInformation.Padding = new System.Windows.Forms.Padding(0);
            this.gb_ModuleInformation.Size = new System.Drawing.Size(373, 120);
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
            this.tlp_ModuleInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 72F));
            this.tlp_ModuleInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 158F));
            this.tlp_ModuleInformation.Controls.Add(this.da_Address, 1, 4);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleType, 0, 0);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleDesignator, 0, 1);
            this.tlp_ModuleInformation.Controls.Add(this.l_ModuleIDNumber, 1, 3);
            this.tlp_ModuleInformation.Controls.Add(this.l_ModuleType, 1, 0);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleIDNumber, 0, 3);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleVersion, 0, 2);
            this.tlp_ModuleInformation.Controls.Add(this.l_ModuleVersion, 1, 2);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleAddress, 0, 4);
            this.tlp_ModuleInformation.Controls.Add(this.mtb_DeviceDesignator, 1, 1);
            this.tlp_ModuleInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_ModuleInformation.Location = new System.Drawing.Point(0, 13);
            this.tlp_ModuleInformation.Name = "tlp_ModuleInformation";
            this.tlp_ModuleInformation.RowCount = 5;
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.Size = new System.Drawing.Size(373, 107);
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
            this.da_Address.Size = new System.Drawing.Size(64, 20);
            this.da_Address.TabIndex = 38;
            this.da_Address.Text = "0";
            this.da_Address.Value = 0D;
            this.da_Address.Leave += new System.EventHandler(this.da_Address_Leave);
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
            this.l_ModuleIDNumber.Size = new System.Drawing.Size(242, 20);
            this.l_ModuleIDNumber.TabIndex = 6;
            this.l_ModuleIDNumber.Text = "%phyID-Number%";
            this.l_ModuleIDNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_ModuleType
            // 
            this.l_ModuleType.AutoSize = true;
            this.tlp_ModuleInformation.SetColumnSpan(this.l_ModuleType, 4);
            this.l_ModuleType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_ModuleType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_ModuleType.Location = new System.Drawing.Point(161, 0);
            this.l_ModuleType.Name = "l_ModuleType";
            this.l_ModuleType.Size = new System.Drawing.Size(242, 20);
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
            this.l_ModuleVersion.Size = new System.Drawing.Size(242, 20);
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
            this.mtb_DeviceDesignator.Dock = System.Windows.Forms.DockStyle.Left;
            this.mtb_DeviceDesignator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mtb_DeviceDesignator.Location = new System.Drawing.Point(158, 20);
            this.mtb_DeviceDesignator.Margin = new System.Windows.Forms.Padding(0);
            this.mtb_DeviceDesignator.Name = "mtb_DeviceDesignator";
            this.mtb_DeviceDesignator.PromptChar = ' ';
            this.mtb_DeviceDesignator.Size = new System.Drawing.Size(234, 20);
            this.mtb_DeviceDesignator.TabIndex = 31;
            this.mtb_DeviceDesignator.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mtb_DeviceDesignator_KeyPress);
            this.mtb_DeviceDesignator.Leave += new System.EventHandler(this.mtb_DeviceDesignator_Leave);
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
            this.splitContainer1.Panel1.Controls.Add(this.gb_ModuleInformation);
            this.splitContainer1.Panel1MinSize = 120;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tc_ModuleSettings);
            this.splitContainer1.Size = new System.Drawing.Size(373, 377);
            this.splitContainer1.SplitterDistance = 120;
            this.splitContainer1.TabIndex = 4;
            // 
            // uc_vis_EBBOUT
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(373, 377);
            this.Controls.Add(this.splitContainer1);
            this.Name = "uc_vis_EBBOUT";
            this.Size = new System.Drawing.Size(373, 377);
            this.tc_ModuleSettings.ResumeLayout(false);
            this.tp_ModuleFlags.ResumeLayout(false);
            this.tp_ModuleFlags.PerformLayout();
            this.gb_ModuleInformation.ResumeLayout(false);
            this.tlp_ModuleInformation.ResumeLayout(false);
            this.tlp_ModuleInformation.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox gb_ModuleInformation;
        private System.Windows.Forms.TableLayoutPanel tlp_ModuleInformation;
        private Display.DigitAnzeige da_Address;
        private System.Windows.Forms.Label ls_ModuleDesignator;
        private System.Windows.Forms.Label l_ModuleIDNumber;
        private System.Windows.Forms.Label ls_ModuleType;
        private System.Windows.Forms.Label l_ModuleType;
        private System.Windows.Forms.Label ls_ModuleIDNumber;
        private System.Windows.Forms.Label ls_ModuleVersion;
        private System.Windows.Forms.Label l_ModuleVersion;
        private System.Windows.Forms.Label ls_ModuleAddress;
        private System.Windows.Forms.MaskedTextBox mtb_DeviceDesignator;
        private System.Windows.Forms.CheckBox cb_InvertRelais;
        private System.Windows.Forms.TabControl tc_ModuleSettings;
        private System.Windows.Forms.TabPage tp_RelayInformation;
        private System.Windows.Forms.TabPage tp_ModuleFlags;
        private System.Windows.Forms.CheckBox cb_SchaltModul;
        private System.Windows.Forms.SplitContainer splitContainer1;
    }
}
