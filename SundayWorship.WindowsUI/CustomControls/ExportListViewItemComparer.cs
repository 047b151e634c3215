/*
 * Orders song rows by title or by authors, depending on the chosen column, and flips the result
 * when sorting descending.
 */
using System.Collections;

namespace SundayWorship.WindowsUI.CustomControls
{
	internal sealed class ExportListViewItemComparer : IComparer
	{
		public bool Ascending { get; set; } = true;

		public int Column { get; set; }

		public int Compare(object x, object y)
		{
			if (!(x is ExportListViewItem xi && y is ExportListViewItem yi && xi.Song != null && yi.Song != null))
			{
				// If either row lacks a song, x counts as smaller whichever row it is.
				return -1;
			}

			int value = 0;
			// Any column other than 0 or 1 leaves the value at 0.
			switch (Column)
			{
				case 0:
					value = string.Compare(xi.Song.Title, yi.Song.Title);
					break;
				case 1:
					value = string.Compare(xi.Song.Authors, yi.Song.Authors);
					break;
			}

			// Negating reverses the order; for example, 3 becomes -3 when descending.
			return Ascending ? value : -value;
		}
	}
}
