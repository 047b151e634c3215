using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace SundayWorship.TextContent
{
    /// <summary>
    /// A file of songs, stored as plain XML, and the names of the custom properties its songs may
    /// carry.
    /// </summary>
    public class SongDatabase
    {
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(SongDatabase));

        public SongDatabase()
        {
        }

        public SongDatabase(string path)
        {
            Path = path;
        }

        [XmlIgnore]
        public string Path { get; private set; }

        public List<Song> Songs { get; set; } = new List<Song>();

        public List<string> CustomProperties { get; set; } = new List<string>();

        /// <summary>
        /// With createIfMissing, a missing file gives an empty database at that path; otherwise it
        /// throws.
        /// </summary>
        public static SongDatabase Load(string path, bool createIfMissing)
        {
            if (!File.Exists(path) && createIfMissing)
                return new SongDatabase(path);

            using (var stream = File.OpenRead(path))
            {
                var db = (SongDatabase)s_serializer.Deserialize(stream);
                db.Path = path;
                return db;
            }
        }

        public void AddSong(Song song)
        {
            Songs.Add(song);
        }

        public void SaveSongsDatabase()
        {
            var folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path));
            Directory.CreateDirectory(folder);
            using (var stream = File.Create(Path))
                s_serializer.Serialize(stream, this);
        }

        public bool CustomPropertyExists(string name) => CustomProperties.Contains(name);

        public void AddCustomProperty(string name)
        {
            CustomProperties.Add(name);
        }
    }
}
