using System.Drawing;
using SundayWorship.Configuration;

namespace SundayWorship.WindowsUI.Helpers
{
    /// <summary>
    /// Draws text into a rectangle of a Graphics with the given text options. The font height is
    /// the options' FontHeight as a percentage of the rectangle's height.
    /// </summary>
    public class TextToBitmap2
    {
        private readonly Graphics m_graphics;
        private readonly TextOptions m_options;
        private readonly RectangleF m_area;

        /// <param name="printCopyrightNotice">Whether a song's copyright notice goes with the text;
        /// nothing here draws one, and the schedule print asks for none.</param>
        public TextToBitmap2(Graphics graphics, TextOptions options, RectangleF area, bool printCopyrightNotice)
        {
            m_graphics = graphics;
            m_options = options;
            m_area = area;
        }

        public void RenderText(string text)
        {
            float height = System.Math.Max(1f, m_area.Height * m_options.FontHeight / 100f);
            using (var font = new Font(m_options.FontName, height, m_options.FontStyle, GraphicsUnit.World))
            using (var brush = new SolidBrush(m_options.FontColour))
            using (var format = new StringFormat { Alignment = m_options.HorizontalAlignment, LineAlignment = m_options.VerticalAlignment })
            {
                if (!m_options.WrapText)
                    format.FormatFlags |= StringFormatFlags.NoWrap;
                m_graphics.DrawString(text, font, brush, m_area, format);
            }
        }
    }
}
