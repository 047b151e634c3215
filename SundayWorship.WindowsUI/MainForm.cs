/*
 * Builds the main window in code. It holds a menu of song importers and the exporter, a display
 * menu that picks the projector screen, the schedule control, and the preview and live content
 * views. Constructing it loads the song database while the splash screen reports progress, and
 * OnShown hands the schedule view model to its control and closes the splash screen. Property
 * changes of that view model drive the views: a new selection is shown in preview, and a new live
 * item in the live view, where a PowerPoint item also starts its show. Imports add to the song
 * database and save it at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using log4net.Core;
using SundayWorship.Exporters.SundayWorshipSongDb;
using SundayWorship.Import;
using SundayWorship.Importers.EasiSlides;
using SundayWorship.Importers.EasyWorship;
using SundayWorship.Importers.RtfImporter;
using SundayWorship.Importers.SongPro;
using SundayWorship.Importers.SongSelect;
using SundayWorship.Importers.TextFiles;
using SundayWorship.Multimedia;
using SundayWorship.TextContent;
using SundayWorship.WindowsUI.CustomControls;
using SundayWorship.WindowsUI.Helpers;
using SundayWorship.WindowsUI.Properties;
using SundayWorship.WindowsUI.Schedules;

namespace SundayWorship.WindowsUI
{
    /// <summary>
    /// The program's window: the song import and export menus, the display menu, the schedule,
    /// and the preview and live views.
    /// </summary>
    public class MainForm : FormWithSizeMemory
    {
        private readonly SplashScreen m_splashScreen;
        /// <summary>
        /// Raises the property changes that OnSchedulePropertyChanged turns into preview and live
        /// updates.
        /// </summary>
        private readonly ScheduleManagerViewModel m_scheduleManagerViewModel = new ScheduleManagerViewModel();
        private readonly ScheduleManagerControl m_scheduleManager = new ScheduleManagerControl { Dock = DockStyle.Fill };
        private readonly ContentView m_previewView = new ContentView(false) { Name = "m_previewView", Dock = DockStyle.Fill };
        private readonly ContentView m_liveView = new ContentView(true) { Name = "m_liveView", Dock = DockStyle.Fill };
        private readonly ToolStripMenuItem m_importMenu = new ToolStripMenuItem("&Import songs") { Name = "m_importMenu" };
        private readonly ToolStripMenuItem m_exportMenu = new ToolStripMenuItem("&Export songs") { Name = "m_exportMenu" };
        private readonly ToolStripMenuItem m_displayMenu = new ToolStripMenuItem("&Display") { Name = "m_displayMenu" };
        private readonly ToolStripStatusLabel m_statusLabel = new ToolStripStatusLabel();
        /// <summary>
        /// One entry per screen, in Screen.AllScreens order.
        /// </summary>
        private readonly List<ScreenDisplay> m_displays;

        public MainForm(SplashScreen splashScreen, SplashScreenViewModel splashScreenViewModel)
        {
            m_splashScreen = splashScreen;
            splashScreenViewModel.ProgressMessage = "Loading the song database...";
            // Reading the count loads the song database on first use, while the splash screen
            // shows the message above.
            int songCount = SundayWorshipSystem.SongDatabase.Songs.Count;

            splashScreenViewModel.ProgressMessage = "Preparing the main window...";
            Text = Resources.SundayWorshipName;
            Size = new Size(1000, 650);
            m_statusLabel.Text = $"{songCount} songs in the song database.";

            // The Import menu lists the importers in the order of this array.
            var importers = new ISongImporter[]
            {
                new EasyWorshipImporter(), new SundayWorshipSongDbImporter(), new EasiSlidesImporter(),
                new RtfSongFileImporter(), new SongProFileImporter(), new SOF4Importer(), new SongSelectImporter(),
                new SoF2Importer(), new TextFilesImporter()
            };
            foreach (var importer in importers)
            {
                var item = new SongImporterMenuItem(importer);
                item.Click += OnImportClicked;
                m_importMenu.DropDownItems.Add(item);
            }
            var exporterItem = new SongExporterMenuItem(new SundayWorshipSongDbExporter());
            exporterItem.Click += OnExportClicked;
            m_exportMenu.DropDownItems.Add(exporterItem);

            // Screens are numbered from 1, so the first screen is Display 1.
            m_displays = Screen.AllScreens.Select((screen, i) => new ScreenDisplay(screen, i + 1)).ToList();
            foreach (var display in m_displays)
            {
                var item = new DisplayDropDownItem(display);
                // Each handler captures its own display, because foreach gives a new variable on
                // each pass.
                item.Click += (s, e) => SelectDisplay(display);
                m_displayMenu.DropDownItems.Add(item);
            }
            // The last screen starts as the projector screen. With a single screen, that is the
            // only screen.
            SelectDisplay(m_displays.Last());

            var fileMenu = new ToolStripMenuItem("&File");
            fileMenu.DropDownItems.AddRange(new ToolStripItem[] { m_importMenu, m_exportMenu, new ToolStripSeparator(), new ToolStripMenuItem("E&xit", null, (s, e) => Close()) });
            var menu = new MenuStrip();
            menu.Items.AddRange(new ToolStripItem[] { fileMenu, m_displayMenu });

            var views = new SplitContainer { Dock = DockStyle.Fill };
            views.Panel1.Controls.Add(WithTitle(m_previewView, "Preview"));
            views.Panel2.Controls.Add(WithTitle(m_liveView, "Live"));
            var main = new SplitContainer { Dock = DockStyle.Fill };
            main.Panel1.Controls.Add(m_scheduleManager);
            main.Panel2.Controls.Add(views);
            var status = new StatusStrip();
            status.Items.Add(m_statusLabel);
            // The main area is added before the menu and status strip, so those dock to their
            // edges and it fills the rest.
            Controls.Add(main);
            Controls.Add(menu);
            Controls.Add(status);
            MainMenuStrip = menu;
            // The schedule panel starts 320 pixels wide. The preview and live views get half of
            // the views container's width as it is at this point.
            main.SplitterDistance = 320;
            views.SplitterDistance = views.Width / 2;

            // Nothing reaches the views until the view model raises a change. The schedule control
            // gets the view model as its data context in OnShown.
            m_scheduleManagerViewModel.PropertyChanged += OnSchedulePropertyChanged;
        }

        protected override string RegValueName => "MainForm";

        /// <summary>
        /// The form keeps no values of its own beyond those that the base class saves.
        /// </summary>
        protected override int[] GetAdditionalFormParams() => new int[0];

        protected override void SetAdditionalFormParams(int[] values)
        {
        }

        /// <summary>
        /// The schedule control listens for its data context once it has loaded, which it has by
        /// the time the window shows.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            m_scheduleManager.DataContext = m_scheduleManagerViewModel;
            // This is the only place the splash screen is closed, so it stays up until the main
            // window is showing.
            m_splashScreen.Close();
        }

        /// <summary>
        /// Imports the songs of the given files into the song database and saves it.
        /// </summary>
        internal void ImportSongs(ISongImporter importer, IEnumerable<string> paths)
        {
            // The importer's Songs holds what this call read, so the count reported below is for
            // this import only.
            importer.Import(paths);
            // The explicitly typed foreach casts each item, so every imported song must be a Song.
            foreach (Song song in importer.Songs)
                SundayWorshipSystem.SongDatabase.AddSong(song);
            // Saved once after all songs are added, writing the whole database file.
            SundayWorshipSystem.SongDatabase.SaveSongsDatabase();
            // DisplayName may hold menu mnemonic marks. Doubling each '&' makes the label show it
            // as written.
            m_statusLabel.Text = string.Format(Resources.SongsImportedText, importer.Songs.Count, importer.DisplayName.Replace("&", "&&"));
        }

        internal void ExportSongs(ISongExporter exporter, List<ISong> songs, string path)
        {
            exporter.Export(songs, path, name =>
            {
                m_statusLabel.Text = string.Format(Resources.ExportingSongText, name);
                // The export runs on the UI thread, so the form is repainted here to show each
                // song's name as it goes.
                Refresh();
            });
            m_statusLabel.Text = string.Format(Resources.SongsExportedText, songs.Count, path);
        }

        private void OnImportClicked(object sender, EventArgs e)
        {
            var importer = ((SongImporterMenuItem)sender).SongImporter;
            try
            {
                // No selected paths means nothing is imported.
                var paths = SourceSelector.SelectSources(importer).ToList();
                if (paths.Count > 0)
                    ImportSongs(importer, paths);
            }
            catch (Exception ex)
            {
                // A failure in selecting or importing is logged and shown. If saving fails, the
                // songs already added stay in the database in memory, unsaved.
                Logger.Log(Level.Error, "Import with " + importer.DisplayName + " failed", ex);
                MessageBox.Show(this, ex.Message, Resources.ImportFailedCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void OnExportClicked(object sender, EventArgs e)
        {
            var exporter = ((SongExporterMenuItem)sender).SongExporter;
            // Null means the user cancelled the song choice, so no destination is asked for.
            var songs = ChooseSongsToExport(exporter.DisplayName);
            if (songs == null)
                return;

            try
            {
                // A null or empty destination means the user cancelled.
                var path = exporter.SelectDestination();
                if (!string.IsNullOrEmpty(path))
                    ExportSongs(exporter, songs, path);
            }
            catch (Exception ex)
            {
                Logger.Log(Level.Error, "Export with " + exporter.DisplayName + " failed", ex);
                MessageBox.Show(this, ex.Message, Resources.ExportFailedCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Lists the song database's songs, all checked; a column click sorts by that column.
        /// Returns the checked songs, or null when cancelled.
        /// </summary>
        private List<ISong> ChooseSongsToExport(string exporterName)
        {
            using (var dialog = new Form { Text = exporterName })
            {
                var comparer = new ExportListViewItemComparer();
                var list = new ListView { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true, ListViewItemSorter = comparer };
                list.Columns.Add("Title", 250);
                list.Columns.Add("Authors", 200);
                list.Items.AddRange(SundayWorshipSystem.SongDatabase.Songs.Select(song => (ListViewItem)new ExportListViewItem(song)).ToArray());
                list.ColumnClick += (s, e) =>
                {
                    // A second click on the same column reverses the order.
                    comparer.Ascending = e.Column != comparer.Column || !comparer.Ascending;
                    // Column is set after Ascending, because Ascending is worked out against the
                    // previous column. A first click on Authors sorts ascending, and a second
                    // click on it sorts descending.
                    comparer.Column = e.Column;
                    list.Sort();
                };
                dialog.Controls.Add(list);
                OptionsDialogButtons.Add(dialog);
                dialog.FormBorderStyle = FormBorderStyle.Sizable;
                dialog.ClientSize = new Size(500, 450);

                // Any result but OK, including closing the window, counts as cancelled.
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return null;
                // The checked songs come in the list's current sorted order.
                return list.CheckedItems.Cast<ExportListViewItem>().Select(item => item.Song).ToList();
            }
        }

        private void SelectDisplay(ScreenDisplay display)
        {
            // Exactly one display ends up selected. Every display, selected or not, raises
            // SelectedChanged.
            m_displays.ForEach(d => d.Selected = d == display);
            // The live view uses this screen the next time it shows its projector form.
            m_liveView.ProjectorScreen = display.Screen;
        }

        private void OnSchedulePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedItem":
                case "CurrentSchedule":
                    // A new selection and a new schedule both show the current schedule's selected
                    // item. An unchanged item is not shown again, because ShowItem would rebuild
                    // its parts and restart its slideshow or video.
                    var selected = m_scheduleManagerViewModel.CurrentSchedule.SelectedItem;
                    if (selected != m_previewView.Item)
                        m_previewView.ShowItem(selected);
                    break;
                case ScheduleManagerViewModel.LiveScheduleItemPropertyName:
                    // The live item is read from the shared system state, not from the event.
                    m_liveView.ShowItem(SundayWorshipSystem.CurrentLiveItem);
                    // A PowerPoint item has no part to draw in the view, so its slide show is
                    // started separately.
                    if (SundayWorshipSystem.CurrentLiveItem is PowerPointShowManager)
                        PowerPointHelpers.RunPowerPointShow(m_liveView);
                    break;
            }
        }

        /// <summary>
        /// Wraps a view in a titled group box that fills its panel.
        /// </summary>
        private static Control WithTitle(Control view, string title)
        {
            var box = new GroupBox { Text = title, Dock = DockStyle.Fill };
            box.Controls.Add(view);
            return box;
        }
    }
}
