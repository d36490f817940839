/*
 * Holds a client policy record of thirty-two optional settings and converts it to and from a
 * Thrift protocol stream. Each public property stores its backing field and raises a matching flag
 * in the shared __isset struct. Write reads those flags so that only assigned fields reach the
 * stream, and ToString uses the same flags to list them. Read walks the incoming fields by numeric
 * ID and assigns through the properties, so every value it accepts also gets its flag raised.
 * Field IDs 1 to 32 must agree between Read and Write for a record to survive a round trip.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Dordalor.Client.Service.Thrift.Generated
{
  /// <summary>
  /// Serializable lets the whole record, __isset included, also pass through .NET serialization.
  /// TBase is the Thrift contract through which protocol code calls Read and Write on it.
  /// </summary>
  [Serializable]
  public class Policy : TBase
  {
    /// <summary>
    /// Backing fields hold raw values only; whether a value counts as present is decided by
    /// __isset, not by the field. Without the flag, a zero enum or zero int here looks exactly like
    /// one that was never set.
    /// </summary>
    private ClientAutoUpdatePolicy _AutoUpdatePolicy;
    private ClientPreconfiguredPolicy _PreconfiguredPolicy;
    private DesktopShareLinkFlowPolicy _ShareLinkFlowPolicy;
    private IncludeOwnerInFolderNamePolicy _OwnerInFolderNamePolicy;
    private ShareLinkPasswordProtectedPolicy _ShareLinkPasswordProtectedPolicy;
    private ShareLinkPasswordComplexity _ShareLinkPasswordComplexity;
    /// <summary>
    /// Stored as received, with no bounds applied here, so a zero or negative length passes through
    /// Read, Write and ToString unchanged.
    /// </summary>
    private int _ShareLinkPasswordLength;
    private ShareLinkExpirationPolicy _ShareLinkExpirationPolicy;
    /// <summary>
    /// A plain day count with no range applied; any 32-bit signed value round-trips as is.
    /// </summary>
    private int _ShareLinkExpireInDays;
    private ShareLinkPolicy _ShareLinkPolicy;
    private BandwidthRestrictionPolicy _BandwidthRestrictionPolicy;
    private BandwidthRestrictionUploadPolicy _BandwidthRestrictionUploadPolicy;
    /// <summary>
    /// Paired with BandwidthRestrictionUploadPolicy only by name; nothing in this class requires
    /// one to be set when the other is.
    /// </summary>
    private int _BandwidthRestrictionUploadSize;
    private BandwidthRestrictionDownloadPolicy _BandwidthRestrictionDownloadPolicy;
    /// <summary>
    /// Like the upload size, this is an independent int that is written whenever its own flag is
    /// set, whatever the download policy holds.
    /// </summary>
    private int _BandwidthRestrictionDownloadSize;
    private SilentOnboardPolicy _SilentOnboardPolicy;
    private SilentOnboardDisplayMachineScreenPolicy _SilentOnboardDisplayMachineScreenPolicy;
    private SilentOnboardDisplayCustomFolderScreenPolicy _SilentOnboardDisplayCustomFolderScreenPolicy;
    private SilentOnboardDisplayTutorialScreensPolicy _SilentOnboardDisplayTutorialScreensPolicy;
    private SilentOnboardDefaultLocationPolicy _SilentOnboardDefaultLocationPolicy;
    private SilentOnboardWinDefaultLocationPolicy _SilentOnboardWinDefaultLocationPolicy;
    /// <summary>
    /// Null after construction; Write and ToString leave it out while it is null, even when its
    /// flag is set.
    /// </summary>
    private string _SilentOnboardWinDefaultLocationValue;
    private SilentOnboardMacDefaultLocationPolicy _SilentOnboardMacDefaultLocationPolicy;
    /// <summary>
    /// Its lowercase spelling is matched by the flag in Isset and by the field name Write sends,
    /// while the public property is capitalized.
    /// </summary>
    private string _silentOnboardMacDefaultLocationValue;
    private string _EmailAddressToSendLogs;
    private RemoteWipeEndpointPolicy _RemoteWipeEndpointPolicy;
    private string _HelpUrl;
    private string _FeedbackUrl;
    private DesktopFolderVisibilityPolicy _DesktopFolderVisibilityPolicy;
    private WopiPolicy _WopiPolicy;
    private DesktopOpenInOfficeOnlinePolicy _DesktopOpenInOfficeOnlinePolicy;
    /// <summary>
    /// Holds whichever list reference was last supplied. Read always installs a new list, while the
    /// setter keeps the caller's own list, so later changes the caller makes to it show up in the
    /// next Write.
    /// </summary>
    private List<string> _WopiSupportedFileTypes;

    /// <summary>
    /// Every setter below follows one pattern: raise the flag, then store. The flag is raised even
    /// when the value equals the default, so assigning AutoUpdatePolicy its zero member still makes
    /// Write emit field 1.
    /// </summary>
    public ClientAutoUpdatePolicy AutoUpdatePolicy
    {
      get
      {
        return _AutoUpdatePolicy;
      }
      set
      {
        // No code in this class ever clears a flag, so once a property has been assigned it stays
        // in every later Write unless a caller resets __isset directly.
        __isset.AutoUpdatePolicy = true;
        this._AutoUpdatePolicy = value;
      }
    }

    /// <summary>
    /// Carried on the stream as field 2, an I32 holding the enum's underlying number.
    /// </summary>
    public ClientPreconfiguredPolicy PreconfiguredPolicy
    {
      get
      {
        return _PreconfiguredPolicy;
      }
      set
      {
        __isset.PreconfiguredPolicy = true;
        this._PreconfiguredPolicy = value;
      }
    }

    /// <summary>
    /// Field 3 on the stream; like the other enum properties, it accepts any int cast to the enum
    /// type, named or not.
    /// </summary>
    public DesktopShareLinkFlowPolicy ShareLinkFlowPolicy
    {
      get
      {
        return _ShareLinkFlowPolicy;
      }
      set
      {
        __isset.ShareLinkFlowPolicy = true;
        this._ShareLinkFlowPolicy = value;
      }
    }

    public IncludeOwnerInFolderNamePolicy OwnerInFolderNamePolicy
    {
      get
      {
        return _OwnerInFolderNamePolicy;
      }
      set
      {
        __isset.OwnerInFolderNamePolicy = true;
        this._OwnerInFolderNamePolicy = value;
      }
    }

    /// <summary>
    /// Field 5; it is independent of ShareLinkPasswordComplexity and ShareLinkPasswordLength, which
    /// can each be present without it.
    /// </summary>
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

    /// <summary>
    /// As an int it has no null to mark absence; only __isset.ShareLinkPasswordLength tells an
    /// explicit 0 from a field that was never set.
    /// </summary>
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

    /// <summary>
    /// Setting this to 0 still raises its flag, so Write emits field 9 with value 0 and ToString
    /// shows "ShareLinkExpireInDays: 0".
    /// </summary>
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

    /// <summary>
    /// This enum and the upload and download pairs below are separate properties with separate
    /// flags; the class does not enforce any combination of them.
    /// </summary>
    public BandwidthRestrictionPolicy BandwidthRestrictionPolicy
    {
      get
      {
        return _BandwidthRestrictionPolicy;
      }
      set
      {
        __isset.BandwidthRestrictionPolicy = true;
        this._BandwidthRestrictionPolicy = value;
      }
    }

    public BandwidthRestrictionUploadPolicy BandwidthRestrictionUploadPolicy
    {
      get
      {
        return _BandwidthRestrictionUploadPolicy;
      }
      set
      {
        __isset.BandwidthRestrictionUploadPolicy = true;
        this._BandwidthRestrictionUploadPolicy = value;
      }
    }

    /// <summary>
    /// Travels as a signed 32-bit integer, so negative values round-trip unchanged.
    /// </summary>
    public int BandwidthRestrictionUploadSize
    {
      get
      {
        return _BandwidthRestrictionUploadSize;
      }
      set
      {
        __isset.BandwidthRestrictionUploadSize = true;
        this._BandwidthRestrictionUploadSize = value;
      }
    }

    public BandwidthRestrictionDownloadPolicy BandwidthRestrictionDownloadPolicy
    {
      get
      {
        return _BandwidthRestrictionDownloadPolicy;
      }
      set
      {
        __isset.BandwidthRestrictionDownloadPolicy = true;
        this._BandwidthRestrictionDownloadPolicy = value;
      }
    }

    public int BandwidthRestrictionDownloadSize
    {
      get
      {
        return _BandwidthRestrictionDownloadSize;
      }
      set
      {
        __isset.BandwidthRestrictionDownloadSize = true;
        this._BandwidthRestrictionDownloadSize = value;
      }
    }

    /// <summary>
    /// This and the SilentOnboard properties below, IDs 16 to 24, are each flagged and written on
    /// their own.
    /// </summary>
    public SilentOnboardPolicy SilentOnboardPolicy
    {
      get
      {
        return _SilentOnboardPolicy;
      }
      set
      {
        __isset.SilentOnboardPolicy = true;
        this._SilentOnboardPolicy = value;
      }
    }

    public SilentOnboardDisplayMachineScreenPolicy SilentOnboardDisplayMachineScreenPolicy
    {
      get
      {
        return _SilentOnboardDisplayMachineScreenPolicy;
      }
      set
      {
        __isset.SilentOnboardDisplayMachineScreenPolicy = true;
        this._SilentOnboardDisplayMachineScreenPolicy = value;
      }
    }

    public SilentOnboardDisplayCustomFolderScreenPolicy SilentOnboardDisplayCustomFolderScreenPolicy
    {
      get
      {
        return _SilentOnboardDisplayCustomFolderScreenPolicy;
      }
      set
      {
        __isset.SilentOnboardDisplayCustomFolderScreenPolicy = true;
        this._SilentOnboardDisplayCustomFolderScreenPolicy = value;
      }
    }

    public SilentOnboardDisplayTutorialScreensPolicy SilentOnboardDisplayTutorialScreensPolicy
    {
      get
      {
        return _SilentOnboardDisplayTutorialScreensPolicy;
      }
      set
      {
        __isset.SilentOnboardDisplayTutorialScreensPolicy = true;
        this._SilentOnboardDisplayTutorialScreensPolicy = value;
      }
    }

    /// <summary>
    /// The general default-location enum here and the platform-specific Win and Mac enums below are
    /// stored independently; the class does not choose between them.
    /// </summary>
    public SilentOnboardDefaultLocationPolicy SilentOnboardDefaultLocationPolicy
    {
      get
      {
        return _SilentOnboardDefaultLocationPolicy;
      }
      set
      {
        __isset.SilentOnboardDefaultLocationPolicy = true;
        this._SilentOnboardDefaultLocationPolicy = value;
      }
    }

    public SilentOnboardWinDefaultLocationPolicy SilentOnboardWinDefaultLocationPolicy
    {
      get
      {
        return _SilentOnboardWinDefaultLocationPolicy;
      }
      set
      {
        __isset.SilentOnboardWinDefaultLocationPolicy = true;
        this._SilentOnboardWinDefaultLocationPolicy = value;
      }
    }

    /// <summary>
    /// Assigning null raises the flag but keeps the field out of Write and ToString, since both
    /// also test for null before using the string.
    /// </summary>
    public string SilentOnboardWinDefaultLocationValue
    {
      get
      {
        return _SilentOnboardWinDefaultLocationValue;
      }
      set
      {
        __isset.SilentOnboardWinDefaultLocationValue = true;
        this._SilentOnboardWinDefaultLocationValue = value;
      }
    }

    public SilentOnboardMacDefaultLocationPolicy SilentOnboardMacDefaultLocationPolicy
    {
      get
      {
        return _SilentOnboardMacDefaultLocationPolicy;
      }
      set
      {
        __isset.SilentOnboardMacDefaultLocationPolicy = true;
        this._SilentOnboardMacDefaultLocationPolicy = value;
      }
    }

    /// <summary>
    /// Bridges the capitalized property name to the lowercase backing field and flag, so callers
    /// and Read use this spelling while the storage uses the other.
    /// </summary>
    public string SilentOnboardMacDefaultLocationValue
    {
      get
      {
        return _silentOnboardMacDefaultLocationValue;
      }
      set
      {
        __isset.silentOnboardMacDefaultLocationValue = true;
        this._silentOnboardMacDefaultLocationValue = value;
      }
    }

    /// <summary>
    /// Stored as an arbitrary string; no format is checked here, and an empty string counts as
    /// present and is written.
    /// </summary>
    public string EmailAddressToSendLogs
    {
      get
      {
        return _EmailAddressToSendLogs;
      }
      set
      {
        __isset.EmailAddressToSendLogs = true;
        this._EmailAddressToSendLogs = value;
      }
    }

    public RemoteWipeEndpointPolicy RemoteWipeEndpointPolicy
    {
      get
      {
        return _RemoteWipeEndpointPolicy;
      }
      set
      {
        __isset.RemoteWipeEndpointPolicy = true;
        this._RemoteWipeEndpointPolicy = value;
      }
    }

    /// <summary>
    /// An unchecked string; only null keeps it off the stream, so an empty value that was assigned
    /// is still sent as field 27.
    /// </summary>
    public string HelpUrl
    {
      get
      {
        return _HelpUrl;
      }
      set
      {
        __isset.HelpUrl = true;
        this._HelpUrl = value;
      }
    }

    public string FeedbackUrl
    {
      get
      {
        return _FeedbackUrl;
      }
      set
      {
        __isset.FeedbackUrl = true;
        this._FeedbackUrl = value;
      }
    }

    /// <summary>
    /// Field 29; the getter returns the stored enum even when the flag is false, giving the enum's
    /// zero value on a fresh instance.
    /// </summary>
    public DesktopFolderVisibilityPolicy DesktopFolderVisibilityPolicy
    {
      get
      {
        return _DesktopFolderVisibilityPolicy;
      }
      set
      {
        __isset.DesktopFolderVisibilityPolicy = true;
        this._DesktopFolderVisibilityPolicy = value;
      }
    }

    public WopiPolicy WopiPolicy
    {
      get
      {
        return _WopiPolicy;
      }
      set
      {
        __isset.WopiPolicy = true;
        this._WopiPolicy = value;
      }
    }

    public DesktopOpenInOfficeOnlinePolicy DesktopOpenInOfficeOnlinePolicy
    {
      get
      {
        return _DesktopOpenInOfficeOnlinePolicy;
      }
      set
      {
        __isset.DesktopOpenInOfficeOnlinePolicy = true;
        this._DesktopOpenInOfficeOnlinePolicy = value;
      }
    }

    /// <summary>
    /// The setter stores the list reference without copying it. Assigning null raises the flag, yet
    /// Write and ToString then skip field 32.
    /// </summary>
    public List<string> WopiSupportedFileTypes
    {
      get
      {
        return _WopiSupportedFileTypes;
      }
      set
      {
        __isset.WopiSupportedFileTypes = true;
        this._WopiSupportedFileTypes = value;
      }
    }

    /// <summary>
    /// One flag per property, all false after construction because a struct's bool fields default
    /// to false. Being a public field, it also lets callers clear a flag to drop a field from the
    /// next Write without changing its value.
    /// </summary>
    public Isset __isset;
    /// <summary>
    /// The attribute is needed for the enclosing Serializable class to serialize, because every
    /// field's type must itself be serializable.
    /// </summary>
    [Serializable]
    public struct Isset {
      public bool AutoUpdatePolicy;
      public bool PreconfiguredPolicy;
      public bool ShareLinkFlowPolicy;
      public bool OwnerInFolderNamePolicy;
      public bool ShareLinkPasswordProtectedPolicy;
      public bool ShareLinkPasswordComplexity;
      public bool ShareLinkPasswordLength;
      public bool ShareLinkExpirationPolicy;
      public bool ShareLinkExpireInDays;
      public bool ShareLinkPolicy;
      public bool BandwidthRestrictionPolicy;
      public bool BandwidthRestrictionUploadPolicy;
      public bool BandwidthRestrictionUploadSize;
      public bool BandwidthRestrictionDownloadPolicy;
      public bool BandwidthRestrictionDownloadSize;
      public bool SilentOnboardPolicy;
      public bool SilentOnboardDisplayMachineScreenPolicy;
      public bool SilentOnboardDisplayCustomFolderScreenPolicy;
      public bool SilentOnboardDisplayTutorialScreensPolicy;
      public bool SilentOnboardDefaultLocationPolicy;
      public bool SilentOnboardWinDefaultLocationPolicy;
      public bool SilentOnboardWinDefaultLocationValue;
      public bool SilentOnboardMacDefaultLocationPolicy;
      /// <summary>
      /// Lowercase to match the backing field; the SilentOnboardMacDefaultLocationValue setter,
      /// Write and ToString all test this exact name.
      /// </summary>
      public bool silentOnboardMacDefaultLocationValue;
      public bool EmailAddressToSendLogs;
      public bool RemoteWipeEndpointPolicy;
      public bool HelpUrl;
      public bool FeedbackUrl;
      public bool DesktopFolderVisibilityPolicy;
      public bool WopiPolicy;
      public bool DesktopOpenInOfficeOnlinePolicy;
      public bool WopiSupportedFileTypes;
    }

    /// <summary>
    /// Leaves every flag false, every reference null and every number zero. A fresh Policy
    /// therefore writes only the struct framing and a stop marker.
    /// </summary>
    public Policy() {
    }

    /// <summary>
    /// Fills this instance from the protocol, one field at a time, until the stop marker. Nothing
    /// is reset first, so fields missing from the stream keep their earlier values and flags, and
    /// reading into a reused instance merges the new record over the old one.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Raises the protocol's nesting counter so that the protocol can enforce its depth limit.
      // The finally block below pairs it with the decrement even when a read throws.
      iprot.IncrementRecursionDepth();
      try
      {
        TField field;
        iprot.ReadStructBegin();
        // Fields may arrive in any order and in any subset; the only exit from this loop is the
        // stop marker.
        while (true)
        {
          field = iprot.ReadFieldBegin();
          // A stop entry carries no ID or value, so the loop breaks before reaching the switch.
          if (field.Type == TType.Stop) { 
            break;
          }
          // Dispatch uses the numeric ID only, never the field name, so the names Write sends play
          // no part in this reader.
          switch (field.ID)
          {
            case 1:
              // Each case checks the wire type before reading. A mismatch is skipped rather than
              // misread, which keeps the stream position aligned for the next field.
              if (field.Type == TType.I32) {
                // The cast accepts any 32-bit value, so a number the enum does not name still
                // lands in the property. For example, 99 becomes (ClientAutoUpdatePolicy)99 and
                // later prints as 99.
                AutoUpdatePolicy = (ClientAutoUpdatePolicy)iprot.ReadI32();
              } else { 
                // Skip consumes the whole value of whatever type arrived, nested containers
                // included, so parsing resumes at the next field header.
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // If ID 2 appears twice in one struct, the later value overwrites the earlier one;
                // this holds for every case here.
                PreconfiguredPolicy = (ClientPreconfiguredPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                ShareLinkFlowPolicy = (DesktopShareLinkFlowPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.I32) {
                OwnerInFolderNamePolicy = (IncludeOwnerInFolderNamePolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.I32) {
                ShareLinkPasswordProtectedPolicy = (ShareLinkPasswordProtectedPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.I32) {
                ShareLinkPasswordComplexity = (ShareLinkPasswordComplexity)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == TType.I32) {
                // Assigned through the property, so a 0 read here still raises the flag and Write
                // will send it back as field 7.
                ShareLinkPasswordLength = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 8:
              if (field.Type == TType.I32) {
                ShareLinkExpirationPolicy = (ShareLinkExpirationPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 9:
              if (field.Type == TType.I32) {
                // A plain int with no cast; the property setter raises
                // __isset.ShareLinkExpireInDays along with storing the value.
                ShareLinkExpireInDays = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 10:
              if (field.Type == TType.I32) {
                ShareLinkPolicy = (ShareLinkPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 11:
              if (field.Type == TType.I32) {
                BandwidthRestrictionPolicy = (BandwidthRestrictionPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 12:
              if (field.Type == TType.I32) {
                BandwidthRestrictionUploadPolicy = (BandwidthRestrictionUploadPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 13:
              if (field.Type == TType.I32) {
                BandwidthRestrictionUploadSize = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 14:
              if (field.Type == TType.I32) {
                BandwidthRestrictionDownloadPolicy = (BandwidthRestrictionDownloadPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 15:
              if (field.Type == TType.I32) {
                BandwidthRestrictionDownloadSize = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 16:
              if (field.Type == TType.I32) {
                SilentOnboardPolicy = (SilentOnboardPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 17:
              if (field.Type == TType.I32) {
                SilentOnboardDisplayMachineScreenPolicy = (SilentOnboardDisplayMachineScreenPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 18:
              if (field.Type == TType.I32) {
                SilentOnboardDisplayCustomFolderScreenPolicy = (SilentOnboardDisplayCustomFolderScreenPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 19:
              if (field.Type == TType.I32) {
                SilentOnboardDisplayTutorialScreensPolicy = (SilentOnboardDisplayTutorialScreensPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 20:
              if (field.Type == TType.I32) {
                SilentOnboardDefaultLocationPolicy = (SilentOnboardDefaultLocationPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 21:
              if (field.Type == TType.I32) {
                SilentOnboardWinDefaultLocationPolicy = (SilentOnboardWinDefaultLocationPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 22:
              // This field and IDs 24, 25, 27 and 28 are the string-typed ones; ID 32 is a list
              // and every other ID up to 31 expects I32.
              if (field.Type == TType.String) {
                SilentOnboardWinDefaultLocationValue = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 23:
              if (field.Type == TType.I32) {
                SilentOnboardMacDefaultLocationPolicy = (SilentOnboardMacDefaultLocationPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 24:
              if (field.Type == TType.String) {
                // Wire ID 24 lands in the capitalized property, which stores into the lowercase
                // field and flag.
                SilentOnboardMacDefaultLocationValue = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 25:
              if (field.Type == TType.String) {
                EmailAddressToSendLogs = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 26:
              if (field.Type == TType.I32) {
                RemoteWipeEndpointPolicy = (RemoteWipeEndpointPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 27:
              if (field.Type == TType.String) {
                HelpUrl = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 28:
              if (field.Type == TType.String) {
                FeedbackUrl = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 29:
              if (field.Type == TType.I32) {
                DesktopFolderVisibilityPolicy = (DesktopFolderVisibilityPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 30:
              if (field.Type == TType.I32) {
                WopiPolicy = (WopiPolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 31:
              if (field.Type == TType.I32) {
                DesktopOpenInOfficeOnlinePolicy = (DesktopOpenInOfficeOnlinePolicy)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 32:
              // Only a List-typed field is accepted for ID 32; a set or a map sent with this ID is
              // skipped whole.
              if (field.Type == TType.List) {
                {
                  // A new list replaces any earlier one, so a repeated field 32 keeps only the
                  // items of its last occurrence rather than appending to the earlier ones.
                  WopiSupportedFileTypes = new List<string>();
                  // The header supplies the element count that bounds the loop below, and each
                  // element is read as a string.
                  TList _list0 = iprot.ReadListBegin();
                  // For example, a header with count 3 reads exactly three strings before
                  // ReadListEnd, and a count of 0 leaves an empty, non-null list with its flag
                  // set.
                  for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                  {
                    string _elem2;
                    _elem2 = iprot.ReadString();
                    WopiSupportedFileTypes.Add(_elem2);
                  }
                  // Closes the list framing before the field framing at the bottom of the loop, in
                  // the same nesting order the writer used.
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // IDs outside 1 to 32 are skipped whole, so a record carrying extra fields still
            // parses.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Runs after every handled or skipped field, so begin and end calls stay balanced for
          // protocols that track framing.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }
      finally
      {
        // Runs on success and on exception alike, so a failed read does not leave the depth
        // counter raised for the next struct read on this protocol.
        iprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Emits the struct with only flagged fields, in ascending ID order, followed by a stop marker.
    /// Values are taken through the public getters, so what is sent is what a caller would read.
    /// </summary>
    public void Write(TProtocol oprot) {
      // Same depth bookkeeping as Read, released in the finally block so a throwing write cannot
      // leave the counter raised.
      oprot.IncrementRecursionDepth();
      try
      {
        // The struct name is handed to the protocol; the reader in this class identifies fields by
        // ID and never checks it.
        TStruct struc = new TStruct("Policy");
        oprot.WriteStructBegin(struc);
        // A single TField is reused for every field. Each block overwrites Name, Type and ID
        // before WriteFieldBegin, so each block must set all three.
        TField field = new TField();
        // Enum fields are sent as their underlying int through the cast. If an ID here drifts from
        // the matching case in Read, the value is read into a different property or skipped on the
        // other side.
        if (__isset.AutoUpdatePolicy) {
          field.Name = "AutoUpdatePolicy";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)AutoUpdatePolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.PreconfiguredPolicy) {
          field.Name = "PreconfiguredPolicy";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)PreconfiguredPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.ShareLinkFlowPolicy) {
          field.Name = "ShareLinkFlowPolicy";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ShareLinkFlowPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.OwnerInFolderNamePolicy) {
          field.Name = "OwnerInFolderNamePolicy";
          field.Type = TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)OwnerInFolderNamePolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.ShareLinkPasswordProtectedPolicy) {
          field.Name = "ShareLinkPasswordProtectedPolicy";
          field.Type = TType.I32;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ShareLinkPasswordProtectedPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.ShareLinkPasswordComplexity) {
          field.Name = "ShareLinkPasswordComplexity";
          field.Type = TType.I32;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ShareLinkPasswordComplexity);
          oprot.WriteFieldEnd();
        }
        if (__isset.ShareLinkPasswordLength) {
          field.Name = "ShareLinkPasswordLength";
          field.Type = TType.I32;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          // Plain ints need no cast. For example, ShareLinkPasswordLength = 8 with its flag set is
          // written as field 7, type I32, value 8.
          oprot.WriteI32(ShareLinkPasswordLength);
          oprot.WriteFieldEnd();
        }
        if (__isset.ShareLinkExpirationPolicy) {
          field.Name = "ShareLinkExpirationPolicy";
          field.Type = TType.I32;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ShareLinkExpirationPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.ShareLinkExpireInDays) {
          field.Name = "ShareLinkExpireInDays";
          field.Type = TType.I32;
          field.ID = 9;
          oprot.WriteFieldBegin(field);
          // Written whenever the flag is set, including a value of 0, because the flag alone
          // decides presence for ints.
          oprot.WriteI32(ShareLinkExpireInDays);
          oprot.WriteFieldEnd();
        }
        if (__isset.ShareLinkPolicy) {
          field.Name = "ShareLinkPolicy";
          field.Type = TType.I32;
          field.ID = 10;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ShareLinkPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.BandwidthRestrictionPolicy) {
          field.Name = "BandwidthRestrictionPolicy";
          field.Type = TType.I32;
          field.ID = 11;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)BandwidthRestrictionPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.BandwidthRestrictionUploadPolicy) {
          field.Name = "BandwidthRestrictionUploadPolicy";
          field.Type = TType.I32;
          field.ID = 12;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)BandwidthRestrictionUploadPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.BandwidthRestrictionUploadSize) {
          field.Name = "BandwidthRestrictionUploadSize";
          field.Type = TType.I32;
          field.ID = 13;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(BandwidthRestrictionUploadSize);
          oprot.WriteFieldEnd();
        }
        if (__isset.BandwidthRestrictionDownloadPolicy) {
          field.Name = "BandwidthRestrictionDownloadPolicy";
          field.Type = TType.I32;
          field.ID = 14;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)BandwidthRestrictionDownloadPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.BandwidthRestrictionDownloadSize) {
          field.Name = "BandwidthRestrictionDownloadSize";
          field.Type = TType.I32;
          field.ID = 15;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(BandwidthRestrictionDownloadSize);
          oprot.WriteFieldEnd();
        }
        if (__isset.SilentOnboardPolicy) {
          field.Name = "SilentOnboardPolicy";
          field.Type = TType.I32;
          field.ID = 16;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)SilentOnboardPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.SilentOnboardDisplayMachineScreenPolicy) {
          field.Name = "SilentOnboardDisplayMachineScreenPolicy";
          field.Type = TType.I32;
          field.ID = 17;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)SilentOnboardDisplayMachineScreenPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.SilentOnboardDisplayCustomFolderScreenPolicy) {
          field.Name = "SilentOnboardDisplayCustomFolderScreenPolicy";
          field.Type = TType.I32;
          field.ID = 18;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)SilentOnboardDisplayCustomFolderScreenPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.SilentOnboardDisplayTutorialScreensPolicy) {
          field.Name = "SilentOnboardDisplayTutorialScreensPolicy";
          field.Type = TType.I32;
          field.ID = 19;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)SilentOnboardDisplayTutorialScreensPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.SilentOnboardDefaultLocationPolicy) {
          field.Name = "SilentOnboardDefaultLocationPolicy";
          field.Type = TType.I32;
          field.ID = 20;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)SilentOnboardDefaultLocationPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.SilentOnboardWinDefaultLocationPolicy) {
          field.Name = "SilentOnboardWinDefaultLocationPolicy";
          field.Type = TType.I32;
          field.ID = 21;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)SilentOnboardWinDefaultLocationPolicy);
          oprot.WriteFieldEnd();
        }
        // String fields need both the flag and a non-null value; a flagged null is left out
        // instead of reaching WriteString.
        if (SilentOnboardWinDefaultLocationValue != null && __isset.SilentOnboardWinDefaultLocationValue) {
          field.Name = "SilentOnboardWinDefaultLocationValue";
          field.Type = TType.String;
          field.ID = 22;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(SilentOnboardWinDefaultLocationValue);
          oprot.WriteFieldEnd();
        }
        if (__isset.SilentOnboardMacDefaultLocationPolicy) {
          field.Name = "SilentOnboardMacDefaultLocationPolicy";
          field.Type = TType.I32;
          field.ID = 23;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)SilentOnboardMacDefaultLocationPolicy);
          oprot.WriteFieldEnd();
        }
        if (SilentOnboardMacDefaultLocationValue != null && __isset.silentOnboardMacDefaultLocationValue) {
          // This block sends the lowercase field name; a reader that dispatches by ID, as Read
          // does, is unaffected by the spelling.
          field.Name = "silentOnboardMacDefaultLocationValue";
          field.Type = TType.String;
          field.ID = 24;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(SilentOnboardMacDefaultLocationValue);
          oprot.WriteFieldEnd();
        }
        if (EmailAddressToSendLogs != null && __isset.EmailAddressToSendLogs) {
          field.Name = "EmailAddressToSendLogs";
          field.Type = TType.String;
          field.ID = 25;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(EmailAddressToSendLogs);
          oprot.WriteFieldEnd();
        }
        if (__isset.RemoteWipeEndpointPolicy) {
          field.Name = "RemoteWipeEndpointPolicy";
          field.Type = TType.I32;
          field.ID = 26;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)RemoteWipeEndpointPolicy);
          oprot.WriteFieldEnd();
        }
        if (HelpUrl != null && __isset.HelpUrl) {
          field.Name = "HelpUrl";
          field.Type = TType.String;
          field.ID = 27;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(HelpUrl);
          oprot.WriteFieldEnd();
        }
        if (FeedbackUrl != null && __isset.FeedbackUrl) {
          field.Name = "FeedbackUrl";
          field.Type = TType.String;
          field.ID = 28;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(FeedbackUrl);
          oprot.WriteFieldEnd();
        }
        if (__isset.DesktopFolderVisibilityPolicy) {
          field.Name = "DesktopFolderVisibilityPolicy";
          field.Type = TType.I32;
          field.ID = 29;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)DesktopFolderVisibilityPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.WopiPolicy) {
          field.Name = "WopiPolicy";
          field.Type = TType.I32;
          field.ID = 30;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)WopiPolicy);
          oprot.WriteFieldEnd();
        }
        if (__isset.DesktopOpenInOfficeOnlinePolicy) {
          field.Name = "DesktopOpenInOfficeOnlinePolicy";
          field.Type = TType.I32;
          field.ID = 31;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)DesktopOpenInOfficeOnlinePolicy);
          oprot.WriteFieldEnd();
        }
        // The list needs the same two checks: a flagged null list is omitted, while a flagged
        // empty list is written as a header with count 0 and no elements.
        if (WopiSupportedFileTypes != null && __isset.WopiSupportedFileTypes) {
          field.Name = "WopiSupportedFileTypes";
          field.Type = TType.List;
          field.ID = 32;
          oprot.WriteFieldBegin(field);
          {
            // The header records String as the element type and the Count taken now; a foreach
            // over a List throws if the list is changed during the loop, so the count and the
            // written items stay in step.
            oprot.WriteListBegin(new TList(TType.String, WopiSupportedFileTypes.Count));
            foreach (string _iter3 in WopiSupportedFileTypes)
            {
              oprot.WriteString(_iter3);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        // The stop marker is what ends Read's loop on the receiving side, so it must follow the
        // last field and come before WriteStructEnd.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        // Releases the depth counter whether the write finished or threw.
        oprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Builds a one-line summary listing only present fields, in ID order, as "Policy(Name: value,
    /// ...)". With only AutoUpdatePolicy and HelpUrl set, the result is "Policy(AutoUpdatePolicy:
    /// &lt;member name&gt;, HelpUrl: &lt;url&gt;)", and with nothing set it is "Policy()".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("Policy(");
      // __first suppresses the separator before the first included field; every included field
      // clears it, so each later one is prefixed with ", ".
      bool __first = true;
      if (__isset.AutoUpdatePolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AutoUpdatePolicy: ");
        // Appending an enum uses its ToString, which gives the member name, or the bare number
        // when the value has no name.
        __sb.Append(AutoUpdatePolicy);
      }
      if (__isset.PreconfiguredPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PreconfiguredPolicy: ");
        __sb.Append(PreconfiguredPolicy);
      }
      if (__isset.ShareLinkFlowPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ShareLinkFlowPolicy: ");
        __sb.Append(ShareLinkFlowPolicy);
      }
      if (__isset.OwnerInFolderNamePolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OwnerInFolderNamePolicy: ");
        __sb.Append(OwnerInFolderNamePolicy);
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
        // Ints print in decimal whenever their flag is set, 0 included, exactly as Write would
        // send them.
        __sb.Append(ShareLinkPasswordLength);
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
      if (__isset.ShareLinkPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ShareLinkPolicy: ");
        __sb.Append(ShareLinkPolicy);
      }
      if (__isset.BandwidthRestrictionPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BandwidthRestrictionPolicy: ");
        __sb.Append(BandwidthRestrictionPolicy);
      }
      if (__isset.BandwidthRestrictionUploadPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BandwidthRestrictionUploadPolicy: ");
        __sb.Append(BandwidthRestrictionUploadPolicy);
      }
      if (__isset.BandwidthRestrictionUploadSize) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BandwidthRestrictionUploadSize: ");
        __sb.Append(BandwidthRestrictionUploadSize);
      }
      if (__isset.BandwidthRestrictionDownloadPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BandwidthRestrictionDownloadPolicy: ");
        __sb.Append(BandwidthRestrictionDownloadPolicy);
      }
      if (__isset.BandwidthRestrictionDownloadSize) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BandwidthRestrictionDownloadSize: ");
        __sb.Append(BandwidthRestrictionDownloadSize);
      }
      if (__isset.SilentOnboardPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SilentOnboardPolicy: ");
        __sb.Append(SilentOnboardPolicy);
      }
      if (__isset.SilentOnboardDisplayMachineScreenPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SilentOnboardDisplayMachineScreenPolicy: ");
        __sb.Append(SilentOnboardDisplayMachineScreenPolicy);
      }
      if (__isset.SilentOnboardDisplayCustomFolderScreenPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SilentOnboardDisplayCustomFolderScreenPolicy: ");
        __sb.Append(SilentOnboardDisplayCustomFolderScreenPolicy);
      }
      if (__isset.SilentOnboardDisplayTutorialScreensPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SilentOnboardDisplayTutorialScreensPolicy: ");
        __sb.Append(SilentOnboardDisplayTutorialScreensPolicy);
      }
      if (__isset.SilentOnboardDefaultLocationPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SilentOnboardDefaultLocationPolicy: ");
        __sb.Append(SilentOnboardDefaultLocationPolicy);
      }
      if (__isset.SilentOnboardWinDefaultLocationPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SilentOnboardWinDefaultLocationPolicy: ");
        __sb.Append(SilentOnboardWinDefaultLocationPolicy);
      }
      // String fields follow the same presence rule as Write: the flag must be set and the value
      // must be non-null.
      if (SilentOnboardWinDefaultLocationValue != null && __isset.SilentOnboardWinDefaultLocationValue) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SilentOnboardWinDefaultLocationValue: ");
        __sb.Append(SilentOnboardWinDefaultLocationValue);
      }
      if (__isset.SilentOnboardMacDefaultLocationPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SilentOnboardMacDefaultLocationPolicy: ");
        __sb.Append(SilentOnboardMacDefaultLocationPolicy);
      }
      if (SilentOnboardMacDefaultLocationValue != null && __isset.silentOnboardMacDefaultLocationValue) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        // The label here is capitalized, unlike the name Write sends for the same field.
        __sb.Append("SilentOnboardMacDefaultLocationValue: ");
        __sb.Append(SilentOnboardMacDefaultLocationValue);
      }
      if (EmailAddressToSendLogs != null && __isset.EmailAddressToSendLogs) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EmailAddressToSendLogs: ");
        __sb.Append(EmailAddressToSendLogs);
      }
      if (__isset.RemoteWipeEndpointPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RemoteWipeEndpointPolicy: ");
        __sb.Append(RemoteWipeEndpointPolicy);
      }
      if (HelpUrl != null && __isset.HelpUrl) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("HelpUrl: ");
        __sb.Append(HelpUrl);
      }
      if (FeedbackUrl != null && __isset.FeedbackUrl) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FeedbackUrl: ");
        __sb.Append(FeedbackUrl);
      }
      if (__isset.DesktopFolderVisibilityPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DesktopFolderVisibilityPolicy: ");
        __sb.Append(DesktopFolderVisibilityPolicy);
      }
      if (__isset.WopiPolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("WopiPolicy: ");
        __sb.Append(WopiPolicy);
      }
      if (__isset.DesktopOpenInOfficeOnlinePolicy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DesktopOpenInOfficeOnlinePolicy: ");
        __sb.Append(DesktopOpenInOfficeOnlinePolicy);
      }
      if (WopiSupportedFileTypes != null && __isset.WopiSupportedFileTypes) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("WopiSupportedFileTypes: ");
        __sb.Append(WopiSupportedFileTypes);
      }
      // The closing parenthesis is added even when no field was included, which gives "Policy()".
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
