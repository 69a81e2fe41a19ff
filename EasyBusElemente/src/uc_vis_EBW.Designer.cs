namespace EasyBusElemente
{
    partial class uc_vis_EBW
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

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// </summary>
        private void InitializeComponent()
        {
            this.gb_ConverterInformation = new System.Windows.Forms.GroupBox();
            this.tlp_ConverterInformation = new System.Windows.Forms.TableLayoutPanel();
            this.ls_Converter = new System.Windows.Forms.Label();
            this.cb_ConverterType = new System.Windows.Forms.ComboBox();
            this.ls_ComPort = new System.Windows.Forms.Label();
            this.l_ComPort = new System.Windows.Forms.Label();
            this.ls_BusPower = new System.Windows.Forms.Label();
            this.l_BusPower = new System.Windows.Forms.Label();
            this.gb_ConverterInformation.SuspendLayout();
            this.tlp_ConverterInformation.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_ConverterInformation
            // 
            this.gb_ConverterInformation.Controls.Add(this.tlp_ConverterInformation);
            this.gb_ConverterInformation.Dock = System.Windows.Forms.DockStyle.Top;
            this.gb_ConverterInformation.Name = "gb_ConverterInformation";
            this.gb_ConverterInformation.Size = new System.Drawing.Size(373, 100);
            this.gb_ConverterInformation.TabIndex = 0;
            this.gb_ConverterInformation.TabStop = false;
            this.gb_ConverterInformation.Text = "%ConverterInformation%";
            // 
            // tlp_ConverterInformation
            // 
            this.tlp_ConverterInformation.ColumnCount = 2;
            this.tlp_ConverterInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 158F));
            this.tlp_ConverterInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_ConverterInformation.Controls.Add(this.ls_Converter, 0, 0);
            this.tlp_ConverterInformation.Controls.Add(this.cb_ConverterType, 1, 0);
            this.tlp_ConverterInformation.Controls.Add(this.ls_ComPort, 0, 1);
            this.tlp_ConverterInformation.Controls.Add(this.l_ComPort, 1, 1);
            this.tlp_ConverterInformation.Controls.Add(this.ls_BusPower, 0, 2);
            this.tlp_ConverterInformation.Controls.Add(this.l_BusPower, 1, 2);
            this.tlp_ConverterInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_ConverterInformation.Name = "tlp_ConverterInformation";
            this.tlp_ConverterInformation.RowCount = 3;
            this.tlp_ConverterInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlp_ConverterInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ConverterInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ConverterInformation.TabIndex = 0;
            // 
            // ls_Converter
            // 
            this.ls_Converter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_Converter.Name = "ls_Converter";
            this.ls_Converter.Text = "%Converter%";
            this.ls_Converter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_ConverterType
            // 
            this.cb_ConverterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_ConverterType.Name = "cb_ConverterType";
            this.cb_ConverterType.Size = new System.Drawing.Size(140, 21);
            this.cb_ConverterType.TabIndex = 1;
            this.cb_ConverterType.SelectionChangeCommitted += new System.EventHandler(this.cb_ConverterType_SelectionChangeCommitted);
            // 
            // ls_ComPort
            // 
            this.ls_ComPort.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ComPort.Name = "ls_ComPort";
            this.ls_ComPort.Text = "%ComPort%";
            this.ls_ComPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_ComPort
            // 
            this.l_ComPort.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_ComPort.Name = "l_ComPort";
            this.l_ComPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_BusPower
            // 
            this.ls_BusPower.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_BusPower.Name = "ls_BusPower";
            this.ls_BusPower.Text = "%BusPower%";
            this.ls_BusPower.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_BusPower
            // 
            this.l_BusPower.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_BusPower.Name = "l_BusPower";
            this.l_BusPower.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // uc_vis_EBW
            // 
            this.Controls.Add(this.gb_ConverterInformation);
            this.Name = "uc_vis_EBW";
            this.Size = new System.Drawing.Size(373, 253);
            this.gb_ConverterInformation.ResumeLayout(false);
            this.tlp_ConverterInformation.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gb_ConverterInformation;
        private System.Windows.Forms.TableLayoutPanel tlp_ConverterInformation;
        private System.Windows.Forms.Label ls_Converter;
        private System.Windows.Forms.ComboBox cb_ConverterType;
        private System.Windows.Forms.Label ls_ComPort;
        private System.Windows.Forms.Label l_ComPort;
        private System.Windows.Forms.Label ls_BusPower;
        private System.Windows.Forms.Label l_BusPower;
    }
}
