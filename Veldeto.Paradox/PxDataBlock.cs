/*
 * Reads one data block of a table: a six-byte block header, then fixed-size records whose fields
 * are decoded in header field order. Alpha text is read in place, memo fields may be fetched from
 * the MB file through PxMbFile, and other types only get a type-name placeholder. The stream is
 * left at the start of the next block whatever the fields consumed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Veldeto.Paradox
{
    class PxDataBlock
    {
        public ushort NextBlock { get; set; }
        public ushort BlockNumber { get; set; }
        public short AddDataSize { get; set; }
        public bool IsLast { get; set; }
        public int NumRecords { get; set; }
        public List<PxRecord> Records { get; private set; }


        public static PxDataBlock Read(Stream stream, ParadoxDb database, PxHeader header)
        {
            var block = new PxDataBlock();
            long startPosition = stream.Position;

            // Read block header information
            block.NextBlock = stream.ReadUShort();  // next block # or zero if this is the last block
            block.BlockNumber = stream.ReadUShort();  // the block number (used for reference)
            block.AddDataSize = stream.ReadShort();

            // Record count comes from the size value: RecordSize 50 and AddDataSize 100 give
            // 100/50+1 = 3 records, and AddDataSize -50 gives -1+1 = 0.
            block.NumRecords = (block.AddDataSize / header.RecordSize) + 1;
            var blockDataSize = header.MaxTableSize * 1024;

            block.Records = new List<PxRecord>();
            for (int i = 0; i < block.NumRecords; i++)
            {
                long blockStartPosition = stream.Position;
                var record = new PxRecord();
                block.Records.Add(record);

                //Read the record.
                ReadFields(stream, database, header, record);

                // Seeking to the record start plus RecordSize keeps the next record aligned even
                // when a field branch read fewer bytes than the field holds, as the memo branch
                // does when its offset is zero.
                stream.Seek(blockStartPosition + header.RecordSize, SeekOrigin.Begin);
            }

            // Moves past any unused tail of the block.
            stream.Seek(startPosition + blockDataSize, SeekOrigin.Begin);

            return block;
        }

        /// <summary>
        /// Appends one value per FieldInfo, so the value indexes match the column indexes ParadoxDb
        /// uses.
        /// </summary>
        private static void ReadFields(Stream stream, ParadoxDb database, PxHeader header, List<object> fieldValues)
        {
            foreach (PxFieldInfo info in header.FieldInfos)
            {
                switch (info.FieldType)
                {
                    case PxFieldType.Alpha:
                        //doesn't contain null characters, does contain empty bytes until (size) bytes are read.
                        byte[] aBytes = stream.ReadBytes(info.FieldSize);
                        // Trimming zero bytes from both ends drops the padding that fills the rest
                        // of the field.
                        fieldValues.Add(Encoding.ASCII.GetString(aBytes).Trim('\0'));
                        break;
                    case PxFieldType.MemoBlob:
                    case PxFieldType.FormattedMemoBlob:
                        // Contains null characters, make sure to skip past them.
                        // All memo fields are 10 bytes long in the record, and contain a pointer to the data.
                        int bytesToRead = info.FieldSize - 10;
                        byte[] memoBytes = stream.ReadBytes(bytesToRead);

                        int blobOffset = stream.ReadInt();
                        if (blobOffset != 0)
                        {
                            int blobLength = stream.ReadInt();
                            stream.ReadShort();
                            string blobPath = Path.ChangeExtension(database.DatabaseFile, "MB");
                            // A null result keeps the inline bytes.
                            memoBytes = PxMbFile.ReadBlob(blobPath, blobOffset, blobLength) ?? memoBytes;
                        }

                        fieldValues.Add(Encoding.ASCII.GetString(memoBytes).Trim('\0'));
                        break;

                    default:
                        // The type name stands in as the value, and the field's bytes are skipped
                        // unread.
                        fieldValues.Add(info.FieldType.ToString());
                        stream.Seek(info.FieldSize,SeekOrigin.Current);
                        break;
                }
            }
        }
    }
}
