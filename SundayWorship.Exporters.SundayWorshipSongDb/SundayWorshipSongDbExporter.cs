/*
 * Writes songs into a song database file whose destination comes from a save dialog that is built
 * once in the constructor and reused. Export adds each song to a database opened at the given
 * path, passes each song name to the optional callback, and saves in a finally block, so songs
 * added before a failure are still saved.
 */
using SundayWorship.Import;
using SundayWorship.TextContent;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SundayWorship.Exporters.SundayWorshipSongDb
{
  public class SundayWorshipSongDbExporter : ISongExporter
  {
    SaveFileDialog m_saveDialog;

    public SundayWorshipSongDbExporter()
    {
      m_saveDialog = new SaveFileDialog();
      m_saveDialog.Title = Properties.Resources.ExportDescription;
      m_saveDialog.Filter = Properties.Resources.FileFilter;
      m_saveDialog.AddExtension = true;
      m_saveDialog.CheckPathExists = false;
      m_saveDialog.CheckFileExists = false;
      m_saveDialog.OverwritePrompt = false;
    }

    public void Export( List<ISong> songs, string path, ExportedSongCallback callback )
    {
      SongDatabase db = new SongDatabase( path );
      try
      {
        // Each ISong is cast to Song here, so an element of any other ISong type throws
        // InvalidCastException.
        foreach ( Song song in songs )
        {
          db.AddSong( song );
          if ( callback != null )
            callback( song.Name );
        }
      }
      finally{
        db.SaveSongsDatabase();
      }
    }

    public string SelectDestination()
    {
      if ( m_saveDialog.ShowDialog() == DialogResult.OK )
      {
        return m_saveDialog.FileName;
      }
      // An empty string means the dialog was cancelled or closed.
      return string.Empty;
    }

    public string DisplayName
    {
      get { return Properties.Resources.ImportExportDisplayName; }
    }
  }
}
