namespace SundayWorship.WindowsUI.Helpers
{
    using System.Windows.Forms;

    using SundayWorship.Multimedia;
    using SundayWorship.WindowsUI.Schedules;

    using log4net.Core;

    public static class PowerPointHelpers
    {
        public static void AddPowerpointToSchedule(string filename, ScheduleManagerViewModel scheduleManager)
        {
            Logger.Log(Level.Info, "Opening PowerPoint Presentation. {0}", filename);
            var presentation = PowerPointShowManager.LoadPresentation(filename);
            // The deck joins the running order and also becomes the preview item.
            scheduleManager.CurrentSchedule.AddItem(presentation);
            SundayWorshipSystem.CurrentPreviewItem = presentation;
        }

        public static void RunPowerPointShow(ContentView liveContentView)
        {
            // The projector view is hidden before any check, so it stays hidden even when nothing
            // runs.
            liveContentView.HideProjectorView();
            // Only a live PowerPoint item is run; any other live item leaves without starting a
            // show.
            if (!(SundayWorshipSystem.CurrentLiveItem is PowerPointShowManager pptShow))
            {
                return;
            }

            // ShowEnded may arrive off the UI thread, so the work is marshalled onto the control
            // with BeginInvoke.
            // The handler removes itself, so running the same show again does not add another.
            System.EventHandler onShowEnded = null;
            onShowEnded = (pptSender, pptArgs) => liveContentView.BeginInvoke(
                (MethodInvoker)(() =>
                    {
                        pptShow.ShowEnded -= onShowEnded;
                        var projectorIsOutputting = liveContentView.Controls.Find(
                            "m_liveToProjectorButton",
                            true).Length != 0;
                    }));
            pptShow.ShowEnded += onShowEnded;

            pptShow.RunShow();
        }
    }
}
