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
  public partial class OverQuotaEventArgs : TBase
  {
    private Quota _Quota;
    private bool _Over;
    private StorageEndpoint _StorageEndpoint;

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

    public bool Over
    {
      get
      {
        return _Over;
      }
      set
      {
        __isset.Over = true;
        this._Over = value;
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


    /// <summary>
    /// Over is a bool, so without its flag an unset Over and an explicit false would look the same.
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
      public bool Quota;
      public bool Over;
      public bool StorageEndpoint;
    }
    public Isset __isset;

    public OverQuotaEventArgs() {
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
          // Field IDs are 1 for Quota, 2 for Over and 3 for StorageEndpoint. They must match
          // Write, and fields may arrive in any order.
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.Struct) {
                // Each nested struct is read into a newly created object. When its field is
                // absent, the property stays null.
                Quota = new Quota();
                Quota.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Bool) {
                // If the wire type is not Bool, Over is skipped and stays false with its flag
                // clear.
                Over = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Struct) {
                StorageEndpoint = new StorageEndpoint();
                StorageEndpoint.Read(iprot);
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
        TStruct struc = new TStruct("OverQuotaEventArgs");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Nested structs are written only when they are non-null and flagged, because the setter
        // sets the flag even for null.
        if (Quota != null && __isset.Quota) {
          field.Name = "Quota";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Quota.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // Only the flag decides whether Over is sent. An unset Over reaches the reader as false
        // with its flag clear.
        if (__isset.Over) {
          field.Name = "Over";
          field.Type = TType.Bool;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Over);
          oprot.WriteFieldEnd();
        }
        if (StorageEndpoint != null && __isset.StorageEndpoint) {
          field.Name = "StorageEndpoint";
          field.Type = TType.Struct;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          StorageEndpoint.Write(oprot);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("OverQuotaEventArgs(");
      bool __first = true;
      if (Quota != null && __isset.Quota) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Quota: ");
        // These append the nested objects' own ToString text.
        __sb.Append(Quota);
      }
      if (__isset.Over) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Over: ");
        __sb.Append(Over);
      }
      if (StorageEndpoint != null && __isset.StorageEndpoint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StorageEndpoint: ");
        __sb.Append(StorageEndpoint);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
