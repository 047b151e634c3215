/*
 * Loads a slideshow's seconds per image and its loop flag into a number box and a check box;
 * UpdateSlideshow writes both back onto the slideshow it is given, and nothing changes before that
 * call.
 */
using System.Windows.Forms;
using SundayWorship.Multimedia;

namespace SundayWorship.WindowsUI
{
    /// <summary>
    /// Edits how a slideshow runs: the seconds each image shows and whether it loops.
    /// </summary>
    public class SlideshowOptionsDialog : Form
    {
        /// <summary>
        /// With the default Minimum of 0 and no decimal places, the box takes whole seconds from 0
        /// to 3600; a SecondsPerSlide outside that range makes the Value assignment in the
        /// constructor throw.
        /// </summary>
        private readonly NumericUpDown m_secondsPerSlide = new NumericUpDown { Maximum = 3600 };
        private readonly CheckBox m_loop = new CheckBox { Text = "Start again after the last image", AutoSize = true };

        public SlideshowOptionsDialog(Slideshow slideshow)
        {
            Text = "Slideshow options";
            m_secondsPerSlide.Value = slideshow.SecondsPerSlide;
            m_loop.Checked = slideshow.Loop;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(10) };
            panel.Controls.Add(new Label { Text = "Seconds per image (0: move on by hand)", AutoSize = true });
            panel.Controls.Add(m_secondsPerSlide);
            panel.Controls.Add(m_loop);
            Controls.Add(panel);
            OptionsDialogButtons.Add(this);
        }

        public void UpdateSlideshow(Slideshow slideshow)
        {
            slideshow.SecondsPerSlide = (int)m_secondsPerSlide.Value;
            slideshow.Loop = m_loop.Checked;
        }
    }
}
