/*
 * One five-byte pointer entry of an MB block: data offset in 16-byte units, chunk count, a
 * two-byte mod number and the byte count of the last chunk.
 */
using System.IO;

namespace Veldeto.Paradox
{
    class PxMbBlobPointer
    {
        public byte DataOffsetDiv16 { get; set; }
        public byte Num16ByteChunks { get; set; }
        public ushort ModNumber { get; set; }

        public byte BytesInLastChunk { get; set; }

        public static PxMbBlobPointer ReadBlobPointer(Stream stream)
        {
            return new PxMbBlobPointer()
            {
                DataOffsetDiv16 = (byte)stream.ReadByte(),
                Num16ByteChunks = (byte)stream.ReadByte(),
                ModNumber = stream.ReadUShort(),
                BytesInLastChunk = (byte)stream.ReadByte()
            };
        }
    }
}
