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
  public partial class LocalStorageSpaceInfo : TBase
  {
    /// <summary>
    /// Three nested structs at IDs 1, 2 and 4, and one 64-bit value at ID 3. The struct fields may
    /// be null; the long cannot be, so it relies on its flag alone.
    /// </summary>
    private UsedStorageSpaceInfo _SyncDriveTrackedFiles;
    private UsedStorageSpaceInfo _SyncDriveFavorites;
    private long _SyncDriveFreeSpace;
    private UsedStorageSpaceInfo _DordalorFolders;

    public UsedStorageSpaceInfo SyncDriveTrackedFiles
    {
      get
      {
        return _SyncDriveTrackedFiles;
      }
      set
      {
        __isset.SyncDriveTrackedFiles = true;
        this._SyncDriveTrackedFiles = value;
      }
    }

    public UsedStorageSpaceInfo SyncDriveFavorites
    {
      get
      {
        return _SyncDriveFavorites;
      }
      set
      {
        __isset.SyncDriveFavorites = true;
        this._SyncDriveFavorites = value;
      }
    }

    public long SyncDriveFreeSpace
    {
      get
      {
        return _SyncDriveFreeSpace;
      }
      set
      {
        __isset.SyncDriveFreeSpace = true;
        this._SyncDriveFreeSpace = value;
      }
    }

    public UsedStorageSpaceInfo DordalorFolders
    {
      get
      {
        return _DordalorFolders;
      }
      set
      {
        __isset.DordalorFolders = true;
        this._DordalorFolders = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool SyncDriveTrackedFiles;
      public bool SyncDriveFavorites;
      public bool SyncDriveFreeSpace;
      public bool DordalorFolders;
    }
    public Isset __isset;

    public LocalStorageSpaceInfo() {
    }

    public void Read (TProtocol iprot)
    {
      // Depth rises here and again inside each nested UsedStorageSpaceInfo, so every level counts
      // against the protocol's limit.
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
                // A new nested instance is created before Read, so a field that arrives twice is
                // replaced, not merged.
                SyncDriveTrackedFiles = new UsedStorageSpaceInfo();
                SyncDriveTrackedFiles.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                SyncDriveFavorites = new UsedStorageSpaceInfo();
                SyncDriveFavorites.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I64) {
                // Read as a signed 64-bit value. No range check is applied here, so negative
                // values pass through.
                SyncDriveFreeSpace = iprot.ReadI64();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.Struct) {
                DordalorFolders = new UsedStorageSpaceInfo();
                DordalorFolders.Read(iprot);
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
        TStruct struc = new TStruct("LocalStorageSpaceInfo");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (SyncDriveTrackedFiles != null && __isset.SyncDriveTrackedFiles) {
          field.Name = "SyncDriveTrackedFiles";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          // The nested struct writes its own fields and Stop marker inside this field's begin and
          // end.
          SyncDriveTrackedFiles.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (SyncDriveFavorites != null && __isset.SyncDriveFavorites) {
          field.Name = "SyncDriveFavorites";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          SyncDriveFavorites.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // Sent whenever flagged, so a value of 0 or a negative value still goes out. A fresh
        // instance omits field 3, and a reader then sees 0 with its flag clear.
        if (__isset.SyncDriveFreeSpace) {
          field.Name = "SyncDriveFreeSpace";
          field.Type = TType.I64;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(SyncDriveFreeSpace);
          oprot.WriteFieldEnd();
        }
        if (DordalorFolders != null && __isset.DordalorFolders) {
          field.Name = "DordalorFolders";
          field.Type = TType.Struct;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          DordalorFolders.Write(oprot);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("LocalStorageSpaceInfo(");
      bool __first = true;
      if (SyncDriveTrackedFiles != null && __isset.SyncDriveTrackedFiles) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SyncDriveTrackedFiles: ");
        __sb.Append(SyncDriveTrackedFiles);
      }
      if (SyncDriveFavorites != null && __isset.SyncDriveFavorites) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SyncDriveFavorites: ");
        __sb.Append(SyncDriveFavorites);
      }
      if (__isset.SyncDriveFreeSpace) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SyncDriveFreeSpace: ");
        __sb.Append(SyncDriveFreeSpace);
      }
      if (DordalorFolders != null && __isset.DordalorFolders) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DordalorFolders: ");
        __sb.Append(DordalorFolders);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
