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
  public partial class CantCreateSyncpointException : global::Thrift.TException, TBase
  {
    /// <summary>
    /// Thrift exception carrying why a sync point could not be created. It derives from TException
    /// so it can be thrown, and from TBase so it can be serialized.
    /// </summary>
    private CanMapAtPathStatus _Reason;
    private string _Path;
    private SyncPoint _CurrentSyncPoint;
    private List<SyncPoint> _ConflictingSyncPoints;

    public CanMapAtPathStatus Reason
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

    public SyncPoint CurrentSyncPoint
    {
      get
      {
        return _CurrentSyncPoint;
      }
      set
      {
        __isset.CurrentSyncPoint = true;
        this._CurrentSyncPoint = value;
      }
    }

    public List<SyncPoint> ConflictingSyncPoints
    {
      get
      {
        return _ConflictingSyncPoints;
      }
      set
      {
        __isset.ConflictingSyncPoints = true;
        this._ConflictingSyncPoints = value;
      }
    }


    /// <summary>
    /// One flag per field. The setters raise them, and nothing in this class clears them again.
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
      public bool Reason;
      public bool Path;
      public bool CurrentSyncPoint;
      public bool ConflictingSyncPoints;
    }
    public Isset __isset;

    public CantCreateSyncpointException() {
    }

    /// <summary>
    /// Field IDs 1 to 4 must match Write and the IDL. Any other ID, or a known ID with the wrong
    /// wire type, is skipped, leaving that property unassigned.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Nested SyncPoint reads go deeper, so the increment here and the decrement in finally must
      // stay paired.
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
                // Unchecked cast: a number outside CanMapAtPathStatus is kept as an undeclared
                // enum value.
                Reason = (CanMapAtPathStatus)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                Path = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Struct) {
                // A new SyncPoint is created before reading, so no state from an earlier value can
                // leak into this one.
                CurrentSyncPoint = new SyncPoint();
                CurrentSyncPoint.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.List) {
                // A repeated field 4 replaces the whole list. An empty list on the wire gives an
                // empty, present list, not null.
                ConflictingSyncPoints = new List<SyncPoint>();
                {
                  TList _list1 = iprot.ReadListBegin();
                  for(int _i2 = 0; _i2 < _list1.Count; ++_i2)
                  {
                    SyncPoint _elem3;
                    _elem3 = new SyncPoint();
                    _elem3.Read(iprot);
                    ConflictingSyncPoints.Add(_elem3);
                  }
                  iprot.ReadListEnd();
                }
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

    /// <summary>
    /// Fields go out in ID order. Reference fields are skipped when null even if flagged, so
    /// setting Path to null drops it from the output.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("CantCreateSyncpointException");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Reason is a value type and cannot be null, so only its flag decides whether it is
        // written; zero is written like any other value.
        if (__isset.Reason) {
          field.Name = "Reason";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Reason);
          oprot.WriteFieldEnd();
        }
        if (Path != null && __isset.Path) {
          field.Name = "Path";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Path);
          oprot.WriteFieldEnd();
        }
        if (CurrentSyncPoint != null && __isset.CurrentSyncPoint) {
          field.Name = "CurrentSyncPoint";
          field.Type = TType.Struct;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          CurrentSyncPoint.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (ConflictingSyncPoints != null && __isset.ConflictingSyncPoints) {
          field.Name = "ConflictingSyncPoints";
          field.Type = TType.List;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          {
            // The element type and count go in the list header, and the reader allocates its loop
            // from that count, so both must match the elements written.
            oprot.WriteListBegin(new TList(TType.Struct, ConflictingSyncPoints.Count));
            foreach (SyncPoint _iter4 in ConflictingSyncPoints)
            {
              _iter4.Write(oprot);
            }
            oprot.WriteListEnd();
          }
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("CantCreateSyncpointException(");
      bool __first = true;
      if (__isset.Reason) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Reason: ");
        __sb.Append(Reason);
      }
      if (Path != null && __isset.Path) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Path: ");
        __sb.Append(Path);
      }
      if (CurrentSyncPoint != null && __isset.CurrentSyncPoint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CurrentSyncPoint: ");
        __sb.Append(CurrentSyncPoint);
      }
      if (ConflictingSyncPoints != null && __isset.ConflictingSyncPoints) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ConflictingSyncPoints: ");
        __sb.Append(ConflictingSyncPoints);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
