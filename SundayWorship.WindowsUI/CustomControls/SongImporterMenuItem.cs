/*
 * Menu item holding one song importer, readable through SongImporter, with the importer's display
 * name as its text.
 */
using System.Windows.Forms;

using SundayWorship.Import;

namespace SundayWorship.WindowsUI.CustomControls
{
    public class SongImporterMenuItem : ToolStripMenuItem
    {
        public SongImporterMenuItem(ISongImporter importer)
        {
            SongImporter = importer;
            // Doubled ampersands show literally rather than marking an access key.
            Text = importer.DisplayName.Replace("&", "&&");
        }

        public ISongImporter SongImporter { get; private set; }
    }
}
