using System.Windows.Forms;
using SundayWorship.WindowsUI.CustomControls;

namespace SundayWorship.WindowsUI.Schedules {
    /// <summary>
    ///   A user control that holds the schedule manager and allows schedules to be managed
    /// </summary>
    public class ScheduleManagerUserControl : UserControlWithDataContext<ScheduleManagerViewModel> { }
}
