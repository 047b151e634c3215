using System;
using System.Windows.Forms;
using SundayWorship.Multimedia;
using System.Text;
using System.IO;

namespace SundayWorship.WindowsUI.Schedules {
    /// <summary>
    ///  # MVVM ViewModel providing access to the schedule information.  ##
    /// </summary>
    public class ScheduleViewModel : ViewModel.ViewModelBase<Schedule> {
        //  Reference to the current schedule
        private Schedule m_schedule;

        private BindingSource m_scheduleItemsDataSource;
        private int m_selectedIndex;
        private bool m_saveEnabled = false;

        /// <summary>
        ///   Initializes a new instance of the <see cref="ScheduleViewModel" /> class.
        /// </summary>
        public ScheduleViewModel()
        {
            m_schedule = new Schedule();
            InitialiseItemsDataSource();
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="ScheduleViewModel" /> class.
        /// </summary>
        /// <param name="filename">The filename.</param>
        public ScheduleViewModel(string filename)
        {
            m_schedule = Schedule.Load(filename);
            // This runs before the binding source exists. The getter returns -1 while Items is
            // null, so only the stored value is reset here.
            SelectedIndex = -1;
            InitialiseItemsDataSource();
        }

        /// <summary>
        ///   Saves the current schedule.
        /// </summary>
        /// <param name="filename">The filename.</param>
        public void Save(string filename)
        {
            // An empty schedule is never written, and SaveEnabled keeps its value in that case.
            // Title is raised again because it reads the schedule's filename.
            if (m_schedule != null && m_schedule.Items.Count > 0) {
                m_schedule.Save(filename);
                SaveEnabled = false;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        ///   Gets the title of the schedule.
        /// </summary>
        public string Title
        {
            get
            {
                if (m_schedule == null) {
                    return Properties.Resources.ScheduleUnsavedTitle;
                }
                return m_schedule.Filename;
            }
        }

        /// <summary>
        ///   Does the schedule have unsaved changes?
        /// </summary>
        public bool HasChanged
        {
            get { return m_schedule.HasChanged; }
        }

        /// <summary>
        ///   Adds the new item to the end of the list of Content Items in the schedule.
        /// </summary>
        /// <param name="item">The item.</param>
        public void AddItem(IContentItem item)
        {
            // The schedule list and the binding source must stay in the same order, because one
            // selected index is used for both.
            m_schedule.Items.Add(item);
            Items.List.Add(item);
            SaveEnabled = true;
            // Selecting the new last item also makes it the preview item.
            SelectedIndex = Items.Count - 1;
        }

        /// <summary>
        ///   Deletes the currently selected item.
        /// </summary>
        public void DeleteSelectedItem()
        {
            if (this.SelectedIndex < 0) {
                return;
            }

            m_schedule.Items.RemoveAt(this.SelectedIndex);
            Items.RemoveAt(SelectedIndex);
            SaveEnabled = true;
            // After the last item is removed the one before it is selected.
            SelectedIndex = Math.Min(m_selectedIndex, Items.Count - 1);
        }

        /// <summary>
        ///   Moves the selected item up in the list.
        /// </summary>
        public void MoveSelectedItemUp()
        {
            // Index 0 cannot move up, and this guard also covers -1.
            if (this.SelectedIndex <= 0) {
                return;
            }

            // get the item description and move it in the collections
            IContentItem item = SelectedItem;
            int indx = SelectedIndex;
            // Remove, then insert one slot earlier. For example, the item at 3 moves to 2 and the
            // item that was at 2 shifts to 3.
            m_schedule.Items.RemoveAt(indx);
            m_schedule.Items.Insert(indx - 1, item);
            Items.RemoveAt(indx);
            Items.List.Insert(indx - 1, item);
            SelectedIndex = indx - 1;
            SaveEnabled = true;
        }

        /// <summary>
        ///   Moves the selected item down.
        /// </summary>
        public void MoveSelectedItemDown()
        {
            // The last item cannot move down. With 5 items, index 4 returns here, as does -1.
            if (this.SelectedIndex < 0 || this.SelectedIndex >= Items.Count - 1) {
                return;
            }

            // get the item and remove it from both collections
            IContentItem item = SelectedItem;
            int indx = SelectedIndex;
            // After the removal, inserting at indx + 1 puts the item one past its old slot. For
            // example, the item at 1 moves to 2.
            m_schedule.Items.RemoveAt(indx);
            // add it at the new location
            m_schedule.Items.Insert(indx + 1, item);
            Items.SuspendBinding();
            Items.RemoveAt(indx);

            // add it at the new location
            Items.List.Insert(indx + 1, item);
            Items.ResumeBinding();
            SelectedIndex = indx + 1;
            SaveEnabled = true;
        }

        /// <summary>
        ///   Gets the selected item.
        /// </summary>
        public IContentItem SelectedItem
        {
            get
            {
                // Bounds are checked against the schedule's own list, so out-of-range or negative
                // indexes give null instead of throwing.
                if (m_schedule == null || SelectedIndex < 0 || SelectedIndex >= m_schedule.Items.Count) {
                    return null;
                }
                return m_schedule.Items[SelectedIndex];
            }
        }

        /// <summary>
        ///   Gets or sets the index of the selected item in the Collection.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                // An empty or missing list reports -1, whatever value is stored.
                if (Items == null || Items.Count <= 0) {
                    return -1;
                }
                return m_selectedIndex;
            }
            set
            {
                // The value is stored without a range check. AllChanged always runs, but the
                // preview item and the SelectedIndex notification are only updated for an index
                // inside the list.
                m_selectedIndex = value;
                AllChanged();

                if ((m_selectedIndex >= 0) && (m_selectedIndex < m_schedule.Items.Count)) {
                    SundayWorshipSystem.CurrentPreviewItem = m_schedule.Items[m_selectedIndex];
                    OnPropertyChanged("SelectedIndex");
                }
            }
        }

        /// <summary>
        ///   Gets the items.  The items are maintained as a .NET binding list rather than a generic
        ///   list to provide easier integration with the UI.
        /// </summary>
        public BindingSource Items
        {
            get
            {
                return m_scheduleItemsDataSource;
            }
        }

        /// <summary>
        ///   Does the selected item have any properties?
        /// </summary>
        public bool ItemHasProperties
        {
            get
            {
                // Only slideshows and PowerPoint shows count as having properties to edit.
                return SelectedItem != null && (SelectedItem is Slideshow || SelectedItem is PowerPointShowManager);
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether this <see cref="ScheduleViewModel" /> is save enabled.
        /// </summary>
        /// <value> <c>true</c> if save enabled; otherwise, <c>false</c> . </value>
        public bool SaveEnabled
        {
            get
            {
                return m_saveEnabled;
            }
            set
            {
                m_saveEnabled = value;
                OnPropertyChanged("SaveEnabled");
            }
        }

        /// <summary>
        ///   Gets a value indicating whether move Up is enabled.
        /// </summary>
        public bool UpEnabled
        {
            get
            {
                // The enable flags read the field rather than the SelectedIndex getter, so they do
                // not get the -1 the getter returns for an empty list.
                return (m_selectedIndex > 0);
            }
        }

        /// <summary>
        ///   Gets a value indicating whether move Down is enabled.
        /// </summary>
        public bool DownEnabled
        {
            get
            {
                return (m_selectedIndex >= 0 && m_selectedIndex < m_scheduleItemsDataSource.Count - 1);
            }
        }

        /// <summary>
        ///   Gets a value indicating whether delete is enabled.
        /// </summary>
        public bool DeleteEnabled
        {
            get
            {
                return (m_selectedIndex >= 0);
            }
        }

        /// <summary>
        ///   Gets a value indicating whether going live is enabled.
        /// </summary>
        public bool GoLiveEnabled
        {
            get
            {
                return (m_selectedIndex >= 0);
            }
        }

        /// <summary>
        /// Returns whether the schedule has any items
        /// </summary>
        public bool HasItems
        {
            get
            {
                return Items != null && Items.Count > 0;
            }
        }

        /// <summary>
        ///   Initialises the items data source.
        /// </summary>
        private void InitialiseItemsDataSource()
        {
            m_scheduleItemsDataSource = new BindingSource();
            // The binding list wraps the schedule's own item list, and the selection is cleared
            // each time the source is rebuilt.
            m_scheduleItemsDataSource.DataSource = new ScheduleBindingList(m_schedule.Items);
            SelectedIndex = -1;
            AllChanged();
        }

        /// <summary>
        ///   Notify the view that all the properties are changed.
        /// </summary>
        private void AllChanged()
        {
            OnPropertyChanged("SelectedItem");
            OnPropertyChanged("SelectedIndex");
            OnPropertyChanged("ItemHasProperties");
            OnPropertyChanged("UpEnabled");
            OnPropertyChanged("DownEnabled");
            OnPropertyChanged("DeleteEnabled");
            OnPropertyChanged("GoLiveEnabled");
            OnPropertyChanged("ItemHasProperties");
            OnPropertyChanged("HasItems");
        }

        /// <summary>
        /// Gets the title for the printed copy (based on the title of the current schedule i.e. the file name without path)
        /// </summary>
        /// <returns></returns>
        public string GetPrintableTitle()
        {
            if (!string.IsNullOrEmpty(Title)) {
                string shortTitle = Path.GetFileNameWithoutExtension(Title);
                // Drops the path and extension and capitalises the first letter. For example,
                // "evening.sch" gives "Evening".
                return char.ToUpper(shortTitle[0]) + shortTitle.Substring(1);
            }
            return Properties.Resources.Untitled;
        }

        /// <summary>
        /// Gets the list of items that will be printed.
        /// </summary>
        /// <returns></returns>
        public string GetPrintableText()
        {
            StringBuilder sb = new StringBuilder();
            // Starts with a blank line and puts a blank line before each entry. Entries are
            // numbered from 1, as in "1 - Name".
            sb.AppendLine();
            for (int i = 0; i < Items.Count; i++) {
                sb.AppendLine();
                sb.AppendLine(string.Format("{0} - {1}", i + 1, ((IContentItem)Items[i]).Name));
            }
            return sb.ToString();
        }
    }
}
