/*
 * Fetches memo data from the companion MB file for a record's offset, choosing how to read by the
 * type byte at the start of the addressed block.
 */
using System.Collections.Generic;
using System.IO;

namespace Veldeto.Paradox
{
    class PxMbFile
    {
        public static byte[] ReadBlob(string path, int offset, int length)
        {
            // Clearing the low byte yields the block start; for 0x00012305 the block is at
            // 0x00012300, and the low byte 5 is used below for type 3.
            int blobOffset = (int)(offset & 0xFFFFFF00);   //removed the last byte, as it is something different, not part of the actual offset.

            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Seek(blobOffset, SeekOrigin.Begin);

                int type = stream.ReadByte();
                stream.ReadUShort();

                var data = new List<byte>();

                switch (type)
                {
                    case 2:
                        int nLength = stream.ReadInt();
                        stream.ReadUShort();
                        // The stored length is clamped to the bytes left in the file and to no
                        // less than zero before reading.
                        long available = stream.Length - stream.Position;
                        if (nLength > available)
                        {
                            nLength = (int)available;
                        }
                        if (nLength < 0)
                        {
                            nLength = 0;
                        }
                        data.AddRange(stream.ReadBytes(nLength));
                        break;
                    case 3:
                        // After nine skipped bytes come 64 five-byte pointers (320 bytes), all
                        // read in sequence.
                        stream.ReadBytes(9);
                        List<PxMbBlobPointer> pointers = new List<PxMbBlobPointer>();
                        for (int i = 0; i < 64; i++)
                        {
                            pointers.Add(PxMbBlobPointer.ReadBlobPointer(stream));
                        }

                        // The offset's low byte is the index of this blob's pointer in the block.
                        pointers = pointers.GetRange(offset & 0xFF, 1);
                        pointers.ForEach((bp) =>
                            {
                                // A zero data offset adds nothing.
                                if (bp.DataOffsetDiv16 != 0)
                                {
                                    // Data lies at the block start plus DataOffsetDiv16 times 16:
                                    // DataOffsetDiv16 3 in block 0x12300 gives 0x12330; with
                                    // Num16ByteChunks 2 and BytesInLastChunk 7, 16 + 7 = 23 bytes
                                    // are read.
                                    int nPos = blobOffset + (bp.DataOffsetDiv16 * 16);
                                    stream.Seek(nPos, SeekOrigin.Begin);
                                    for (int i = 0; i < bp.Num16ByteChunks; i++)
                                    {
                                        int nBytesToRead = (i == bp.Num16ByteChunks - 1) ? bp.BytesInLastChunk : 16;
                                        data.AddRange(stream.ReadBytes(nBytesToRead));
                                    }
                                }
                            });

                        break;
                }

                // Any other type value returns an empty array.
                return data.ToArray();
            }
        }
    }
}
