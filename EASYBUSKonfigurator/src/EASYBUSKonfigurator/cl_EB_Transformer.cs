using System;
using System.Windows.Forms;



using EasyBusElemente;
using EASYBUSModule;

namespace EasybusKonfigurator
{
    /// <summary>
    /// Converter module on the bus; it can be alarm capable and then carries the ID of its
    /// supervising module.
    /// </summary>
    class cl_EB_Transformer : cl_BusMember
    {
        // Variablen für den Constructor 
        private bool b_isAlarmCapable;      /* kann die Baugruppe Alarm */
        private Int32 i32_SupervisionModuleIDNumber;        /* IDNummer des zugehörigen Überwachungsmoduls */


        /// <summary>
        /// Neue Baugruppe mit Urversion
        /// </summary>
        public cl_EB_Transformer()
            : base()
        {
            base.ModuleName = "";
            // Version -1 marks a module created without a name or version.
            base.ModuleVersion = -1;
            b_isAlarmCapable = false;
        }

        /// <summary>
        /// Neue Baugruppe eröffnen
        /// </summary>
        /// <param name="param_str_Name">Name der Baugruppe (muss laufend eröffnet werden)</param>
        /// <param name="param_f_Version">Version</param>
        public cl_EB_Transformer(string param_str_Name, double param_f_Version, bool param_b_isAlarmCapable)
            : base(param_str_Name, param_str_Name, param_f_Version)
        {
            base.ModuleName = param_str_Name;
            this.ModuleVersion = param_f_Version;
            // Alarm capability decides whether IDNumberOfModule accepts and returns the stored
            // supervising module ID.
            this.isAlarmCapable = param_b_isAlarmCapable;

        }

        /// <summary>
        /// Neue Baugruppe eröffnen
        /// </summary>
        /// <param name="param_str_Name">Name der Baugruppe (muss laufend eröffnet werden)</param>
        public cl_EB_Transformer(string param_str_Name, bool param_b_isAlarmCapable )
            : base(param_str_Name)
        {
            base.ModuleName = param_str_Name;
            this.ModuleVersion = 0;
            this.isAlarmCapable = param_b_isAlarmCapable;
        }

        /// <summary>
        /// Neue Baugruppe eröffnen
        /// </summary>
        /// <param name="param_str_Name">Name der Baugruppe (muss laufend eröffnet werden)</param>
        public cl_EB_Transformer(string param_str_Name)
            : base(param_str_Name)
        {
            base.ModuleName = param_str_Name;
            this.ModuleVersion = 0;
        }

        // Setzen der Initialwerte
        private void InitializeComponents()
        {
            b_isAlarmCapable = false;
            i32_SupervisionModuleIDNumber = -1;
        }
    
        /// <summary>
        /// informiert ob und welches Symbol für die Baugruppe verwendet wird 
        /// </summary>
        public string ImageKey
        {
            get { return "EBUW"; }
        }

        /// <summary>
        /// informiert welches Symbol für die angewählte Baugruppe verwendet wird 
        /// </summary>
        public string SelectedImageKey
        {
            // The selected symbol key is the normal key with "Selected" in front, for example
            // "SelectedEBUW".
            get { return "Selected" + this.ImageKey; }
        }


        /// <summary>
        /// Informiert ob eine Baugruppe Alarmfähig ist
        /// true    Baugruppe ist Alarmfähig
        /// false   Baugruppe ist nicht Alarmfähig
        /// </summary>
        public bool isAlarmCapable
        {
            get
            {
                return this.b_isAlarmCapable;
            }
            set
            {
                this.b_isAlarmCapable = value;
            }
        }

        /// <summary>
        /// Informiert die IDNummer des zugewiesenen Überwachungsmoduls
        /// int32    IDNummer des Überwachungsmoduls
        /// -243    Baugruppe ist nicht Alarmfähig
        /// </summary>
        public Int32 IDNumberOfModule
        {
            get
            {
                if (this.isAlarmCapable == true)
                {
                    return this.i32_SupervisionModuleIDNumber;
                }
                else
                {
                    // Modules that are not alarm capable always report -243 here, whatever value
                    // the field holds.
                    return -243;
                }
                
            }
            // A value is only stored while the module is alarm capable, so set isAlarmCapable to
            // true before assigning the ID, or the assignment is silently dropped.
            set
            {
                if (this.isAlarmCapable == true)
                {
                    this.i32_SupervisionModuleIDNumber = value;
                }
            }
        }

    }
}
