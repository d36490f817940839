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
  public partial class CertificateRequiredMessage : TBase
  {
    private StorageEndpoint _StorageEndpoint;
    private SyncPoint _SyncPoint;
    private UserNotificationMode _UserNotificationMode;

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

    public UserNotificationMode UserNotificationMode
    {
      get
      {
        return _UserNotificationMode;
      }
      set
      {
        __isset.UserNotificationMode = true;
        this._UserNotificationMode = value;
      }
    }


    /// <summary>
    /// Tracks assignment of all three fields. The enum field needs its flag most, because its unset
    /// value cannot be told apart from zero.
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
      public bool StorageEndpoint;
      public bool SyncPoint;
      public bool UserNotificationMode;
    }
    public Isset __isset;

    public CertificateRequiredMessage() {
    }

    /// <summary>
    /// Field IDs 1 to 3 are read in any order. Unknown IDs or unexpected wire types are skipped,
    /// and a repeated ID replaces the earlier value.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Raised for the nested StorageEndpoint and SyncPoint reads and always lowered in finally,
      // even if one of them throws.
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
                // A new object is created for each occurrence of the field, so a repeated field 1
                // replaces the earlier one rather than merging into it.
                StorageEndpoint = new StorageEndpoint();
                StorageEndpoint.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                SyncPoint = new SyncPoint();
                SyncPoint.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                // Unchecked cast: a number not declared in UserNotificationMode is kept rather
                // than rejected.
                UserNotificationMode = (UserNotificationMode)iprot.ReadI32();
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
        TStruct struc = new TStruct("CertificateRequiredMessage");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Struct fields need both a non-null value and a raised flag to be written.
        if (StorageEndpoint != null && __isset.StorageEndpoint) {
          field.Name = "StorageEndpoint";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          StorageEndpoint.Write(oprot);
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
        // An assigned UserNotificationMode is always written, including zero. If unassigned, a
        // reader gets zero with its flag false.
        if (__isset.UserNotificationMode) {
          field.Name = "UserNotificationMode";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)UserNotificationMode);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("CertificateRequiredMessage(");
      bool __first = true;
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
      if (__isset.UserNotificationMode) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UserNotificationMode: ");
        __sb.Append(UserNotificationMode);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
