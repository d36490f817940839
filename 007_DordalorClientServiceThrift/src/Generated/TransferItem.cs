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
  public partial class TransferItem : TBase
  {
    /// <summary>
    /// Path and SyncPointId may be null, while Size and Transferred default to 0. The __isset flags
    /// record which were assigned.
    /// </summary>
    private string _Path;
    private long _Size;
    /// <summary>
    /// Nothing here relates Transferred to Size; both are carried as independent 64-bit values.
    /// </summary>
    private long _Transferred;
    private SyncPointId _SyncPointId;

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

    public long Size
    {
      get
      {
        return _Size;
      }
      set
      {
        __isset.Size = true;
        this._Size = value;
      }
    }

    public long Transferred
    {
      get
      {
        return _Transferred;
      }
      set
      {
        __isset.Transferred = true;
        this._Transferred = value;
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


    [System.Serializable]
    public struct Isset
    {
      public bool Path;
      public bool Size;
      public bool Transferred;
      public bool SyncPointId;
    }
    public Isset __isset;

    public TransferItem() {
    }

    /// <summary>
    /// TransferInformation.Read calls this once per list element. Fields absent from the input keep
    /// their previous values.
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
              if (field.Type == TType.I64) {
                Size = iprot.ReadI64();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I64) {
                Transferred = iprot.ReadI64();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.Struct) {
                // A new SyncPointId is created before reading, so a repeated field 4 replaces the
                // earlier one rather than reading into it.
                SyncPointId = new SyncPointId();
                SyncPointId.Read(iprot);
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
        TStruct struc = new TStruct("TransferItem");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Setting Path to null still raises its flag, so this null check keeps Write from emitting
        // a null string.
        if (Path != null && __isset.Path) {
          field.Name = "Path";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Path);
          oprot.WriteFieldEnd();
        }
        if (__isset.Size) {
          field.Name = "Size";
          field.Type = TType.I64;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(Size);
          oprot.WriteFieldEnd();
        }
        if (__isset.Transferred) {
          field.Name = "Transferred";
          field.Type = TType.I64;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(Transferred);
          oprot.WriteFieldEnd();
        }
        // The nested struct gets the same null check. SyncPointId.Write writes its fields between
        // this field's begin and end markers.
        if (SyncPointId != null && __isset.SyncPointId) {
          field.Name = "SyncPointId";
          field.Type = TType.Struct;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          SyncPointId.Write(oprot);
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
    /// For example, Path "a" with Size 10 prints "TransferItem(Path: a, Size: 10)", and unset
    /// fields are left out.
    /// </summary>
    public override string ToString()
    {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("TransferItem(");
      bool __first = true;
      if (Path != null && __isset.Path) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Path: ");
        __sb.Append(Path);
      }
      if (__isset.Size) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Size: ");
        __sb.Append(Size);
      }
      if (__isset.Transferred) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Transferred: ");
        __sb.Append(Transferred);
      }
      if (SyncPointId != null && __isset.SyncPointId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SyncPointId: ");
        __sb.Append(SyncPointId);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
