/*
 * Wraps one DirectShow video input device. It copies the device's name and path, and binds its
 * moniker to an IBaseFilter once, at construction.
 */
using System;
using DirectShowLib;

namespace SundayWorship.DirectX
{
    public class VideoCaptureDevice
    {
        internal VideoCaptureDevice(DsDevice captureDevice)
        {
            Device = captureDevice;
            Name = captureDevice.Name;
            DevicePath = captureDevice.DevicePath;

            // BindToObject is asked for the IBaseFilter interface by its COM GUID, and the
            // resulting object is cast to that interface.
            Guid baseFilterID = typeof(IBaseFilter).GUID;
            object source;
            captureDevice.Mon.BindToObject(null, null, ref baseFilterID, out source);
            Filter = (IBaseFilter)source;
        }

        public string Name { get; private set; }

        public string DevicePath { get; private set; }

        public IBaseFilter Filter { get; private set; }

        internal DsDevice Device { get; private set; }
    }
}
