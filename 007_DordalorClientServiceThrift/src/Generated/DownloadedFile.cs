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
  public partial class DownloadedFile : TBase
  {
    /// <summary>
    /// Field IDs are 1 Path, 2 VirtualPath, 3 SyncPointId and 4 IsFavorited. Read and Write must
    /// agree on them.
    /// </summary>
    private string _Path;
    private string _VirtualPath;
    private SyncPointId _SyncPointId;
    /// <summary>
    /// IsFavorited is a value type. An unset flag and an explicit false both read as false, and
    /// only __isset tells them apart.
    /// </summary>
    private bool _IsFavorited;

    public string Path
    {
      get
      {
        return _Path;
      }
      set
      {
        __isset.Path = true;
        this._Path = value;
      }
    }

    public string VirtualPath
    {
      get
      {
        return _VirtualPath;
      }
      set
      {
        __isset.VirtualPath = true;
        this._VirtualPath = value;
      }
    }

    public SyncPointId SyncPointId
    {
      get
      {
        return _SyncPointId;
      }
      set
      {
        __isset.SyncPointId = true;
        this._SyncPointId = value;
      }
    }

    public bool IsFavorited
    {
      get
      {
        return _IsFavorited;
      }
      set
      {
        __isset.IsFavorited = true;
        this._IsFavorited = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Path;
      public bool VirtualPath;
      public bool SyncPointId;
      public bool IsFavorited;
    }
    public Isset __isset;

    public DownloadedFile() {
    }

    /// <summary>
    /// Read accumulates into this instance. A field missing from the input keeps its earlier value
    /// and flag.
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
                Path = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                VirtualPath = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Struct) {
                // A new SyncPointId is built on each read, so the nested object from any earlier
                // read is dropped.
                SyncPointId = new SyncPointId();
                SyncPointId.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.Bool) {
                IsFavorited = iprot.ReadBool();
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
        TStruct struc = new TStruct("DownloadedFile");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Path != null && __isset.Path) {
          field.Name = "Path";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Path);
          oprot.WriteFieldEnd();
        }
        if (VirtualPath != null && __isset.VirtualPath) {
          field.Name = "VirtualPath";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(VirtualPath);
          oprot.WriteFieldEnd();
        }
        if (SyncPointId != null && __isset.SyncPointId) {
          field.Name = "SyncPointId";
          field.Type = TType.Struct;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          SyncPointId.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // A bool cannot be null, so the flag alone decides. False is sent only if the property was
        // assigned.
        if (__isset.IsFavorited) {
          field.Name = "IsFavorited";
          field.Type = TType.Bool;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsFavorited);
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

    /// <summary>
    /// Fields are listed in ID order. A null or unset field is left out rather than printed as
    /// null.
    /// </summary>
    public override string ToString()
    {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("DownloadedFile(");
      bool __first = true;
      if (Path != null && __isset.Path) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Path: ");
        __sb.Append(Path);
      }
      if (VirtualPath != null && __isset.VirtualPath) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("VirtualPath: ");
        __sb.Append(VirtualPath);
      }
      if (SyncPointId != null && __isset.SyncPointId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SyncPointId: ");
        __sb.Append(SyncPointId);
      }
      if (__isset.IsFavorited) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsFavorited: ");
        __sb.Append(IsFavorited);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
