using System;
using System.Collections.Generic;
using System.Text;

namespace Veldeto.RTF
{
    /// <summary>
    /// Represents the entire RTF document
    /// </summary>
    public class RtfDocument : RtfDestination
    {
        /// <summary>
        /// The document properties
        /// </summary>
        private RtfDocumentProperties m_documentProps;
        /// <summary>
        /// The font that is in use currently
        /// </summary>
        private int m_currentFont;

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfDocument"/> class.
        /// </summary>
        public RtfDocument()
            : this(null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfDocument" /> class.
        /// </summary>
        /// <param name="colourTable">The colour table to use when the RTF file does not contain a colour table</param>
        /// <param name="fontTable">The font table to use when the RTF file does not contain a font table</param>
        public RtfDocument(RtfColourTable colourTable, RtfFontTable fontTable)
            : base(null, "rtf")
        {
            // Copy the colour table or create a new one
            if (colourTable == null)
            {
                // No colour table was supplied, so the document starts with an empty one of its
                // own.
                colourTable = new RtfColourTable(this);
            }
            else
            {
                // The supplied table is cloned with this document as its parent, so parsing never
                // writes into the caller's table.
                colourTable = colourTable.Clone(this) as RtfColourTable;
            }

            // Copy the font table or create a new one
            if (fontTable == null)
            {
                // No font table was supplied, so the document starts with an empty one and
                // GetEncoding falls back to ANSI until fonts are defined.
                fontTable = new RtfFontTable(this);
            }
            else
            {
                // The supplied font table is cloned entry by entry, so later font definitions
                // change only this document's copy.
                fontTable = fontTable.Clone(this) as RtfFontTable;
            }

            // Create the document properties
            m_documentProps = new RtfDocumentProperties();
            
            // Create a new section
            Sections = new List<RtfSection>();
            // The document always holds at least one section, page, paragraph and character block,
            // so the Current* properties are never null once the constructor has run.
            RtfSection firstSection = new RtfSection();
            Sections.Add(firstSection);
            CurrentSection = firstSection;
            // RtfSection is expected to create its first page itself; if Pages were empty, this
            // index would throw.
            CurrentPage = CurrentSection.Pages[0];
            CurrentParagraph = CurrentPage.Paragraphs[0];
            // A new paragraph always starts with one empty character block, so text can be written
            // straight away without a null check.
            CurrentCharacterBlock = CurrentParagraph.CharacterBlocks[0];

            // Set up the group handlers
            Children.Add(fontTable);
            Children.Add(colourTable);
            // These children are consumed and discarded; any group named here is read so parsing
            // can continue, but none of its text reaches the model.
            Children.Add(new RtfNullDestination(this, "*"));
            Children.Add(new RtfNullDestination(this, "author"));
            Children.Add(new RtfNullDestination(this, "annotation"));
            Children.Add(new RtfNullDestination(this, "buptim"));
            // The colortbl and fonttbl entries also appear as null destinations; which child wins
            // depends on how FindDestination searches Children, and the real tables were added
            // first.
            Children.Add(new RtfNullDestination(this, "colortbl"));
            Children.Add(new RtfNullDestination(this, "comment"));
            Children.Add(new RtfNullDestination(this, "company"));
            Children.Add(new RtfNullDestination(this, "creatim"));
            Children.Add(new RtfNullDestination(this, "doccomm"));
            Children.Add(new RtfNullDestination(this, "fonttbl"));
            Children.Add(new RtfNullDestination(this, "footer"));
            Children.Add(new RtfNullDestination(this, "footerf"));
            Children.Add(new RtfNullDestination(this, "footerl"));
            Children.Add(new RtfNullDestination(this, "footerr"));
            Children.Add(new RtfNullDestination(this, "ftnsep"));
            Children.Add(new RtfNullDestination(this, "ftnsepc"));
            Children.Add(new RtfNullDestination(this, "generator"));
            Children.Add(new RtfNullDestination(this, "header"));
            Children.Add(new RtfNullDestination(this, "headerf"));
            Children.Add(new RtfNullDestination(this, "headerl"));
            Children.Add(new RtfNullDestination(this, "headerr"));
            Children.Add(new RtfNullDestination(this, "operator"));
            Children.Add(new RtfNullDestination(this, "pict"));
            Children.Add(new RtfNullDestination(this, "printim"));
            Children.Add(new RtfNullDestination(this, "revtim"));
            Children.Add(new RtfNullDestination(this, "stylesheet"));
            Children.Add(new RtfNullDestination(this, "title"));
        }

        /// <summary>
        /// Gets a value indicating whether the data is Extended ASCII (as opposed to RTF)
        /// </summary>
        public bool IsAnsi
        {
            // This throws if IsAnsi has not been set by any level, because unboxing null to bool
            // fails.
            get { return (bool)GetProperty(RtfProperties.IsAnsi); }
        }

        /// <summary>
        /// Gets the list of sections
        /// </summary>
        public List<RtfSection> Sections { get; private set; }

        /// <summary>
        /// Returns the document as plain text
        /// </summary>
        public override string PlainText
        {
            get
            {
                StringBuilder text = new StringBuilder();

                // Paragraphs across page and section boundaries are joined with CRLF too.
                bool first = true;
                foreach (RtfSection section in Sections)
                {
                    foreach (RtfPage page in section.Pages)
                    {
                        foreach (RtfParagraph para in page.Paragraphs)
                        {
                            if (!first)
                            {
                                text.Append("\r\n");
                            }
                            first = false;

                            foreach (RtfCharacter chars in para.CharacterBlocks)
                            {
                                text.Append(chars.PlainText);
                            }
                        }
                    }
                }

                return text.ToString();
            }
        }

        /// <summary>
        /// Returns the document as lines of text
        /// </summary>
        public string[] Lines
        {
            // Unlike PlainText, every paragraph becomes its own entry, empty ones included, and
            // sections are not separated. A new document therefore gives one empty line.
            get
            {
                // create a list of lines
                List<string> lines = new List<string>();

                // iterate over a page's paragraphs and add them to a string buffer
                foreach (RtfSection section in Sections)
                {
                    foreach (RtfPage page in section.Pages)
                    {
                        foreach (RtfParagraph paragraph in page.Paragraphs)
                        {
                            StringBuilder linebuf = new StringBuilder();

                            // iterate over a paragraph's characters and add them to the string buffer
                            foreach (RtfCharacter chars in paragraph.CharacterBlocks)
                            {
                                linebuf.Append(chars.PlainText);
                            }

                            // add the stringbuffer as a line entry
                            lines.Add(linebuf.ToString());
                        }
                    }
                }

                // return the list as an array
                return lines.ToArray();
            }
        }

        /// <summary>
        /// Writes a character to the current paragraph
        /// </summary>
        /// <param name="ch">The character to write</param>
        public override void WriteChar(char ch)
        {
            // if we are in the font table then don't write it.
            RtfFontTable fonttbl = FindDestination("fonttbl") as RtfFontTable;
            // The character is re-decoded only when a font table can be found. Without one it is
            // written exactly as received.
            if (fonttbl != null)
            {
                // Get the current font, if it exists
                object font = CurrentCharacterBlock.GetProperty(RtfProperties.Font);
                // Use the font on the current block if it has one, otherwise the last font index
                // set by a font control word.
                int fontindex = m_currentFont;
                if (font != null)
                {
                    fontindex = (int)font;
                }

                // check if this is a multi-byte character (has it been converted to UTF-16 already by the control?)
                byte[] bytes = BitConverter.GetBytes(ch);
                Encoding enc = null;
                // GetBytes(char) always gives two bytes. A zero high byte is taken to mean a
                // single-byte code from the font's charset, for example 0x00E9 decoded through
                // code page 1251 instead of as Latin-1.
                if (bytes.Length == 1 || (bytes.Length >= 2 && bytes[1] == 0))
                {
                    // yep, decode the character with the specified font.
                    enc = fonttbl.GetEncoding(fontindex);
                }
                else
                {
                    // nope, it's definitely UTF-16
                    enc = Encoding.Unicode;
                }

                // decode the string
                if (enc != null)
                {
                    // Only the first decoded char is kept; a byte that decodes to several chars
                    // loses the rest.
                    ch = enc.GetChars(bytes)[0];
                }
            }

            CurrentCharacterBlock.WriteChar(ch);        // Write the character
        }

        /// <summary>
        /// Gets or sets the current RTF section
        /// </summary>
        public RtfSection CurrentSection { get; set; }

        /// <summary>
        /// Gets or sets the text's current RTF page
        /// </summary>
        public RtfPage CurrentPage { get; set; }

        /// <summary>
        /// Gets or sets the text's current RTF paragraph
        /// </summary>
        public RtfParagraph CurrentParagraph { get; set; }

        /// <summary>
        /// Gets or sets the text's current RTF character block
        /// </summary>
        public RtfCharacter CurrentCharacterBlock { get; set; }

        /// <summary>
        /// Gets a property from the RTF document, with the current section, page, paragraph and character styles overriding the document properties
        /// </summary>
        /// <param name="property">The property to get</param>
        /// <returns>The value of the property</returns>
        public override object GetProperty(RtfProperties property)
        {
            // check the character block first
            object val = CurrentCharacterBlock.GetProperty(property);
            // Lookup order is character block, paragraph, page, section, then document. The
            // innermost level that has a value wins, so a character-level value hides a
            // document-level one.
            if (val == null)
            {
                val = CurrentParagraph.GetProperty(property);
            }
            if (val == null)
            {
                val = CurrentPage.GetProperty(property);
            }
            if (val == null)
            {
                val = CurrentSection.GetProperty(property);
            }
            if (val == null)
            {
                val = m_documentProps.GetProperty(property);
            }

            return val;
        }

        /// <summary>
        /// Sets a property in the RTF document
        /// </summary>
        /// <param name="property">The property to set</param>
        /// <param name="type">The type of property</param>
        /// <param name="value">The value to set. Pass the value of the property definition's "Parameter" if the property's Action is SetToOne. Pass true or false for a toggle property. Pass double for a double parameter</param>
        public override void SetProperty(RtfProperties property, RtfPropertyType type, object value)
        {
            switch (type)
            {
                case RtfPropertyType.Document:
                    m_documentProps.SetProperty(property, value);
                    break;

                case RtfPropertyType.Section:
                    CurrentSection.SetProperty(property, value);
                    break;

                case RtfPropertyType.Paragraph:
                    // NewParagraph is a structural command rather than a stored value. It appends
                    // a paragraph to the current page and moves the write position to that
                    // paragraph's first block.
                    if (property == RtfProperties.NewParagraph)
                    {
                        // Create a new paragraph
                        RtfParagraph paragraph = new RtfParagraph();
                        CurrentPage.Paragraphs.Add(paragraph);
                        CurrentParagraph = paragraph;
                        CurrentCharacterBlock = paragraph.CharacterBlocks[0];
                    }
                    else
                    {
                        CurrentParagraph.SetProperty(property, value);
                    }
                    break;

                case RtfPropertyType.Character:
                    // If the string isn't empty then make a new character
                    if (CurrentCharacterBlock.PlainText != string.Empty)
                    {
                        RtfCharacter chars = new RtfCharacter();
                        CurrentParagraph.CharacterBlocks.Add(chars);
                        CurrentCharacterBlock = chars;
                    }

                    switch (property)
                    {
                        // Convert unknown control words to text
                        case RtfProperties.Tab:
                            // These control words emit text rather than formatting, which still
                            // goes through the new-block step above.
                            CurrentCharacterBlock.WriteChar('\t');
                            break;
                        case RtfProperties.RQuote:
                            CurrentCharacterBlock.WriteChar('\'');
                            break;
                        case RtfProperties.HexData:
                            // HexData is a byte in the current font's code page, decoded by WriteChar.
                            WriteChar(Convert.ToChar(value));
                            break;
                        // A page break creates a new page in the current section; the new page's
                        // own first paragraph and block become current.
                        case RtfProperties.Page:
                            RtfPage newPage = new RtfPage();
                            CurrentSection.Pages.Add(newPage);
                            CurrentPage = newPage;
                            CurrentParagraph = newPage.Paragraphs[0];
                            CurrentCharacterBlock = CurrentParagraph.CharacterBlocks[0];
                            break;

                        case RtfProperties.Font:
                            // The font index is remembered document-wide so WriteChar can still
                            // find the encoding after a block without a Font property starts. The
                            // value must be a boxed int, or this cast throws.
                            m_currentFont = (int)value;
                            CurrentCharacterBlock.SetProperty(property, value);
                            break;

                        default:
                            CurrentCharacterBlock.SetProperty(property, value);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Write the document out as RTF from a given start location to and end location
        /// </summary>
        /// <param name="start">The start location</param>
        /// <param name="end">The end location</param>
        /// <returns>The resulting RTF</returns>
        private string GetRtf(RtfPropertyBag start, RtfPropertyBag end)
        {
            // An empty string is returned for any range.
            return string.Empty;
        }
    }
}
