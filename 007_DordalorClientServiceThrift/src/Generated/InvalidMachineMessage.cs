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
  public partial class InvalidMachineMessage : TBase
  {
    /// <summary>
    /// Guid travels as Thrift binary. DisplayMessage is a bool with no null state, so its flag
    /// alone decides whether it is sent.
    /// </summary>
    private byte[] _Guid;
    private bool _DisplayMessage;

    public byte[] Guid
    {
      get
      {
        return _Guid;
      }
      set
      {
        __isset.Guid = true;
        this._Guid = value;
      }
    }

    public bool DisplayMessage
    {
      get
      {
        return _DisplayMessage;
      }
      set
      {
        __isset.DisplayMessage = true;
        this._DisplayMessage = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Guid;
      public bool DisplayMessage;
    }
    public Isset __isset;

    public InvalidMachineMessage() {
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
                // Binary shares the String type code on the wire, so ID 1 is checked against
                // TType.String and read with ReadBinary.
                Guid = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Bool) {
                DisplayMessage = iprot.ReadBool();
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
        TStruct struc = new TStruct("InvalidMachineMessage");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Guid != null && __isset.Guid) {
          field.Name = "Guid";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(Guid);
          oprot.WriteFieldEnd();
        }
        // Written whenever flagged, including when false. A new instance sends no field 2, so the
        // reader keeps its own default.
        if (__isset.DisplayMessage) {
          field.Name = "DisplayMessage";
          field.Type = TType.Bool;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(DisplayMessage);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("InvalidMachineMessage(");
      bool __first = true;
      if (Guid != null && __isset.Guid) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Guid: ");
        // A byte array goes to Append(object), which prints its type name rather than the bytes.
        __sb.Append(Guid);
      }
      if (__isset.DisplayMessage) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DisplayMessage: ");
        __sb.Append(DisplayMessage);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
