/*
 * A window-backed control that turns one private window message into a .NET event. A filter graph
 * is told to post WMGraphNotify to this control's handle, and WndProc raises GraphEvent with the
 * raw message wrapped in VideoEventsEventArgs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SundayWorship.DirectX.Helpers
{
    public class VideoEventsControl : UserControl
    {
        /// <summary>
        /// Graph code passes this number to SetNotifyWindow, and WndProc compares each incoming
        /// message against it.
        /// </summary>
        public const int WMGraphNotify = 0x0400 + 13;

        private IContainer components = null;

        public event EventHandler GraphEvent;

        public VideoEventsControl()
        {
            InitializeComponent();
        }

        protected override void WndProc(ref Message msg)
        {
            if (msg.Msg == WMGraphNotify)
            {
                GraphEvent(this, new VideoEventsEventArgs(msg));
            }

            // Every message, including the graph notification, still reaches the base handler.
            base.WndProc(ref msg);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
        }
    }

    class VideoEventsEventArgs : EventArgs
    {
        public VideoEventsEventArgs(Message message)
        {
            Message = message;
        }
        
        public Message Message { get; private set; }
    }
}
