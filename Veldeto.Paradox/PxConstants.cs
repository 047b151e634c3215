namespace Veldeto.Paradox
{
    /// <summary>
    /// Constant values found in the Paradox files
    /// </summary>
    static class PxConstants
    {
        /// <summary>
        /// Two table name sizes exist; TableNameSizeV7 is the one paired with Version7.
        /// </summary>
        public static int Version7 = 268;
        public static int TableNameSize = 79;
        public static int TableNameSizeV7 = 261;
    }
}
