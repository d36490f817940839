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
  public partial class SyncPointId : TBase
  {
    /// <summary>
    /// Sent as a 64-bit value in field 1 and the 32-bit value in field 2; the widths must match the
    /// IDL exactly.
    /// </summary>
    private long _RegionalSyncpointId;
    private int _RegionalOrchestrationId;

    public long RegionalSyncpointId
    {
      get
      {
        return _RegionalSyncpointId;
      }
      set
      {
        __isset.RegionalSyncpointId = true;
        this._RegionalSyncpointId = value;
      }
    }

    public int RegionalOrchestrationId
    {
      get
      {
        return _RegionalOrchestrationId;
      }
      set
      {
        __isset.RegionalOrchestrationId = true;
        this._RegionalOrchestrationId = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool RegionalSyncpointId;
      public bool RegionalOrchestrationId;
    }
    public Isset __isset;

    public SyncPointId() {
    }

    /// <summary>
    /// Absent fields keep whatever this instance held before, so reusing an instance can carry an
    /// ID over from an earlier message.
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
              // The type must match exactly: a value sent as I32 for field 1 is skipped, not
              // widened, leaving the ID unset and 0.
              if (field.Type == TType.I64) {
                RegionalSyncpointId = iprot.ReadI64();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                RegionalOrchestrationId = iprot.ReadI32();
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
        // Runs on exceptions too, keeping the depth counter balanced.
        iprot.DecrementRecursionDepth();
      }
    }

    public void Write(TProtocol oprot)
    {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("SyncPointId");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // An ID explicitly assigned 0 is written, while one never assigned is left out, so the
        // flag matters more than the value.
        if (__isset.RegionalSyncpointId) {
          field.Name = "RegionalSyncpointId";
          field.Type = TType.I64;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(RegionalSyncpointId);
          oprot.WriteFieldEnd();
        }
        if (__isset.RegionalOrchestrationId) {
          field.Name = "RegionalOrchestrationId";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(RegionalOrchestrationId);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SyncPointId(");
      bool __first = true;
      // With only the first ID set to 42 this yields "SyncPointId(RegionalSyncpointId: 42)".
      if (__isset.RegionalSyncpointId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RegionalSyncpointId: ");
        __sb.Append(RegionalSyncpointId);
      }
      if (__isset.RegionalOrchestrationId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RegionalOrchestrationId: ");
        __sb.Append(RegionalOrchestrationId);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
