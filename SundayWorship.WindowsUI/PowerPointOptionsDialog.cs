/*
 * Copies the show manager's LoopUntilStopped into a check box on construction, and back into a
 * given manager only through UpdateFromControls, so closing the dialog alone changes nothing.
 */
using System.Windows.Forms;
using SundayWorship.Multimedia;

namespace SundayWorship.WindowsUI
{
    /// <summary>
    /// Edits how a presentation's slide show runs.
    /// </summary>
    public class PowerPointOptionsDialog : Form
    {
        private readonly CheckBox m_loopUntilStopped = new CheckBox { Text = "Loop until stopped", AutoSize = true };

        public PowerPointOptionsDialog(PowerPointShowManager presentation)
        {
            Text = "Presentation options";
            m_loopUntilStopped.Checked = presentation.LoopUntilStopped;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(10) };
            panel.Controls.Add(m_loopUntilStopped);
            Controls.Add(panel);
            // Called last, after the Fill panel is added, so the bottom button strip keeps its own
            // space.
            OptionsDialogButtons.Add(this);
        }

        public void UpdateFromControls(PowerPointShowManager presentation)
        {
            presentation.LoopUntilStopped = m_loopUntilStopped.Checked;
        }
    }
}
