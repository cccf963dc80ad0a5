// Replacement for the Thrift runtime: the synchronous Thrift.Protocol API that the generated code calls; ApacheThrift does the binary encoding.
extern alias ApacheThrift;

using System.Threading.Tasks;
using A = ApacheThrift::Thrift.Protocol;
using AE = ApacheThrift::Thrift.Protocol.Entities;

namespace Thrift.Protocol
{
    public interface TAbstractBase
    {
        void Write(TProtocol oprot);
    }

    public interface TBase : TAbstractBase
    {
        void Read(TProtocol iprot);
    }

    /// <summary>
    /// Only these wire types exist here. Thrift's own TType also has Void, Byte, I16 and Set, and
    /// this TProtocol has no reads or writes for bytes, 16-bit integers, binary or sets.
    /// </summary>
    public enum TType : byte
    {
        Stop = 0,
        Bool = 2,
        Double = 4,
        I32 = 8,
        I64 = 10,
        String = 11,
        Struct = 12,
        Map = 13,
        List = 15,
    }

    public struct TField
    {
        public string Name { get; set; }
        public TType Type { get; set; }
        public short ID { get; set; }
    }

    public struct TStruct
    {
        public TStruct(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public struct TList
    {
        public TList(TType elementType, int count)
        {
            ElementType = elementType;
            Count = count;
        }

        public TType ElementType { get; }
        public int Count { get; }
    }

    public struct TMap
    {
        public TMap(TType keyType, TType valueType, int count)
        {
            KeyType = keyType;
            ValueType = valueType;
            Count = count;
        }

        public TType KeyType { get; }
        public TType ValueType { get; }
        public int Count { get; }
    }

    /// <summary>
    /// Each call runs ApacheThrift's asynchronous one to its end; on a memory stream it has
    /// already finished when it returns.
    /// </summary>
    public abstract class TProtocol
    {
        internal TProtocol(A.TProtocol inner)
        {
            Inner = inner;
        }

        internal A.TProtocol Inner { get; }

        public void IncrementRecursionDepth() { Inner.IncrementRecursionDepth(); }
        public void DecrementRecursionDepth() { Inner.DecrementRecursionDepth(); }

        public void ReadStructBegin() { Sync(Inner.ReadStructBeginAsync()); }
        public void ReadStructEnd() { Sync(Inner.ReadStructEndAsync()); }

        public TField ReadFieldBegin()
        {
            var field = Sync(Inner.ReadFieldBeginAsync());
            return new TField { Name = field.Name, Type = (TType)field.Type, ID = field.ID };
        }

        public void ReadFieldEnd() { Sync(Inner.ReadFieldEndAsync()); }

        public TList ReadListBegin()
        {
            var list = Sync(Inner.ReadListBeginAsync());
            return new TList((TType)list.ElementType, list.Count);
        }

        public void ReadListEnd() { Sync(Inner.ReadListEndAsync()); }

        public TMap ReadMapBegin()
        {
            var map = Sync(Inner.ReadMapBeginAsync());
            return new TMap((TType)map.KeyType, (TType)map.ValueType, map.Count);
        }

        public void ReadMapEnd() { Sync(Inner.ReadMapEndAsync()); }
        public bool ReadBool() { return Sync(Inner.ReadBoolAsync()); }
        public int ReadI32() { return Sync(Inner.ReadI32Async()); }
        public long ReadI64() { return Sync(Inner.ReadI64Async()); }
        public double ReadDouble() { return Sync(Inner.ReadDoubleAsync()); }
        public string ReadString() { return Sync(Inner.ReadStringAsync()); }

        public void WriteStructBegin(TStruct struc) { Sync(Inner.WriteStructBeginAsync(new AE.TStruct(struc.Name))); }
        public void WriteStructEnd() { Sync(Inner.WriteStructEndAsync()); }
        public void WriteFieldBegin(TField field) { Sync(Inner.WriteFieldBeginAsync(new AE.TField(field.Name, (AE.TType)field.Type, field.ID))); }
        public void WriteFieldEnd() { Sync(Inner.WriteFieldEndAsync()); }
        public void WriteFieldStop() { Sync(Inner.WriteFieldStopAsync()); }
        public void WriteListBegin(TList list) { Sync(Inner.WriteListBeginAsync(new AE.TList((AE.TType)list.ElementType, list.Count))); }
        public void WriteListEnd() { Sync(Inner.WriteListEndAsync()); }

        public void WriteMapBegin(TMap map)
        {
            Sync(Inner.WriteMapBeginAsync(new AE.TMap((AE.TType)map.KeyType, (AE.TType)map.ValueType, map.Count)));
        }

        public void WriteMapEnd() { Sync(Inner.WriteMapEndAsync()); }
        public void WriteBool(bool b) { Sync(Inner.WriteBoolAsync(b)); }
        public void WriteI32(int i32) { Sync(Inner.WriteI32Async(i32)); }
        public void WriteI64(long i64) { Sync(Inner.WriteI64Async(i64)); }
        public void WriteDouble(double d) { Sync(Inner.WriteDoubleAsync(d)); }
        public void WriteString(string s) { Sync(Inner.WriteStringAsync(s)); }

        internal static void Sync(Task task)
        {
            task.GetAwaiter().GetResult();
        }

        internal static T Sync<T>(ValueTask<T> task)
        {
            return task.GetAwaiter().GetResult();
        }
    }

    public class TBinaryProtocol : TProtocol
    {
        public TBinaryProtocol(Thrift.Transport.TTransport trans)
            : base(new A.TBinaryProtocol(trans.Inner))
        {
        }
    }

    public static class TProtocolUtil
    {
        /// <summary>Skips a value of any wire type, nested structs, lists, maps and sets included.</summary>
        public static void Skip(TProtocol prot, TType type)
        {
            TProtocol.Sync(A.Utilities.TProtocolUtil.SkipAsync(prot.Inner, (AE.TType)type, default));
        }
    }
}
