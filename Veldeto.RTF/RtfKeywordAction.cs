/*
 * TranslateKeyword switches on these, with unmatched values throwing BadTable.
 */
namespace Veldeto.RTF
{
    public enum RtfKeywordAction
    {
        Character,
        Destination,
        Property,
        Specialised
    }
}
