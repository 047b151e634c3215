using System.Collections.Generic;
using SundayWorship.TextContent;

namespace SundayWorship.Import
{
    /// <summary>
    /// Called with each song's name as it is exported.
    /// </summary>
    public delegate void ExportedSongCallback(string songName);

    /// <summary>
    /// Writes songs to another program's file.
    /// </summary>
    public interface ISongExporter
    {
        string DisplayName { get; }

        /// <summary>
        /// Asks the user where to export to; empty when cancelled.
        /// </summary>
        string SelectDestination();

        void Export(List<ISong> songs, string path, ExportedSongCallback callback);
    }
}
