// Stand-in for DirectShow (the Windows media graph) as SundayWorship.DirectX calls it. DirectShow,
// its renderers and capture devices are host parts that this machine lacks, so this plain
// stand-in only keeps the state the calls give it and renders nothing.
using System;

namespace DirectShowLib
{
    public interface IBaseFilter
    {
    }

    public interface IGraphBuilder
    {
        int AddFilter(IBaseFilter filter, string name);

        int RenderFile(string file, string playList);
    }

    public interface ICaptureGraphBuilder2
    {
        int SetFiltergraph(IGraphBuilder graph);

        int RenderStream(Guid pinCategory, Guid mediaType, object source, IBaseFilter compressor, IBaseFilter renderer);
    }

    public interface IMediaControl
    {
        int Run();

        int Pause();

        int Stop();

        int StopWhenReady();
    }

    public interface IMediaEventEx
    {
        int SetNotifyWindow(IntPtr window, int message, IntPtr instanceData);

        int GetEvent(out EventCode code, out IntPtr param1, out IntPtr param2, int timeout);

        int FreeEventParams(EventCode code, IntPtr param1, IntPtr param2);
    }

    public interface IVideoWindow
    {
        int put_Owner(IntPtr owner);

        int put_WindowStyle(WindowStyle style);

        int put_Visible(OABool visible);

        int get_Visible(out OABool visible);

        int SetWindowPosition(int left, int top, int width, int height);
    }

    public interface IBasicAudio
    {
        int put_Volume(int volume);

        int get_Volume(out int volume);
    }

    /// <summary>
    /// Declared with no members here, unlike DirectShowLib, where IBasicVideo and IMediaPosition
    /// carry many.
    /// </summary>
    public interface IBasicVideo
    {
    }

    public interface IMediaPosition
    {
    }

    public interface IMediaSeeking
    {
        int SetPositions(DsLong current, AMSeekingSeekingFlags currentFlags, DsLong stop, AMSeekingSeekingFlags stopFlags);

        int GetCurrentPosition(out long position);

        int GetDuration(out long duration);
    }

    public interface IVideoFrameStep
    {
        int CanStep(int multiple, object stepObject);
    }

    public interface IVMRFilterConfig9
    {
        int SetNumberOfStreams(int streams);
    }

    public interface IVMRAspectRatioControl9
    {
        int SetAspectRatioMode(VMRAspectRatioMode mode);
    }

    public enum OABool
    {
        False = 0,
        True = -1
    }

    [Flags]
    public enum WindowStyle
    {
        ClipSiblings = 0x04000000,
        ClipChildren = 0x02000000,
        Child = 0x40000000
    }

    /// <summary>
    /// Only the completion code is listed; DirectShow defines many more event codes.
    /// </summary>
    public enum EventCode
    {
        Complete = 0x01
    }

    /// <summary>
    /// Relative positioning and the other DirectShow seeking flags are left out.
    /// </summary>
    [Flags]
    public enum AMSeekingSeekingFlags
    {
        NoPositioning = 0,
        AbsolutePositioning = 1
    }

    public enum VMRAspectRatioMode
    {
        None = 0,
        LetterBox = 1
    }
}
