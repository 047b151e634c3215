using System.Collections.Generic;
using System.Linq;

namespace Veldeto.RTF
{
    /// <summary>
    /// A node in the document tree that receives text and properties while parsing.
    /// </summary>
    public interface IRtfDestination
    {
        /// <summary>
        /// The destination name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Finds a child destination based on a symbol from RtfSymbols
        /// </summary>
        IRtfDestination ChangeDestination(RtfSymbol symbol);

        /// <summary>
        /// Find the root destination
        /// </summary>
        IRtfDestination Root { get; }

        /// <summary>
        /// Find the parent destination
        /// </summary>
        IRtfDestination Parent { get; }

        /// <summary>
        /// All destinations owned by this destination
        /// </summary>
        List<IRtfDestination> Children { get; }

        /// <summary>
        /// Find a destination by name
        /// </summary>
        IRtfDestination FindDestination(string name);

        /// <summary>
        /// Get a property (or null if not found)
        /// </summary>
        object GetProperty(RtfProperties property);

        /// <summary>
        /// Set a property
        /// </summary>
        void SetProperty(RtfProperties property, RtfPropertyType type, object value);

        /// <summary>
        /// Write a character to the current destination
        /// </summary>
        void WriteChar(char ch);

        /// <summary>
        /// The plain text held by this destination
        /// </summary>
        string PlainText { get; }

        /// <summary>
        /// Get/Set current state (when parsing a document)
        /// </summary>
        RtfDestinationState CurrentState { get; set; }

        /// <summary>
        /// Clone this destination, returning a new destination
        /// </summary>
        T Clone<T>(IRtfDestination parent) where T : IRtfDestination;
    }
}
