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
  public partial class StorageEndpoint : TBase
  {
    private byte[] _Id;
    private string _Name;
    /// <summary>
    /// Value-typed fields below (bool, double, int, enums) cannot be null. For them the __isset
    /// flag alone decides whether they are written. Their getters return false, 0 or 0.0 whether or
    /// not the field was ever received.
    /// </summary>
    private List<string> _Urls;
    private bool _Secure;
    private SSOParameters _SsoParameters;
    private AuthenticationMethod _AuthenticationMethod;
    private double _TransferHttpProtocolVersion;
    private bool _IsDefault;
    private int _RegionalOrchestrationId;
    private string _CertificateThumbprint;
    private CertificateAuthenticationStatus _CertificateRequirementStatus;
    private bool _SupportsWopi;
    private bool _IrmEnabled;

    public byte[] Id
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

    public List<string> Urls
    {
      get
      {
        return _Urls;
      }
      // The setter keeps the given list reference. Items added to it afterwards are still written.
      set
      {
        __isset.Urls = true;
        this._Urls = value;
      }
    }

    public bool Secure
    {
      get
      {
        return _Secure;
      }
      set
      {
        __isset.Secure = true;
        this._Secure = value;
      }
    }

    public SSOParameters SsoParameters
    {
      get
      {
        return _SsoParameters;
      }
      set
      {
        __isset.SsoParameters = true;
        this._SsoParameters = value;
      }
    }

    public AuthenticationMethod AuthenticationMethod
    {
      get
      {
        return _AuthenticationMethod;
      }
      set
      {
        __isset.AuthenticationMethod = true;
        this._AuthenticationMethod = value;
      }
    }

    public double TransferHttpProtocolVersion
    {
      get
      {
        return _TransferHttpProtocolVersion;
      }
      set
      {
        __isset.TransferHttpProtocolVersion = true;
        this._TransferHttpProtocolVersion = value;
      }
    }

    public bool IsDefault
    {
      get
      {
        return _IsDefault;
      }
      set
      {
        __isset.IsDefault = true;
        this._IsDefault = value;
      }
    }

    public int RegionalOrchestrationId
    {
      get
      {
        return _RegionalOrchestrationId;
      }
      set
      {
        __isset.RegionalOrchestrationId = true;
        this._RegionalOrchestrationId = value;
      }
    }

    public string CertificateThumbprint
    {
      get
      {
        return _CertificateThumbprint;
      }
      set
      {
        __isset.CertificateThumbprint = true;
        this._CertificateThumbprint = value;
      }
    }

    public CertificateAuthenticationStatus CertificateRequirementStatus
    {
      get
      {
        return _CertificateRequirementStatus;
      }
      set
      {
        __isset.CertificateRequirementStatus = true;
        this._CertificateRequirementStatus = value;
      }
    }

    public bool SupportsWopi
    {
      get
      {
        return _SupportsWopi;
      }
      set
      {
        __isset.SupportsWopi = true;
        this._SupportsWopi = value;
      }
    }

    public bool IrmEnabled
    {
      get
      {
        return _IrmEnabled;
      }
      set
      {
        __isset.IrmEnabled = true;
        this._IrmEnabled = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Id;
      public bool Name;
      public bool Urls;
      public bool Secure;
      public bool SsoParameters;
      public bool AuthenticationMethod;
      public bool TransferHttpProtocolVersion;
      public bool IsDefault;
      public bool RegionalOrchestrationId;
      public bool CertificateThumbprint;
      public bool CertificateRequirementStatus;
      public bool SupportsWopi;
      public bool IrmEnabled;
    }
    public Isset __isset;

    public StorageEndpoint() {
    }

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
                // Id is binary, so it arrives as the String wire type. Any other type for field 1
                // is skipped and leaves Id unchanged.
                Id = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                Name = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.List) {
                // A fresh list replaces any earlier one, so a repeated field 3 keeps only the last
                // list's items. A count of zero gives an empty list that is still marked set.
                Urls = new List<string>();
                {
                  TList _list1 = iprot.ReadListBegin();
                  // The loop runs exactly the count given in the list header. Each element must be
                  // a string; a shorter payload makes ReadString fail partway through.
                  for(int _i2 = 0; _i2 < _list1.Count; ++_i2)
                  {
                    string _elem3;
                    _elem3 = iprot.ReadString();
                    Urls.Add(_elem3);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.Bool) {
                Secure = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.Struct) {
                // A new SSOParameters is created on each read, so no value from an earlier decode
                // survives into the nested struct. Its own Read also counts against the same
                // nesting limit.
                SsoParameters = new SSOParameters();
                SsoParameters.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.I32) {
                // The raw int is cast without a range check. A number the enum does not define is
                // kept as that number and written back unchanged.
                AuthenticationMethod = (AuthenticationMethod)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == TType.Double) {
                // Only a Double wire type is accepted for field 7. An integer sent here is
                // skipped, so the property keeps its previous value and flag.
                TransferHttpProtocolVersion = iprot.ReadDouble();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 8:
              if (field.Type == TType.Bool) {
                IsDefault = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 9:
              if (field.Type == TType.I32) {
                RegionalOrchestrationId = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 10:
              if (field.Type == TType.String) {
                CertificateThumbprint = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 11:
              if (field.Type == TType.I32) {
                // This is the same unchecked cast as field 6. Any int32 value is accepted as a
                // CertificateAuthenticationStatus.
                CertificateRequirementStatus = (CertificateAuthenticationStatus)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 12:
              if (field.Type == TType.Bool) {
                SupportsWopi = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 13:
              if (field.Type == TType.Bool) {
                IrmEnabled = iprot.ReadBool();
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
        TStruct struc = new TStruct("StorageEndpoint");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Id != null && __isset.Id) {
          field.Name = "Id";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(Id);
          oprot.WriteFieldEnd();
        }
        if (Name != null && __isset.Name) {
          field.Name = "Name";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Name);
          oprot.WriteFieldEnd();
        }
        if (Urls != null && __isset.Urls) {
          field.Name = "Urls";
          field.Type = TType.List;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          {
            // The header carries element type and count, and the count is taken before the loop.
            // Changing Urls during the loop makes foreach throw after the header is already out.
            oprot.WriteListBegin(new TList(TType.String, Urls.Count));
            foreach (string _iter4 in Urls)
            {
              oprot.WriteString(_iter4);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        // A bool is written whenever it is set, including false. That lets a receiver tell an
        // explicit false from an absent field.
        if (__isset.Secure) {
          field.Name = "Secure";
          field.Type = TType.Bool;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Secure);
          oprot.WriteFieldEnd();
        }
        if (SsoParameters != null && __isset.SsoParameters) {
          field.Name = "SsoParameters";
          field.Type = TType.Struct;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          // The nested struct writes its own field list and Stop marker between this field's begin
          // and end.
          SsoParameters.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.AuthenticationMethod) {
          field.Name = "AuthenticationMethod";
          field.Type = TType.I32;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)AuthenticationMethod);
          oprot.WriteFieldEnd();
        }
        // This is sent only after the setter has run. An unset 0.0 is never written.
        if (__isset.TransferHttpProtocolVersion) {
          field.Name = "TransferHttpProtocolVersion";
          field.Type = TType.Double;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(TransferHttpProtocolVersion);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsDefault) {
          field.Name = "IsDefault";
          field.Type = TType.Bool;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsDefault);
          oprot.WriteFieldEnd();
        }
        if (__isset.RegionalOrchestrationId) {
          field.Name = "RegionalOrchestrationId";
          field.Type = TType.I32;
          field.ID = 9;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(RegionalOrchestrationId);
          oprot.WriteFieldEnd();
        }
        if (CertificateThumbprint != null && __isset.CertificateThumbprint) {
          field.Name = "CertificateThumbprint";
          field.Type = TType.String;
          field.ID = 10;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(CertificateThumbprint);
          oprot.WriteFieldEnd();
        }
        if (__isset.CertificateRequirementStatus) {
          field.Name = "CertificateRequirementStatus";
          field.Type = TType.I32;
          field.ID = 11;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)CertificateRequirementStatus);
          oprot.WriteFieldEnd();
        }
        if (__isset.SupportsWopi) {
          field.Name = "SupportsWopi";
          field.Type = TType.Bool;
          field.ID = 12;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(SupportsWopi);
          oprot.WriteFieldEnd();
        }
        if (__isset.IrmEnabled) {
          field.Name = "IrmEnabled";
          field.Type = TType.Bool;
          field.ID = 13;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IrmEnabled);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("StorageEndpoint(");
      bool __first = true;
      if (Id != null && __isset.Id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        // As with Urls below, Append on an array or list prints the type name, not the elements.
        __sb.Append(Id);
      }
      if (Name != null && __isset.Name) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Name: ");
        __sb.Append(Name);
      }
      if (Urls != null && __isset.Urls) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Urls: ");
        __sb.Append(Urls);
      }
      if (__isset.Secure) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Secure: ");
        __sb.Append(Secure);
      }
      if (SsoParameters != null && __isset.SsoParameters) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SsoParameters: ");
        // The nested parameters render through their own ToString, which prints only their set
        // fields.
        __sb.Append(SsoParameters);
      }
      if (__isset.AuthenticationMethod) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AuthenticationMethod: ");
        __sb.Append(AuthenticationMethod);
      }
      if (__isset.TransferHttpProtocolVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TransferHttpProtocolVersion: ");
        __sb.Append(TransferHttpProtocolVersion);
      }
      if (__isset.IsDefault) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsDefault: ");
        __sb.Append(IsDefault);
      }
      if (__isset.RegionalOrchestrationId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RegionalOrchestrationId: ");
        __sb.Append(RegionalOrchestrationId);
      }
      if (CertificateThumbprint != null && __isset.CertificateThumbprint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CertificateThumbprint: ");
        __sb.Append(CertificateThumbprint);
      }
      if (__isset.CertificateRequirementStatus) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CertificateRequirementStatus: ");
        __sb.Append(CertificateRequirementStatus);
      }
      if (__isset.SupportsWopi) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SupportsWopi: ");
        __sb.Append(SupportsWopi);
      }
      if (__isset.IrmEnabled) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IrmEnabled: ");
        __sb.Append(IrmEnabled);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
