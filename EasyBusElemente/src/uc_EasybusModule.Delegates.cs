/*
 * Declares two parameterless delegate types returning short, nested inside the user control.
 */
using System.Windows.Forms;

namespace EasyBusElemente
{
    public partial class uc_EasybusModule : UserControl
    {
        public delegate short dlg_OpenCom();
        public delegate short dlg_CloseCom();
    }
}
