/*
 * Part of the main form that shows the GIA20EB settings panel when such a module is selected in
 * the tree. __GIA20EB_Selected finds the COM port named in the port selection, opens it, gets the
 * ID number for the selected address through Functions.GetIDNumber, and closes the port again. It
 * then compares that ID with the one stored for the tree item. Only on a match does it build the
 * panel through InitializeComponentEASYBusGIA20EB and pass it the port number, baud rate,
 * converter type and language; otherwise it shows a mismatch message. Exceptions go to the event
 * log with the method, file and line taken from a stack trace.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using ErrorLogging;
using EASYBUSCommands;
using EASYBUSFunctions;
using EASYBUSModule;

namespace EasybusKonfigurator
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Replaced by a new instance each time InitializeComponentEASYBusGIA20EB runs, that is, on
        /// each successful GIA20EB selection.
        /// </summary>
        uc_GIA20EB_Einstellungen vis_GIA20EB;

        /// <summary>
        /// initialize a uc_GIA20EB_Einstellungen which is also the visible part of the GIA20EB
        /// </summary>
        private void InitializeComponentEASYBusGIA20EB()
        {
            this.DestroyAllVisibleEASYBusComponents();
            // vis_GIA20EB
            this.vis_GIA20EB = new uc_GIA20EB_Einstellungen();
            this.vis_GIA20EB.Name = "vis_GIA20EB";
            this.vis_GIA20EB.TabIndex = 8;
            this.splitContainer2.Panel2.Controls.Add(this.vis_GIA20EB);
            // Subscribed on every new instance, because each selection creates a fresh panel
            // rather than reusing the old one.
            this.vis_GIA20EB.evh_ModuleNameChanged += new EventHandler(this.ModuleNameChanged);
        }

        /// <summary>
        /// Handles a tree selection of a GIA20EB module. As for the relay module, the device at the
        /// selected address must still have the stored ID before its panel is shown.
        /// </summary>
        private void __GIA20EB_Selected()
        {
            try
            {
                this.HideAllControlElements();
                // GetComPortIndex turns the selected port text into an index into ComPorts; a
                // negative index skips the rest without any message.
                short Port = this.EasyBusStruktur.GetComPortIndex(this.HM_EinstellungenCOMPortSelection.Text);
                if ((Port >= 0))
                {
                    this.ErrorInCallingFunction = EASYBUSFunctions.ErrorReport.ProgrammFunctions.__MODULE_Selected;
                    this.Error = this.EasyBusStruktur.ComPorts[Port].OpenCom();
                    // A negative status from OpenCom means the port could not be opened; then
                    // neither the panel nor the mismatch message appears.
                    if ((this.Error >= 0))
                    {
                        int ModulID = EASYBUSFunctions.Functions.GetIDNumber(this.EasyBusStruktur.Selected.ItemAddress);
                        // The panel's model opens the port itself, so it is closed before the panel
                        // reads the device.
                        this.Error = this.EasyBusStruktur.ComPorts[Port].CloseCom();
                        // Example: the tree item holds ID 1000 but the address now answers with
                        // 1001, so the message box is shown and no panel is built.
                        if ((this.EasyBusStruktur.Selected.ItemID == ModulID))
                        {
                            this.InitializeComponentEASYBusGIA20EB();
                            this.vis_GIA20EB.Dock = DockStyle.Fill;
                            // The returned status is stored in Error, but the panel is made
                            // visible whatever that status is.
                            this.Error = this.vis_GIA20EB.InitializeComponents(ModulID, this.EasyBusStruktur.Selected.ItemAddress,
                                                                               this.EasyBusStruktur.ComPorts[Port].Number,
                                                                               this.EasyBusStruktur.ComPorts[Port].BaudRate,
                                                                               this.EasyBusStruktur.ComPorts[Port].ConverterType, this.ecs_Language);
                            this.vis_GIA20EB.Visible = true;
                        }
                        else
                        {
                            // Message arguments in order: stored ID, address, ID read now, item
                            // type.
                            string[] arr = new string[] { EASYBUSFunctions.Conversions.GetIDNumberAsString(this.EasyBusStruktur.Selected.ItemID), this.EasyBusStruktur.Selected.ItemAddress.ToString(), EASYBUSFunctions.Conversions.GetIDNumberAsString(ModulID), this.EasyBusStruktur.Selected.ItemType };
                            EASYBUSFunctions.ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.GUI_Submodule_IdMismatch, arr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // StackTrace(true) asks for file and line data, which exist only when debug
                // symbols are present; frame 0 is this method itself.
                StackTrace Stack = new StackTrace(true);
                EventLogging.WriteEventLog("Function: " + Stack.GetFrame(0).GetMethod().ToString() + "in File: " + Stack.GetFrame(0).GetFileName() + " in Line: " + Stack.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }
    }
}
