/*
 * Menu item standing for one display: it shows the display's text and keeps its check mark in step
 * with the display's Selected state.
 */
namespace SundayWorship.WindowsUI.Helpers
{
    using System.Windows.Forms;

    using SundayWorship.Helpers;

    internal class DisplayDropDownItem : ToolStripMenuItem
    {
        public DisplayDropDownItem(IDisplay display)
        {
            Display = display;
            this.Image = Properties.Resources.projection_screen;
            // Text-only style, so the projection screen image set above is not drawn.
            this.DisplayStyle = ToolStripItemDisplayStyle.Text;

            this.Text = display.ToString();

            // Checked changes only when SelectedChanged fires, not from Selected at construction.
            display.SelectedChanged += (s, e) => this.Checked = display.Selected;
        }

        public IDisplay Display { get; private set; }

        public override string ToString()
        {
            return this.Display.ToString();
        }
    }
}
