/*
 * Holds one participant record and converts it to and from the Thrift wire format. Each public
 * property's setter stores the value and marks a flag in __isset. Read sets properties through
 * those setters as it decodes fields, so decoded fields are flagged as present. Write and ToString
 * then include only flagged fields, and for reference-typed fields only when the value is also
 * non-null. Nested struct fields (SyncPointId, ParticipantUser, Group, NullableBool,
 * OriginalPermission) are encoded by calling their own Read and Write, so each must follow the
 * same protocol.
 */
namespace Dordalor.Client.Service.Thrift.Generated
{
  [System.Serializable]
  public class Participant : global::Thrift.Protocol.TBase
  {
    /// <summary>
    /// Presence flags with one bool per property. A new instance starts with all flags false, and
    /// no code in this class ever clears one. Because __isset is a public field, a caller can set a
    /// flag to false to leave that field out of Write and ToString without changing the stored
    /// value.
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
      public bool SyncPointId;
      public bool User;
      public bool Group;
      public bool Inviter;
      public bool Permission;
      public bool Mapped;
      public bool SharingInviteNote;
      public bool IsOwner;
      public bool ResharingAllowed;
      public bool ParticipantResharingPolicy;
      public bool OriginalPermissions;
      public bool IsExplicit;
    }

    #region Fields

    private SyncPointId _SyncPointId;
    /// <summary>
    /// Every setter in this class follows this pattern: it marks the flag first and then stores the
    /// value, even when the value is null or a default. Assigning null therefore still sets the
    /// flag, but Write and ToString skip the field because they also check for null.
    /// </summary>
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

    private ParticipantUser _User;
    public ParticipantUser User
    {
      get
      {
        return _User;
      }
      set
      {
        __isset.User = true;
        this._User = value;
      }
    }

    private Group _Group;
    public Group Group
    {
      get
      {
        return _Group;
      }
      set
      {
        __isset.Group = true;
        this._Group = value;
      }
    }

    private ParticipantUser _Inviter;
    ///<summary>
    /// Indicates inviter participant if sharing invite is still pending                
    ///</summary>
    public ParticipantUser Inviter
    {
      get
      {
        return _Inviter;
      }
      set
      {
        __isset.Inviter = true;
        this._Inviter = value;
      }
    }

    private SharingPermission _Permission;
    /// <summary>
    /// 
    /// <seealso cref="SharingPermission"/>
    /// </summary>
    public SharingPermission Permission
    {
      get
      {
        return _Permission;
      }
      set
      {
        __isset.Permission = true;
        this._Permission = value;
      }
    }

    /// <summary>
    /// This is a value-type field, so presence depends on the flag alone. Setting Mapped to false
    /// still causes Write to emit an explicit false, while leaving it unset emits nothing.
    /// </summary>
    private bool _Mapped;
    public bool Mapped
    {
      get
      {
        return _Mapped;
      }
      set
      {
        __isset.Mapped = true;
        this._Mapped = value;
      }
    }

    private string _SharingInviteNote;
    ///<summary>
    /// Sharing invite note (if applicable)               
    ///</summary>
    public string SharingInviteNote
    {
      get
      {
        return _SharingInviteNote;
      }
      set
      {
        __isset.SharingInviteNote = true;
        this._SharingInviteNote = value;
      }
    }

    private bool _IsOwner;
    /// <summary>
    /// True if this is original synpoint owner
    /// </summary>
    public bool IsOwner
    {
      get
      {
        return _IsOwner;
      }
      set
      {
        __isset.IsOwner = true;
        this._IsOwner = value;
      }
    }

    /// <summary>
    /// This is reference-typed, unlike the plain bool fields, so it is written only when the flag
    /// is set and the value is non-null. Read fills it by decoding a nested struct.
    /// </summary>
    private NullableBool _ResharingAllowed;
    /// <summary>
    /// Whether have rights to reshare the SP
    /// </summary>
    public NullableBool ResharingAllowed
    {
      get
      {
        return _ResharingAllowed;
      }
      set
      {
        __isset.ResharingAllowed = true;
        this._ResharingAllowed = value;
      }
    }

    private SyncPointParticipantResharingPolicy _ParticipantResharingPolicy;
    /// <summary>
    /// Participant Reshare Policy
    /// <seealso cref="SyncPointParticipantResharingPolicy"/>
    /// </summary>
    public SyncPointParticipantResharingPolicy ParticipantResharingPolicy
    {
      get
      {
        return _ParticipantResharingPolicy;
      }
      set
      {
        __isset.ParticipantResharingPolicy = true;
        this._ParticipantResharingPolicy = value;
      }
    }

    /// <summary>
    /// Read replaces this list with a new one rather than appending to an existing list. Write
    /// emits the list's Count followed by each element. An empty but non-null list is still written
    /// as a zero-length list.
    /// </summary>
    private System.Collections.Generic.List<OriginalPermission> _OriginalPermissions;
    /// <summary>
    /// Original Permissions
    /// </summary>
    public System.Collections.Generic.List<OriginalPermission> OriginalPermissions
    {
      get
      {
        return _OriginalPermissions;
      }
      set
      {
        __isset.OriginalPermissions = true;
        this._OriginalPermissions = value;
      }
    }

    private bool _IsExplicit;
    /// <summary>
    /// True if this participant was explicitly invited to SP
    /// </summary>
    public bool IsExplicit
    {
      get
      {
        return _IsExplicit;
      }
      set
      {
        __isset.IsExplicit = true;
        this._IsExplicit = value;
      }
    }


    /// <summary>
    /// Public mutable struct field. Code that copies it gets an independent snapshot, and changing
    /// that copy does not affect this instance.
    /// </summary>
    public Isset __isset;

    #endregion

    /// <summary>
    /// Decodes fields one at a time until the Stop marker and assigns each recognized field through
    /// its setter. Read does not reset the object first, so fields missing from the stream keep
    /// whatever value and flag they had before the call.
    /// </summary>
    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      // Lets the protocol track nesting depth across the nested struct reads below. The finally
      // block balances this even if decoding throws.
      iprot.IncrementRecursionDepth();
      try
      {
        global::Thrift.Protocol.TField field;
        iprot.ReadStructBegin();
        // Fields may arrive in any order and any subset, and the loop exits only on a Stop-typed
        // field header.
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == global::Thrift.Protocol.TType.Stop) { 
            break;
          }
          // Fields are dispatched by numeric ID, not by name. The IDs and types here must match
          // those used in Write for a round trip to work.
          switch (field.ID)
          {
            case 1:
              // A field with a known ID but an unexpected wire type is skipped rather than
              // failing. Its property and flag are left unchanged.
              if (field.Type == global::Thrift.Protocol.TType.Struct) {
                // A fresh instance is always created, so an earlier SyncPointId object is replaced
                // rather than updated in place.
                SyncPointId = new SyncPointId();
                SyncPointId.Read(iprot);
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            case 2:
              if (field.Type == global::Thrift.Protocol.TType.Struct) {
                User = new ParticipantUser();
                User.Read(iprot);
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            case 3:
              if (field.Type == global::Thrift.Protocol.TType.Struct) {
                Group = new Group();
                Group.Read(iprot);
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            case 4:
              if (field.Type == global::Thrift.Protocol.TType.Struct) {
                Inviter = new ParticipantUser();
                Inviter.Read(iprot);
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            case 5:
              if (field.Type == global::Thrift.Protocol.TType.I32) {
                // Casting an int to an enum in C# does not validate it, so a number with no
                // matching SharingPermission member is stored as-is.
                Permission = (SharingPermission)iprot.ReadI32();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            case 6:
              if (field.Type == global::Thrift.Protocol.TType.Bool) {
                Mapped = iprot.ReadBool();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            case 7:
              if (field.Type == global::Thrift.Protocol.TType.String) {
                SharingInviteNote = iprot.ReadString();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            case 8:
              if (field.Type == global::Thrift.Protocol.TType.Bool) {
                IsOwner = iprot.ReadBool();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            case 9:
              if (field.Type == global::Thrift.Protocol.TType.Struct) {
                ResharingAllowed = new NullableBool();
                ResharingAllowed.Read(iprot);
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            case 10:
              if (field.Type == global::Thrift.Protocol.TType.I32) {
                ParticipantResharingPolicy = (SyncPointParticipantResharingPolicy)iprot.ReadI32();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            case 11:
              if (field.Type == global::Thrift.Protocol.TType.List) {
                {
                  // The new list is assigned before any elements are read, so the flag is set even
                  // when the stream's list is empty.
                  OriginalPermissions = new System.Collections.Generic.List<OriginalPermission>();
                  // The header's Count fixes how many OriginalPermission structs are decoded. For
                  // example, a count of 3 produces exactly three Read calls.
                  global::Thrift.Protocol.TList _list50 = iprot.ReadListBegin();
                  for( int _i51 = 0; _i51 < _list50.Count; ++_i51)
                  {
                    OriginalPermission _elem52 = new OriginalPermission();
                    _elem52.Read(iprot);
                    OriginalPermissions.Add(_elem52);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            case 12:
              if (field.Type == global::Thrift.Protocol.TType.Bool) {
                IsExplicit = iprot.ReadBool();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            // Unknown IDs are skipped, so data from a newer schema version still decodes and the
            // extra fields are dropped.
            default: 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              break;
          }
          // Called after every field, including skipped ones, so the protocol stays aligned with
          // the field boundaries.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }
      finally
      {
        // Runs on both normal exit and exceptions, which keeps the depth counter balanced for the
        // caller's next read.
        iprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Emits flagged fields in ascending ID order and then a Stop marker. For example, if only User
    /// and IsOwner = false were set, the output is field 2 (a struct) and field 8 (a bool, false),
    /// then Stop.
    /// </summary>
    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        // The struct name is passed to the protocol, but the field ID and type are what Read
        // matches on.
        global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("Participant");
        oprot.WriteStructBegin(struc);
        // A single TField is reused for every field, and Name, Type and ID are all overwritten
        // before each WriteFieldBegin.
        global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
        // Reference-typed fields need both conditions: the flag must be set and the value must be
        // non-null.
        if (SyncPointId != null && __isset.SyncPointId) {
          field.Name = "SyncPointId";
          field.Type = global::Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          SyncPointId.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (User != null && __isset.User) {
          field.Name = "User";
          field.Type = global::Thrift.Protocol.TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          User.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (Group != null && __isset.Group) {
          field.Name = "Group";
          field.Type = global::Thrift.Protocol.TType.Struct;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          Group.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (Inviter != null && __isset.Inviter) {
          field.Name = "Inviter";
          field.Type = global::Thrift.Protocol.TType.Struct;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          Inviter.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // The enum is written as its underlying int, which matches the I32 cast in Read.
        if (__isset.Permission) {
          field.Name = "Permission";
          field.Type = global::Thrift.Protocol.TType.I32;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Permission);
          oprot.WriteFieldEnd();
        }
        if (__isset.Mapped) {
          field.Name = "Mapped";
          field.Type = global::Thrift.Protocol.TType.Bool;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Mapped);
          oprot.WriteFieldEnd();
        }
        if (SharingInviteNote != null && __isset.SharingInviteNote) {
          field.Name = "SharingInviteNote";
          field.Type = global::Thrift.Protocol.TType.String;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(SharingInviteNote);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsOwner) {
          field.Name = "IsOwner";
          field.Type = global::Thrift.Protocol.TType.Bool;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsOwner);
          oprot.WriteFieldEnd();
        }
        if (ResharingAllowed != null && __isset.ResharingAllowed) {
          field.Name = "ResharingAllowed";
          field.Type = global::Thrift.Protocol.TType.Struct;
          field.ID = 9;
          oprot.WriteFieldBegin(field);
          ResharingAllowed.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.ParticipantResharingPolicy) {
          field.Name = "ParticipantResharingPolicy";
          field.Type = global::Thrift.Protocol.TType.I32;
          field.ID = 10;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ParticipantResharingPolicy);
          oprot.WriteFieldEnd();
        }
        if (OriginalPermissions != null && __isset.OriginalPermissions) {
          field.Name = "OriginalPermissions";
          field.Type = global::Thrift.Protocol.TType.List;
          field.ID = 11;
          oprot.WriteFieldBegin(field);
          {
            // The list header records the element type (Struct) and the count taken before
            // iterating. The list must not change during the loop.
            oprot.WriteListBegin(new global::Thrift.Protocol.TList(global::Thrift.Protocol.TType.Struct, OriginalPermissions.Count));
            foreach (OriginalPermission _iter53 in OriginalPermissions)
            {
              _iter53.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        if (__isset.IsExplicit) {
          field.Name = "IsExplicit";
          field.Type = global::Thrift.Protocol.TType.Bool;
          field.ID = 12;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsExplicit);
          oprot.WriteFieldEnd();
        }
        // This Stop marker is what ends the field loop in Read on the receiving side.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Builds a text form listing only the fields that Write would emit, in the same order. For
    /// example, with User and Mapped = true set, the result is "Participant(User: ..., Mapped:
    /// True)", and with nothing set it is "Participant()".
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("Participant(");
      // Tracks whether a field has been appended yet, so ", " is placed only between entries and
      // never before the first one.
      bool __first = true;
      if (SyncPointId != null && __isset.SyncPointId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SyncPointId: ");
        __sb.Append(SyncPointId== null ? "<null>" : SyncPointId.ToString());
      }
      if (User != null && __isset.User) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("User: ");
        __sb.Append(User== null ? "<null>" : User.ToString());
      }
      if (Group != null && __isset.Group) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Group: ");
        __sb.Append(Group== null ? "<null>" : Group.ToString());
      }
      if (Inviter != null && __isset.Inviter) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Inviter: ");
        __sb.Append(Inviter== null ? "<null>" : Inviter.ToString());
      }
      if (__isset.Permission) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Permission: ");
        // Appending an enum gives its member name, or the number itself if the value has no named
        // member.
        __sb.Append(Permission);
      }
      if (__isset.Mapped) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Mapped: ");
        __sb.Append(Mapped);
      }
      if (SharingInviteNote != null && __isset.SharingInviteNote) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SharingInviteNote: ");
        __sb.Append(SharingInviteNote);
      }
      if (__isset.IsOwner) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsOwner: ");
        __sb.Append(IsOwner);
      }
      if (ResharingAllowed != null && __isset.ResharingAllowed) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ResharingAllowed: ");
        __sb.Append(ResharingAllowed== null ? "<null>" : ResharingAllowed.ToString());
      }
      if (__isset.ParticipantResharingPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ParticipantResharingPolicy: ");
        __sb.Append(ParticipantResharingPolicy);
      }
      if (OriginalPermissions != null && __isset.OriginalPermissions) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OriginalPermissions: ");
        __sb.Append(OriginalPermissions);
      }
      if (__isset.IsExplicit) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsExplicit: ");
        __sb.Append(IsExplicit);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
