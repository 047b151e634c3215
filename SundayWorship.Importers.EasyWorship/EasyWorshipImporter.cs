/*
 * Reads EasyWorship Paradox song databases into the Songs list, one song per row of each file's
 * Songs table, clearing the list at the start of every Import call.
 */
using Veldeto.Paradox;
using SundayWorship.Import;
using SundayWorship.TextContent;
using System.Collections.Generic;
using System.Data;

namespace SundayWorship.Importers.EasyWorship
{
	public class EasyWorshipImporter : ISongImporter
	{
		public EasyWorshipImporter() => Songs = new List<ISong>();

		public string DisplayName => "EasyWorship song database";

		public void Import(IEnumerable<string> paths)
		{
			// Songs accumulate across these paths but never across calls.
			Songs.Clear();
			foreach (var path in paths)
				DoImport(path);
		}

		public void Import(string path)
		{
			Songs.Clear();
			DoImport(path);
		}

		public List<ISong> Songs { get; private set; }

		public string Filter => "EasyWorship|Songs.DB";

		public bool MultiSelect => false;

		private void DoImport(string path)
		{
			DataSet dbData = new ParadoxDb(path).Read();

			// A database without this table adds nothing, without error.
			if (!dbData.Tables.Contains("Songs"))
				return;

			foreach (DataRow r in dbData.Tables["Songs"].Rows)
			{
				// The as casts give null for DBNull or non-string values.
				Song song = new Song(
					r["Title"] as string,
					r["Author"] as string,
					r["Copyright"] as string,
					r["Words"] as string);

				Songs.Add(song);
			}
		}
	}
}
