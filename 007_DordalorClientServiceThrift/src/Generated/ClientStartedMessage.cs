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
  public partial class ClientStartedMessage : TBase
  {
    private bool _SetupWasPerformed;
    private bool _IsUpgrade;

    public bool SetupWasPerformed
    {
      get
      {
        return _SetupWasPerformed;
      }
      set
      {
        __isset.SetupWasPerformed = true;
        this._SetupWasPerformed = value;
      }
    }

    public bool IsUpgrade
    {
      get
      {
        return _IsUpgrade;
      }
      set
      {
        __isset.IsUpgrade = true;
        this._IsUpgrade = value;
      }
    }


    /// <summary>
    /// Flags matter here because an unset bool reads as false, just like an explicit false.
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
      public bool SetupWasPerformed;
      public bool IsUpgrade;
    }
    public Isset __isset;

    public ClientStartedMessage() {
    }

    /// <summary>
    /// Only Bool-typed fields 1 and 2 are accepted. Anything else is skipped, so a mistyped field
    /// leaves its flag false and its value false.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Kept balanced by the finally block even if reading fails partway.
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
              if (field.Type == TType.Bool) {
                SetupWasPerformed = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Bool) {
                IsUpgrade = iprot.ReadBool();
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
        TStruct struc = new TStruct("ClientStartedMessage");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // An explicitly assigned false is still written. Only a field that was never assigned is
        // omitted, and a reader then sees false with the flag unset.
        if (__isset.SetupWasPerformed) {
          field.Name = "SetupWasPerformed";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(SetupWasPerformed);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsUpgrade) {
          field.Name = "IsUpgrade";
          field.Type = TType.Bool;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsUpgrade);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("ClientStartedMessage(");
      bool __first = true;
      if (__isset.SetupWasPerformed) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SetupWasPerformed: ");
        __sb.Append(SetupWasPerformed);
      }
      if (__isset.IsUpgrade) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsUpgrade: ");
        __sb.Append(IsUpgrade);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
