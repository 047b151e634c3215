namespace Veldeto.RTF
{
    /// <summary>
    /// How to break the page
    /// </summary>
    public enum RtfSectionBreak
    {
        /// <summary>
        /// None is the default value of 0.
        /// </summary>
        None,
        Column,
        Even,
        Odd,
        Page
    }
}
