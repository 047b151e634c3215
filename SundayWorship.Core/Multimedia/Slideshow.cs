using System.IO;
using System.Linq;

namespace SundayWorship.Multimedia
{
    /// <summary>
    /// Images shown one after another in the order they were given.
    /// </summary>
    public class Slideshow : IContentItem
    {
        public Slideshow(string[] imageFiles)
        {
            ImageFiles = imageFiles;
        }

        public string[] ImageFiles { get; private set; }

        /// <summary>
        /// How long each image is shown before the next one; 0 leaves it until the user moves on.
        /// </summary>
        public int SecondsPerSlide { get; set; } = 5;

        /// <summary>
        /// Starts again from the first image after the last one.
        /// </summary>
        public bool Loop { get; set; }

        public string Name => "Slideshow: " + string.Join(", ", ImageFiles.Select(Path.GetFileName));

        public override string ToString() => Name;
    }
}
