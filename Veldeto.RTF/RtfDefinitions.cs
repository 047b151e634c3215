/*
 * Holds two static lookup tables. One describes each formatting property by action, category and
 * optional value converter. The other maps RTF control words to what they do to the current
 * destination. Property words call SetProperty and keep the same destination, destination words
 * return the destination that should take the following input, and specialised words carry a named
 * routine instead of a delegate.
 */
using System;
using System.Collections.Generic;

namespace Veldeto.RTF
{
	/// <summary>
	/// Both tables are filled by collection initializers when the type is first used. A duplicate
	/// key in either would make Add throw at that point, which surfaces as a
	/// TypeInitializationException on first access.
	/// </summary>
	static class RtfDefinitions
	{
		/// <summary>
		/// Every entry uses RtfAction.Byte, and Type sorts the properties into Character,
		/// Paragraph, Section and Document groups. Only Bold, Italic, Underline, Plain, Strike and
		/// IsAnsi carry ConvertToBool; the rest have no converter set. Ids that Symbols sets, such
		/// as Font, FontSize, NewParagraph and Red, have no entry here, so the indexer throws
		/// KeyNotFoundException for them and TryGetValue returns false.
		/// </summary>
		public static Dictionary<RtfProperties, RtfProperty> Properties = new Dictionary<RtfProperties, RtfProperty>
		{
			{ RtfProperties.Bold, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Character, Converter = RtfValueConverters.ConvertToBool } },
			{ RtfProperties.Italic, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Character, Converter = RtfValueConverters.ConvertToBool } },
			{ RtfProperties.Underline, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Character, Converter = RtfValueConverters.ConvertToBool } },
			{ RtfProperties.Plain, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Character, Converter = RtfValueConverters.ConvertToBool } },
			{ RtfProperties.Foreground, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Character } },
			{ RtfProperties.Background, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Character } },
			{ RtfProperties.Strike, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Character, Converter = RtfValueConverters.ConvertToBool } },

			// Paragraph
			{ RtfProperties.LeftIndent, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Paragraph } },
			{ RtfProperties.RightIndent, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Paragraph } },
			{ RtfProperties.FirstIndent, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Paragraph } },
			{ RtfProperties.Justification, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Paragraph } },

			// Section
			{ RtfProperties.Columns, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Section } },
			{ RtfProperties.PageNumberXOffset, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Section } },
			{ RtfProperties.PageNumberYOffset, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Section } },
			{ RtfProperties.SectionBreak, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Section } },
			{ RtfProperties.PageNumberFormat, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Section } },
			{ RtfProperties.Pard, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Section } },
			{ RtfProperties.Sectd, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Section } },

			{ RtfProperties.IsAnsi, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Document, Converter = RtfValueConverters.ConvertToBool } },
			{ RtfProperties.AnsiCpg, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Document } },
			{ RtfProperties.PageWidth, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Document } },
			{ RtfProperties.PageHeight, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Document } },
			{ RtfProperties.PageLeftMargin, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Document } },
			{ RtfProperties.PageRightMargin, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Document } },
			{ RtfProperties.PageTopMargin, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Document } },
			{ RtfProperties.PageBottomMargin, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Document } },
			{ RtfProperties.PageNumberStart, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Document } },
			{ RtfProperties.FacingPages, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Document } },
			{ RtfProperties.Orientation, new RtfProperty() { Action = RtfAction.Byte, Type = RtfPropertyType.Document } }
		};

		/// <summary>
		/// Keys use the default string comparer, so matching is case-sensitive, and each key equals
		/// the symbol's first constructor argument. Property delegates forward the parameter value
		/// of their second argument, except that par, line and ansi pass true and fswiss passes
		/// "swiss". Both ldblquote and rdblquote write a plain '"'. Destination delegates look up
		/// the name across the whole tree through FindDestination, which gives null when no node
		/// matches. Generator and pict instead get a new RtfNullDestination under the current
		/// destination, and rtf returns the root.
		/// </summary>
		public static Dictionary<string, RtfSymbol> Symbols = new Dictionary<string, RtfSymbol>
		{
			{ "b", new RtfSymbol("b", 1, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.Bold, RtfPropertyType.Character, k.Parameter.Value); return d; } ) },
			{ "f", new RtfSymbol("f", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.Font, RtfPropertyType.Character, k.Parameter.Value); return d; } ) },
			{ "fs", new RtfSymbol("fs", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.FontSize, RtfPropertyType.Character, k.Parameter.Value); return d; } ) },
			{ "ul", new RtfSymbol("ul", 1, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.Underline, RtfPropertyType.Character, k.Parameter.Value); return d; } ) },
			{ "ulnone", new RtfSymbol("ulnone", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.Underline, RtfPropertyType.Character, k.Parameter.Value); return d; } ) },
			{ "i", new RtfSymbol("i", 1, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.Italic, RtfPropertyType.Character, k.Parameter.Value); return d; } ) },
			{ "cf", new RtfSymbol("cf", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.Foreground, RtfPropertyType.Character, k.Parameter.Value); return d; } ) },
			{ "cb", new RtfSymbol("cb", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.Background, RtfPropertyType.Character, k.Parameter.Value); return d; } ) },
			{ "page", new RtfSymbol("page", 1, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.Page, RtfPropertyType.Character, k.Parameter.Value); return d; } ) },
			{ "tab", new RtfSymbol("tab", 1, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.Tab, RtfPropertyType.Character, k.Parameter.Value); return d; } ) },
			{ "rquote", new RtfSymbol("rquote", 1, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.RQuote, RtfPropertyType.Character, k.Parameter.Value); return d; } ) },
			{ "ldblquote", new RtfSymbol("ldblquote", 1, false, RtfKeywordAction.Character, (d, k) => { d.WriteChar('"'); return d; } ) },
			{ "rdblquote", new RtfSymbol("rdblquote", 1, false, RtfKeywordAction.Character, (d, k) => { d.WriteChar('"'); return d; } ) },
			{ "strike", new RtfSymbol("strike", 1, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.Strike, RtfPropertyType.Character, k.Parameter.Value); return d; } ) },

			// Paragraph
			{ "par", new RtfSymbol("par", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.NewParagraph, RtfPropertyType.Paragraph, true); return d; } ) },
			{ "li", new RtfSymbol("li", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.LeftIndent, RtfPropertyType.Paragraph, k.Parameter.Value); return d; } ) },
			{ "ri", new RtfSymbol("ri", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.RightIndent, RtfPropertyType.Paragraph, k.Parameter.Value); return d; } ) },
			{ "line", new RtfSymbol("line", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.NewParagraph, RtfPropertyType.Paragraph, true); return d; } ) },

			{ "ansi", new RtfSymbol("ansi", 1, true, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.IsAnsi, RtfPropertyType.Document, true); return d; } ) },
			{ "ansicpg", new RtfSymbol("ansicpg", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.AnsiCpg, RtfPropertyType.Document, k.Parameter.Value); return d; } ) },
			{ "deff", new RtfSymbol("deff", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.DefaultFont, RtfPropertyType.Document, k.Parameter.Value); return d; } ) },
			{ "deflang", new RtfSymbol("deflang", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.DefaultLanguage, RtfPropertyType.Document, k.Parameter.Value); return d; } ) },

			// Specialised
			{ "*", new RtfSymbol("*", 0, false, RtfKeywordAction.Specialised, RtfSpecialisedFunction.SkipDestination) },
			{ "'", new RtfSymbol("'", 0, false, RtfKeywordAction.Specialised, RtfSpecialisedFunction.Hexadecimal) },
			{ "bin", new RtfSymbol("bin", 0, false, RtfKeywordAction.Specialised, RtfSpecialisedFunction.Binary) },
			{ "u", new RtfSymbol("u", 0, false, RtfKeywordAction.Specialised, RtfSpecialisedFunction.UnicodeChar) },
			{ "uc", new RtfSymbol("uc", 1, false, RtfKeywordAction.Specialised, RtfSpecialisedFunction.UnicodeCharCount) },

			// Destinations
			{ "author", new RtfSymbol("author", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("author") ) },
			{ "annotation", new RtfSymbol("annotation", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("annotation") ) },
			{ "buptim", new RtfSymbol("buptim", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("buptim") ) },
			{ "colortbl", new RtfSymbol("colortbl", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("colortbl") ) },
			{ "comment", new RtfSymbol("comment", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("comment") ) },
			{ "company", new RtfSymbol("company", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("company") ) },
			{ "creatim", new RtfSymbol("creatim", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("creatim") ) },
			{ "doccomm", new RtfSymbol("doccomm", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("doccomm") ) },
			{ "fonttbl", new RtfSymbol("fonttbl", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("fonttbl") ) },
			{ "footer", new RtfSymbol("footer", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("footer") ) },
			{ "footerf", new RtfSymbol("footerf", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("footerf") ) },
			{ "footerl", new RtfSymbol("footerl", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("footerl") ) },
			{ "footerr", new RtfSymbol("footerr", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("footerr") ) },
			{ "ftncn", new RtfSymbol("ftncn", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("ftncn") ) },
			{ "ftnsep", new RtfSymbol("ftnsep", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("ftnsep") ) },
			{ "ftnsepc", new RtfSymbol("ftnsepc", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("ftnsepc") ) },
			{ "generator", new RtfSymbol("generator", 0, false, RtfKeywordAction.Destination, (d, k) => new RtfNullDestination(d) ) },
			{ "header", new RtfSymbol("header", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("header") ) },
			{ "headerf", new RtfSymbol("headerf", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("headerf") ) },
			{ "headerl", new RtfSymbol("headerl", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("headerl") ) },
			{ "headerr", new RtfSymbol("headerr", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("headerr") ) },
			{ "keywords", new RtfSymbol("keywords", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("keywords") ) },
			{ "operator", new RtfSymbol("operator", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("operator") ) },
			{ "pict", new RtfSymbol("pict", 0, false, RtfKeywordAction.Destination, (d, k) => new RtfNullDestination(d) ) },
			{ "printim", new RtfSymbol("printim", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("printim") ) },
			{ "revtim", new RtfSymbol("revtim", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("revtim") ) },
			{ "rtf", new RtfSymbol("rtf", 0, false, RtfKeywordAction.Destination, (d, k) => d.Root ) },
			{ "stylesheet", new RtfSymbol("stylesheet", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("stylesheet") ) },
			{ "subject", new RtfSymbol("subject", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("subject") ) },
			{ "title", new RtfSymbol("title", 0, false, RtfKeywordAction.Destination, (d, k) => d.FindDestination("title") ) },

			// FontTable properties
			{ "fcharset", new RtfSymbol("fcharset", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.FontCharset, RtfPropertyType.FontTable, k.Parameter.Value); return d; } ) },
			{ "fprq", new RtfSymbol("fprq", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.FontPitch, RtfPropertyType.FontTable, k.Parameter.Value); return d; } ) },
			{ "fswiss", new RtfSymbol("fswiss", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.FontFamily, RtfPropertyType.FontTable, "swiss"); return d; } ) },

			// Colour Table properties
			{ "red", new RtfSymbol("red", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.Red, RtfPropertyType.ColourTable, k.Parameter.Value); return d; } ) },
			{ "green", new RtfSymbol("green", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.Green, RtfPropertyType.ColourTable, k.Parameter.Value); return d; } ) },
			{ "blue", new RtfSymbol("blue", 0, false, RtfKeywordAction.Property, (d, k) => { d.SetProperty(RtfProperties.Blue, RtfPropertyType.ColourTable, k.Parameter.Value); return d; } ) }
		};
	}
}
