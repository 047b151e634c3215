/*
 * Loads songs from one or more song database files into the Songs list, which each Import call
 * clears first, so it holds only the latest call's songs. Each path is loaded separately in
 * DoImport, and a file that fails to load is skipped silently, keeping songs from the other paths.
 */
using SundayWorship.Import;
using SundayWorship.TextContent;
using System.Collections.Generic;

namespace SundayWorship.Exporters.SundayWorshipSongDb
{
  public class SundayWorshipSongDbImporter : ISongImporter
  {
    public string DisplayName
    {
      get
      {
        return Properties.Resources.ImportExportDisplayName;
      }
    }
    public void Import( string path )
    {
      Songs.Clear();
      DoImport( path );
    }

    public void Import( IEnumerable<string> paths )
    {
      Songs.Clear();
      foreach ( var path in paths )
      {
        DoImport( path );
      }
    }

    public SundayWorshipSongDbImporter()
    {
      Songs = new List<ISong>();
    }

    public List<ISong> Songs { get; private set; }

    public string Filter
    {
      get { return Properties.Resources.FileFilter; }
    }

    public bool MultiSelect
    {
      get { return false; }
    }

    private void DoImport( string path )
    {
      try
      {
        var db = SongDatabase.Load( path, false );

        db.Songs.ForEach( s => Songs.Add( s ) );
      }
      catch
      {
      }
    }
  }
}
