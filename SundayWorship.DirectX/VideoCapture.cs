using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DirectShowLib;
using SundayWorship.DirectX.Helpers;

namespace SundayWorship.DirectX
{
    /// <summary>
    /// Shows a live capture device inside a control. Play builds a new filter graph on every call,
    /// and Stop releases it.
    /// </summary>
    public class VideoCapture : IDisposable
    {
        private IGraphBuilder m_graphBuilder;
        private IBaseFilter m_vmr9Filter;
        private IMediaControl m_mediaControl;
        private IMediaEventEx m_mediaEventEx;
        private IVideoWindow m_videoWindow;
        private ICaptureGraphBuilder2 m_captureGraphBuilder;
        private Control m_control;
        private string m_deviceName;
        private VideoCaptureDevice m_device;

        /// <summary>
        /// Returns list of active video input devices in the system
        /// </summary>
        public static List<VideoCaptureDevice> FindCaptureDevices()
        {
            List<VideoCaptureDevice> captureDevices = new List<VideoCaptureDevice>();

            DsDevice[] devicesOfCat = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
            for (int i = 0; i < devicesOfCat.Length; i++)
            {
                // The VideoCaptureDevice constructor throws when the device cannot be bound to a
                // filter. Such devices are left out, so the list can be empty.
                try
                {
                    VideoCaptureDevice device = new VideoCaptureDevice(devicesOfCat[i]);

                    // Add the filter
                    captureDevices.Add(device);
                }
                catch
                {
                    // Skip this device since it's not a capture filter
                }
            }

            return captureDevices;
        }

        /// <summary>
        /// Finds a capture device based on its unique name
        /// </summary>
        public static VideoCaptureDevice GetCaptureDevice(string deviceName)
        {
            // Matches the device's Name exactly (ordinal, case-sensitive). The first match wins
            // when two devices share a name, and null means no match.
            DsDevice[] devicesOfCat = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
            for (int i = 0; i < devicesOfCat.Length; i++)
            {
                if (devicesOfCat[i].Name == deviceName)
                {
                    return new VideoCaptureDevice(devicesOfCat[i]);
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a capture of the named device that will be displayed inside the given control
        /// </summary>
        public VideoCapture(Control control, string deviceName)
        {
            // Nothing is built here; the graph and the device are created in Play.
            m_control = control;
            m_deviceName = deviceName;
        }

        /// <summary>
        /// Start playing a video
        /// </summary>
        public bool Play()
        {
            // The renderer must be in the graph before RenderStream so the preview pin connects to
            // it. If m_vmr9Filter is null, RenderStream picks a default renderer. Any failure
            // tears down what was built and returns false instead of throwing.
            try
            {
                //setup interfaces required for this task
                SetUpInterfaces();
                
                //sets the filter that will hold our frames
                DsError.ThrowExceptionForHR(m_captureGraphBuilder.SetFiltergraph(m_graphBuilder));

                //now create the actual video capture device
                m_device = GetCaptureDevice(m_deviceName);
                if (m_device == null)
                {
                    throw new InvalidOperationException("No video capture device exists with that name");
                }

                //add video capture device filter to the graph
                DsError.ThrowExceptionForHR(m_graphBuilder.AddFilter(m_device.Filter, "Video Capture"));

                //next setup the VMR9 renderer which will actually display our capture filter output to the screen
                SetupVMR9Rendering();

                //connect all the filters together and join the video and audio (if any) pins together
                DsError.ThrowExceptionForHR(m_captureGraphBuilder.RenderStream(PinCategory.Preview, DirectShowLib.MediaType.Video, m_device.Filter, null, m_vmr9Filter));

                //release the capture device as we have no more need for it
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_device.Filter);

                //setup the video window to display on our form
                SetupVideoWindow();

                //listen for changes to the owner control
                m_control.SizeChanged += new EventHandler(OnControlSizeChanged);

                //start the playback
                DsError.ThrowExceptionForHR(m_mediaControl.Run());

                return true;
            }
            catch
            {
                // Interfaces may be partly created or null here; Stop and CloseInterfaces check
                // each one for null.
                Stop();
                return false;
            }
        }

        /// <summary>
        /// Stops the capture graph and resets the necessary interfaces
        /// </summary>
        public void Stop()
        {
            // Null when Play never ran or has already stopped; CloseInterfaces is still called and
            // then does nothing.
            if (m_mediaControl != null)
            {
                m_mediaControl.Stop();
                m_mediaControl.StopWhenReady();
            }

            if (m_control != null)
            {
                m_control.SizeChanged -= new EventHandler(OnControlSizeChanged);
            }

            CloseInterfaces();
        }

        /// <summary>
        /// Stops the capture graph and resets the interfaces
        /// </summary>
        public void Dispose()
        {
            CloseInterfaces();

            // Removing a newly created delegate works because delegates compare equal by target
            // and method.
            if (m_control != null)
            {
                m_control.SizeChanged -= new EventHandler(OnControlSizeChanged);
            }

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Initialises all the necessary graph building interfaces
        /// </summary>
        private void SetUpInterfaces()
        {
            // The control, event and window interfaces below are the same COM object as the graph,
            // reached through casts. Only the capture graph builder is a separate object.
            m_graphBuilder = (IGraphBuilder) new FilterGraph();
            m_captureGraphBuilder = (ICaptureGraphBuilder2) new CaptureGraphBuilder2();
            m_mediaControl = (IMediaControl) m_graphBuilder;
            m_videoWindow = (IVideoWindow) m_graphBuilder;
            m_mediaEventEx = (IMediaEventEx) m_graphBuilder;
        }

        /// <summary>
        /// Closes all the filter graph interfaces
        /// </summary>
        private void CloseInterfaces()
        {
            if (m_mediaControl != null)
            {
                m_mediaControl.StopWhenReady();
            }

            // The notification target is cleared before release, so the graph posts no message
            // after teardown.
            if (m_mediaEventEx != null)
            {
                m_mediaEventEx.SetNotifyWindow(IntPtr.Zero, VideoEventsControl.WMGraphNotify, IntPtr.Zero);
            }

            // The video window is hidden and detached from the control before the graph is
            // released, so it does not stay drawn over the control.
            if (m_videoWindow != null)
            {
                m_videoWindow.put_Visible(OABool.False);
                m_videoWindow.put_Owner(IntPtr.Zero);
            }

            if (m_mediaControl != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_mediaControl);
                m_mediaControl = null;
            }

            if (m_mediaEventEx != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_mediaEventEx);
                m_mediaEventEx = null;
            }

            if (m_videoWindow != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_videoWindow);
                m_videoWindow = null;
            }

            if (m_vmr9Filter != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_vmr9Filter);
                m_vmr9Filter = null;
            }

            if (m_graphBuilder != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_graphBuilder);
                m_graphBuilder = null;
            }

            if (m_captureGraphBuilder != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_captureGraphBuilder);
                m_captureGraphBuilder = null;
            }
        }

        /// <summary>
        /// Setup the video window our the owner control
        /// </summary>
        private void SetupVideoWindow()
        {
            // SetWindowPosition works in the owner's client area, so the owner is set before the
            // style and size.
            DsError.ThrowExceptionForHR(m_videoWindow.put_Owner(m_control.Handle));
            DsError.ThrowExceptionForHR(m_videoWindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipChildren));

            ResizeVideoWindow();

            DsError.ThrowExceptionForHR(m_videoWindow.put_Visible(DirectShowLib.OABool.True));
        }

        /// <summary>
        /// Can fire after Stop has released the window; ResizeVideoWindow ignores that case.
        /// </summary>
        private void OnControlSizeChanged(object sender, EventArgs e)
        {
            if (!(sender is Control))
                return;

            ResizeVideoWindow();
        }

        /// <summary>
        /// Resize the current video window to match its parent control's size
        /// </summary>
        private void ResizeVideoWindow()
        {
            if (m_videoWindow != null)
            {
                //resize the video to match its parent control
                m_videoWindow.SetWindowPosition(0, 0, m_control.Width, m_control.Height); 
            }
        }

        /// <summary>
        /// Adds a VMR-9 video renderer to the filter graph
        /// </summary>
        private void SetupVMR9Rendering()
        {
            // A failure here is swallowed and leaves m_vmr9Filter null. RenderStream then falls
            // back to a default renderer, so preview still works without letterboxing.
            try
            {
                m_vmr9Filter = new VideoMixingRenderer9() as IBaseFilter;
                // One input stream is enough for a single preview. LetterBox keeps the source
                // aspect ratio inside the control and fills the rest with bars.
                DsError.ThrowExceptionForHR(((IVMRFilterConfig9)m_vmr9Filter).SetNumberOfStreams(1));
                DsError.ThrowExceptionForHR(((IVMRAspectRatioControl9)m_vmr9Filter).SetAspectRatioMode(VMRAspectRatioMode.LetterBox));
                DsError.ThrowExceptionForHR(m_graphBuilder.AddFilter(m_vmr9Filter, "Video Mixing Renderer 9"));
            }
            catch (Exception)
            {
                if (m_vmr9Filter != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_vmr9Filter);
                    m_vmr9Filter = null;
                }
            }
        }
    }
}
