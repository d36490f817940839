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
  public partial class NestedSyncPointInfo : TBase
  {
    /// <summary>
    /// Three optional fields: SyncPointName and Path as strings, OwnerId as binary. IDs 1 to 3 must
    /// stay fixed for peers to agree.
    /// </summary>
    private string _SyncPointName;
    private byte[] _OwnerId;
    private string _Path;

    public string SyncPointName
    {
      get
      {
        return _SyncPointName;
      }
      set
      {
        __isset.SyncPointName = true;
        this._SyncPointName = value;
      }
    }

    public byte[] OwnerId
    {
      get
      {
        return _OwnerId;
      }
      set
      {
        // The array reference is stored as given, so later changes to the array show up in what
        // Write sends.
        __isset.OwnerId = true;
        this._OwnerId = value;
      }
    }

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


    [System.Serializable]
    public struct Isset
    {
      public bool SyncPointName;
      public bool OwnerId;
      public bool Path;
    }
    public Isset __isset;

    public NestedSyncPointInfo() {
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
              if (field.Type == TType.String) {
                SyncPointName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                // Binary uses the String type code, so whatever arrives under ID 2 with that code
                // is taken as raw bytes.
                OwnerId = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                Path = iprot.ReadString();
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
      // Called once per element by MigrateNestedSyncPoints.Write. Each call opens and closes its
      // own struct and recursion level.
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("NestedSyncPointInfo");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (SyncPointName != null && __isset.SyncPointName) {
          field.Name = "SyncPointName";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(SyncPointName);
          oprot.WriteFieldEnd();
        }
        if (OwnerId != null && __isset.OwnerId) {
          field.Name = "OwnerId";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(OwnerId);
          oprot.WriteFieldEnd();
        }
        if (Path != null && __isset.Path) {
          field.Name = "Path";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Path);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("NestedSyncPointInfo(");
      bool __first = true;
      if (SyncPointName != null && __isset.SyncPointName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SyncPointName: ");
        __sb.Append(SyncPointName);
      }
      if (OwnerId != null && __isset.OwnerId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OwnerId: ");
        // A byte array prints as its type name, not its contents.
        __sb.Append(OwnerId);
      }
      if (Path != null && __isset.Path) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Path: ");
        __sb.Append(Path);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
