/*
 * Turns CCLI SongSelect .usr text exports into song objects. DoImport first checks three fixed
 * header lines, then walks the remaining lines. A bracketed line starts a new Song, and key=value
 * lines fill it in. The section names from the Fields line go into a list that the later Words
 * line shares. ParseWords pairs those names with lyric blocks by position to insert verse and
 * chorus markers. Songs builds up across calls, and only the multi-path Import clears it.
 */
using System.Linq;
using System.Text;
using SundayWorship.TextContent;
using SundayWorship.Import;
using System.IO;
using System;
using System.Collections.Generic;

namespace SundayWorship.Importers.SongSelect
{
    public class SongSelectImporter : ISongImporter
    {
        /// <summary>
        /// Songs starts empty so that Import and the EOF check can use it at once.
        /// </summary>
        public SongSelectImporter()
        {
            Songs = new List<ISong>();
        }

        public string DisplayName
        {
            get { return "CCLI SongSelect Export File"; }
        }

        public void Import(IEnumerable<string> paths)
        {
            // Clears once per batch, so each path in the batch adds to the same list. The
            // single-path Import below does not clear, so its songs are added to any earlier
            // results.
            Songs.Clear();
            paths.ForEach(path => DoImport(path));
        }

        public void Import(string path)
        {
            DoImport(path);
        }

        public List<ISong> Songs { get; private set; }

        /// <summary>
        /// Uses the "description|pattern" format that file dialogs expect.
        /// </summary>
        public string Filter { get { return "CCLI SongSelect Export File|*.usr"; } }
        public bool MultiSelect { get { return true; } }

        private void DoImport(string path)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("Path must be specified", path);

            using (var reader = new StreamReader(path))
            {
                var except = string.Format("{0} does not appear to be a valid or supported SongSelect export file.", Path.GetFileName(path));

                // Reading the headers moves the reader past the first three lines, so the loop
                // below starts at the first song section.
                ReadSongHeaders(reader, except);

                String line;
                Song song = null;
                bool firsteof = false;
                List<string> fields = null;
                while (!firsteof)
                {
                    if ((line = reader.ReadLine()) == null)
                    {
                        // The pending song is only added here at end of input. The Contains check
                        // stops it being added twice.
                        if (song != null && !Songs.Contains(song))
                            Songs.Add(song);
                        firsteof = true;
                        continue;
                    }

                    line = line.Trim();
                    // Any bracketed line ends the current song and opens a new one. Lines that
                    // come before the first bracket are ignored because song is still null.
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        if (song != null)
                            Songs.Add(song);
                        song = new Song();
                        fields = new List<string>();
                    }
                    else if (song != null)
                    {
                        // A value that itself holds '=' splits into more than two parts, so that
                        // line is skipped. Keys are lower-cased but not trimmed.
                        var kvp = line.Split('=');
                        if (kvp.Length == 2)
                        {
                            switch (kvp[0].ToLower())
                            {
                                case "title":
                                    song.Title = kvp[1].Trim();
                                    break;
                                case "author":
                                    song.Authors = kvp[1].Trim();
                                    break;
                                case "copyright":
                                    song.Copyright = kvp[1].Trim(' ', '\\');
                                    break;
                                case "keys":
                                    song.Key = kvp[1].Trim();
                                    break;
                                case "fields":
                                    // The Fields line must come before the Words line, or
                                    // ParseWords finds no section names and adds no markers.
                                    ParseField(kvp[1].Trim(), fields);
                                    break;
                                case "words":
                                    ParseWords(kvp[1].Trim(), fields, song);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        private static void ReadSongHeaders(StreamReader reader, string except)
        {
            var header = reader.ReadLine();
            if (header != "[File]")
                throw new ApplicationException(except);

            ValidateHeaderLine(reader, "Type", "SongSelect Import File", except);
            ValidateHeaderLine(reader, "Version", "3.0", except);
        }

        private void ParseField(string fieldsValue, List<string> fields)
        {
            // Splits on the literal two-character sequence "/t", not on a tab character.
            var sectionInfo = fieldsValue.Split(new[] { "/t" }, StringSplitOptions.RemoveEmptyEntries);
            fields.AddRange(sectionInfo);
        }

        private void ParseWords(string wordsValue, List<string> fields, Song song)
        {
            var fieldCount = 0;
            var verseCount = 0;
            var chorusZone = false;
            var lyric = new StringBuilder(1024);

            var texts = wordsValue.Split(new[] { "/t" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var t in texts)
            {
                if (lyric.Length > 0)
                {
                    lyric.AppendLine();
                }

                if (fields.Count > fieldCount)
                {
                    var field = fields[fieldCount].ToLower();

                    if (field.Contains("verse"))
                    {
                        // chorusZone is never reset. For fields [Verse 1, Chorus, Verse 2], the
                        // third block gets "<chorus>" and a blank line before "<verse2>", so the
                        // chorus repeats before every later verse.
                        if (chorusZone && fieldCount > 1)
                        {
                            lyric.AppendFormat("<chorus>" + "\r\n" + "\r\n");
                        }

                        // Verses are numbered in the order they appear, whatever number the field
                        // name carries.
                        lyric.AppendFormat("<verse{0}>" + "\r\n", ++verseCount);
                    }
                    else if (field.Contains("chorus"))
                    {
                        lyric.AppendFormat("<chorus>"  + "\r\n");
                        chorusZone = true;
                    }

                    // Text blocks beyond the number of fields get their lines but no marker.
                    fieldCount++;
                }

                var textlines = t.Split(new[] { "/n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in textlines)
                {
                    lyric.AppendLine(line);
                }
            }

            song.Lyrics = lyric.ToString();
        }

        private static void ValidateHeaderLine(StreamReader reader, string param, string expectedValue, string exceptionText)
        {
            var line = reader.ReadLine();
            // At end of input, line is null and becomes empty, which fails the check. The
            // comparison is exact and case-sensitive.
            var kvp = (line ?? string.Empty).Split('=');
            if (kvp.Length != 2
                || kvp[0] != param
                || kvp[1] != expectedValue)
            {
                throw new ApplicationException(exceptionText);
            }
        }
    }
}
