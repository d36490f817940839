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
  public partial class SyncPoint : TBase
  {
    /// <summary>
    /// This struct has forty-eight optional fields with IDs 1 to 48 in declaration order. The
    /// number, not the name, identifies a field on the wire, so a new field needs an unused ID.
    /// </summary>
    private SyncPointId _Id;
    /// <summary>
    /// In Read, `field.Type` is the wire type of the incoming TField. The bare `Type` assigned in
    /// case 2 is this property.
    /// </summary>
    private SyncPointType _Type;
    private string _Name;
    private string _DisplayName;
    /// <summary>
    /// This is a 64-bit value, read and written only as I64. An I32 sent for field 5 is skipped,
    /// not widened.
    /// </summary>
    private long _RootFolderId;
    /// <summary>
    /// The two ids are raw bytes carried with the String wire type. The setters keep the given
    /// arrays rather than copying them.
    /// </summary>
    private byte[] _StorageEndpointId;
    private byte[] _EventServerId;
    private string _Path;
    private SyncPointState _State;
    /// <summary>
    /// Permission and EffectivePermission share one enum but are separate fields, 10 and 11. Each
    /// has its own flag, and neither is computed from the other here.
    /// </summary>
    private SharingPermission _Permission;
    private SharingPermission _EffectivePermission;
    private bool _DownloadEnabled;
    private bool _Shared;
    private RemoteWipeSyncpointPolicy _RemoteWipeSyncpointPolicy;
    private string _OwnerEmailAddress;
    private string _OwnerFirstName;
    private string _OwnerLastName;
    private byte[] _OwnerId;
    private byte[] _OwnerCompanyId;
    private string _OwnerCompanyName;
    private bool _IsCurrentUserOwner;
    private bool _RequiresStorageAuthentication;
    private bool _IsAuthenticated;
    private List<Tag> _Tags;
    private SharedFolderResharingPolicy _ResharingPolicy;
    private ShareLinkPolicy _ShareLinkPolicy;
    private StoragePasswordComplexityPolicy _StoragePasswordComplexityPolicy;
    /// <summary>
    /// This is a plain int, not an enum, so it is stored as received with no cast or range check.
    /// </summary>
    private int _PasswordComplexityOptions;
    /// <summary>
    /// The minimum and maximum lengths are independent fields. Each is stored as received, and
    /// nothing here checks one against the other.
    /// </summary>
    private int _PasswordComplexityOptionsMinimumLength;
    private int _PasswordComplexityOptionsMaximumLength;
    private StoragePasswordPolicy _StoragePasswordPolicy;
    private ShareLinkExpirationPolicy _ShareLinkExpirationPolicy;
    /// <summary>
    /// This is a raw day count taken as sent. Zero and negative values pass through unchanged.
    /// </summary>
    private int _ShareLinkExpireInDays;
    private SFSCreationPolicy _SFSCreationPolicy;
    private bool _CanShare;
    private bool _IsIrmEnabled;
    /// <summary>
    /// This value is carried as a nested struct, not a plain I64. A null reference leaves field 37
    /// out of Write altogether.
    /// </summary>
    private NullableI64 _SyncpointSize;
    /// <summary>
    /// ParentId has the same type as Id but is a separate field, 38. Read gives each its own
    /// instance.
    /// </summary>
    private SyncPointId _ParentId;
    private string _VirtualPath;
    private SyncPointCapabilities _Capabilities;
    private ShareLinkPasswordProtectedPolicy _ShareLinkPasswordProtectedPolicy;
    private ShareLinkPasswordComplexity _ShareLinkPasswordComplexity;
    private int _ShareLinkPasswordLength;
    private bool _RequiresCertificate;
    private bool _IsCertificateProvided;
    private SyncPointResharingPermission _ResharingPermission;
    /// <summary>
    /// Like SyncpointSize, this is a nested struct. A null reference means field 47 is not sent.
    /// </summary>
    private NullableBool _NotifyAboutResharing;
    private WopiPolicy _OwnerWopiPolicy;

    public SyncPointId Id
    {
      get
      {
        return _Id;
      }
      set
      {
        __isset.Id = true;
        this._Id = value;
      }
    }

    public SyncPointType Type
    {
      get
      {
        return _Type;
      }
      set
      {
        __isset.Type = true;
        this._Type = value;
      }
    }

    public string Name
    {
      get
      {
        return _Name;
      }
      set
      {
        __isset.Name = true;
        this._Name = value;
      }
    }

    public string DisplayName
    {
      get
      {
        return _DisplayName;
      }
      set
      {
        __isset.DisplayName = true;
        this._DisplayName = value;
      }
    }

    public long RootFolderId
    {
      get
      {
        return _RootFolderId;
      }
      set
      {
        __isset.RootFolderId = true;
        this._RootFolderId = value;
      }
    }

    public byte[] StorageEndpointId
    {
      get
      {
        return _StorageEndpointId;
      }
      set
      {
        __isset.StorageEndpointId = true;
        this._StorageEndpointId = value;
      }
    }

    public byte[] EventServerId
    {
      get
      {
        return _EventServerId;
      }
      set
      {
        __isset.EventServerId = true;
        this._EventServerId = value;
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

    public SyncPointState State
    {
      get
      {
        return _State;
      }
      set
      {
        __isset.State = true;
        this._State = value;
      }
    }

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

    public SharingPermission EffectivePermission
    {
      get
      {
        return _EffectivePermission;
      }
      set
      {
        __isset.EffectivePermission = true;
        this._EffectivePermission = value;
      }
    }

    public bool DownloadEnabled
    {
      get
      {
        return _DownloadEnabled;
      }
      set
      {
        __isset.DownloadEnabled = true;
        this._DownloadEnabled = value;
      }
    }

    public bool Shared
    {
      get
      {
        return _Shared;
      }
      set
      {
        __isset.Shared = true;
        this._Shared = value;
      }
    }

    public RemoteWipeSyncpointPolicy RemoteWipeSyncpointPolicy
    {
      get
      {
        return _RemoteWipeSyncpointPolicy;
      }
      set
      {
        __isset.RemoteWipeSyncpointPolicy = true;
        this._RemoteWipeSyncpointPolicy = value;
      }
    }

    public string OwnerEmailAddress
    {
      get
      {
        return _OwnerEmailAddress;
      }
      set
      {
        __isset.OwnerEmailAddress = true;
        this._OwnerEmailAddress = value;
      }
    }

    public string OwnerFirstName
    {
      get
      {
        return _OwnerFirstName;
      }
      set
      {
        __isset.OwnerFirstName = true;
        this._OwnerFirstName = value;
      }
    }

    public string OwnerLastName
    {
      get
      {
        return _OwnerLastName;
      }
      set
      {
        __isset.OwnerLastName = true;
        this._OwnerLastName = value;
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
        __isset.OwnerId = true;
        this._OwnerId = value;
      }
    }

    public byte[] OwnerCompanyId
    {
      get
      {
        return _OwnerCompanyId;
      }
      set
      {
        __isset.OwnerCompanyId = true;
        this._OwnerCompanyId = value;
      }
    }

    public string OwnerCompanyName
    {
      get
      {
        return _OwnerCompanyName;
      }
      set
      {
        __isset.OwnerCompanyName = true;
        this._OwnerCompanyName = value;
      }
    }

    public bool IsCurrentUserOwner
    {
      get
      {
        return _IsCurrentUserOwner;
      }
      set
      {
        __isset.IsCurrentUserOwner = true;
        this._IsCurrentUserOwner = value;
      }
    }

    public bool RequiresStorageAuthentication
    {
      get
      {
        return _RequiresStorageAuthentication;
      }
      set
      {
        __isset.RequiresStorageAuthentication = true;
        this._RequiresStorageAuthentication = value;
      }
    }

    public bool IsAuthenticated
    {
      get
      {
        return _IsAuthenticated;
      }
      set
      {
        __isset.IsAuthenticated = true;
        this._IsAuthenticated = value;
      }
    }

    public List<Tag> Tags
    {
      get
      {
        return _Tags;
      }
      set
      {
        __isset.Tags = true;
        this._Tags = value;
      }
    }

    public SharedFolderResharingPolicy ResharingPolicy
    {
      get
      {
        return _ResharingPolicy;
      }
      set
      {
        __isset.ResharingPolicy = true;
        this._ResharingPolicy = value;
      }
    }

    public ShareLinkPolicy ShareLinkPolicy
    {
      get
      {
        return _ShareLinkPolicy;
      }
      set
      {
        __isset.ShareLinkPolicy = true;
        this._ShareLinkPolicy = value;
      }
    }

    public StoragePasswordComplexityPolicy StoragePasswordComplexityPolicy
    {
      get
      {
        return _StoragePasswordComplexityPolicy;
      }
      set
      {
        __isset.StoragePasswordComplexityPolicy = true;
        this._StoragePasswordComplexityPolicy = value;
      }
    }

    public int PasswordComplexityOptions
    {
      get
      {
        return _PasswordComplexityOptions;
      }
      set
      {
        __isset.PasswordComplexityOptions = true;
        this._PasswordComplexityOptions = value;
      }
    }

    public int PasswordComplexityOptionsMinimumLength
    {
      get
      {
        return _PasswordComplexityOptionsMinimumLength;
      }
      set
      {
        __isset.PasswordComplexityOptionsMinimumLength = true;
        this._PasswordComplexityOptionsMinimumLength = value;
      }
    }

    public int PasswordComplexityOptionsMaximumLength
    {
      get
      {
        return _PasswordComplexityOptionsMaximumLength;
      }
      set
      {
        __isset.PasswordComplexityOptionsMaximumLength = true;
        this._PasswordComplexityOptionsMaximumLength = value;
      }
    }

    public StoragePasswordPolicy StoragePasswordPolicy
    {
      get
      {
        return _StoragePasswordPolicy;
      }
      set
      {
        __isset.StoragePasswordPolicy = true;
        this._StoragePasswordPolicy = value;
      }
    }

    public ShareLinkExpirationPolicy ShareLinkExpirationPolicy
    {
      get
      {
        return _ShareLinkExpirationPolicy;
      }
      set
      {
        __isset.ShareLinkExpirationPolicy = true;
        this._ShareLinkExpirationPolicy = value;
      }
    }

    public int ShareLinkExpireInDays
    {
      get
      {
        return _ShareLinkExpireInDays;
      }
      set
      {
        __isset.ShareLinkExpireInDays = true;
        this._ShareLinkExpireInDays = value;
      }
    }

    public SFSCreationPolicy SFSCreationPolicy
    {
      get
      {
        return _SFSCreationPolicy;
      }
      set
      {
        __isset.SFSCreationPolicy = true;
        this._SFSCreationPolicy = value;
      }
    }

    public bool CanShare
    {
      get
      {
        return _CanShare;
      }
      set
      {
        __isset.CanShare = true;
        this._CanShare = value;
      }
    }

    public bool IsIrmEnabled
    {
      get
      {
        return _IsIrmEnabled;
      }
      set
      {
        __isset.IsIrmEnabled = true;
        this._IsIrmEnabled = value;
      }
    }

    public NullableI64 SyncpointSize
    {
      get
      {
        return _SyncpointSize;
      }
      set
      {
        __isset.SyncpointSize = true;
        this._SyncpointSize = value;
      }
    }

    public SyncPointId ParentId
    {
      get
      {
        return _ParentId;
      }
      set
      {
        __isset.ParentId = true;
        this._ParentId = value;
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

    public SyncPointCapabilities Capabilities
    {
      get
      {
        return _Capabilities;
      }
      set
      {
        __isset.Capabilities = true;
        this._Capabilities = value;
      }
    }

    public ShareLinkPasswordProtectedPolicy ShareLinkPasswordProtectedPolicy
    {
      get
      {
        return _ShareLinkPasswordProtectedPolicy;
      }
      set
      {
        __isset.ShareLinkPasswordProtectedPolicy = true;
        this._ShareLinkPasswordProtectedPolicy = value;
      }
    }

    public ShareLinkPasswordComplexity ShareLinkPasswordComplexity
    {
      get
      {
        return _ShareLinkPasswordComplexity;
      }
      set
      {
        __isset.ShareLinkPasswordComplexity = true;
        this._ShareLinkPasswordComplexity = value;
      }
    }

    public int ShareLinkPasswordLength
    {
      get
      {
        return _ShareLinkPasswordLength;
      }
      set
      {
        __isset.ShareLinkPasswordLength = true;
        this._ShareLinkPasswordLength = value;
      }
    }

    public bool RequiresCertificate
    {
      get
      {
        return _RequiresCertificate;
      }
      set
      {
        __isset.RequiresCertificate = true;
        this._RequiresCertificate = value;
      }
    }

    public bool IsCertificateProvided
    {
      get
      {
        return _IsCertificateProvided;
      }
      set
      {
        __isset.IsCertificateProvided = true;
        this._IsCertificateProvided = value;
      }
    }

    public SyncPointResharingPermission ResharingPermission
    {
      get
      {
        return _ResharingPermission;
      }
      set
      {
        __isset.ResharingPermission = true;
        this._ResharingPermission = value;
      }
    }

    public NullableBool NotifyAboutResharing
    {
      get
      {
        return _NotifyAboutResharing;
      }
      set
      {
        __isset.NotifyAboutResharing = true;
        this._NotifyAboutResharing = value;
      }
    }

    public WopiPolicy OwnerWopiPolicy
    {
      get
      {
        return _OwnerWopiPolicy;
      }
      set
      {
        __isset.OwnerWopiPolicy = true;
        this._OwnerWopiPolicy = value;
      }
    }


    /// <summary>
    /// There is one flag per field, and all start false. The setters raise them, and nothing in
    /// this class lowers them again.
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
      public bool Id;
      public bool Type;
      public bool Name;
      public bool DisplayName;
      public bool RootFolderId;
      public bool StorageEndpointId;
      public bool EventServerId;
      public bool Path;
      public bool State;
      public bool Permission;
      public bool EffectivePermission;
      public bool DownloadEnabled;
      public bool Shared;
      public bool RemoteWipeSyncpointPolicy;
      public bool OwnerEmailAddress;
      public bool OwnerFirstName;
      public bool OwnerLastName;
      public bool OwnerId;
      public bool OwnerCompanyId;
      public bool OwnerCompanyName;
      public bool IsCurrentUserOwner;
      public bool RequiresStorageAuthentication;
      public bool IsAuthenticated;
      public bool Tags;
      public bool ResharingPolicy;
      public bool ShareLinkPolicy;
      public bool StoragePasswordComplexityPolicy;
      public bool PasswordComplexityOptions;
      public bool PasswordComplexityOptionsMinimumLength;
      public bool PasswordComplexityOptionsMaximumLength;
      public bool StoragePasswordPolicy;
      public bool ShareLinkExpirationPolicy;
      public bool ShareLinkExpireInDays;
      public bool SFSCreationPolicy;
      public bool CanShare;
      public bool IsIrmEnabled;
      public bool SyncpointSize;
      public bool ParentId;
      public bool VirtualPath;
      public bool Capabilities;
      public bool ShareLinkPasswordProtectedPolicy;
      public bool ShareLinkPasswordComplexity;
      public bool ShareLinkPasswordLength;
      public bool RequiresCertificate;
      public bool IsCertificateProvided;
      public bool ResharingPermission;
      public bool NotifyAboutResharing;
      public bool OwnerWopiPolicy;
    }
    public Isset __isset;

    public SyncPoint() {
    }

    /// <summary>
    /// Fields may arrive in any order and any subset. A field that is missing, unknown or of the
    /// wrong type leaves the current value and flag as they were.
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
              if (field.Type == TType.Struct) {
                // A new SyncPointId is built for each occurrence, so a repeated field 1 ends with
                // the last one read.
                Id = new SyncPointId();
                Id.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // This is an unchecked enum cast. Every int32 read for the enum fields below is
                // kept, even one the enum does not name.
                Type = (SyncPointType)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                Name = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.String) {
                DisplayName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.I64) {
                RootFolderId = iprot.ReadI64();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.String) {
                // Binary ids are accepted only under the String wire type, matching what Write
                // sends for fields 6, 7, 18 and 19.
                StorageEndpointId = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == TType.String) {
                EventServerId = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 8:
              if (field.Type == TType.String) {
                Path = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 9:
              if (field.Type == TType.I32) {
                State = (SyncPointState)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 10:
              if (field.Type == TType.I32) {
                Permission = (SharingPermission)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 11:
              if (field.Type == TType.I32) {
                EffectivePermission = (SharingPermission)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 12:
              if (field.Type == TType.Bool) {
                DownloadEnabled = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 13:
              if (field.Type == TType.Bool) {
                Shared = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 14:
              if (field.Type == TType.I32) {
                RemoteWipeSyncpointPolicy = (RemoteWipeSyncpointPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 15:
              if (field.Type == TType.String) {
                OwnerEmailAddress = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 16:
              if (field.Type == TType.String) {
                OwnerFirstName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 17:
              if (field.Type == TType.String) {
                OwnerLastName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 18:
              if (field.Type == TType.String) {
                OwnerId = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 19:
              if (field.Type == TType.String) {
                OwnerCompanyId = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 20:
              if (field.Type == TType.String) {
                OwnerCompanyName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 21:
              if (field.Type == TType.Bool) {
                IsCurrentUserOwner = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 22:
              if (field.Type == TType.Bool) {
                RequiresStorageAuthentication = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 23:
              if (field.Type == TType.Bool) {
                IsAuthenticated = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 24:
              if (field.Type == TType.List) {
                // A new list replaces any earlier Tags. A zero count leaves an empty list that is
                // still flagged as set.
                Tags = new List<Tag>();
                {
                  TList _list1 = iprot.ReadListBegin();
                  // Each element is a full struct, and its Read adds a nesting level while it
                  // runs. The loop follows the header count exactly.
                  for(int _i2 = 0; _i2 < _list1.Count; ++_i2)
                  {
                    Tag _elem3;
                    // A new Tag is made per element, so no two entries share an instance.
                    _elem3 = new Tag();
                    _elem3.Read(iprot);
                    Tags.Add(_elem3);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 25:
              if (field.Type == TType.I32) {
                ResharingPolicy = (SharedFolderResharingPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 26:
              if (field.Type == TType.I32) {
                ShareLinkPolicy = (ShareLinkPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 27:
              if (field.Type == TType.I32) {
                StoragePasswordComplexityPolicy = (StoragePasswordComplexityPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 28:
              if (field.Type == TType.I32) {
                // The three option ints are taken as raw int32 values with no cast. The lengths in
                // fields 29 and 30 are not checked against each other.
                PasswordComplexityOptions = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 29:
              if (field.Type == TType.I32) {
                PasswordComplexityOptionsMinimumLength = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 30:
              if (field.Type == TType.I32) {
                PasswordComplexityOptionsMaximumLength = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 31:
              if (field.Type == TType.I32) {
                StoragePasswordPolicy = (StoragePasswordPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 32:
              if (field.Type == TType.I32) {
                ShareLinkExpirationPolicy = (ShareLinkExpirationPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 33:
              if (field.Type == TType.I32) {
                // The day count is accepted as any int32, including zero or a negative number.
                ShareLinkExpireInDays = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 34:
              if (field.Type == TType.I32) {
                SFSCreationPolicy = (SFSCreationPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 35:
              if (field.Type == TType.Bool) {
                CanShare = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 36:
              if (field.Type == TType.Bool) {
                IsIrmEnabled = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 37:
              if (field.Type == TType.Struct) {
                // Each nested wrapper struct (fields 37, 38, 40, 47) gets a fresh instance per
                // read, so a repeated field keeps only its last value.
                SyncpointSize = new NullableI64();
                SyncpointSize.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 38:
              if (field.Type == TType.Struct) {
                ParentId = new SyncPointId();
                ParentId.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 39:
              if (field.Type == TType.String) {
                VirtualPath = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 40:
              if (field.Type == TType.Struct) {
                Capabilities = new SyncPointCapabilities();
                Capabilities.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 41:
              if (field.Type == TType.I32) {
                ShareLinkPasswordProtectedPolicy = (ShareLinkPasswordProtectedPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 42:
              if (field.Type == TType.I32) {
                ShareLinkPasswordComplexity = (ShareLinkPasswordComplexity)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 43:
              if (field.Type == TType.I32) {
                ShareLinkPasswordLength = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 44:
              if (field.Type == TType.Bool) {
                RequiresCertificate = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 45:
              if (field.Type == TType.Bool) {
                IsCertificateProvided = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 46:
              if (field.Type == TType.I32) {
                ResharingPermission = (SyncPointResharingPermission)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 47:
              if (field.Type == TType.Struct) {
                NotifyAboutResharing = new NullableBool();
                NotifyAboutResharing.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 48:
              if (field.Type == TType.I32) {
                OwnerWopiPolicy = (WopiPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs are consumed and dropped, which keeps decoding working when a payload
            // carries extra fields.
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

    /// <summary>
    /// Fields go out in ascending ID order. Only fields whose flag is set are sent, and for
    /// reference types only when the value is also non-null.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("SyncPoint");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null Id is not sent even if flagged. The reader's Id stays as it was.
        if (Id != null && __isset.Id) {
          field.Name = "Id";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Id.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // Enum fields are written as their underlying int. Whatever number the property holds,
        // defined or not, goes out as is.
        if (__isset.Type) {
          field.Name = "Type";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Type);
          oprot.WriteFieldEnd();
        }
        if (Name != null && __isset.Name) {
          field.Name = "Name";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Name);
          oprot.WriteFieldEnd();
        }
        if (DisplayName != null && __isset.DisplayName) {
          field.Name = "DisplayName";
          field.Type = TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(DisplayName);
          oprot.WriteFieldEnd();
        }
        // RootFolderId is written whenever flagged, including 0.
        if (__isset.RootFolderId) {
          field.Name = "RootFolderId";
          field.Type = TType.I64;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(RootFolderId);
          oprot.WriteFieldEnd();
        }
        if (StorageEndpointId != null && __isset.StorageEndpointId) {
          field.Name = "StorageEndpointId";
          field.Type = TType.String;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(StorageEndpointId);
          oprot.WriteFieldEnd();
        }
        if (EventServerId != null && __isset.EventServerId) {
          field.Name = "EventServerId";
          field.Type = TType.String;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(EventServerId);
          oprot.WriteFieldEnd();
        }
        if (Path != null && __isset.Path) {
          field.Name = "Path";
          field.Type = TType.String;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Path);
          oprot.WriteFieldEnd();
        }
        if (__isset.State) {
          field.Name = "State";
          field.Type = TType.I32;
          field.ID = 9;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)State);
          oprot.WriteFieldEnd();
        }
        if (__isset.Permission) {
          field.Name = "Permission";
          field.Type = TType.I32;
          field.ID = 10;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Permission);
          oprot.WriteFieldEnd();
        }
        if (__isset.EffectivePermission) {
          field.Name = "EffectivePermission";
          field.Type = TType.I32;
          field.ID = 11;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)EffectivePermission);
          oprot.WriteFieldEnd();
        }
        // A bool is sent whenever set, false included, so the receiver can tell it apart from a
        // missing field.
        if (__isset.DownloadEnabled) {
          field.Name = "DownloadEnabled";
          field.Type = TType.Bool;
          field.ID = 12;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(DownloadEnabled);
          oprot.WriteFieldEnd();
        }
        if (__isset.Shared) {
          field.Name = "Shared";
          field.Type = TType.Bool;
          field.ID = 13;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Shared);
          oprot.WriteFieldEnd();
        }
        if (__isset.RemoteWipeSyncpointPolicy) {
          field.Name = "RemoteWipeSyncpointPolicy";
          field.Type = TType.I32;
          field.ID = 14;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)RemoteWipeSyncpointPolicy);
          oprot.WriteFieldEnd();
        }
        if (OwnerEmailAddress != null && __isset.OwnerEmailAddress) {
          field.Name = "OwnerEmailAddress";
          field.Type = TType.String;
          field.ID = 15;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(OwnerEmailAddress);
          oprot.WriteFieldEnd();
        }
        if (OwnerFirstName != null && __isset.OwnerFirstName) {
          field.Name = "OwnerFirstName";
          field.Type = TType.String;
          field.ID = 16;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(OwnerFirstName);
          oprot.WriteFieldEnd();
        }
        if (OwnerLastName != null && __isset.OwnerLastName) {
          field.Name = "OwnerLastName";
          field.Type = TType.String;
          field.ID = 17;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(OwnerLastName);
          oprot.WriteFieldEnd();
        }
        if (OwnerId != null && __isset.OwnerId) {
          field.Name = "OwnerId";
          field.Type = TType.String;
          field.ID = 18;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(OwnerId);
          oprot.WriteFieldEnd();
        }
        if (OwnerCompanyId != null && __isset.OwnerCompanyId) {
          field.Name = "OwnerCompanyId";
          field.Type = TType.String;
          field.ID = 19;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(OwnerCompanyId);
          oprot.WriteFieldEnd();
        }
        if (OwnerCompanyName != null && __isset.OwnerCompanyName) {
          field.Name = "OwnerCompanyName";
          field.Type = TType.String;
          field.ID = 20;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(OwnerCompanyName);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsCurrentUserOwner) {
          field.Name = "IsCurrentUserOwner";
          field.Type = TType.Bool;
          field.ID = 21;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsCurrentUserOwner);
          oprot.WriteFieldEnd();
        }
        if (__isset.RequiresStorageAuthentication) {
          field.Name = "RequiresStorageAuthentication";
          field.Type = TType.Bool;
          field.ID = 22;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(RequiresStorageAuthentication);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsAuthenticated) {
          field.Name = "IsAuthenticated";
          field.Type = TType.Bool;
          field.ID = 23;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsAuthenticated);
          oprot.WriteFieldEnd();
        }
        // Every entry must be non-null. A null Tag makes Write throw after the list header and
        // earlier elements have already been written.
        if (Tags != null && __isset.Tags) {
          field.Name = "Tags";
          field.Type = TType.List;
          field.ID = 24;
          oprot.WriteFieldBegin(field);
          {
            // The header announces Struct elements and Tags.Count. The list must not change until
            // the loop ends, or foreach throws.
            oprot.WriteListBegin(new TList(TType.Struct, Tags.Count));
            foreach (Tag _iter4 in Tags)
            {
              _iter4.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        if (__isset.ResharingPolicy) {
          field.Name = "ResharingPolicy";
          field.Type = TType.I32;
          field.ID = 25;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ResharingPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.ShareLinkPolicy) {
          field.Name = "ShareLinkPolicy";
          field.Type = TType.I32;
          field.ID = 26;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ShareLinkPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.StoragePasswordComplexityPolicy) {
          field.Name = "StoragePasswordComplexityPolicy";
          field.Type = TType.I32;
          field.ID = 27;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)StoragePasswordComplexityPolicy);
          oprot.WriteFieldEnd();
        }
        // These ints are sent as set, including 0 and negative values.
        if (__isset.PasswordComplexityOptions) {
          field.Name = "PasswordComplexityOptions";
          field.Type = TType.I32;
          field.ID = 28;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(PasswordComplexityOptions);
          oprot.WriteFieldEnd();
        }
        if (__isset.PasswordComplexityOptionsMinimumLength) {
          field.Name = "PasswordComplexityOptionsMinimumLength";
          field.Type = TType.I32;
          field.ID = 29;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(PasswordComplexityOptionsMinimumLength);
          oprot.WriteFieldEnd();
        }
        if (__isset.PasswordComplexityOptionsMaximumLength) {
          field.Name = "PasswordComplexityOptionsMaximumLength";
          field.Type = TType.I32;
          field.ID = 30;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(PasswordComplexityOptionsMaximumLength);
          oprot.WriteFieldEnd();
        }
        if (__isset.StoragePasswordPolicy) {
          field.Name = "StoragePasswordPolicy";
          field.Type = TType.I32;
          field.ID = 31;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)StoragePasswordPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.ShareLinkExpirationPolicy) {
          field.Name = "ShareLinkExpirationPolicy";
          field.Type = TType.I32;
          field.ID = 32;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ShareLinkExpirationPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.ShareLinkExpireInDays) {
          field.Name = "ShareLinkExpireInDays";
          field.Type = TType.I32;
          field.ID = 33;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(ShareLinkExpireInDays);
          oprot.WriteFieldEnd();
        }
        if (__isset.SFSCreationPolicy) {
          field.Name = "SFSCreationPolicy";
          field.Type = TType.I32;
          field.ID = 34;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)SFSCreationPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.CanShare) {
          field.Name = "CanShare";
          field.Type = TType.Bool;
          field.ID = 35;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(CanShare);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsIrmEnabled) {
          field.Name = "IsIrmEnabled";
          field.Type = TType.Bool;
          field.ID = 36;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsIrmEnabled);
          oprot.WriteFieldEnd();
        }
        // A nested struct writes its own fields and Stop marker inside this field, and counts one
        // more level of depth.
        if (SyncpointSize != null && __isset.SyncpointSize) {
          field.Name = "SyncpointSize";
          field.Type = TType.Struct;
          field.ID = 37;
          oprot.WriteFieldBegin(field);
          SyncpointSize.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (ParentId != null && __isset.ParentId) {
          field.Name = "ParentId";
          field.Type = TType.Struct;
          field.ID = 38;
          oprot.WriteFieldBegin(field);
          ParentId.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (VirtualPath != null && __isset.VirtualPath) {
          field.Name = "VirtualPath";
          field.Type = TType.String;
          field.ID = 39;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(VirtualPath);
          oprot.WriteFieldEnd();
        }
        if (Capabilities != null && __isset.Capabilities) {
          field.Name = "Capabilities";
          field.Type = TType.Struct;
          field.ID = 40;
          oprot.WriteFieldBegin(field);
          Capabilities.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.ShareLinkPasswordProtectedPolicy) {
          field.Name = "ShareLinkPasswordProtectedPolicy";
          field.Type = TType.I32;
          field.ID = 41;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ShareLinkPasswordProtectedPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.ShareLinkPasswordComplexity) {
          field.Name = "ShareLinkPasswordComplexity";
          field.Type = TType.I32;
          field.ID = 42;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ShareLinkPasswordComplexity);
          oprot.WriteFieldEnd();
        }
        if (__isset.ShareLinkPasswordLength) {
          field.Name = "ShareLinkPasswordLength";
          field.Type = TType.I32;
          field.ID = 43;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(ShareLinkPasswordLength);
          oprot.WriteFieldEnd();
        }
        if (__isset.RequiresCertificate) {
          field.Name = "RequiresCertificate";
          field.Type = TType.Bool;
          field.ID = 44;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(RequiresCertificate);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsCertificateProvided) {
          field.Name = "IsCertificateProvided";
          field.Type = TType.Bool;
          field.ID = 45;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsCertificateProvided);
          oprot.WriteFieldEnd();
        }
        if (__isset.ResharingPermission) {
          field.Name = "ResharingPermission";
          field.Type = TType.I32;
          field.ID = 46;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ResharingPermission);
          oprot.WriteFieldEnd();
        }
        if (NotifyAboutResharing != null && __isset.NotifyAboutResharing) {
          field.Name = "NotifyAboutResharing";
          field.Type = TType.Struct;
          field.ID = 47;
          oprot.WriteFieldBegin(field);
          NotifyAboutResharing.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.OwnerWopiPolicy) {
          field.Name = "OwnerWopiPolicy";
          field.Type = TType.I32;
          field.ID = 48;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)OwnerWopiPolicy);
          oprot.WriteFieldEnd();
        }
        // Stop must be the final field marker, because the reader's loop ends only on it.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// This shows exactly the fields Write would send, in the same ID order, joined by ", ".
    /// </summary>
    public override string ToString()
    {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SyncPoint(");
      bool __first = true;
      if (Id != null && __isset.Id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.Type) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Type: ");
        __sb.Append(Type);
      }
      if (Name != null && __isset.Name) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Name: ");
        __sb.Append(Name);
      }
      if (DisplayName != null && __isset.DisplayName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DisplayName: ");
        __sb.Append(DisplayName);
      }
      if (__isset.RootFolderId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RootFolderId: ");
        __sb.Append(RootFolderId);
      }
      if (StorageEndpointId != null && __isset.StorageEndpointId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StorageEndpointId: ");
        // The byte-array ids print as the array's type name, not their contents.
        __sb.Append(StorageEndpointId);
      }
      if (EventServerId != null && __isset.EventServerId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EventServerId: ");
        __sb.Append(EventServerId);
      }
      if (Path != null && __isset.Path) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Path: ");
        __sb.Append(Path);
      }
      if (__isset.State) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("State: ");
        __sb.Append(State);
      }
      if (__isset.Permission) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Permission: ");
        __sb.Append(Permission);
      }
      if (__isset.EffectivePermission) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EffectivePermission: ");
        __sb.Append(EffectivePermission);
      }
      if (__isset.DownloadEnabled) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DownloadEnabled: ");
        __sb.Append(DownloadEnabled);
      }
      if (__isset.Shared) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Shared: ");
        __sb.Append(Shared);
      }
      if (__isset.RemoteWipeSyncpointPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RemoteWipeSyncpointPolicy: ");
        __sb.Append(RemoteWipeSyncpointPolicy);
      }
      if (OwnerEmailAddress != null && __isset.OwnerEmailAddress) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OwnerEmailAddress: ");
        __sb.Append(OwnerEmailAddress);
      }
      if (OwnerFirstName != null && __isset.OwnerFirstName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OwnerFirstName: ");
        __sb.Append(OwnerFirstName);
      }
      if (OwnerLastName != null && __isset.OwnerLastName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OwnerLastName: ");
        __sb.Append(OwnerLastName);
      }
      if (OwnerId != null && __isset.OwnerId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OwnerId: ");
        __sb.Append(OwnerId);
      }
      if (OwnerCompanyId != null && __isset.OwnerCompanyId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OwnerCompanyId: ");
        __sb.Append(OwnerCompanyId);
      }
      if (OwnerCompanyName != null && __isset.OwnerCompanyName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OwnerCompanyName: ");
        __sb.Append(OwnerCompanyName);
      }
      if (__isset.IsCurrentUserOwner) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsCurrentUserOwner: ");
        __sb.Append(IsCurrentUserOwner);
      }
      if (__isset.RequiresStorageAuthentication) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RequiresStorageAuthentication: ");
        __sb.Append(RequiresStorageAuthentication);
      }
      if (__isset.IsAuthenticated) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsAuthenticated: ");
        __sb.Append(IsAuthenticated);
      }
      if (Tags != null && __isset.Tags) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Tags: ");
        // Tags prints as the list's type name, not its elements.
        __sb.Append(Tags);
      }
      if (__isset.ResharingPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ResharingPolicy: ");
        __sb.Append(ResharingPolicy);
      }
      if (__isset.ShareLinkPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ShareLinkPolicy: ");
        __sb.Append(ShareLinkPolicy);
      }
      if (__isset.StoragePasswordComplexityPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StoragePasswordComplexityPolicy: ");
        __sb.Append(StoragePasswordComplexityPolicy);
      }
      if (__isset.PasswordComplexityOptions) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PasswordComplexityOptions: ");
        __sb.Append(PasswordComplexityOptions);
      }
      if (__isset.PasswordComplexityOptionsMinimumLength) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PasswordComplexityOptionsMinimumLength: ");
        __sb.Append(PasswordComplexityOptionsMinimumLength);
      }
      if (__isset.PasswordComplexityOptionsMaximumLength) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PasswordComplexityOptionsMaximumLength: ");
        __sb.Append(PasswordComplexityOptionsMaximumLength);
      }
      if (__isset.StoragePasswordPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StoragePasswordPolicy: ");
        __sb.Append(StoragePasswordPolicy);
      }
      if (__isset.ShareLinkExpirationPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ShareLinkExpirationPolicy: ");
        __sb.Append(ShareLinkExpirationPolicy);
      }
      if (__isset.ShareLinkExpireInDays) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ShareLinkExpireInDays: ");
        __sb.Append(ShareLinkExpireInDays);
      }
      if (__isset.SFSCreationPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SFSCreationPolicy: ");
        __sb.Append(SFSCreationPolicy);
      }
      if (__isset.CanShare) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CanShare: ");
        __sb.Append(CanShare);
      }
      if (__isset.IsIrmEnabled) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsIrmEnabled: ");
        __sb.Append(IsIrmEnabled);
      }
      if (SyncpointSize != null && __isset.SyncpointSize) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SyncpointSize: ");
        // Nested structs print through their own ToString.
        __sb.Append(SyncpointSize);
      }
      if (ParentId != null && __isset.ParentId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ParentId: ");
        __sb.Append(ParentId);
      }
      if (VirtualPath != null && __isset.VirtualPath) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("VirtualPath: ");
        __sb.Append(VirtualPath);
      }
      if (Capabilities != null && __isset.Capabilities) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Capabilities: ");
        __sb.Append(Capabilities);
      }
      if (__isset.ShareLinkPasswordProtectedPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ShareLinkPasswordProtectedPolicy: ");
        __sb.Append(ShareLinkPasswordProtectedPolicy);
      }
      if (__isset.ShareLinkPasswordComplexity) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ShareLinkPasswordComplexity: ");
        __sb.Append(ShareLinkPasswordComplexity);
      }
      if (__isset.ShareLinkPasswordLength) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ShareLinkPasswordLength: ");
        __sb.Append(ShareLinkPasswordLength);
      }
      if (__isset.RequiresCertificate) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RequiresCertificate: ");
        __sb.Append(RequiresCertificate);
      }
      if (__isset.IsCertificateProvided) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsCertificateProvided: ");
        __sb.Append(IsCertificateProvided);
      }
      if (__isset.ResharingPermission) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ResharingPermission: ");
        __sb.Append(ResharingPermission);
      }
      if (NotifyAboutResharing != null && __isset.NotifyAboutResharing) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NotifyAboutResharing: ");
        __sb.Append(NotifyAboutResharing);
      }
      if (__isset.OwnerWopiPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OwnerWopiPolicy: ");
        __sb.Append(OwnerWopiPolicy);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
