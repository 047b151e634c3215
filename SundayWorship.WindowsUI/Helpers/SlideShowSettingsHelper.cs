/*
 * Shows a modal options dialog for a slideshow; only when the user confirms with OK are the chosen
 * options applied and the slideshow added to the current schedule.
 */
namespace SundayWorship.WindowsUI.Helpers
{
    using System.Windows.Forms;

    using SundayWorship.Multimedia;
    using SundayWorship.WindowsUI.Schedules;

    public static class SlideShowSettingsHelper
    {
        public static void GetSlideshowSettings(Slideshow slideshow, ScheduleManagerViewModel scheduleManager)
        {
            using SlideshowOptionsDialog so = new SlideshowOptionsDialog(slideshow);
            if (so.ShowDialog() == DialogResult.OK)
            {
                so.UpdateSlideshow(slideshow);
                scheduleManager.CurrentSchedule.AddItem(slideshow);
            }
        }
    }
}
