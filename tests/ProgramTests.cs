/*
 * Drives the Windows Forms UI and its view models through whole user actions: importing,
 * exporting, editing schedules, dropping files, going live, projecting, printing and rendering
 * text. Many checks read static state on SundayWorshipSystem (the song database, the preview item
 * and the live item), which one test leaves behind for the next. The per-user data folder is
 * redirected by TestFiles, and tests do not run in parallel. Work that finishes only after
 * messages are handled is waited for with PumpUntil, and private handlers that need a real drag or
 * printer are invoked by reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SundayWorship.Configuration;
using SundayWorship.Exporters.SundayWorshipSongDb;
using SundayWorship.Import;
using SundayWorship.Importers.TextFiles;
using SundayWorship.Multimedia;
using SundayWorship.TextContent;
using SundayWorship.WindowsUI;
using SundayWorship.WindowsUI.CustomControls;
using SundayWorship.WindowsUI.Helpers;
using SundayWorship.WindowsUI.Schedules;
using Xunit;

namespace SundayWorship.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// The splash screen and the main form are given the same view model.
        /// </summary>
        private static MainForm NewMainForm()
        {
            var splashViewModel = new SplashScreenViewModel();
            return new MainForm(new SplashScreen(splashViewModel), splashViewModel);
        }

        /// <summary>
        /// Searches all descendants by name; Single throws unless exactly one control matches.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>
        /// Looks only among the drop-down items of the first top-level menu, without recursing into
        /// submenus.
        /// </summary>
        private static ToolStripMenuItem Menu(MainForm form, string name) =>
            (ToolStripMenuItem)((ToolStripMenuItem)form.MainMenuStrip.Items[0]).DropDownItems.Find(name, false).Single();

        /// <summary>
        /// Handles pending messages every 10 ms until the condition holds or the time runs out. It
        /// does not fail on timeout, so each caller asserts afterwards; with the default, a
        /// condition that never holds costs about five seconds.
        /// </summary>
        private static void PumpUntil(Func<bool> done, int milliseconds = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Both image files are empty and each sits in a new folder of its own.
        /// </summary>
        private static Slideshow NewSlideshow(int secondsPerSlide = 5, bool loop = false) =>
            new Slideshow(new[] { TestFiles.Write("one.png", ""), TestFiles.Write("two.png", "") }) { SecondsPerSlide = secondsPerSlide, Loop = loop };

        [Fact]
        public void TheImportMenuHoldsEveryImporterAndAnImportLandsInTheSavedSongDatabase()
        {
            using (var form = NewMainForm())
            {
                var items = Menu(form, "m_importMenu").DropDownItems.Cast<SongImporterMenuItem>().ToList();
                // Counts distinct importer types rather than items, so two items sharing one
                // importer type still count once.
                Assert.Equal(9, items.Select(i => i.SongImporter.GetType()).Distinct().Count());

                var importer = items.Select(i => i.SongImporter).OfType<TextFilesImporter>().Single();
                // The first line of the text file gives the title the assertions below look for.
                form.ImportSongs(importer, new[] { TestFiles.Write("song.txt", "Title: Imported Song\n\nA line\n") });

                Assert.Contains(SundayWorshipSystem.SongDatabase.Songs, s => s.Title == "Imported Song");
                // Reloading from the database's own path checks that the import was written to
                // disk, not just added in memory.
                var saved = SongDatabase.Load(SundayWorshipSystem.SongDatabase.Path, false);
                Assert.Contains(saved.Songs, s => s.Title == "Imported Song");
            }
        }

        [Fact]
        public void TheExportMenuWritesTheChosenSongsAndAColumnClickSortsByThatColumn()
        {
            using (var form = NewMainForm())
            {
                var exporter = Menu(form, "m_exportMenu").DropDownItems.Cast<SongExporterMenuItem>().Single().SongExporter;
                Assert.IsType<SundayWorshipSongDbExporter>(exporter);
                var path = Path.Combine(TestFiles.NewFolder(), "out.xml");

                // The exporter keeps the given order, B before A, rather than sorting.
                form.ExportSongs(exporter, new List<ISong> { new Song("B", "Y", "", ""), new Song("A", "Z", "", "") }, path);

                Assert.Equal(new[] { "B", "A" }, SongDatabase.Load(path, false).Songs.Select(s => s.Title));
            }

            // A comparer with its initial Column orders by title (A, B, C). Column 1 orders by the
            // second field, so Y, X, Z sorts as X, Y, Z, giving titles C, B, A.
            var comparer = new ExportListViewItemComparer();
            using (var dialog = new Form())
            {
                var list = new ListView { ListViewItemSorter = comparer };
                dialog.Controls.Add(list);
                dialog.Show();
                list.Items.AddRange(new ListViewItem[]
                {
                    new ExportListViewItem(new Song("B", "Y", "", "")),
                    new ExportListViewItem(new Song("C", "X", "", "")),
                    new ExportListViewItem(new Song("A", "Z", "", ""))
                });
                list.Sort();
                Assert.Equal(new[] { "A", "B", "C" }, list.Items.Cast<ExportListViewItem>().Select(i => i.Song.Title));
                // Each export item starts checked.
                Assert.True(list.Items.Cast<ListViewItem>().All(i => i.Checked));

                comparer.Column = 1;
                list.Sort();
                Assert.Equal(new[] { "C", "B", "A" }, list.Items.Cast<ExportListViewItem>().Select(i => i.Song.Title));
            }
        }

        [Fact]
        public void ScheduleItemsAreAddedMovedAndDeletedInBothListsWithTheSelection()
        {
            var schedule = new ScheduleViewModel();
            var slideshow = NewSlideshow();
            var video = new VideoFile("/media/clip.avi");
            var other = new VideoFile("/media/other.mp4");
            // An empty schedule has no selection and nothing to delete.
            Assert.Equal(-1, schedule.SelectedIndex);
            Assert.False(schedule.DeleteEnabled);

            schedule.AddItem(slideshow);
            schedule.AddItem(video);
            schedule.AddItem(other);
            // Each AddItem selects the new item and puts it in preview, so after three adds the
            // last one is selected. Down is disabled because it is at the end.
            Assert.Equal(2, schedule.SelectedIndex);
            Assert.Same(other, SundayWorshipSystem.CurrentPreviewItem);
            Assert.True(schedule.SaveEnabled);
            Assert.False(schedule.DownEnabled);

            // Two moves take "other" from index 2 to 0, and the selection follows it; a third move
            // at index 0 leaves it there.
            schedule.MoveSelectedItemUp();
            schedule.MoveSelectedItemUp();
            Assert.Equal(new IContentItem[] { other, slideshow, video }, schedule.Items.Cast<IContentItem>());
            Assert.Same(other, schedule.SelectedItem);
            schedule.MoveSelectedItemUp();
            Assert.Equal(0, schedule.SelectedIndex);

            schedule.SelectedIndex = 1;
            // The slideshow at index 1 moves to the end, and the selection goes with it. Binding
            // must be resumed afterwards, or bound lists would stop updating.
            schedule.MoveSelectedItemDown();
            Assert.False(schedule.Items.IsBindingSuspended);
            Assert.Equal(new IContentItem[] { other, video, slideshow }, schedule.Items.Cast<IContentItem>());
            Assert.Same(slideshow, schedule.SelectedItem);
            Assert.True(schedule.ItemHasProperties);

            // Deleting the last item selects the one that is now last, video.
            schedule.DeleteSelectedItem();
            Assert.Equal(new IContentItem[] { other, video }, schedule.Items.Cast<IContentItem>());
            Assert.Same(video, schedule.SelectedItem);
            // The printable text numbers items from 1 and names each by its file name.
            Assert.Equal("\r\n\r\n1 - other.mp4\r\n\r\n2 - clip.avi\r\n".Replace("\r\n", Environment.NewLine), schedule.GetPrintableText());
            schedule.DeleteSelectedItem();
            Assert.Same(other, schedule.Items.Cast<IContentItem>().Single());
        }

        [Fact]
        public void AnEmptyScheduleIsNotSavedAndALoadedOneKeepsItsFileName()
        {
            var path = Path.Combine(TestFiles.NewFolder(), "evening.sch");
            var schedule = new ScheduleViewModel();
            // Saving an empty schedule writes no file and gives it no title.
            schedule.Save(path);
            Assert.False(File.Exists(path));
            Assert.Null(schedule.Title);

            schedule.AddItem(new VideoFile("/media/clip.avi"));
            schedule.Save(path);
            // A successful save clears the pending change, so Save is disabled again.
            Assert.False(schedule.SaveEnabled);

            var manager = new ScheduleManagerViewModel();
            manager.LoadSchedule(path);
            // Title holds the full path, while the printable title is the file name without
            // extension with a capital first letter: evening.sch gives "Evening".
            Assert.Equal(path, manager.CurrentSchedule.Title);
            Assert.Equal("Evening", manager.CurrentSchedule.GetPrintableTitle());
            Assert.Single(manager.CurrentSchedule.Items);
            // A loaded schedule starts with nothing selected.
            Assert.Equal(-1, manager.CurrentSchedule.SelectedIndex);

            var slideshow = NewSlideshow();
            // The added slideshow is selected at index 1, so one move up puts it first.
            manager.CurrentSchedule.AddItem(slideshow);
            manager.CurrentSchedule.MoveSelectedItemUp();
            Assert.Same(slideshow, manager.CurrentSchedule.Items[0]);
        }

        [Fact]
        public void TheWindowShowsTheSelectedItemInPreviewAndTheLiveItemInTheLiveView()
        {
            using (var form = NewMainForm())
            {
                form.Show();
                // The control's DataContext is not yet set right after Show, so the test pumps
                // messages until it is.
                PumpUntil(() => Find<ScheduleManagerControl>(form, "ScheduleManagerControl").DataContext != null);
                var manager = Find<ScheduleManagerControl>(form, "ScheduleManagerControl").DataContext;
                var raised = new List<string>();
                manager.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

                // With nothing selected, asking to go live must not raise the live-item change.
                manager.MakeSelectedItemLive();
                Assert.DoesNotContain(ScheduleManagerViewModel.LiveScheduleItemPropertyName, raised);

                var slideshow = NewSlideshow();
                manager.CurrentSchedule.AddItem(slideshow);
                // Adding an item previews it but does not make it live.
                Assert.Same(slideshow, Find<ContentView>(form, "m_previewView").Item);
                Assert.Null(Find<ContentView>(form, "m_liveView").Item);

                manager.MakeSelectedItemLive();
                Assert.Contains(ScheduleManagerViewModel.LiveScheduleItemPropertyName, raised);
                Assert.Same(slideshow, SundayWorshipSystem.CurrentLiveItem);
                Assert.Same(slideshow, Find<ContentView>(form, "m_liveView").Item);
                form.Close();
            }
        }

        /// <summary>
        /// Drag data that can be read only on the thread that takes the drop, while it lasts.
        /// </summary>
        private sealed class DropData : DataObject
        {
            /// <summary>
            /// Records the thread that built the drag data; GetData answers only on that thread and
            /// only while Dropping is true.
            /// </summary>
            private readonly Thread m_thread = Thread.CurrentThread;

            public DropData(string[] files) : base(DataFormats.FileDrop, files) { }

            public bool Dropping { get; set; } = true;

            public override object GetData(string format) =>
                Dropping && Thread.CurrentThread == m_thread ? base.GetData(format) : throw new InvalidOperationException("The drop is over.");
        }

        [Fact]
        public void DroppedFilesBecomeScheduleItems()
        {
            using (var form = NewMainForm())
            {
                form.Show();
                var control = Find<ScheduleManagerControl>(form, "ScheduleManagerControl");
                PumpUntil(() => control.DataContext != null);
                var list = Find<ListBox>(control, "m_scheduleList");
                var files = new[] { TestFiles.Write("clip.mp4", "video"), TestFiles.Write("notes.txt", ""), TestFiles.Write("talk.pptx", "slides") };
                var data = new DropData(files);
                var drop = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);

                // Calls the private drop handler directly with the list as sender. Setting
                // Dropping to false right after makes any later read of the drag data throw, so
                // the handler must read the file names during the call.
                typeof(ScheduleManagerControl).GetMethod("OnScheduleDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { list, drop });
                data.Dropping = false;
                // The text file is not expected to become an item, so the schedule settles at two.
                PumpUntil(() => control.DataContext.CurrentSchedule.Items.Count == 2);

                var items = control.DataContext.CurrentSchedule.Items.Cast<IContentItem>().ToList();
                Assert.Equal(files[0], Assert.IsType<VideoFile>(items[0]).Filename);
                Assert.Equal(files[2], Assert.IsType<PowerPointShowManager>(items[1]).Filename);
                // The items keep the drop order, mp4 as a video and pptx as a presentation, and
                // the last one added is in preview.
                Assert.Same(items[1], SundayWorshipSystem.CurrentPreviewItem);
                form.Close();
            }
        }

        [Fact]
        public void TheLiveViewMovesASlideshowOnAndLoopsOnlyWhenAskedTo()
        {
            using (var form = new Form())
            {
                var live = new ContentView(true) { Dock = DockStyle.Fill };
                form.Controls.Add(live);
                form.Show();
                // The live view holds one list of parts, one entry per slide here.
                var parts = live.Controls.OfType<ContentViewListBox>().Single();

                live.ShowItem(NewSlideshow(secondsPerSlide: 1, loop: true));
                Assert.Equal(2, parts.Items.Count);
                Assert.Equal(0, parts.SelectedIndex);
                // With one second a slide, the selection moves to slide 1 and, looping, back to
                // slide 0, each within three seconds.
                PumpUntil(() => parts.SelectedIndex == 1, 3000);
                Assert.Equal(1, parts.SelectedIndex);
                PumpUntil(() => parts.SelectedIndex == 0, 3000);
                Assert.Equal(0, parts.SelectedIndex);

                live.ShowItem(NewSlideshow(secondsPerSlide: 1, loop: false));
                PumpUntil(() => parts.SelectedIndex == 1, 3000);
                // Without looping, the selection must still be on slide 1 after 2.5 more seconds.
                PumpUntil(() => parts.SelectedIndex == 0, 2500);
                Assert.Equal(1, parts.SelectedIndex);
            }
        }

        [Fact]
        public void TheProjectorViewShowsOnTheChosenScreenAndAPresentationGoingLiveHidesIt()
        {
            using (var form = new Form())
            {
                // The last screen is chosen so the bounds check below has a definite target on any
                // monitor layout.
                var live = new ContentView(true) { Dock = DockStyle.Fill, ProjectorScreen = Screen.AllScreens.Last() };
                form.Controls.Add(live);
                form.Show();
                live.ShowItem(NewSlideshow());

                Find<Button>(live, "m_liveToProjectorButton").PerformClick();
                // The projector window is found by its caption and must fill the chosen screen
                // exactly.
                var projector = Application.OpenForms.Cast<Form>().Single(f => f.Text == "Projector");
                Assert.True(projector.Visible);
                Assert.Equal(Screen.AllScreens.Last().Bounds, projector.Bounds);

                var presentation = PowerPointShowManager.LoadPresentation(TestFiles.Write("talk.ppt", "slides"));
                bool ended = false;
                presentation.ShowEnded += (s, e) => ended = true;
                SundayWorshipSystem.CurrentLiveItem = presentation;
                // The show ends before RunPowerPointShow returns, and by then the projector window
                // is hidden.
                PowerPointHelpers.RunPowerPointShow(live);

                Assert.False(projector.Visible);
                Assert.True(ended);
            }
        }

        [Fact]
        public void APrintedScheduleHasItsTitleListAndFooter()
        {
            var control = new ScheduleManagerControl { DataContext = new ScheduleManagerViewModel() };
            control.DataContext.CurrentSchedule.AddItem(new VideoFile("/media/clip.avi"));
            using (var page = new Bitmap(400, 600))
            using (var graphics = Graphics.FromImage(page))
            {
                graphics.Clear(Color.White);
                var margins = new Rectangle(0, 0, 400, 600);
                var args = new PrintPageEventArgs(graphics, margins, margins, new PageSettings());
                // OnPrintPage is called with a null sender on a 400×600 white bitmap whose margins
                // cover the whole page.
                typeof(ScheduleManagerControl).GetMethod("OnPrintPage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { null, args });

                // A band counts as inked if any pixel in rows top up to bottom - 1 has red below
                // 128.
                bool Inked(int top, int bottom) =>
                    Enumerable.Range(top, bottom - top).Any(y => Enumerable.Range(0, 400).Any(x => page.GetPixel(x, y).R < 128));
                Assert.True(Inked(0, 30));      // title
                Assert.True(Inked(30, 570));    // items
                Assert.True(Inked(570, 600));   // printed on
            }
        }

        [Fact]
        public void TextIsDrawnInsideItsAreaAtAHeightRelativeToIt()
        {
            using (var bitmap = new Bitmap(300, 200))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                var options = new TextOptions { FontColour = Color.Black, FontHeight = 50, VerticalAlignment = StringAlignment.Near };

                // The text area is the lower half of the bitmap, rows 100 to 199, with the text
                // aligned to its top.
                new TextToBitmap2(graphics, options, new RectangleF(0, 100, 300, 100), false).RenderText("Worship");

                var inked = Enumerable.Range(0, 200).Where(y => Enumerable.Range(0, 300).Any(x => bitmap.GetPixel(x, y).R < 128)).ToList();
                Assert.NotEmpty(inked);
                // No ink may fall above the area, and the inked rows must span more than 20 and
                // fewer than 70 pixels, which fixes the size the height of 50 gives.
                Assert.True(inked.First() >= 100);
                Assert.True(inked.Last() - inked.First() > 20 && inked.Last() - inked.First() < 70);
            }
        }

        [Fact]
        public void TheWindowKeepsItsBoundsBetweenRuns()
        {
            var file = Path.Combine(TestFiles.NewFolder(), "options.txt");
            new PerUserOptions(file).SaveFormBounds("Form", new List<int> { 1, 2, 3, 4 });
            Assert.Equal(new[] { 1, 2, 3, 4 }, new PerUserOptions(file).GetFormBounds("Form"));
            // An unknown form name gives an empty list rather than an error.
            Assert.Empty(new PerUserOptions(file).GetFormBounds("Other"));

            var bounds = new Rectangle(50, 60, 700, 500);
            using (var form = NewMainForm())
            {
                form.Show();
                form.DesktopBounds = bounds;
                // Closing the first window must store its bounds in the per-user options, and the
                // second window must restore them when it opens.
                form.Close();
            }
            using (var form = NewMainForm())
            {
                form.Show();
                Assert.Equal(bounds, form.DesktopBounds);
            }
        }
    }
}
