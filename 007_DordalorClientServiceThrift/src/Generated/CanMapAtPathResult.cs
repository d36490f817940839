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
  public partial class CanMapAtPathResult : TBase
  {
    /// <summary>
    /// An unassigned Result holds 0, which is CanMapAtPathStatus.True, so check __isset.Result
    /// before trusting it.
    /// </summary>
    private CanMapAtPathStatus _Result;
    private List<SyncPoint> _ConflictingSyncPoints;

    public CanMapAtPathStatus Result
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


    [System.Serializable]
    public struct Isset
    {
      public bool Result;
      public bool ConflictingSyncPoints;
    }
    public Isset __isset;

    public CanMapAtPathResult() {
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
                // The cast does not check the number against CanMapAtPathStatus, so an unknown
                // status from the peer is kept as its raw value.
                Result = (CanMapAtPathStatus)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.List) {
                // A fresh list replaces any earlier one, so if field 2 repeats, only the last list
                // read is kept.
                ConflictingSyncPoints = new List<SyncPoint>();
                {
                  TList _list1 = iprot.ReadListBegin();
                  // An empty list on the wire still leaves ConflictingSyncPoints non-null and
                  // empty.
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

    public void Write(TProtocol oprot)
    {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("CanMapAtPathResult");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // An enum cannot be null, so only the flag decides whether Result is sent.
        if (__isset.Result) {
          field.Name = "Result";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Result);
          oprot.WriteFieldEnd();
        }
        if (ConflictingSyncPoints != null && __isset.ConflictingSyncPoints) {
          field.Name = "ConflictingSyncPoints";
          field.Type = TType.List;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          {
            // The header carries the element count taken here, so the list must not change while
            // it is written.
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("CanMapAtPathResult(");
      bool __first = true;
      if (__isset.Result) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Result: ");
        __sb.Append(Result);
      }
      if (ConflictingSyncPoints != null && __isset.ConflictingSyncPoints) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ConflictingSyncPoints: ");
        // Append on a List prints its type name, not the SyncPoints it holds.
        __sb.Append(ConflictingSyncPoints);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
