// Stand-in for DirectShow's device enumeration: this machine has no capture device, so no
// category lists any.
using System;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
    public class DsDevice
    {
        public DsDevice(IMoniker moniker, string name, string devicePath)
        {
            Mon = moniker;
            Name = name;
            DevicePath = devicePath;
        }

        public IMoniker Mon { get; private set; }

        public string Name { get; private set; }

        public string DevicePath { get; private set; }

        /// <summary>
        /// Gives an empty array for every category, where DirectShowLib asks the system device
        /// enumerator for that category's devices.
        /// </summary>
        public static DsDevice[] GetDevicesOfCat(Guid category)
        {
            return new DsDevice[0];
        }
    }

    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860bb310-5d01-11d0-bd3b-00a0c911ce86");
    }

    public static class PinCategory
    {
        public static readonly Guid Preview = new Guid("fb6c4282-0353-11d1-905f-0000c0cc16ba");
    }

    public static class MediaType
    {
        public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00aa00389b71");
    }
}
