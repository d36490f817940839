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
  public partial class UsedStorageSpaceInfo : TBase
  {
    /// <summary>
    /// All three counts default to 0. That is indistinguishable from a real 0 except through
    /// __isset.
    /// </summary>
    private long _FilesCount;
    private long _FoldersCount;
    private long _UsedBytes;

    public long FilesCount
    {
      get
      {
        return _FilesCount;
      }
      // Setting FilesCount = 0 marks it present, and it is written as 0. Leaving it unassigned
      // omits it. The reader then sees 0 but __isset.FilesCount stays false.
      set
      {
        __isset.FilesCount = true;
        this._FilesCount = value;
      }
    }

    public long FoldersCount
    {
      get
      {
        return _FoldersCount;
      }
      set
      {
        __isset.FoldersCount = true;
        this._FoldersCount = value;
      }
    }

    public long UsedBytes
    {
      get
      {
        return _UsedBytes;
      }
      set
      {
        __isset.UsedBytes = true;
        this._UsedBytes = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool FilesCount;
      public bool FoldersCount;
      public bool UsedBytes;
    }
    /// <summary>
    /// These flags are the only signal of which counts were received. Check them before treating 0
    /// as a real count.
    /// </summary>
    public Isset __isset;

    public UsedStorageSpaceInfo() {
    }

    public void Read (TProtocol iprot)
    {
      // The decrement in finally keeps the counter balanced if a read fails midway.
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
          // The IDs are the contract with the peer. A field not of type I64 is skipped, so an I32
          // sent under these IDs leaves the count unset.
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.I64) {
                FilesCount = iprot.ReadI64();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I64) {
                FoldersCount = iprot.ReadI64();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I64) {
                // This is a signed 64-bit value. Nothing here rejects negative numbers.
                UsedBytes = iprot.ReadI64();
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
        TStruct struc = new TStruct("UsedStorageSpaceInfo");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // The longs have no null case, so the set flag alone decides whether each one is sent.
        if (__isset.FilesCount) {
          field.Name = "FilesCount";
          field.Type = TType.I64;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(FilesCount);
          oprot.WriteFieldEnd();
        }
        if (__isset.FoldersCount) {
          field.Name = "FoldersCount";
          field.Type = TType.I64;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(FoldersCount);
          oprot.WriteFieldEnd();
        }
        if (__isset.UsedBytes) {
          field.Name = "UsedBytes";
          field.Type = TType.I64;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(UsedBytes);
          oprot.WriteFieldEnd();
        }
        // The reader's loop needs this stop marker to end.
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("UsedStorageSpaceInfo(");
      bool __first = true;
      // The output mirrors Write: an unset count is left out of the text, not shown as 0.
      if (__isset.FilesCount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FilesCount: ");
        __sb.Append(FilesCount);
      }
      if (__isset.FoldersCount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FoldersCount: ");
        __sb.Append(FoldersCount);
      }
      if (__isset.UsedBytes) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UsedBytes: ");
        __sb.Append(UsedBytes);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
