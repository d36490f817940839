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
  public partial class SecureString : TBase
  {
    private byte[] _Characters;

    public byte[] Characters
    {
      get
      {
        return _Characters;
      }
      // The setter keeps the caller's array reference without copying it. Later changes to that
      // array show up in this object and in Write.
      set
      {
        __isset.Characters = true;
        this._Characters = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Characters;
    }
    public Isset __isset;

    public SecureString() {
    }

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
                // Binary data travels under the String wire type, so the check is for String. The
                // payload is taken as raw bytes, not decoded as text.
                Characters = iprot.ReadBinary();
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
        TStruct struc = new TStruct("SecureString");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Characters != null && __isset.Characters) {
          field.Name = "Characters";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(Characters);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SecureString(");
      bool __first = true;
      // StringBuilder.Append(byte[]) goes through object.ToString. The output therefore shows the
      // array's type name, never the bytes themselves.
      if (Characters != null && __isset.Characters) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Characters: ");
        __sb.Append(Characters);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
