/*
 * Holds data-loss-prevention scan settings and moves them to and from a Thrift protocol stream.
 * The settings are an on/off flag, an all-extensions switch with an extension list, an all-sizes
 * switch with a size limit, and three nested DlpRestriction values. Every property setter also
 * raises a matching flag in __isset, and Write and ToString emit only flagged fields. The
 * struct-valued and list-valued fields must also be non-null to be emitted. Read walks the
 * incoming fields by numeric ID until a Stop marker and assigns each value through its property,
 * so whatever arrives is flagged and will be written again. Read and Write both wrap their work in
 * the protocol's recursion-depth counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dordalor.Client.Service.Thrift.Generated
{
  /// <summary>
  /// Encapsulated data to control DLP restrictions.
  /// 
  /// </summary>
  /// <param name="Enabled">Whether or not the given action is enabled.</param>
  /// <param name="ScanAllFileExtensions">Whether or not to scan all file extensions.</param>
  /// <param name="FileExtensions">
  /// Only these file extensions should be scanned, if ScanAllFileExtensions
  /// is set to false
  ///  
  /// </param>
  /// <param name="ScanAllFileSizes">Whether or not to scan all file sizes.</param>
  /// <param name="MaxFileSize">
  /// Only scan file sizes less then this value, if ScanAllFileSizes is set
  /// to false
  ///  
  /// </param>
  [Serializable]
  public class SyncPointDlpSettings : global::Thrift.Protocol.TBase
  {
    /// <summary>
    /// Backing fields hold the language defaults (false, 0, null) until assigned; only the
    /// properties update __isset, so writing these fields directly leaves them invisible to Write
    /// and ToString.
    /// </summary>
    private bool _Enabled;
    private bool _ScanAllFileExtensions;
    private List<string> _FileExtensions;
    private bool _ScanAllFileSizes;
    private long _MaxFileSize;
    private DlpRestriction _AccessViaFolder;
    private DlpRestriction _CreateSharedLink;
    private DlpRestriction _ShareFolder;

    public bool Enabled
    {
      get
      {
        return _Enabled;
      }
      set
      {
        // The flag is raised for any assignment, including false, so an explicit false is
        // serialized, while a value never assigned is left out entirely.
        __isset.Enabled = true;
        this._Enabled = value;
      }
    }

    public bool ScanAllFileExtensions
    {
      get
      {
        return _ScanAllFileExtensions;
      }
      set
      {
        __isset.ScanAllFileExtensions = true;
        this._ScanAllFileExtensions = value;
      }
    }

    public List<string> FileExtensions
    {
      get
      {
        return _FileExtensions;
      }
      set
      {
        __isset.FileExtensions = true;
        // Assigning null still raises the flag, but Write and ToString also test for null, so a
        // null list is omitted rather than written as empty.
        this._FileExtensions = value;
      }
    }

    public bool ScanAllFileSizes
    {
      get
      {
        return _ScanAllFileSizes;
      }
      set
      {
        __isset.ScanAllFileSizes = true;
        this._ScanAllFileSizes = value;
      }
    }

    public long MaxFileSize
    {
      get
      {
        return _MaxFileSize;
      }
      set
      {
        __isset.MaxFileSize = true;
        // No range check is made here; whatever long is assigned, negative or zero included, is
        // written as field 5.
        this._MaxFileSize = value;
      }
    }

    public DlpRestriction AccessViaFolder
    {
      get
      {
        return _AccessViaFolder;
      }
      set
      {
        __isset.AccessViaFolder = true;
        this._AccessViaFolder = value;
      }
    }

    public DlpRestriction CreateSharedLink
    {
      get
      {
        return _CreateSharedLink;
      }
      set
      {
        __isset.CreateSharedLink = true;
        this._CreateSharedLink = value;
      }
    }

    public DlpRestriction ShareFolder
    {
      get
      {
        return _ShareFolder;
      }
      set
      {
        __isset.ShareFolder = true;
        this._ShareFolder = value;
      }
    }


    /// <summary>
    /// Public presence flags, one per field ID 1 through 8; clearing a flag by hand hides that
    /// field from Write and ToString without altering its stored value.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool Enabled;
      public bool ScanAllFileExtensions;
      public bool FileExtensions;
      public bool ScanAllFileSizes;
      public bool MaxFileSize;
      public bool AccessViaFolder;
      public bool CreateSharedLink;
      public bool ShareFolder;
    }

    public SyncPointDlpSettings() {
    }

    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      // The increment is paired with the decrement in the finally block, so the depth count is
      // restored even when a malformed stream makes reading throw partway.
      iprot.IncrementRecursionDepth();
      try
      {
        global::Thrift.Protocol.TField field;
        iprot.ReadStructBegin();
        // Fields may arrive in any order; the loop exits only on a Stop-type field header, which
        // Write emits as its last field.
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == global::Thrift.Protocol.TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              // A known ID arriving with an unexpected wire type is skipped, leaving the property
              // and its presence flag as they were.
              if (field.Type == global::Thrift.Protocol.TType.Bool) {
                Enabled = iprot.ReadBool();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == global::Thrift.Protocol.TType.Bool) {
                ScanAllFileExtensions = iprot.ReadBool();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == global::Thrift.Protocol.TType.List) {
                {
                  // A fresh list is built on each occurrence, so if field 3 appears twice the
                  // later list replaces the earlier one instead of being merged.
                  FileExtensions = new List<string>();
                  global::Thrift.Protocol.TList _list21 = iprot.ReadListBegin();
                  // The element count comes from the list header; for a header with Count 2,
                  // exactly two strings are read before ReadListEnd.
                  for( int _i22 = 0; _i22 < _list21.Count; ++_i22)
                  {
                    string _elem23;
                    _elem23 = iprot.ReadString();
                    FileExtensions.Add(_elem23);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == global::Thrift.Protocol.TType.Bool) {
                ScanAllFileSizes = iprot.ReadBool();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == global::Thrift.Protocol.TType.I64) {
                MaxFileSize = iprot.ReadI64();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == global::Thrift.Protocol.TType.Struct) {
                // The nested restriction reads its own field sequence from the same protocol,
                // which raises the recursion depth one level further while it runs.
                AccessViaFolder = new DlpRestriction();
                AccessViaFolder.Read(iprot);
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == global::Thrift.Protocol.TType.Struct) {
                CreateSharedLink = new DlpRestriction();
                CreateSharedLink.Read(iprot);
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 8:
              if (field.Type == global::Thrift.Protocol.TType.Struct) {
                ShareFolder = new DlpRestriction();
                ShareFolder.Read(iprot);
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unrecognized IDs are consumed and discarded, so a stream carrying extra fields still
            // parses into the eight known ones.
            default: 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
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

    /// <summary>
    /// Fields go out in ascending ID order. A single TField instance is reused, and its Name, Type
    /// and ID are overwritten before each WriteFieldBegin.
    /// </summary>
    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        var struc = new global::Thrift.Protocol.TStruct("SyncPointDlpSettings");
        oprot.WriteStructBegin(struc);
        var field = new global::Thrift.Protocol.TField();
        if (__isset.Enabled) {
          field.Name = "Enabled";
          field.Type = global::Thrift.Protocol.TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Enabled);
          oprot.WriteFieldEnd();
        }
        if (__isset.ScanAllFileExtensions) {
          field.Name = "ScanAllFileExtensions";
          field.Type = global::Thrift.Protocol.TType.Bool;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(ScanAllFileExtensions);
          oprot.WriteFieldEnd();
        }
        // Both the presence flag and a non-null list are needed; either one alone produces no
        // field 3.
        if (FileExtensions != null && __isset.FileExtensions) {
          field.Name = "FileExtensions";
          field.Type = global::Thrift.Protocol.TType.List;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          {
            // The list header records the element type as String and the current count, and it
            // must come before the elements so Read knows how many strings to take.
            oprot.WriteListBegin(new global::Thrift.Protocol.TList(global::Thrift.Protocol.TType.String, FileExtensions.Count));
            foreach (string _iter24 in FileExtensions)
            {
              oprot.WriteString(_iter24);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        if (__isset.ScanAllFileSizes) {
          field.Name = "ScanAllFileSizes";
          field.Type = global::Thrift.Protocol.TType.Bool;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(ScanAllFileSizes);
          oprot.WriteFieldEnd();
        }
        if (__isset.MaxFileSize) {
          field.Name = "MaxFileSize";
          field.Type = global::Thrift.Protocol.TType.I64;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(MaxFileSize);
          oprot.WriteFieldEnd();
        }
        // Nested restrictions are written by their own Write method between this struct's field
        // begin and field end markers.
        if (AccessViaFolder != null && __isset.AccessViaFolder) {
          field.Name = "AccessViaFolder";
          field.Type = global::Thrift.Protocol.TType.Struct;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          AccessViaFolder.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (CreateSharedLink != null && __isset.CreateSharedLink) {
          field.Name = "CreateSharedLink";
          field.Type = global::Thrift.Protocol.TType.Struct;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          CreateSharedLink.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (ShareFolder != null && __isset.ShareFolder) {
          field.Name = "ShareFolder";
          field.Type = global::Thrift.Protocol.TType.Struct;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          ShareFolder.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // The Stop marker ends the field sequence; without it a reader's field loop would keep
        // consuming bytes past this struct.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Builds a one-line summary of flagged fields only, using __first to place separators; with
    /// Enabled true and MaxFileSize 1024 set, the result is "SyncPointDlpSettings(Enabled: True,
    /// MaxFileSize: 1024)".
    /// </summary>
    public override string ToString() {
      var sb = new StringBuilder("SyncPointDlpSettings(");
      bool __first = true;
      if (__isset.Enabled) {
        if(!__first) { sb.Append(", "); }
        __first = false;
        sb.Append("Enabled: ");
        sb.Append(Enabled);
      }
      if (__isset.ScanAllFileExtensions) {
        if(!__first) { sb.Append(", "); }
        __first = false;
        sb.Append("ScanAllFileExtensions: ");
        sb.Append(ScanAllFileExtensions);
      }
      if (FileExtensions != null && __isset.FileExtensions) {
        if(!__first) { sb.Append(", "); }
        __first = false;
        sb.Append("FileExtensions: ");
        // StringBuilder appends the list's own ToString result, which for List<string> is its type
        // name rather than the individual extensions.
        sb.Append(FileExtensions);
      }
      if (__isset.ScanAllFileSizes) {
        if(!__first) { sb.Append(", "); }
        __first = false;
        sb.Append("ScanAllFileSizes: ");
        sb.Append(ScanAllFileSizes);
      }
      if (__isset.MaxFileSize) {
        if(!__first) { sb.Append(", "); }
        __first = false;
        sb.Append("MaxFileSize: ");
        sb.Append(MaxFileSize);
      }
      if (AccessViaFolder != null && __isset.AccessViaFolder) {
        if(!__first) { sb.Append(", "); }
        __first = false;
        sb.Append("AccessViaFolder: ");
        sb.Append(AccessViaFolder == null ? "<null>" : AccessViaFolder.ToString());
      }
      if (CreateSharedLink != null && __isset.CreateSharedLink) {
        if(!__first) { sb.Append(", "); }
        __first = false;
        sb.Append("CreateSharedLink: ");
        sb.Append(CreateSharedLink == null ? "<null>" : CreateSharedLink.ToString());
      }
      if (ShareFolder != null && __isset.ShareFolder) {
        if(!__first) { sb.Append(", "); }
        __first = false;
        sb.Append("ShareFolder: ");
        sb.Append(ShareFolder == null ? "<null>" : ShareFolder.ToString());
      }
      // When no field is flagged the loop-free path yields just "SyncPointDlpSettings()".
      sb.Append(")");
      return sb.ToString();
    }

  }

}
