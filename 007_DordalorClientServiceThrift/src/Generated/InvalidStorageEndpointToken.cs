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
  public partial class InvalidStorageEndpointToken : global::Thrift.TException, TBase
  {
    /// <summary>
    /// A throwable message with a single optional string at ID 1.
    /// </summary>
    private string _Reason;

    public string Reason
    {
      get
      {
        return _Reason;
      }
      set
      {
        // Assigning null still marks Reason as set, but Write and ToString skip it, so the peer
        // sees no field 1.
        __isset.Reason = true;
        this._Reason = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Reason;
    }
    public Isset __isset;

    public InvalidStorageEndpointToken() {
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
                // Any other type under ID 1 is skipped, which leaves Reason unset instead of
                // raising an error.
                Reason = iprot.ReadString();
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
        TStruct struc = new TStruct("InvalidStorageEndpointToken");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Reason != null && __isset.Reason) {
          field.Name = "Reason";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Reason);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("InvalidStorageEndpointToken(");
      bool __first = true;
      // With Reason absent, this yields only the type name followed by empty parentheses.
      if (Reason != null && __isset.Reason) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Reason: ");
        __sb.Append(Reason);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
