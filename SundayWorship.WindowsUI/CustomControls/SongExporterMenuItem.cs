/*
 * Menu item holding one song exporter, readable through SongExporter, with the exporter's display
 * name as its text.
 */
using System.Windows.Forms;

using SundayWorship.Import;

namespace SundayWorship.WindowsUI.CustomControls
{
    public class SongExporterMenuItem : ToolStripMenuItem
    {
        public SongExporterMenuItem(ISongExporter exporter)
        {
            SongExporter = exporter;
            Text = exporter.DisplayName;
        }

        public ISongExporter SongExporter { get; private set; }
    }
}
