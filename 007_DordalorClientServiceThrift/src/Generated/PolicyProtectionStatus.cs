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
  public partial class PolicyProtectionStatus : TBase
  {
    /// <summary>
    /// Three enum fields travel as i32 with IDs 1 to 3. Enums are value types, so only the __isset
    /// flags tell a sent zero from an absent field.
    /// </summary>
    private DasType _Type;
    private DasScanResultType _ScanResult;
    private PolicyProtectionState _ProtectionState;

    public DasType Type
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

    public DasScanResultType ScanResult
    {
      get
      {
        return _ScanResult;
      }
      set
      {
        __isset.ScanResult = true;
        this._ScanResult = value;
      }
    }

    public PolicyProtectionState ProtectionState
    {
      get
      {
        return _ProtectionState;
      }
      set
      {
        __isset.ProtectionState = true;
        this._ProtectionState = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Type;
      public bool ScanResult;
      public bool ProtectionState;
    }
    public Isset __isset;

    public PolicyProtectionStatus() {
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
              if (field.Type == TType.I32) {
                // Casting an int to an enum does not check that the value is defined. A number
                // this build does not know is kept as is rather than rejected.
                Type = (DasType)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                ScanResult = (DasScanResultType)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                ProtectionState = (PolicyProtectionState)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // ReadFieldEnd runs after skipped fields too, keeping the protocol positioned at the
          // next field header.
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
        // Read does not match on struct or field names. It dispatches on field.ID alone, so the
        // IDs are what must stay stable.
        TStruct struc = new TStruct("PolicyProtectionStatus");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // The enum's default of 0 is written whenever the flag is set. There is no null case to
        // skip.
        if (__isset.Type) {
          field.Name = "Type";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Type);
          oprot.WriteFieldEnd();
        }
        if (__isset.ScanResult) {
          field.Name = "ScanResult";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ScanResult);
          oprot.WriteFieldEnd();
        }
        if (__isset.ProtectionState) {
          field.Name = "ProtectionState";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ProtectionState);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("PolicyProtectionStatus(");
      bool __first = true;
      if (__isset.Type) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Type: ");
        // An undefined enum value prints as its number, not a name.
        __sb.Append(Type);
      }
      if (__isset.ScanResult) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ScanResult: ");
        __sb.Append(ScanResult);
      }
      if (__isset.ProtectionState) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ProtectionState: ");
        __sb.Append(ProtectionState);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
