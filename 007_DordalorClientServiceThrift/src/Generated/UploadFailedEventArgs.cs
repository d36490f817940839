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
  public partial class UploadFailedEventArgs : TBase
  {
    /// <summary>
    /// Three nested structs and an enum. Each is optional and is tracked in __isset.
    /// </summary>
    private Quota _Quota;
    private StorageEndpoint _StorageEndpoint;
    private SyncPoint _SyncPoint;
    private UploadFailureReason _UploadFailureReason;

    public Quota Quota
    {
      get
      {
        return _Quota;
      }
      set
      {
        __isset.Quota = true;
        this._Quota = value;
      }
    }

    public StorageEndpoint StorageEndpoint
    {
      get
      {
        return _StorageEndpoint;
      }
      set
      {
        __isset.StorageEndpoint = true;
        this._StorageEndpoint = value;
      }
    }

    public SyncPoint SyncPoint
    {
      get
      {
        return _SyncPoint;
      }
      set
      {
        __isset.SyncPoint = true;
        this._SyncPoint = value;
      }
    }

    /// <summary>
    /// The enum is carried as a plain I32. Its numeric values, not its names, must agree with the
    /// peer.
    /// </summary>
    public UploadFailureReason UploadFailureReason
    {
      get
      {
        return _UploadFailureReason;
      }
      // Assigning the enum's default value still marks it set, so it is written even when it
      // equals the default.
      set
      {
        __isset.UploadFailureReason = true;
        this._UploadFailureReason = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Quota;
      public bool StorageEndpoint;
      public bool SyncPoint;
      public bool UploadFailureReason;
    }
    public Isset __isset;

    public UploadFailedEventArgs() {
    }

    public void Read (TProtocol iprot)
    {
      // The depth rises once here and again inside each nested Read. The finally block undoes this
      // level's step whichever nested read fails.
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
                // A new Quota is created for every occurrence, so a duplicate ID replaces the
                // earlier object instead of merging into it.
                Quota = new Quota();
                Quota.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                StorageEndpoint = new StorageEndpoint();
                StorageEndpoint.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Struct) {
                SyncPoint = new SyncPoint();
                SyncPoint.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              // A different integer width under ID 4 is skipped, not narrowed.
              if (field.Type == TType.I32) {
                // The cast does not validate. An integer with no matching UploadFailureReason
                // member is stored as-is, and ToString prints it as a number.
                UploadFailureReason = (UploadFailureReason)iprot.ReadI32();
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
        TStruct struc = new TStruct("UploadFailedEventArgs");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A struct field with its flag set but a null value is left out. Both checks guard the
        // Write call on it.
        if (Quota != null && __isset.Quota) {
          field.Name = "Quota";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Quota.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (StorageEndpoint != null && __isset.StorageEndpoint) {
          field.Name = "StorageEndpoint";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          StorageEndpoint.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (SyncPoint != null && __isset.SyncPoint) {
          field.Name = "SyncPoint";
          field.Type = TType.Struct;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          SyncPoint.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // This is guarded only by the flag, since an enum cannot be null. The int cast reverses
        // the cast in Read.
        if (__isset.UploadFailureReason) {
          field.Name = "UploadFailureReason";
          field.Type = TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)UploadFailureReason);
          oprot.WriteFieldEnd();
        }
        // The stop marker is the only thing that ends the reader's loop.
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("UploadFailedEventArgs(");
      bool __first = true;
      // The same tests as in Write, so the text lists only fields that would be sent.
      if (Quota != null && __isset.Quota) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Quota: ");
        __sb.Append(Quota);
      }
      if (StorageEndpoint != null && __isset.StorageEndpoint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StorageEndpoint: ");
        __sb.Append(StorageEndpoint);
      }
      if (SyncPoint != null && __isset.SyncPoint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SyncPoint: ");
        __sb.Append(SyncPoint);
      }
      if (__isset.UploadFailureReason) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UploadFailureReason: ");
        __sb.Append(UploadFailureReason);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
