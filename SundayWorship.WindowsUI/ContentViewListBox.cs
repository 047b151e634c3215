using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SundayWorship.WindowsUI
{
    // This class implements 2 items.
    // 1. OnMeasureItem lets you set the height and width of the items to fit the size of the
    //    list, based on whatever font is used for the list.
    // 2. OnSizeChanged. The ListBox control does not update its items when the control is resized.
    //    As a result, sometimes the items do not fit within the client area of the control.
    //    Therefore, this class also implements the OnSizeChanged event to force an update
    //    of the list items when the control is resized.
    public class ContentViewListBox : ListBox
    {
        private System.ComponentModel.IContainer components;

        public ContentViewListBox() :
        base()
        {
            InitializeComponent();
            // Variable owner draw makes the list call OnMeasureItem for each item, so each entry
            // gets its own wrapped height.
            this.DrawMode = DrawMode.OwnerDrawVariable;
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            // Measuring can be asked for index -1 or a stale index; the default height is kept
            // then.
            if (this.Items.Count == 0 || e.Index == -1 || e.Index >= this.Items.Count)
            {
                return;
            }

            using (StringFormat format = new StringFormat())
            {
                format.FormatFlags = StringFormatFlags.FitBlackBox;
                format.Trimming = StringTrimming.Character;
                // Wrapping width is the visible width, so long text breaks to fit the control.
                SizeF stringSize = e.Graphics.MeasureString(this.Items[e.Index].ToString(), this.Font,
                    (int)e.Graphics.VisibleClipBounds.Width, format);

                // List item heights cannot exceed 255. Sixteen pixels of padding are added, so a
                // 40-pixel text block gets 56, and a 300-pixel one is cut to 255.
                int height = Math.Min(255, Convert.ToInt32(stringSize.Height) + 16);
                e.ItemHeight = height;
                e.ItemWidth = (int)stringSize.Width;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Background and focus are painted even for an invalid index, so an empty list still
            // redraws.
            e.DrawBackground();
            e.DrawFocusRectangle();

            if (!(this.Items.Count > 0 && e.Index >= 0 && e.Index < this.Items.Count))
            {
                return;
            }
            using (StringFormat format = new StringFormat())
            using (Brush brush = new SolidBrush(e.ForeColor))
            {
                format.FormatFlags = StringFormatFlags.FitBlackBox;
                format.Trimming = StringTrimming.Character;
                e.Graphics.DrawString(this.Items[e.Index].ToString(), this.Font, brush, e.Bounds, format);
            }
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            // Redraws are held back while the items are removed and re-added, and EndUpdate always
            // runs.
            this.BeginUpdate();

            try
            {
                int oldSelectedIndex = this.SelectedIndex;

                object[] allItems = new object[this.Items.Count];
                this.Items.CopyTo(allItems, 0);
                // The list keeps item heights from when items were added, so clearing and
                // re-adding forces them to be measured again at the new width.
                this.Items.Clear();

                base.OnSizeChanged(e);

                this.Items.AddRange(allItems);
                // Restores the previous selection. An index of -1 leaves nothing selected.
                this.SelectedIndex = oldSelectedIndex;
            }
            finally
            {
                this.EndUpdate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
