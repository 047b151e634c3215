/*
 * Reads a Paradox table file into a DataSet holding one DataTable. Read loads the header through
 * PxHeader, then walks the data blocks from the end of the header with PxDataBlock, which also
 * pulls memo text from the companion MB file found via DatabaseFile. The header is kept in a field
 * because CreateTableColumns builds the columns from its field list, so that method must run after
 * the header is loaded. Only text-valued fields are copied into rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;

namespace Veldeto.Paradox
{
    public class ParadoxDb
    {
        /// <summary>
        /// Path of the table file; PxDataBlock also derives the memo file's path from it by
        /// swapping the extension for MB.
        /// </summary>
        public string DatabaseFile { get; private set; }

        /// <summary>
        /// Set by each call to Read and replaced on every later call; CreateTableColumns depends on
        /// it.
        /// </summary>
        private PxHeader m_header;
        private List<PxDataBlock> m_dataBlocks;

        /// <summary>
        /// Only stores the path; nothing is opened or checked until Read.
        /// </summary>
        public ParadoxDb(string dbFile)
        {
            DatabaseFile = dbFile;
        }

        public DataSet Read()
        {
            if (!File.Exists(DatabaseFile))
            {
                throw new FileNotFoundException("The file " + DatabaseFile + " could not be found");
            }

            // The header is read through its own stream before the data pass, because the loop
            // below needs HeaderSize, MaxTableSize and NumRecords.
            m_header = PxHeader.LoadHeader(DatabaseFile);

            m_dataBlocks = new List<PxDataBlock>();

            using (FileStream fs = new FileStream(DatabaseFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // Blocks sit back to back after the header, each MaxTableSize KB long: with
                // HeaderSize 2048 and MaxTableSize 4, blocks start at 2048, 6144 and 10240.
                long itemIndex = fs.Seek(m_header.HeaderSize, SeekOrigin.Begin);

                // The counter advances by each block's record count rather than by one, so reading
                // stops once the blocks read account for NumRecords; a NumRecords of zero reads no
                // block and yields a table with columns only.
                for (int i = 0; i < m_header.NumRecords;)
                {
                    var dataBlock = PxDataBlock.Read(fs, this, m_header);
                    m_dataBlocks.Add(dataBlock);
                    i += dataBlock.NumRecords;
                    // Positions the stream at the next block start computed from the running
                    // offset, independent of how far the block reader advanced.
                    itemIndex = fs.Seek(itemIndex + m_header.MaxTableSize * 1024, SeekOrigin.Begin);
                }

            }

            DataTable table = new DataTable(Path.GetFileNameWithoutExtension(DatabaseFile));
            CreateTableColumns(table);
            foreach (PxDataBlock dataBlock in m_dataBlocks)
            {
                foreach (PxRecord record in dataBlock.Records)
                {
                    var row = table.NewRow();

                    // Values in a record share index order with FieldInfos and with the columns
                    // added by CreateTableColumns, so i addresses all three.
                    for (int i = 0; i < m_header.FieldInfos.Count; i++)
                    {
                        PxFieldInfo fieldInfo = m_header.FieldInfos[i];

                        switch (fieldInfo.FieldType)
                        {
                            case PxFieldType.Alpha:
                            case PxFieldType.MemoBlob:
                            case PxFieldType.FormattedMemoBlob:
                                // Only Alpha and memo values are copied; every other column stays
                                // unset and holds DBNull, since their record entries are only
                                // type-name placeholders.
                                row[table.Columns[i]] = record[i] as string;
                                break;

                            default:
                                break;
                                
                        }
                    }

                    table.Rows.Add(row);
                }
            }

            return new DataSet("Paradox DB")
            {
                Tables = { table }
            };
        }

        /// <summary>
        /// Adds one column per header field, in header order, named after the field name read from
        /// the header and typed from its field type.
        /// </summary>
        private void CreateTableColumns(DataTable table)
        {
            foreach (PxFieldInfo fieldInfo in m_header.FieldInfos)
            {
                DataColumn col = new DataColumn();
                col.ColumnName = fieldInfo.FieldName;
                switch (fieldInfo.FieldType)
                {
                    case PxFieldType.Alpha:
                    case PxFieldType.MemoBlob:
                    case PxFieldType.FormattedMemoBlob:
                        col.DataType = typeof(string);
                        break;
                    case PxFieldType.LongInt:
                    case PxFieldType.Timestamp:
                    case PxFieldType.AutoIncrement:
                    case PxFieldType.BCD:
                        col.DataType = typeof(Int32);
                        break;
                    case PxFieldType.BinLargeObj:
                    case PxFieldType.OLE:
                    case PxFieldType.Bytes:
                        col.DataType = typeof(byte[]);
                        break;
                    case PxFieldType.Currency:
                    case PxFieldType.Number:
                        col.DataType = typeof(double);
                        break;
                    case PxFieldType.Date:
                    case PxFieldType.Time:
                        col.DataType = typeof(DateTime);
                        break;
                    case PxFieldType.GraphicBlob:
                        col.DataType = typeof(Bitmap);
                        break;
                    case PxFieldType.Logical:
                        col.DataType = typeof(object);
                        break;
                    case PxFieldType.ShortInt:
                        col.DataType = typeof(short);
                        break;
                    // Types not listed keep the DataColumn default type, string.
                    default:
                        break;
                }

                table.Columns.Add(col);
            }
        }
    }
}
