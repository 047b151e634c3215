using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using SundayWorship.TextContent;
using SundayWorship.Import;

namespace SundayWorship.Importers.EasiSlides
{
	public class EasiSlidesImporter : ISongImporter
	{
		public EasiSlidesImporter()
		{
			Songs = new List<ISong>();
		}
		#region ISongImporter Members

		public string DisplayName
		{
			get { return "EasiSlides exported songs"; }
		}

		public void Import(IEnumerable<string> paths)
		{
			Songs.Clear();
			// The list is cleared once before the paths are walked, so songs from the paths end up
			// together in one list.
			paths.ForEach(path => DoImport(path));
		}

		public void Import(string path)
		{
			Songs.Clear();
			DoImport(path);
		}

		public List<ISong> Songs
		{
			get;
			private set;
		}

		public string Filter
		{
			get { return "EasiSlides|*.xml"; }
		}

		public bool MultiSelect
		{
			get { return false; }
		}
		#endregion

		private void DoImport(string path)
		{
			// Null means the file is missing or could not be read, so such a path adds no songs, as
			// does a file with no Item elements.
			var db = EasiSlidesSongDB.Deserialise(path);
			if (db != null && db.Songs != null)
			{
				foreach (var song in db.Songs)
				{
					Songs.Add((ISong)song.SundayWorshipSong.Clone());
				}
			}
		}
	}

	/// <summary>
	/// Specifies how a song entry of an EasiSlides export is structured, and contains code
	/// to convert the EasiSlides format to Sunday Worship format. The songs are read from an
	/// XML file.
	/// </summary>
	[XmlRootAttribute("Item")]
	public class EasiSlidesSong
	{
		/// <summary>
		/// Created in the constructor so that the setters the serializer calls always have a Song
		/// to write into.
		/// </summary>
		private Song m_song;

		public EasiSlidesSong()
		{
			m_song = new Song();
		}

		#region EasiSlides representations

		[XmlElementAttribute("Title1")]
		public string EasiSlidesTitle
		{
			get { return m_song.Title; }
			set { m_song.Title = value; }
		}

		[XmlElementAttribute("Title2")]
		public string EasiSlidesTitle2
		{
			get;
			set;
		}

		[XmlElementAttribute("Folder")]
		public string EasiSlidesFolder
		{
			get;
			set;
		}

		[XmlElementAttribute("SongNumber")]
		public string EasiSlidesSongNumber
		{
			get; 
			set;
		}

		[XmlElementAttribute("Contents")]
		public string EasiSlidesContents
		{
			get { return m_song.Lyrics; }
			// Lyrics are stored already converted, so this getter returns the reduced text rather
			// than the raw Contents element.
			set { m_song.Lyrics = ConvertToSundayWorshipSong(value); }
		}

		[XmlElementAttribute("Notations")]
		public string EasiSlidesNotations
		{
			get; 
			set;
		}

		[XmlElementAttribute("Sequence")]
		public string EasiSlidesSequence
		{
			get; 
			set;
		}

		[XmlElementAttribute("Writer")]
		public string EasiSlidesWriter
		{
			get { return m_song.Authors; }
			set { m_song.Authors = value; }
		}

		[XmlElementAttribute("Copyright")]
		public string EasiSlidesCopyright
		{
			get { return m_song.Copyright; }
			set { m_song.Copyright = value; }
		}

		[XmlElementAttribute("Category")]
		public string EasiSlidesCategory
		{
			get; 
			set;
		}

		[XmlElementAttribute("Timing")]
		public string EasiSlidesTiming
		{
			get; 
			set;
		}

		[XmlElementAttribute("MusicKey")]
		public string EasiSlidesMusicKey
		{
			get; 
			set;
		}

		[XmlElementAttribute("Capo")]
		public string EasiSlidesCapo
		{
			get; 
			set;
		}

		[XmlElementAttribute("LicenceAdmin1")]
		public string EasiSlidesLicenceAdmin1
		{
			get; 
			set;
		}

		[XmlElementAttribute("LicenceAdmin2")]
		public string EasiSlidesLicenceAdmin2
		{
			get; 
			set;
		}

		[XmlElementAttribute("BookReference")]
		public string EasiSlidesBookReference
		{
			get; 
			set;
		}

		[XmlElementAttribute("UserReference")]
		public string EasiSlidesUserReference
		{
			get; 
			set;
		}

		[XmlElementAttribute("FormatData")]
		public string EasiSlidesFormatData
		{
			get; 
			set;
		}

		[XmlElementAttribute("Settings")]
		public string EasiSlidesSettings
		{
			get; 
			set;
		}

		#endregion

		#region Sunday Worship representations

		[XmlIgnore]
		public Song SundayWorshipSong
		{
			get { return m_song; }
		}

		/// <summary>
		/// For "Intro\n[1]\nLine a\n[chorus]\nLine b", text before the first bracket is dropped,
		/// and the lines kept are "Line a", "", "[chorus]" and "Line b", each ended with a newline.
		/// </summary>
		private string ConvertToSundayWorshipSong(string contents)
		{
			string section;
			string[] songParts;
			StringBuilder builder;
			string result;

			try
			{
				// Null contents throws here, and the catch then returns null unchanged.
				if (!contents.Contains("["))
				{
					result = contents;
				}
				else
				{
					// Moving every marker onto its own line means a marker in mid-line starts a
					// new part. Any text after that marker on the same line is dropped with the
					// marker.
					section = contents.Replace("[", "\n[");
					section = section.Substring(section.IndexOf("["));
					songParts = section.Split(new string[] { "\n" }, StringSplitOptions.None);

					builder = new StringBuilder(contents.Length);
					foreach (var part in songParts)
					{
						// A marker is kept only if it reads exactly "[chorus]" in any letter case.
						// All other markers are removed, while blank lines and lyric lines stay.
						if (!part.Trim().StartsWith("[") ||
							 part.Trim().ToLower() == "[chorus]")
						{
							builder.AppendLine(part);
						}
					}
					result = builder.ToString();
				}
			}
			catch
			{
				// Any failure during conversion falls back to the original, unconverted contents.
				result = contents;
			}

			return result;
		}

		#endregion
	}

	/// <summary>
	/// Specifies how the XML file containing EasiSlides songs is structured, and contains the code
	/// to read EasiSlides songs from it.
	/// </summary>
	[XmlRootAttribute("EasiSlides")]
	public class EasiSlidesSongDB
	{
		public EasiSlidesSongDB()
		{
			Songs = null;
		}

		public static EasiSlidesSongDB Deserialise(string dbFilename)
		{
			if (!File.Exists(dbFilename))
			{
				return null; // Don't open the file if it doesn't actually exist
			}
			else
			{
				try
				{
					var serialiser = new XmlSerializer(typeof(EasiSlidesSongDB));
					// FileShare.ReadWrite lets the file be read while another process has it open
					// for writing.
					using (var stream = File.Open(dbFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
					{
						// DTDs are skipped and no resolver is set, so the reader does not load
						// external resources named in the file.
						var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
						using (var reader = XmlReader.Create(stream, settings))
						{
							return serialiser.Deserialize(reader) as EasiSlidesSongDB;
						}
					}
				}
				catch
				{
					// A malformed file or one with an unexpected root element ends up here, so the
					// caller sees null and adds no songs instead of getting an exception.
					return null;
				}
			}
		}

		/// <summary>
		/// Gets an array of songs.
		/// </summary>
		[XmlElementAttribute("Item")]
		public EasiSlidesSong[] Songs
		{
			get;
			set;
		}
	}
}
