/*
 * Checks the RTF reader and the Paradox table reader against small hand-made inputs. RTF strings
 * are parsed into a document of sections, pages and paragraphs. Paradox Songs.DB and Songs.MB
 * files, built byte by byte by TestFiles.WriteParadoxSongs, are read back into a DataTable.
 */
using System.Data;
using System.IO;
using System.Linq;
using Veldeto.Paradox;
using Veldeto.RTF;
using Xunit;

namespace SundayWorship.Tests
{
    public class RtfReaderTests
    {
        private static RtfDocument Read(string rtf)
        {
            using (var reader = new RtfReader(rtf))
                return reader.ReadGraph();
        }

        [Fact]
        public void PageStartsANewPageAndParStartsANewParagraph()
        {
            // \par ends a paragraph and \page ends a page, so "one" and "two" share page 0 and
            // "three" stands alone on page 1.
            var doc = Read(@"{\rtf1 one\par two\page three}");

            var pages = doc.Sections.Single().Pages;
            Assert.Equal(2, pages.Count);
            Assert.Equal(new[] { "one", "two" }, pages[0].Paragraphs.Select(p => p.PlainText));
            Assert.Equal("three", pages[1].Paragraphs.Single().PlainText);
        }

        [Fact]
        public void HexAndUnicodeEscapesGiveTheirCharactersAndTheUnicodeFallbackIsSkipped()
        {
            var doc = Read(@"{\rtf1\ansi{\fonttbl{\f0\fcharset0 Arial;}}\f0 caf\'e9 \u8364?5}");

            Assert.Equal("café €5", doc.PlainText);
            // Here the fallback is itself a hex escape, \'80, and it is dropped just as ? was,
            // leaving only the 5.
            Assert.Equal("€5", Read(@"{\rtf1\ansi{\fonttbl{\f0\fcharset0 Arial;}}\f0 \u8364\'805}").PlainText);
        }

        [Fact]
        public void NestedGroupsKeepTheirTextAndSkippedDestinationsDropIt()
        {
            // The \* group is skipped with its text, control words and \par, and the \title group
            // is not body text either, so only a, b, c and d remain.
            var doc = Read(@"{\rtf1 a{\b b{\i c}}{\*\unknown hidden\ldblquote\par}{\title Title}d}");

            Assert.Equal("abcd", doc.PlainText);
        }

        [Fact]
        public void HexDataIsDecodedInTheFontsCodePageAndAClonedColourTableGoesOnFromItsLastEntry()
        {
            // The document is built through SetProperty instead of parsed. Font 0 gets charset 204
            // in the font table, so hex byte 0xE9 written in font 0 must read as U+0439.
            var doc = new RtfDocument();
            var fonts = (RtfFontTable)doc.FindDestination("fonttbl");
            fonts.SetProperty(RtfProperties.Font, RtfPropertyType.Character, 0);
            fonts.SetProperty(RtfProperties.FontCharset, RtfPropertyType.Character, 204);
            doc.SetProperty(RtfProperties.Font, RtfPropertyType.Character, 0);
            doc.SetProperty(RtfProperties.HexData, RtfPropertyType.Character, 0xE9);
            Assert.Equal("\u0439", doc.PlainText);

            // The first ; closes entry 0. The clone sets red, and its own ; closes entry 1, which
            // must carry the 255.
            var colours = new RtfColourTable(null);
            colours.WriteChar(';');
            var clone = (RtfColourTable)colours.Clone(null);
            clone.SetProperty(RtfProperties.Red, RtfPropertyType.Character, 255);
            clone.WriteChar(';');
            Assert.Equal(255, clone.GetColour(1).Red);
        }

        [Fact]
        public void AnUnclosedGroupThrows()
        {
            var ex = Assert.Throws<RtfException>(() => Read(@"{\rtf1 abc"));
            Assert.Equal(RtfStatus.UnmatchedBrace, ex.Status);
        }
    }

    public class ParadoxDbTests
    {
        [Fact]
        public void AlphaFieldsAreTrimmedAndAMemoWithNoBlobIsEmpty()
        {
            // This uses 4 KB blocks, memo type 0x0c and one MB block per row. The empty Words
            // field writes a zero blob offset and length.
            var path = TestFiles.WriteParadoxSongs(new[] { "Title", "", "C", "" });

            DataTable table = new ParadoxDb(path).Read().Tables["Songs"];

            Assert.Equal(new[] { "Title", "Author", "Copyright", "Words" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // Alpha fields are stored as 40 zero-padded bytes but must come back as the bare
            // strings.
            Assert.Equal(new object[] { "Title", "", "C", "" }, table.Rows[0].ItemArray);
        }

        [Fact]
        public void FormattedMemosInTwoKBBlocksReadEachRowsOwnSubAllocatedBlob()
        {
            // This uses 2 KB data blocks, memo type 0x0e, and both rows' words sub-allocated in
            // one MB block. Each row must follow its own pointer (i + 1) in that block's table,
            // not the first row's.
            var path = TestFiles.WriteParadoxSongs(2, 0x0e, true,
                new[] { "One", "A", "C", "First words" }, new[] { "Two", "B", "C", "Second words" });

            DataTable table = new ParadoxDb(path).Read().Tables["Songs"];

            Assert.Equal(new[] { "One", "Two" }, table.Rows.Cast<DataRow>().Select(r => r["Title"]));
            Assert.Equal(new[] { "First words", "Second words" }, table.Rows.Cast<DataRow>().Select(r => r["Words"]));
        }

        [Fact]
        public void AMissingFileThrows()
        {
            Assert.Throws<FileNotFoundException>(() => new ParadoxDb(Path.Combine(TestFiles.NewFolder(), "Songs.DB")).Read());
        }
    }
}
