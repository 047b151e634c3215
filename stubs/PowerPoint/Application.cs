// Stand-in for PowerPoint, the host program that shows presentations, which is not on this
// machine. It has only the members SundayWorship's PowerPointShowManager calls: it opens a
// presentation file, which must exist, and runs its slide show with the settings given. It shows
// nothing, so a show it runs ends at once and SlideShowEnd is raised.
using System;
using System.IO;

namespace PowerPoint
{
    public delegate void SlideShowEndHandler(Presentation presentation);

    public class Application
    {
        public Application()
        {
            Presentations = new Presentations(this);
        }

        public Presentations Presentations { get; private set; }

        public event SlideShowEndHandler SlideShowEnd;

        internal void EndSlideShow(Presentation presentation)
        {
            SlideShowEnd?.Invoke(presentation);
        }
    }

    public class Presentations
    {
        private readonly Application m_application;

        internal Presentations(Application application)
        {
            m_application = application;
        }

        public Presentation Open(string fileName)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException("PowerPoint could not open the presentation " + fileName, fileName);
            return new Presentation(m_application, Path.GetFullPath(fileName));
        }
    }

    public class Presentation
    {
        internal Presentation(Application application, string fullName)
        {
            FullName = fullName;
            SlideShowSettings = new SlideShowSettings(application, this);
        }

        public string FullName { get; private set; }

        public SlideShowSettings SlideShowSettings { get; private set; }
    }

    public class SlideShowSettings
    {
        private readonly Application m_application;
        private readonly Presentation m_presentation;

        internal SlideShowSettings(Application application, Presentation presentation)
        {
            m_application = application;
            m_presentation = presentation;
        }

        public bool LoopUntilStopped { get; set; }

        /// <summary>
        /// Starts the show; with no slides drawn, it ends straight away.
        /// </summary>
        public void Run()
        {
            m_application.EndSlideShow(m_presentation);
        }
    }
}
