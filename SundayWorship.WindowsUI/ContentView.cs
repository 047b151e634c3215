/*
 * Fills a parts list from the item it is given and displays the selected part in a PartView.
 * Selection drives display: ShowItem sets SelectedIndex, and the SelectedIndexChanged handler
 * calls ShowSelectedPart. In the live view, a Windows Forms timer moves the selection on for
 * slideshows. A projector form, created on first use, mirrors the selected part while it is
 * visible. Each PartView disposes its previous image or video player before it shows the next
 * part.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using log4net.Core;
using SundayWorship.DirectX;
using SundayWorship.Multimedia;

namespace SundayWorship.WindowsUI
{
    /// <summary>
    /// Shows one schedule item: its parts in a list (each image of a slideshow, the video, the
    /// presentation) and the selected part. The live view can also show the selected part full
    /// screen on the projector display, and moves a slideshow on as its settings say.
    /// </summary>
    public class ContentView : UserControl
    {
        private readonly ContentViewListBox m_partsList = new ContentViewListBox { Dock = DockStyle.Left, Width = 180 };
        private readonly PartView m_partView = new PartView { Dock = DockStyle.Fill };
        /// <summary>
        /// Created only for the live view. The null checks keep the preview view from using it.
        /// </summary>
        private readonly Timer m_slideTimer;
        /// <summary>
        /// Created on the first projector request and then reused. HideProjectorView hides it but
        /// does not close it.
        /// </summary>
        private Form m_projectorView;
        private PartView m_projectorPart;

        /// <param name="live">The live view has the projector button and runs slideshows.</param>
        public ContentView(bool live)
        {
            // Every change of selection, whether by the user or by the slide timer, displays the
            // part again.
            m_partsList.SelectedIndexChanged += (s, e) => ShowSelectedPart();
            // The Fill view is added before the docked list and button, so those take their edges
            // and the view gets what is left.
            Controls.Add(m_partView);
            Controls.Add(m_partsList);
            if (live)
            {
                var liveToProjectorButton = new Button { Name = "m_liveToProjectorButton", Text = "Show on projector", Dock = DockStyle.Bottom };
                liveToProjectorButton.Click += (s, e) => ShowProjectorView();
                Controls.Add(liveToProjectorButton);
                m_slideTimer = new Timer();
                m_slideTimer.Tick += (s, e) => ShowNextSlide();
            }
        }

        public IContentItem Item { get; private set; }

        /// <summary>
        /// The screen the projector view is shown on.
        /// </summary>
        public Screen ProjectorScreen { get; set; }

        public void ShowItem(IContentItem item)
        {
            // Stops a slideshow timer left running from the previous item before anything else
            // changes.
            m_slideTimer?.Stop();
            Item = item;
            m_partsList.Items.Clear();
            switch (item)
            {
                case Slideshow slideshow:
                    foreach (var image in slideshow.ImageFiles)
                        m_partsList.Items.Add(new Part(image, PartKind.Image));
                    // A SecondsPerSlide of 0 or less starts no timer, so the user moves on by
                    // hand. The preview view has no timer at all.
                    if (m_slideTimer != null && slideshow.SecondsPerSlide > 0)
                    {
                        // For example, 5 seconds per slide gives an interval of 5000 ms.
                        m_slideTimer.Interval = slideshow.SecondsPerSlide * 1000;
                        m_slideTimer.Start();
                    }
                    break;
                case VideoFile video:
                    m_partsList.Items.Add(new Part(video.Filename, PartKind.Video));
                    break;
                case PowerPointShowManager presentation:
                    m_partsList.Items.Add(new Part(presentation.Filename, PartKind.Presentation));
                    break;
            }

            // After Clear the index is -1, so setting it to 0 raises SelectedIndexChanged and
            // shows the first part. With no parts, such as for a null item or an item of another
            // type, ShowSelectedPart is called directly and clears the views.
            if (m_partsList.Items.Count > 0)
                m_partsList.SelectedIndex = 0;
            else
                ShowSelectedPart();
        }

        public void HideProjectorView()
        {
            // Clearing the part first stops and releases any video before the form is hidden.
            m_projectorPart?.Display(null);
            m_projectorView?.Hide();
        }

        private void ShowProjectorView()
        {
            if (m_projectorView == null)
            {
                m_projectorView = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, ShowInTaskbar = false, Text = "Projector" };
                m_projectorPart = new PartView { Dock = DockStyle.Fill };
                m_projectorView.Controls.Add(m_projectorPart);
            }
            // The bounds are set on every show, so a screen chosen after the first show is used
            // the next time. With no screen chosen, the primary screen is used.
            m_projectorView.Bounds = (ProjectorScreen ?? Screen.PrimaryScreen).Bounds;
            m_projectorView.Show();
            m_projectorPart.Display(m_partsList.SelectedItem as Part);
        }

        private void ShowSelectedPart()
        {
            var part = m_partsList.SelectedItem as Part;
            m_partView.Display(part);
            // The projector follows the selection only while it is shown.
            if (m_projectorView != null && m_projectorView.Visible)
                m_projectorPart.Display(part);
        }

        private void ShowNextSlide()
        {
            // Past the last image, the selection wraps to the first when the slideshow loops;
            // otherwise the timer stops and the last image stays. For example, with 3 images at
            // index 2, next is 3, and a looping show goes back to 0.
            int next = m_partsList.SelectedIndex + 1;
            if (next >= m_partsList.Items.Count)
            {
                // The timer runs only after ShowItem started it for a slideshow, and ShowItem
                // stops it first for any new item, so Item is a Slideshow here.
                if (!((Slideshow)Item).Loop)
                {
                    m_slideTimer.Stop();
                    return;
                }
                next = 0;
            }
            m_partsList.SelectedIndex = next;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_slideTimer?.Dispose();
                m_projectorView?.Dispose();
                // Releases the image or video player held by the main view.
                m_partView.Display(null);
            }
            base.Dispose(disposing);
        }

        private enum PartKind { Image, Video, Presentation }

        /// <summary>
        /// One file of the shown item and how to display it. The list shows its file name.
        /// </summary>
        private sealed class Part
        {
            public Part(string file, PartKind kind)
            {
                File = file;
                Kind = kind;
            }

            public string File { get; }

            public PartKind Kind { get; }

            public override string ToString() => Path.GetFileName(File);
        }

        /// <summary>
        /// Shows an image, or plays a video, in the whole of its area; a presentation shows
        /// nothing here, because PowerPoint runs its show.
        /// </summary>
        private sealed class PartView : Panel
        {
            /// <summary>
            /// Zoom fits the image into the area while keeping its proportions.
            /// </summary>
            private readonly PictureBox m_picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            private VideoPlayer m_player;

            public PartView()
            {
                BackColor = Color.Black;
                Controls.Add(m_picture);
            }

            public void Display(Part part)
            {
                // The previous player and image are disposed before the next part loads, so a file
                // is not kept open once its part is no longer shown.
                m_player?.Dispose();
                m_player = null;
                m_picture.Image?.Dispose();
                m_picture.Image = null;
                // The picture box shows only for images, so it does not cover the panel when a
                // video plays or a presentation is selected.
                m_picture.Visible = part?.Kind == PartKind.Image;
                try
                {
                    if (part?.Kind == PartKind.Image)
                    {
                        m_picture.Image = Image.FromFile(part.File);
                    }
                    else if (part?.Kind == PartKind.Video)
                    {
                        m_player = new VideoPlayer(this, part.File, true);
                        m_player.PlayVideo();
                    }
                }
                catch (Exception ex)
                {
                    // A file that cannot be shown is logged rather than thrown, and the view stays
                    // black.
                    Logger.Log(Level.Error, "Could not show " + part.File, ex);
                }
            }
        }
    }
}
