using System;
using System.ComponentModel;
using SundayWorship.Multimedia;
using System.Windows.Forms;

namespace SundayWorship.WindowsUI.Schedules {
    /// <summary>
    ///   # MVVM <see cref="ViewModel.ViewModelBase{TModel}" /> that encapsulates a schedule and provides access to all the operations
    ///   that can be carried out on a schedule.  The control itself is responsible for rendering this on the UI.  ##
    /// </summary>
    public class ScheduleManagerViewModel : ViewModel.ViewModelBase<object> {
        //  The current schedule
        private ScheduleViewModel m_currentScheduleVM;
        /// <summary>
        /// Property name raised after the live item is replaced, so listeners can react to a new
        /// item going live; it must match the name they compare against.
        /// </summary>
        public const string LiveScheduleItemPropertyName = "LiveScheduleItem";

        /// <summary>
        ///   Initializes a new instance of the <see cref="ScheduleManagerViewModel" /> class.
        /// </summary>
        public ScheduleManagerViewModel()
        {
            // Starts with a blank schedule, so a schedule is always present and the event handler
            // is always attached.
            CurrentSchedule = new ScheduleViewModel();
        }

        /// <summary>
        ///   Loads the schedule given a filename
        /// </summary>
        /// <param name="filename"> The filename. </param>
        public void LoadSchedule(string filename)
        {
            CurrentSchedule = new ScheduleViewModel(filename);
        }

        /// <summary>
        ///   Generates a new blank schedule.
        /// </summary>
        public void NewSchedule()
        {
            CurrentSchedule = new ScheduleViewModel();
        }

        /// <summary>
        /// Asks the caller to save the current schedule if it has unsaved changes
        /// </summary>
        public void SaveCurrentSchedule(Func<bool, DialogResult> userQueryCallback, bool confirm)
        {
            // The callback is called only when there are unsaved changes. Its DialogResult is
            // discarded here, so the callback itself has to do any saving.
            if (m_currentScheduleVM != null && m_currentScheduleVM.SaveEnabled) {
                userQueryCallback(confirm);
            }
        }

        /// <summary>
        ///   Gets the title for the schedule.
        /// </summary>
        public string ScheduleTitle
        {
            get
            {
                if (CurrentSchedule == null) {
                    return WindowsUI.Properties.Resources.ScheduleTitleText + " - " + WindowsUI.Properties.Resources.ScheduleUnsavedTitle;
                }
                return WindowsUI.Properties.Resources.ScheduleTitleText + " - " + CurrentSchedule.Title;
            }
        }

        /// <summary>
        ///   The CurrentSchedule property provides the ViewModel for the schedule currently being managed and
        ///   presented.
        /// </summary>
        public ScheduleViewModel CurrentSchedule
        {
            get
            {
                return m_currentScheduleVM;
            }
            set
            {
                // Unhook the old schedule first, so its later change events no longer reach this
                // view model.
                if (m_currentScheduleVM != null) {
                    m_currentScheduleVM.PropertyChanged -= SchedulePropertyChanged;
                }
                // A null value is replaced by a blank schedule, so after construction the field is
                // never null.
                m_currentScheduleVM = value ?? new ScheduleViewModel();
                m_currentScheduleVM.PropertyChanged += SchedulePropertyChanged;
                OnPropertyChanged("CurrentSchedule");
            }
        }

        /// <summary>
        ///   Handles the PropertyChanged event.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="PropertyChangedEventArgs" /> instance containing the event data. </param>
        private void SchedulePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the selection change is passed on. Other property changes on the schedule are
            // not raised again here.
            switch (e.PropertyName) {
            case "SelectedItem":
                OnPropertyChanged("SelectedItem");
                break;
            }
        }

        public void MakeSelectedItemLive()
        {
            // -1 means nothing is selected, including an empty list. The cast uses 'as', so an
            // entry that is not an IContentItem makes the live item null.
            if (m_currentScheduleVM.SelectedIndex >= 0) {
                SundayWorshipSystem.CurrentLiveItem = CurrentSchedule.Items[CurrentSchedule.SelectedIndex] as IContentItem;
                OnPropertyChanged(LiveScheduleItemPropertyName);
            }
        }
    }
}
