// Stand-in for the Thrift runtime (namespace Thrift.Protocol): written from this program's calls.
// The binary protocol really encodes and decodes values: big-endian integers, length-prefixed
// UTF-8 strings, versioned message headers.
using System;
using System.Text;
using Thrift.Transport;

namespace Thrift.Protocol
{
    public enum TType : byte
    {
        Stop = 0,
        Void = 1,
        Bool = 2,
        Byte = 3,
        Double = 4,
        I16 = 6,
        I32 = 8,
        I64 = 10,
        String = 11,
        Struct = 12,
        Map = 13,
        Set = 14,
        List = 15,
    }

    public enum TMessageType
    {
        Call = 1,
        Reply = 2,
        Exception = 3,
        Oneway = 4,
    }

    /// <summary>A value that writes itself to a protocol.</summary>
    public interface TAbstractBase
    {
        void Write(TProtocol oprot);
    }

    /// <summary>A value that reads and writes itself.</summary>
    public interface TBase : TAbstractBase
    {
        void Read(TProtocol iprot);
    }

    public struct TStruct
    {
        public TStruct(string name) : this() { Name = name; }
        public string Name { get; set; }
    }

    public struct TField
    {
        public TField(string name, TType type, short id) : this() { Name = name; Type = type; ID = id; }
        public string Name { get; set; }
        public TType Type { get; set; }
        public short ID { get; set; }
    }

    public struct TList
    {
        public TList(TType elementType, int count) : this() { ElementType = elementType; Count = count; }
        public TType ElementType { get; set; }
        public int Count { get; set; }
    }

    public struct TSet
    {
        public TSet(TType elementType, int count) : this() { ElementType = elementType; Count = count; }
        public TType ElementType { get; set; }
        public int Count { get; set; }
    }

    public struct TMap
    {
        public TMap(TType keyType, TType valueType, int count) : this() { KeyType = keyType; ValueType = valueType; Count = count; }
        public TType KeyType { get; set; }
        public TType ValueType { get; set; }
        public int Count { get; set; }
    }

    public struct TMessage
    {
        public TMessage(string name, TMessageType type, int seqID) : this() { Name = name; Type = type; SeqID = seqID; }
        public string Name { get; set; }
        public TMessageType Type { get; set; }
        public int SeqID { get; set; }
    }

    [Serializable]
    public class TProtocolException : TException
    {
        /// <summary>
        /// Thrift also defines UNKNOWN, SIZE_LIMIT and NOT_IMPLEMENTED. This stub keeps only these
        /// four codes, with the same numbers.
        /// </summary>
        public const int INVALID_DATA = 1;
        public const int NEGATIVE_SIZE = 2;
        public const int BAD_VERSION = 4;
        public const int DEPTH_LIMIT = 6;

        public int Type { get; private set; }

        public TProtocolException(int type, string message) : base(message) { Type = type; }
    }

    /// <summary>Reads and writes Thrift values on a transport.</summary>
    public abstract class TProtocol
    {
        private const int RECURSION_LIMIT = 64;
        private int recursionDepth;

        protected TProtocol(TTransport transport)
        {
            Transport = transport;
        }

        public TTransport Transport { get; private set; }

        /// <summary>Counts one more nested struct; refuses input nested beyond the limit.</summary>
        public void IncrementRecursionDepth()
        {
            if (recursionDepth >= RECURSION_LIMIT)
                throw new TProtocolException(TProtocolException.DEPTH_LIMIT, "Depth limit exceeded: " + recursionDepth);
            ++recursionDepth;
        }

        public void DecrementRecursionDepth()
        {
            --recursionDepth;
        }

        /// <summary>
        /// This stub declares no WriteMapBegin, WriteSetBegin or their end calls, which the Thrift
        /// TProtocol has.
        /// </summary>
        public abstract void WriteMessageBegin(TMessage message);
        public abstract void WriteMessageEnd();
        public abstract void WriteStructBegin(TStruct struc);
        public abstract void WriteStructEnd();
        public abstract void WriteFieldBegin(TField field);
        public abstract void WriteFieldEnd();
        public abstract void WriteFieldStop();
        public abstract void WriteListBegin(TList list);
        public abstract void WriteListEnd();
        public abstract void WriteBool(bool b);
        public abstract void WriteByte(sbyte b);
        public abstract void WriteI16(short i16);
        public abstract void WriteI32(int i32);
        public abstract void WriteI64(long i64);
        public abstract void WriteDouble(double d);
        public virtual void WriteString(string s)
        {
            WriteBinary(Encoding.UTF8.GetBytes(s));
        }
        public abstract void WriteBinary(byte[] b);

        public abstract TMessage ReadMessageBegin();
        public abstract void ReadMessageEnd();
        public abstract TStruct ReadStructBegin();
        public abstract void ReadStructEnd();
        public abstract TField ReadFieldBegin();
        public abstract void ReadFieldEnd();
        public abstract TMap ReadMapBegin();
        public abstract void ReadMapEnd();
        public abstract TList ReadListBegin();
        public abstract void ReadListEnd();
        public abstract TSet ReadSetBegin();
        public abstract void ReadSetEnd();
        public abstract bool ReadBool();
        public abstract sbyte ReadByte();
        public abstract short ReadI16();
        public abstract int ReadI32();
        public abstract long ReadI64();
        public abstract double ReadDouble();
        public virtual string ReadString()
        {
            var bytes = ReadBinary();
            return Encoding.UTF8.GetString(bytes);
        }
        public abstract byte[] ReadBinary();
    }

    /// <summary>The binary encoding: fixed-width big-endian numbers, length-prefixed bytes.</summary>
    public class TBinaryProtocol : TProtocol
    {
        private const uint VERSION_MASK = 0xffff0000;
        private const uint VERSION_1 = 0x80010000;

        private readonly byte[] buffer = new byte[8];

        public TBinaryProtocol(TTransport transport) : base(transport) { }

        /// <summary>Messages are written with the version header; both forms are read.</summary>
        public override void WriteMessageBegin(TMessage message)
        {
            WriteI32((int)(VERSION_1 | (uint)message.Type));
            WriteString(message.Name);
            WriteI32(message.SeqID);
        }

        public override void WriteMessageEnd() { }

        public override void WriteStructBegin(TStruct struc) { }

        public override void WriteStructEnd() { }

        public override void WriteFieldBegin(TField field)
        {
            WriteByte((sbyte)field.Type);
            WriteI16(field.ID);
        }

        public override void WriteFieldEnd() { }

        public override void WriteFieldStop()
        {
            WriteByte((sbyte)TType.Stop);
        }

        public override void WriteListBegin(TList list)
        {
            WriteByte((sbyte)list.ElementType);
            WriteI32(list.Count);
        }

        public override void WriteListEnd() { }

        public override void WriteBool(bool b)
        {
            WriteByte(b ? (sbyte)1 : (sbyte)0);
        }

        public override void WriteByte(sbyte b)
        {
            buffer[0] = (byte)b;
            Transport.Write(buffer, 0, 1);
        }

        public override void WriteI16(short i16)
        {
            buffer[0] = (byte)(i16 >> 8);
            buffer[1] = (byte)i16;
            Transport.Write(buffer, 0, 2);
        }

        public override void WriteI32(int i32)
        {
            for (int i = 0; i < 4; i++)
                buffer[i] = (byte)(i32 >> (8 * (3 - i)));
            Transport.Write(buffer, 0, 4);
        }

        public override void WriteI64(long i64)
        {
            for (int i = 0; i < 8; i++)
                buffer[i] = (byte)(i64 >> (8 * (7 - i)));
            Transport.Write(buffer, 0, 8);
        }

        public override void WriteDouble(double d)
        {
            WriteI64(BitConverter.DoubleToInt64Bits(d));
        }

        public override void WriteBinary(byte[] b)
        {
            WriteI32(b.Length);
            Transport.Write(b, 0, b.Length);
        }

        public override TMessage ReadMessageBegin()
        {
            int size = ReadI32();
            if (size < 0)
            {
                uint version = (uint)size & VERSION_MASK;
                if (version != VERSION_1)
                    throw new TProtocolException(TProtocolException.BAD_VERSION, "Bad version in ReadMessageBegin: " + version);
                var name = ReadString();
                return new TMessage(name, (TMessageType)(size & 0x000000ff), ReadI32());
            }
            var oldName = Encoding.UTF8.GetString(ReadBytes(size));
            var type = (TMessageType)ReadByte();
            return new TMessage(oldName, type, ReadI32());
        }

        public override void ReadMessageEnd() { }

        public override TStruct ReadStructBegin()
        {
            return new TStruct();
        }

        public override void ReadStructEnd() { }

        public override TField ReadFieldBegin()
        {
            var type = (TType)ReadByte();
            return new TField(string.Empty, type, type == TType.Stop ? (short)0 : ReadI16());
        }

        public override void ReadFieldEnd() { }

        public override TMap ReadMapBegin()
        {
            var keyType = (TType)ReadByte();
            var valueType = (TType)ReadByte();
            return new TMap(keyType, valueType, ReadSize());
        }

        public override void ReadMapEnd() { }

        public override TList ReadListBegin()
        {
            var elementType = (TType)ReadByte();
            return new TList(elementType, ReadSize());
        }

        public override void ReadListEnd() { }

        public override TSet ReadSetBegin()
        {
            var elementType = (TType)ReadByte();
            return new TSet(elementType, ReadSize());
        }

        public override void ReadSetEnd() { }

        public override bool ReadBool()
        {
            return ReadByte() == 1;
        }

        public override sbyte ReadByte()
        {
            Transport.ReadAll(buffer, 0, 1);
            return (sbyte)buffer[0];
        }

        public override short ReadI16()
        {
            Transport.ReadAll(buffer, 0, 2);
            return (short)((buffer[0] << 8) | buffer[1]);
        }

        public override int ReadI32()
        {
            Transport.ReadAll(buffer, 0, 4);
            return (buffer[0] << 24) | (buffer[1] << 16) | (buffer[2] << 8) | buffer[3];
        }

        public override long ReadI64()
        {
            Transport.ReadAll(buffer, 0, 8);
            long value = 0;
            for (int i = 0; i < 8; i++)
                value = (value << 8) | buffer[i];
            return value;
        }

        public override double ReadDouble()
        {
            return BitConverter.Int64BitsToDouble(ReadI64());
        }

        public override byte[] ReadBinary()
        {
            return ReadBytes(ReadSize());
        }

        private int ReadSize()
        {
            int size = ReadI32();
            if (size < 0)
                throw new TProtocolException(TProtocolException.NEGATIVE_SIZE, "Negative length: " + size);
            return size;
        }

        private byte[] ReadBytes(int size)
        {
            var bytes = new byte[size];
            Transport.ReadAll(bytes, 0, size);
            return bytes;
        }
    }

    public static class TProtocolUtil
    {
        /// <summary>Reads past one value of the given type, nested values included.</summary>
        public static void Skip(TProtocol prot, TType type)
        {
            prot.IncrementRecursionDepth();
            try
            {
                switch (type)
                {
                    case TType.Bool: prot.ReadBool(); break;
                    case TType.Byte: prot.ReadByte(); break;
                    case TType.I16: prot.ReadI16(); break;
                    case TType.I32: prot.ReadI32(); break;
                    case TType.I64: prot.ReadI64(); break;
                    case TType.Double: prot.ReadDouble(); break;
                    case TType.String: prot.ReadBinary(); break;
                    case TType.Struct:
                        prot.ReadStructBegin();
                        while (true)
                        {
                            var field = prot.ReadFieldBegin();
                            if (field.Type == TType.Stop)
                                break;
                            Skip(prot, field.Type);
                            prot.ReadFieldEnd();
                        }
                        prot.ReadStructEnd();
                        break;
                    case TType.Map:
                        var map = prot.ReadMapBegin();
                        for (int i = 0; i < map.Count; i++)
                        {
                            Skip(prot, map.KeyType);
                            Skip(prot, map.ValueType);
                        }
                        prot.ReadMapEnd();
                        break;
                    case TType.Set:
                        var set = prot.ReadSetBegin();
                        for (int i = 0; i < set.Count; i++)
                            Skip(prot, set.ElementType);
                        prot.ReadSetEnd();
                        break;
                    case TType.List:
                        var list = prot.ReadListBegin();
                        for (int i = 0; i < list.Count; i++)
                            Skip(prot, list.ElementType);
                        prot.ReadListEnd();
                        break;
                    default:
                        throw new TProtocolException(TProtocolException.INVALID_DATA, "Unknown data type " + (int)type);
                }
            }
            finally
            {
                prot.DecrementRecursionDepth();
            }
        }
    }
}
