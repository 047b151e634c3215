/*
 * Plays a media file through a DirectShow filter graph, either into a host control's window or as
 * audio only. PlayVideo builds the graph with a renderer, casts it to its control, event, seeking
 * and audio/video interfaces, settles whether the clip is audio-only, then runs it. A hidden
 * VideoEventsControl receives the graph's notify messages. HandleGraphEvent reacts to end of
 * stream by rewinding, then either raising Stopped or running again when Repeat is set.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DirectShowLib;
using SundayWorship.DirectX.Helpers;

namespace SundayWorship.DirectX
{
    /// <summary>
    /// CloseClip leaves the player in Init, and PauseClip treats Init like Running, so it tries to
    /// pause.
    /// </summary>
    public enum PlayState
    {
        Stopped = 0,
        Paused,
        Running,
        Init
    }

    public class VideoPlayer : IDisposable
    {
        /// <summary>
        /// These are in IBasicAudio units, hundredths of a decibel of attenuation: 0 is full level
        /// and -10000 is silence.
        /// </summary>
        public const int VolumeFull = 0;
        public const int VolumeSilence = -10000;

        private bool m_isAudioOnly;
        private string m_filename = string.Empty;
        private IGraphBuilder m_graphBuilder;
        private IBaseFilter m_filter;
        private IMediaControl m_mediaControl;
        private IMediaEventEx m_mediaEventEx;
        private IVideoWindow m_videoWindow;
        private IBasicAudio m_basicAudio;
        private IBasicVideo m_basicVideo;
        private IMediaSeeking m_mediaSeeking;
        private IMediaPosition m_mediaPosition;
        private IVideoFrameStep m_frameStep;
        /// <summary>
        /// Its handle receives the graph's notify messages, and its GraphEvent is wired to
        /// HandleGraphEvent in the constructor.
        /// </summary>
        private VideoEventsControl m_wndProcEventsControl = new VideoEventsControl();
        /// <summary>
        /// Holds attenuation in IBasicAudio units, not the 0–100 value CurrentVolume exposes;
        /// ToggleMute restores this value on unmute.
        /// </summary>
        private int m_currentVolume = 0;
        private PlayState m_currentState = PlayState.Stopped;
        private System.Windows.Forms.Control m_control;
        private bool m_autoResize = false;
        private bool m_muted = false;

        /// <summary>
        /// Only stores settings, and no graph exists until PlayVideo. A null control makes the
        /// player audio-only, and a null or empty filename throws ArgumentNullException.
        /// </summary>
        public VideoPlayer(System.Windows.Forms.Control control, string filename, bool autoResize)
        {
            m_graphBuilder = null;
            m_currentState = PlayState.Stopped;
            m_wndProcEventsControl.GraphEvent += new EventHandler(HandleGraphEvent);

            CheckPlayMediaParameters(control, filename);

            m_control = control;
            m_filename = filename;
            m_autoResize = autoResize;
        }

        /// <summary>
        /// Does nothing until PlayVideo has obtained a video window, so audio-only clips ignore it;
        /// coordinates are relative to the owner control.
        /// </summary>
        public void SetControlBounds(Rectangle rectangle)
        {
            if (m_videoWindow != null)
            {
                DsError.ThrowExceptionForHR(m_videoWindow.SetWindowPosition(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height));
            }
        }

        /// <summary>
        /// Order matters: interfaces are cast from the graph that BuildFilterGraph creates, and
        /// CheckVisibility reads them to settle m_isAudioOnly before any video-window step runs. A
        /// failing HRESULT in building, notify setup or Run throws.
        /// </summary>
        public void PlayVideo()
        {
            BuildFilterGraph(m_filename);

            InitialiseInterfaces();

            CheckVisibility();

            if (!m_isAudioOnly)
            {
                FindParentForm(m_control);

                m_control.SizeChanged += new EventHandler(OnControlSizeChanged);
            }

            // Reading Handle creates the hidden control's window if needed, and the graph then
            // posts WMGraphNotify to it when events are queued.
            DsError.ThrowExceptionForHR(m_mediaEventEx.SetNotifyWindow(m_wndProcEventsControl.Handle, VideoEventsControl.WMGraphNotify, IntPtr.Zero));

            if (!m_isAudioOnly)
            {
                SetupVideoWindow(m_control);

                m_control.Focus();
            }

            DoRunMedia();
        }

        /// <summary>
        /// Stops the graph and releases its interfaces. It then resets the player to Init, with no
        /// filename and audio-only set.
        /// </summary>
        public void CloseClip()
        {
            if (m_mediaControl != null)
            {
                m_mediaControl.Stop();
            }

            m_currentState = PlayState.Stopped;

            CloseInterfaces();
            m_isAudioOnly = true;

            m_filename = string.Empty;
            m_currentState = PlayState.Init;
        }

        /// <summary>
        /// Acts as a play/pause toggle: from Paused or Stopped it runs the graph, and from any
        /// other state it pauses. CurrentState changes only on a non-negative HRESULT.
        /// </summary>
        public void PauseClip()
        {
            if (m_mediaControl == null)
            {
                return;
            }

            if ((m_currentState == PlayState.Paused) || (m_currentState == PlayState.Stopped))
            {
                if (m_mediaControl.Run() >= 0)
                {
                    m_currentState = PlayState.Running;
                }
            }
            else
            {
                if (m_mediaControl.Pause() >= 0)
                {
                    m_currentState = PlayState.Paused;
                }
            }
        }
      
        public void StopClip()
        {
            DsLong longZero = new DsLong(0L);

            if ((m_mediaControl == null) || (m_mediaSeeking == null)) return;

            if ((m_currentState == PlayState.Paused) || (m_currentState == PlayState.Running))
            {
                m_mediaControl.Stop();
                m_currentState = PlayState.Stopped;

                // Only a Paused or Running clip is affected. After stopping, the clip is sought to
                // the start and paused, yet CurrentState reads Stopped, so PauseClip resumes it
                // with Run.
                m_mediaSeeking.SetPositions(longZero, AMSeekingSeekingFlags.AbsolutePositioning, null, AMSeekingSeekingFlags.NoPositioning);
                m_mediaControl.Pause();
            }
        }

        /// <summary>
        /// Returns false with no graph or audio interface, when reading the volume fails, or on any
        /// exception.
        /// </summary>
        public bool ToggleMute(bool mute)
        {
            try
            {
                if (m_graphBuilder == null || m_basicAudio == null) return false;

                int volume;
                if (m_basicAudio.get_Volume(out volume) < 0) return false;

                m_muted = mute;
                // Unmuting writes back m_currentVolume, so a volume set through CurrentVolume
                // while muted takes effect here.
                m_basicAudio.put_Volume(m_muted ? VolumeSilence : m_currentVolume);

                return true;
            }
            catch { return false; }
        }

        public bool IsAudioOnly
        {
            get
            {
                return m_isAudioOnly;
            }
            set
            {
                m_isAudioOnly = value;
            }
        }

        /// <summary>
        /// Zero before PlayVideo or unless GetDuration returns exactly 0. Values are 100-nanosecond
        /// units, the same size as TimeSpan ticks.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                if ((m_mediaControl == null) || (m_mediaSeeking == null)) return TimeSpan.Zero;

                long duration;
                if (m_mediaSeeking != null && m_mediaSeeking.GetDuration(out duration) == 0)
                {
                    return TimeSpan.FromTicks(duration);
                }

                return TimeSpan.Zero;
            }
        }

        public TimeSpan Position
        {
            get
            {
                long currentPos;
                if (m_mediaSeeking != null && m_mediaSeeking.GetCurrentPosition(out currentPos) == 0)
                {
                    return TimeSpan.FromTicks(currentPos);
                }
                return TimeSpan.Zero;
            }
            set
            {
                if ((m_mediaControl == null) || (m_mediaSeeking == null))
                {
                    return;
                }

                // An absolute seek of the current position only; NoPositioning leaves the stop
                // position as it was.
                m_mediaSeeking.SetPositions(new DsLong(value.Ticks), AMSeekingSeekingFlags.AbsolutePositioning,
                    null, AMSeekingSeekingFlags.NoPositioning);
            }
        }

        public int CurrentVolume
        {
            get
            {
                // The inverse of the setter's mapping; silence reads as 0.
                return m_currentVolume == VolumeSilence ? 0 : (int)Math.Round(Math.Pow(10, (m_currentVolume - VolumeSilence) / 5000.0));
            }
            set
            {
                int volume = Math.Min(100, Math.Max(0, value));
                
                // Clamped to 0–100, then mapped logarithmically: 0 becomes VolumeSilence,
                // otherwise -10000 + 5000·log10(v). So 100 gives 0, 10 gives -5000, and 1 gives
                // -10000, which the getter reads back as 0.
                m_currentVolume = volume == 0 ? VolumeSilence : VolumeSilence + (int)(5000 * Math.Log10(volume));
                if (!m_muted)
                {
                    m_basicAudio.put_Volume(m_currentVolume);
                }
            }
        }

        public PlayState CurrentState
        {
            get
            {
                return m_currentState;
            }
            set
            {
                m_currentState = value;
            }
        }

        /// <summary>
        /// Read at end of stream: true reruns the clip from the start instead of raising Stopped.
        /// </summary>
        public bool Repeat { get; set; }

        public event EventHandler Stopped;

        /// <summary>
        /// Removing the handler does no harm if PlayVideo never added it, because a new delegate to
        /// the same method on this instance compares equal.
        /// </summary>
        public void Dispose()
        {
            CloseClip();
         
            if (m_control != null)
            {
                m_control.SizeChanged -= new EventHandler(OnControlSizeChanged);
                m_control = null;
            }

            GC.SuppressFinalize(this);
        }

        private void CheckPlayMediaParameters(System.Windows.Forms.Control control, string fileName)
        {
            if (control == null)
            {
                m_isAudioOnly = true;
            }

            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName", "The fileName cannot be null or empty");
            }
        }

        /// <summary>
        /// The renderer is added before RenderFile, so the file's streams can connect to it.
        /// </summary>
        private void BuildFilterGraph(string fileName)
        {
            m_graphBuilder = new FilterGraph() as IGraphBuilder;

            SetupMediaRendering();
            
            DsError.ThrowExceptionForHR(m_graphBuilder.RenderFile(fileName, null));
        }

        /// <summary>
        /// Chooses either a VMR-9 with one stream and letterboxing or, for audio-only, an audio
        /// renderer. Any failure releases the filter and is swallowed, so RenderFile proceeds
        /// without it.
        /// </summary>
        private void SetupMediaRendering()
        {
            try
            {
                if (!m_isAudioOnly)
                {
                    m_filter = (IBaseFilter)new VideoMixingRenderer9();
                    DsError.ThrowExceptionForHR(((IVMRFilterConfig9)m_filter).SetNumberOfStreams(1));
                    DsError.ThrowExceptionForHR(((IVMRAspectRatioControl9)m_filter).SetAspectRatioMode(VMRAspectRatioMode.LetterBox));
                }
                else
                {
                    m_filter = (IBaseFilter)new AudioRender();
                }

                DsError.ThrowExceptionForHR(m_graphBuilder.AddFilter(m_filter, "Video Mixing Renderer 9"));
            }
            catch
            {
                if (m_filter != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_filter);
                    m_filter = null;
                }
            }
        }

        /// <summary>
        /// The control, event and seeking interfaces use hard casts, which throw if absent. The
        /// video and audio interfaces use as, so they may be null; CheckVisibility and ToggleMute
        /// test for that.
        /// </summary>
        private void InitialiseInterfaces()
        {
            m_mediaControl = (IMediaControl)m_graphBuilder;
            m_mediaEventEx = (IMediaEventEx)m_graphBuilder;
            m_mediaSeeking = (IMediaSeeking)m_graphBuilder;
            m_mediaPosition = (IMediaPosition)m_graphBuilder;


            if (!m_isAudioOnly)
            {
                m_videoWindow = m_graphBuilder as IVideoWindow;
                m_basicVideo = m_graphBuilder as IBasicVideo;
            }
            m_basicAudio = m_graphBuilder as IBasicAudio;
        }

        /// <summary>
        /// Settles the audio-only flag: missing video interfaces force it on, otherwise a
        /// get_Visible probe tests the window. One specific failure code from that probe also means
        /// audio-only, and any other failure throws.
        /// </summary>
        private void CheckVisibility()
        {
            int hr = 0;

            if (m_isAudioOnly || m_videoWindow == null || m_basicVideo == null)
            {
                m_isAudioOnly = true;
            }
            else
            {
                m_isAudioOnly = false;

                OABool bVisible;
                hr = m_videoWindow.get_Visible(out bVisible);
                if (hr < 0)
                {
                    if (hr == unchecked((int)0x80004002))
                    {
                        m_isAudioOnly = true;
                    }
                    else
                    {
                        DsError.ThrowExceptionForHR(hr);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the renderer's window a clipped child of the control that fills its client area,
        /// then probes for frame stepping.
        /// </summary>
        private void SetupVideoWindow(System.Windows.Forms.Control control)
        {
            DsError.ThrowExceptionForHR(m_videoWindow.put_Owner(control.Handle));

            const WindowStyle lStyle = WindowStyle.Child | WindowStyle.ClipSiblings | WindowStyle.ClipChildren;
            
            int hr = m_videoWindow.put_WindowStyle(lStyle);
            DsError.ThrowExceptionForHR(hr);

            SetControlBounds(control.ClientRectangle);

            GetFrameStepInterface();
        }

        /// <summary>
        /// CanStep(0, null) returning 0 means single-frame stepping works, and only then is the
        /// interface kept.
        /// </summary>
        private bool GetFrameStepInterface()
        {
            IVideoFrameStep frameStepTest = (IVideoFrameStep)m_graphBuilder;
            if (frameStepTest.CanStep(0, null) == 0)
            {
                m_frameStep = frameStepTest;
                return true;
            }
            
            m_frameStep = null;
            return false;
        }

        /// <summary>
        /// Under a lock on this instance, it detaches the video window and stops notifications
        /// before releasing COM objects. Every exception is caught and ignored.
        /// </summary>
        private void CloseInterfaces()
        {
            try
            {
                lock (this)
                {
                    if (!m_isAudioOnly)
                    {
                        DsError.ThrowExceptionForHR(m_videoWindow.put_Visible(OABool.False));
                        DsError.ThrowExceptionForHR(m_videoWindow.put_Owner(IntPtr.Zero));
                    }

                    if (m_mediaEventEx != null)
                    {
                        DsError.ThrowExceptionForHR(m_mediaEventEx.SetNotifyWindow(IntPtr.Zero, 0, IntPtr.Zero));
                    }

                    ClearInterfaces();

                    GC.Collect();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The interface fields are casts of m_graphBuilder, so they are only dropped. The renderer
        /// and then the graph are each released once.
        /// </summary>
        private void ClearInterfaces()
        {
            m_mediaEventEx = null;
            m_mediaSeeking = null;
            m_mediaPosition = null;
            m_mediaControl = null;
            m_basicAudio = null;
            m_basicVideo = null;
            m_videoWindow = null;
            m_frameStep = null;

            if (m_filter != null)
            {
                // Release the Filter
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_filter);
                m_filter = null;
            }

            if (m_graphBuilder != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_graphBuilder);
                m_graphBuilder = null;
            }
        }

        /// <summary>
        /// Drains every queued event with a zero timeout, freeing each event's parameters before
        /// checking it. The loop re-tests m_mediaEventEx because a Stopped handler may call
        /// CloseClip, which nulls it.
        /// </summary>
        private void HandleGraphEvent(object sender, EventArgs e)
        {
            if (m_mediaEventEx == null)
            {
                return;
            }

            EventCode eventCode;
            IntPtr eventParam1, eventParam2;
            while (m_mediaEventEx != null && m_mediaEventEx.GetEvent(out eventCode, out eventParam1, out eventParam2, 0) == 0)
            {
                m_mediaEventEx.FreeEventParams(eventCode, eventParam1, eventParam2);

                if (eventCode == EventCode.Complete)
                {
                    // notify video has finished playing
                    StopClip();
                    if (!Repeat)
                    {
                        if (Stopped != null)
                        {
                            Stopped(sender, e);
                        }
                    }
                    else
                    {
                        DoRunMedia();
                    }
                }
            }
        }

        private void OnControlSizeChanged(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control == null)
            {
                return;
            }

            SetControlBounds(control.ClientRectangle);
        }

        /// <summary>
        /// Walks up Parent links, starting from the control itself, and returns the first Form, or
        /// null.
        /// </summary>
        private static Form FindParentForm(Control control)
        {
            Form parentForm = null;
            Control nextParent = control;

            while (parentForm == null && nextParent != null)
            {
                parentForm = nextParent as Form;
                if (parentForm == null)
                {
                    nextParent = nextParent.Parent;
                }
            }

            return parentForm;
        }

        /// <summary>
        /// A failing Run throws and leaves CurrentState unchanged.
        /// </summary>
        private void DoRunMedia()
        {
            DsError.ThrowExceptionForHR(m_mediaControl.Run());
            m_currentState = PlayState.Running;
        }
    }
}
