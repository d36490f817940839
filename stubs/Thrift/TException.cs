// Stand-in for the Thrift runtime (namespace Thrift): written from this program's calls.
using System;

namespace Thrift
{
    /// <summary>Base of every exception that crosses a Thrift connection.</summary>
    [Serializable]
    public class TException : Exception
    {
        public TException() { }

        public TException(string message) : base(message) { }

        public TException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// The error a processor sends back for a call it cannot handle; the client reads it back and
    /// throws it.
    /// </summary>
    [Serializable]
    public class TApplicationException : TException
    {
        public enum ExceptionType
        {
            Unknown = 0,
            UnknownMethod = 1,
            InvalidMessageType = 2,
            WrongMethodName = 3,
            BadSequenceID = 4,
            MissingResult = 5,
            InternalError = 6,
            ProtocolError = 7,
        }

        public ExceptionType Type { get; private set; }

        public TApplicationException(ExceptionType type) { Type = type; }

        public TApplicationException(ExceptionType type, string message) : base(message) { Type = type; }

        public static TApplicationException Read(Protocol.TProtocol iprot)
        {
            string message = null;
            ExceptionType type = ExceptionType.Unknown;
            iprot.ReadStructBegin();
            while (true)
            {
                var field = iprot.ReadFieldBegin();
                if (field.Type == Protocol.TType.Stop)
                    break;
                if (field.ID == 1 && field.Type == Protocol.TType.String)
                    message = iprot.ReadString();
                else if (field.ID == 2 && field.Type == Protocol.TType.I32)
                    type = (ExceptionType)iprot.ReadI32();
                else
                    Protocol.TProtocolUtil.Skip(iprot, field.Type);
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            return new TApplicationException(type, message);
        }

        public void Write(Protocol.TProtocol oprot)
        {
            oprot.WriteStructBegin(new Protocol.TStruct("TApplicationException"));
            if (!string.IsNullOrEmpty(Message))
            {
                oprot.WriteFieldBegin(new Protocol.TField("message", Protocol.TType.String, 1));
                oprot.WriteString(Message);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldBegin(new Protocol.TField("type", Protocol.TType.I32, 2));
            oprot.WriteI32((int)Type);
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }
    }

    /// <summary>Handles one incoming call: reads the message, runs it and writes the reply.</summary>
    public interface TProcessor
    {
        /// <summary>Returns false when the connection has ended and no call was read.</summary>
        bool Process(Protocol.TProtocol iprot, Protocol.TProtocol oprot);
    }
}
