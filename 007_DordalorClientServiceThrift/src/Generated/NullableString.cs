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
  public partial class NullableString : TBase
  {
    private string _Value;

    public string Value
    {
      get
      {
        return _Value;
      }
      set
      {
        // Assigning null sets the flag as well, but Write leaves null out, so the flag alone does
        // not mean a value will be sent.
        __isset.Value = true;
        this._Value = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Value;
    }
    /// <summary>
    /// Once this passes through Write and Read, a null Value with its flag set arrives as unset.
    /// Both cases come back with the flag clear.
    /// </summary>
    public Isset __isset;

    public NullableString() {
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
              // A field with the wrong wire type is skipped. Value stays null and the flag stays
              // clear.
              if (field.Type == TType.String) {
                Value = iprot.ReadString();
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
        TStruct struc = new TStruct("NullableString");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null Value is omitted even when its flag is set.
        if (Value != null && __isset.Value) {
          field.Name = "Value";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Value);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("NullableString(");
      bool __first = true;
      if (Value != null && __isset.Value) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Value: ");
        __sb.Append(Value);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
