namespace EASYBUSModule
{
    partial class uc_GIA20EPPK_DataGrid
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btn_TabelleProgrammieren = new System.Windows.Forms.Button();
            this.btn_TabelleLöschen = new System.Windows.Forms.Button();
            this.btn_TabelleEinlesen = new System.Windows.Forms.Button();
            this.btn_Add = new System.Windows.Forms.Button();
            this.btn_Remove = new System.Windows.Forms.Button();
            this.dgv_TabellenAnsicht = new System.Windows.Forms.DataGridView();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_TabellenAnsicht)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 24.5F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 24.5F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8F));
            this.tableLayoutPanel1.Controls.Add(this.dgv_TabellenAnsicht, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btn_TabelleProgrammieren, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.btn_TabelleLöschen, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.btn_TabelleEinlesen, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.btn_Add, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.btn_Remove, 4, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 27.77778F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 27.77778F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 44.44444F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(314, 274);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // btn_TabelleProgrammieren
            // 
            this.btn_TabelleProgrammieren.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_TabelleProgrammieren.Location = new System.Drawing.Point(155, 248);
            this.btn_TabelleProgrammieren.Name = "btn_TabelleProgrammieren";
            this.btn_TabelleProgrammieren.Size = new System.Drawing.Size(103, 23);
            this.btn_TabelleProgrammieren.TabIndex = 2;
            this.btn_TabelleProgrammieren.Text = "Programmieren";
            this.btn_TabelleProgrammieren.UseVisualStyleBackColor = true;
            this.btn_TabelleProgrammieren.Click += new System.EventHandler(this.btn_TabelleProgrammieren_Click);
            // 
            // btn_TabelleLöschen
            // 
            this.btn_TabelleLöschen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_TabelleLöschen.Location = new System.Drawing.Point(79, 248);
            this.btn_TabelleLöschen.Name = "btn_TabelleLöschen";
            this.btn_TabelleLöschen.Size = new System.Drawing.Size(70, 23);
            this.btn_TabelleLöschen.TabIndex = 3;
            this.btn_TabelleLöschen.Text = "Löschen";
            this.btn_TabelleLöschen.UseVisualStyleBackColor = true;
            this.btn_TabelleLöschen.Click += new System.EventHandler(this.btn_TabelleLöschen_Click);
            // 
            // btn_TabelleEinlesen
            // 
            this.btn_TabelleEinlesen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_TabelleEinlesen.Location = new System.Drawing.Point(3, 248);
            this.btn_TabelleEinlesen.Name = "btn_TabelleEinlesen";
            this.btn_TabelleEinlesen.Size = new System.Drawing.Size(70, 23);
            this.btn_TabelleEinlesen.TabIndex = 4;
            this.btn_TabelleEinlesen.Text = "Einlesen";
            this.btn_TabelleEinlesen.UseVisualStyleBackColor = true;
            this.btn_TabelleEinlesen.Click += new System.EventHandler(this.btn_TabelleEinlesen_Click);
            // 
            // btn_Add
            // 
            this.btn_Add.Location = new System.Drawing.Point(264, 248);
            this.btn_Add.Name = "btn_Add";
            this.btn_Add.Size = new System.Drawing.Size(19, 23);
            this.btn_Add.TabIndex = 5;
            this.btn_Add.Text = "+";
            this.btn_Add.UseVisualStyleBackColor = true;
            this.btn_Add.Click += new System.EventHandler(this.btn_Add_Click);
            // 
            // btn_Remove
            // 
            this.btn_Remove.Location = new System.Drawing.Point(289, 248);
            this.btn_Remove.Name = "btn_Remove";
            this.btn_Remove.Size = new System.Drawing.Size(22, 23);
            this.btn_Remove.TabIndex = 6;
            this.btn_Remove.Text = "-";
            this.btn_Remove.UseVisualStyleBackColor = true;
            this.btn_Remove.Click += new System.EventHandler(this.btn_Remove_Click);
            // 
            // dgv_TabellenAnsicht
            // 
            this.dgv_TabellenAnsicht.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tableLayoutPanel1.SetColumnSpan(this.dgv_TabellenAnsicht, 5);
            this.dgv_TabellenAnsicht.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_TabellenAnsicht.Location = new System.Drawing.Point(3, 3);
            this.dgv_TabellenAnsicht.Name = "dgv_TabellenAnsicht";
            this.tableLayoutPanel1.SetRowSpan(this.dgv_TabellenAnsicht, 3);
            this.dgv_TabellenAnsicht.Size = new System.Drawing.Size(308, 239);
            this.dgv_TabellenAnsicht.TabIndex = 0;
            this.dgv_TabellenAnsicht.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_TabellenAnsicht_CellLeave);
            this.dgv_TabellenAnsicht.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_TabellenAnsicht_RowLeave);
            // 
            // uc_GIA20EPPK_DataGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "uc_GIA20EPPK_DataGrid";
            this.Size = new System.Drawing.Size(314, 274);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_TabellenAnsicht)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btn_TabelleProgrammieren;
        private System.Windows.Forms.Button btn_TabelleLöschen;
        private System.Windows.Forms.Button btn_TabelleEinlesen;
        private System.Windows.Forms.Button btn_Add;
        private System.Windows.Forms.Button btn_Remove;
        private System.Windows.Forms.DataGridView dgv_TabellenAnsicht;
    }
}
