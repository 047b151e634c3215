/*
 * Little-endian binary readers added to Stream as extension methods; ReadBytes gathers the bytes
 * and the typed readers assemble them.
 */
using System;
using System.IO;

namespace Veldeto.Paradox
{
    static class PxHelpers
    {
        /// <summary>
        /// Stream.Read may return fewer bytes than asked, so this loops until count bytes arrive or
        /// a read returns 0; a short read at end of stream yields a shorter array rather than
        /// throwing.
        /// </summary>
        public static byte[] ReadBytes(this Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int pos = 0;
            int remaining = count;
            while (pos != count)
            {
                int bytesRead = stream.Read(buffer, pos, remaining);
                if (bytesRead == 0)
                {
                    break;
                }
                pos += bytesRead;
                remaining -= bytesRead;
            }

            if (pos == count)
            {
                return buffer;
            }

            // The read was short, so re-create the result array without empty section.
            byte[] result = new byte[pos];
            Array.Copy(buffer, 0, result, 0, pos);
            return result;
        }

        public static short ReadShort(this Stream stream)
        {
            var bytes = stream.ReadBytes(2);
            // A short read gives 0 instead of a partial value.
            if (bytes.Length != 2)
            {
                return 0;
            }

            // Low byte first: bytes 0x34, 0x12 give 0x1234.
            short value = (short)(bytes[0] | (bytes[1] << 8));
            return value;
        }

        public static ushort ReadUShort(this Stream stream)
        {
            var bytes = stream.ReadBytes(2);
            if (bytes.Length != 2)
            {
                return 0;
            }

            ushort value = (ushort)(bytes[0] | (bytes[1] << 8));
            return value;
        }

        public static int ReadInt(this Stream stream)
        {
            var bytes = stream.ReadBytes(4);
            if (bytes.Length != 4)
            {
                return 0;
            }

            // Shifting the fourth byte by 24 fills the sign bit, so 0xFF in that byte gives a
            // negative result.
            int value = (bytes[0] | (bytes[1] << 8) | bytes[2] << 16 | (bytes[3] << 24));
            return value;
        }
    }
}
