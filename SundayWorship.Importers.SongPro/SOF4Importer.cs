/*
 * Reuses SongPro import unchanged, changing only the display name and file dialog filter.
 */
namespace SundayWorship.Importers.SongPro
{
    public class SOF4Importer : SongProFileImporter
    {
        public override string DisplayName => "Songs of Fellowship 4 file importer";
        
        public override string Filter => "Songs of Fellowship 4 SongPro file|*.txt";
    }
}
