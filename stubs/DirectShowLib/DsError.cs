// Stand-in for DirectShow's HRESULT helpers.
using System.Runtime.InteropServices;

namespace DirectShowLib
{
    public static class DsError
    {
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0)
                throw new COMException($"DirectShow call failed (HRESULT 0x{hr:X8})", hr);
        }
    }

    /// <summary>
    /// A position in 100-nanosecond units.
    /// </summary>
    public class DsLong
    {
        public DsLong(long value)
        {
            Value = value;
        }

        public long Value { get; private set; }
    }
}
