/*
 * Wraps a song as a list row showing its title, with its authors in the second column.
 */
using System.Windows.Forms;
using SundayWorship.TextContent;

namespace SundayWorship.WindowsUI.CustomControls
{
	internal sealed class ExportListViewItem : ListViewItem
	{
		public ISong Song { get; private set; }

		public ExportListViewItem(ISong song)
		{
			Song = song;
			Text = song.Title;
			this.SubItems.Add(song.Authors);
			// New rows start checked.
			this.Checked = true;
		}
	}
}
