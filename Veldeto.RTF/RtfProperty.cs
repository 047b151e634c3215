using System;

namespace Veldeto.RTF
{
    /// <summary>
    /// Represents a single RTF property
    /// </summary>
    public class RtfProperty
    {
        /// <summary>
        /// Gets or sets this properties action that is performed
        /// </summary>
        public RtfAction Action { get; set; }

        /// <summary>
        /// Gets or sets the type of this property
        /// </summary>
        public RtfPropertyType Type { get; set; }

        /// <summary>
        /// Gets or sets a function that converts the value of a property to a valid 
        /// format. For example, a font size is represented in the RTF as points * 2,
        /// but we want to send a property changed even to the .NET system with points
        /// and fraction of points
        /// </summary>
        public Func<object, object> Converter { get; set; }
    }
}
