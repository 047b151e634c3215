/*
 * Lists four alignment values; Left comes first, so it is zero.
 */
namespace Veldeto.RTF
{
    /// <summary>
    /// Alignment
    /// </summary>
    public enum RtfJustification
    {
        Left,
        Right,
        Center,
        Full
    }
}
