using System;

namespace Veldeto.RTF
{
    /// <summary>
    /// A property bag holds properties. For a character bag they would all apply to runs of characters. 
    /// For a paragraph they would apply to an entire paragraph.
    /// </summary>
    public interface IRtfPropertyBag : ICloneable
    {
        /// <summary>
        /// Get a property
        /// </summary>
        object GetProperty(RtfProperties property);

        /// <summary>
        /// Set a property value
        /// </summary>
        void SetProperty(RtfProperties property, object value);

        /// <summary>
        /// Return true if the property has been set, on
        /// this bag, false otherwise
        /// </summary>
        bool HasProperty(RtfProperties property);

        /// <summary>
        /// Reset all properties back to default - i.e. they are not set
        /// </summary>
        void Clear();
    }
}
