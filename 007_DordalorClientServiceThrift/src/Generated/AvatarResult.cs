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
  public partial class AvatarResult : TBase
  {
    /// <summary>
    /// Setters raise the matching __isset flag; Write sends a field only when it is flagged and
    /// non-null.
    /// </summary>
    private string _Email;
    private byte[] _AvatarBytes;

    public string Email
    {
      get
      {
        return _Email;
      }
      set
      {
        __isset.Email = true;
        this._Email = value;
      }
    }

    public byte[] AvatarBytes
    {
      get
      {
        return _AvatarBytes;
      }
      set
      {
        __isset.AvatarBytes = true;
        this._AvatarBytes = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Email;
      public bool AvatarBytes;
    }
    public Isset __isset;

    public AvatarResult() {
    }

    /// <summary>
    /// Fields missing from the stream keep their prior values, and a known ID with a wrong wire
    /// type is skipped without error.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Lowered in finally, so a failed read leaves the protocol's depth count where it was.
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
                Email = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                // Binary shares Thrift's string wire type, hence the String check; ReadBinary
                // keeps the raw bytes with no text decoding.
                AvatarBytes = iprot.ReadBinary();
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
        TStruct struc = new TStruct("AvatarResult");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Email != null && __isset.Email) {
          field.Name = "Email";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Email);
          oprot.WriteFieldEnd();
        }
        if (AvatarBytes != null && __isset.AvatarBytes) {
          field.Name = "AvatarBytes";
          // Declared as String on the wire to match the String check in Read; WriteBinary sends
          // the bytes unchanged.
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(AvatarBytes);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("AvatarResult(");
      bool __first = true;
      if (Email != null && __isset.Email) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Email: ");
        __sb.Append(Email);
      }
      if (AvatarBytes != null && __isset.AvatarBytes) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AvatarBytes: ");
        __sb.Append(AvatarBytes);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
