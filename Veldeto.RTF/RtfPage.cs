using System.Collections.Generic;

namespace Veldeto.RTF
{
    /// <summary>
    /// Represents a page within an RTF document
    /// </summary>
    public class RtfPage : RtfPropertyBag
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RtfPage"/> class.
        /// </summary>
        public RtfPage()
        {
            // A page is never empty: it always begins with one paragraph, which the document
            // relies on when it indexes Paragraphs[0].
            Paragraphs = new List<RtfParagraph>();
            RtfParagraph newParagraph = new RtfParagraph();
            Paragraphs.Add(newParagraph);
        }

        /// <summary>
        /// Gets the collection of paragraphs in this page
        /// </summary>
        public List<RtfParagraph> Paragraphs { get; private set; }
    }
}
