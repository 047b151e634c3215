using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SundayWorship.Import;
using SundayWorship.TextContent;
using Veldeto.RTF;

namespace SundayWorship.Importers.RtfImporter
{
    public class RtfSongFileImporter : ISongImporter
    {
        public RtfSongFileImporter()
        {
            // Created here so the first Import can clear it without a null check.
            Songs = new List<ISong>();
        }

        public string DisplayName
        {
            get { return "Rich Text Format (RTF) song file importer"; }
        }

        public void Import(IEnumerable<string> paths)
        {
            // Cleared once before the loop, so every path in this call adds to the same list.
            Songs.Clear();
            foreach (var path in paths)
            {
                DoImport(path);
            }
        }

        public void Import(string path)
        {
            Songs.Clear();
            DoImport(path);
        }

        public List<ISong> Songs { get; private set; }

        public string Filter
        {
            get { return "RTF song file|*.rtf"; }
        }

        public bool MultiSelect
        {
            get { return true; }
        }

        private void DoImport(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            using (var rtf = new RtfReader(stream))
            {
                var doc = rtf.ReadGraph();
                foreach(var section in doc.Sections)
                {
                    foreach(var page in section.Pages)
                    {
                        IEnumerator<RtfParagraph> paraIter = page.Paragraphs.GetEnumerator();
                        // The enumerator starts before the first paragraph, so one MoveNext is
                        // needed before Current is read.
                        paraIter.MoveNext();
                        // A page with no first paragraph produces no song.
                        if (paraIter.Current == null)
                            continue;
                        string title, author, copyright;
                        ReadMetaData(paraIter, out title, out author, out copyright);
                        SkipBlankLinesAfterHeaders(paraIter);
                        var song = new Song();
                        song.Authors = author;
                        song.Lyrics = ReadSongLyrics(paraIter);
                        song.Title = title;
                        song.Copyright = copyright;
                        Songs.Add(song);
                    }
                }
            }
        }

        private static void ReadMetaData(IEnumerator<RtfParagraph> paraIter, out string title, out string author, out string copyright)
        {
            title = string.Empty;
            author = string.Empty;
            copyright = string.Empty;
            string line = string.Empty;
            do 
            {
                line = paraIter.Current.PlainText.Trim();
                if (!string.IsNullOrEmpty(line))
                {
                    if(string.IsNullOrEmpty(title))
                    {
                        title = line.Trim();
                    }
                    else if (string.IsNullOrEmpty(author))
                    {
                        author = line.Trim();
                    }
                    else if (string.IsNullOrEmpty(copyright))
                    {
                        copyright = line.Trim();
                    }
                    // The enumerator moves only past non-blank lines, so the blank line that ends
                    // the header stays current for the next helper.
                    paraIter.MoveNext();
                }
            } while(!string.IsNullOrEmpty(line) && paraIter.Current != null);
        }

        private static void SkipBlankLinesAfterHeaders(IEnumerator<RtfParagraph> paraIter)
        {
            if (paraIter.Current == null)
                return;
            string line;
            do
            {
                line = paraIter.Current.PlainText.Trim();
                if (string.IsNullOrEmpty(line))
                {
                    paraIter.MoveNext();
                }
            } while(string.IsNullOrEmpty(line) && paraIter.Current != null);
        }

        private static string ReadSongLyrics(IEnumerator<RtfParagraph> paraIter)
        {
            var songLines = new StringBuilder();
            var line = string.Empty;
            if (paraIter.Current == null)
                return songLines.ToString();

            string lastLine = null;
            // Stops after at most 10000 paragraphs, even if the page has more.
            for (int i = 0; i < 10000; i++ )
            {
                if ((line = paraIter.Current.PlainText) != null)
                {
                    // Only trailing spaces and tabs are removed, so leading indentation is kept.
                    line = line.TrimEnd(' ', '\t');
                    // A blank line is kept only after a non-blank one. Runs of blank lines shrink
                    // to one, and blank lines at the start are dropped. For example, "A", "", "",
                    // "B" gives "A\r\n\r\nB".
                    if (!string.IsNullOrEmpty(lastLine) || !string.IsNullOrEmpty(line))
                    {
                        // The separator goes before each line after the first, so the text never
                        // starts with a line break.
                        if (songLines.Length > 0)
                            songLines.Append("\r\n");
                        songLines.Append(line);
                    }
                    lastLine = line;
                }
                if (paraIter.Current == null || paraIter.MoveNext() == false)
                    break;
            }
            return songLines.ToString();
        }
    }
}
