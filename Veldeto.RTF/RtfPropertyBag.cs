using System;
using System.Collections.Generic;

namespace Veldeto.RTF
{
    /// <summary>
    /// Represents a collection of properties, which could be a page, a paragraph or a whole
    /// document
    /// </summary>
    public class RtfPropertyBag : IRtfPropertyBag, ICloneable
    {
        /// <summary>
        /// The values of the properties contained in this property bag
        /// </summary>
        private Dictionary<RtfProperties, object> m_values;

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfPropertyBag"/> class.
        /// </summary>
        public RtfPropertyBag()
        {
            m_values = new Dictionary<RtfProperties, object>();
        }

        /// <summary>
        /// Gets the value of a property within the property bag
        /// </summary>
        /// <param name="property">The property whose value to retrieve</param>
        /// <returns>The value of the property, or null if this property bag does not have this property defined</returns>
        public object GetProperty(RtfProperties property)
        {
            object val;
            // A missing key leaves val null, which callers treat as "not set here".
            m_values.TryGetValue(property, out val);
            return val;
        }

        /// <summary>
        /// Gets the value of the property, returning a specified default value if 
        /// the property has not been set
        /// </summary>
        /// <param name="property">The property to retrieve</param>
        /// <param name="defaultValue">The default value</param>
        /// <returns>The value of the property, or the specified default value if the property has not been set</returns>
        public object GetProperty(RtfProperties property, object defaultValue)
        {
            object val = GetProperty(property);
            // A value explicitly stored as null is treated the same as unset and gives the
            // default.
            if (val == null)
            {
                return defaultValue;
            }

            return val;
        }

        /// <summary>
        /// Gets the value of the property in the proper type
        /// </summary>
        /// <typeparam name="T">The type of the parameter</typeparam>
        /// <param name="property">The property to retrieve</param>
        /// <returns>The value of the property, of the specified type, or, if the property is null or the wrong type, the default value for type T</returns>
        public T GetProperty<T>(RtfProperties property)
        {
            object value = GetProperty(property);
            // A type mismatch, for example a boxed long read as int, silently yields default(T).
            if (value == null || !(value is T))
            {
                return default(T);
            }
            return (T)value;
        }

        /// <summary>
        /// Sets the value of a property within the property bag
        /// </summary>
        /// <param name="property">The poperty whose value to set</param>
        /// <param name="value">The value to set</param>
        public void SetProperty(RtfProperties property, object value)
        {
            // if a converter has been specified then use that
            if (RtfDefinitions.Properties.ContainsKey(property) &&
                RtfDefinitions.Properties[property].Converter != null)
            {
                // Where a converter is defined, the converted value is what gets stored and later
                // returned, not the raw parameter.
                m_values[property] = RtfDefinitions.Properties[property].Converter(value);
            }
            else
            {
                m_values[property] = value;
            }

        }

        /// <summary>
        /// Gets a value indicating whether this property bag has a defintion for a specific property
        /// </summary>
        /// <param name="property">The property to check</param>
        /// <returns>True if the property has been set, or false otherwise</returns>
        public bool HasProperty(RtfProperties property)
        {
            return m_values.ContainsKey(property);
        }

        /// <summary>
        /// Clears every property 
        /// </summary>
        public void Clear()
        {
            m_values.Clear();
        }

        /// <summary>
        /// Clones this property bag and all properties within it
        /// </summary>
        /// <returns>A clone of this collection of properties</returns>
        public virtual RtfPropertyBag Clone()
        {
            RtfPropertyBag clone = new RtfPropertyBag();
            CopyProperties(clone);
            return clone;
        }

		/// <summary>
		/// Clones this property bag and all properties within it
		/// </summary>
		/// <returns>A clone of this collection of properties</returns>
		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Copies this property bag's properties into another property bag
		/// </summary>
		/// <param name="target">The property bag that receives the properties</param>
		protected void CopyProperties(RtfPropertyBag target)
        {
            // The target's existing values are discarded, not merged; keys and value references
            // are copied as they are.
            target.m_values = new Dictionary<RtfProperties, object>();
            foreach (KeyValuePair<RtfProperties, object> pair in m_values)
            {
                target.m_values.Add(pair.Key, pair.Value);
            }
        }
    }
}
