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
  public partial class CanShareSyncPathResult : TBase
  {
    /// <summary>
    /// Result is written on its flag alone, and while unassigned it holds the default value of its
    /// type.
    /// </summary>
    private CanShareSyncPathStatus _Result;
    private SyncPoint _ConflictingSyncPoint;

    public CanShareSyncPathStatus Result
    {
      get
      {
        return _Result;
      }
      set
      {
        __isset.Result = true;
        this._Result = value;
      }
    }

    public SyncPoint ConflictingSyncPoint
    {
      get
      {
        return _ConflictingSyncPoint;
      }
      set
      {
        // Assigning null marks the field set, yet Write and ToString skip a null
        // ConflictingSyncPoint.
        __isset.ConflictingSyncPoint = true;
        this._ConflictingSyncPoint = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Result;
      public bool ConflictingSyncPoint;
    }
    public Isset __isset;

    public CanShareSyncPathResult() {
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
              if (field.Type == TType.I32) {
                Result = (CanShareSyncPathStatus)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                // A new SyncPoint is built for each occurrence, so if field 2 repeats, the last
                // one wins.
                ConflictingSyncPoint = new SyncPoint();
                ConflictingSyncPoint.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs are skipped, so fields this class does not declare do not break the
            // read.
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
        // This is in finally so the depth count is restored even if a nested SyncPoint read
        // throws.
        iprot.DecrementRecursionDepth();
      }
    }

    public void Write(TProtocol oprot)
    {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("CanShareSyncPathResult");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (__isset.Result) {
          field.Name = "Result";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Result);
          oprot.WriteFieldEnd();
        }
        if (ConflictingSyncPoint != null && __isset.ConflictingSyncPoint) {
          field.Name = "ConflictingSyncPoint";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          ConflictingSyncPoint.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // The stop marker is written even when no field was, which gives an empty struct.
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("CanShareSyncPathResult(");
      bool __first = true;
      if (__isset.Result) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Result: ");
        __sb.Append(Result);
      }
      if (ConflictingSyncPoint != null && __isset.ConflictingSyncPoint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ConflictingSyncPoint: ");
        __sb.Append(ConflictingSyncPoint);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
