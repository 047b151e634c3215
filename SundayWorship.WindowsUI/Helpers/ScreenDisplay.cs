/*
 * Wraps one screen with its 1-based number for the display menu. Setting Selected raises
 * SelectedChanged every time, even when the value stays the same.
 */
namespace SundayWorship.WindowsUI.Helpers
{
    using System;
    using System.Windows.Forms;

    using SundayWorship.Helpers;

    /// <summary>
    /// One of the computer's screens, which the projector view can be shown on.
    /// </summary>
    internal class ScreenDisplay : IDisplay
    {
        private bool m_selected;

        public ScreenDisplay(Screen screen, int number)
        {
            Screen = screen;
            Number = number;
        }

        public Screen Screen { get; private set; }

        public int Number { get; private set; }

        public bool Selected
        {
            get { return m_selected; }
            set
            {
                m_selected = value;
                SelectedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler SelectedChanged;

        public override string ToString()
        {
            // For example, the second screen at 1920 by 1080 pixels gives "Display 2 (1920 x
            // 1080)".
            return $"Display {Number} ({Screen.Bounds.Width} x {Screen.Bounds.Height})";
        }
    }
}
