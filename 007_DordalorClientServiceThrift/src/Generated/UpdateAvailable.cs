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
  public partial class UpdateAvailable : TBase
  {
    /// <summary>
    /// There are six independent optional fields. Strings need both a set flag and a non-null value
    /// to be sent. The bools need only the flag.
    /// </summary>
    private string _NewestVersion;
    private string _NewestVersionUrl;
    private bool _LastSupported;
    private string _LastSupportedUrl;
    private bool _ForceClientUpgrade;
    private string _UpgradeXml;

    public string NewestVersion
    {
      get
      {
        return _NewestVersion;
      }
      set
      {
        __isset.NewestVersion = true;
        this._NewestVersion = value;
      }
    }

    public string NewestVersionUrl
    {
      get
      {
        return _NewestVersionUrl;
      }
      set
      {
        __isset.NewestVersionUrl = true;
        this._NewestVersionUrl = value;
      }
    }

    /// <summary>
    /// If this is never assigned, it reads as false but is not sent. The receiver's default then
    /// applies, not an explicit false.
    /// </summary>
    public bool LastSupported
    {
      get
      {
        return _LastSupported;
      }
      set
      {
        __isset.LastSupported = true;
        this._LastSupported = value;
      }
    }

    public string LastSupportedUrl
    {
      get
      {
        return _LastSupportedUrl;
      }
      set
      {
        __isset.LastSupportedUrl = true;
        this._LastSupportedUrl = value;
      }
    }

    /// <summary>
    /// This is sent only if assigned. Setting it to false still puts an explicit false on the wire,
    /// unlike leaving it unset.
    /// </summary>
    public bool ForceClientUpgrade
    {
      get
      {
        return _ForceClientUpgrade;
      }
      set
      {
        __isset.ForceClientUpgrade = true;
        this._ForceClientUpgrade = value;
      }
    }

    public string UpgradeXml
    {
      get
      {
        return _UpgradeXml;
      }
      set
      {
        __isset.UpgradeXml = true;
        this._UpgradeXml = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool NewestVersion;
      public bool NewestVersionUrl;
      public bool LastSupported;
      public bool LastSupportedUrl;
      public bool ForceClientUpgrade;
      public bool UpgradeXml;
    }
    /// <summary>
    /// Assigning a property marks its flag. Clearing a flag by hand drops that field from Write and
    /// ToString without changing the stored value.
    /// </summary>
    public Isset __isset;

    public UpdateAvailable() {
    }

    public void Read (TProtocol iprot)
    {
      // The paired decrement runs in finally, so the depth stays correct when ReadString or Skip
      // throws.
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
          // IDs 1 to 6 are fixed on the wire. Changing one breaks reading by peers built from the
          // other definition. Unknown IDs are skipped.
          switch (field.ID)
          {
            case 1:
              // A string ID that arrives with another wire type is skipped, leaving the property
              // and its flag unchanged.
              if (field.Type == TType.String) {
                NewestVersion = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                NewestVersionUrl = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              // The bool fields accept only TType.Bool. An integer 0 or 1 under ID 3 is skipped,
              // not treated as a bool.
              if (field.Type == TType.Bool) {
                LastSupported = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.String) {
                LastSupportedUrl = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.Bool) {
                ForceClientUpgrade = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.String) {
                UpgradeXml = iprot.ReadString();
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

    /// <summary>
    /// The fields are written in ID order. The reader does not depend on that order.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("UpdateAvailable");
        oprot.WriteStructBegin(struc);
        // This one TField is reused for all six fields. Every block resets Name, Type and ID
        // before writing.
        TField field = new TField();
        // NewestVersion = null still sets the flag, so the null check keeps WriteString from
        // receiving null.
        if (NewestVersion != null && __isset.NewestVersion) {
          field.Name = "NewestVersion";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(NewestVersion);
          oprot.WriteFieldEnd();
        }
        if (NewestVersionUrl != null && __isset.NewestVersionUrl) {
          field.Name = "NewestVersionUrl";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(NewestVersionUrl);
          oprot.WriteFieldEnd();
        }
        if (__isset.LastSupported) {
          field.Name = "LastSupported";
          field.Type = TType.Bool;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(LastSupported);
          oprot.WriteFieldEnd();
        }
        if (LastSupportedUrl != null && __isset.LastSupportedUrl) {
          field.Name = "LastSupportedUrl";
          field.Type = TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(LastSupportedUrl);
          oprot.WriteFieldEnd();
        }
        if (__isset.ForceClientUpgrade) {
          field.Name = "ForceClientUpgrade";
          field.Type = TType.Bool;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(ForceClientUpgrade);
          oprot.WriteFieldEnd();
        }
        if (UpgradeXml != null && __isset.UpgradeXml) {
          field.Name = "UpgradeXml";
          field.Type = TType.String;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(UpgradeXml);
          oprot.WriteFieldEnd();
        }
        // The reader stops only at this marker.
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("UpdateAvailable(");
      bool __first = true;
      // ToString applies the same conditions as Write, so it shows exactly the fields that would
      // be sent.
      if (NewestVersion != null && __isset.NewestVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NewestVersion: ");
        __sb.Append(NewestVersion);
      }
      if (NewestVersionUrl != null && __isset.NewestVersionUrl) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NewestVersionUrl: ");
        __sb.Append(NewestVersionUrl);
      }
      if (__isset.LastSupported) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LastSupported: ");
        __sb.Append(LastSupported);
      }
      if (LastSupportedUrl != null && __isset.LastSupportedUrl) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LastSupportedUrl: ");
        __sb.Append(LastSupportedUrl);
      }
      if (__isset.ForceClientUpgrade) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ForceClientUpgrade: ");
        __sb.Append(ForceClientUpgrade);
      }
      if (UpgradeXml != null && __isset.UpgradeXml) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UpgradeXml: ");
        __sb.Append(UpgradeXml);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
