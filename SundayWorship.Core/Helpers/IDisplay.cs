using System;

namespace SundayWorship.Helpers
{
    /// <summary>
    /// A screen that the projector view can be shown on; one at a time is selected.
    /// </summary>
    public interface IDisplay
    {
        bool Selected { get; set; }

        event EventHandler SelectedChanged;
    }
}
