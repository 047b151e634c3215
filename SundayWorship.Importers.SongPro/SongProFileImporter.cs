/*
 * Reads SongPro text files into Song objects collected in Songs, which each Import call empties
 * first. A file is read line by line: a line starting with '#' sets the current tag, and the plain
 * lines after it are applied to the song under that tag by ParseTagData. ParseTagData carries the
 * song, the tag and the lyric builder from one line to the next. Lyric sections build up in a
 * SongLyricsBuilder. When #E closes a song, BuildLyricsForSong turns the parts into tagged text
 * such as "<verse1>", following the #O order string when one was given, and the song is added to
 * Songs.
 */
using log4net.Core;
using SundayWorship.Import;
using SundayWorship.TextContent;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

namespace SundayWorship.Importers.SongPro
{
    public class SongProFileImporter : ISongImporter
    {
        public SongProFileImporter()
        {
            Songs = new List<ISong>();
        }

        public virtual string DisplayName => "SongPro file importer";

        /// <summary>
        /// Songs from every path build up in one list; only the list from an earlier call is
        /// discarded.
        /// </summary>
        public void Import(IEnumerable<string> paths)
        {
            Songs.Clear();

            foreach (string path in paths)
            {
                DoImport(path);
            }
        }

        /// <summary>
        /// Single-file form; Songs then holds only this file's songs.
        /// </summary>
        public void Import(string path)
        {
            Songs.Clear();
            DoImport(path);
        }

        public List<ISong> Songs { get; private set; }

        public virtual string Filter => "SongPro file|*.txt";

        public bool MultiSelect => true;

        /// <summary>
        /// Processes one file and appends to Songs without clearing it, so callers clear the list
        /// first.
        /// </summary>
        private void DoImport (string path)
        {
            Logger.Log(Level.Debug, "ENTER: SongProFileImporter.DoImport");

            //  If we haven't yet added the songbook custom properties,
            //  add them now - before we import any songs that might use them.
            if (!SundayWorshipSystem.SongDatabase.CustomPropertyExists("Songbook"))
            {
                SundayWorshipSystem.SongDatabase.AddCustomProperty("Songbook");
            }

            if (!SundayWorshipSystem.SongDatabase.CustomPropertyExists("SongbookNumber"))
            {
                SundayWorshipSystem.SongDatabase.AddCustomProperty("SongbookNumber");
            }


            //  Open the file and read it through line by line
            using (StreamReader reader = new StreamReader(path, Encoding.GetEncoding("iso-8859-1")))
            {
                //  Start with the first line
                string line = null;
                // Parsing state that ParseTagData reads and replaces on every line: the song being
                // built (null outside a #T..#E block), the current tag and that song's lyric
                // builder.
                Song song = null;
                string tag = null;
                SongLyricsBuilder lyricBuilder = null;

                while ((line = reader.ReadLine()) != null)
                {
                    // A lone "#" is shorter than two characters, so it is treated as a data line
                    // rather than a tag.
                    if (line.Length > 1 && line[0] == '#')
                    {
                        // Tags are uppercased, so "#c" and "#C" both open a chorus.
                        tag = line.Substring(1).ToUpper();

                        // #E is the only tag acted on at its own line; every other tag takes
                        // effect only through the data lines after it, so a #BD with no following
                        // line changes nothing.
                        if (tag == "E")
                        {
                            song = ParseTagData(line, song, ref tag, ref lyricBuilder);
                        }
                    }
                    else
                    {
                        // A data line is read under the most recent tag; before the first tag, or
                        // after #E, the tag is null and the line falls to the default case.
                        song = ParseTagData(line, song, ref tag, ref lyricBuilder);
                    }
                }
            }

            Logger.Log(Level.Debug, "LEAVE: SongProFileImporter.DoImport");
        }

        /// <summary>
        /// Applies one data line to the current song according to tag and returns the song, which
        /// becomes null once it is finished. Tag and lyricBuilder are passed by ref because some
        /// cases replace them for the lines that follow.
        /// </summary>
        private Song ParseTagData(string line, Song currSong, ref string tag, ref SongLyricsBuilder lyricBuilder)
        {
            switch (tag)
            {
                // Every data line under #T starts a new song and lyric builder, replacing any song
                // not yet closed; a song is kept only when #E is reached, so one still open at end
                // of file is not added.
                case "T":
                    Logger.Log(Level.Debug, "Got a new song");
                    lyricBuilder = new SongLyricsBuilder();
                    currSong = new Song();
                    currSong.Title = line;
                    break;

                case "A":
                    if (currSong != null)
                    {
                        currSong.Authors = line;
                    }
                    break;

                // The first line after a section tag opens a part under that tag; lyricBuilder is
                // non-null here because the #T case creates it together with the song.
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                case "7":
                case "8":
                case "B":
                case "C":
                case "D":
                    if (currSong != null)
                    {
                        lyricBuilder.StartPart(tag);
                        lyricBuilder.AddLine(line);

                        // Switching to this internal tag makes the following lines append to the
                        // part just opened instead of opening a new part for each line.
                        tag = "SUNDAYWORSHIP-LYRICLINE";
                    }
                    break;

                case "BD":
                    if (currSong != null)
                    {
                        currSong.Options.FontStyle = FontStyle.Bold;
                    }
                    break;

                // Here line is the "#E" line itself. The open part is stored before the lyrics are
                // built, so the last section is included.
                case "E":
                    if (currSong != null)
                    {
                        lyricBuilder.EndPart();
                        currSong.Lyrics = BuildLyricsForSong(lyricBuilder);

                        Songs.Add(currSong);

                        currSong = null;
                        // With song and tag cleared, lines up to the next #T are ignored.
                        tag = null;
                    }
                    break;

                case "I":
                    if (currSong != null)
                    {
                        currSong.Options.FontStyle = FontStyle.Italic;
                    }
                    break;

                case "K":
                    if (currSong != null)
                    {
                        currSong.Key = line;
                    }
                    break;

                case "R":
                    if (currSong != null)
                    {
                        currSong.Copyright = line;
                    }
                    break;

                case "M":
                    if (currSong != null)
                    {
                        // Songbook and number may be split by spaces or a colon: "SOF4 123" and
                        // "SOF4:123" both give Songbook "Songs of Fellowship 4" and SongbookNumber
                        // "123". A third token is ignored, and each further line under #M adds
                        // another pair.
                        string[] split = line.Split(new char[] { ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);

                        if (split.Length > 0)
                        {
                            //  We only want to add the songbook property if we actually found a valid one
                            //  in the SongPro file
                            string songbook = split[0].Trim();

                            if (songbook == "SOF4")
                                songbook = "Songs of Fellowship 4";

                            currSong.CustomProperties.Add(
                                new SongProperty()
                                {
                                    Name = "Songbook",
                                    Value = songbook
                                }
                            );
                        }

                        if (split.Length > 1)
                        {
                            currSong.CustomProperties.Add(
                                new SongProperty()
                                {
                                    Name = "SongbookNumber",
                                    Value = split[1].Trim()
                                }
                            );
                        }
                    }
                    break;

                case "O":
                    if (currSong != null && lyricBuilder != null)
                    {
                        // Stored uppercased so its letters match the part tags, e.g. "1c2c"
                        // becomes "1C2C".
                        lyricBuilder.Order = line.ToUpper();
                    }
                    break;

                case "SUNDAYWORSHIP-LYRICLINE":
                    // Blank lines inside a section are dropped, so only a section's first line can
                    // be empty.
                    if (currSong != null && lyricBuilder != null && line.Length > 0)
                    {
                        lyricBuilder.AddLine(line);
                    }
                    break;

                    //  The following don't have any specific meaning to us
                case "BC":
                case "BE":
                case "BM":
                case "F":
                case "FC":
                case "FS":
                    break;

                // Also reached when tag is null.
                default:
                    Logger.Log(Level.Debug, "Unhandled tag");
                    break;
            }

            return currSong;
        }

        /// <summary>
        /// Joins the builder's stored parts into one lyrics string; EndPart must already have run,
        /// so that the last part is in OrderedParts and MappedParts.
        /// </summary>
        private string BuildLyricsForSong(SongLyricsBuilder lyricBuilder)
        {
            StringBuilder lyrics = new StringBuilder();

            //  This song didn't have an explicit order specified, so we just
            //  do it as it was ordered when initially added
            if (string.IsNullOrEmpty(lyricBuilder.Order))
            {
                // Without an order, each stored part is written in full in file order, repeats
                // included.
                foreach (SongLyricPart part in lyricBuilder.OrderedParts)
                {
                    BuildLyricPart(lyrics, part, false);
                }
            }
            else
            {
                //  We'll loop through the order string to see how to construct our
                //  lyrics
                for (int i = 0; i < lyricBuilder.Order.Length; ++i)
                {
                    // Each character of the order is one tag, so only single-character tags can be
                    // named; E, and characters with no stored part, are skipped.
                    string tag = lyricBuilder.Order.Substring(i, 1).ToUpper();

                    if (tag != "E")
                    {
                        if (lyricBuilder.MappedParts.ContainsKey(tag))
                        {
                            SongLyricPart part = lyricBuilder.MappedParts[tag];
                            // A tag already seen earlier in the order is written as its heading
                            // alone: for order "1C2C" the output is verse 1, chorus, verse 2, then
                            // a bare "<chorus>" line.
                            bool titleOnly = lyricBuilder.Order.Substring(0, i).Contains(tag);

                            BuildLyricPart(lyrics, part, titleOnly);
                        }
                    }
                }
            }

            // Trim removes the line break left after the last lyric line.
            return lyrics.ToString().Trim();
        }

        /// <summary>
        /// One lyric section: its uppercased tag and its lines in file order.
        /// </summary>
        private class SongLyricPart
        {
            public SongLyricPart(string tag)
            {
                Tag = tag.ToUpper();
                Lines = new List<string>();
            }

            public string Tag { get; set; }

            public List<string> Lines { get; private set; }
        }

        /// <summary>
        /// Collects a song's lyric parts, with at most one open at a time, and keeps them both in
        /// file order and by tag, so the order string can look them up.
        /// </summary>
        private class SongLyricsBuilder
        {
            public SongLyricsBuilder()
            {
                OrderedParts = new List<SongLyricPart>();
                MappedParts = new Dictionary<string, SongLyricPart>();
                Order = null;
            }

            public List<SongLyricPart> OrderedParts { get; private set; }

            public Dictionary<string, SongLyricPart> MappedParts { get; private set; }

            /// <summary>
            /// Opening a part closes any open one, so consecutive section tags each store their own
            /// part without an #E between them.
            /// </summary>
            public void StartPart(string tag)
            {
                //  If we have been building a part already, finish it up
                if (m_currPart != null)
                {
                    EndPart();
                }

                m_currPart = new SongLyricPart(tag);
            }

            /// <summary>
            /// Only clears when no part is open, so the #E case can call it even for a song with no
            /// lyric sections.
            /// </summary>
            public void EndPart()
            {
                //  Only store the part if we have one
                if (m_currPart != null)
                {
                    OrderedParts.Add(m_currPart);
                    // The same tag may occur twice in one song, such as two "#C" sections; the
                    // order string then names the last of them.
                    MappedParts[m_currPart.Tag] = m_currPart;
                }

                m_currPart = null;
            }

            public void AddLine(string line)
            {
                // Requires an open part from StartPart; with none, m_currPart is null and this
                // throws.
                m_currPart.Lines.Add(line);
            }

            public string Order { get; set; }

            private SongLyricPart m_currPart;
        }

        /// <summary>
        /// Maps a part tag to its heading: 1 to 8 become numbered verses, and B, C and D become
        /// bridge, chorus and end; any other tag writes nothing.
        /// </summary>
        private void BuildLyricPart(StringBuilder lyrics, SongLyricPart part, bool titleOnly)
        {
            switch (part.Tag)
            {
                //  "Verses"
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                case "7":
                case "8":
                    ConvertPartToLyrics(lyrics, part, "verse", true, titleOnly);
                    break;

                case "B":
                    ConvertPartToLyrics(lyrics, part, "bridge", false, titleOnly);
                    break;

                case "C":
                    ConvertPartToLyrics(lyrics, part, "chorus", false, titleOnly);
                    break;

                case "D":
                    ConvertPartToLyrics(lyrics, part, "end", false, titleOnly);
                    break;

                default:
                    break;
            }
        }

        private void ConvertPartToLyrics(StringBuilder lyrics, SongLyricPart part, string title, bool addTag, bool titleOnly)
        {
            // A blank line separates each part from the one before it; the first part gets none.
            if (lyrics.Length > 0)
            {
                lyrics.AppendLine();
            }

            //  Ex. <verse1>
            string titleLine = "<" + title;

            // Only verses carry their number, giving "<verse2>" but "<chorus>".
            if (addTag)
            {
                titleLine += part.Tag;
            }
            titleLine += ">";

            lyrics.AppendLine(titleLine);

            // For a repeated part only the heading is written.
            if (!titleOnly)
            {
                part.Lines.ForEach((lyricLine) =>
                {
                    lyrics.AppendLine(lyricLine);
                });
            }
        }
    }
}
