/*
 * Shapes a form into a fixed, parent-centred options dialog whose OK and Cancel buttons close it
 * with their DialogResult.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SundayWorship.WindowsUI
{
    /// <summary>
    /// Makes a form an options dialog: fixed size, with OK and Cancel at the bottom.
    /// </summary>
    internal static class OptionsDialogButtons
    {
        public static void Add(Form dialog)
        {
            dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            dialog.StartPosition = FormStartPosition.CenterParent;
            dialog.MinimizeBox = dialog.MaximizeBox = false;
            dialog.ClientSize = new Size(300, 140);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };
            // Right-to-left flow puts Cancel, added first, at the far right with OK to its left.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // Added after the caller's content, so this strip docks first and a Fill panel keeps
            // clear of it.
            dialog.Controls.Add(buttons);
            dialog.AcceptButton = ok;
            dialog.CancelButton = cancel;
        }
    }
}
