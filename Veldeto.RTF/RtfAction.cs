using System;

namespace Veldeto.RTF
{ 
    /// <summary>
    /// The types of action caused by encountering a keyword
    /// </summary>
    public enum RtfAction
    {
        /// <summary>
        /// Specialised entries may have no property bag.
        /// </summary>
        Specialised,
        Byte,
        Word
    }
}
