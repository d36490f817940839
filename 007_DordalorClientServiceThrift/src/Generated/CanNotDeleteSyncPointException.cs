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
  public partial class CanNotDeleteSyncPointException : global::Thrift.TException, TBase
  {
    /// <summary>
    /// This is a TException that also serializes like a struct. Both fields may be absent, so check
    /// __isset before relying on either.
    /// </summary>
    private SyncPointId _SyncPointId;
    private CanNotDeleteReason _Reason;

    public SyncPointId SyncPointId
    {
      get
      {
        return _SyncPointId;
      }
      set
      {
        // Assigning null still raises the flag, but Write then omits the field because it also
        // tests for null.
        __isset.SyncPointId = true;
        this._SyncPointId = value;
      }
    }

    public CanNotDeleteReason Reason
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


    [System.Serializable]
    public struct Isset
    {
      public bool SyncPointId;
      public bool Reason;
    }
    public Isset __isset;

    public CanNotDeleteSyncPointException() {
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
            case 2:
              if (field.Type == TType.I32) {
                Reason = (CanNotDeleteReason)iprot.ReadI32();
              } else { 
                // On a type mismatch the field is skipped, leaving Reason and its flag as they
                // were.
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
        // This runs even when a nested read throws, so the depth count on iprot stays balanced.
        iprot.DecrementRecursionDepth();
      }
    }

    public void Write(TProtocol oprot)
    {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("CanNotDeleteSyncPointException");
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
        // Reason is written on its flag alone, with no null test, unlike SyncPointId.
        if (__isset.Reason) {
          field.Name = "Reason";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Reason);
          oprot.WriteFieldEnd();
        }
        // The stop marker always follows the last written field and ends the loop in Read.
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("CanNotDeleteSyncPointException(");
      bool __first = true;
      if (SyncPointId != null && __isset.SyncPointId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SyncPointId: ");
        __sb.Append(SyncPointId);
      }
      if (__isset.Reason) {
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
