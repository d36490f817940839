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
  public partial class User : TBase
  {
    private byte[] _Id;
    private string _EmailAddress;
    private string _FirstName;
    private string _LastName;
    private Company _Company;
    private AccountType _AccountType;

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

    public string EmailAddress
    {
      get
      {
        return _EmailAddress;
      }
      set
      {
        __isset.EmailAddress = true;
        this._EmailAddress = value;
      }
    }

    public string FirstName
    {
      get
      {
        return _FirstName;
      }
      set
      {
        __isset.FirstName = true;
        this._FirstName = value;
      }
    }

    public string LastName
    {
      get
      {
        return _LastName;
      }
      set
      {
        __isset.LastName = true;
        this._LastName = value;
      }
    }

    public Company Company
    {
      get
      {
        return _Company;
      }
      set
      {
        __isset.Company = true;
        this._Company = value;
      }
    }

    public AccountType AccountType
    {
      get
      {
        return _AccountType;
      }
      set
      {
        __isset.AccountType = true;
        this._AccountType = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Id;
      public bool EmailAddress;
      public bool FirstName;
      public bool LastName;
      public bool Company;
      public bool AccountType;
    }
    public Isset __isset;

    public User() {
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
                Id = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                EmailAddress = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                FirstName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.String) {
                LastName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.Struct) {
                Company = new Company();
                Company.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.I32) {
                AccountType = (AccountType)iprot.ReadI32();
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
        TStruct struc = new TStruct("User");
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
        if (EmailAddress != null && __isset.EmailAddress) {
          field.Name = "EmailAddress";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(EmailAddress);
          oprot.WriteFieldEnd();
        }
        if (FirstName != null && __isset.FirstName) {
          field.Name = "FirstName";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(FirstName);
          oprot.WriteFieldEnd();
        }
        if (LastName != null && __isset.LastName) {
          field.Name = "LastName";
          field.Type = TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(LastName);
          oprot.WriteFieldEnd();
        }
        if (Company != null && __isset.Company) {
          field.Name = "Company";
          field.Type = TType.Struct;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          Company.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.AccountType) {
          field.Name = "AccountType";
          field.Type = TType.I32;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)AccountType);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("User(");
      bool __first = true;
      if (Id != null && __isset.Id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (EmailAddress != null && __isset.EmailAddress) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EmailAddress: ");
        __sb.Append(EmailAddress);
      }
      if (FirstName != null && __isset.FirstName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FirstName: ");
        __sb.Append(FirstName);
      }
      if (LastName != null && __isset.LastName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LastName: ");
        __sb.Append(LastName);
      }
      if (Company != null && __isset.Company) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Company: ");
        __sb.Append(Company);
      }
      if (__isset.AccountType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AccountType: ");
        __sb.Append(AccountType);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
