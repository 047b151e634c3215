using Veldeto.RTF;
using SundayWorship.TextContent;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SundayWorship.Import
{
    public class SoF2Importer : ISongImporter
    {
        public string DisplayName => "Songs of Fellowship 2 & 3 importer";
        public SoF2Importer()
        {
            Songs = new List<ISong>();
        }
        /// <summary>
        /// Songs is cleared once before the loop, so songs from every path accumulate in the order
        /// the paths are given.
        /// </summary>
        public void Import(IEnumerable<string> paths)
        {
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
        /// <summary>
        /// The same list instance is kept across imports and only emptied, so callers holding it
        /// see it refilled.
        /// </summary>
        public List<ISong> Songs { get; private set; }

        /// <summary>
        /// Multiple files can be specified by separating each filter with the vertical bar. Sample filters follow:
        /// 
        /// Text Files (*.txt)|*.txt
        /// Image Files (*.bmp, *.jpg)|*.bmp;*.jpg
        /// All Files (*.*)|*.*
        /// 
        /// just put a name of the filter in front and seperate by a '|'.  weird.
        /// </summary>
        public string Filter
        {
            // Holds two name-and-pattern pairs, and the patterns are exact file names, so only
            // files with those names are offered.
            get { return "Songs of Fellowship 2|vols1_2-1998.rtf;sof2words.rtf|Song of Fellowship 3|sof3words.rtf"; }
        }
        public bool MultiSelect => false;
        /// <summary>
        /// The reader builds the whole document graph before any paragraph is inspected, and both
        /// streams are disposed when the file is done, even if parsing throws.
        /// </summary>
        private void DoImport(string path)
        {
            using (FileStream sourceStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            using (var reader = new RtfReader(sourceStream))
            {
                RtfDocument graph = reader.ReadGraph();  
                foreach (RtfSection section in graph.Sections)
                {
                    foreach (RtfPage page in section.Pages)
                    {
                        var song = new Song();
                        IEnumerator<RtfParagraph> enumerator = page.Paragraphs.GetEnumerator();//use our own enumerator to advance through the list
                        // A page with no paragraphs adds no song, while every other page adds one,
                        // even if no header or lyrics are found.
                        if (enumerator.MoveNext())
                        {
                            /* Assumptions:
                             *      First line(s) are the song number and title
                             *      Second line is the Copyright
                             *      An empty line separates the first lines from the lyrics
                             * 
                             */
                            List<string> headerLines = new List<string>();
                            // Process first such header paragraphs
                            ReadHeaderLines(enumerator, headerLines);
                            ParseHeaderLines(headerLines, song);
                            // The list is reused for the lyrics, so it must be emptied here or the
                            // header lines would be parsed again as lyrics.
                            headerLines.Clear();
                            // Find and process the lyrics
                            ReadLyricsLines(enumerator, headerLines);
                            ParseLyricLines(headerLines, song);
                            Songs.Add(song);
                        }
                    }
                }
            }
        }
        #region ReadLines
        /// <summary>
        /// The paragraph that makes AddHeaderLine return false is not consumed, so it stays Current
        /// and becomes the first paragraph the lyrics pass sees.
        /// </summary>
        private static void ReadHeaderLines(IEnumerator<RtfParagraph> enumerator, List<string> lines)
        {
            bool seenBlank = false;
            while (AddHeaderLine(enumerator.Current.PlainText, lines, ref seenBlank))
            {
                if (!enumerator.MoveNext())
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Reading goes on across blank paragraphs and only stops at a line IsLyricLine rejects or
        /// at the end of the page.
        /// </summary>
        private static void ReadLyricsLines(IEnumerator<RtfParagraph> enumerator, List<string> lines)
        {
            ReadBlankLines(enumerator);
            //read lines until blank one
            while (enumerator.Current != null && IsLyricLine(enumerator.Current.PlainText))
            {
                //FormatLine
                var line = enumerator.Current.PlainText;
                //Put tabs at the start of the line if it is indented
                if (enumerator.Current.LeftIndent > 0)
                {
                    // An indented paragraph that is empty, or that starts with a visible
                    // character, gets a leading tab, which ParseLyricLines later reads as
                    // indentation; an empty one becomes "\t" and so survives the trailing-blank
                    // trim.
                    if (line.Length == 0  || !char.IsWhiteSpace(line[0]))
                    {
                        line = "\t" + line;
                    }
                }
                lines.Add(line);
                if (!enumerator.MoveNext())
                {
                    break;
                }
            }
            //remove empty trailing lines
            if (lines.Count > 0)
            {
                while (lines.Count > 0 && string.IsNullOrEmpty(lines.Last()))
                {
                    lines.RemoveAt(lines.Count - 1);
                }
            }
        }
        #endregion
        #region ParseLines
        private static void ParseHeaderLines(List<string> lines, Song song)
        {
            int? number = null;
            string authors = null;
            string crNotice = null;
            foreach (var headerLine in lines)
            {
                var line = headerLine.Trim();
                if (!number.HasValue)
                {
                    // FindNumber is given the untrimmed line, so the digits must be the very first
                    // characters or no number is found on that line.
                    line = FindNumber(headerLine, out number);
                }
                if (authors == null && !line.ToLower().Contains("copyright"))
                {
                    authors = line;
                }
                if (crNotice == null && line.ToLower().Contains("copyright"))
                {
                    crNotice = line;
                }
                else if (crNotice != null && crNotice.EndsWith("/"))
                {
                    crNotice += line;
                }
            }
            if (number.HasValue)
            {
                song.CustomProperties.Add(new SongProperty { Name = "SongBookNumber", Value = number.Value.ToString() });
            }
            song.Authors = authors ?? "Authors not found";
            song.Copyright = crNotice ?? string.Empty;
        }

        /// <summary>
        /// For example, "Amazing grace" then "\tChorus line" then "Verse two" gives "Amazing
        /// grace", a blank line, "Chorus line", a blank line, then "Verse two".
        /// </summary>
        private static void ParseLyricLines(List<string> lines, Song song)
        {
            string title = null;
            bool? lastWasIndented = false;
            bool isFirstLine = true;
            StringBuilder lyrics = new StringBuilder();
            foreach (var lyricLine in lines)
            {
                if (string.IsNullOrEmpty(lyricLine))
                {
                    if (!isFirstLine)
                    {
                        lyrics.AppendLine();
                    }
                    isFirstLine = true;
                    lastWasIndented = false;
                }
                else
                {
                    // The title comes from the first non-blank line that is not wholly enclosed in
                    // parentheses.
                    if (title == null && lyricLine.Trim().Length > 0)
                    {
                        if (!lyricLine.Trim().StartsWith("(") || !lyricLine.Trim().EndsWith(")"))
                        {
                            title = ParseTitle(lyricLine);
                        }
                    }
                    // A line that starts with whitespace is indented, and a blank line is written
                    // before the first line of each indented run.
                    if (char.IsWhiteSpace(lyricLine[0]))
                    {
                        if (lastWasIndented == false || !lastWasIndented.HasValue)
                        {
                            lyrics.AppendLine();
                        }
                        lyrics.AppendLine(lyricLine.Trim());
                        lastWasIndented = true;
                    }
                    else
                    {
                        // Going back to an unindented line after an indented run also writes a
                        // blank line, unless a blank line has just started a new stanza.
                        if (lastWasIndented == true && !isFirstLine)
                        {
                            lyrics.AppendLine();
                        }
                        lyrics.AppendLine(lyricLine.Trim());
                        lastWasIndented = false;
                    }
                    isFirstLine = false;
                }
            }
            song.Title = title;
            song.Lyrics = lyrics.ToString();
        }
        #endregion
        #region private methods
        /// <summary>
        /// Returns false to end the header. A leading blank is skipped once, and a blank after any
        /// header line ends the header.
        /// </summary>
        private static bool AddHeaderLine(string line, List<string> lines, ref bool seenBlank)
        {
            if (string.IsNullOrEmpty(line))
            {
                if (seenBlank || (!seenBlank && lines.Count > 0)) return false;
                seenBlank = true;
                return true;
            }
            //SoF3 
            if (char.IsUpper(line[0]) && lines.Count > 0)
            {
                // After the first header line, a line starting with a capital letter is taken as
                // lyrics unless it contains one of these phrases, in any case.
                if (!line.ToLower().Contains("copyright") && !line.ToLower().Contains("adm. by") && !line.ToLower().Contains("kingsway"))
                    return false;
            }
            lines.Add(line);
            return true;
        }

        /// <summary>
        /// Lines containing either phrase, in any case, end the lyrics and are not kept.
        /// </summary>
        private static bool IsLyricLine(string line)
        {
            if (line.ToLower().Contains("songs of fellowship worship") || line.ToLower().Contains("ccl licence number"))
                return false;
            return true;
        }

        private static void ReadBlankLines(IEnumerator<RtfParagraph> enumerator)
        {
            // A null Current counts as blank, so an exhausted enumerator ends the loop without
            // throwing.
            while (string.IsNullOrEmpty(enumerator.Current?.PlainText))
            {
                if (!enumerator.MoveNext()) return;
            }
        }

        /// <summary>
        /// Builds the number from the leading digits and returns the rest trimmed; for example "12
        /// Title" gives 12 and "Title", and a line with no leading digit leaves number null and
        /// returns the whole line trimmed.
        /// </summary>
        private static string FindNumber(string line, out int? number)
        {
            number = null;
            int runningNumber = 0;
            int i;
            for (i = 0; i < line.Length; i++)
            {
                if (!char.IsDigit(line[i])) break;
                runningNumber *= 10;
                runningNumber += (line[i] - '0');
            }
            if (i > 0) number = runningNumber;
            return line.Substring(i).Trim();
        }

        private static string ParseTitle(string line)
        {
            line = line.Trim();
            int start = 0;
            if (line[0] == '(')
            {
                // For a line like "(Capo 3) Amazing grace", start moves past ")" and then on to
                // the first capital letter, giving "Amazing grace".
                start = line.IndexOf(")") + 1;
                while (start < line.Length)
                {
                    if (char.IsUpper(line[start])) break;
                    ++start;
                }
            }
            if (start == -1)
            {
                start = 0; //not found
            }
            int end = line.Length - 1;
            // If no capital letter follows the parenthesis, start reaches the end of the line and
            // the whole trimmed line is returned with its brackets.
            if (end > start)
            {
                return line.Substring(start, end + 1 - start).Trim();
            }
            return line;
        }
        #endregion
    }
}
