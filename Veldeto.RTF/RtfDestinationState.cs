namespace Veldeto.RTF
{
    /// <summary>
    /// What to do with the data
    /// </summary>
    public enum RtfDestinationState
    {
        Normal,  
        /// <summary>
        /// Text and properties are discarded until the group closes.
        /// </summary>
        Skip
    }
}
