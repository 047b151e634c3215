using System.Collections.Generic;
using System.Text;

namespace Veldeto.RTF
{
    /// <summary>
    /// Represents a single paragraph within an RTF document
    /// </summary>
    public class RtfParagraph : RtfPropertyBag
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RtfParagraph"/> class.
        /// </summary>
        public RtfParagraph()
        {
            // A paragraph always begins with one empty block so writes have a target; Clone clears
            // it before copying.
            CharacterBlocks = new List<RtfCharacter>();
            RtfCharacter newChar = new RtfCharacter();
            CharacterBlocks.Add(newChar);
        }

        /// <summary>
        /// Gets or sets the left indent of the paragraph
        /// </summary>
        public int LeftIndent
        {
            // Unset or wrongly typed values read as 0 through GetProperty<T> rather than throwing.
            get { return GetProperty<int>(RtfProperties.LeftIndent); }
            set { SetProperty(RtfProperties.LeftIndent, value); }
        }

        /// <summary>
        /// Gets or sets the right indent of the paragraph
        /// </summary>
        public int RightIndent
        {
            get { return GetProperty<int>(RtfProperties.RightIndent); }
            set { SetProperty(RtfProperties.RightIndent, value); }
        }

        /// <summary>
        /// Gets or sets the first line indent of the paragraph
        /// </summary>
        public int FirstIndent
        {
            get { return GetProperty<int>(RtfProperties.FirstIndent); }
            set { SetProperty(RtfProperties.FirstIndent, value); }
        }

        /// <summary>
        /// Gets or sets the justification of the paragraph
        /// </summary>
        public RtfJustification Justification
        {
            // Unset justification reads as the enum's zero value.
            get { return GetProperty<RtfJustification>(RtfProperties.Justification); }
            set { SetProperty(RtfProperties.Justification, value); }
        }

        /// <summary>
        /// Gets the collection of character blocks, each which define font and colour
        /// </summary>
        public List<RtfCharacter> CharacterBlocks { get; private set; }

        /// <summary>
        /// Gets the plain text version of the paragraph
        /// </summary>
        public string PlainText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (RtfCharacter block in CharacterBlocks)
                {
                    sb.Append(block.PlainText);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Gets a clone of this paragraph
        /// </summary>
        /// <returns>A clone of this paragraph</returns>
        public override RtfPropertyBag Clone()
        {
            RtfParagraph newPara = new RtfParagraph();
            // Values are copied by reference, so mutable values are shared between the original
            // and the clone.
            CopyProperties(newPara);
            
            // The default empty block from the constructor is removed so the clone has exactly the
            // source's blocks.
            newPara.CharacterBlocks.Clear();
            foreach (RtfCharacter block in CharacterBlocks)
            {
                newPara.CharacterBlocks.Add(block.Clone() as RtfCharacter);
            }

            return newPara;
        }
    }
}
