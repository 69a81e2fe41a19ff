namespace EasyBusElemente {
    partial class uc_vis_EB3000 {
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
        /// The channel and output tables are built in InitializeComponents (uc_vis_EB3000.cs).
        /// </summary>
        private void InitializeComponent() {
            this.gb_ModuleInformation = new System.Windows.Forms.GroupBox();
            this.tlp_ModuleInformation = new System.Windows.Forms.TableLayoutPanel();
            this.ls_ModuleType = new System.Windows.Forms.Label();
            this.l_ModuleType = new System.Windows.Forms.Label();
            this.ls_ModuleDesignator = new System.Windows.Forms.Label();
            this.mtb_DeviceDesignator = new System.Windows.Forms.MaskedTextBox();
            this.ls_ModuleVersion = new System.Windows.Forms.Label();
            this.l_ModuleVersion = new System.Windows.Forms.Label();
            this.ls_ModuleIDNumber = new System.Windows.Forms.Label();
            this.l_ModuleIDNumber = new System.Windows.Forms.Label();
            this.ls_ModuleAddress = new System.Windows.Forms.Label();
            this.da_Address = new Display.DigitAnzeige();
            this.tc_Settings = new System.Windows.Forms.TabControl();
            this.tp_Channels = new System.Windows.Forms.TabPage();
            this.tp_Outputs = new System.Windows.Forms.TabPage();
            this.tp_VirtualChannels = new System.Windows.Forms.TabPage();
            this.tlp_VirtualChannels = new System.Windows.Forms.TableLayoutPanel();
            this.vf_VirtualChannel1 = new EasyBusElemente.VirtuelleFunktion();
            this.vf_VirtualChannel2 = new EasyBusElemente.VirtuelleFunktion();
            this.gb_ModuleInformation.SuspendLayout();
            this.tlp_ModuleInformation.SuspendLayout();
            this.tc_Settings.SuspendLayout();
            this.tp_VirtualChannels.SuspendLayout();
            this.tlp_VirtualChannels.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_ModuleInformation
            // 
            this.gb_ModuleInformation.Controls.Add(this.tlp_ModuleInformation);
            this.gb_ModuleInformation.Dock = System.Windows.Forms.DockStyle.Top;
            this.gb_ModuleInformation.Name = "gb_ModuleInformation";
            this.gb_ModuleInformation.Size = new System.Drawing.Size(560, 130);
            this.gb_ModuleInformation.TabIndex = 0;
            this.gb_ModuleInformation.TabStop = false;
            this.gb_ModuleInformation.Text = "%ModuleInformation%";
            // 
            // tlp_ModuleInformation
            // 
            this.tlp_ModuleInformation.ColumnCount = 2;
            this.tlp_ModuleInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 158F));
            this.tlp_ModuleInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleType, 0, 0);
            this.tlp_ModuleInformation.Controls.Add(this.l_ModuleType, 1, 0);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleDesignator, 0, 1);
            this.tlp_ModuleInformation.Controls.Add(this.mtb_DeviceDesignator, 1, 1);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleVersion, 0, 2);
            this.tlp_ModuleInformation.Controls.Add(this.l_ModuleVersion, 1, 2);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleIDNumber, 0, 3);
            this.tlp_ModuleInformation.Controls.Add(this.l_ModuleIDNumber, 1, 3);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleAddress, 0, 4);
            this.tlp_ModuleInformation.Controls.Add(this.da_Address, 1, 4);
            this.tlp_ModuleInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_ModuleInformation.Name = "tlp_ModuleInformation";
            this.tlp_ModuleInformation.RowCount = 5;
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tlp_ModuleInformation.TabIndex = 0;
            // 
            // ls_ModuleType
            // 
            this.ls_ModuleType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ModuleType.Name = "ls_ModuleType";
            this.ls_ModuleType.Text = "%Module-Type%";
            this.ls_ModuleType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_ModuleType
            // 
            this.l_ModuleType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_ModuleType.Name = "l_ModuleType";
            this.l_ModuleType.Text = "%phyModuleType%";
            this.l_ModuleType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_ModuleDesignator
            // 
            this.ls_ModuleDesignator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ModuleDesignator.Name = "ls_ModuleDesignator";
            this.ls_ModuleDesignator.Text = "%Designator%";
            this.ls_ModuleDesignator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mtb_DeviceDesignator
            // 
            this.mtb_DeviceDesignator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mtb_DeviceDesignator.Name = "mtb_DeviceDesignator";
            this.mtb_DeviceDesignator.TabIndex = 1;
            this.mtb_DeviceDesignator.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mtb_DeviceDesignator_KeyPress);
            this.mtb_DeviceDesignator.Leave += new System.EventHandler(this.mtb_DeviceDesignator_Leave);
            // 
            // ls_ModuleVersion
            // 
            this.ls_ModuleVersion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ModuleVersion.Name = "ls_ModuleVersion";
            this.ls_ModuleVersion.Text = "%Version%";
            this.ls_ModuleVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_ModuleVersion
            // 
            this.l_ModuleVersion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_ModuleVersion.Name = "l_ModuleVersion";
            this.l_ModuleVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.l_ModuleVersion.Visible = false;
            // 
            // ls_ModuleIDNumber
            // 
            this.ls_ModuleIDNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ModuleIDNumber.Name = "ls_ModuleIDNumber";
            this.ls_ModuleIDNumber.Text = "%ID-Number%";
            this.ls_ModuleIDNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_ModuleIDNumber
            // 
            this.l_ModuleIDNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_ModuleIDNumber.Name = "l_ModuleIDNumber";
            this.l_ModuleIDNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_ModuleAddress
            // 
            this.ls_ModuleAddress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ModuleAddress.Name = "ls_ModuleAddress";
            this.ls_ModuleAddress.Text = "%Address%";
            this.ls_ModuleAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // da_Address
            // 
            this.da_Address.AllowNegativeValues = false;
            this.da_Address.DecimalPointPosition = 0;
            this.da_Address.Digits = 2;
            this.da_Address.Dock = System.Windows.Forms.DockStyle.Left;
            this.da_Address.Name = "da_Address";
            this.da_Address.Size = new System.Drawing.Size(64, 20);
            this.da_Address.TabIndex = 2;
            this.da_Address.Text = "0";
            this.da_Address.Leave += new System.EventHandler(this.da_Address_Leave);
            // 
            // tc_Settings
            // 
            this.tc_Settings.Controls.Add(this.tp_Channels);
            this.tc_Settings.Controls.Add(this.tp_Outputs);
            this.tc_Settings.Controls.Add(this.tp_VirtualChannels);
            this.tc_Settings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc_Settings.Name = "tc_Settings";
            this.tc_Settings.SelectedIndex = 0;
            this.tc_Settings.TabIndex = 3;
            // 
            // tp_Channels
            // 
            this.tp_Channels.AutoScroll = true;
            this.tp_Channels.Name = "tp_Channels";
            this.tp_Channels.Padding = new System.Windows.Forms.Padding(3);
            this.tp_Channels.Text = "%Channels%";
            this.tp_Channels.UseVisualStyleBackColor = true;
            // 
            // tp_Outputs
            // 
            this.tp_Outputs.AutoScroll = true;
            this.tp_Outputs.Name = "tp_Outputs";
            this.tp_Outputs.Padding = new System.Windows.Forms.Padding(3);
            this.tp_Outputs.Text = "%Outputs%";
            this.tp_Outputs.UseVisualStyleBackColor = true;
            // 
            // tp_VirtualChannels
            // 
            this.tp_VirtualChannels.Controls.Add(this.tlp_VirtualChannels);
            this.tp_VirtualChannels.Name = "tp_VirtualChannels";
            this.tp_VirtualChannels.Padding = new System.Windows.Forms.Padding(3);
            this.tp_VirtualChannels.Text = "%Virtual Channels%";
            this.tp_VirtualChannels.UseVisualStyleBackColor = true;
            // 
            // tlp_VirtualChannels
            // 
            this.tlp_VirtualChannels.ColumnCount = 2;
            this.tlp_VirtualChannels.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlp_VirtualChannels.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlp_VirtualChannels.Controls.Add(this.vf_VirtualChannel1, 0, 0);
            this.tlp_VirtualChannels.Controls.Add(this.vf_VirtualChannel2, 1, 0);
            this.tlp_VirtualChannels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_VirtualChannels.Name = "tlp_VirtualChannels";
            this.tlp_VirtualChannels.RowCount = 1;
            this.tlp_VirtualChannels.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_VirtualChannels.TabIndex = 0;
            // 
            // vf_VirtualChannel1
            // 
            this.vf_VirtualChannel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vf_VirtualChannel1.Name = "vf_VirtualChannel1";
            this.vf_VirtualChannel1.TabIndex = 0;
            // 
            // vf_VirtualChannel2
            // 
            this.vf_VirtualChannel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vf_VirtualChannel2.Name = "vf_VirtualChannel2";
            this.vf_VirtualChannel2.TabIndex = 1;
            // 
            // uc_vis_EB3000
            // 
            this.Controls.Add(this.tc_Settings);
            this.Controls.Add(this.gb_ModuleInformation);
            this.Name = "uc_vis_EB3000";
            this.Size = new System.Drawing.Size(560, 620);
            this.gb_ModuleInformation.ResumeLayout(false);
            this.tlp_ModuleInformation.ResumeLayout(false);
            this.tlp_ModuleInformation.PerformLayout();
            this.tc_Settings.ResumeLayout(false);
            this.tp_VirtualChannels.ResumeLayout(false);
            this.tlp_VirtualChannels.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gb_ModuleInformation;
        private System.Windows.Forms.TableLayoutPanel tlp_ModuleInformation;
        private System.Windows.Forms.Label ls_ModuleType;
        private System.Windows.Forms.Label l_ModuleType;
        private System.Windows.Forms.Label ls_ModuleDesignator;
        private System.Windows.Forms.MaskedTextBox mtb_DeviceDesignator;
        private System.Windows.Forms.Label ls_ModuleVersion;
        private System.Windows.Forms.Label l_ModuleVersion;
        private System.Windows.Forms.Label ls_ModuleIDNumber;
        private System.Windows.Forms.Label l_ModuleIDNumber;
        private System.Windows.Forms.Label ls_ModuleAddress;
        private Display.DigitAnzeige da_Address;
        private System.Windows.Forms.TabControl tc_Settings;
        private System.Windows.Forms.TabPage tp_Channels;
        private System.Windows.Forms.TabPage tp_Outputs;
        private System.Windows.Forms.TabPage tp_VirtualChannels;
        private System.Windows.Forms.TableLayoutPanel tlp_VirtualChannels;
        private EasyBusElemente.VirtuelleFunktion vf_VirtualChannel1;
        private EasyBusElemente.VirtuelleFunktion vf_VirtualChannel2;
    }
}
