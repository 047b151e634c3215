/*
 * Holds content items in a BindingList for data binding, copying each into its own list at
 * construction, so later changes to the source list don't show here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SundayWorship.WindowsUI.Schedules
{
    public class ScheduleBindingList : BindingList<IContentItem>
    {
        public ScheduleBindingList(IList<IContentItem> items)
        {
            // A null list throws; an empty one gives an empty binding list.
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            // Add items to the binding list.
            foreach (var item in items)
            {
                Add(item);
            }
        }

        protected override bool SupportsSearchingCore => true;
    }
}
