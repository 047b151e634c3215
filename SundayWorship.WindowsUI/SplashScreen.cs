/*
 * A borderless, centred window shows the program name with the view model's current progress
 * message under it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SundayWorship.WindowsUI
{
    /// <summary>
    /// Shown while the program starts, with its progress message; MainForm closes it when the
    /// main window shows.
    /// </summary>
    public class SplashScreen : Form
    {
        private readonly Label m_progressLabel = new Label { Dock = DockStyle.Bottom, Height = 30, TextAlign = ContentAlignment.MiddleCenter };

        public SplashScreen(SplashScreenViewModel viewModel)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Size = new Size(400, 150);
            BackColor = Color.White;
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                Text = Properties.Resources.SundayWorshipName,
                Font = new Font(FontFamily.GenericSansSerif, 20f),
                TextAlign = ContentAlignment.MiddleCenter
            });
            // Added after the Fill title, so this bottom label docks first and the title takes the
            // space above it.
            Controls.Add(m_progressLabel);

            // Every property change rereads ProgressMessage, whatever property was named, and
            // Refresh paints it at once instead of waiting for the next paint message.
            viewModel.PropertyChanged += (s, e) =>
            {
                m_progressLabel.Text = viewModel.ProgressMessage;
                Refresh();
            };
        }
    }
}
