/*
 * A video file as a schedule item. Its displayed name is the file name without its folder.
 */
using System.IO;

namespace SundayWorship.Multimedia
{
    public class VideoFile : IContentItem
    {
        public VideoFile(string file)
        {
            Filename = file;
        }

        public string Filename { get; private set; }

        public string Name => Path.GetFileName(Filename);

        public override string ToString() => Name;
    }
}
