/*
 * Parses the header at the start of a Paradox table file. LoadHeader reads strictly in sequence:
 * the fixed header fields, then the per-field type, size and pointer entries, then the table name,
 * then the field names. Every read, including those whose results are discarded, keeps later
 * values at their right offsets. All multi-byte values are little-endian through the PxHelpers
 * readers. ParadoxDb keeps the result and uses its sizes, record count and field list to walk the
 * data blocks.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Veldeto.Paradox
{
    class PxHeader
    {
        public int RecordSize { get; set; }
        public int HeaderSize { get; set; }
        public PxFileType FileType { get; set; }
        public int MaxTableSize { get; set; }
        public int NumRecords { get; set; }
        public int NextBlock { get; set; }
        public int FileBlocks { get; set; }
        public int FirstBlock { get; set; }
        public int LastBlock { get; set; }
        public int Unknown1 { get; set; }
        public byte ModifiedFlags1 { get; set; }
        public byte IndexFieldNumber { get; set; }
        public int PrimaryIndexWorkspace { get; set; }
        public int UnknownPtr1 { get; set; }
        public short NumFields { get; set; }
        public short PrimaryKeyFields { get; set; }
        public int Encryption1 { get; set; }
        public int Encryption2 { get; set; }

        public byte SortOrder { get; set; }
        public byte ModifiedFlags2 { get; set; }

        public byte ChangeCount1 { get; set; }
        public byte ChangeCount2 { get; set; }

        public int FieldInfoPtr { get; set; }
        public bool WriteProtected { get; set; }
        public int FileVersionId { get; set; }
        public ushort MaxBlocks { get; set; }
        public byte NumAuxPasswords { get; set; }
        public int CryptInfoStartPtr { get; set; }
        public int CryptInfoEndPtr { get; set; }

        public int AutoIncrement { get; set; }

        public bool IndexUpdateRequired { get; set; }

        public byte RefIntegrity { get; set; }

        public int FileUpdateTime { get; set; }

        public short HiFieldID { get; set; }
        public short HiFieldIDinfo { get; set; }
        public short SometimesNumFields { get; set; }
        public short DosGlobalCodePage { get; set; }

        public short ChangeCount4 { get; set; }
        /// <summary>
        /// Filled in header order by ReadFieldInfo; this order fixes the order of values in each
        /// record and of columns in the table.
        /// </summary>
        public List<PxFieldInfo> FieldInfos { get; private set; }

        public int TableNamePtr { get; set; }
        public string TableName { get; private set; }


        public PxHeader()
        {
            FieldInfos = new List<PxFieldInfo>();
        }

        /// <summary>
        /// Opens its own read stream that allows shared write access and closes it before
        /// returning, so the caller reopens the file for the data pass.
        /// </summary>
        public static PxHeader LoadHeader(string filename)
        {
            using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var header = ReadFixedHeaders(stream);
                header.ReadFieldInfo(stream);

                byte[] tableNameBytes = null;
                // FileVersionId here is the value left by ReadFixedHeaders: either the single
                // byte, or the two-byte value that replaces it when that byte is 5 or more. Below
                // PxConstants.Version7 the table name takes 79 bytes, otherwise 261.
                if (header.FileVersionId < PxConstants.Version7)
                {
                    tableNameBytes = stream.ReadBytes(PxConstants.TableNameSize);
                }
                else
                {
                    tableNameBytes = stream.ReadBytes(PxConstants.TableNameSizeV7);
                }

                header.TableName = Encoding.ASCII.GetString(tableNameBytes);

                // For the three index file types no field names are read, and FieldName stays
                // null.
                switch (header.FileType)
                {
                    case PxFileType.PrimaryIndex:
                    case PxFileType.SecondaryIndex:
                    case PxFileType.SecIndexYG:
                        break;
                    default:
                        foreach (var info in header.FieldInfos)
                        {
                            // Names follow the table name as consecutive zero-terminated strings,
                            // taken in field order.
                            info.FieldName = ReadASCIIZString(stream);
                        }
                        break;
                }

                return header;
            }

        }


        /// <summary>
        /// Reads the fixed part of the header field by field; the skipped byte counts are part of
        /// the layout, and dropping or resizing any read shifts every value after it.
        /// </summary>
        private static PxHeader ReadFixedHeaders(FileStream stream)
        {
            PxHeader header = new PxHeader();

            header.RecordSize = stream.ReadShort();
            header.HeaderSize = stream.ReadShort();
            header.FileType = (PxFileType)stream.ReadByte();
            // MaxTableSize counts kilobytes: ParadoxDb and PxDataBlock multiply it by 1024 to get
            // the block length.
            header.MaxTableSize = stream.ReadByte();
            header.NumRecords = stream.ReadInt();

            header.NextBlock = stream.ReadUShort();
            header.FileBlocks = stream.ReadUShort();
            header.FirstBlock = stream.ReadUShort();
            header.LastBlock = stream.ReadUShort();

            header.Unknown1 = stream.ReadUShort();

            header.ModifiedFlags1 = (byte)stream.ReadByte();
            header.IndexFieldNumber = (byte)stream.ReadByte();

            header.PrimaryIndexWorkspace = stream.ReadInt();
            header.UnknownPtr1 = stream.ReadInt();

            stream.ReadBytes(3);

            header.NumFields = stream.ReadShort();
            header.PrimaryKeyFields = stream.ReadShort();

            header.Encryption1 = stream.ReadInt();
            header.SortOrder = (byte)stream.ReadByte();
            header.ModifiedFlags2 = (byte)stream.ReadByte();

            stream.ReadBytes(2);

            header.ChangeCount1 = (byte)stream.ReadByte();
            header.ChangeCount2 = (byte)stream.ReadByte();

            // newer table types use this instead of ChangeCount1 and ChangeCount2
            stream.ReadByte();
            stream.ReadInt();

            header.FieldInfoPtr = stream.ReadInt();
            // Only a byte equal to 1 counts as write-protected.
            header.WriteProtected = stream.ReadByte() == 1;
            header.FileVersionId = (byte)stream.ReadByte();

            header.MaxBlocks = stream.ReadUShort();

            //unused byte
            stream.ReadByte();

            // Used for aux password security and ref integrity
            header.NumAuxPasswords = (byte)stream.ReadByte();

            // 2 unknown bytes
            stream.ReadBytes(2);

            header.CryptInfoStartPtr = stream.ReadInt();
            header.CryptInfoEndPtr = stream.ReadInt();

            // One Unknown byte
            stream.ReadByte();

            header.AutoIncrement = stream.ReadInt();

            // Two unknown byte
            stream.ReadBytes(2);

            // Any nonzero byte sets the flag.
            header.IndexUpdateRequired = stream.ReadByte() != 0;

            // 5 Unknown bytes
            stream.ReadBytes(5);

            header.RefIntegrity = (byte)stream.ReadByte();

            // 2 Unknown bytes
            stream.ReadBytes(2);

            // The extended header is read only when the version byte is 5 or more; FileVersionId
            // is then overwritten by the two-byte value read next, which LoadHeader compares
            // against PxConstants.Version7.
            if (header.FileVersionId >= 5)
            {
                header.FileVersionId = stream.ReadShort();

                //unknown 
                stream.ReadShort();

                header.Encryption2 = stream.ReadInt();
                header.FileUpdateTime = stream.ReadInt();

                header.HiFieldID = stream.ReadShort();
                header.HiFieldIDinfo = stream.ReadShort();
                header.SometimesNumFields = stream.ReadShort();
                header.DosGlobalCodePage = stream.ReadShort();

                stream.ReadBytes(4);
                header.ChangeCount4 = stream.ReadShort();
                stream.ReadBytes(6);
            }
            return header;
        }

        /// <summary>
        /// Reads NumFields two-byte entries (type byte, then size byte), a four-byte table-name
        /// pointer, then one four-byte name pointer per field; three fields take 6 + 4 + 12 = 22
        /// bytes.
        /// </summary>
        private void ReadFieldInfo(FileStream stream)
        {
            for (short i = 0; i < NumFields; i++)
            {
                PxFieldType type = (PxFieldType)stream.ReadByte();
                int size = stream.ReadByte();
                FieldInfos.Add(PxFieldInfo.New(type, size));
            }

            TableNamePtr = stream.ReadInt();

            foreach (var info in FieldInfos)
            {
                info.FieldNamePtr = stream.ReadInt();
            }
        }

        /// <summary>
        /// Collects bytes up to a zero byte and decodes them as ASCII; the terminating zero is
        /// consumed but not included.
        /// </summary>
        private static string ReadASCIIZString(FileStream stream)
        {
            var strBytes = new List<byte>();
            byte c;
            while ((c = (byte)stream.ReadByte()) != 0)
            {
                strBytes.Add(c);
            }
            return Encoding.ASCII.GetString(strBytes.ToArray());
        }

    }
}
