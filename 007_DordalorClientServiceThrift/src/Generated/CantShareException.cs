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
  public partial class CantShareException : global::Thrift.TException, TBase
  {
    private string _Path;
    private CanShareSyncPathStatus _Reason;
    private SyncPoint _ConflictingSyncPoint;

    public string Path
    {
      get
      {
        return _Path;
      }
      set
      {
        __isset.Path = true;
        this._Path = value;
      }
    }

    public CanShareSyncPathStatus Reason
    {
      get
      {
        return _Reason;
      }
      set
      {
        __isset.Reason = true;
        this._Reason = value;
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
        __isset.ConflictingSyncPoint = true;
        this._ConflictingSyncPoint = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Path;
      public bool Reason;
      public bool ConflictingSyncPoint;
    }
    public Isset __isset;

    public CantShareException() {
    }

    /// <summary>
    /// Stops at the Stop marker. Unknown IDs and unexpected types are skipped, so fields may arrive
    /// in any order and unrecognised ones are ignored.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Kept balanced by the finally block even if reading the nested ConflictingSyncPoint throws.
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
                Path = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // If Reason is absent it keeps its zero value, which is
                // CanShareSyncPathStatus.True; check __isset.Reason before reading it as a failure
                // cause.
                Reason = (CanShareSyncPathStatus)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Struct) {
                ConflictingSyncPoint = new SyncPoint();
                ConflictingSyncPoint.Read(iprot);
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
        TStruct struc = new TStruct("CantShareException");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Path is omitted when null, even if it was assigned, so a reader sees it as never set.
        if (Path != null && __isset.Path) {
          field.Name = "Path";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Path);
          oprot.WriteFieldEnd();
        }
        // Reason is sent whenever assigned, including the zero value True.
        if (__isset.Reason) {
          field.Name = "Reason";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Reason);
          oprot.WriteFieldEnd();
        }
        if (ConflictingSyncPoint != null && __isset.ConflictingSyncPoint) {
          field.Name = "ConflictingSyncPoint";
          field.Type = TType.Struct;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          ConflictingSyncPoint.Write(oprot);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("CantShareException(");
      bool __first = true;
      if (Path != null && __isset.Path) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Path: ");
        __sb.Append(Path);
      }
      if (__isset.Reason) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Reason: ");
        __sb.Append(Reason);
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
