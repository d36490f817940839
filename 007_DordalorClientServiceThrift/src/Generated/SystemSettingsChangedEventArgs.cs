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
  public partial class SystemSettingsChangedEventArgs : TBase
  {
    private SystemSettingsPolicyType _PolicyType;
    private string _Area;

    public SystemSettingsPolicyType PolicyType
    {
      get
      {
        return _PolicyType;
      }
      set
      {
        // Marks the field as present, so Write sends it even when the value is the enum's zero
        // value.
        __isset.PolicyType = true;
        this._PolicyType = value;
      }
    }

    public string Area
    {
      get
      {
        return _Area;
      }
      set
      {
        __isset.Area = true;
        this._Area = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool PolicyType;
      public bool Area;
    }
    public Isset __isset;

    public SystemSettingsChangedEventArgs() {
    }

    public void Read (TProtocol iprot)
    {
      // Balanced by the decrement in finally so the depth count stays correct when reading fails.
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
              // On a type mismatch the value is skipped, and PolicyType keeps its default with its
              // flag unset.
              if (field.Type == TType.I32) {
                // The cast accepts any 32-bit value, including ones SystemSettingsPolicyType does
                // not define.
                PolicyType = (SystemSettingsPolicyType)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                Area = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown field IDs are skipped rather than rejected.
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
        TStruct struc = new TStruct("SystemSettingsChangedEventArgs");
        oprot.WriteStructBegin(struc);
        // One TField is reused; each block sets all three members before writing, so nothing
        // carries over.
        TField field = new TField();
        if (__isset.PolicyType) {
          field.Name = "PolicyType";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)PolicyType);
          oprot.WriteFieldEnd();
        }
        // Assigning null still marks Area as set, but this check keeps it off the wire and the
        // reader sees it as absent.
        if (Area != null && __isset.Area) {
          field.Name = "Area";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Area);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SystemSettingsChangedEventArgs(");
      bool __first = true;
      if (__isset.PolicyType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PolicyType: ");
        __sb.Append(PolicyType);
      }
      // These are the same conditions as Write, so the text lists exactly the fields that would be
      // sent.
      if (Area != null && __isset.Area) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Area: ");
        __sb.Append(Area);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
