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
  public partial class DlpRestriction : TBase
  {
    /// <summary>
    /// All three fields are enum value types, so they are never null. The set flag alone decides
    /// whether each one is written.
    /// </summary>
    private PolicyReaction _Restricted;
    private PolicyReaction _Unrestricted;
    private PolicyReaction _Unclassified;

    public PolicyReaction Restricted
    {
      get
      {
        return _Restricted;
      }
      set
      {
        __isset.Restricted = true;
        this._Restricted = value;
      }
    }

    public PolicyReaction Unrestricted
    {
      get
      {
        return _Unrestricted;
      }
      set
      {
        __isset.Unrestricted = true;
        this._Unrestricted = value;
      }
    }

    public PolicyReaction Unclassified
    {
      get
      {
        return _Unclassified;
      }
      set
      {
        __isset.Unclassified = true;
        this._Unclassified = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Restricted;
      public bool Unrestricted;
      public bool Unclassified;
    }
    public Isset __isset;

    public DlpRestriction() {
    }

    /// <summary>
    /// Each field is accepted only as I32. The same ID arriving with another wire type is skipped
    /// and stays unset.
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
              if (field.Type == TType.I32) {
                // The cast does not validate. An integer outside PolicyReaction's declared members
                // is kept as that raw number.
                Restricted = (PolicyReaction)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Unrestricted = (PolicyReaction)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                Unclassified = (PolicyReaction)iprot.ReadI32();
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
        TStruct struc = new TStruct("DlpRestriction");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Only the flag is checked. A field left at its default enum value is omitted unless its
        // property was assigned.
        if (__isset.Restricted) {
          field.Name = "Restricted";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Restricted);
          oprot.WriteFieldEnd();
        }
        if (__isset.Unrestricted) {
          field.Name = "Unrestricted";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Unrestricted);
          oprot.WriteFieldEnd();
        }
        if (__isset.Unclassified) {
          field.Name = "Unclassified";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Unclassified);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("DlpRestriction(");
      bool __first = true;
      // An enum value that is not a declared member prints as its number.
      if (__isset.Restricted) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Restricted: ");
        __sb.Append(Restricted);
      }
      if (__isset.Unrestricted) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Unrestricted: ");
        __sb.Append(Unrestricted);
      }
      if (__isset.Unclassified) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Unclassified: ");
        __sb.Append(Unclassified);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
