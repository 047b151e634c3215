/*
 * Runs the schedule panel: a list bound to the current schedule of the data context, plus a
 * toolbar, a context menu, a drop target and printing. SetupScheduleBindingSource rebinds the list
 * and title whenever the data context changes or a schedule is opened or created. After that, the
 * schedule's PropertyChanged events decide which toolbar buttons are enabled and whether the
 * context menu holds a Properties entry. Toolbar clicks, list double-clicks and the Properties
 * button share the same handlers, which pass edits on to the schedule or the data context. Dropped
 * files are sorted by extension on a pool thread, and each change goes back to the UI thread
 * through Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SundayWorship.Configuration;
using SundayWorship.Multimedia;
using SundayWorship.WindowsUI.Helpers;
using SundayWorship.WindowsUI.Properties;
using log4net.Core;

namespace SundayWorship.WindowsUI.Schedules
{
	public partial class ScheduleManagerControl : ScheduleManagerUserControl
	{
		private IBindingList m_scheduleBindingSource;

        #region Constructors
		public ScheduleManagerControl()
		{
			InitializeComponent();
		}
        #endregion
        #region Event Handlers
        protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The subscription is made here, so the bindings are built only when the data context
			// changes after the control has loaded.
			DataContextChanged += OnDataContextChanged;
			// Routed through the Go Live button's ItemClicked path, so a double-click does what the
			// button does and nothing while that button is disabled. (PerformClick would raise only
			// the button's Click under Mono, not the tool strip's ItemClicked.)
			m_scheduleList.DoubleClick += (s, dcArgs) =>
				{
				    if (m_scheduleGoLiveBtn.Enabled)
				        OnScheduleButtonClicked(m_scheduleToolStrip, new ToolStripItemClickedEventArgs(m_scheduleGoLiveBtn));
				};
		}
		#region DataContext changed event
		private void OnDataContextChanged(object sender, EventArgs e)
		{
			SetupScheduleBindingSource();
		}
		/// <summary>
		/// Can be called again for the same schedule. Each binding collection is cleared before it
		/// is refilled, because WinForms throws if two bindings target the same control property.
		/// </summary>
		private void SetupScheduleBindingSource()
		{
			if (m_scheduleBindingSource != null)
			{
				m_scheduleList.DataSource = null;
				m_scheduleBindingSource = null;
			}
			// The list shows the schedule's Items directly, so adding, deleting or moving items in
			// the schedule updates the list through that collection.
			m_scheduleList.DataSource = DataContext.CurrentSchedule.Items;
			
            // SelectedIndex is bound both ways with OnPropertyChanged, so a click in the list
            // moves the schedule's selection at once, and moving an item in the schedule moves the
            // highlight.
            m_scheduleList.DataBindings.Clear();
            m_scheduleList.DataBindings.Add("SelectedIndex", DataContext.CurrentSchedule, "SelectedIndex", false, DataSourceUpdateMode.OnPropertyChanged);
		    // The title label is read-only (DataSourceUpdateMode.Never), so it only ever shows the
		    // schedule's Title.
		    m_scheduleTitleLabel.DataBindings.Clear();
            m_scheduleTitleLabel.DataBindings.Add("Text", DataContext.CurrentSchedule, "Title", false, DataSourceUpdateMode.Never);
			// Removing the handler before adding it keeps one subscription per schedule object
			// when this method runs more than once for the same schedule.
			DataContext.CurrentSchedule.PropertyChanged -= OnPropertyChanged;
			DataContext.CurrentSchedule.PropertyChanged += OnPropertyChanged;
		}
		#endregion
		#region Schedule Toolstrip events
		/// <summary>
		/// Picks the action by comparing the clicked item with each button field. The Properties
		/// button matches no branch here; it acts through its own Click handler.
		/// </summary>
		private void OnScheduleButtonClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem == m_scheduleOpenButton)
			{
				DoOpenSchedule(null);
				SetupScheduleBindingSource();
			}
			else if (e.ClickedItem == m_scheduleNewButton)
			{
				// Continues only when SaveCurrentSchedule returns Yes, meaning the schedule was
				// saved or the user chose not to save. Cancel, or a save the user gave up on,
				// leaves the current schedule in place.
				if (SaveCurrentSchedule(true) != DialogResult.Yes)
					return;

				CreateEmptySchedule();
				SetupScheduleBindingSource();
			}
			else if (e.ClickedItem == m_scheduleSaveButton)
			{
				DoSaveSchedule();
			}
			else if (e.ClickedItem == m_scheduleDeleteBtn)
			{
				DataContext.CurrentSchedule.DeleteSelectedItem();
			}
			else if (e.ClickedItem == m_scheduleUpButton)
			{
				DataContext.CurrentSchedule.MoveSelectedItemUp();
			}
			else if (e.ClickedItem == m_scheduleDownBtn)
			{
				DataContext.CurrentSchedule.MoveSelectedItemDown();
			}
			else if (e.ClickedItem == m_scheduleGoLiveBtn)
			{
				DataContext.MakeSelectedItemLive();
			}
			else if (e.ClickedItem == m_schedulePrintBtn)
			{
				DoPrintSchedule();
			}
        }
        #endregion
        #region Open, create and save schedule
        private void CreateEmptySchedule()
		{
			DataContext.NewSchedule();
		}
        #region Loading schedule
        /// <summary>
        /// A null or empty filename means the call came from the Open button and a file dialog is
        /// shown; a non-empty one comes from a dropped .sch file. The local SaveCurrentSchedule is
        /// handed to the data context as the save callback, with confirmation on.
        /// </summary>
        private void DoOpenSchedule(String filename)
		{
			// give the user the chance to save this schedule
			DataContext.SaveCurrentSchedule(SaveCurrentSchedule, true);

			// are we opening the schedule from a drag-and-drop?
			if (string.IsNullOrEmpty(filename))
			{
				// show open file dialog
				if (m_openScheduleDialog.ShowDialog() != DialogResult.OK)
				{
					// Cancelling the open dialog leaves the current schedule and its bindings as
					// they were.
					return;
				}
				filename = m_openScheduleDialog.FileName;
			}

			// load the schedule
			if (!string.IsNullOrEmpty(filename))
			{
				// Errors from loading or rebinding are shown in a warning box instead of being
				// thrown. For example, a failed load of "C:\x\Easter.sch" names "Easter" together
				// with the exception message.
				try
				{
					DataContext.LoadSchedule(filename);
					SetupScheduleBindingSource();
				}
				catch(Exception e)
				{
					MessageBox.Show(String.Format(Resources.UnableToLoadScheduleText, Path.GetFileNameWithoutExtension(filename), e.Message), Resources.UnableToLoadScheduleTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}
        #endregion
        #region Saving schedule
        /// <summary>
        /// Returns Yes when the caller may go on, and Cancel when it must stop. With no current
        /// schedule it returns Yes without asking. With confirm false no prompt is shown and the
        /// switch saves straight away.
        /// </summary>
        private DialogResult SaveCurrentSchedule(bool confirm)
		{
			DialogResult result = DialogResult.Yes;	// assume no changes to save
			if (DataContext.CurrentSchedule != null)
			{
				if (confirm) 
					result = MessageBox.Show(Resources.SaveSchedulePrompt, Resources.SaveScheduledCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

				// Yes saves and becomes Cancel if that save was given up. No becomes Yes, so the
				// caller goes on without saving. Cancel, or any other answer, stops the caller.
				switch (result)
				{
					case DialogResult.Yes:
						if (DoSaveSchedule() == DialogResult.Cancel)
							result = DialogResult.Cancel;
						break;
					case DialogResult.No:
						result = DialogResult.Yes;
						break;
					default:
						result = DialogResult.Cancel;
						break;
				}
			}
			return result;
		}
		/// <summary>
		/// Loops until the save works or the user cancels. Returns OK on success and Cancel when
		/// the file dialog or the error box is cancelled.
		/// </summary>
		private DialogResult DoSaveSchedule()
		{
			bool done = false;
			DialogResult result = DialogResult.OK;
			do
			{
				// The schedule's Title is used as the target path. Only a schedule with a null
				// Title asks for a file name through the save dialog.
				String filename = DataContext.CurrentSchedule.Title;

				if (filename == null)
				{
					result = m_saveScheduleDialog.ShowDialog();
					filename = m_saveScheduleDialog.FileName;
				}
				else
				{
					result = DialogResult.OK;
				}

				switch (result)
				{
					case DialogResult.OK:
						try
						{
							done = false;
							DataContext.CurrentSchedule.Save(filename);
							done = true;
						}
						catch (Exception e)
						{
							// Retry leaves done false, so the loop runs again. It re-reads the
							// Title and shows the dialog again if the Title is still null.
							if (MessageBox.Show(e.Message, "Could not save schedule", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
							{
								done = true;
								result = DialogResult.Cancel;
							}
						}
						break;
					// Cancelling the save dialog ends the loop and returns Cancel to
					// SaveCurrentSchedule.
					case DialogResult.Cancel:
						done = true;
						break;
				}
			} while (done == false);
			return result;
		}
        #endregion
        #endregion
        #region Schedule context menu events
        /// <summary>
        /// Acts only when there is a current schedule. The runtime type of the selected item
        /// chooses the options dialog, and only the item whose text equals Resources.PropertiesText
        /// does anything.
        /// </summary>
        private void OnScheduleContextMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (DataContext.CurrentSchedule != null)
			{
				#region Slideshow context menu
				if (DataContext.CurrentSchedule.SelectedItem is Slideshow)
				{
					Slideshow slideshow = DataContext.CurrentSchedule.SelectedItem as Slideshow;
					if (e.ClickedItem.Text == Resources.PropertiesText)
					{
						using SlideshowOptionsDialog options = new SlideshowOptionsDialog(slideshow);
						// Changes are copied into the selected item only when the dialog closes
						// with OK. The using declaration disposes the dialog when the enclosing
						// block ends.
						if (options.ShowDialog() == DialogResult.OK)
						{
							options.UpdateSlideshow(slideshow);
							// raise schedule list changed event
							if (m_scheduleBindingSource != null)
								m_scheduleBindingSource[m_scheduleList.SelectedIndex] = slideshow;
						}
					}
				}
				#endregion
				#region PowerPointShowManager context menu
				else if (DataContext.CurrentSchedule.SelectedItem is PowerPointShowManager)
				{
					PowerPointShowManager powerpoint = DataContext.CurrentSchedule.SelectedItem as PowerPointShowManager;
					if (e.ClickedItem.Text == Resources.PropertiesText)
					{
						using PowerPointOptionsDialog options = new PowerPointOptionsDialog(powerpoint);
						if (options.ShowDialog() == DialogResult.OK)
						{
							options.UpdateFromControls(powerpoint);
							// raise schedule list changed event
							if (m_scheduleBindingSource != null)
								m_scheduleBindingSource[m_scheduleList.SelectedIndex] = powerpoint;
						}
					}
				}
				#endregion
			}
		}
		/// <summary>
		/// Finds the Properties entry by its text and passes it to the context-menu handler. If
		/// OnPropertyChanged cleared the menu, nothing is found and the click does nothing.
		/// </summary>
		private void OnScheduleItemPropertiesButtonClicked(object sender, EventArgs e)
		{
			for (int i=0; i<ScheduleContextMenu.Items.Count;i++)
			{
				if (ScheduleContextMenu.Items[i].Text == Resources.PropertiesText)
				{
					OnScheduleContextMenuItemClicked(sender, new ToolStripItemClickedEventArgs(ScheduleContextMenu.Items[i]));
					break;
				}
			}
		}
        #endregion
        #region Schedule List Drag and Drop events

        /// <summary>
        /// The effect starts as None. It becomes Copy if at least one dropped file has a listed
        /// extension, so one image in a drag of unknown files is enough.
        /// </summary>
        private void OnScheduleDragEnter(object sender, DragEventArgs e) {
            e.Effect = DragDropEffects.None;
            if (sender == m_scheduleList) {
                if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                        foreach (var item in (Array) e.Data.GetData(DataFormats.FileDrop)) {
                            // Lower-casing lets "Photo.JPG" match ".jpg". A file with no extension
                            // gives an empty string and matches nothing.
                            var extension = Path.GetExtension((string)item).ToLower();
                            switch (extension)
                            {
                                case ".ppt":
                                case ".pptx":
                                case ".sch":
                                case ".jpg":
                                case ".jpeg":
                                case ".png":
                                case ".bmp":
                                case ".gif":
                                case ".wmv":
                                case ".mpg":
                                case ".mpeg":
                                case ".avi":
                                case ".m4v":
                                case ".mp4":
                                case ".divx":
                                    e.Effect = DragDropEffects.Copy;
                                    break;
                            }
                        }
                    }
            }
        }
		
        private void OnScheduleDragDrop(object sender, DragEventArgs e)
        {
		if ( sender == m_scheduleList ) {
			// The drop is processed on a pool thread so the handler returns at once. Every change
			// to the schedule or the UI is marshalled back with Invoke. The dropped file names are
			// copied here, while the drop is still in progress, and the pool thread reads the copy.
			e = new DragEventArgs(new DataObject(DataFormats.FileDrop, e.Data.GetData(DataFormats.FileDrop)), e.KeyState, e.X, e.Y, e.AllowedEffect, e.Effect);
			ThreadPool.QueueUserWorkItem(state =>
				{
					try
					{
						AddItemToScheduleViaDragAndDrop(e);
					}
					catch(Exception ex)
					{
						try {
							this.Invoke(new Action(
														() =>
														{
															// The message names only the first dropped file,
															// whichever file failed.
															string filename = Path.GetFileName(((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString());
															string message = String.Format(Resources.CouldNotAddFileToScheduleMessage, filename);
															string caption = Resources.CouldNotAddFileToScheduleCaption;
															// When the first file is a PowerPoint file, the
															// message about PowerPoint interop is shown instead
															// of the generic one.
															if (filename.EndsWith(".ppt") || filename.EndsWith(".pptx")) {
																message = Resources.PowerPointInteropMissingMessage;
																caption = Resources.PowerPointInteropMissingCaption;
															}
															MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
														}
												)
							);
							Logger.Log(Level.Error, "Failed to add item to schedule.");
							Logger.Log(Level.Debug, "Item could not be added due to exception", ex);
						} catch { /* Exception has been logged, we're unable to show the messagebox so just ignore the exception */ }
					}
				}
				);
			}

		}


        /// <summary>
        /// Runs on the pool thread. Invoke blocks until the UI thread has run each change, so items
        /// are added in the order the files were dropped.
        /// </summary>
        private void AddItemToScheduleViaDragAndDrop(DragEventArgs e)
        {
            var files = e.Data.GetData(DataFormats.FileDrop) as Array;
            if (files != null) {
                List<String> slideshowFiles = null;
                // Each element of the drop array is cast to string. Images are only collected
                // here, while PowerPoint files and videos are added as soon as they are met.
                foreach (string file in files) {
                    switch (Path.GetExtension(file).ToLower()) {
                        case ".ppt":
                        case ".pptx":
                            Invoke(new Action(() => PowerPointHelpers.AddPowerpointToSchedule(file, DataContext)));
                            break;
                        // Opening a schedule ends the whole drop. Files after it are skipped, and
                        // images collected so far are never turned into a slideshow. PowerPoint
                        // files and videos before it were already added to the schedule that was
                        // open then.
                        case ".sch":
                            Invoke(new Action(() => {
                                DoOpenSchedule(file);
                                SetupScheduleBindingSource();
                            }));
                            return;
                        case ".jpg":
                        case ".jpeg":
                        case ".png":
                        case ".bmp":
                        case ".gif":
                            if (slideshowFiles == null)
                                slideshowFiles = new List<string>();
                            slideshowFiles.Add(file);
                            break;
                        case ".wmv":
                        case ".mpg":
                        case ".mpeg":
                        case ".avi":
                        case ".m4v":
                        case ".mp4":
                        case ".divx":
                            Invoke(new Action(() => DataContext.CurrentSchedule.AddItem(new VideoFile(file))));
                            break;
                    }
                }
                // All dropped images become one slideshow. For example, dropping a.jpg, clip.mp4
                // and b.png adds the video first, then one slideshow of a.jpg and b.png through
                // the settings helper.
                if (slideshowFiles != null && slideshowFiles.Count > 0) {
                    Invoke(new Action(() => SlideShowSettingsHelper.GetSlideshowSettings(new Slideshow(slideshowFiles.ToArray()), DataContext)));
                }
            }
        }

        #endregion

        /// <summary>
        /// Turns schedule property names into toolbar states. Each branch reads the current value
        /// from the schedule rather than from the event arguments. Names that are not listed are
        /// ignored.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ItemHasProperties")
			{
				// The context menu is rebuilt from scratch, so it holds either nothing or a single
				// Properties entry. Both the context-menu handler and the Properties button find
				// that entry by its text.
				m_scheduleItemPropertiesButton.Enabled = DataContext.CurrentSchedule.ItemHasProperties;
				// clear current context menus
				ScheduleContextMenu.Items.Clear();
				if (DataContext.CurrentSchedule.ItemHasProperties)
				{
					// add context menu to options schedule list
					ScheduleContextMenu.Items.Add(Resources.PropertiesText);
				}
			}
			else if (e.PropertyName == "UpEnabled")
			{
				m_scheduleUpButton.Enabled = DataContext.CurrentSchedule.UpEnabled;
			}
			else if (e.PropertyName == "DownEnabled")
			{
				m_scheduleDownBtn.Enabled = DataContext.CurrentSchedule.DownEnabled;
			}
			else if (e.PropertyName == "GoLiveEnabled")
			{
				m_scheduleGoLiveBtn.Enabled = DataContext.CurrentSchedule.GoLiveEnabled;
			}
			else if (e.PropertyName == "DeleteEnabled")
			{
				m_scheduleDeleteBtn.Enabled = DataContext.CurrentSchedule.DeleteEnabled;
			}
			else if (e.PropertyName == "SaveEnabled")
			{
				m_scheduleSaveButton.Enabled = DataContext.CurrentSchedule.SaveEnabled;
			}
			else if (e.PropertyName == "HasItems")
			{
				m_schedulePrintBtn.Enabled = DataContext.CurrentSchedule.HasItems;
			}
		}
        #region Printing
        private void DoPrintSchedule() {
            // An empty or missing schedule returns before any print dialog is shown.
            if (DataContext.CurrentSchedule == null || DataContext.CurrentSchedule.Items.Count==0) {
                return; // Nothing to print
            }
            using PrintDialog printDialog = new PrintDialog {
                AllowSelection = false,
                AllowSomePages = false,
                AllowPrintToFile = true,
                ShowNetwork = true,
                UseEXDialog = true
            };
			using PrintDocument printDocument = new PrintDocument();
			// The dialog and the document are disposed when the method ends, so printing has to
			// finish inside Print().
			printDocument.PrintPage += new PrintPageEventHandler(OnPrintPage);
            printDialog.Document = printDocument;
            if (printDialog.ShowDialog() == DialogResult.OK) {
                try {
                    // Any exception from printing is swallowed, so a failed print leaves the
                    // application running with no message.
                    printDocument.Print();
                } catch {
                }
            }
        }
        /// <summary>
        /// Prints the schedule on one page. HasMorePages is never set, so body text that does not
        /// fit is not carried onto another page. The page area inside the margins is split 5%, 90%
        /// and 5%. For example, a margin height of 1000 gives a 50-unit title band, a 900-unit body
        /// starting 50 below the top margin, and a 50-unit footer starting 950 below it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "There is no need to log the exception.  We do not want to close the application")]
        private void OnPrintPage(object sender, PrintPageEventArgs e) {
            var textOptions = new TextOptions {
                HorizontalAlignment = StringAlignment.Center,
                VerticalAlignment = StringAlignment.Near,
                FontColour = Color.Black,
                WrapText = true,
                FontName = SundayWorshipSystem.Options.SongsOptions.TextOptions.FontName
            };
            

            //Header
            var titlePageRect = new RectangleF(
                e.MarginBounds.Left,
                e.MarginBounds.Top,
                e.MarginBounds.Width,
                e.MarginBounds.Height * 0.05f);

            //Body
            var bodyPageRect = new RectangleF(
                e.MarginBounds.Left,
                titlePageRect.Bottom,
                e.MarginBounds.Width,
                e.MarginBounds.Height * 0.9f);

            //Footer
            var footerPageRect = new RectangleF(
                e.MarginBounds.Left,
                bodyPageRect.Bottom,
                e.MarginBounds.Width,
                e.MarginBounds.Height * 0.05f);

            // Title
            textOptions.FontHeight = 75;
            // The same TextOptions object is changed between renders. Each RenderText therefore
            // has to run before the next FontHeight and alignment change, which is the order kept
            // here.
            textOptions.VerticalAlignment = StringAlignment.Center;
            var ttb = new TextToBitmap2(
                e.Graphics,
                textOptions,
                titlePageRect,
                printCopyrightNotice: false);
            ttb.RenderText(
                DataContext.CurrentSchedule.GetPrintableTitle());

            //Body
            textOptions.FontHeight = 5;
            textOptions.VerticalAlignment = StringAlignment.Near;
            var ttbBody = new TextToBitmap2(
                e.Graphics,
                textOptions,
                bodyPageRect, 
                printCopyrightNotice: false);
            ttbBody.RenderText(
                DataContext.CurrentSchedule.GetPrintableText());

            //Footer
            textOptions.FontHeight = 50;
            textOptions.VerticalAlignment = StringAlignment.Center;
            var ttbPageFooter = new TextToBitmap2(
                e.Graphics, 
                textOptions, 
                footerPageRect,
                printCopyrightNotice: false);
            // The footer shows the current date and time in short form, filled into the
            // PrintedOnAt resource format.
            ttbPageFooter.RenderText(
                string.Format(Resources.PrintedOnAt, 
                DateTime.Now.ToShortDateString(), 
                DateTime.Now.ToShortTimeString()));
        }
        #endregion
    }
    #endregion
}
