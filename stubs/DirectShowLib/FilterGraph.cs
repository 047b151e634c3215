// Stand-in for DirectShow's filter graph, renderers and capture graph builder. The graph keeps the
// state its calls set (running, paused or stopped; position; volume; owner window and visibility)
// and renders nothing: no picture or sound comes out, and no event is queued.
using System;
using System.Collections.Generic;
using System.IO;

namespace DirectShowLib
{
    public class FilterGraph : IGraphBuilder, IMediaControl, IMediaEventEx, IVideoWindow, IBasicAudio, IBasicVideo,
        IMediaSeeking, IMediaPosition, IVideoFrameStep
    {
        private const int S_OK = 0, S_FALSE = 1;
        private const int E_ABORT = unchecked((int)0x80004004);
        private const int E_FILE_NOT_FOUND = unchecked((int)0x80070002);
        private const int VFW_E_NOT_CONNECTED = unchecked((int)0x80040209);

        private enum State { Stopped, Paused, Running }

        private readonly List<IBaseFilter> m_filters = new List<IBaseFilter>();
        private string m_file;
        private State m_state = State.Stopped;
        private long m_position;
        private int m_volume;
        private IntPtr m_owner;
        private OABool m_visible = OABool.True;

        public int AddFilter(IBaseFilter filter, string name)
        {
            m_filters.Add(filter);
            return S_OK;
        }

        /// <summary>
        /// Only checks that the file exists and keeps its name; real DirectShow builds the filters
        /// that decode and render it, and fails on media it cannot play.
        /// </summary>
        public int RenderFile(string file, string playList)
        {
            if (!File.Exists(file))
                return E_FILE_NOT_FOUND;
            m_file = file;
            return S_OK;
        }

        internal bool IsConnected => m_file != null || m_filters.Count > 0;

        public int Run() => SetState(State.Running);

        public int Pause() => SetState(State.Paused);

        public int Stop() => SetState(State.Stopped);

        public int StopWhenReady() => SetState(State.Stopped);

        private int SetState(State state)
        {
            if (!IsConnected && state != State.Stopped)
                return VFW_E_NOT_CONNECTED;
            m_state = state;
            return S_OK;
        }

        public int SetNotifyWindow(IntPtr window, int message, IntPtr instanceData) => S_OK;

        public int GetEvent(out EventCode code, out IntPtr param1, out IntPtr param2, int timeout)
        {
            code = 0;
            param1 = param2 = IntPtr.Zero;
            return E_ABORT;
        }

        public int FreeEventParams(EventCode code, IntPtr param1, IntPtr param2) => S_OK;

        public int put_Owner(IntPtr owner)
        {
            m_owner = owner;
            return S_OK;
        }

        public int put_WindowStyle(WindowStyle style) => S_OK;

        public int put_Visible(OABool visible)
        {
            m_visible = visible;
            return S_OK;
        }

        public int get_Visible(out OABool visible)
        {
            visible = m_visible;
            return S_OK;
        }

        public int SetWindowPosition(int left, int top, int width, int height) => S_OK;

        public int put_Volume(int volume)
        {
            m_volume = volume;
            return S_OK;
        }

        public int get_Volume(out int volume)
        {
            volume = m_volume;
            return S_OK;
        }

        /// <summary>
        /// Keeps only an absolute current position; the stop position and other seeking flags are
        /// ignored, though IMediaSeeking applies them.
        /// </summary>
        public int SetPositions(DsLong current, AMSeekingSeekingFlags currentFlags, DsLong stop, AMSeekingSeekingFlags stopFlags)
        {
            if ((currentFlags & AMSeekingSeekingFlags.AbsolutePositioning) != 0)
                m_position = current.Value;
            return S_OK;
        }

        public int GetCurrentPosition(out long position)
        {
            position = m_position;
            return S_OK;
        }

        /// <summary>
        /// Nothing is decoded, so the length of the media is unknown.
        /// </summary>
        public int GetDuration(out long duration)
        {
            duration = 0;
            return S_FALSE;
        }

        public int CanStep(int multiple, object stepObject) => S_FALSE;
    }

    public class CaptureGraphBuilder2 : ICaptureGraphBuilder2
    {
        private IGraphBuilder m_graph;

        public int SetFiltergraph(IGraphBuilder graph)
        {
            m_graph = graph;
            return 0;
        }

        /// <summary>
        /// Only adds the renderer to the graph, without the source-to-renderer connections the real
        /// builder makes.
        /// </summary>
        public int RenderStream(Guid pinCategory, Guid mediaType, object source, IBaseFilter compressor, IBaseFilter renderer)
        {
            return m_graph == null || source == null ? unchecked((int)0x80070057) : m_graph.AddFilter(renderer, "Renderer");
        }
    }

    public class VideoMixingRenderer9 : IBaseFilter, IVMRFilterConfig9, IVMRAspectRatioControl9
    {
        public int SetNumberOfStreams(int streams) => 0;

        public int SetAspectRatioMode(VMRAspectRatioMode mode) => 0;
    }

    public class AudioRender : IBaseFilter
    {
    }
}
