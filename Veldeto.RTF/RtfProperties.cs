/*
 * Keys for the values that the reader and the property bags store. ApplyPropChange looks each key
 * up in RtfDefinitions.Properties to pick its bag and action.
 */
namespace Veldeto.RTF
{
    /// <summary>
    /// RTF properties
    /// </summary>
    public enum RtfProperties
    {
        Bold,
        Italic,
        Underline,
        Page,
        Tab,
        HexData,
        RQuote,
        UnicodeCount,
        LDoubleQuote,
        RDoubleQuote,
        Foreground,
        Background,
        FontSize,
        Strike,

        // Paragraph
        FirstIndent,
        LeftIndent,
        NewParagraph,
        RightIndent,

        // Section
        Columns,
        PageNumberXOffset,
        PageNumberYOffset,
        PageWidth,
        PageHeight,
        PageLeftMargin,
        PageRightMargin,
        PageTopMargin,
        PageBottomMargin,
        PageNumberStart,
        SectionBreak,
        PageNumberFormat,
        FacingPages,
        Orientation,
        Justification,

        /// <summary>
        /// ParseSpecialProperty clears the paragraph, character or section bag for Pard, Plain or
        /// Sectd, respectively.
        /// </summary>
        Pard,
        Plain,
        Sectd,

        // Header/Footer
        Max,

        // Section
        Width,
        Height,

        // Document
        IsAnsi,
        AnsiCpg,
        DefaultFont,
        DefaultLanguage,

        // FontTable
        Font,
        FontCharset,
        FontFamily,
        FontPitch,

        // ColourTable
        Red,
        Green,
        Blue
    }
}
