using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Veldeto.RTF
{
    /// <summary>
    /// Reads a rich-text stream one byte at a time and builds a document graph. Each '{' saves the
    /// destination and skip state, and each '}' restores them. Not thread-safe, because all parse
    /// state lives in fields.
    /// </summary>
    public class RtfReader : IDisposable
    {
        #region Private data

        private Stream m_stream;                                // The input stream
        /// <summary>
        /// Only the string constructor sets this, so a caller-supplied stream is never disposed
        /// here.
        /// </summary>
        private bool m_needToDispose;                           // If true then we created the stream and should dispose it
        private int m_groupDepth;                               // Current brace nesting level
        private bool fSkipDestIfUnk;                            // If true, skip unknown keyword destinations.
        /// <summary>
        /// Set from the \bin parameter and decremented once per byte passed to ParseChar.
        /// </summary>
        private long m_binaryCount;                             // Number of bytes to skip after binary data keyword
        /// <summary>
        /// Reset to 0 at the start of each keyword, so \bin reads the parameter of the keyword that
        /// triggered it.
        /// </summary>
        private long lParam;                                    // Keyword parameter

        /// <summary>
        /// Holds one entry per open brace, and its depth always equals m_groupDepth while parsing.
        /// </summary>
        private Stack<IRtfDestination> m_destinationStack = null;           // Everything from { to } must be separate
        private Stack<RtfDestinationState> m_destStateStack = null;

        private Stack<int> m_unicodeCharCountStack = null;

        private RtfDestinationState m_destState = RtfDestinationState.Normal;         // State which determines how we treat data in RTF
        private RtfInternalState m_internalState = RtfInternalState.Normal;

        // Current property bags
        private RtfCharacter m_currCharProps;        // .. Should be in the root destination
        private RtfParagraph m_currParaProps;        // .. Ditto
        private RtfSection m_currSectionProps;       // .. Ditto
        private RtfDocumentProperties m_currDocProps;      // .. Ditto 

        private long m_charPos = 0;                             // For error reporting

        #endregion Private data

        #region Constructors

        public RtfReader(Stream stream)
        {
            m_stream = stream;
            m_needToDispose = false;
        }

        public RtfReader(string rtf)
        {
            // Non-ASCII characters become '?' under the ASCII encoding, which fits rich text
            // because it is meant to be 7-bit with escapes.
            m_stream = new MemoryStream(Encoding.ASCII.GetBytes(rtf));
            m_needToDispose = true;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Resets the stacks and position but not m_groupDepth or m_internalState. A second call
        /// after a failed parse starts from the leftover depth.
        /// </summary>
        public RtfDocument ReadGraph()
        {
            // Initialise internal data
            m_destinationStack = new Stack<IRtfDestination>();
            m_destStateStack = new Stack<RtfDestinationState>();
            m_unicodeCharCountStack = new Stack<int>();

            m_destState = RtfDestinationState.Normal;

            // Create our document
            var doc = new RtfDocument();

            m_charPos = 0;

            // OK. All set. Crack open the file.
            ParseRtf(doc);

            return doc;
        }

        #endregion Public API

        #region Properties

        /// <summary>
        /// Get/Set text
        /// </summary>
        public string Text
        {
            get;
            private set;
        }
        #endregion Properties

        #region Private methods

        //=========================================
        private void ParseRtf(RtfDocument document)
        {
            IRtfDestination currDest = document;
            char ch;
            // Counts the hex digits still needed for the current \' escape. It always returns to 2
            // after a byte is emitted.
            int nHex = 2;
            int hexValue = 0;
            int b = 0;

            // Cet the next character from the stream. This will return the RTF data in a logical order, 
            // unwrapping nested groups, parsing keywords and processing special characters (escaped by a '\').
            while (GetNextChar(out ch))
            {
                // Have we closed one block too many ..
                if (m_groupDepth < 0)
                {
                    throw new RtfException(RtfStatus.StackUnderflow);
                }

                // Are we parsing binary data?
                if (m_internalState == RtfInternalState.Binary)
                {
                    // Yup, just pass through a char count at a time
                    ParseChar(currDest, ch);
                    continue;
                }

                switch (ch)
                {
                    // Raw line breaks carry no meaning in rich text, so they are dropped even
                    // inside text.
                    case '\n': continue;  // These we can skip over for reading RTF
                    case '\r': continue;

                    case '{': // Start a new group that encapsulates a set of properties.
                        {
                            PushRtfParserState(currDest);
                        }

                        break;

                    case '}': // Close current group.
                        {
                            currDest = PopRtfParserState();
                        }

                        break;

                    case '\\': // A keyword occurs rigtht after this.
                        {
                            // Call the parse function for this keyword, and get back the new destination to parse text into
                            currDest = ParseRtfKeyword(document, currDest);
                        }

                        break;

                    default:
                        {
                            // We normally parse one char at a time unless we have counted more chars than required
                            if (m_internalState == RtfInternalState.Normal)
                            {
                                ParseChar(currDest, ch);
                            }
                            else if (m_internalState == RtfInternalState.BeginSkipAnsiAfterUnicode)
                            {
                                b = 0;
                                if (m_unicodeCharCountStack.Count > 0)
                                {
                                    b = m_unicodeCharCountStack.Peek() - 1;
                                }
                                if (b > 0)
                                {
                                    m_internalState = RtfInternalState.SkipAnsiAfterUnicode;
                                }
                                else
                                {
                                    m_internalState = RtfInternalState.Normal;
                                }
                            }
                            else
                                if (m_internalState == RtfInternalState.SkipAnsiAfterUnicode)
                            {
                                b--;
                                // b counts the fallback characters still to skip after the one
                                // consumed in the Begin state.
                                if (b <= 0)
                                {
                                    m_internalState = RtfInternalState.Normal;
                                }
                            }
                            else
                            {
                                if (m_internalState != RtfInternalState.Hexadecimal)
                                {
                                    throw new RtfException(RtfStatus.Assertion, "Unexpected hexadecimal data");
                                }
                                // Shifting before adding lets two digits combine, for example "4"
                                // then "1" gives 0x41.
                                hexValue <<= 4;

                                if (char.IsDigit(ch))
                                {
                                    hexValue += ch - '0';
                                }
                                else
                                    if (char.IsLower(ch))
                                {
                                    if ((ch < 'a') || (ch > 'f'))
                                    {
                                        throw new RtfException(RtfStatus.InvalidHex);
                                    }
                                    hexValue += ch - 'a' + 10;
                                }
                                else
                                {
                                    if ((ch < 'A') || (ch > 'F'))
                                    {
                                        throw new RtfException(RtfStatus.InvalidHex);
                                    }
                                    hexValue += ch - 'A' + 10;
                                }
                                nHex--;
                                if (nHex == 0)
                                {
                                    // Emits a single byte value as a char, so it is not decoded
                                    // through any code page.
                                    ParseChar(currDest, Convert.ToChar(hexValue));
                                    nHex = 2;
                                    hexValue = 0;
                                    m_internalState = RtfInternalState.Normal;
                                }
                            }
                        }

                        break;
                }
            }

            // Checked after the stream ends to catch an underflow on the very last character, and
            // to report any group left open at EOF.
            if (m_groupDepth < 0)
            {
                throw new RtfException(RtfStatus.StackUnderflow, m_charPos);
            }
            if (m_groupDepth > 0)
            {
                throw new RtfException(RtfStatus.UnmatchedBrace, m_charPos);
            }
        }
        //========================================
        private void PushRtfParserState(IRtfDestination currDestination)
        {
            // Entering a group cancels any pending hex, binary or Unicode-skip mode.
            m_internalState = RtfInternalState.Normal;

            m_destStateStack.Push(m_destState);
            m_destinationStack.Push(currDestination);             // Add a new destination ..
            // Each group starts with the \uc count of the group around it, and \uc replaces it.
            m_unicodeCharCountStack.Push(m_unicodeCharCountStack.Count > 0 ? m_unicodeCharCountStack.Peek() : 1);

            m_groupDepth++;
        }

        //=======================================
        private IRtfDestination PopRtfParserState()
        {
            m_groupDepth--;

            // An extra '}' finds the stack empty.
            if (m_groupDepth < 0)
            {
                throw new RtfException(RtfStatus.StackUnderflow, m_charPos);
            }
            var dest = m_destinationStack.Pop();

            // If we were in a group to skip, we're not anymore
            m_destState = m_destStateStack.Pop();

            if (m_unicodeCharCountStack.Count > 0)
            {
                m_unicodeCharCountStack.Pop();
            }

            return dest;
        }
        //=================================================
        private IRtfDestination ParseRtfKeyword(RtfDocument document, IRtfDestination currDest)
        {
            char c;
            bool bParam = false;
            bool bNeg = false;
            int param = 0;

            StringBuilder kwd = new StringBuilder(30);
            StringBuilder sParam = new StringBuilder(20);

            lParam = 0;

            if (!GetNextChar(out c))
            {
                return currDest;
            }

            // A continuation of a \ char?
            if (!char.IsLetter(c))
            {
                kwd.Append(c);
                TranslateKeyword(currDest, new RtfKeyword(kwd.ToString()));
                return currDest;
            }
            while (char.IsLetter(c))
            {
                kwd.Append(c);
                // At end of stream GetNextChar sets c to '\0', which ends the loop.
                GetNextChar(out c);
            }
            if (c == '-')
            {
                bNeg = true;
                if (!GetNextChar(out c))
                {
                    return currDest;
                }
            }
            if (char.IsDigit(c))
            {
                bParam = true;
                while (char.IsDigit(c))
                {
                    sParam.Append(c);
                    GetNextChar(out c);
                }
                // Fails for digit runs longer than Int32 allows, for example 99999999999.
                if (!Int32.TryParse(sParam.ToString(), out param))
                {
                    throw new RtfException(RtfStatus.InvalidParam);
                }
                if (bNeg)
                {
                    param = -param;
                }
                lParam = param;
            }
            // A single space is part of the keyword delimiter and is consumed. Any other
            // terminator is pushed back, so the stream must be seekable. At end of stream c is
            // '\0' and nothing was read.
            if (c != ' ' && c != '\0')
            {
                m_stream.Seek(-1, SeekOrigin.Current);
            }

            return TranslateKeyword(currDest, new RtfKeyword(kwd.ToString(), bParam ? (int?)param : null));
        }

        //===========================================
        private void ParseChar(IRtfDestination currDest, char ch)
        {
            if (m_internalState == RtfInternalState.Binary)
            {
                if (--m_binaryCount <= 0)
                {
                    m_internalState = RtfInternalState.Normal;
                }
            }

            // Are we skipping this destination?
            if (m_destState == RtfDestinationState.Skip)
            {
                return; // Discard it
            }

            currDest.WriteChar(ch);
        }

        //=============================================================
        private void PrintChar(char ch)
        {
        }

        private void ApplyPropChange(RtfProperties property, object val)
        {
            // If we're skipping text, don't bother.
            if (m_destState == RtfDestinationState.Skip)
            {
                return;
            }

            // Find property description
            RtfProperty prop = RtfDefinitions.Properties[property];
            IRtfPropertyBag propSet = null;

            switch (prop.Type)
            {
                case RtfPropertyType.Document: propSet = m_currDocProps; break;
                case RtfPropertyType.Section: propSet = m_currSectionProps; break;
                case RtfPropertyType.Paragraph: propSet = m_currParaProps; break;
                case RtfPropertyType.Character: propSet = m_currCharProps; break;
                default:

                    if (prop.Action != RtfAction.Specialised)
                    {
                        throw new RtfException(RtfStatus.BadTable);
                    }

                    break;
            }

            // Handle the 3 types that actually change properties
            switch (prop.Action)
            {
                case RtfAction.Byte:
                    // Throws InvalidCastException unless val is a boxed byte. A boxed int fails
                    // too.
                    propSet.SetProperty(property, (byte)val);
                    break;

                case RtfAction.Word:
                    // Word properties are stored as 0 whatever value is passed.
                    propSet.SetProperty(property, 0);  // Define as 0 until we know otherwise ..
                    break;

                case RtfAction.Specialised:   // Special processing
                    break;
            }
        }

        //==============================================================================
        private void ParseSpecialProperty(RtfProperties property, int val)
        {
            // We only know Pard, Plain and Sectd

            switch (property)
            {
                case RtfProperties.Pard: m_currParaProps.Clear(); break;
                case RtfProperties.Plain: m_currCharProps.Clear(); break;
                case RtfProperties.Sectd: m_currSectionProps.Clear(); break;

                default: throw new RtfException(RtfStatus.BadTable);
            }
        }

        //===================================================================
        private IRtfDestination TranslateKeyword(IRtfDestination currDest, RtfKeyword keyword)
        {
            RtfSymbol symbol = null;

            // Lookup is by exact keyword text, so the lookup is case-sensitive only if the table's
            // comparer is.
            if (RtfDefinitions.Symbols.ContainsKey(keyword.Keyword))
            {
                symbol = RtfDefinitions.Symbols[keyword.Keyword];
            }

            if (symbol == null)
            {
                // "\*" before an unknown keyword skips the whole rest of the group. Unknown
                // keywords without "\*" are just ignored.
                if (fSkipDestIfUnk)
                {
                    m_destState = RtfDestinationState.Skip;
                } // if this is a new destination.
                fSkipDestIfUnk = false;
                // Otherwise just discard it.
                return currDest;
            }

            // "\*" applies only to the keyword that immediately follows it.
            fSkipDestIfUnk = false;

            // Property and character keywords in a skipped group write nothing; destination and
            // specialised keywords check this themselves.
            if (m_destState == RtfDestinationState.Skip &&
                (symbol.KeywordAction == RtfKeywordAction.Property || symbol.KeywordAction == RtfKeywordAction.Character))
            {
                return currDest;
            }

            switch (symbol.KeywordAction)
            {
                case RtfKeywordAction.Property:
                    {
                        // Throws InvalidCastException when Default is not a boxed int.
                        if (symbol.PassDefault || !keyword.HasParameter)
                        {
                            keyword.Parameter = (int)symbol.Default;
                        }

                        // Some properties must be interpreted at parse time.
                        if (symbol.DestFunction != null)
                        {
                            symbol.DestFunction(currDest, keyword);
                        }

                        break;
                    }

                case RtfKeywordAction.Character:
                    {
                        // Keywords that would cause it to produce any
                        // output that could not be generated from normal text.

                        symbol.DestFunction(currDest, keyword);
                        break;
                    }

                case RtfKeywordAction.Destination:
                    if (m_destState != RtfDestinationState.Skip)
                    {
                        if (symbol.DestFunction != null)
                        {
                            currDest = symbol.DestFunction(currDest, keyword);
                            // A destination function returns null to mean the group's content
                            // should be discarded.
                            if (currDest == null)
                            {
                                m_destState = RtfDestinationState.Skip;
                            }
                        }
                    }
                    break;

                case RtfKeywordAction.Specialised:
                    ParseSpecialKeyword(currDest, keyword, symbol);
                    break;

                default: throw new RtfException(RtfStatus.BadTable);
            }

            return currDest;
        }


        //==============================================================================
        private void EndGroupAction(RtfDestinationState rds)
        {
        }

        //===========================================================================
        private void ParseSpecialKeyword(IRtfDestination currDest, RtfKeyword keyword, RtfSymbol symbol)
        {
            // \bin must still switch to binary mode in a skipped group, or its data would be
            // parsed as text.
            if ((m_destState == RtfDestinationState.Skip) && (symbol.SpecialFunction != RtfSpecialisedFunction.Binary))
            {
                return;
            }

            switch (symbol.SpecialFunction)
            {
                case RtfSpecialisedFunction.Binary:
                    // \bin0 has no data to pass over.
                    if (lParam > 0)
                    {
                        m_internalState = RtfInternalState.Binary;
                    }
                    m_binaryCount = lParam;
                    return;

                case RtfSpecialisedFunction.SkipDestination:
                    fSkipDestIfUnk = true;
                    return;

                case RtfSpecialisedFunction.Hexadecimal:
                    // A \' escape that is a fallback character of \u is skipped whole: its first
                    // digit is read here, and its second then counts as the skipped character.
                    if (m_internalState == RtfInternalState.BeginSkipAnsiAfterUnicode || m_internalState == RtfInternalState.SkipAnsiAfterUnicode)
                    {
                        GetNextChar(out _);
                        return;
                    }
                    m_internalState = RtfInternalState.Hexadecimal;
                    return;

                case RtfSpecialisedFunction.UnicodeChar:

                    m_internalState = RtfInternalState.BeginSkipAnsiAfterUnicode;
                    // A negative parameter, as used for code points above 32767, wraps to the
                    // matching UTF-16 unit. For example, -4064 becomes 0xF020.
                    currDest.WriteChar((char)keyword.Parameter);

                    break;

                case RtfSpecialisedFunction.UnicodeCharCount:

                    // This keyword indicates how many chars in the following text should be skipped if non ANSI.
                    m_internalState = RtfInternalState.Normal;
                    if (m_unicodeCharCountStack.Count > 0)
                    {
                        m_unicodeCharCountStack.Pop();
                    }
                    m_unicodeCharCountStack.Push(keyword.Parameter.Value);

                    break;

                default: throw new RtfException(RtfStatus.BadTable);
            }
        }

        //==============================================================
        private bool GetNextChar(out char ch)
        {
            ch = '\0';

            int nextChar = m_stream.ReadByte();
            // Counts end of stream too, so the reported position can be one past the last byte.
            m_charPos++;

            if (nextChar == -1)
            {
                return false;
            }
            // Bytes 0-255 map directly to U+0000-U+00FF.
            ch = Convert.ToChar(nextChar);

            return true;
        }

        #endregion privateMethods

        #region IDisposable members

        /// <summary>
        /// Safe to call more than once.
        /// </summary>
        public void Dispose()
        {
            if (m_needToDispose && m_stream != null)
            {
                m_stream.Dispose();
                m_needToDispose = false;
            }
        }

        #endregion
    }
}
