/*
 * Creates two WinForms ToolTip objects with the same timing, one plain and one balloon-style, and
 * exposes the plain one through NormalToolTip.
 */
using System.Windows.Forms;
using EASYBUSCommands;
using Resources = EASYBUSKonfigurator.Properties.Resources;

namespace ToolTips
{
    /// <summary>
    /// Klasse,die alle ToolTip-Knöpfe beinhaltet und diese außerhalb des Hauptprogrammes zur verfügung stellt!
    /// </summary>
    class cl_ToolTips
    {
        ToolTip tt_NormalToolTip;
        ToolTip tt_BallonToolTip;

        /// <summary>
        /// Each read rebuilds both tooltips, so every call returns a new ToolTip that carries none
        /// of the texts set on an earlier one.
        /// </summary>
        public ToolTip NormalToolTip
        {
            get
            {
                this.InitializeComponents();
                return tt_NormalToolTip;
            }
        }

        public cl_ToolTips()
        {
            this.InitializeComponents();
        }

        void InitializeComponents()
        {
            this.tt_NormalToolTip = new ToolTip();
            this.tt_BallonToolTip = new ToolTip();

            // AutomaticDelay is set first because setting it also derives the other delays (1200
            // gives AutoPop 12000, Initial 1200, Reshow 240). The following lines then set those
            // delays explicitly, which raises ReshowDelay to 1200.
            this.tt_NormalToolTip.AutomaticDelay = 1200;
            this.tt_NormalToolTip.AutoPopDelay = 12000;
            this.tt_NormalToolTip.InitialDelay = 1200;
            this.tt_NormalToolTip.ReshowDelay = 1200;
            this.tt_NormalToolTip.ShowAlways = true;

            this.tt_BallonToolTip.AutomaticDelay = 1200;
            this.tt_BallonToolTip.AutoPopDelay = 12000;
            this.tt_BallonToolTip.InitialDelay = 1200;
            this.tt_BallonToolTip.IsBalloon = true;
            this.tt_BallonToolTip.ReshowDelay = 1200;
            this.tt_BallonToolTip.ShowAlways = true;
        }
    }
}
