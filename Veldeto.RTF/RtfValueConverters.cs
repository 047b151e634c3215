namespace Veldeto.RTF
{
    /// <summary>
    /// A class to handle converting all raw RTF values (which are mostly ints) to some "real" type
    /// </summary>
    public class RtfValueConverters
    {
        /// <summary>
        /// Only a boxed int equal to 1 gives true. Any other value, null or a non-int gives false.
        /// </summary>
        public static object ConvertToBool(object value)
        {
            if (value is int)
            {
                return (int)value == 1;
            }

            return false;
        }
    }
}
