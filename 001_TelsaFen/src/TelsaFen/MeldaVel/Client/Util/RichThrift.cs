/*
 * Serializes Thrift objects to and from byte arrays with the binary protocol over an in-memory
 * stream. DeepClone uses this to copy an object through a write-then-read round trip. parseBytes
 * throws on bad input, while parseBytesOrNull catches any exception and returns the default value.
 */
using System.IO;
using Thrift.Protocol;
using Thrift.Transport;

namespace TelsaFen.MeldaVel.Client.Util
{
    public static class RichThrift
    {
        public static byte[] asBytes(TBase obj)
        {
            using (MemoryStream memstream = new MemoryStream())
            {
                // The same memory stream serves as both the input and the output of the transport,
                // and writing uses only the output side.
                TBinaryProtocol protocol = new TBinaryProtocol(
                    new TStreamTransport(memstream, memstream)
                );

                obj.Write(protocol);

                // ToArray returns the whole written buffer regardless of the stream position.
                return memstream.ToArray();
            }
        }

        public static T parseBytes<T>(byte[] bytes) where T : TBase, new()
        {
            using (MemoryStream memstream = new MemoryStream(bytes))
            {
                T obj = new T();

                TBinaryProtocol protocol =  new TBinaryProtocol(
                    new TStreamTransport(memstream, memstream)
                );

                obj.Read(protocol);

                return obj;
            }
        }

        /// <summary>
        /// Returns default(T), which is null for class types, on any exception, including null
        /// bytes or truncated data.
        /// </summary>
        public static T parseBytesOrNull<T>(this byte[] bytes) where T : TBase, new()
        {
            try
            {
                using (MemoryStream memstream = new MemoryStream(bytes))
                {
                    T obj = new T();

                    TBinaryProtocol protocol = new TBinaryProtocol(
                        new TStreamTransport(memstream, memstream)
                    );

                    obj.Read(protocol);

                    return obj;
                }
            }
            catch (System.Exception)
            {
                return default (T);
            }
        }

        /// <summary>
        /// Rebuilds the copy from serialized bytes, so it shares no objects with the source and
        /// keeps only what Write serializes.
        /// </summary>
        public static T DeepClone<T>(this T obj) where T : TBase, new()
        {
            return parseBytes<T>(asBytes(obj));
        }
    }
}
