using System;

namespace Veldeto.RTF
{
    /// <summary>
    /// This object handles reading of aspects of the document that will be
    /// discarded. If any errors lie within an invalid group, the parsing
    /// must not stop. Thus, the RtfNullDestination provides the exact same interface
    /// as RtfDocument but does not store any information.
    /// </summary>
    public class RtfNullDestination : RtfDestination
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RtfNullDestination"/> class.
        /// </summary>
        /// <param name="parent">The parent destination</param>
        public RtfNullDestination(IRtfDestination parent)
            : base(parent, "*")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfNullDestination"/> class.
        /// </summary>
        /// <param name="parent">The parent destination</param>
        /// <param name="name">The name of the group</param>
        public RtfNullDestination(IRtfDestination parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// Gets a property from the destination
        /// </summary>
        /// <param name="property">The property to get</param>
        /// <returns>The value of the property, or null if it does not exist</returns>
        public override object GetProperty(RtfProperties property)
        {
            // Always null, so lookups routed here find nothing set; SetProperty below discards
            // every value.
            return null;
        }

        /// <summary>
        /// Sets a property in the destination
        /// </summary>
        /// <param name="property">The property to set</param>
        /// <param name="type">The type of property</param>
        /// <param name="value">The value to set. Pass the value of the property definition's "Parameter" if the property's Action is SetToOne. Pass true or false for a toggle property. Pass double for a double parameter</param>
        public override void SetProperty(RtfProperties property, RtfPropertyType type, object value)
        {
        }
    }
}
