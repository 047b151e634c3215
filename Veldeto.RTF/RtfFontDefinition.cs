namespace Veldeto.RTF
{
    /// <summary>
    /// Defines a single font within an rtf font definition
    /// </summary>
    public class RtfFontDefinition
    {
        /// <summary>
        /// Gets or sets the character set of this font
        /// </summary>
        public int Charset { get; set; }

        /// <summary>
        /// Gets or sets the font family of this font
        /// </summary>
        public string Family { get; set; }

        /// <summary>
        /// Gets or sets the name of the font
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the pitch of the font
        /// </summary>
        public int Pitch { get; set; }
    }
}
