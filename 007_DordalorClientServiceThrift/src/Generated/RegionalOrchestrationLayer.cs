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
  public partial class RegionalOrchestrationLayer : TBase
  {
    /// <summary>
    /// Seven optional fields with IDs 1 to 7: an int, four strings and two bools. Each setter
    /// raises the matching __isset flag.
    /// </summary>
    private int _Id;
    private string _Name;
    private string _ExtendedMetadataUrl;
    private string _ServiceBaseUrl;
    private string _MyWebsiteBaseUrl;
    /// <summary>
    /// For the two bools, the flag is the only way to tell a sent false from an absent field. The
    /// getter returns false in both cases.
    /// </summary>
    private bool _IsHome;
    private bool _HasData;

    public int Id
    {
      get
      {
        return _Id;
      }
      set
      {
        __isset.Id = true;
        this._Id = value;
      }
    }

    public string Name
    {
      get
      {
        return _Name;
      }
      set
      {
        __isset.Name = true;
        this._Name = value;
      }
    }

    public string ExtendedMetadataUrl
    {
      get
      {
        return _ExtendedMetadataUrl;
      }
      set
      {
        __isset.ExtendedMetadataUrl = true;
        this._ExtendedMetadataUrl = value;
      }
    }

    public string ServiceBaseUrl
    {
      get
      {
        return _ServiceBaseUrl;
      }
      set
      {
        __isset.ServiceBaseUrl = true;
        this._ServiceBaseUrl = value;
      }
    }

    public string MyWebsiteBaseUrl
    {
      get
      {
        return _MyWebsiteBaseUrl;
      }
      set
      {
        __isset.MyWebsiteBaseUrl = true;
        this._MyWebsiteBaseUrl = value;
      }
    }

    public bool IsHome
    {
      get
      {
        return _IsHome;
      }
      set
      {
        __isset.IsHome = true;
        this._IsHome = value;
      }
    }

    public bool HasData
    {
      get
      {
        return _HasData;
      }
      set
      {
        __isset.HasData = true;
        this._HasData = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Id;
      public bool Name;
      public bool ExtendedMetadataUrl;
      public bool ServiceBaseUrl;
      public bool MyWebsiteBaseUrl;
      public bool IsHome;
      public bool HasData;
    }
    public Isset __isset;

    public RegionalOrchestrationLayer() {
    }

    public void Read (TProtocol iprot)
    {
      // Undone in the finally block, so an exception thrown mid-read leaves the depth as it found
      // it.
      iprot.IncrementRecursionDepth();
      try
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          // The loop ends only at the Stop marker. Unknown IDs are skipped, a repeated ID
          // overwrites, and a missing field keeps its default and clear flag.
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                Name = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                ExtendedMetadataUrl = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.String) {
                ServiceBaseUrl = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.String) {
                MyWebsiteBaseUrl = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              // A bool sent with another wire type is skipped, leaving IsHome unset rather than
              // guessed.
              if (field.Type == TType.Bool) {
                IsHome = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == TType.Bool) {
                HasData = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Runs for skipped fields as well, keeping reads aligned.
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
        // Read ignores this name and the TField names and matches on field.ID. The IDs, not the
        // names, must stay stable across peers.
        TStruct struc = new TStruct("RegionalOrchestrationLayer");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Id is written whenever flagged, including 0.
        if (__isset.Id) {
          field.Name = "Id";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        // Each string is omitted when null even if flagged, so assigning null to a URL makes it
        // absent on the wire. An empty string is still sent.
        if (Name != null && __isset.Name) {
          field.Name = "Name";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Name);
          oprot.WriteFieldEnd();
        }
        if (ExtendedMetadataUrl != null && __isset.ExtendedMetadataUrl) {
          field.Name = "ExtendedMetadataUrl";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ExtendedMetadataUrl);
          oprot.WriteFieldEnd();
        }
        if (ServiceBaseUrl != null && __isset.ServiceBaseUrl) {
          field.Name = "ServiceBaseUrl";
          field.Type = TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ServiceBaseUrl);
          oprot.WriteFieldEnd();
        }
        if (MyWebsiteBaseUrl != null && __isset.MyWebsiteBaseUrl) {
          field.Name = "MyWebsiteBaseUrl";
          field.Type = TType.String;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(MyWebsiteBaseUrl);
          oprot.WriteFieldEnd();
        }
        // Both bools are written when flagged, so a false set explicitly reaches the peer as false
        // rather than absent.
        if (__isset.IsHome) {
          field.Name = "IsHome";
          field.Type = TType.Bool;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsHome);
          oprot.WriteFieldEnd();
        }
        if (__isset.HasData) {
          field.Name = "HasData";
          field.Type = TType.Bool;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(HasData);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        // Runs even when writing throws, keeping increments and decrements paired.
        oprot.DecrementRecursionDepth();
      }
    }

    public override string ToString()
    {
      // Fields appear in ID order, and the __first flag puts separators only between printed
      // fields. Null strings are left out, just as in Write.
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("RegionalOrchestrationLayer(");
      bool __first = true;
      if (__isset.Id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (Name != null && __isset.Name) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Name: ");
        __sb.Append(Name);
      }
      if (ExtendedMetadataUrl != null && __isset.ExtendedMetadataUrl) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ExtendedMetadataUrl: ");
        __sb.Append(ExtendedMetadataUrl);
      }
      if (ServiceBaseUrl != null && __isset.ServiceBaseUrl) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ServiceBaseUrl: ");
        __sb.Append(ServiceBaseUrl);
      }
      if (MyWebsiteBaseUrl != null && __isset.MyWebsiteBaseUrl) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MyWebsiteBaseUrl: ");
        __sb.Append(MyWebsiteBaseUrl);
      }
      if (__isset.IsHome) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsHome: ");
        __sb.Append(IsHome);
      }
      if (__isset.HasData) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("HasData: ");
        __sb.Append(HasData);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
