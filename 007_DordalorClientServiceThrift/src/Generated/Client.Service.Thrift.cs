/*
 * Defines four Thrift record classes: a file-in-use entry, a file lock, and two event-argument
 * records that pair a path with either a lock or a lock-triggering action. Each class keeps
 * private fields behind properties. Every setter raises a matching flag in the public __isset
 * struct, and those flags decide what Write sends and what ToString prints. Read walks a struct's
 * fields from a TProtocol until the stop marker, dispatching on field ID and skipping unknown IDs
 * or fields whose wire type doesn't match. Write sends the set fields in ascending ID order and
 * then a stop marker. Nested NullableI64, DateTimeStandardizedString and FileLock values are read
 * and written through their own Read and Write.
 */
namespace Dordalor.Client.Service.Thrift.Generated
{

  /// <summary>
  /// Holds a path, a nested NullableI64, two enum values, a bool, two byte arrays and a long at
  /// field IDs 1 through 8 in declaration order. Those IDs and wire types are the contract with the
  /// other side, so renumbering or retyping a field breaks peers that read the old layout.
  /// </summary>
  [System.Serializable]
  public class FileInUse : global::Thrift.Protocol.TBase, global::Thrift.Protocol.TAbstractBase
  {
    /// <summary>
    /// The backing fields are only assigned through the properties below, Read included, so each
    /// assignment also raises the matching __isset flag.
    /// </summary>
    private string _Path;
    private NullableI64 _FileVersionId;
    private FileInUseStatus _Status;
    private OfficeAppType _AppType;
    private bool _CurrentMachine;
    private byte[] _MachineGuid;
    private byte[] _UserGuid;
    private long _Timestamp;

    /// <summary>
    /// Setting Path, even to null, marks it as set; Write and ToString still leave it out while it
    /// is null.
    /// </summary>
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

    /// <summary>
    /// Read replaces this reference with a fresh NullableI64 rather than filling the one already
    /// held, so other code holding the old instance keeps the old data.
    /// </summary>
    public NullableI64 FileVersionId
    {
      get
      {
        return _FileVersionId;
      }
      set
      {
        __isset.FileVersionId = true;
        this._FileVersionId = value;
      }
    }

    /// <summary>
    /// Status is a value type, so once flagged it is always written, including when it holds the
    /// enum's zero value; an unflagged Status reads as that zero value and is never sent.
    /// </summary>
    public FileInUseStatus Status
    {
      get
      {
        return _Status;
      }
      set
      {
        __isset.Status = true;
        this._Status = value;
      }
    }

    public OfficeAppType AppType
    {
      get
      {
        return _AppType;
      }
      set
      {
        __isset.AppType = true;
        this._AppType = value;
      }
    }

    /// <summary>
    /// A false here can't be told apart from "never set" unless __isset.CurrentMachine is checked
    /// as well.
    /// </summary>
    public bool CurrentMachine
    {
      get
      {
        return _CurrentMachine;
      }
      set
      {
        __isset.CurrentMachine = true;
        this._CurrentMachine = value;
      }
    }

    /// <summary>
    /// The getter returns the stored array itself, not a copy, so a caller that edits its elements
    /// changes what the next Write sends.
    /// </summary>
    public byte[] MachineGuid
    {
      get
      {
        return _MachineGuid;
      }
      set
      {
        __isset.MachineGuid = true;
        this._MachineGuid = value;
      }
    }

    public byte[] UserGuid
    {
      get
      {
        return _UserGuid;
      }
      set
      {
        __isset.UserGuid = true;
        this._UserGuid = value;
      }
    }

    /// <summary>
    /// No unit or epoch is applied here; the long goes through ReadI64 and WriteI64 unchanged.
    /// </summary>
    public long Timestamp
    {
      get
      {
        return _Timestamp;
      }
      set
      {
        __isset.Timestamp = true;
        this._Timestamp = value;
      }
    }

    /// <summary>
    /// Holds one flag per field, and all are false on a new instance because bool struct fields
    /// default to false. Because __isset is a public field and not a property, a caller can clear a
    /// flag in place to drop that field from the next Write without touching its value.
    /// </summary>
    [System.Serializable]
    public struct Isset {
      public bool Path;
      public bool FileVersionId;
      public bool Status;
      public bool AppType;
      public bool CurrentMachine;
      public bool MachineGuid;
      public bool UserGuid;
      public bool Timestamp;
    }
    public Isset __isset;

    /// <summary>
    /// Leaves every value at its default and every flag cleared, so writing a new instance sends
    /// only the stop marker.
    /// </summary>
    public FileInUse() {
    }

    /// <summary>
    /// Fills this instance from the protocol without resetting it first. Fields absent from the
    /// input keep their earlier value and flag, and a field ID that appears twice ends up with its
    /// last value.
    /// </summary>
    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      // Paired with the decrement in finally. Even if reading throws part-way through, the shared
      // protocol's depth counter isn't left raised for the next message.
      iprot.IncrementRecursionDepth();
      try
      {
        iprot.ReadStructBegin();
        // The loop ends only on a Stop field header. Fields may arrive in any order, and nothing
        // here checks that any particular field was present.
        while (true)
        {
          global::Thrift.Protocol.TField field = iprot.ReadFieldBegin();
          if (field.Type == global::Thrift.Protocol.TType.Stop) { 
            break;
          }
          // Each case takes the value only when the wire type is the one it expects. Otherwise the
          // value is skipped whole, so the stream stays lined up on the next field header.
          switch (field.ID)
          {
            case 1:
              if (field.Type == global::Thrift.Protocol.TType.String) {
                Path = iprot.ReadString();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == global::Thrift.Protocol.TType.Struct) {
                // The nested Read consumes the NullableI64's own fields and stop marker before
                // control returns to this loop.
                FileVersionId = new NullableI64();
                FileVersionId.Read(iprot);
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == global::Thrift.Protocol.TType.I32) {
                // The cast doesn't check the range, so an integer with no named FileInUseStatus
                // member is kept as that raw number.
                Status = (FileInUseStatus)iprot.ReadI32();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == global::Thrift.Protocol.TType.I32) {
                AppType = (OfficeAppType)iprot.ReadI32();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == global::Thrift.Protocol.TType.Bool) {
                CurrentMachine = iprot.ReadBool();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              // Byte arrays travel with the String wire type, which is why this case tests for
              // String before calling ReadBinary.
              if (field.Type == global::Thrift.Protocol.TType.String) {
                MachineGuid = iprot.ReadBinary();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == global::Thrift.Protocol.TType.String) {
                UserGuid = iprot.ReadBinary();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 8:
              if (field.Type == global::Thrift.Protocol.TType.I64) {
                Timestamp = iprot.ReadI64();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs, such as fields from a peer with a larger schema, are skipped rather
            // than rejected, so extra fields don't break the read.
            default: 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Runs after matched and skipped fields alike, so every field header is closed before
          // the next one is read.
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
    /// Sends the set fields in ascending ID order, then a stop marker. Example: with only Path =
    /// "a" and Timestamp = 5 assigned, it writes field 1 as String and field 8 as I64, then Stop,
    /// and nothing for IDs 2 through 7.
    /// </summary>
    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      // Matched by the decrement in finally, so an exception from the protocol or a nested Write
      // still restores the depth count.
      oprot.IncrementRecursionDepth();
      try
      {
        global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("FileInUse");
        oprot.WriteStructBegin(struc);
        // One TField is reused for every field. Each block overwrites Name, Type and ID before
        // WriteFieldBegin, so a new block has to set all three.
        global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
        if (Path != null && __isset.Path) {
          field.Name = "Path";
          field.Type = global::Thrift.Protocol.TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Path);
          oprot.WriteFieldEnd();
        }
        // Reference fields need both the flag and a non-null value; a flagged null is left out
        // silently.
        if (FileVersionId != null && __isset.FileVersionId) {
          field.Name = "FileVersionId";
          field.Type = global::Thrift.Protocol.TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          FileVersionId.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // Value-type fields need only the flag, because they can't be null.
        if (__isset.Status) {
          field.Name = "Status";
          field.Type = global::Thrift.Protocol.TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Status);
          oprot.WriteFieldEnd();
        }
        if (__isset.AppType) {
          field.Name = "AppType";
          field.Type = global::Thrift.Protocol.TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)AppType);
          oprot.WriteFieldEnd();
        }
        if (__isset.CurrentMachine) {
          field.Name = "CurrentMachine";
          field.Type = global::Thrift.Protocol.TType.Bool;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(CurrentMachine);
          oprot.WriteFieldEnd();
        }
        if (MachineGuid != null && __isset.MachineGuid) {
          field.Name = "MachineGuid";
          field.Type = global::Thrift.Protocol.TType.String;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(MachineGuid);
          oprot.WriteFieldEnd();
        }
        if (UserGuid != null && __isset.UserGuid) {
          field.Name = "UserGuid";
          field.Type = global::Thrift.Protocol.TType.String;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(UserGuid);
          oprot.WriteFieldEnd();
        }
        if (__isset.Timestamp) {
          field.Name = "Timestamp";
          field.Type = global::Thrift.Protocol.TType.I64;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(Timestamp);
          oprot.WriteFieldEnd();
        }
        // The stop marker is what ends the reader's field loop; without it a reader would treat
        // the bytes that follow as more fields.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Uses the same test as Write to decide what to include and prints "Name: value" pairs
    /// separated by commas. The example above gives "FileInUse(Path: a, Timestamp: 5)", and an
    /// instance with nothing set gives "FileInUse()".
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("FileInUse(");
      // Suppresses the separator before the first field that is included, whichever field that
      // turns out to be.
      bool __first = true;
      if (Path != null && __isset.Path) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Path: ");
        __sb.Append(Path);
      }
      if (FileVersionId != null && __isset.FileVersionId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FileVersionId: ");
        __sb.Append(FileVersionId== null ? "<null>" : FileVersionId.ToString());
      }
      if (__isset.Status) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Status: ");
        // The enum is boxed and printed through its ToString: a named member prints as its name,
        // and an unnamed value prints as its number.
        __sb.Append(Status);
      }
      if (__isset.AppType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AppType: ");
        __sb.Append(AppType);
      }
      if (__isset.CurrentMachine) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CurrentMachine: ");
        __sb.Append(CurrentMachine);
      }
      if (MachineGuid != null && __isset.MachineGuid) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MachineGuid: ");
        __sb.Append(MachineGuid);
      }
      if (UserGuid != null && __isset.UserGuid) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UserGuid: ");
        __sb.Append(UserGuid);
      }
      if (__isset.Timestamp) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Timestamp: ");
        __sb.Append(Timestamp);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }


  /// <summary>
  /// Holds two nested DateTimeStandardizedString values at IDs 1 and 2, three byte arrays at IDs 3
  /// to 5 and a string at ID 6. All six are reference types, so each is written only when it is
  /// both flagged and non-null.
  /// </summary>
  [System.Serializable]
  public class FileLock : global::Thrift.Protocol.TBase, global::Thrift.Protocol.TAbstractBase
  {
    private DateTimeStandardizedString _StartDateUtc;
    private DateTimeStandardizedString _ExpiresAtUtc;
    private byte[] _OwnerUserId;
    private byte[] _OwnerDeviceId;
    private byte[] _OwnerAppId;
    private string _OwnerAppName;

    public DateTimeStandardizedString StartDateUtc
    {
      get
      {
        return _StartDateUtc;
      }
      set
      {
        __isset.StartDateUtc = true;
        this._StartDateUtc = value;
      }
    }

    public DateTimeStandardizedString ExpiresAtUtc
    {
      get
      {
        return _ExpiresAtUtc;
      }
      set
      {
        __isset.ExpiresAtUtc = true;
        this._ExpiresAtUtc = value;
      }
    }

    /// <summary>
    /// Like the other two byte-array ids, the getter hands out the stored array, so edits through
    /// it reach the next Write.
    /// </summary>
    public byte[] OwnerUserId
    {
      get
      {
        return _OwnerUserId;
      }
      set
      {
        __isset.OwnerUserId = true;
        this._OwnerUserId = value;
      }
    }

    public byte[] OwnerDeviceId
    {
      get
      {
        return _OwnerDeviceId;
      }
      set
      {
        __isset.OwnerDeviceId = true;
        this._OwnerDeviceId = value;
      }
    }

    public byte[] OwnerAppId
    {
      get
      {
        return _OwnerAppId;
      }
      set
      {
        __isset.OwnerAppId = true;
        this._OwnerAppId = value;
      }
    }

    public string OwnerAppName
    {
      get
      {
        return _OwnerAppName;
      }
      set
      {
        __isset.OwnerAppName = true;
        this._OwnerAppName = value;
      }
    }

    /// <summary>
    /// One flag per field, raised by the property setters and consulted by Write and ToString.
    /// </summary>
    [System.Serializable]
    public struct Isset {
      public bool StartDateUtc;
      public bool ExpiresAtUtc;
      public bool OwnerUserId;
      public bool OwnerDeviceId;
      public bool OwnerAppId;
      public bool OwnerAppName;
    }
    public Isset __isset;

    public FileLock() {
    }

    /// <summary>
    /// Same field loop as the other records. Each date field gets a fresh instance that reads its
    /// own nested struct, and unknown or mistyped fields are skipped.
    /// </summary>
    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      iprot.IncrementRecursionDepth();
      try
      {
        iprot.ReadStructBegin();
        while (true)
        {
          global::Thrift.Protocol.TField field = iprot.ReadFieldBegin();
          if (field.Type == global::Thrift.Protocol.TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              if (field.Type == global::Thrift.Protocol.TType.Struct) {
                // The property is assigned before the nested Read runs, so if that read throws,
                // the flag is already raised on a partly filled value.
                StartDateUtc = new DateTimeStandardizedString();
                StartDateUtc.Read(iprot);
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == global::Thrift.Protocol.TType.Struct) {
                ExpiresAtUtc = new DateTimeStandardizedString();
                ExpiresAtUtc.Read(iprot);
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == global::Thrift.Protocol.TType.String) {
                OwnerUserId = iprot.ReadBinary();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == global::Thrift.Protocol.TType.String) {
                OwnerDeviceId = iprot.ReadBinary();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == global::Thrift.Protocol.TType.String) {
                OwnerAppId = iprot.ReadBinary();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == global::Thrift.Protocol.TType.String) {
                // The name is read as text with ReadString, while the three ids at IDs 3 to 5 are
                // read as raw bytes, although all four share the String wire type.
                OwnerAppName = iprot.ReadString();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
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
    /// Sends the set, non-null fields from ID 1 to 6, then Stop. Example: with only OwnerAppName =
    /// "x" assigned, the output is field 6 as String followed by Stop.
    /// </summary>
    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("FileLock");
        oprot.WriteStructBegin(struc);
        global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
        if (StartDateUtc != null && __isset.StartDateUtc) {
          field.Name = "StartDateUtc";
          field.Type = global::Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          // The nested value writes its own struct header, fields and stop marker between this
          // field's begin and end.
          StartDateUtc.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (ExpiresAtUtc != null && __isset.ExpiresAtUtc) {
          field.Name = "ExpiresAtUtc";
          field.Type = global::Thrift.Protocol.TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          ExpiresAtUtc.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (OwnerUserId != null && __isset.OwnerUserId) {
          field.Name = "OwnerUserId";
          field.Type = global::Thrift.Protocol.TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(OwnerUserId);
          oprot.WriteFieldEnd();
        }
        if (OwnerDeviceId != null && __isset.OwnerDeviceId) {
          field.Name = "OwnerDeviceId";
          field.Type = global::Thrift.Protocol.TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(OwnerDeviceId);
          oprot.WriteFieldEnd();
        }
        if (OwnerAppId != null && __isset.OwnerAppId) {
          field.Name = "OwnerAppId";
          field.Type = global::Thrift.Protocol.TType.String;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(OwnerAppId);
          oprot.WriteFieldEnd();
        }
        if (OwnerAppName != null && __isset.OwnerAppName) {
          field.Name = "OwnerAppName";
          field.Type = global::Thrift.Protocol.TType.String;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(OwnerAppName);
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
    /// Nested dates print through their own ToString and byte arrays go to StringBuilder.Append as
    /// objects; unset or null fields are left out.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("FileLock(");
      bool __first = true;
      if (StartDateUtc != null && __isset.StartDateUtc) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StartDateUtc: ");
        __sb.Append(StartDateUtc== null ? "<null>" : StartDateUtc.ToString());
      }
      if (ExpiresAtUtc != null && __isset.ExpiresAtUtc) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ExpiresAtUtc: ");
        __sb.Append(ExpiresAtUtc== null ? "<null>" : ExpiresAtUtc.ToString());
      }
      if (OwnerUserId != null && __isset.OwnerUserId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OwnerUserId: ");
        __sb.Append(OwnerUserId);
      }
      if (OwnerDeviceId != null && __isset.OwnerDeviceId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OwnerDeviceId: ");
        __sb.Append(OwnerDeviceId);
      }
      if (OwnerAppId != null && __isset.OwnerAppId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OwnerAppId: ");
        __sb.Append(OwnerAppId);
      }
      if (OwnerAppName != null && __isset.OwnerAppName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OwnerAppName: ");
        __sb.Append(OwnerAppName);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }


  /// <summary>
  /// Pairs a path with a FileLock. Reading or writing the lock goes through FileLock's own methods,
  /// so the depth counter rises once here and again inside the lock.
  /// </summary>
  [System.Serializable]
  public class FileLockEventArgs : global::Thrift.Protocol.TBase, global::Thrift.Protocol.TAbstractBase
  {
    private string _Path;
    private FileLock _Lock;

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

    public FileLock Lock
    {
      get
      {
        return _Lock;
      }
      set
      {
        __isset.Lock = true;
        this._Lock = value;
      }
    }

    [System.Serializable]
    public struct Isset {
      public bool Path;
      public bool Lock;
    }
    public Isset __isset;

    /// <summary>
    /// Starts with both flags cleared, so a new instance writes only the stop marker.
    /// </summary>
    public FileLockEventArgs() {
    }

    /// <summary>
    /// Reads Path as a string at ID 1 and Lock as a struct at ID 2, and skips anything else until
    /// Stop.
    /// </summary>
    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      iprot.IncrementRecursionDepth();
      try
      {
        iprot.ReadStructBegin();
        while (true)
        {
          global::Thrift.Protocol.TField field = iprot.ReadFieldBegin();
          if (field.Type == global::Thrift.Protocol.TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              if (field.Type == global::Thrift.Protocol.TType.String) {
                Path = iprot.ReadString();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == global::Thrift.Protocol.TType.Struct) {
                // A fresh FileLock is made on each read, so a lock object obtained earlier from
                // this record isn't changed by later reads.
                Lock = new FileLock();
                Lock.Read(iprot);
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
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
    /// Example: with Path = "p" and Lock assigned null, both flags are set, but only field 1 and
    /// Stop are written, because Lock fails the null check.
    /// </summary>
    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("FileLockEventArgs");
        oprot.WriteStructBegin(struc);
        global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
        if (Path != null && __isset.Path) {
          field.Name = "Path";
          field.Type = global::Thrift.Protocol.TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Path);
          oprot.WriteFieldEnd();
        }
        if (Lock != null && __isset.Lock) {
          field.Name = "Lock";
          field.Type = global::Thrift.Protocol.TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          // Hands the same protocol to the lock, which adds its own depth level and stop marker
          // inside this field.
          Lock.Write(oprot);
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

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("FileLockEventArgs(");
      bool __first = true;
      if (Path != null && __isset.Path) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Path: ");
        __sb.Append(Path);
      }
      if (Lock != null && __isset.Lock) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Lock: ");
        // The lock prints through FileLock.ToString, giving output such as
        // "FileLockEventArgs(Path: p, Lock: FileLock(OwnerAppName: x))".
        __sb.Append(Lock== null ? "<null>" : Lock.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }


  /// <summary>
  /// Pairs a path at ID 1 with a FileLockTriggeringAction value sent as I32 at ID 2.
  /// </summary>
  [System.Serializable]
  public class FileLockRequestEventArgs : global::Thrift.Protocol.TBase, global::Thrift.Protocol.TAbstractBase
  {
    private string _Path;
    private FileLockTriggeringAction _TriggeringAction;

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

    public FileLockTriggeringAction TriggeringAction
    {
      get
      {
        return _TriggeringAction;
      }
      set
      {
        __isset.TriggeringAction = true;
        this._TriggeringAction = value;
      }
    }

    [System.Serializable]
    public struct Isset {
      public bool Path;
      public bool TriggeringAction;
    }
    public Isset __isset;

    public FileLockRequestEventArgs() {
    }

    /// <summary>
    /// The same field loop: a String at ID 1 becomes Path, an I32 at ID 2 becomes TriggeringAction,
    /// and everything else is skipped.
    /// </summary>
    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      iprot.IncrementRecursionDepth();
      try
      {
        iprot.ReadStructBegin();
        while (true)
        {
          global::Thrift.Protocol.TField field = iprot.ReadFieldBegin();
          if (field.Type == global::Thrift.Protocol.TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              if (field.Type == global::Thrift.Protocol.TType.String) {
                Path = iprot.ReadString();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == global::Thrift.Protocol.TType.I32) {
                // The cast accepts any integer, so a value outside the named
                // FileLockTriggeringAction members is kept as its raw number.
                TriggeringAction = (FileLockTriggeringAction)iprot.ReadI32();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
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
    /// Path is sent only when it is flagged and non-null; TriggeringAction is sent whenever it is
    /// flagged, including when it holds zero.
    /// </summary>
    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("FileLockRequestEventArgs");
        oprot.WriteStructBegin(struc);
        global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
        if (Path != null && __isset.Path) {
          field.Name = "Path";
          field.Type = global::Thrift.Protocol.TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Path);
          oprot.WriteFieldEnd();
        }
        // As a value type, TriggeringAction needs only its flag; clearing __isset.TriggeringAction
        // is the only way to keep it out of the output.
        if (__isset.TriggeringAction) {
          field.Name = "TriggeringAction";
          field.Type = global::Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)TriggeringAction);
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
    /// Prints the flagged fields, for example "FileLockRequestEventArgs(Path: p, TriggeringAction:
    /// 2)" for an unnamed enum value of 2.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("FileLockRequestEventArgs(");
      bool __first = true;
      if (Path != null && __isset.Path) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Path: ");
        __sb.Append(Path);
      }
      if (__isset.TriggeringAction) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TriggeringAction: ");
        __sb.Append(TriggeringAction);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
