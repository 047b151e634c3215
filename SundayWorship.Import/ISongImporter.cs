using System.Collections.Generic;
using SundayWorship.TextContent;

namespace SundayWorship.Import
{
    /// <summary>
    /// Reads songs from another program's files. Songs holds what the last Import call read.
    /// </summary>
    public interface ISongImporter
    {
        string DisplayName { get; }

        /// <summary>
        /// The open file dialog's filter for the files this importer reads.
        /// </summary>
        string Filter { get; }

        bool MultiSelect { get; }

        List<ISong> Songs { get; }

        void Import(string path);

        void Import(IEnumerable<string> paths);
    }
}
