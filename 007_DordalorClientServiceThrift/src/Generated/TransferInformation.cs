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
  public partial class TransferInformation : TBase
  {
    /// <summary>
    /// Value-type fields start as false or zero and the lists start as null. __isset tells an
    /// explicit false or zero apart from a value that was never assigned.
    /// </summary>
    private bool _IsPaused;
    private bool _IsScanning;
    private bool _IsHashing;
    private bool _IsBackgroundMetadataRecoveryInProgress;
    private bool _IsConnected;
    private bool _IsStarted;
    private bool _IsOverQuota;
    private List<TransferItem> _CurrentDownloads;
    private int _NumFilesToDownload;
    private int _NumFilesDownloaded;
    private long _NumBytesToDownload;
    private long _NumBytesDownloaded;
    private List<TransferItem> _CurrentUploads;
    private int _NumFilesToUpload;
    private int _NumFilesUploaded;
    private long _NumBytesToUpload;
    private long _NumBytesUploaded;
    private int _NumUploadsToCheck;
    private int _NumFilesToSubmit;
    private int _NumFoldersToSubmit;
    private bool _UploadErrors;
    private bool _DownloadErrors;
    private bool _IsProcessingCloudEvents;
    private bool _IsDiskFull;
    private bool _IsDiskSpaceLow;

    public bool IsPaused
    {
      get
      {
        return _IsPaused;
      }
      set
      {
        // Every setter raises its flag and none lowers it. To drop a field from the output again,
        // clear the matching __isset member directly.
        __isset.IsPaused = true;
        this._IsPaused = value;
      }
    }

    public bool IsScanning
    {
      get
      {
        return _IsScanning;
      }
      set
      {
        __isset.IsScanning = true;
        this._IsScanning = value;
      }
    }

    public bool IsHashing
    {
      get
      {
        return _IsHashing;
      }
      set
      {
        __isset.IsHashing = true;
        this._IsHashing = value;
      }
    }

    public bool IsBackgroundMetadataRecoveryInProgress
    {
      get
      {
        return _IsBackgroundMetadataRecoveryInProgress;
      }
      set
      {
        __isset.IsBackgroundMetadataRecoveryInProgress = true;
        this._IsBackgroundMetadataRecoveryInProgress = value;
      }
    }

    public bool IsConnected
    {
      get
      {
        return _IsConnected;
      }
      set
      {
        __isset.IsConnected = true;
        this._IsConnected = value;
      }
    }

    public bool IsStarted
    {
      get
      {
        return _IsStarted;
      }
      set
      {
        __isset.IsStarted = true;
        this._IsStarted = value;
      }
    }

    public bool IsOverQuota
    {
      get
      {
        return _IsOverQuota;
      }
      set
      {
        __isset.IsOverQuota = true;
        this._IsOverQuota = value;
      }
    }

    public List<TransferItem> CurrentDownloads
    {
      get
      {
        return _CurrentDownloads;
      }
      set
      {
        __isset.CurrentDownloads = true;
        this._CurrentDownloads = value;
      }
    }

    public int NumFilesToDownload
    {
      get
      {
        return _NumFilesToDownload;
      }
      set
      {
        __isset.NumFilesToDownload = true;
        this._NumFilesToDownload = value;
      }
    }

    public int NumFilesDownloaded
    {
      get
      {
        return _NumFilesDownloaded;
      }
      set
      {
        __isset.NumFilesDownloaded = true;
        this._NumFilesDownloaded = value;
      }
    }

    public long NumBytesToDownload
    {
      get
      {
        return _NumBytesToDownload;
      }
      set
      {
        __isset.NumBytesToDownload = true;
        this._NumBytesToDownload = value;
      }
    }

    public long NumBytesDownloaded
    {
      get
      {
        return _NumBytesDownloaded;
      }
      set
      {
        __isset.NumBytesDownloaded = true;
        this._NumBytesDownloaded = value;
      }
    }

    public List<TransferItem> CurrentUploads
    {
      get
      {
        return _CurrentUploads;
      }
      set
      {
        __isset.CurrentUploads = true;
        this._CurrentUploads = value;
      }
    }

    public int NumFilesToUpload
    {
      get
      {
        return _NumFilesToUpload;
      }
      set
      {
        __isset.NumFilesToUpload = true;
        this._NumFilesToUpload = value;
      }
    }

    public int NumFilesUploaded
    {
      get
      {
        return _NumFilesUploaded;
      }
      set
      {
        __isset.NumFilesUploaded = true;
        this._NumFilesUploaded = value;
      }
    }

    public long NumBytesToUpload
    {
      get
      {
        return _NumBytesToUpload;
      }
      set
      {
        __isset.NumBytesToUpload = true;
        this._NumBytesToUpload = value;
      }
    }

    public long NumBytesUploaded
    {
      get
      {
        return _NumBytesUploaded;
      }
      set
      {
        __isset.NumBytesUploaded = true;
        this._NumBytesUploaded = value;
      }
    }

    public int NumUploadsToCheck
    {
      get
      {
        return _NumUploadsToCheck;
      }
      set
      {
        __isset.NumUploadsToCheck = true;
        this._NumUploadsToCheck = value;
      }
    }

    public int NumFilesToSubmit
    {
      get
      {
        return _NumFilesToSubmit;
      }
      set
      {
        __isset.NumFilesToSubmit = true;
        this._NumFilesToSubmit = value;
      }
    }

    public int NumFoldersToSubmit
    {
      get
      {
        return _NumFoldersToSubmit;
      }
      set
      {
        __isset.NumFoldersToSubmit = true;
        this._NumFoldersToSubmit = value;
      }
    }

    public bool UploadErrors
    {
      get
      {
        return _UploadErrors;
      }
      set
      {
        __isset.UploadErrors = true;
        this._UploadErrors = value;
      }
    }

    public bool DownloadErrors
    {
      get
      {
        return _DownloadErrors;
      }
      set
      {
        __isset.DownloadErrors = true;
        this._DownloadErrors = value;
      }
    }

    public bool IsProcessingCloudEvents
    {
      get
      {
        return _IsProcessingCloudEvents;
      }
      set
      {
        __isset.IsProcessingCloudEvents = true;
        this._IsProcessingCloudEvents = value;
      }
    }

    public bool IsDiskFull
    {
      get
      {
        return _IsDiskFull;
      }
      set
      {
        __isset.IsDiskFull = true;
        this._IsDiskFull = value;
      }
    }

    public bool IsDiskSpaceLow
    {
      get
      {
        return _IsDiskSpaceLow;
      }
      set
      {
        __isset.IsDiskSpaceLow = true;
        this._IsDiskSpaceLow = value;
      }
    }


    /// <summary>
    /// There is one flag per wire field, named like its property. Write and ToString consult these
    /// flags, so a property holding its default is still emitted once its flag is set.
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
      public bool IsPaused;
      public bool IsScanning;
      public bool IsHashing;
      public bool IsBackgroundMetadataRecoveryInProgress;
      public bool IsConnected;
      public bool IsStarted;
      public bool IsOverQuota;
      public bool CurrentDownloads;
      public bool NumFilesToDownload;
      public bool NumFilesDownloaded;
      public bool NumBytesToDownload;
      public bool NumBytesDownloaded;
      public bool CurrentUploads;
      public bool NumFilesToUpload;
      public bool NumFilesUploaded;
      public bool NumBytesToUpload;
      public bool NumBytesUploaded;
      public bool NumUploadsToCheck;
      public bool NumFilesToSubmit;
      public bool NumFoldersToSubmit;
      public bool UploadErrors;
      public bool DownloadErrors;
      public bool IsProcessingCloudEvents;
      public bool IsDiskFull;
      public bool IsDiskSpaceLow;
    }
    /// <summary>
    /// The flags are public and mutable. Read raises them as it assigns, and callers may set or
    /// clear them by hand.
    /// </summary>
    public Isset __isset;

    public TransferInformation() {
    }

    /// <summary>
    /// Read only assigns the fields present in the input. Absent fields keep their previous values
    /// and flags, so reading into a reused instance can mix old and new data.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Nested TransferItem reads raise the depth again, and the protocol throws once its
      // configured limit is passed. The finally block restores the count either way.
      iprot.IncrementRecursionDepth();
      try
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          // A Stop field marks the end of the struct. It carries no id or value, so the loop
          // leaves before the switch.
          if (field.Type == TType.Stop) {
            break;
          }
          // These ids are the wire contract shared with the peer. Renumbering one makes the two
          // sides read values into the wrong fields or skip them.
          switch (field.ID)
          {
            case 1:
              // A field whose id matches but whose wire type differs is skipped, leaving the
              // property and its flag untouched. No error is raised.
              if (field.Type == TType.Bool) {
                IsPaused = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Bool) {
                IsScanning = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Bool) {
                IsHashing = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.Bool) {
                IsBackgroundMetadataRecoveryInProgress = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.Bool) {
                IsConnected = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.Bool) {
                IsStarted = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == TType.Bool) {
                IsOverQuota = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 8:
              if (field.Type == TType.List) {
                // A fresh list replaces any earlier one, so if field 8 arrives twice only the last
                // copy survives. An empty list on the wire still yields an empty, set list rather
                // than null.
                CurrentDownloads = new List<TransferItem>();
                {
                  // The element count comes from the list header. For example, a header of 3 reads
                  // exactly three TransferItem structs, each through its own Read.
                  TList _list1 = iprot.ReadListBegin();
                  for(int _i2 = 0; _i2 < _list1.Count; ++_i2)
                  {
                    TransferItem _elem3;
                    // Each element starts as a new TransferItem, so items never share state across
                    // the list.
                    _elem3 = new TransferItem();
                    _elem3.Read(iprot);
                    CurrentDownloads.Add(_elem3);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                // A non-list value under id 8 is skipped, and CurrentDownloads keeps any earlier
                // value.
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 9:
              if (field.Type == TType.I32) {
                // Any signed 32-bit value is stored as sent, and nothing here checks that a count
                // is non-negative.
                NumFilesToDownload = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 10:
              if (field.Type == TType.I32) {
                NumFilesDownloaded = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 11:
              // Byte counts are 64-bit on the wire, while the file counts (fields 9, 10, 14, 15)
              // are 32-bit. This check only accepts I64.
              if (field.Type == TType.I64) {
                NumBytesToDownload = iprot.ReadI64();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 12:
              if (field.Type == TType.I64) {
                NumBytesDownloaded = iprot.ReadI64();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 13:
              if (field.Type == TType.List) {
                // This follows the same handling as field 8: the list is replaced wholesale, and
                // the header count decides how many items are read.
                CurrentUploads = new List<TransferItem>();
                {
                  TList _list4 = iprot.ReadListBegin();
                  for(int _i5 = 0; _i5 < _list4.Count; ++_i5)
                  {
                    TransferItem _elem6;
                    _elem6 = new TransferItem();
                    _elem6.Read(iprot);
                    CurrentUploads.Add(_elem6);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 14:
              if (field.Type == TType.I32) {
                NumFilesToUpload = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 15:
              if (field.Type == TType.I32) {
                NumFilesUploaded = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 16:
              if (field.Type == TType.I64) {
                NumBytesToUpload = iprot.ReadI64();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 17:
              if (field.Type == TType.I64) {
                NumBytesUploaded = iprot.ReadI64();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 18:
              if (field.Type == TType.I32) {
                NumUploadsToCheck = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 19:
              if (field.Type == TType.I32) {
                NumFilesToSubmit = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 20:
              if (field.Type == TType.I32) {
                NumFoldersToSubmit = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 21:
              if (field.Type == TType.Bool) {
                UploadErrors = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 22:
              if (field.Type == TType.Bool) {
                DownloadErrors = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 23:
              if (field.Type == TType.Bool) {
                IsProcessingCloudEvents = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 24:
              if (field.Type == TType.Bool) {
                IsDiskFull = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 25:
              if (field.Type == TType.Bool) {
                IsDiskSpaceLow = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown ids are skipped, so a peer that sends fields beyond 25 can still be read.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        // ReadStructEnd runs only after the Stop field. If anything throws earlier, the protocol
        // is left mid-struct and only the depth count is restored.
        iprot.ReadStructEnd();
      }
      finally
      {
        iprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Write emits set fields in ascending id order, 1 through 25, and omits every unset one.
    /// Value-type fields are written whenever their flag is set, even when the value is false or 0.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      // This increment is paired with the decrement in finally. Each nested TransferItem.Write
      // raises the depth once more.
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("TransferInformation");
        oprot.WriteStructBegin(struc);
        // One TField is reused for every field, and its Name, Type and ID are all reassigned
        // before each WriteFieldBegin.
        TField field = new TField();
        // Value-type fields test only the flag, because they cannot be null.
        if (__isset.IsPaused) {
          field.Name = "IsPaused";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsPaused);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsScanning) {
          field.Name = "IsScanning";
          field.Type = TType.Bool;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsScanning);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsHashing) {
          field.Name = "IsHashing";
          field.Type = TType.Bool;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsHashing);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsBackgroundMetadataRecoveryInProgress) {
          field.Name = "IsBackgroundMetadataRecoveryInProgress";
          field.Type = TType.Bool;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsBackgroundMetadataRecoveryInProgress);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsConnected) {
          field.Name = "IsConnected";
          field.Type = TType.Bool;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsConnected);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsStarted) {
          field.Name = "IsStarted";
          field.Type = TType.Bool;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsStarted);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsOverQuota) {
          field.Name = "IsOverQuota";
          field.Type = TType.Bool;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsOverQuota);
          oprot.WriteFieldEnd();
        }
        // A list needs both a non-null value and a raised flag, since setting the property to null
        // still raises the flag. Every element must be non-null, because each is written through
        // its own Write.
        if (CurrentDownloads != null && __isset.CurrentDownloads) {
          field.Name = "CurrentDownloads";
          field.Type = TType.List;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          {
            // The header announces Count elements of type Struct before any is written, so the
            // list must not change until the loop below finishes.
            oprot.WriteListBegin(new TList(TType.Struct, CurrentDownloads.Count));
            foreach (TransferItem _iter7 in CurrentDownloads)
            {
              _iter7.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        if (__isset.NumFilesToDownload) {
          field.Name = "NumFilesToDownload";
          field.Type = TType.I32;
          field.ID = 9;
          oprot.WriteFieldBegin(field);
          // The type written for an id must match the type Read accepts for that id, or the peer
          // skips the value.
          oprot.WriteI32(NumFilesToDownload);
          oprot.WriteFieldEnd();
        }
        if (__isset.NumFilesDownloaded) {
          field.Name = "NumFilesDownloaded";
          field.Type = TType.I32;
          field.ID = 10;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(NumFilesDownloaded);
          oprot.WriteFieldEnd();
        }
        if (__isset.NumBytesToDownload) {
          field.Name = "NumBytesToDownload";
          field.Type = TType.I64;
          field.ID = 11;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(NumBytesToDownload);
          oprot.WriteFieldEnd();
        }
        if (__isset.NumBytesDownloaded) {
          field.Name = "NumBytesDownloaded";
          field.Type = TType.I64;
          field.ID = 12;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(NumBytesDownloaded);
          oprot.WriteFieldEnd();
        }
        // The same rules apply as for CurrentDownloads: a null list is omitted and elements go out
        // in list order.
        if (CurrentUploads != null && __isset.CurrentUploads) {
          field.Name = "CurrentUploads";
          field.Type = TType.List;
          field.ID = 13;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new TList(TType.Struct, CurrentUploads.Count));
            foreach (TransferItem _iter8 in CurrentUploads)
            {
              _iter8.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        if (__isset.NumFilesToUpload) {
          field.Name = "NumFilesToUpload";
          field.Type = TType.I32;
          field.ID = 14;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(NumFilesToUpload);
          oprot.WriteFieldEnd();
        }
        if (__isset.NumFilesUploaded) {
          field.Name = "NumFilesUploaded";
          field.Type = TType.I32;
          field.ID = 15;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(NumFilesUploaded);
          oprot.WriteFieldEnd();
        }
        if (__isset.NumBytesToUpload) {
          field.Name = "NumBytesToUpload";
          field.Type = TType.I64;
          field.ID = 16;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(NumBytesToUpload);
          oprot.WriteFieldEnd();
        }
        if (__isset.NumBytesUploaded) {
          field.Name = "NumBytesUploaded";
          field.Type = TType.I64;
          field.ID = 17;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(NumBytesUploaded);
          oprot.WriteFieldEnd();
        }
        if (__isset.NumUploadsToCheck) {
          field.Name = "NumUploadsToCheck";
          field.Type = TType.I32;
          field.ID = 18;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(NumUploadsToCheck);
          oprot.WriteFieldEnd();
        }
        if (__isset.NumFilesToSubmit) {
          field.Name = "NumFilesToSubmit";
          field.Type = TType.I32;
          field.ID = 19;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(NumFilesToSubmit);
          oprot.WriteFieldEnd();
        }
        if (__isset.NumFoldersToSubmit) {
          field.Name = "NumFoldersToSubmit";
          field.Type = TType.I32;
          field.ID = 20;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(NumFoldersToSubmit);
          oprot.WriteFieldEnd();
        }
        if (__isset.UploadErrors) {
          field.Name = "UploadErrors";
          field.Type = TType.Bool;
          field.ID = 21;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(UploadErrors);
          oprot.WriteFieldEnd();
        }
        if (__isset.DownloadErrors) {
          field.Name = "DownloadErrors";
          field.Type = TType.Bool;
          field.ID = 22;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(DownloadErrors);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsProcessingCloudEvents) {
          field.Name = "IsProcessingCloudEvents";
          field.Type = TType.Bool;
          field.ID = 23;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsProcessingCloudEvents);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsDiskFull) {
          field.Name = "IsDiskFull";
          field.Type = TType.Bool;
          field.ID = 24;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsDiskFull);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsDiskSpaceLow) {
          field.Name = "IsDiskSpaceLow";
          field.Type = TType.Bool;
          field.ID = 25;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsDiskSpaceLow);
          oprot.WriteFieldEnd();
        }
        // The Stop marker ends the struct, and Read's loop relies on it to terminate.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Prints only set fields, in id order. For example, an instance with only IsPaused set to
    /// false prints "TransferInformation(IsPaused: False)", and an empty one prints
    /// "TransferInformation()".
    /// </summary>
    public override string ToString()
    {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("TransferInformation(");
      // __first suppresses the separator before the first printed field, so the output never
      // starts with ", ".
      bool __first = true;
      if (__isset.IsPaused) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsPaused: ");
        __sb.Append(IsPaused);
      }
      if (__isset.IsScanning) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsScanning: ");
        __sb.Append(IsScanning);
      }
      if (__isset.IsHashing) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsHashing: ");
        __sb.Append(IsHashing);
      }
      if (__isset.IsBackgroundMetadataRecoveryInProgress) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsBackgroundMetadataRecoveryInProgress: ");
        __sb.Append(IsBackgroundMetadataRecoveryInProgress);
      }
      if (__isset.IsConnected) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsConnected: ");
        __sb.Append(IsConnected);
      }
      if (__isset.IsStarted) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsStarted: ");
        __sb.Append(IsStarted);
      }
      if (__isset.IsOverQuota) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsOverQuota: ");
        __sb.Append(IsOverQuota);
      }
      // A null list is left out even when flagged, matching Write.
      if (CurrentDownloads != null && __isset.CurrentDownloads) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CurrentDownloads: ");
        // Appending a List<TransferItem> uses the list's own ToString, which gives the type name
        // rather than the items.
        __sb.Append(CurrentDownloads);
      }
      if (__isset.NumFilesToDownload) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NumFilesToDownload: ");
        __sb.Append(NumFilesToDownload);
      }
      if (__isset.NumFilesDownloaded) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NumFilesDownloaded: ");
        __sb.Append(NumFilesDownloaded);
      }
      if (__isset.NumBytesToDownload) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NumBytesToDownload: ");
        __sb.Append(NumBytesToDownload);
      }
      if (__isset.NumBytesDownloaded) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NumBytesDownloaded: ");
        __sb.Append(NumBytesDownloaded);
      }
      if (CurrentUploads != null && __isset.CurrentUploads) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CurrentUploads: ");
        // As with CurrentDownloads, this prints the list's type name rather than its items.
        __sb.Append(CurrentUploads);
      }
      if (__isset.NumFilesToUpload) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NumFilesToUpload: ");
        __sb.Append(NumFilesToUpload);
      }
      if (__isset.NumFilesUploaded) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NumFilesUploaded: ");
        __sb.Append(NumFilesUploaded);
      }
      if (__isset.NumBytesToUpload) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NumBytesToUpload: ");
        __sb.Append(NumBytesToUpload);
      }
      if (__isset.NumBytesUploaded) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NumBytesUploaded: ");
        __sb.Append(NumBytesUploaded);
      }
      if (__isset.NumUploadsToCheck) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NumUploadsToCheck: ");
        __sb.Append(NumUploadsToCheck);
      }
      if (__isset.NumFilesToSubmit) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NumFilesToSubmit: ");
        __sb.Append(NumFilesToSubmit);
      }
      if (__isset.NumFoldersToSubmit) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NumFoldersToSubmit: ");
        __sb.Append(NumFoldersToSubmit);
      }
      if (__isset.UploadErrors) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UploadErrors: ");
        __sb.Append(UploadErrors);
      }
      if (__isset.DownloadErrors) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DownloadErrors: ");
        __sb.Append(DownloadErrors);
      }
      if (__isset.IsProcessingCloudEvents) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsProcessingCloudEvents: ");
        __sb.Append(IsProcessingCloudEvents);
      }
      if (__isset.IsDiskFull) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsDiskFull: ");
        __sb.Append(IsDiskFull);
      }
      if (__isset.IsDiskSpaceLow) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsDiskSpaceLow: ");
        __sb.Append(IsDiskSpaceLow);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
