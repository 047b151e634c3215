using System;
using System.IO;
using PowerPoint;

namespace SundayWorship.Multimedia
{
    /// <summary>
    /// A PowerPoint presentation in a schedule, whose slide show PowerPoint runs.
    /// </summary>
    public class PowerPointShowManager : IContentItem
    {
        private static Application s_powerPoint;
        private readonly Presentation m_presentation;

        private PowerPointShowManager(string filename, Presentation presentation)
        {
            Filename = filename;
            m_presentation = presentation;
            s_powerPoint.SlideShowEnd += OnSlideShowEnd;
        }

        /// <summary>
        /// Opens the presentation in PowerPoint; throws when it cannot be opened.
        /// </summary>
        public static PowerPointShowManager LoadPresentation(string filename)
        {
            if (s_powerPoint == null)
                s_powerPoint = new Application();
            return new PowerPointShowManager(filename, s_powerPoint.Presentations.Open(filename));
        }

        public string Filename { get; private set; }

        /// <summary>
        /// The show starts again after its last slide until it is stopped.
        /// </summary>
        public bool LoopUntilStopped { get; set; }

        public string Name => Path.GetFileName(Filename);

        public event EventHandler ShowEnded;

        public void RunShow()
        {
            m_presentation.SlideShowSettings.LoopUntilStopped = LoopUntilStopped;
            m_presentation.SlideShowSettings.Run();
        }

        private void OnSlideShowEnd(Presentation presentation)
        {
            if (presentation == m_presentation)
                ShowEnded?.Invoke(this, EventArgs.Empty);
        }

        public override string ToString() => Name;
    }
}
