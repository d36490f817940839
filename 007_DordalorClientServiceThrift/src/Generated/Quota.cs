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
  public partial class Quota : TBase
  {
    /// <summary>
    /// Ten optional fields with IDs 1 to 10. Write emits them in ID order, but Read accepts any
    /// order and skips IDs it does not know, so fields added by a peer do not break this reader.
    /// </summary>
    private long _ActiveBytes;
    private long _AvailableBytes;
    /// <summary>
    /// The byte array setters store the reference they are given. Changing that array afterwards
    /// changes what Write sends.
    /// </summary>
    private byte[] _StorageEndpointId;
    private int _RegionalOrchestrationLayerId;
    private long _PreviousVersionBytes;
    private long _DeletedBytes;
    private byte[] _UserId;
    private QuotaOwnership _QuotaOwnership;
    private QuotaAllocationType _QuotaAllocationType;
    private long _StorageCapacityInBytes;

    public long ActiveBytes
    {
      get
      {
        return _ActiveBytes;
      }
      set
      {
        __isset.ActiveBytes = true;
        this._ActiveBytes = value;
      }
    }

    public long AvailableBytes
    {
      get
      {
        return _AvailableBytes;
      }
      set
      {
        __isset.AvailableBytes = true;
        this._AvailableBytes = value;
      }
    }

    public byte[] StorageEndpointId
    {
      get
      {
        return _StorageEndpointId;
      }
      set
      {
        __isset.StorageEndpointId = true;
        this._StorageEndpointId = value;
      }
    }

    public int RegionalOrchestrationLayerId
    {
      get
      {
        return _RegionalOrchestrationLayerId;
      }
      set
      {
        __isset.RegionalOrchestrationLayerId = true;
        this._RegionalOrchestrationLayerId = value;
      }
    }

    public long PreviousVersionBytes
    {
      get
      {
        return _PreviousVersionBytes;
      }
      set
      {
        __isset.PreviousVersionBytes = true;
        this._PreviousVersionBytes = value;
      }
    }

    public long DeletedBytes
    {
      get
      {
        return _DeletedBytes;
      }
      set
      {
        __isset.DeletedBytes = true;
        this._DeletedBytes = value;
      }
    }

    public byte[] UserId
    {
      get
      {
        return _UserId;
      }
      set
      {
        __isset.UserId = true;
        this._UserId = value;
      }
    }

    public QuotaOwnership QuotaOwnership
    {
      get
      {
        return _QuotaOwnership;
      }
      set
      {
        __isset.QuotaOwnership = true;
        this._QuotaOwnership = value;
      }
    }

    public QuotaAllocationType QuotaAllocationType
    {
      get
      {
        return _QuotaAllocationType;
      }
      set
      {
        __isset.QuotaAllocationType = true;
        this._QuotaAllocationType = value;
      }
    }

    public long StorageCapacityInBytes
    {
      get
      {
        return _StorageCapacityInBytes;
      }
      set
      {
        __isset.StorageCapacityInBytes = true;
        this._StorageCapacityInBytes = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool ActiveBytes;
      public bool AvailableBytes;
      public bool StorageEndpointId;
      public bool RegionalOrchestrationLayerId;
      public bool PreviousVersionBytes;
      public bool DeletedBytes;
      public bool UserId;
      public bool QuotaOwnership;
      public bool QuotaAllocationType;
      public bool StorageCapacityInBytes;
    }
    public Isset __isset;

    public Quota() {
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
          // A field ID seen twice overwrites the earlier value. A field that never arrives keeps
          // its default (0, null or enum 0) with its flag clear.
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.I64) {
                ActiveBytes = iprot.ReadI64();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I64) {
                AvailableBytes = iprot.ReadI64();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              // Binary values carry the string wire type. The check is therefore TType.String,
              // while the value is read as raw bytes with ReadBinary.
              if (field.Type == TType.String) {
                StorageEndpointId = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              // Wrong wire types are skipped, not converted. An i64 sent for field 4 leaves
              // RegionalOrchestrationLayerId unset.
              if (field.Type == TType.I32) {
                RegionalOrchestrationLayerId = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.I64) {
                PreviousVersionBytes = iprot.ReadI64();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.I64) {
                DeletedBytes = iprot.ReadI64();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == TType.String) {
                UserId = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 8:
              if (field.Type == TType.I32) {
                // The enum casts do not validate. An undefined number from the wire is stored as
                // is.
                QuotaOwnership = (QuotaOwnership)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 9:
              if (field.Type == TType.I32) {
                QuotaAllocationType = (QuotaAllocationType)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 10:
              if (field.Type == TType.I64) {
                StorageCapacityInBytes = iprot.ReadI64();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Called after every field, including skipped ones, so the stream stays aligned on the
          // next field header.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }
      finally
      {
        // Runs even when a read throws, so the depth count matches the increment above.
        iprot.DecrementRecursionDepth();
      }
    }

    public void Write(TProtocol oprot)
    {
      oprot.IncrementRecursionDepth();
      try
      {
        // Read matches fields by ID only, never by these names. Changing an ID breaks peers, while
        // a name change does not affect this reader.
        TStruct struc = new TStruct("Quota");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Counters are written whenever flagged, including 0 and negative values. Nothing here
        // checks ranges or how the byte counts relate.
        if (__isset.ActiveBytes) {
          field.Name = "ActiveBytes";
          field.Type = TType.I64;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(ActiveBytes);
          oprot.WriteFieldEnd();
        }
        if (__isset.AvailableBytes) {
          field.Name = "AvailableBytes";
          field.Type = TType.I64;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(AvailableBytes);
          oprot.WriteFieldEnd();
        }
        // A null array is omitted even when flagged. An empty array is not null, so it is written
        // as a zero-length value.
        if (StorageEndpointId != null && __isset.StorageEndpointId) {
          field.Name = "StorageEndpointId";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(StorageEndpointId);
          oprot.WriteFieldEnd();
        }
        if (__isset.RegionalOrchestrationLayerId) {
          field.Name = "RegionalOrchestrationLayerId";
          field.Type = TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(RegionalOrchestrationLayerId);
          oprot.WriteFieldEnd();
        }
        if (__isset.PreviousVersionBytes) {
          field.Name = "PreviousVersionBytes";
          field.Type = TType.I64;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(PreviousVersionBytes);
          oprot.WriteFieldEnd();
        }
        if (__isset.DeletedBytes) {
          field.Name = "DeletedBytes";
          field.Type = TType.I64;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(DeletedBytes);
          oprot.WriteFieldEnd();
        }
        // Same rule as StorageEndpointId: null is omitted, empty is sent.
        if (UserId != null && __isset.UserId) {
          field.Name = "UserId";
          field.Type = TType.String;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(UserId);
          oprot.WriteFieldEnd();
        }
        // Enum fields go out as their int value, which round-trips through the cast in Read.
        if (__isset.QuotaOwnership) {
          field.Name = "QuotaOwnership";
          field.Type = TType.I32;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)QuotaOwnership);
          oprot.WriteFieldEnd();
        }
        if (__isset.QuotaAllocationType) {
          field.Name = "QuotaAllocationType";
          field.Type = TType.I32;
          field.ID = 9;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)QuotaAllocationType);
          oprot.WriteFieldEnd();
        }
        if (__isset.StorageCapacityInBytes) {
          field.Name = "StorageCapacityInBytes";
          field.Type = TType.I64;
          field.ID = 10;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(StorageCapacityInBytes);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("Quota(");
      // The __first flag puts a separator only between printed fields, so unset fields leave no
      // stray commas.
      bool __first = true;
      if (__isset.ActiveBytes) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ActiveBytes: ");
        __sb.Append(ActiveBytes);
      }
      if (__isset.AvailableBytes) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AvailableBytes: ");
        __sb.Append(AvailableBytes);
      }
      if (StorageEndpointId != null && __isset.StorageEndpointId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StorageEndpointId: ");
        // Append on a byte array uses the array's ToString, which yields its type name. The bytes
        // themselves never appear in this text.
        __sb.Append(StorageEndpointId);
      }
      if (__isset.RegionalOrchestrationLayerId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RegionalOrchestrationLayerId: ");
        __sb.Append(RegionalOrchestrationLayerId);
      }
      if (__isset.PreviousVersionBytes) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PreviousVersionBytes: ");
        __sb.Append(PreviousVersionBytes);
      }
      if (__isset.DeletedBytes) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DeletedBytes: ");
        __sb.Append(DeletedBytes);
      }
      if (UserId != null && __isset.UserId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UserId: ");
        // As above, only the array's type name is printed.
        __sb.Append(UserId);
      }
      if (__isset.QuotaOwnership) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("QuotaOwnership: ");
        __sb.Append(QuotaOwnership);
      }
      if (__isset.QuotaAllocationType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("QuotaAllocationType: ");
        __sb.Append(QuotaAllocationType);
      }
      if (__isset.StorageCapacityInBytes) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StorageCapacityInBytes: ");
        __sb.Append(StorageCapacityInBytes);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
