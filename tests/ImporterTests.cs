/*
 * Writes a small file in each song format, runs the matching importer and checks the songs in
 * Songs: the header fields through AssertSong, and the lyrics as each format's markers and line
 * breaks come out. Where one importer imports twice, the second call replaces the songs from the
 * first. The SongPro test also reads the shared static SundayWorshipSystem.SongDatabase.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SundayWorship.Exporters.SundayWorshipSongDb;
using SundayWorship.Import;
using SundayWorship.Importers.EasiSlides;
using SundayWorship.Importers.EasyWorship;
using SundayWorship.Importers.RtfImporter;
using SundayWorship.Importers.SongPro;
using SundayWorship.Importers.SongSelect;
using SundayWorship.Importers.TextFiles;
using SundayWorship.TextContent;
using Xunit;

namespace SundayWorship.Tests
{
    public class ImporterTests
    {
        /// <summary>
        /// Expected text built from NL follows the platform line ending; where the expected text
        /// holds \r\n, it is written out instead, so it does not follow the platform.
        /// </summary>
        private static readonly string NL = Environment.NewLine;

        private static void AssertSong(ISong song, string title, string authors, string copyright)
        {
            Assert.Equal(title, song.Title);
            Assert.Equal(authors, song.Authors);
            Assert.Equal(copyright, song.Copyright);
        }

        [Fact]
        public void EasyWorshipGivesOneSongPerRowWithItsWordsFromTheMemoFile()
        {
            var path = TestFiles.WriteParadoxSongs(
                new[] { "Amazing Grace", "John Newton", "Public Domain", "Amazing grace\r\nhow sweet the sound" },
                new[] { "Be Thou My Vision", "Trad.", "PD", "Be thou my vision" });

            var importer = new EasyWorshipImporter();
            importer.Import(path);

            Assert.Equal(2, importer.Songs.Count);
            AssertSong(importer.Songs[0], "Amazing Grace", "John Newton", "Public Domain");
            Assert.Equal("Amazing grace\r\nhow sweet the sound", importer.Songs[0].Lyrics);
            AssertSong(importer.Songs[1], "Be Thou My Vision", "Trad.", "PD");
            Assert.Equal("Be thou my vision", importer.Songs[1].Lyrics);
        }

        [Fact]
        public void SongDatabaseExportIsReadBackUnchangedAndAMissingFileGivesNoSongs()
        {
            var song = new Song("Amazing Grace", "John Newton", "Public Domain", "Amazing grace" + NL + "how sweet") { Key = "G" };
            song.Options.FontStyle = System.Drawing.FontStyle.Bold;
            song.CustomProperties.Add(new SongProperty { Name = "Songbook", Value = "Songs of Fellowship 4" });
            var path = Path.Combine(TestFiles.NewFolder(), "export.xml");
            var exported = new List<string>();

            // The callback gets each title as its song is written, in list order.
            new SundayWorshipSongDbExporter().Export(new List<ISong> { song, new Song("Two", "B", "C", "D") }, path, exported.Add);

            Assert.Equal(new[] { "Amazing Grace", "Two" }, exported);
            var importer = new SundayWorshipSongDbImporter();
            importer.Import(path);
            Assert.Equal(2, importer.Songs.Count);
            var read = (Song)importer.Songs[0];
            AssertSong(read, "Amazing Grace", "John Newton", "Public Domain");
            Assert.Equal(song.Lyrics, read.Lyrics);
            Assert.Equal("G", read.Key);
            Assert.Equal(System.Drawing.FontStyle.Bold, read.Options.FontStyle);
            // Compared by ARGB because Color equality also weighs whether a colour is named.
            Assert.Equal(song.Options.FontColour.ToArgb(), read.Options.FontColour.ToArgb());
            Assert.Equal("Songs of Fellowship 4", read.CustomProperties.Single(p => p.Name == "Songbook").Value);

            // A missing file empties Songs instead of throwing or keeping the two songs read
            // above.
            importer.Import(Path.Combine(TestFiles.NewFolder(), "missing.xml"));
            Assert.Empty(importer.Songs);
        }

        [Fact]
        public void EasiSlidesDropsVerseMarkersAndKeepsChorusMarkers()
        {
            var path = TestFiles.Write("songs.xml",
                "<EasiSlides><Item><Title1>Amazing Grace</Title1><Writer>John Newton</Writer><Copyright>Public Domain</Copyright>" +
                "<Contents>[Verse 1]\nAmazing grace\n[chorus]\nHow sweet</Contents></Item>" +
                "<Item><Title1>Plain</Title1><Contents>No markers</Contents></Item></EasiSlides>");

            var importer = new EasiSlidesImporter();
            importer.Import(new[] { path });

            Assert.Equal(2, importer.Songs.Count);
            AssertSong(importer.Songs[0], "Amazing Grace", "John Newton", "Public Domain");
            // Traced: the [Verse 1] line goes, Amazing grace is followed by an empty line,
            // [chorus] stays, and every line ends with NL.
            Assert.Equal("Amazing grace" + NL + NL + "[chorus]" + NL + "How sweet" + NL, importer.Songs[0].Lyrics);
            // Contents with no marker come back exactly, with no line ending added.
            Assert.Equal("No markers", importer.Songs[1].Lyrics);

            importer.Import(new[] { TestFiles.Write("empty.xml", "<EasiSlides></EasiSlides>") });
            Assert.Empty(importer.Songs);
        }

        [Fact]
        public void RtfSongFileGivesOneSongPerPage()
        {
            var path = TestFiles.Write("songs.rtf",
                @"{\rtf1\ansi{\fonttbl{\f0\fswiss Arial;}}\f0 Amazing Grace\par John Newton\par Public Domain\par\par " +
                @"Amazing grace\par how sweet the sound\page Second Song\par Author Two\par (c) 2000\par\par Line one}");

            var importer = new RtfSongFileImporter();
            importer.Import(path);

            Assert.Equal(2, importer.Songs.Count);
            AssertSong(importer.Songs[0], "Amazing Grace", "John Newton", "Public Domain");
            // Lyric paragraphs are joined with \r\n, with none after the last.
            Assert.Equal("Amazing grace\r\nhow sweet the sound", importer.Songs[0].Lyrics);
            AssertSong(importer.Songs[1], "Second Song", "Author Two", "(c) 2000");
            Assert.Equal("Line one", importer.Songs[1].Lyrics);
        }

        [Fact]
        public void SongProFilesBuildPartsInOrderAndRegisterSongbookProperties()
        {
            // #T, #A and #R give the header, #M the songbook, #1, #2 and #C the parts, #O the sung
            // order and #E the end; the second song has no #O.
            var text = "#T\nAmazing Grace\n#A\nJohn Newton\n#R\nPublic Domain\n#M\nSOF4 123\n" +
                       "#1\nAmazing grace\nhow sweet\n#C\nChorus line\n#2\nVerse two\n#O\n1c2c\n#E\n" +
                       "#T\nSecond\n#2\nTwo\n#1\nOne\n#E\n";
            foreach (var importer in new SongProFileImporter[] { new SongProFileImporter(), new SOF4Importer() })
            {
                importer.Import(TestFiles.Write("songs.txt", text));

                Assert.Equal(2, importer.Songs.Count);
                var song = (Song)importer.Songs[0];
                AssertSong(song, "Amazing Grace", "John Newton", "Public Domain");
                // Order 1c2c gives verse 1, chorus, verse 2, chorus: each part is a tag line then
                // its lines, with an empty line between parts and none after the last.
                Assert.Equal(string.Join(NL, "<verse1>", "Amazing grace", "how sweet", "", "<chorus>", "Chorus line", "",
                    "<verse2>", "Verse two", "", "<chorus>"), song.Lyrics);
                // #M splits into Songbook, the book its code names, and SongbookNumber, the number
                // after it.
                Assert.Equal("Songs of Fellowship 4", song.CustomProperties.Single(p => p.Name == "Songbook").Value);
                Assert.Equal("123", song.CustomProperties.Single(p => p.Name == "SongbookNumber").Value);
                // Without #O the parts keep file order, verse 2 first.
                Assert.Equal(string.Join(NL, "<verse2>", "Two", "", "<verse1>", "One"), importer.Songs[1].Lyrics);
            }
            var twoChoruses = new SongProFileImporter();
            twoChoruses.Import(TestFiles.Write("two.txt", "#T\nTwo\n#C\nOne\n#C\nTwo\n#E\n"));
            Assert.Equal(string.Join(NL, "<chorus>", "One", "", "<chorus>", "Two"), twoChoruses.Songs.Single().Lyrics);
            // The importers must also register both property names in the song database.
            Assert.True(SundayWorshipSystem.SongDatabase.CustomPropertyExists("Songbook"));
            Assert.True(SundayWorshipSystem.SongDatabase.CustomPropertyExists("SongbookNumber"));
        }

        [Fact]
        public void SongSelectReadsSongsAndRejectsABadHeaderNamingTheFile()
        {
            var path = TestFiles.Write("export.usr",
                "[File]\nType=SongSelect Import File\nVersion=3.0\n[S A1]\nTitle=Amazing Grace\nAuthor=John Newton\n" +
                "Copyright=Public Domain\\\nFields=Verse 1/tChorus\nWords=Amazing grace/nhow sweet/tPraise God/n\n" +
                "[S A2]\nTitle=Second\n");

            var importer = new SongSelectImporter();
            importer.Import(new[] { path });

            Assert.Equal(2, importer.Songs.Count);
            AssertSong(importer.Songs[0], "Amazing Grace", "John Newton", "Public Domain");
            // Traced: Verse 1 gives <verse1> and Chorus gives <chorus>, each tag line keeping a
            // \r; the /t yields an empty line between parts, and the final /n an empty last line.
            Assert.Equal(string.Join(NL, "<verse1>\r", "Amazing grace", "how sweet", "", "<chorus>\r", "Praise God", ""), importer.Songs[0].Lyrics);
            Assert.Equal("Second", importer.Songs[1].Title);

            var bad = TestFiles.Write("bad.usr", "[File]\nType=Something else\nVersion=3.0\n");
            // A wrong Type throws an ApplicationException whose message names the file.
            var ex = Assert.Throws<ApplicationException>(() => importer.Import(bad));
            Assert.Contains("bad.usr", ex.Message);
        }

        [Fact]
        public void SongsOfFellowship2TakesNumberAuthorsAndCopyrightFromTheHeaderAndTitleFromTheLyrics()
        {
            var path = TestFiles.Write("sof2words.rtf",
                @"{\rtf1 123 Graham Kendrick\par Copyright 1986 Thankyou Music\par\par " +
                @"Shine, Jesus, shine\par Lord, the light of your love\page 124 A. Writer\par\par (Men) Jesus is Lord\par He is" +
                @"\page 125 B. Writer\par Copyright 2000}");

            var importer = new SoF2Importer();
            importer.Import(path);

            Assert.Equal(3, importer.Songs.Count);
            var song = (Song)importer.Songs[0];
            // The title is the first lyric line; the authors are the header text after the number.
            AssertSong(song, "Shine, Jesus, shine", "Graham Kendrick", "Copyright 1986 Thankyou Music");
            // Named SongBookNumber here, capital B, unlike SongPro's SongbookNumber; the lookup is
            // exact.
            Assert.Equal("123", song.CustomProperties.Single(p => p.Name == "SongBookNumber").Value);
            Assert.Equal("Shine, Jesus, shine" + NL + "Lord, the light of your love" + NL, song.Lyrics);
            AssertSong(importer.Songs[1], "Jesus is Lord", "A. Writer", "");
            // A page with only a header yields empty lyrics.
            Assert.Equal("", importer.Songs[2].Lyrics);
        }

        [Fact]
        public void TextFilesReadHeadersOrTakeTheFirstLyricLineAsTitle()
        {
            // Header names appear here in three different cases; the headers follow an optional
            // blank line and end at the blank line before the lyrics.
            var withHeaders = TestFiles.Write("a.txt", "\nTitle: Amazing Grace\nAUTHORS: John Newton\ncopyright: PD\n\nAmazing grace\nhow sweet\n");
            var plain = TestFiles.Write("b.txt", "First line\nsecond line\n");

            var importer = new TextFilesImporter();
            // The missing third file is skipped without error, so two songs come back.
            importer.Import(new[] { withHeaders, plain, plain + ".missing" });

            Assert.Equal(2, importer.Songs.Count);
            AssertSong(importer.Songs[0], "Amazing Grace", "John Newton", "PD");
            Assert.Equal("Amazing grace" + NL + "how sweet" + NL, importer.Songs[0].Lyrics);
            // Without headers, the first line is the title and also stays in the lyrics.
            Assert.Equal("First line", importer.Songs[1].Title);
            Assert.Equal("First line" + NL + "second line" + NL, importer.Songs[1].Lyrics);
        }
    }
}
