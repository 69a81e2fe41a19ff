using System.Windows.Forms;

namespace EasyBusElemente
{
    /// <summary>
    /// Fenster "beschäftigt". Form1 legt nur eine Instanz an (Form1.cs:93) und zeigt sie nicht.
    /// </summary>
    public class vis_Busy : Form
    {
    }
}
