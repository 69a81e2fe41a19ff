using System;
using System.Drawing;
using System.Windows.Forms;
using EASYBUSCommands;
using XML_Helper;

namespace EasyBusElemente
{
    /// <summary>
    /// Zustand eines Relais in der Tabelle von uc_vis_EBBOUT: eine LED (grün = eingeschaltet) und
    /// der Zustand als Text in der gewählten Sprache.
    /// </summary>
    public class uc_RelayState : UserControl
    {
        private Label l_State;
        private bool b_LED;
        private String str_XML_Path;
        private Sprache _u_Language;

        public uc_RelayState()
        {
            l_State = new Label();
            l_State.AutoSize = true;
            l_State.Location = new Point(20, 4);
            l_State.Name = "l_State";
            Controls.Add(l_State);
            Size = new Size(90, 22);
        }

        /// <summary>
        /// true: Relais eingeschaltet.
        /// </summary>
        public bool LED
        {
            get { return b_LED; }
            set
            {
                b_LED = value;
                NameStateLabel();
                Invalidate();
            }
        }

        /// <summary>
        /// XML-Speicherort; it must end with a directory separator.
        /// </summary>
        public String XML_Path
        {
            get { return str_XML_Path; }
            set
            {
                str_XML_Path = value;
                NameStateLabel();
            }
        }

        public Sprache SystemLanguage
        {
            get { return _u_Language; }
            set
            {
                _u_Language = value;
                NameStateLabel();
            }
        }

        private void NameStateLabel()
        {
            // With no path set the text stays empty and only the LED shows the state.
            if (XML_Path != null)
            {
                string str;
                XML_Helper_Functions.GetLabelFromXMLFile(XML_Path + "HauptMenü", b_LED ? "On" : "Off", _u_Language.ToString(), out str);
                l_State.Text = str;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Brush l_Brush = new SolidBrush(b_LED ? Color.LimeGreen : Color.DarkGray))
            {
                e.Graphics.FillEllipse(l_Brush, 3, 5, 12, 12);
            }
        }
    }
}
