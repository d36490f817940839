/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dordalor.Client.Service.Thrift.Generated
{
  [System.Serializable]
  public partial class ConcurrencyException : global::Thrift.TException, TBase
  {
    /// <summary>
    /// Field 1 on the wire. A reader of another type skips it, which leaves the message unset.
    /// </summary>
    private string _Message;

    /// <summary>
    /// `new` hides the inherited Exception.Message. A caller holding this object as TException or
    /// Exception reads the base property, not this field.
    /// </summary>
    public new string Message
    {
      get
      {
        return _Message;
      }
      set
      {
        __isset.Message = true;
        this._Message = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Message;
    }
    public Isset __isset;

    public ConcurrencyException() {
    }

    /// <summary>
    /// This goes through the property so that __isset.Message is raised and Write sends the text. A
    /// null message is still left off the wire.
    /// </summary>
    public ConcurrencyException(string message) : this() {
      this.Message = message;
    }

    /// <summary>
    /// Unknown field IDs are skipped, so a peer that sends extra fields does not break this reader.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      iprot.IncrementRecursionDepth();
      try
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.String) {
                Message = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }
      finally
      {
        iprot.DecrementRecursionDepth();
      }
    }

    public void Write(TProtocol oprot)
    {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("ConcurrencyException");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Message != null && __isset.Message) {
          field.Name = "Message";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Message);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    public override string ToString()
    {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("ConcurrencyException(");
      bool __first = true;
      if (Message != null && __isset.Message) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Message: ");
        __sb.Append(Message);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
