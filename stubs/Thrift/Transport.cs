// Replacement for the Thrift runtime: the Thrift.Transport types that the client builds; ApacheThrift's stream transport does the work.
extern alias ApacheThrift;

using System.IO;
using A = ApacheThrift::Thrift.Transport;

namespace Thrift.Transport
{
    public abstract class TTransport
    {
        internal TTransport(A.TTransport inner)
        {
            Inner = inner;
        }

        internal A.TTransport Inner { get; }
    }

    /// <summary>Reads from one stream and writes straight into the other, without a buffer.</summary>
    public class TStreamTransport : TTransport
    {
        public TStreamTransport(Stream inputStream, Stream outputStream)
            : base(new A.Client.TStreamTransport(inputStream, outputStream, new ApacheThrift::Thrift.TConfiguration()))
        {
        }
    }
}
