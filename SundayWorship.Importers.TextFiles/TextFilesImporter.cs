using System.Collections.Generic;
using System.IO;
using System.Text;
using SundayWorship.Import;
using SundayWorship.TextContent;

namespace SundayWorship.Importers.TextFiles
{
    public class TextFilesImporter : ISongImporter
    {
        public TextFilesImporter()
        {
            Songs = new List<ISong>();
        }

        public string DisplayName { get { return "Text Files"; } }

        public void Import(string path)
        {
            // Clearing first means Songs holds only the songs from this call.
            Songs.Clear();
            DoImport(path);
        }

        public void Import(IEnumerable<string> paths)
        {
            Songs.Clear();
            // Missing or blank files add nothing, so Songs can end up with fewer entries than
            // paths.
            foreach (var p in paths)
            {
                DoImport(p);
            }
        }

        public string Filter { get { return "Text Files|*.txt"; } }

        public bool MultiSelect { get { return true; } }

        public List<ISong> Songs { get; private set; }

        private static string TITLE_HEADER = "title:";
        private static string AUTHORS_HEADER = "authors:";
        private static string COPYRIGHT_HEADER = "copyright:";

        private void DoImport(string path)
        {
            Logger.Log(log4net.Core.Level.Debug, "ENTER: TextFilesImporter.DoImport");

            if (!File.Exists(path))
                return;

            var song = new Song();

            var lineNumber = 0;
            var lines = File.ReadAllLines(path);

            lineNumber = SkipBlankLines(lineNumber, lines);
            if (lineNumber >= lines.Length)
                return;

            while (lineNumber < lines.Length)
            {
                // Because the line is lowercased, "Title: Amazing Grace" sets Title to "Amazing
                // Grace". A repeated header overwrites the earlier value, and any other line, even
                // a blank one, ends the header block.
                if (lines[lineNumber].ToLower().StartsWith(TITLE_HEADER))
                {
                    song.Title = lines[lineNumber].Substring(TITLE_HEADER.Length).Trim();
                }
                else if (lines[lineNumber].ToLower().StartsWith(AUTHORS_HEADER))
                {
                    song.Authors = lines[lineNumber].Substring(AUTHORS_HEADER.Length).Trim();
                }
                else if (lines[lineNumber].ToLower().StartsWith(COPYRIGHT_HEADER))
                {
                    song.Copyright = lines[lineNumber].Substring(COPYRIGHT_HEADER.Length).Trim();
                }
                else
                    break;

                lineNumber++;
            }

            lineNumber = SkipBlankLines(lineNumber, lines);

            var lyrics = new StringBuilder(1024);
            while (lineNumber < lines.Length)
            {
                // With no title header, the first lyric line becomes the title. It is never blank
                // here, because blank lines were just skipped.
                if (string.IsNullOrEmpty(song.Title))
                    song.Title = lines[lineNumber];

                lyrics.AppendLine(lines[lineNumber]);
                lineNumber++;
            }

            song.Lyrics = lyrics.ToString();
            Songs.Add(song);

            Logger.Log(log4net.Core.Level.Debug, "LEAVE: TextFilesImporter.DoImport");
        }

        /// <summary>
        /// Returns the index of the first non-empty line at or after lineIndex, or lines.Length if
        /// there is none. Whitespace-only lines count as non-empty.
        /// </summary>
        private static int SkipBlankLines(int lineIndex, string[] lines)
        {
            while (lineIndex < lines.Length)
            {
                if (!string.IsNullOrEmpty(lines[lineIndex]))
                    break;
                else
                    lineIndex++;
            }

            return lineIndex;
        }
    }
}
