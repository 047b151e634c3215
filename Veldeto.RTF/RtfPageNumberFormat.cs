using System;

namespace Veldeto.RTF
{
    /// <summary>
    /// The format of page numbers
    /// </summary>
    public enum RtfPageNumberFormat
    {
        /// <summary>
        /// Decimal is the default value of 0.
        /// </summary>
        Decimal,
        UpperCaseRoman,
        LowerCaseRoman,
        UpperCaseLetter,
        LowerCaseLetter
    }
}
