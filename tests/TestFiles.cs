using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Xunit;

// Windows Forms under Mono is not safe to use from several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace SundayWorship.Tests
{
    /// <summary>
    /// Files the tests write, each in a folder of its own; the per-user data folder is one too.
    /// </summary>
    internal static class TestFiles
    {
        [ModuleInitializer]
        internal static void UseOwnDataFolder()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", NewFolder());
        }

        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "sundayworship-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Write(string name, string text)
        {
            var path = Path.Combine(NewFolder(), name);
            File.WriteAllText(path, text);
            return path;
        }

        public static string WriteParadoxSongs(params string[][] rows) => WriteParadoxSongs(4, 0x0c, false, rows);

        /// <summary>
        /// A Paradox 4 Songs.DB with the alpha fields Title, Author, Copyright and the memo field
        /// Words (of the given field type), one block of the given size per row. The words go to
        /// Songs.MB, each in a 4 KB block of its own, or all sub-allocated in one block.
        /// </summary>
        public static string WriteParadoxSongs(int blockKb, byte memoType, bool subAllocated, params string[][] rows)
        {
            var folder = NewFolder();
            const int alpha = 40, memo = 20, recordSize = 3 * alpha + memo, headerSize = 2048;
            var db = new MemoryStream();
            var w = new BinaryWriter(db);
            w.Write((short)recordSize);
            w.Write((short)headerSize);
            w.Write((byte)0);                    // indexed table
            w.Write((byte)blockKb);
            w.Write(rows.Length);
            db.Position = 33;
            w.Write((short)4);                   // fields
            db.Position = 57;
            w.Write((byte)3);                    // version below 5: field info starts at 88
            db.Position = 88;
            foreach (var size in new[] { alpha, alpha, alpha })
            {
                w.Write((byte)0x01);
                w.Write((byte)size);
            }
            w.Write(memoType);
            w.Write((byte)memo);
            w.Write(new byte[4 + 4 * 4 + 79]);   // table and field name pointers, table name
            foreach (var name in new[] { "Title", "Author", "Copyright", "Words" })
            {
                w.Write(Encoding.ASCII.GetBytes(name));
                w.Write((byte)0);
            }

            var mb = new MemoryStream();
            mb.SetLength(4096);
            var mbw = new BinaryWriter(mb);
            for (int i = 0; i < rows.Length; i++)
            {
                long block = headerSize + i * blockKb * 1024;
                db.Position = block;
                w.Write((short)0);
                w.Write((short)(i + 1));
                w.Write((short)0);               // one record in this block
                for (int f = 0; f < 3; f++)
                {
                    var bytes = new byte[alpha];
                    Encoding.ASCII.GetBytes(rows[i][f]).CopyTo(bytes, 0);
                    w.Write(bytes);
                }
                var words = Encoding.ASCII.GetBytes(rows[i][3]);
                int offset = subAllocated ? 4096 + i + 1 : (int)mb.Length;
                w.Write(new byte[memo - 10]);
                w.Write(words.Length == 0 ? 0 : offset);
                w.Write(words.Length);
                w.Write((short)1);
                if (subAllocated)
                {
                    // Pointer i + 1 of the block's table (from byte 12) and its data, 16 bytes a row.
                    mb.SetLength(8192);
                    mb.Position = 4096;
                    mbw.Write((byte)3);
                    mb.Position = 4096 + 12 + 5 * (i + 1);
                    mbw.Write((byte)(21 + i));
                    mbw.Write((byte)1);
                    mbw.Write((ushort)1);
                    mbw.Write((byte)words.Length);
                    mb.Position = 4096 + (21 + i) * 16;
                    mbw.Write(words);
                    continue;
                }
                mb.Position = offset;
                mbw.Write((byte)2);
                mbw.Write((ushort)1);
                mbw.Write(words.Length);
                mbw.Write((ushort)1);
                mbw.Write(words);
                mb.SetLength(offset + 4096);
            }
            db.SetLength(headerSize + rows.Length * blockKb * 1024);
            File.WriteAllBytes(Path.Combine(folder, "Songs.MB"), mb.ToArray());
            var path = Path.Combine(folder, "Songs.DB");
            File.WriteAllBytes(path, db.ToArray());
            return path;
        }
    }
}
