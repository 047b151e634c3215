/*
 * Holds a schedule's items and reads and writes them as XML with a "Schedule" root and one child
 * element per item. Save and Load both end by copying the item list into m_savedItems, and
 * HasChanged compares Items with that copy by order and default equality. ToXml and FromXml map
 * each supported item type to its element and back; any other type or element name throws. Loading
 * a PowerPoint item opens the presentation in PowerPoint straight away.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SundayWorship.Multimedia;

namespace SundayWorship
{
    /// <summary>
    /// The items of a service in running order. A .sch file is plain XML of the items.
    /// </summary>
    public class Schedule
    {
        /// <summary>
        /// A snapshot of Items at the last save or load. It is a separate list, so later edits to
        /// Items show up in HasChanged.
        /// </summary>
        private List<IContentItem> m_savedItems = new List<IContentItem>();

        public List<IContentItem> Items { get; } = new List<IContentItem>();

        /// <summary>
        /// Null until the schedule is saved or loaded.
        /// </summary>
        public string Filename { get; private set; }

        /// <summary>
        /// True when items were added, removed or moved since the schedule was saved or loaded.
        /// </summary>
        public bool HasChanged => !Items.SequenceEqual(m_savedItems);

        public void Save(string filename)
        {
            // The file is written before Filename and the snapshot change, so if writing throws,
            // both stay as they were and HasChanged stays true.
            new XElement("Schedule", Items.Select(ToXml)).Save(filename);
            Filename = filename;
            m_savedItems = Items.ToList();
        }

        public static Schedule Load(string filename)
        {
            var root = XElement.Load(filename);
            // The string converts to a name without a namespace, so a root element in a namespace
            // does not match.
            if (root.Name != "Schedule")
                throw new InvalidDataException(Path.GetFileName(filename) + " is not a schedule.");

            var schedule = new Schedule { Filename = filename };
            // Items keep the document order of the elements. The first element that fails to
            // convert throws, and no schedule is returned.
            schedule.Items.AddRange(root.Elements().Select(FromXml));
            schedule.m_savedItems = schedule.Items.ToList();
            return schedule;
        }

        private static XElement ToXml(IContentItem item)
        {
            switch (item)
            {
                case Slideshow slideshow:
                    return new XElement("Slideshow",
                        new XAttribute("SecondsPerSlide", slideshow.SecondsPerSlide),
                        new XAttribute("Loop", slideshow.Loop),
                        slideshow.ImageFiles.Select(file => new XElement("Image", file)));
                case VideoFile video:
                    return new XElement("VideoFile", new XAttribute("File", video.Filename));
                case PowerPointShowManager presentation:
                    return new XElement("PowerPoint",
                        new XAttribute("File", presentation.Filename),
                        new XAttribute("LoopUntilStopped", presentation.LoopUntilStopped));
                default:
                    throw new NotSupportedException(item.GetType().Name + " cannot be saved in a schedule.");
            }
        }

        private static IContentItem FromXml(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "Slideshow":
                    // The explicit attribute conversions throw when an attribute is missing or
                    // does not hold a number or boolean.
                    return new Slideshow(element.Elements("Image").Select(e => e.Value).ToArray())
                    {
                        SecondsPerSlide = (int)element.Attribute("SecondsPerSlide"),
                        Loop = (bool)element.Attribute("Loop")
                    };
                case "VideoFile":
                    return new VideoFile((string)element.Attribute("File"));
                case "PowerPoint":
                    // The presentation is opened in PowerPoint during loading, so a file that
                    // PowerPoint cannot open makes the whole load fail.
                    var presentation = PowerPointShowManager.LoadPresentation((string)element.Attribute("File"));
                    presentation.LoopUntilStopped = (bool)element.Attribute("LoopUntilStopped");
                    return presentation;
                default:
                    throw new InvalidDataException(element.Name + " is not a schedule item.");
            }
        }
    }
}
