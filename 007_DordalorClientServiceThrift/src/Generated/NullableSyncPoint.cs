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
  public partial class NullableSyncPoint : TBase
  {
    private SyncPoint _SyncPoint;

    public SyncPoint SyncPoint
    {
      get
      {
        return _SyncPoint;
      }
      set
      {
        // Assigning null sets the flag too. Write then skips the field because it also checks for
        // null.
        __isset.SyncPoint = true;
        this._SyncPoint = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool SyncPoint;
    }
    /// <summary>
    /// Wrapping SyncPoint in this struct lets a field be present while holding no SyncPoint.
    /// </summary>
    public Isset __isset;

    public NullableSyncPoint() {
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
                // A new SyncPoint is created before its Read, so the nested fields fill a fresh
                // object rather than one left over from earlier.
                SyncPoint = new SyncPoint();
                // This nested read runs inside the depth increment at the top of this method, so
                // deep nesting counts against the protocol's limit.
                SyncPoint.Read(iprot);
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
        TStruct struc = new TStruct("NullableSyncPoint");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // The nested struct is written only when it is non-null and its flag is set. Otherwise the
        // wrapper goes out empty.
        if (SyncPoint != null && __isset.SyncPoint) {
          field.Name = "SyncPoint";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          SyncPoint.Write(oprot);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("NullableSyncPoint(");
      bool __first = true;
      if (SyncPoint != null && __isset.SyncPoint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SyncPoint: ");
        // This appends the nested object's own ToString output.
        __sb.Append(SyncPoint);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
