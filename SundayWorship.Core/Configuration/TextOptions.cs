using System.Drawing;
using System.Xml.Serialization;

namespace SundayWorship.Configuration
{
    /// <summary>
    /// How text is drawn. FontHeight is a percentage of the height of the area it is drawn in.
    /// </summary>
    public class TextOptions
    {
        public string FontName { get; set; } = "Arial";

        public float FontHeight { get; set; } = 10;

        public FontStyle FontStyle { get; set; } = FontStyle.Regular;

        [XmlIgnore]
        public Color FontColour { get; set; } = Color.White;

        /// <summary>
        /// FontColour as it is stored, because a Color is not serialisable.
        /// </summary>
        [XmlElement("FontColour")]
        public int FontColourArgb
        {
            get { return FontColour.ToArgb(); }
            set { FontColour = Color.FromArgb(value); }
        }

        public StringAlignment HorizontalAlignment { get; set; } = StringAlignment.Center;

        public StringAlignment VerticalAlignment { get; set; } = StringAlignment.Center;

        public bool WrapText { get; set; } = true;

        public TextOptions Clone() => (TextOptions)MemberwiseClone();
    }
}
