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
  public partial class NullableI64 : TBase
  {
    private long _Value;

    public long Value
    {
      get
      {
        return _Value;
      }
      set
      {
        // Assigning any value, 0 included, sets the flag, so an explicit 0 can be told apart from
        // no value.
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
    /// Value is a long and cannot be null, so this flag is the only record of whether a value is
    /// present.
    /// </summary>
    public Isset __isset;

    public NullableI64() {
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
              // On a type mismatch the field is skipped. Value stays 0 and the flag stays clear.
              if (field.Type == TType.I64) {
                Value = iprot.ReadI64();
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
        TStruct struc = new TStruct("NullableI64");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Only the flag decides whether the field is written. An unset Value sends nothing, and
        // the reader sees the flag clear with Value at 0.
        if (__isset.Value) {
          field.Name = "Value";
          field.Type = TType.I64;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(Value);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("NullableI64(");
      bool __first = true;
      if (__isset.Value) {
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
