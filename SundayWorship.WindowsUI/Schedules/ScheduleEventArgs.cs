/*
 * Event data carrying a schedule plus an integer for its selected item, which stays zero unless
 * set.
 */
using System;

namespace SundayWorship.WindowsUI.Schedules
{
    public sealed class ScheduleEventArgs : EventArgs
    {
        public ScheduleEventArgs(Schedule schedule)
        {
            Schedule = schedule;
        }

        public Schedule Schedule { get; set; }

        public int SelectedScheduleItem { get; set; }
    }
}
