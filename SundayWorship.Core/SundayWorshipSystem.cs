using System;
using System.IO;
using SundayWorship.Configuration;
using SundayWorship.TextContent;

namespace SundayWorship
{
    /// <summary>
    /// State shared by the whole program: the user's song database, the options and the items in
    /// preview and live.
    /// </summary>
    public static class SundayWorshipSystem
    {
        private static SongDatabase s_songDatabase;

        /// <summary>
        /// The per-user data folder that holds the song database, the options and the log.
        /// </summary>
        internal static string DataFolder =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SundayWorship");

        /// <summary>
        /// Loaded on first use; an empty database when the user has none yet.
        /// </summary>
        public static SongDatabase SongDatabase =>
            s_songDatabase ?? (s_songDatabase = SongDatabase.Load(Path.Combine(DataFolder, "Songs.xml"), true));

        public static SystemOptions Options { get; } = new SystemOptions();

        public static IContentItem CurrentPreviewItem { get; set; }

        public static IContentItem CurrentLiveItem { get; set; }
    }
}
