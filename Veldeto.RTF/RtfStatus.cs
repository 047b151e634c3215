namespace Veldeto.RTF
{
    /// <summary>
    /// An enum describing the status of a document parse
    /// </summary>
    public enum RtfStatus
    { 
        /// <summary>
        /// Values other than OK are carried by RtfException.
        /// </summary>
        OK,
        StackUnderflow,
        StackOverflow,
        UnmatchedBrace,
        InvalidHex,
        BadTable,
        Assertion,
        EndOfFile,
        InvalidKeyword,
        InvalidParam
    }
}
