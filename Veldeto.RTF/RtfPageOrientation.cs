namespace Veldeto.RTF
{
    /// <summary>
    /// Page orientation
    /// </summary>
    public enum RtfPageOrientation
    {
        /// <summary>
        /// Portrait is the default value of 0.
        /// </summary>
        Portrait,
        Landscape
    }
}
