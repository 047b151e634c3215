/*
 * Event data pairing an integer value with the colour component it belongs to; the constructor
 * sets both, and both can be changed afterwards.
 */
namespace SundayWorship.WindowsUI.CustomControls
{
    using System;

    public sealed class ColourComponentChangedEventArgs : EventArgs
    {
        public ColourComponentChangedEventArgs(
            int value,
            ColourComponent component)
        {
            Value = value;
            Component = component;
        }

        public int Value { get; set; }

        public ColourComponent Component { get; set; }
    }
}
