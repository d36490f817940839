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
  public partial class SyncPointNotFoundException : global::Thrift.TException, TBase
  {
    private SyncPointId _SyncPointId;

    public SyncPointId SyncPointId
    {
      get
      {
        return _SyncPointId;
      }
      set
      {
        __isset.SyncPointId = true;
        this._SyncPointId = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool SyncPointId;
    }
    public Isset __isset;

    public SyncPointNotFoundException() {
    }

    public SyncPointNotFoundException(SyncPointId syncPointId) : this() {
      this.SyncPointId = syncPointId;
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
              if (field.Type == TType.Struct) {
                SyncPointId = new SyncPointId();
                SyncPointId.Read(iprot);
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
        TStruct struc = new TStruct("SyncPointNotFoundException");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (SyncPointId != null && __isset.SyncPointId) {
          field.Name = "SyncPointId";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          SyncPointId.Write(oprot);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SyncPointNotFoundException(");
      bool __first = true;
      if (SyncPointId != null && __isset.SyncPointId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SyncPointId: ");
        __sb.Append(SyncPointId);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
