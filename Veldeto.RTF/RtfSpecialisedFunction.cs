/*
 * ParseSpecialKeyword switches on these; None marks symbols without specialised handling.
 */
namespace Veldeto.RTF
{
    public enum RtfSpecialisedFunction
    {
        None,
        Binary,
        Hexadecimal,
        SkipDestination,
        UnicodeChar,
        UnicodeCharCount
    }
}
