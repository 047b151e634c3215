namespace Veldeto.RTF
{
    using System;

    /// <summary>
    /// Represents a argument class that contains the changed property and its value
    /// </summary>
    public class RtfPropertyChangedEventArgs: EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the RtfPropertyChangedEventArgs class.
        /// </summary>
        /// <param name="property">The type of property that was changed</param>
        /// <param name="value">The value of the property</param>
        public RtfPropertyChangedEventArgs(RtfProperties property, object value)
        {
            // Value holds the value as given, with no conversion applied here.
            Property = property;
            Value = value;
        }

        /// <summary>
        /// Gets a value indicating exactly what type of property this even represents
        /// </summary>
        public RtfProperties Property { get; private set; }

        /// <summary>
        /// Gets the value of the property being set
        /// </summary>
        public object Value { get; private set; }
    }
}
