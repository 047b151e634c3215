namespace Veldeto.RTF
{
    /// <summary>
    /// Internal parser states
    /// </summary>
    internal enum RtfInternalState
    {
        Normal,
        Binary,
        Hexadecimal,
        BeginSkipAnsiAfterUnicode,
        SkipAnsiAfterUnicode
    }
}
