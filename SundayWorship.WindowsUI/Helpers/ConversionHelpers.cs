/*
 * Turns a byte count into a kilobyte, megabyte or gigabyte string using format strings from the
 * resources.
 */
namespace SundayWorship.WindowsUI.Helpers
{
    internal static class ConversionHelpers
    {
        /// <summary>
        /// 1 KB = 1024 bytes, 1 MB = 1048576 bytes, 1 GB = 1073741824 bytes.
        /// </summary>
        /// <remarks>http://www.convertunits.com/from/kb/to/mb</remarks>
        public static string IntToKbMbGb(long size)
        {
            // Anything under 1 MB is shown in KB, even counts under 1 KB or below zero; for
            // example, 512 becomes 0.5 before formatting.
            if (size < 1048576)
            {
                return string.Format(Properties.Resources.KBStringFormat, size / 1024.0);
            }

            if (size < 1073741824)
            {
                return string.Format(Properties.Resources.MBStringFormat, size / 1048576.0);
            }

            // GB is the largest unit, so 2 TB still shows as 2048 GB.
            return string.Format(Properties.Resources.GBStringFormat, size / 1073741824.0);
        }
    }
}
