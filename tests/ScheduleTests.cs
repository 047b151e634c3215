/*
 * Checks Schedule persistence and presentation loading. A schedule with a slideshow, a video and a
 * looping presentation is saved and loaded back, and its items, settings, file name and change
 * flag are compared. Files that are not schedules are refused, a presentation's show reports its
 * end, and a missing presentation file is refused.
 */
using System;
using System.IO;
using System.Linq;
using SundayWorship.Multimedia;
using Xunit;

namespace SundayWorship.Tests
{
    public class ScheduleTests
    {
        [Fact]
        public void ASavedScheduleLoadsBackWithTheSameItemsAndSettings()
        {
            var images = new[] { TestFiles.Write("one.png", ""), TestFiles.Write("two.png", "") };
            var slideshow = new Slideshow(images) { SecondsPerSlide = 12, Loop = true };
            var presentation = PowerPointShowManager.LoadPresentation(TestFiles.Write("talk.pptx", "slides"));
            presentation.LoopUntilStopped = true;
            var schedule = new Schedule();
            Assert.Null(schedule.Filename);
            // A new schedule has no file and no unsaved changes.
            Assert.False(schedule.HasChanged);

            schedule.Items.Add(slideshow);
            schedule.Items.Add(new VideoFile("/media/clip.avi"));
            schedule.Items.Add(presentation);
            // Adding items marks the schedule as changed.
            Assert.True(schedule.HasChanged);
            var path = Path.Combine(TestFiles.NewFolder(), "evening.sch");
            schedule.Save(path);
            Assert.Equal(path, schedule.Filename);
            // Saving records the path and clears the changed flag.
            Assert.False(schedule.HasChanged);

            var loaded = Schedule.Load(path);

            Assert.Equal(path, loaded.Filename);
            // A freshly loaded schedule has no unsaved changes.
            Assert.False(loaded.HasChanged);
            Assert.Equal(schedule.Items.Select(i => i.Name), loaded.Items.Select(i => i.Name));
            var loadedSlideshow = Assert.IsType<Slideshow>(loaded.Items[0]);
            Assert.Equal(images, loadedSlideshow.ImageFiles);
            Assert.Equal(12, loadedSlideshow.SecondsPerSlide);
            Assert.True(loadedSlideshow.Loop);
            Assert.Equal("/media/clip.avi", Assert.IsType<VideoFile>(loaded.Items[1]).Filename);
            var loadedPresentation = Assert.IsType<PowerPointShowManager>(loaded.Items[2]);
            Assert.Equal(presentation.Filename, loadedPresentation.Filename);
            Assert.True(loadedPresentation.LoopUntilStopped);
        }

        [Fact]
        public void AFileThatIsNotAScheduleIsRefused()
        {
            // Well-formed XML with the wrong root gives InvalidDataException, while text that is
            // not XML may fail with any exception type.
            Assert.Throws<InvalidDataException>(() => Schedule.Load(TestFiles.Write("songs.sch", "<Songs />")));
            Assert.ThrowsAny<Exception>(() => Schedule.Load(TestFiles.Write("text.sch", "not xml")));
        }

        [Fact]
        public void ARunningShowEndsAndAMissingPresentationIsRefused()
        {
            var presentation = PowerPointShowManager.LoadPresentation(TestFiles.Write("talk.ppt", "slides"));
            int ended = 0;
            presentation.ShowEnded += (s, e) => ended++;

            // ShowEnded fires exactly once, before RunShow returns.
            presentation.RunShow();

            Assert.Equal(1, ended);
            // A missing file is refused when it is loaded, not later when it is shown.
            Assert.Throws<FileNotFoundException>(() => PowerPointShowManager.LoadPresentation(TestFiles.NewFolder() + "/missing.ppt"));
        }
    }
}
