using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Threading;
using System.Resources;

using NeedfulThings;
using EASYBUSCommands;

using EASYBUSFunctions;

using EASYBUSModule;

using Display;

namespace EasyBusElemente
{
    public partial class uc_EasybusModule : UserControl
    {
        /// <summary>
        /// Builds the control tree; value controls and the settings tab strip start hidden, and the
        /// read timer starts stopped at a 3500 ms interval.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.p_Background = new System.Windows.Forms.Panel();
            this.sC_Background = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gb_ModuleInformation = new System.Windows.Forms.GroupBox();
            this.tlp_ModuleInformation = new System.Windows.Forms.TableLayoutPanel();
            this.l_ModuleDesignator = new System.Windows.Forms.Label();
            this.l_MeasuringValue = new System.Windows.Forms.Label();
            this.ls_ModuleDesignator = new System.Windows.Forms.Label();
            this.ls_DisplayValue = new System.Windows.Forms.Label();
            this.l_ModuleIDNumber = new System.Windows.Forms.Label();
            this.ls_MeasunringRangeFrom = new System.Windows.Forms.Label();
            this.l_MinMessbereich = new System.Windows.Forms.Label();
            this.ls_MeasunringRangeTo = new System.Windows.Forms.Label();
            this.l_MaxMessbereich = new System.Windows.Forms.Label();
            this.l_MeasuringUnit = new System.Windows.Forms.Label();
            this.ls_ModuleType = new System.Windows.Forms.Label();
            this.l_ModuleType = new System.Windows.Forms.Label();
            this.ls_ModuleIDNumber = new System.Windows.Forms.Label();
            this.ls_ModuleVersion = new System.Windows.Forms.Label();
            this.l_ModuleVersion = new System.Windows.Forms.Label();
            this.l_ModuleAddress = new System.Windows.Forms.Label();
            this.ls_ModuleAddress = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tlp_Settings = new System.Windows.Forms.TableLayoutPanel();
            this.tc_Settings = new System.Windows.Forms.TabControl();
            this.tp_ModuleSettings = new System.Windows.Forms.TabPage();
            this.tlp_ModuleSettings = new System.Windows.Forms.TableLayoutPanel();
            this.cb_ErweiterteGrenzen = new System.Windows.Forms.CheckBox();
            this.ls_ModuleDesignator2 = new System.Windows.Forms.Label();
            this.da_Address = new Display.DigitAnzeige();
            this.ls_ModuleAddress2 = new System.Windows.Forms.Label();
            this.cb_DoNotInterruptActiveLogger = new System.Windows.Forms.CheckBox();
            this.mtb_DeviceDesignator = new System.Windows.Forms.MaskedTextBox();
            this.cb_AnzeigeVonFE1Aus = new System.Windows.Forms.CheckBox();
            this.cb_AnzeigeVonFE2Aus = new System.Windows.Forms.CheckBox();
            this.l_LoggerStatus = new System.Windows.Forms.Label();
            this.b_LoggerDatenLöschen = new System.Windows.Forms.Button();
            this.tp_PulseSettings = new System.Windows.Forms.TabPage();
            this.tlp_PulseSettings = new System.Windows.Forms.TableLayoutPanel();
            this.ls_xxxSekunden = new System.Windows.Forms.Label();
            this.ls_xxxImpulseIn = new System.Windows.Forms.Label();
            this.ls_Maximal = new System.Windows.Forms.Label();
            this.da_Impulse = new Display.DigitAnzeige();
            this.da_Zeitspanne = new Display.DigitAnzeige();
            this.ls_MinMaxDpPosWählen = new System.Windows.Forms.Label();
            this.ls_EinheitWählen = new System.Windows.Forms.Label();
            this.ls_ImpulsLoggerBeispiel = new System.Windows.Forms.Label();
            this.tp_OffsetAndScale = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.ls_Offset = new System.Windows.Forms.Label();
            this.ls_Scale = new System.Windows.Forms.Label();
            this.da_Offset = new Display.DigitAnzeige();
            this.da_Scale = new Display.DigitAnzeige();
            this.gb_MeasuringSettings = new System.Windows.Forms.GroupBox();
            this.tlp_MeasuringSettings = new System.Windows.Forms.TableLayoutPanel();
            this.dA_MinAnzeigebereich = new Display.DigitAnzeige();
            this.cb_DisplayUnit = new System.Windows.Forms.ComboBox();
            this.cb_DisplayMeasuringKind = new System.Windows.Forms.ComboBox();
            this.ls_MeasuringKind = new System.Windows.Forms.Label();
            this.ls_MeasuringUnit = new System.Windows.Forms.Label();
            this.ls_MeasunringRangeTo2 = new System.Windows.Forms.Label();
            this.ls_DisplayRange = new System.Windows.Forms.Label();
            this.l_Display_Unit2 = new System.Windows.Forms.Label();
            this.ls_DecimalPointPosition = new System.Windows.Forms.Label();
            this.cb_DecimalPointPosition = new System.Windows.Forms.ComboBox();
            this.dA_MaxAnzeigebereich = new Display.DigitAnzeige();
            this.gb_AlarmSettings = new System.Windows.Forms.GroupBox();
            this.tlp_AlarmSettings = new System.Windows.Forms.TableLayoutPanel();
            this.ls_MinAlarm = new System.Windows.Forms.Label();
            this.ls_MaxAlarm = new System.Windows.Forms.Label();
            this.ls_AlarmDelay = new System.Windows.Forms.Label();
            this.da_MinAlarm = new Display.DigitAnzeige();
            this.da_MaxAlarm = new Display.DigitAnzeige();
            this.da_AlarmDelay = new Display.DigitAnzeige();
            this.l_Display_Unit3 = new System.Windows.Forms.Label();
            this.l_Display_Unit4 = new System.Windows.Forms.Label();
            this.l_AlarmUnit = new System.Windows.Forms.Label();
            this.tmr_MesswertLesen = new System.Windows.Forms.Timer(this.components);
            this.p_Background.SuspendLayout();
            this.sC_Background.Panel1.SuspendLayout();
            this.sC_Background.Panel2.SuspendLayout();
            this.sC_Background.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gb_ModuleInformation.SuspendLayout();
            this.tlp_ModuleInformation.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tlp_Settings.SuspendLayout();
            this.tc_Settings.SuspendLayout();
            this.tp_ModuleSettings.SuspendLayout();
            this.tlp_ModuleSettings.SuspendLayout();
            this.tp_PulseSettings.SuspendLayout();
            this.tlp_PulseSettings.SuspendLayout();
            this.tp_OffsetAndScale.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.gb_MeasuringSettings.SuspendLayout();
            this.tlp_MeasuringSettings.SuspendLayout();
            this.gb_AlarmSettings.SuspendLayout();
            this.tlp_AlarmSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_Background
            // 
            this.p_Background.AutoScroll = true;
            this.p_Background.AutoSize = true;
            this.p_Background.BackColor = System.Drawing.Color.Transparent;
            this.p_Background.Controls.Add(this.sC_Background);
            this.p_Background.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_Background.Location = new System.Drawing.Point(0, 0);
            this.p_Background.Margin = new System.Windows.Forms.Padding(0);
            this.p_Background.Name = "p_Background";
            this.p_Background.Size = new System.Drawing.Size(445, 567);
            this.p_Background.TabIndex = 0;
            // 
            // sC_Background
            // 
            this.sC_Background.BackColor = System.Drawing.Color.Transparent;
            this.sC_Background.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sC_Background.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.sC_Background.IsSplitterFixed = true;
            this.sC_Background.Location = new System.Drawing.Point(0, 0);
            this.sC_Background.Margin = new System.Windows.Forms.Padding(0);
            this.sC_Background.Name = "sC_Background";
            this.sC_Background.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // sC_Background.Panel1
            // 
            this.sC_Background.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.sC_Background.Panel1.Controls.Add(this.panel1);
            // 
            // sC_Background.Panel2
            // 
            this.sC_Background.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.sC_Background.Panel2.Controls.Add(this.panel2);
            this.sC_Background.Size = new System.Drawing.Size(445, 567);
            this.sC_Background.SplitterDistance = 160;
            this.sC_Background.SplitterWidth = 1;
            this.sC_Background.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.gb_ModuleInformation);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(445, 160);
            this.panel1.TabIndex = 1;
            // 
            // gb_ModuleInformation
            // 
            this.gb_ModuleInformation.BackColor = System.Drawing.Color.Transparent;
            this.gb_ModuleInformation.Controls.Add(this.tlp_ModuleInformation);
            this.gb_ModuleInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_ModuleInformation.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.gb_ModuleInformation.Location = new System.Drawing.Point(0, 0);
            this.gb_ModuleInformation.Margin = new System.Windows.Forms.Padding(0);
            this.gb_ModuleInformation.Name = "gb_ModuleInformation";
            this.gb_ModuleInformation.Padding = new System.Windows.Forms.Padding(0);
            this.gb_ModuleInformation.Size = new System.Drawing.Size(445, 160);
            this.gb_ModuleInformation.TabIndex = 0;
            this.gb_ModuleInformation.TabStop = false;
            this.gb_ModuleInformation.Text = "%ModuleInformation%";
            this.gb_ModuleInformation.UseCompatibleTextRendering = true;
            // 
            // tlp_ModuleInformation
            // 
            this.tlp_ModuleInformation.BackColor = System.Drawing.Color.Transparent;
            this.tlp_ModuleInformation.ColumnCount = 5;
            this.tlp_ModuleInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 158F));
            this.tlp_ModuleInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tlp_ModuleInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tlp_ModuleInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tlp_ModuleInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 111F));
            this.tlp_ModuleInformation.Controls.Add(this.l_ModuleDesignator, 1, 1);
            this.tlp_ModuleInformation.Controls.Add(this.l_MeasuringValue, 1, 6);


            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleDesignator, 0, 1);
            this.tlp_ModuleInformation.Controls.Add(this.ls_DisplayValue, 0, 6);
            this.tlp_ModuleInformation.Controls.Add(this.l_ModuleIDNumber, 1, 3);
            this.tlp_ModuleInformation.Controls.Add(this.ls_MeasunringRangeFrom, 0, 5);
            this.tlp_ModuleInformation.Controls.Add(this.l_MinMessbereich, 1, 5);
            this.tlp_ModuleInformation.Controls.Add(this.ls_MeasunringRangeTo, 2, 5);
            this.tlp_ModuleInformation.Controls.Add(this.l_MaxMessbereich, 3, 5);
            this.tlp_ModuleInformation.Controls.Add(this.l_MeasuringUnit, 4, 5);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleType, 0, 0);
            this.tlp_ModuleInformation.Controls.Add(this.l_ModuleType, 1, 0);
          
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleIDNumber, 0, 3);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleVersion, 0, 2);
            this.tlp_ModuleInformation.Controls.Add(this.l_ModuleVersion, 1, 2);
            this.tlp_ModuleInformation.Controls.Add(this.l_ModuleAddress, 1, 4);
            this.tlp_ModuleInformation.Controls.Add(this.ls_ModuleAddress, 0, 4);
            this.tlp_ModuleInformation.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlp_ModuleInformation.Location = new System.Drawing.Point(0, 13);
            this.tlp_ModuleInformation.Margin = new System.Windows.Forms.Padding(0);
            this.tlp_ModuleInformation.Name = "tlp_ModuleInformation";
            this.tlp_ModuleInformation.RowCount = 7;
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleInformation.Size = new System.Drawing.Size(445, 167);
            this.tlp_ModuleInformation.TabIndex = 0;
            
            // 
            // l_ModuleDesignator
            // 
            this.l_ModuleDesignator.AutoSize = true;
            this.tlp_ModuleInformation.SetColumnSpan(this.l_ModuleDesignator, 4);
            this.l_ModuleDesignator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_ModuleDesignator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_ModuleDesignator.Location = new System.Drawing.Point(161, 20);
            this.l_ModuleDesignator.Name = "l_ModuleDesignator";
            this.l_ModuleDesignator.Size = new System.Drawing.Size(281, 20);
            this.l_ModuleDesignator.TabIndex = 30;
            this.l_ModuleDesignator.Text = "%phyDesignator%";
            this.l_ModuleDesignator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.l_ModuleDesignator.Visible = false;
            
            // 
            // l_MeasuringValue
            // 
            this.l_MeasuringValue.AutoSize = true;
            this.l_MeasuringValue.BackColor = System.Drawing.Color.Transparent;
            this.tlp_ModuleInformation.SetColumnSpan(this.l_MeasuringValue, 4);
            this.l_MeasuringValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_MeasuringValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_MeasuringValue.Location = new System.Drawing.Point(161, 120);
            this.l_MeasuringValue.Name = "l_MeasuringValue";
            this.l_MeasuringValue.Size = new System.Drawing.Size(281, 47);
            this.l_MeasuringValue.TabIndex = 38;
            this.l_MeasuringValue.Text = "%phyMeasuring Value% + %[Display_Unit]%";
            this.l_MeasuringValue.Visible = false;
             
            // 
            // ls_ModuleDesignator
            // 
            this.ls_ModuleDesignator.AutoSize = true;
            this.ls_ModuleDesignator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ModuleDesignator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_ModuleDesignator.Location = new System.Drawing.Point(3, 20);
            this.ls_ModuleDesignator.Name = "ls_ModuleDesignator";
            this.ls_ModuleDesignator.Size = new System.Drawing.Size(152, 20);
            this.ls_ModuleDesignator.TabIndex = 28;
            this.ls_ModuleDesignator.Text = "%Designator%";
            this.ls_ModuleDesignator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_DisplayValue
            // 
            this.ls_DisplayValue.AutoSize = true;
            this.ls_DisplayValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_DisplayValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_DisplayValue.Location = new System.Drawing.Point(3, 120);
            this.ls_DisplayValue.Name = "ls_DisplayValue";
            this.ls_DisplayValue.Size = new System.Drawing.Size(152, 47);
            this.ls_DisplayValue.TabIndex = 39;
            this.ls_DisplayValue.Text = "%Measuring Value%";
           

            // 
            // l_ModuleIDNumber
            // 
            this.l_ModuleIDNumber.AutoSize = true;
            this.tlp_ModuleInformation.SetColumnSpan(this.l_ModuleIDNumber, 4);
            this.l_ModuleIDNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_ModuleIDNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_ModuleIDNumber.Location = new System.Drawing.Point(161, 60);
            this.l_ModuleIDNumber.Name = "l_ModuleIDNumber";
            this.l_ModuleIDNumber.Size = new System.Drawing.Size(281, 20);
            this.l_ModuleIDNumber.TabIndex = 6;
            this.l_ModuleIDNumber.Text = "%phyID-Number%";
            this.l_ModuleIDNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.l_ModuleIDNumber.Visible = false;
            // 
            // ls_MeasunringRangeFrom
            // 
            this.ls_MeasunringRangeFrom.AutoSize = true;
            this.ls_MeasunringRangeFrom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_MeasunringRangeFrom.Location = new System.Drawing.Point(3, 100);
            this.ls_MeasunringRangeFrom.Name = "ls_MeasunringRangeFrom";
            this.ls_MeasunringRangeFrom.Size = new System.Drawing.Size(152, 20);
            this.ls_MeasunringRangeFrom.TabIndex = 29;
            this.ls_MeasunringRangeFrom.Text = "%Measuring Range from%";
            this.ls_MeasunringRangeFrom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ls_MeasunringRangeFrom.Click += new System.EventHandler(this.ls_MeasunringRangeFrom_Click);
            // 
            // l_MinMessbereich
            // 
            this.l_MinMessbereich.AutoSize = true;
            this.l_MinMessbereich.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_MinMessbereich.Location = new System.Drawing.Point(161, 100);
            this.l_MinMessbereich.Name = "l_MinMessbereich";
            this.l_MinMessbereich.Size = new System.Drawing.Size(58, 20);
            this.l_MinMessbereich.TabIndex = 33;
            this.l_MinMessbereich.Text = "%##,##%";
            this.l_MinMessbereich.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.l_MinMessbereich.Visible = false;
            // 
            // ls_MeasunringRangeTo
            // 
            this.ls_MeasunringRangeTo.AutoSize = true;
            this.ls_MeasunringRangeTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_MeasunringRangeTo.Location = new System.Drawing.Point(225, 100);
            this.ls_MeasunringRangeTo.Name = "ls_MeasunringRangeTo";
            this.ls_MeasunringRangeTo.Size = new System.Drawing.Size(32, 13);
            this.ls_MeasunringRangeTo.TabIndex = 32;
            this.ls_MeasunringRangeTo.Text = "%to%";
            this.ls_MeasunringRangeTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
           
            // 
            // l_MaxMessbereich
            // 
            this.l_MaxMessbereich.AutoSize = true;
            this.l_MaxMessbereich.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_MaxMessbereich.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_MaxMessbereich.Location = new System.Drawing.Point(273, 100);
            this.l_MaxMessbereich.Name = "l_MaxMessbereich";
            this.l_MaxMessbereich.Size = new System.Drawing.Size(58, 20);
            this.l_MaxMessbereich.TabIndex = 31;
            this.l_MaxMessbereich.Text = "%##,##%";
            this.l_MaxMessbereich.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.l_MaxMessbereich.Visible = false;
            // 
            // l_MeasuringUnit
            // 
            this.l_MeasuringUnit.AutoSize = true;
            this.l_MeasuringUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_MeasuringUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_MeasuringUnit.Location = new System.Drawing.Point(337, 100);
            this.l_MeasuringUnit.Name = "l_MeasuringUnit";
            this.l_MeasuringUnit.Size = new System.Drawing.Size(105, 20);
            this.l_MeasuringUnit.TabIndex = 34;
            this.l_MeasuringUnit.Text = "%[Meas_Unit]%";
            this.l_MeasuringUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.l_MeasuringUnit.Visible = false;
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
            this.l_ModuleType.Size = new System.Drawing.Size(281, 20);
            this.l_ModuleType.TabIndex = 8;
            this.l_ModuleType.Text = "%phyModuleType%";
            this.l_ModuleType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.l_ModuleType.Visible = false;
            // 
            // ls_ModuleIDNumber
            // 
            this.ls_ModuleIDNumber.AutoSize = true;
            this.ls_ModuleIDNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ModuleIDNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_ModuleIDNumber.Location = new System.Drawing.Point(3, 60);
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
            this.ls_ModuleVersion.Location = new System.Drawing.Point(3, 40);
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
            this.l_ModuleVersion.Location = new System.Drawing.Point(161, 40);
            this.l_ModuleVersion.Name = "l_ModuleVersion";
            this.l_ModuleVersion.Size = new System.Drawing.Size(281, 20);
            this.l_ModuleVersion.TabIndex = 36;
            this.l_ModuleVersion.Text = "%phyModuleVersion%";
            this.l_ModuleVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.l_ModuleVersion.Visible = false;
            // 
            // l_ModuleAddress
            // 
            this.l_ModuleAddress.AutoSize = true;
            this.tlp_ModuleInformation.SetColumnSpan(this.l_ModuleAddress, 4);
            this.l_ModuleAddress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_ModuleAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_ModuleAddress.Location = new System.Drawing.Point(161, 80);
            this.l_ModuleAddress.Name = "l_ModuleAddress";
            this.l_ModuleAddress.Size = new System.Drawing.Size(281, 20);
            this.l_ModuleAddress.TabIndex = 7;
            this.l_ModuleAddress.Text = "%phyAddress%";
            this.l_ModuleAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.l_ModuleAddress.Visible = false;
            // 
            // ls_ModuleAddress
            // 
            this.ls_ModuleAddress.AutoSize = true;
            this.ls_ModuleAddress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ModuleAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_ModuleAddress.Location = new System.Drawing.Point(3, 80);
            this.ls_ModuleAddress.Name = "ls_ModuleAddress";
            this.ls_ModuleAddress.Size = new System.Drawing.Size(152, 20);
            this.ls_ModuleAddress.TabIndex = 1;
            this.ls_ModuleAddress.Text = "%Address%";
            this.ls_ModuleAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.tlp_Settings);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(445, 406);
            this.panel2.TabIndex = 1;
            // 
            // tlp_Settings
            // 
            this.tlp_Settings.AutoScroll = true;
            this.tlp_Settings.BackColor = System.Drawing.Color.Transparent;
            this.tlp_Settings.ColumnCount = 1;
            this.tlp_Settings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_Settings.Controls.Add(this.tc_Settings, 0, 0);
            this.tlp_Settings.Controls.Add(this.gb_MeasuringSettings, 0, 1);
            this.tlp_Settings.Controls.Add(this.gb_AlarmSettings, 0, 2);
            this.tlp_Settings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_Settings.Location = new System.Drawing.Point(0, 0);
            this.tlp_Settings.Margin = new System.Windows.Forms.Padding(0);
            this.tlp_Settings.Name = "tlp_Settings";
            this.tlp_Settings.RowCount = 3;
            this.tlp_Settings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 45.45454F));
            this.tlp_Settings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 31.81818F));
            this.tlp_Settings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 22.72727F));
            this.tlp_Settings.Size = new System.Drawing.Size(445, 406);
            this.tlp_Settings.TabIndex = 5;
            // 
            // tc_Settings
            // 
            this.tc_Settings.Controls.Add(this.tp_ModuleSettings);
            this.tc_Settings.Controls.Add(this.tp_PulseSettings);
            this.tc_Settings.Controls.Add(this.tp_OffsetAndScale);
            this.tc_Settings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc_Settings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tc_Settings.HotTrack = true;
            this.tc_Settings.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.tc_Settings.Location = new System.Drawing.Point(0, 0);
            this.tc_Settings.Margin = new System.Windows.Forms.Padding(0);
            this.tc_Settings.Name = "tc_Settings";
            this.tc_Settings.Padding = new System.Drawing.Point(0, 0);
            this.tc_Settings.SelectedIndex = 0;
            this.tc_Settings.Size = new System.Drawing.Size(445, 184);
            this.tc_Settings.TabIndex = 4;
            this.tc_Settings.TabStop = false;
            this.tc_Settings.Visible = false;
            this.tc_Settings.SelectedIndexChanged += new System.EventHandler(this.tc_Settings_SelectedIndexChanged);
            // 
            // tp_ModuleSettings
            // 
            this.tp_ModuleSettings.BackColor = System.Drawing.Color.Transparent;
            this.tp_ModuleSettings.Controls.Add(this.tlp_ModuleSettings);
            this.tp_ModuleSettings.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tp_ModuleSettings.Location = new System.Drawing.Point(4, 22);
            this.tp_ModuleSettings.Margin = new System.Windows.Forms.Padding(0);
            this.tp_ModuleSettings.Name = "tp_ModuleSettings";
            this.tp_ModuleSettings.Size = new System.Drawing.Size(437, 158);
            this.tp_ModuleSettings.TabIndex = 0;
            this.tp_ModuleSettings.Text = "%Modul-Einstellungen%";
            this.tp_ModuleSettings.UseVisualStyleBackColor = true;
            // 
            // tlp_ModuleSettings
            // 
            this.tlp_ModuleSettings.BackColor = System.Drawing.Color.Transparent;
            this.tlp_ModuleSettings.ColumnCount = 2;
            this.tlp_ModuleSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 198F));
            this.tlp_ModuleSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 239F));
            this.tlp_ModuleSettings.Controls.Add(this.cb_ErweiterteGrenzen, 0, 3); 
            this.tlp_ModuleSettings.Controls.Add(this.ls_ModuleDesignator2, 0, 0);
            this.tlp_ModuleSettings.Controls.Add(this.da_Address, 1, 1);
            this.tlp_ModuleSettings.Controls.Add(this.ls_ModuleAddress2, 0, 1);
            this.tlp_ModuleSettings.Controls.Add(this.cb_DoNotInterruptActiveLogger, 0, 2);
            this.tlp_ModuleSettings.Controls.Add(this.mtb_DeviceDesignator, 1, 0);
            this.tlp_ModuleSettings.Controls.Add(this.cb_AnzeigeVonFE1Aus, 0, 4);
            this.tlp_ModuleSettings.Controls.Add(this.cb_AnzeigeVonFE2Aus, 0, 5);
            this.tlp_ModuleSettings.Controls.Add(this.l_LoggerStatus, 1, 3);
            this.tlp_ModuleSettings.Controls.Add(this.b_LoggerDatenLöschen, 1, 4);
            this.tlp_ModuleSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_ModuleSettings.Location = new System.Drawing.Point(0, 0);
            this.tlp_ModuleSettings.Margin = new System.Windows.Forms.Padding(0);
            this.tlp_ModuleSettings.Name = "tlp_ModuleSettings";
            this.tlp_ModuleSettings.RowCount = 6;
            this.tlp_ModuleSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tlp_ModuleSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tlp_ModuleSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tlp_ModuleSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tlp_ModuleSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tlp_ModuleSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_ModuleSettings.Size = new System.Drawing.Size(437, 158);
            this.tlp_ModuleSettings.TabIndex = 0;
            // 
            // cb_ErweiterteGrenzen
            // 
            this.cb_ErweiterteGrenzen.AutoSize = true;
            this.cb_ErweiterteGrenzen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_ErweiterteGrenzen.Enabled = false;
            this.cb_ErweiterteGrenzen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_ErweiterteGrenzen.Location = new System.Drawing.Point(6, 73);
            this.cb_ErweiterteGrenzen.Margin = new System.Windows.Forms.Padding(6, 1, 1, 1);
            this.cb_ErweiterteGrenzen.Name = "cb_ErweiterteGrenzen";
            this.cb_ErweiterteGrenzen.Size = new System.Drawing.Size(191, 22);
            this.cb_ErweiterteGrenzen.TabIndex = 34;
            this.cb_ErweiterteGrenzen.Text = "%ErweiterteGrenzen%";
            this.cb_ErweiterteGrenzen.Visible = false;
            this.cb_ErweiterteGrenzen.CheckedChanged += new System.EventHandler(this.cb_ErweiterteGrenzen_CheckedChanged);
            // 
            // ls_ModuleDesignator2
            // 
            this.ls_ModuleDesignator2.AutoSize = true;
            this.ls_ModuleDesignator2.BackColor = System.Drawing.Color.Transparent;
            this.ls_ModuleDesignator2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ModuleDesignator2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_ModuleDesignator2.Location = new System.Drawing.Point(3, 0);
            this.ls_ModuleDesignator2.Name = "ls_ModuleDesignator2";
            this.ls_ModuleDesignator2.Size = new System.Drawing.Size(192, 24);
            this.ls_ModuleDesignator2.TabIndex = 28;
            this.ls_ModuleDesignator2.Text = "%Designator%";
            this.ls_ModuleDesignator2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            this.da_Address.Location = new System.Drawing.Point(198, 24);
            this.da_Address.Margin = new System.Windows.Forms.Padding(0);
            this.da_Address.MaxLeadingDigitWhenNegative = ((short)(1));
            this.da_Address.Name = "da_Address";
            this.da_Address.Size = new System.Drawing.Size(36, 20);
            this.da_Address.TabIndex = 29;
            this.da_Address.Text = "0";
            this.da_Address.Value = 0D;
            this.da_Address.Visible = false;
            this.da_Address.Leave += new System.EventHandler(this.da_Address_Leave);
            // 
            // ls_ModuleAddress2
            // 
            this.ls_ModuleAddress2.AutoSize = true;
            this.ls_ModuleAddress2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ModuleAddress2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_ModuleAddress2.Location = new System.Drawing.Point(3, 24);
            this.ls_ModuleAddress2.Name = "ls_ModuleAddress2";
            this.ls_ModuleAddress2.Size = new System.Drawing.Size(192, 24);
            this.ls_ModuleAddress2.TabIndex = 1;
            this.ls_ModuleAddress2.Text = "%Address%";
            this.ls_ModuleAddress2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_DoNotInterruptActiveLogger
            // 
            this.cb_DoNotInterruptActiveLogger.AutoSize = true;
            this.tlp_ModuleSettings.SetColumnSpan(this.cb_DoNotInterruptActiveLogger, 2);
            this.cb_DoNotInterruptActiveLogger.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_DoNotInterruptActiveLogger.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_DoNotInterruptActiveLogger.Location = new System.Drawing.Point(6, 49);
            this.cb_DoNotInterruptActiveLogger.Margin = new System.Windows.Forms.Padding(6, 1, 1, 1);
            this.cb_DoNotInterruptActiveLogger.Name = "cb_DoNotInterruptActiveLogger";
            this.cb_DoNotInterruptActiveLogger.Size = new System.Drawing.Size(430, 22);
            this.cb_DoNotInterruptActiveLogger.TabIndex = 31;
            this.cb_DoNotInterruptActiveLogger.Text = "%DoNotInterruptActiveLogger%";
            this.cb_DoNotInterruptActiveLogger.Visible = false;
            this.cb_DoNotInterruptActiveLogger.CheckedChanged += new System.EventHandler(this.cb_DoNotInterruptActiveLogger_CheckedChanged);
            this.cb_DoNotInterruptActiveLogger.CheckStateChanged += new System.EventHandler(this.cb_DoNotInterruptActiveLogger_CheckStateChanged);
            // 
            // mtb_DeviceDesignator
            // 
            this.mtb_DeviceDesignator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mtb_DeviceDesignator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mtb_DeviceDesignator.Location = new System.Drawing.Point(198, 0);
            this.mtb_DeviceDesignator.Margin = new System.Windows.Forms.Padding(0);
            this.mtb_DeviceDesignator.Name = "mtb_DeviceDesignator";
            this.mtb_DeviceDesignator.PromptChar = ' ';
            this.mtb_DeviceDesignator.Size = new System.Drawing.Size(239, 20);
            this.mtb_DeviceDesignator.TabIndex = 32;
            this.mtb_DeviceDesignator.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            this.mtb_DeviceDesignator.Visible = false;
            this.mtb_DeviceDesignator.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mtb_DeviceDesignator_KeyPress);
            this.mtb_DeviceDesignator.Leave += new System.EventHandler(this.mtb_DeviceDesignator_Leave);
            // 
            // cb_AnzeigeVonFE1Aus
            // 
            this.cb_AnzeigeVonFE1Aus.AutoSize = true;
            this.cb_AnzeigeVonFE1Aus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_AnzeigeVonFE1Aus.Enabled = false;
            this.cb_AnzeigeVonFE1Aus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_AnzeigeVonFE1Aus.Location = new System.Drawing.Point(6, 97);
            this.cb_AnzeigeVonFE1Aus.Margin = new System.Windows.Forms.Padding(6, 1, 1, 1);
            this.cb_AnzeigeVonFE1Aus.Name = "cb_AnzeigeVonFE1Aus";
            this.cb_AnzeigeVonFE1Aus.Size = new System.Drawing.Size(191, 22);
            this.cb_AnzeigeVonFE1Aus.TabIndex = 33;
            this.cb_AnzeigeVonFE1Aus.Text = "%AnzeigeVonFE1Aus%";
            this.cb_AnzeigeVonFE1Aus.Visible = false;
            this.cb_AnzeigeVonFE1Aus.CheckedChanged += new System.EventHandler(this.cb_AnzeigeVonFE1Aus_CheckedChanged);
            // 
            // cb_AnzeigeVonFE2Aus
            // 
            this.cb_AnzeigeVonFE2Aus.AutoSize = true;
            this.cb_AnzeigeVonFE2Aus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_AnzeigeVonFE2Aus.Enabled = false;
            this.cb_AnzeigeVonFE2Aus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_AnzeigeVonFE2Aus.Location = new System.Drawing.Point(6, 121);
            this.cb_AnzeigeVonFE2Aus.Margin = new System.Windows.Forms.Padding(6, 1, 1, 1);
            this.cb_AnzeigeVonFE2Aus.Name = "cb_AnzeigeVonFE2Aus";
            this.cb_AnzeigeVonFE2Aus.Size = new System.Drawing.Size(191, 36);
            this.cb_AnzeigeVonFE2Aus.TabIndex = 35;
            this.cb_AnzeigeVonFE2Aus.Text = "%AnzeigeVonFE2Aus%";
            this.cb_AnzeigeVonFE2Aus.Visible = false;
            this.cb_AnzeigeVonFE2Aus.CheckedChanged += new System.EventHandler(this.cb_AnzeigeVonFE2Aus_CheckedChanged);
            // 
            // l_LoggerStatus
            // 
            this.l_LoggerStatus.AutoSize = true;
            this.l_LoggerStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_LoggerStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_LoggerStatus.ForeColor = System.Drawing.Color.Red;
            this.l_LoggerStatus.Location = new System.Drawing.Point(201, 72);
            this.l_LoggerStatus.Name = "l_LoggerStatus";
            this.l_LoggerStatus.Size = new System.Drawing.Size(233, 24);
            this.l_LoggerStatus.TabIndex = 36;
            this.l_LoggerStatus.Text = "%Loggeraufzeichnung läuft%";
            this.l_LoggerStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.l_LoggerStatus.Visible = false;
            // 
            // b_LoggerDatenLöschen
            // 
            this.b_LoggerDatenLöschen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.b_LoggerDatenLöschen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b_LoggerDatenLöschen.Location = new System.Drawing.Point(198, 96);
            this.b_LoggerDatenLöschen.Margin = new System.Windows.Forms.Padding(0);
            this.b_LoggerDatenLöschen.Name = "b_LoggerDatenLöschen";
            this.b_LoggerDatenLöschen.Size = new System.Drawing.Size(239, 24);
            this.b_LoggerDatenLöschen.TabIndex = 37;
            this.b_LoggerDatenLöschen.Text = "%Logger Daten Löschen%";
            this.b_LoggerDatenLöschen.Visible = false;
            // 
            // tp_PulseSettings
            // 
            this.tp_PulseSettings.BackColor = System.Drawing.Color.Transparent;
            this.tp_PulseSettings.Controls.Add(this.tlp_PulseSettings);
            this.tp_PulseSettings.Location = new System.Drawing.Point(4, 22);
            this.tp_PulseSettings.Margin = new System.Windows.Forms.Padding(0);
            this.tp_PulseSettings.Name = "tp_PulseSettings";
            this.tp_PulseSettings.Size = new System.Drawing.Size(437, 158);
            this.tp_PulseSettings.TabIndex = 1;
            this.tp_PulseSettings.Text = "%Impuls-Logger-Einstellungen%";
            this.tp_PulseSettings.UseVisualStyleBackColor = true;
            // 
            // tlp_PulseSettings
            // 
            this.tlp_PulseSettings.BackColor = System.Drawing.Color.Transparent;
            this.tlp_PulseSettings.ColumnCount = 5;
            this.tlp_PulseSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30.40919F));
            this.tlp_PulseSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.36809F));
            this.tlp_PulseSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 39.23767F));
            this.tlp_PulseSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.98504F));
            this.tlp_PulseSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 197F));
            this.tlp_PulseSettings.Controls.Add(this.ls_xxxSekunden, 4, 0);
            this.tlp_PulseSettings.Controls.Add(this.ls_xxxImpulseIn, 2, 0);
            this.tlp_PulseSettings.Controls.Add(this.ls_Maximal, 0, 0);
            this.tlp_PulseSettings.Controls.Add(this.da_Impulse, 1, 0);
            this.tlp_PulseSettings.Controls.Add(this.da_Zeitspanne, 3, 0);
            this.tlp_PulseSettings.Controls.Add(this.ls_MinMaxDpPosWählen, 0, 1);
            this.tlp_PulseSettings.Controls.Add(this.ls_EinheitWählen, 0, 2);
            this.tlp_PulseSettings.Controls.Add(this.ls_ImpulsLoggerBeispiel, 0, 3);
            this.tlp_PulseSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_PulseSettings.Location = new System.Drawing.Point(0, 0);
            this.tlp_PulseSettings.Margin = new System.Windows.Forms.Padding(0);
            this.tlp_PulseSettings.Name = "tlp_PulseSettings";
            this.tlp_PulseSettings.RowCount = 5;
            this.tlp_PulseSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.4F));
            this.tlp_PulseSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.4F));
            this.tlp_PulseSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.4F));
            this.tlp_PulseSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 26.9F));
            this.tlp_PulseSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 26.9F));
            this.tlp_PulseSettings.Size = new System.Drawing.Size(437, 158);
            this.tlp_PulseSettings.TabIndex = 0;
            // 
            // ls_xxxSekunden
            // 
            this.ls_xxxSekunden.AutoSize = true;
            this.ls_xxxSekunden.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_xxxSekunden.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_xxxSekunden.Location = new System.Drawing.Point(238, 1);
            this.ls_xxxSekunden.Margin = new System.Windows.Forms.Padding(1);
            this.ls_xxxSekunden.Name = "ls_xxxSekunden";
            this.ls_xxxSekunden.Size = new System.Drawing.Size(198, 22);
            this.ls_xxxSekunden.TabIndex = 9;
            this.ls_xxxSekunden.Text = "%xxxSekunden%";
            this.ls_xxxSekunden.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_xxxImpulseIn
            // 
            this.ls_xxxImpulseIn.AutoSize = true;
            this.ls_xxxImpulseIn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_xxxImpulseIn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_xxxImpulseIn.Location = new System.Drawing.Point(109, 1);
            this.ls_xxxImpulseIn.Margin = new System.Windows.Forms.Padding(1);
            this.ls_xxxImpulseIn.Name = "ls_xxxImpulseIn";
            this.ls_xxxImpulseIn.Size = new System.Drawing.Size(92, 22);
            this.ls_xxxImpulseIn.TabIndex = 8;
            this.ls_xxxImpulseIn.Text = "%xxxImpulseIn%";
            this.ls_xxxImpulseIn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_Maximal
            // 
            this.ls_Maximal.AutoSize = true;
            this.ls_Maximal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_Maximal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_Maximal.Location = new System.Drawing.Point(1, 1);
            this.ls_Maximal.Margin = new System.Windows.Forms.Padding(1);
            this.ls_Maximal.Name = "ls_Maximal";
            this.ls_Maximal.Size = new System.Drawing.Size(70, 22);
            this.ls_Maximal.TabIndex = 2;
            this.ls_Maximal.Text = "%Maximal%";
            this.ls_Maximal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // da_Impulse
            // 
            this.da_Impulse.AllowNegativeValues = true;
            this.da_Impulse.DecimalPointPosition = 0;
            this.da_Impulse.DecimalPointSeperatorCharacter = ',';
            this.da_Impulse.DecimalPointSeperatorString = ",";
            this.da_Impulse.Digits = 4;
            this.da_Impulse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.da_Impulse.Location = new System.Drawing.Point(72, 0);
            this.da_Impulse.Margin = new System.Windows.Forms.Padding(0);
            this.da_Impulse.MaxLeadingDigitWhenNegative = ((short)(1));
            this.da_Impulse.Name = "da_Impulse";
            this.da_Impulse.Size = new System.Drawing.Size(36, 20);
            this.da_Impulse.TabIndex = 3;
            this.da_Impulse.Text = "0";
            this.da_Impulse.Value = 0D;
            this.da_Impulse.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.da_KeyPress);
            this.da_Impulse.Leave += new System.EventHandler(this.da_Impulse_Leave);
            // 
            // da_Zeitspanne
            // 
            this.da_Zeitspanne.AllowNegativeValues = true;
            this.da_Zeitspanne.DecimalPointPosition = 0;
            this.da_Zeitspanne.DecimalPointSeperatorCharacter = ',';
            this.da_Zeitspanne.DecimalPointSeperatorString = ",";
            this.da_Zeitspanne.Digits = 4;
            this.da_Zeitspanne.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.da_Zeitspanne.Location = new System.Drawing.Point(202, 0);
            this.da_Zeitspanne.Margin = new System.Windows.Forms.Padding(0);
            this.da_Zeitspanne.MaxLeadingDigitWhenNegative = ((short)(1));
            this.da_Zeitspanne.Name = "da_Zeitspanne";
            this.da_Zeitspanne.Size = new System.Drawing.Size(35, 20);
            this.da_Zeitspanne.TabIndex = 4;
            this.da_Zeitspanne.Text = "0";
            this.da_Zeitspanne.Value = 0D;
            this.da_Zeitspanne.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.da_KeyPress);
            this.da_Zeitspanne.Leave += new System.EventHandler(this.da_Zeitspanne_Leave);
            // 
            // ls_MinMaxDpPosWählen
            // 
            this.ls_MinMaxDpPosWählen.AutoSize = true;
            this.tlp_PulseSettings.SetColumnSpan(this.ls_MinMaxDpPosWählen, 5);
            this.ls_MinMaxDpPosWählen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_MinMaxDpPosWählen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_MinMaxDpPosWählen.Location = new System.Drawing.Point(1, 25);
            this.ls_MinMaxDpPosWählen.Margin = new System.Windows.Forms.Padding(1);
            this.ls_MinMaxDpPosWählen.Name = "ls_MinMaxDpPosWählen";
            this.ls_MinMaxDpPosWählen.Size = new System.Drawing.Size(435, 22);
            this.ls_MinMaxDpPosWählen.TabIndex = 5;
            this.ls_MinMaxDpPosWählen.Text = "%MinMaxDpPosWählen%";
            this.ls_MinMaxDpPosWählen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_EinheitWählen
            // 
            this.ls_EinheitWählen.AutoSize = true;
            this.tlp_PulseSettings.SetColumnSpan(this.ls_EinheitWählen, 5);
            this.ls_EinheitWählen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_EinheitWählen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_EinheitWählen.Location = new System.Drawing.Point(1, 49);
            this.ls_EinheitWählen.Margin = new System.Windows.Forms.Padding(1);
            this.ls_EinheitWählen.Name = "ls_EinheitWählen";
            this.ls_EinheitWählen.Size = new System.Drawing.Size(435, 22);
            this.ls_EinheitWählen.TabIndex = 6;
            this.ls_EinheitWählen.Text = "%EinheitWählen%";
            this.ls_EinheitWählen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_ImpulsLoggerBeispiel
            // 
            this.ls_ImpulsLoggerBeispiel.AutoSize = true;
            this.tlp_PulseSettings.SetColumnSpan(this.ls_ImpulsLoggerBeispiel, 5);
            this.ls_ImpulsLoggerBeispiel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_ImpulsLoggerBeispiel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_ImpulsLoggerBeispiel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.ls_ImpulsLoggerBeispiel.Location = new System.Drawing.Point(1, 73);
            this.ls_ImpulsLoggerBeispiel.Margin = new System.Windows.Forms.Padding(1);
            this.ls_ImpulsLoggerBeispiel.Name = "ls_ImpulsLoggerBeispiel";
            this.tlp_PulseSettings.SetRowSpan(this.ls_ImpulsLoggerBeispiel, 2);
            this.ls_ImpulsLoggerBeispiel.Size = new System.Drawing.Size(435, 84);
            this.ls_ImpulsLoggerBeispiel.TabIndex = 7;
            this.ls_ImpulsLoggerBeispiel.Text = "%ImpulsLoggerBeispiel%";
            this.ls_ImpulsLoggerBeispiel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // tp_OffsetAndScale
            // 
            this.tp_OffsetAndScale.Controls.Add(this.tableLayoutPanel1);
            this.tp_OffsetAndScale.Location = new System.Drawing.Point(4, 22);
            this.tp_OffsetAndScale.Margin = new System.Windows.Forms.Padding(0);
            this.tp_OffsetAndScale.Name = "tp_OffsetAndScale";
            this.tp_OffsetAndScale.Size = new System.Drawing.Size(437, 158);
            this.tp_OffsetAndScale.TabIndex = 2;
            this.tp_OffsetAndScale.Text = "tp_OffsetAndScale";
            this.tp_OffsetAndScale.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 198F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 239F));
            this.tableLayoutPanel1.Controls.Add(this.ls_Offset, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.ls_Scale, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.da_Offset, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.da_Scale, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(437, 158);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // ls_Offset
            // 
            this.ls_Offset.AutoSize = true;
            this.ls_Offset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_Offset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_Offset.Location = new System.Drawing.Point(3, 0);
            this.ls_Offset.Name = "ls_Offset";
            this.ls_Offset.Size = new System.Drawing.Size(192, 24);
            this.ls_Offset.TabIndex = 28;
            this.ls_Offset.Text = "%Offset%";
            this.ls_Offset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_Scale
            // 
            this.ls_Scale.AutoSize = true;
            this.ls_Scale.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_Scale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_Scale.Location = new System.Drawing.Point(3, 24);
            this.ls_Scale.Name = "ls_Scale";
            this.ls_Scale.Size = new System.Drawing.Size(192, 24);
            this.ls_Scale.TabIndex = 29;
            this.ls_Scale.Text = "%Scale%";
            this.ls_Scale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // da_Offset
            // 
            this.da_Offset.AllowNegativeValues = true;
            this.da_Offset.DecimalPointPosition = 0;
            this.da_Offset.DecimalPointSeperatorCharacter = ',';
            this.da_Offset.DecimalPointSeperatorString = ",";
            this.da_Offset.Digits = 4;
            this.da_Offset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.da_Offset.Location = new System.Drawing.Point(198, 1);
            this.da_Offset.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.da_Offset.MaxLeadingDigitWhenNegative = ((short)(1));
            this.da_Offset.Name = "da_Offset";
            this.da_Offset.Size = new System.Drawing.Size(50, 20);
            this.da_Offset.TabIndex = 42;
            this.da_Offset.Text = "0";
            this.da_Offset.Value = 0D;
            this.da_Offset.Visible = false;
           
            // 
            // da_Scale
            // 
            this.da_Scale.AllowNegativeValues = true;
            this.da_Scale.DecimalPointPosition = 0;
            this.da_Scale.DecimalPointSeperatorCharacter = ',';
            this.da_Scale.DecimalPointSeperatorString = ",";
            this.da_Scale.Digits = 4;
            this.da_Scale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.da_Scale.Location = new System.Drawing.Point(198, 25);
            this.da_Scale.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.da_Scale.MaxLeadingDigitWhenNegative = ((short)(1));
            this.da_Scale.Name = "da_Scale";
            this.da_Scale.Size = new System.Drawing.Size(50, 20);
            this.da_Scale.TabIndex = 43;
            this.da_Scale.Text = "0";
            this.da_Scale.Value = 0D;
            this.da_Scale.Visible = false;
            
            // 
            // gb_MeasuringSettings
            // 
            this.gb_MeasuringSettings.BackColor = System.Drawing.Color.Transparent;
            this.gb_MeasuringSettings.Controls.Add(this.tlp_MeasuringSettings);
            this.gb_MeasuringSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_MeasuringSettings.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.gb_MeasuringSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_MeasuringSettings.Location = new System.Drawing.Point(0, 184);
            this.gb_MeasuringSettings.Margin = new System.Windows.Forms.Padding(0);
            this.gb_MeasuringSettings.Name = "gb_MeasuringSettings";
            this.gb_MeasuringSettings.Padding = new System.Windows.Forms.Padding(0);
            this.gb_MeasuringSettings.Size = new System.Drawing.Size(445, 129);
            this.gb_MeasuringSettings.TabIndex = 2;
            this.gb_MeasuringSettings.TabStop = false;
            this.gb_MeasuringSettings.Text = "%MeasuringSettings%";
            this.gb_MeasuringSettings.UseCompatibleTextRendering = true;
            // 
            // tlp_MeasuringSettings
            // 
            this.tlp_MeasuringSettings.AutoSize = true;
            this.tlp_MeasuringSettings.BackColor = System.Drawing.Color.Transparent;
            this.tlp_MeasuringSettings.ColumnCount = 5;
            this.tlp_MeasuringSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 158F));
            this.tlp_MeasuringSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tlp_MeasuringSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tlp_MeasuringSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tlp_MeasuringSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 111F));
            this.tlp_MeasuringSettings.Controls.Add(this.dA_MinAnzeigebereich, 1, 3);
            this.tlp_MeasuringSettings.Controls.Add(this.cb_DisplayUnit, 1, 1);
            this.tlp_MeasuringSettings.Controls.Add(this.cb_DisplayMeasuringKind, 1, 0);
            this.tlp_MeasuringSettings.Controls.Add(this.ls_MeasuringKind, 0, 0);
            this.tlp_MeasuringSettings.Controls.Add(this.ls_MeasuringUnit, 0, 1);
            this.tlp_MeasuringSettings.Controls.Add(this.ls_MeasunringRangeTo2, 2, 3);
            this.tlp_MeasuringSettings.Controls.Add(this.ls_DisplayRange, 0, 3);
            this.tlp_MeasuringSettings.Controls.Add(this.l_Display_Unit2, 4, 3);
            this.tlp_MeasuringSettings.Controls.Add(this.ls_DecimalPointPosition, 0, 2);
            this.tlp_MeasuringSettings.Controls.Add(this.cb_DecimalPointPosition, 1, 2);
            this.tlp_MeasuringSettings.Controls.Add(this.dA_MaxAnzeigebereich, 3, 3);
            this.tlp_MeasuringSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlp_MeasuringSettings.Location = new System.Drawing.Point(0, 13);
            this.tlp_MeasuringSettings.Margin = new System.Windows.Forms.Padding(0);
            this.tlp_MeasuringSettings.Name = "tlp_MeasuringSettings";
            this.tlp_MeasuringSettings.RowCount = 4;
            this.tlp_MeasuringSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlp_MeasuringSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlp_MeasuringSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlp_MeasuringSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tlp_MeasuringSettings.Size = new System.Drawing.Size(445, 102);
            this.tlp_MeasuringSettings.TabIndex = 0;
            // 
            // dA_MinAnzeigebereich
            // 
            this.dA_MinAnzeigebereich.AllowNegativeValues = true;
            this.dA_MinAnzeigebereich.DecimalPointPosition = 0;
            this.dA_MinAnzeigebereich.DecimalPointSeperatorCharacter = ',';
            this.dA_MinAnzeigebereich.DecimalPointSeperatorString = ",";
            this.dA_MinAnzeigebereich.Digits = 4;
            this.dA_MinAnzeigebereich.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dA_MinAnzeigebereich.Location = new System.Drawing.Point(158, 79);
            this.dA_MinAnzeigebereich.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.dA_MinAnzeigebereich.MaxLeadingDigitWhenNegative = ((short)(1));
            this.dA_MinAnzeigebereich.Name = "dA_MinAnzeigebereich";
            this.dA_MinAnzeigebereich.Size = new System.Drawing.Size(50, 20);
            this.dA_MinAnzeigebereich.TabIndex = 3;
            this.dA_MinAnzeigebereich.Text = "0";
            this.dA_MinAnzeigebereich.Value = 0D;
            this.dA_MinAnzeigebereich.Visible = false;
            this.dA_MinAnzeigebereich.Leave += new System.EventHandler(this.dA_MinAnzeigebereich_Leave);
            // 
            // cb_DisplayUnit
            // 
            this.cb_DisplayUnit.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cb_DisplayUnit.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.tlp_MeasuringSettings.SetColumnSpan(this.cb_DisplayUnit, 2);
            this.cb_DisplayUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_DisplayUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_DisplayUnit.FormattingEnabled = true;
            this.cb_DisplayUnit.Location = new System.Drawing.Point(158, 26);
            this.cb_DisplayUnit.Margin = new System.Windows.Forms.Padding(0);
            this.cb_DisplayUnit.Name = "cb_DisplayUnit";
            this.cb_DisplayUnit.Size = new System.Drawing.Size(112, 21);
            this.cb_DisplayUnit.TabIndex = 39;
            this.cb_DisplayUnit.Visible = false;
            this.cb_DisplayUnit.SelectionChangeCommitted += new System.EventHandler(this.cb_MeasuringUnit_SelectionChangeCommitted);
            this.cb_DisplayUnit.TextChanged += new System.EventHandler(this.cb_DisplayUnit_TextChanged);
            // 
            // cb_DisplayMeasuringKind
            // 
            this.cb_DisplayMeasuringKind.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cb_DisplayMeasuringKind.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.tlp_MeasuringSettings.SetColumnSpan(this.cb_DisplayMeasuringKind, 4);
            this.cb_DisplayMeasuringKind.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_DisplayMeasuringKind.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_DisplayMeasuringKind.FormattingEnabled = true;
            this.cb_DisplayMeasuringKind.Location = new System.Drawing.Point(158, 0);
            this.cb_DisplayMeasuringKind.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.cb_DisplayMeasuringKind.Name = "cb_DisplayMeasuringKind";
            this.cb_DisplayMeasuringKind.Size = new System.Drawing.Size(282, 21);
            this.cb_DisplayMeasuringKind.TabIndex = 3;
            this.cb_DisplayMeasuringKind.Visible = false;
            this.cb_DisplayMeasuringKind.SelectionChangeCommitted += new System.EventHandler(this.cb_MeasuringKind_SelectionChangeCommitted);
            // 
            // ls_MeasuringKind
            // 
            this.ls_MeasuringKind.AutoSize = true;
            this.ls_MeasuringKind.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_MeasuringKind.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_MeasuringKind.Location = new System.Drawing.Point(3, 0);
            this.ls_MeasuringKind.Name = "ls_MeasuringKind";
            this.ls_MeasuringKind.Size = new System.Drawing.Size(152, 26);
            this.ls_MeasuringKind.TabIndex = 1;
            this.ls_MeasuringKind.Text = "%MeasuringKind%";
            this.ls_MeasuringKind.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_MeasuringUnit
            // 
            this.ls_MeasuringUnit.AutoSize = true;
            this.ls_MeasuringUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_MeasuringUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_MeasuringUnit.Location = new System.Drawing.Point(3, 26);
            this.ls_MeasuringUnit.Name = "ls_MeasuringUnit";
            this.ls_MeasuringUnit.Size = new System.Drawing.Size(152, 26);
            this.ls_MeasuringUnit.TabIndex = 35;
            this.ls_MeasuringUnit.Text = "%Measuring Unit%";
            this.ls_MeasuringUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_MeasunringRangeTo2
            // 
            this.ls_MeasunringRangeTo2.AutoSize = true;
            this.ls_MeasunringRangeTo2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_MeasunringRangeTo2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_MeasunringRangeTo2.Location = new System.Drawing.Point(225, 78);
            this.ls_MeasunringRangeTo2.Name = "ls_MeasunringRangeTo2";
            this.ls_MeasunringRangeTo2.Size = new System.Drawing.Size(42, 24);
            this.ls_MeasunringRangeTo2.TabIndex = 36;
            this.ls_MeasunringRangeTo2.Text = "%to%";
            this.ls_MeasunringRangeTo2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_DisplayRange
            // 
            this.ls_DisplayRange.AutoSize = true;
            this.ls_DisplayRange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_DisplayRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_DisplayRange.Location = new System.Drawing.Point(3, 78);
            this.ls_DisplayRange.Name = "ls_DisplayRange";
            this.ls_DisplayRange.Size = new System.Drawing.Size(152, 24);
            this.ls_DisplayRange.TabIndex = 29;
            this.ls_DisplayRange.Text = "%Display Range from%";
            this.ls_DisplayRange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_Display_Unit2
            // 
            this.l_Display_Unit2.AutoSize = true;
            this.l_Display_Unit2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_Display_Unit2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_Display_Unit2.Location = new System.Drawing.Point(337, 78);
            this.l_Display_Unit2.Name = "l_Display_Unit2";
            this.l_Display_Unit2.Size = new System.Drawing.Size(105, 24);
            this.l_Display_Unit2.TabIndex = 37;
            this.l_Display_Unit2.Text = "%[Display_Unit]%";
            this.l_Display_Unit2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.l_Display_Unit2.Visible = false;
            // 
            // ls_DecimalPointPosition
            // 
            this.ls_DecimalPointPosition.AutoSize = true;
            this.ls_DecimalPointPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_DecimalPointPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_DecimalPointPosition.Location = new System.Drawing.Point(3, 52);
            this.ls_DecimalPointPosition.Name = "ls_DecimalPointPosition";
            this.ls_DecimalPointPosition.Size = new System.Drawing.Size(152, 26);
            this.ls_DecimalPointPosition.TabIndex = 38;
            this.ls_DecimalPointPosition.Text = "%Decimal Point Position%";
            this.ls_DecimalPointPosition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_DecimalPointPosition
            // 
            this.cb_DecimalPointPosition.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cb_DecimalPointPosition.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cb_DecimalPointPosition.BackColor = System.Drawing.SystemColors.Window;
            this.cb_DecimalPointPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_DecimalPointPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_DecimalPointPosition.FormattingEnabled = true;
            this.cb_DecimalPointPosition.Items.AddRange(new object[] {
            "####",
            "###,#",
            "##,##",
            "#,###"});
            this.cb_DecimalPointPosition.Location = new System.Drawing.Point(158, 52);
            this.cb_DecimalPointPosition.Margin = new System.Windows.Forms.Padding(0);
            this.cb_DecimalPointPosition.Name = "cb_DecimalPointPosition";
            this.cb_DecimalPointPosition.Size = new System.Drawing.Size(64, 21);
            this.cb_DecimalPointPosition.TabIndex = 40;
            this.cb_DecimalPointPosition.Text = "####";
            this.cb_DecimalPointPosition.Visible = false;
            this.cb_DecimalPointPosition.SelectionChangeCommitted += new System.EventHandler(this.cb_DecimalPointPosition_SelectionChangeCommitted);
            // 
            // dA_MaxAnzeigebereich
            // 
            this.dA_MaxAnzeigebereich.AllowNegativeValues = true;
            this.dA_MaxAnzeigebereich.DecimalPointPosition = 0;
            this.dA_MaxAnzeigebereich.DecimalPointSeperatorCharacter = ',';
            this.dA_MaxAnzeigebereich.DecimalPointSeperatorString = ",";
            this.dA_MaxAnzeigebereich.Digits = 4;
            this.dA_MaxAnzeigebereich.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dA_MaxAnzeigebereich.Location = new System.Drawing.Point(270, 79);
            this.dA_MaxAnzeigebereich.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.dA_MaxAnzeigebereich.MaxLeadingDigitWhenNegative = ((short)(1));
            this.dA_MaxAnzeigebereich.Name = "dA_MaxAnzeigebereich";
            this.dA_MaxAnzeigebereich.Size = new System.Drawing.Size(50, 20);
            this.dA_MaxAnzeigebereich.TabIndex = 41;
            this.dA_MaxAnzeigebereich.Text = "0";
            this.dA_MaxAnzeigebereich.Value = 0D;
            this.dA_MaxAnzeigebereich.Visible = false;
            this.dA_MaxAnzeigebereich.Leave += new System.EventHandler(this.dA_MaxAnzeigebereich_Leave);
            // 
            // gb_AlarmSettings
            // 
            this.gb_AlarmSettings.BackColor = System.Drawing.Color.Transparent;
            this.gb_AlarmSettings.Controls.Add(this.tlp_AlarmSettings);
            this.gb_AlarmSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_AlarmSettings.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.gb_AlarmSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_AlarmSettings.Location = new System.Drawing.Point(0, 313);
            this.gb_AlarmSettings.Margin = new System.Windows.Forms.Padding(0);
            this.gb_AlarmSettings.Name = "gb_AlarmSettings";
            this.gb_AlarmSettings.Padding = new System.Windows.Forms.Padding(0);
            this.gb_AlarmSettings.Size = new System.Drawing.Size(445, 93);
            this.gb_AlarmSettings.TabIndex = 3;
            this.gb_AlarmSettings.TabStop = false;
            this.gb_AlarmSettings.Text = "%AlarmSettings%";
            this.gb_AlarmSettings.UseCompatibleTextRendering = true;
            // 
            // tlp_AlarmSettings
            // 
            this.tlp_AlarmSettings.AutoSize = true;
            this.tlp_AlarmSettings.BackColor = System.Drawing.Color.Transparent;
            this.tlp_AlarmSettings.ColumnCount = 5;
            this.tlp_AlarmSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 158F));
            this.tlp_AlarmSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tlp_AlarmSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tlp_AlarmSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tlp_AlarmSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 111F));
            this.tlp_AlarmSettings.Controls.Add(this.ls_MinAlarm, 0, 0);
            this.tlp_AlarmSettings.Controls.Add(this.ls_MaxAlarm, 0, 1);
            this.tlp_AlarmSettings.Controls.Add(this.ls_AlarmDelay, 0, 2);
            this.tlp_AlarmSettings.Controls.Add(this.da_MinAlarm, 1, 0);
            this.tlp_AlarmSettings.Controls.Add(this.da_MaxAlarm, 1, 1);
            this.tlp_AlarmSettings.Controls.Add(this.da_AlarmDelay, 1, 2);
            this.tlp_AlarmSettings.Controls.Add(this.l_Display_Unit3, 2, 0);
            this.tlp_AlarmSettings.Controls.Add(this.l_Display_Unit4, 2, 1);
            this.tlp_AlarmSettings.Controls.Add(this.l_AlarmUnit, 2, 2);
            this.tlp_AlarmSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlp_AlarmSettings.Location = new System.Drawing.Point(0, 13);
            this.tlp_AlarmSettings.Margin = new System.Windows.Forms.Padding(0);
            this.tlp_AlarmSettings.Name = "tlp_AlarmSettings";
            this.tlp_AlarmSettings.RowCount = 3;
            this.tlp_AlarmSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlp_AlarmSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlp_AlarmSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlp_AlarmSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_AlarmSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_AlarmSettings.Size = new System.Drawing.Size(445, 78);
            this.tlp_AlarmSettings.TabIndex = 0;
            // 
            // ls_MinAlarm
            // 
            this.ls_MinAlarm.AutoSize = true;
            this.ls_MinAlarm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_MinAlarm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_MinAlarm.Location = new System.Drawing.Point(3, 0);
            this.ls_MinAlarm.Name = "ls_MinAlarm";
            this.ls_MinAlarm.Size = new System.Drawing.Size(152, 26);
            this.ls_MinAlarm.TabIndex = 1;
            this.ls_MinAlarm.Text = "%Min Alarm%";
            this.ls_MinAlarm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_MaxAlarm
            // 
            this.ls_MaxAlarm.AutoSize = true;
            this.ls_MaxAlarm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_MaxAlarm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_MaxAlarm.Location = new System.Drawing.Point(3, 26);
            this.ls_MaxAlarm.Name = "ls_MaxAlarm";
            this.ls_MaxAlarm.Size = new System.Drawing.Size(152, 26);
            this.ls_MaxAlarm.TabIndex = 35;
            this.ls_MaxAlarm.Text = "%Max Alarm%";
            this.ls_MaxAlarm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_AlarmDelay
            // 
            this.ls_AlarmDelay.AutoSize = true;
            this.ls_AlarmDelay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_AlarmDelay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ls_AlarmDelay.Location = new System.Drawing.Point(3, 52);
            this.ls_AlarmDelay.Name = "ls_AlarmDelay";
            this.ls_AlarmDelay.Size = new System.Drawing.Size(152, 26);
            this.ls_AlarmDelay.TabIndex = 38;
            this.ls_AlarmDelay.Text = "%AlarmDelay%";
            this.ls_AlarmDelay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // da_MinAlarm
            // 
            this.da_MinAlarm.AllowNegativeValues = true;
            this.da_MinAlarm.DecimalPointPosition = 0;
            this.da_MinAlarm.DecimalPointSeperatorCharacter = ',';
            this.da_MinAlarm.DecimalPointSeperatorString = ",";
            this.da_MinAlarm.Digits = 4;
            this.da_MinAlarm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.da_MinAlarm.Location = new System.Drawing.Point(158, 1);
            this.da_MinAlarm.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.da_MinAlarm.MaxLeadingDigitWhenNegative = ((short)(1));
            this.da_MinAlarm.Name = "da_MinAlarm";
            this.da_MinAlarm.Size = new System.Drawing.Size(50, 20);
            this.da_MinAlarm.TabIndex = 3;
            this.da_MinAlarm.Text = "0";
            this.da_MinAlarm.Value = 0D;
            this.da_MinAlarm.Visible = false;
            this.da_MinAlarm.Leave += new System.EventHandler(this.da_MinAlarm_Leave);
            // 
            // da_MaxAlarm
            // 
            this.da_MaxAlarm.AllowNegativeValues = true;
            this.da_MaxAlarm.DecimalPointPosition = 0;
            this.da_MaxAlarm.DecimalPointSeperatorCharacter = ',';
            this.da_MaxAlarm.DecimalPointSeperatorString = ",";
            this.da_MaxAlarm.Digits = 4;
            this.da_MaxAlarm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.da_MaxAlarm.Location = new System.Drawing.Point(158, 27);
            this.da_MaxAlarm.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.da_MaxAlarm.MaxLeadingDigitWhenNegative = ((short)(1));
            this.da_MaxAlarm.Name = "da_MaxAlarm";
            this.da_MaxAlarm.Size = new System.Drawing.Size(50, 20);
            this.da_MaxAlarm.TabIndex = 41;
            this.da_MaxAlarm.Text = "0";
            this.da_MaxAlarm.Value = 0D;
            this.da_MaxAlarm.Visible = false;
            this.da_MaxAlarm.Leave += new System.EventHandler(this.da_MaxAlarm_Leave);
            // 
            // da_AlarmDelay
            // 
            this.da_AlarmDelay.AllowNegativeValues = true;
            this.da_AlarmDelay.DecimalPointPosition = 0;
            this.da_AlarmDelay.DecimalPointSeperatorCharacter = ',';
            this.da_AlarmDelay.DecimalPointSeperatorString = ",";
            this.da_AlarmDelay.Digits = 4;
            this.da_AlarmDelay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.da_AlarmDelay.Location = new System.Drawing.Point(158, 53);
            this.da_AlarmDelay.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.da_AlarmDelay.MaxLeadingDigitWhenNegative = ((short)(1));
            this.da_AlarmDelay.Name = "da_AlarmDelay";
            this.da_AlarmDelay.Size = new System.Drawing.Size(50, 20);
            this.da_AlarmDelay.TabIndex = 42;
            this.da_AlarmDelay.Text = "0";
            this.da_AlarmDelay.Value = 0D;
            this.da_AlarmDelay.Visible = false;
            this.da_AlarmDelay.Leave += new System.EventHandler(this.da_AlarmDelay_Leave);
            // 
            // l_Display_Unit3
            // 
            this.l_Display_Unit3.AutoSize = true;
            this.tlp_AlarmSettings.SetColumnSpan(this.l_Display_Unit3, 3);
            this.l_Display_Unit3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_Display_Unit3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_Display_Unit3.Location = new System.Drawing.Point(225, 0);
            this.l_Display_Unit3.Name = "l_Display_Unit3";
            this.l_Display_Unit3.Size = new System.Drawing.Size(217, 26);
            this.l_Display_Unit3.TabIndex = 43;
            this.l_Display_Unit3.Text = "%[Display_Unit]%";
            this.l_Display_Unit3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.l_Display_Unit3.Visible = false;
            // 
            // l_Display_Unit4
            // 
            this.l_Display_Unit4.AutoSize = true;
            this.tlp_AlarmSettings.SetColumnSpan(this.l_Display_Unit4, 3);
            this.l_Display_Unit4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_Display_Unit4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_Display_Unit4.Location = new System.Drawing.Point(225, 26);
            this.l_Display_Unit4.Name = "l_Display_Unit4";
            this.l_Display_Unit4.Size = new System.Drawing.Size(217, 26);
            this.l_Display_Unit4.TabIndex = 44;
            this.l_Display_Unit4.Text = "%[Display_Unit]%";
            this.l_Display_Unit4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.l_Display_Unit4.Visible = false;
            // 
            // l_AlarmUnit
            // 
            this.l_AlarmUnit.AutoSize = true;
            this.tlp_AlarmSettings.SetColumnSpan(this.l_AlarmUnit, 3);
            this.l_AlarmUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.l_AlarmUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_AlarmUnit.Location = new System.Drawing.Point(222, 52);
            this.l_AlarmUnit.Margin = new System.Windows.Forms.Padding(0);
            this.l_AlarmUnit.Name = "l_AlarmUnit";
            this.l_AlarmUnit.Size = new System.Drawing.Size(223, 26);
            this.l_AlarmUnit.TabIndex = 45;
            this.l_AlarmUnit.Text = "%[Alarm_Unit]%";
            this.l_AlarmUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.l_AlarmUnit.Visible = false;
            // 
            // tmr_MesswertLesen
            // 
            this.tmr_MesswertLesen.Interval = 3500;
            this.tmr_MesswertLesen.Tick += new System.EventHandler(this.tmr_MesswertLesen_Tick);
            // 
            // uc_EasybusModule
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(428, 567);
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.p_Background);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MaximumSize = new System.Drawing.Size(457, 676);
            this.Name = "uc_EasybusModule";
            this.Size = new System.Drawing.Size(445, 567);
            this.VisibleChanged += new System.EventHandler(this.uc_EasybusModule_VisibleChanged);
            this.p_Background.ResumeLayout(false);
            this.sC_Background.Panel1.ResumeLayout(false);
            this.sC_Background.Panel2.ResumeLayout(false);
            this.sC_Background.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.gb_ModuleInformation.ResumeLayout(false);
            this.tlp_ModuleInformation.ResumeLayout(false);
            this.tlp_ModuleInformation.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.tlp_Settings.ResumeLayout(false);
            this.tc_Settings.ResumeLayout(false);
            this.tp_ModuleSettings.ResumeLayout(false);
            this.tlp_ModuleSettings.ResumeLayout(false);
            this.tlp_ModuleSettings.PerformLayout();
            this.tp_PulseSettings.ResumeLayout(false);
            this.tlp_PulseSettings.ResumeLayout(false);
            this.tlp_PulseSettings.PerformLayout();
            this.tp_OffsetAndScale.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.gb_MeasuringSettings.ResumeLayout(false);
            this.gb_MeasuringSettings.PerformLayout();
            this.tlp_MeasuringSettings.ResumeLayout(false);
            this.tlp_MeasuringSettings.PerformLayout();
            this.gb_AlarmSettings.ResumeLayout(false);
            this.gb_AlarmSettings.PerformLayout();
            this.tlp_AlarmSettings.ResumeLayout(false);
            this.tlp_AlarmSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
