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
  public partial class StorageEndpointTokenRequiredMessage : TBase
  {
    /// <summary>
    /// The property shares its type's name. Inside this class, `new StorageEndpoint()` still binds
    /// to the type, while `StorageEndpoint.Read` binds to the property's instance.
    /// </summary>
    private StorageEndpoint _StorageEndpoint;
    private bool _IsUserRequest;
    private bool _Mandatory;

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
    /// Both flags default to false. Only __isset shows whether the sender actually sent false or
    /// sent nothing.
    /// </summary>
    public bool IsUserRequest
    {
      get
      {
        return _IsUserRequest;
      }
      set
      {
        __isset.IsUserRequest = true;
        this._IsUserRequest = value;
      }
    }

    public bool Mandatory
    {
      get
      {
        return _Mandatory;
      }
      set
      {
        __isset.Mandatory = true;
        this._Mandatory = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool StorageEndpoint;
      public bool IsUserRequest;
      public bool Mandatory;
    }
    public Isset __isset;

    public StorageEndpointTokenRequiredMessage() {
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
                // Each read builds a new endpoint, and its nested parameters raise the nesting
                // depth by two more levels.
                StorageEndpoint = new StorageEndpoint();
                StorageEndpoint.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Bool) {
                IsUserRequest = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Bool) {
                Mandatory = iprot.ReadBool();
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
        TStruct struc = new TStruct("StorageEndpointTokenRequiredMessage");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null endpoint is left out even when flagged. The receiver then sees no field 1 and
        // keeps whatever endpoint it already had.
        if (StorageEndpoint != null && __isset.StorageEndpoint) {
          field.Name = "StorageEndpoint";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          StorageEndpoint.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // The two bools follow the endpoint in ID order. Read accepts them in any order because it
        // switches on the ID.
        if (__isset.IsUserRequest) {
          field.Name = "IsUserRequest";
          field.Type = TType.Bool;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsUserRequest);
          oprot.WriteFieldEnd();
        }
        if (__isset.Mandatory) {
          field.Name = "Mandatory";
          field.Type = TType.Bool;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Mandatory);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("StorageEndpointTokenRequiredMessage(");
      bool __first = true;
      if (StorageEndpoint != null && __isset.StorageEndpoint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StorageEndpoint: ");
        __sb.Append(StorageEndpoint);
      }
      if (__isset.IsUserRequest) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsUserRequest: ");
        __sb.Append(IsUserRequest);
      }
      if (__isset.Mandatory) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Mandatory: ");
        __sb.Append(Mandatory);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
