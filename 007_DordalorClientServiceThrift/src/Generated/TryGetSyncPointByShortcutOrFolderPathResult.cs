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
  public partial class TryGetSyncPointByShortcutOrFolderPathResult : TBase
  {
    /// <summary>
    /// Result and SyncPoint travel independently. Either, both or neither may be present after
    /// Read.
    /// </summary>
    private bool _Result;
    private SyncPoint _SyncPoint;

    public bool Result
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

    public SyncPoint SyncPoint
    {
      get
      {
        return _SyncPoint;
      }
      // The setter sets __isset.SyncPoint even when the value is null. Write and ToString also
      // check for null before using the value.
      set
      {
        __isset.SyncPoint = true;
        this._SyncPoint = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Result;
      public bool SyncPoint;
    }
    public Isset __isset;

    public TryGetSyncPointByShortcutOrFolderPathResult() {
    }

    public void Read (TProtocol iprot)
    {
      // The decrement sits in finally so that a failed nested SyncPoint.Read cannot leave the
      // depth raised.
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
              if (field.Type == TType.Bool) {
                Result = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                // Each read builds a fresh SyncPoint instead of filling the previous one. Any
                // earlier reference keeps its old content.
                SyncPoint = new SyncPoint();
                SyncPoint.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // IDs other than 1 and 2 are consumed and dropped. A sender with more fields can still
            // be read.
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
        TStruct struc = new TStruct("TryGetSyncPointByShortcutOrFolderPathResult");
        oprot.WriteStructBegin(struc);
        // One TField is reused for every field. Each block sets Name, Type and ID, so nothing
        // carries over from the previous field.
        TField field = new TField();
        if (__isset.Result) {
          field.Name = "Result";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Result);
          oprot.WriteFieldEnd();
        }
        if (SyncPoint != null && __isset.SyncPoint) {
          field.Name = "SyncPoint";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          SyncPoint.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // Without the stop marker, the peer's read loop would run past the end of this struct.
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("TryGetSyncPointByShortcutOrFolderPathResult(");
      bool __first = true;
      if (__isset.Result) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Result: ");
        __sb.Append(Result);
      }
      if (SyncPoint != null && __isset.SyncPoint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SyncPoint: ");
        __sb.Append(SyncPoint);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
