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
  public partial class ThriftException : global::Thrift.TException, TBase
  {
    /// <summary>
    /// Holds the message carried in field 1. The __isset.ErrorDetails flag records whether it was
    /// ever assigned.
    /// </summary>
    private string _ErrorDetails;

    public string ErrorDetails
    {
      get
      {
        return _ErrorDetails;
      }
      set
      {
        // Assigning null still marks the field as set, so Write and ToString also test for null
        // before emitting it.
        __isset.ErrorDetails = true;
        this._ErrorDetails = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool ErrorDetails;
    }
    public Isset __isset;

    public ThriftException() {
    }

    public void Read (TProtocol iprot)
    {
      // The finally block always undoes this increment, so a throw while reading leaves the
      // protocol's depth count balanced.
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
                ErrorDetails = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown field ids are skipped rather than rejected, so a sender with extra fields
            // can still be read.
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
        TStruct struc = new TStruct("ThriftException");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (ErrorDetails != null && __isset.ErrorDetails) {
          field.Name = "ErrorDetails";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ErrorDetails);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("ThriftException(");
      bool __first = true;
      if (ErrorDetails != null && __isset.ErrorDetails) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ErrorDetails: ");
        __sb.Append(ErrorDetails);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
