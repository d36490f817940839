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
  public partial class BandwidthProfile : TBase
  {
    /// <summary>
    /// Value-typed fields have no null state, so only the __isset flags tell an unsent 0 or 0.0
    /// from a sent one; Write relies on the flags alone for fields 2 to 4.
    /// </summary>
    private string _NetworkName;
    private NetworkType _NetworkType;
    private double _MaxDownloadBytesPerSecond;
    private double _MaxUploadBytesPerSecond;

    public string NetworkName
    {
      get
      {
        return _NetworkName;
      }
      set
      {
        __isset.NetworkName = true;
        this._NetworkName = value;
      }
    }

    public NetworkType NetworkType
    {
      get
      {
        return _NetworkType;
      }
      set
      {
        __isset.NetworkType = true;
        this._NetworkType = value;
      }
    }

    public double MaxDownloadBytesPerSecond
    {
      get
      {
        return _MaxDownloadBytesPerSecond;
      }
      set
      {
        // Any assignment, including 0, flags the field and makes Write send it.
        __isset.MaxDownloadBytesPerSecond = true;
        this._MaxDownloadBytesPerSecond = value;
      }
    }

    public double MaxUploadBytesPerSecond
    {
      get
      {
        return _MaxUploadBytesPerSecond;
      }
      set
      {
        __isset.MaxUploadBytesPerSecond = true;
        this._MaxUploadBytesPerSecond = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool NetworkName;
      public bool NetworkType;
      public bool MaxDownloadBytesPerSecond;
      public bool MaxUploadBytesPerSecond;
    }
    public Isset __isset;

    public BandwidthProfile() {
    }

    /// <summary>
    /// Only fields that arrive are assigned; a reused instance keeps earlier values and flags for
    /// the rest.
    /// </summary>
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
              if (field.Type == TType.String) {
                NetworkName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // The cast takes any 32-bit value without checking it against NetworkType.
                NetworkType = (NetworkType)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              // A field sent with another wire type, such as an integer rate, is skipped and
              // leaves the property unset.
              if (field.Type == TType.Double) {
                // The double is stored as read, so NaN, infinities and negative values pass
                // through unchanged.
                MaxDownloadBytesPerSecond = iprot.ReadDouble();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.Double) {
                MaxUploadBytesPerSecond = iprot.ReadDouble();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              // Unknown IDs are skipped so senders with extra fields can still be read.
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
        TStruct struc = new TStruct("BandwidthProfile");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // NetworkName is the only reference field here, so it alone is also checked for null
        // before writing.
        if (NetworkName != null && __isset.NetworkName) {
          field.Name = "NetworkName";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(NetworkName);
          oprot.WriteFieldEnd();
        }
        if (__isset.NetworkType) {
          field.Name = "NetworkType";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)NetworkType);
          oprot.WriteFieldEnd();
        }
        if (__isset.MaxDownloadBytesPerSecond) {
          field.Name = "MaxDownloadBytesPerSecond";
          field.Type = TType.Double;
          // IDs must match the cases in Read, which selects properties by ID.
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(MaxDownloadBytesPerSecond);
          oprot.WriteFieldEnd();
        }
        if (__isset.MaxUploadBytesPerSecond) {
          field.Name = "MaxUploadBytesPerSecond";
          field.Type = TType.Double;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(MaxUploadBytesPerSecond);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("BandwidthProfile(");
      bool __first = true;
      if (NetworkName != null && __isset.NetworkName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NetworkName: ");
        __sb.Append(NetworkName);
      }
      if (__isset.NetworkType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NetworkType: ");
        __sb.Append(NetworkType);
      }
      if (__isset.MaxDownloadBytesPerSecond) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MaxDownloadBytesPerSecond: ");
        __sb.Append(MaxDownloadBytesPerSecond);
      }
      if (__isset.MaxUploadBytesPerSecond) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MaxUploadBytesPerSecond: ");
        __sb.Append(MaxUploadBytesPerSecond);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
