/*
 * Copies streams in fixed-size chunks: CopyTo moves bytes between two streams, and ToArray drains
 * a stream into a byte array through it.
 */
using System.IO;
using System.Runtime;

namespace TelsaFen.MeldaVel.Client.Util
{
    public static class IO
    {
        private const int InternalBufferSize = 1024 * 16;

        public static void CopyTo(Stream src, Stream dst, int size = InternalBufferSize)
        {
            byte[] bytes = new byte[size];

            int countBytes;

            // Reads from the current position until Read returns 0 at end of stream, and each
            // write passes on only the bytes actually read.
            while ((countBytes = src.Read(bytes, 0, bytes.Length)) > 0)
            {
                dst.Write(bytes, 0, countBytes);
            }
        }

        public static byte[] ToArray(this Stream src, int size = InternalBufferSize)
        {
            MemoryStream memstream = new MemoryStream();

            // Only the bytes after the source's current position are captured.
            CopyTo(src, memstream, size);

            return memstream.ToArray();
        }
    }
}
