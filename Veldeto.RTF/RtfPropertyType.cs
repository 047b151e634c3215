namespace Veldeto.RTF
{
    /// <summary>
    /// Chooses which current property bag a change goes into.
    /// </summary>
    public enum RtfPropertyType
    {
        // Character properties
        Character,

        // Paragraph properties
        Paragraph,

        // Section properties
        Section,

        // Document properties
        Document,

        // Font Table
        FontTable,

        // Colour table
        ColourTable
    }
}
