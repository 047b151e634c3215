using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace Veldeto.RTF
{
    /// <summary>
    /// Represents a font table in the RTF document
    /// </summary>
    public class RtfFontTable : RtfDestination
    {
        /// <summary>
        /// Maps "charset" to codepage. Since these are defined by Windows, GetEncodingForCharset will
        /// be far more reliable on Windows than on other OSes.
        /// </summary>
        private static Dictionary<int, CharsetMapping> CharsetMappings = new Dictionary<int, CharsetMapping>() {
			{  0, new CharsetMapping(1252) },	// ANSI_CHARSET
			{  1, new CharsetMapping(   0) },	// DEFAULT_CHARSET
			{  2, new CharsetMapping(  42) },	// SYMBOL_CHARSET
			{ 77, new CharsetMapping(10000) },	// MAC_CHARSET
			{ 78, new CharsetMapping(10001) },	// SHIFTJIS_CHARSET
			{ 79, new CharsetMapping(10003) },	// HANGEUL_CHARSET
			{ 80, new CharsetMapping(10008) },	// JOHAB_CHARSET
			{ 81, new CharsetMapping(10002) },	// GB2312_CHARSET
			{ 82, new CharsetMapping(   0) },	// UNUSED
			{ 83, new CharsetMapping(10005) },	// CHINESEBIG5_CHARSET
			{ 84, new CharsetMapping(10004) },	// GREEK_CHARSET
			{ 85, new CharsetMapping(10006) },	// TURKISH_CHARSET
			{ 86, new CharsetMapping(10081) },	// UNUSED
			{ 87, new CharsetMapping(10021) },	// UNUSED
			{ 88, new CharsetMapping(10029) },	// UNUSED
			{ 89, new CharsetMapping(10007) },	// UNUSED
			{128, new CharsetMapping( 932) },	// SHIFTJIS_CHARSET
			{129, new CharsetMapping( 949) },	// HANGUL_CHARSET
			{130, new CharsetMapping(1361) },	// JOHAB_CHARSET
			{134, new CharsetMapping( 936) },	// GB2312_CHARSET
			{136, new CharsetMapping( 950) },	// CHINESEBIG5_CHARSET
			{161, new CharsetMapping(1253) },	// GREEK_CHARSET
			{162, new CharsetMapping(1254) },	// TURKISH_CHARSET
			{163, new CharsetMapping(1258) },	// VIETNAMESE_CHARSET
			{177, new CharsetMapping(1255) },	// HEBREW_CHARSET
			{178, new CharsetMapping(1256) },	// ARABIC_CHARSET
			{179, new CharsetMapping(   0) },	// ARABIC_TRADITIONAL_CHARSET
			{180, new CharsetMapping(   0) },	// ARABICUSER_CHARSET
			{181, new CharsetMapping(   0) },	// HEBREW_USER_CHARSET
			{186, new CharsetMapping(1257) },	// BALTIC_CHARSET
			{204, new CharsetMapping(1251) },	// RUSSIAN_CHARSET
			{222, new CharsetMapping( 874) },	// THAI_CHARSET
			{238, new CharsetMapping(1250) },	// EE_CHARSET
			{254, new CharsetMapping( 437) },	// PC437_CHARSET / FE_CHARSET
			{255, new CharsetMapping( 850) }		// OEM_CHARSET
		};

        /// <summary>
        /// A mapping from CharSet index to a proper .NET character encoding
        /// </summary>
        private class CharsetMapping
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="CharsetMapping"/> class.
            /// </summary>
            /// <param name="codePage">The code page that this character set represents</param>
            public CharsetMapping(int codePage)
            {
                // Encodings are resolved once, when the static map is built. A code page the
                // runtime cannot supply falls back to Unicode and logs a trace rather than failing
                // type initialization.
                CodePage = codePage;
                try
                {
                    Encoding = Encoding.GetEncoding(codePage);
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Failed to get encoding for codepage " + codePage);
                    // TargetSite can be null for some exceptions, in which case building this
                    // message would itself throw.
                    Trace.WriteLine("    " + e.Message + " : " + e.TargetSite.Name);
                    Encoding = Encoding.Unicode;
                }
            }

            /// <summary>
            /// Gets or sets the code page
            /// </summary>
            public int CodePage { get; set; }

            /// <summary>
            /// Gets or sets the encoding that corresponds to this code page
            /// </summary>
            public Encoding Encoding { get; set; }
        }

        /// <summary>
        /// A dictionary of font definitions, key'd by the \fX font index in the RTF document
        /// </summary>
        private Dictionary<int, RtfFontDefinition> m_fontDefinitions;

        /// <summary>
        /// The font definition that is currently open for editing
        /// </summary>
        private RtfFontDefinition m_currFontDef;

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfFontTable"/> class.
        /// </summary>
        /// <param name="parent">The parent destination of this object</param>
        public RtfFontTable(IRtfDestination parent)
            : base(parent, "fonttbl")
        {
            m_fontDefinitions = new Dictionary<int, RtfFontDefinition>();
            m_currFontDef = null;
        }

        /// <summary>
        /// Gets a font
        /// </summary>
        /// <param name="font">The font index</param>
        /// <returns>The corresponding RTF Font Definition</returns>
        public RtfFontDefinition GetFont(int font)
        {
            if (m_fontDefinitions.ContainsKey(font))
            {
                // An unknown index gives null rather than throwing.
                return m_fontDefinitions[font];
            }
            return null;
        }

        /// <summary>
        /// Writes a character
        /// </summary>
        /// <param name="ch">The character</param>
        public override void WriteChar(char ch)
        {
            // if a font is opened for editing, then this character should be a part
            // of its name
            if (m_currFontDef != null)
            {
                // Text inside the font table goes to the definition opened by the last font index,
                // so the name grows one char at a time. Text before any index is dropped.
                m_currFontDef.Name += ch;
            }
        }

        /// <summary>
        /// Gets a property from the destination
        /// </summary>
        /// <param name="property">The property to get</param>
        /// <returns>The value of the property, or null if it does not exist</returns>
        public override object GetProperty(RtfProperties property)
        {
            // Any caller that reads properties through the font table destination will get an
            // exception.
            throw new NotImplementedException("Not implemented yet");
        }

        /// <summary>
        /// Gets the system encoding that corresponds to the specified Font index
        /// </summary>
        /// <param name="font">The index of the font in the table</param>
        /// <returns>An encoding corresponding to the font's char set</returns>
        public Encoding GetEncoding(int font)
        {
            if (m_fontDefinitions.ContainsKey(font))
            {
                int charset = m_fontDefinitions[font].Charset;
                return GetEncodingForCharset(charset);
            }
            // A font index that was never defined decodes as ANSI.
            return GetEncodingForCharset(0);
        }

        /// <summary>
        /// Gets a system encoding that corresponds the the specified char set
        /// </summary>
        /// <param name="charset">The charset to get the encoding for</param>
        /// <returns>An encoding corresponding to the char set</returns>
        public Encoding GetEncodingForCharset(int charset)
        {
            if (CharsetMappings.ContainsKey(charset))
            {
                return CharsetMappings[charset].Encoding;
            }
            // Charsets missing from the map, for example 100, also fall back to Unicode.
            return Encoding.Unicode;    // default
        }

		/// <summary>
		/// Sets a property in the destination
		/// </summary>
		/// <param name="property">The property to set</param>
		/// <param name="type">The type of property</param>
		/// <param name="value">The value to set. Pass the value of the property definition's "Parameter" if the property's Action is SetToOne. Pass true or false for a toggle property. Pass double for a double parameter</param>
		public override void SetProperty(RtfProperties property, RtfPropertyType type, object value)
        {
            switch (property)
            {
                // Introducing a new font index. Open a new font definition for editing
                case RtfProperties.Font:
                    // Value must be a boxed int. A repeated index replaces the earlier definition
                    // and reopens it for editing.
                    int font = (int)value;
                    m_currFontDef = new RtfFontDefinition();
                    m_fontDefinitions[font] = m_currFontDef;
                    break;

                case RtfProperties.FontCharset:
                    // Attributes that arrive before any font index are ignored.
                    if (m_currFontDef != null)
                    {
                        m_currFontDef.Charset = (int)value;
                    }
                    break;

                case RtfProperties.FontFamily:
                    if (m_currFontDef != null)
                    {
                        m_currFontDef.Family = (string)value;
                    }
                    break;

                case RtfProperties.FontPitch:
                    if (m_currFontDef != null)
                    {
                        m_currFontDef.Pitch = (int)value;
                    }
                    break;
            }
        }

        /// <summary>
        /// Clones this font table and its entries
        /// </summary>
        public virtual IRtfDestination Clone(IRtfDestination parent)
        {
            // The definitions are deep-copied so the clone does not share them, but the definition
            // currently open for editing is not carried over.
            RtfFontTable table = new RtfFontTable(parent);
            foreach (KeyValuePair<int, RtfFontDefinition> pair in m_fontDefinitions)
            {
                table.m_fontDefinitions.Add(pair.Key, new RtfFontDefinition()
                {
                    Charset = pair.Value.Charset,
                    Family = pair.Value.Family,
                    Name = pair.Value.Name,
                    Pitch = pair.Value.Pitch
                });
            }

            return table;
        }
    }
}
