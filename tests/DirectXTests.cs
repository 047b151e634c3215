/*
 * Checks VideoPlayer's play, pause, seek, stop and close, sound-only playback and bad file names,
 * and VideoCapture's device list, through the state each call leaves behind.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DirectShowLib;
using SundayWorship.DirectX;
using Xunit;

namespace SundayWorship.Tests
{
    public class DirectXTests
    {
        [Fact]
        public void PlayPauseStopAndCloseFollowTheClip()
        {
            // The file only has to exist: RenderFile here checks for it and decodes nothing, so
            // any text will do.
            var file = TestFiles.Write("clip.avi", "video");
            using (var control = new Panel())
            {
                var player = new VideoPlayer(control, file, false);
                player.PlayVideo();
                Assert.Equal(PlayState.Running, player.CurrentState);
                Assert.False(player.IsAudioOnly);
                player.CurrentVolume = 50;
                Assert.Equal(50, player.CurrentVolume);

                player.PauseClip();
                Assert.Equal(PlayState.Paused, player.CurrentState);
                // A second PauseClip while paused resumes running.
                player.PauseClip();
                Assert.Equal(PlayState.Running, player.CurrentState);

                player.Position = TimeSpan.FromSeconds(5);
                Assert.Equal(TimeSpan.FromSeconds(5), player.Position);
                player.StopClip();
                Assert.Equal(PlayState.Stopped, player.CurrentState);
                // The graph's Stop keeps its stored position, so this zero comes from VideoPlayer,
                // not from the graph.
                Assert.Equal(TimeSpan.Zero, player.Position);

                // The graph is fetched by reflection from the private m_graphBuilder field before
                // CloseClip, so its window can still be queried afterwards; renaming that field
                // breaks this test.
                var window = (IVideoWindow)typeof(VideoPlayer).GetField("m_graphBuilder", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);
                player.CloseClip();
                Assert.Equal(PlayState.Init, player.CurrentState);
                window.get_Visible(out OABool visible);
                Assert.Equal(OABool.False, visible);
            }
        }

        [Fact]
        public void WithoutAControlOnlyTheSoundPlays()
        {
            var player = new VideoPlayer(null, TestFiles.Write("song.avi", "video"), false);
            player.PlayVideo();

            Assert.True(player.IsAudioOnly);
            Assert.Equal(PlayState.Running, player.CurrentState);
        }

        [Fact]
        public void AMissingOrEmptyFileNameIsRefused()
        {
            Assert.Throws<ArgumentNullException>(() => new VideoPlayer(null, "", false));
            var player = new VideoPlayer(null, TestFiles.NewFolder() + "/missing.avi", false);
            // An empty name is refused at once, but a missing file only fails in PlayVideo, when
            // the graph's file-not-found HRESULT becomes a COMException.
            Assert.Throws<COMException>(() => player.PlayVideo());
        }

        [Fact]
        public void FindCaptureDevicesListsWhatDirectShowLists()
        {
            Assert.Empty(VideoCapture.FindCaptureDevices());
        }
    }
}
