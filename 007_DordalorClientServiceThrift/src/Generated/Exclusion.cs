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
  public partial class Exclusion : TBase
  {
    private int _Id;
    private bool _Mandatory;
    private string _Pattern;
    private ExclusionType _ExclusionType;

    public int Id
    {
      get
      {
        return _Id;
      }
      set
      {
        // Setting any value, even 0 or false, marks the field present, so Write sends it. Only a
        // fresh instance omits it.
        __isset.Id = true;
        this._Id = value;
      }
    }

    public bool Mandatory
    {
      get
      {
        return _Mandatory;
      }
      set
      {
        __isset.Mandatory = true;
        this._Mandatory = value;
      }
    }

    public string Pattern
    {
      get
      {
        return _Pattern;
      }
      set
      {
        __isset.Pattern = true;
        this._Pattern = value;
      }
    }

    public ExclusionType ExclusionType
    {
      get
      {
        return _ExclusionType;
      }
      set
      {
        __isset.ExclusionType = true;
        this._ExclusionType = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Id;
      public bool Mandatory;
      public bool Pattern;
      public bool ExclusionType;
    }
    /// <summary>
    /// All flags start false, so a new Exclusion writes only the stop marker, and ToString gives
    /// "Exclusion()".
    /// </summary>
    public Isset __isset;

    public Exclusion() {
    }

    public void Read (TProtocol iprot)
    {
      // The depth counter is raised before reading and lowered in finally, so it stays balanced
      // even if a read throws.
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
              // If the field ID matches but the wire type does not, the value is skipped and the
              // field stays unset.
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Bool) {
                Mandatory = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                Pattern = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.I32) {
                // Any i32 is cast as-is, including values with no named ExclusionType member.
                ExclusionType = (ExclusionType)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown field IDs are skipped, so a struct from a peer with extra fields still
            // reads.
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
        TStruct struc = new TStruct("Exclusion");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (__isset.Id) {
          field.Name = "Id";
          field.Type = TType.I32;
          // On the wire a field is matched by ID and type, not name, so these IDs must stay in
          // step with the case labels in Read.
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        if (__isset.Mandatory) {
          field.Name = "Mandatory";
          field.Type = TType.Bool;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Mandatory);
          oprot.WriteFieldEnd();
        }
        // A null Pattern is left out even when its flag is set.
        if (Pattern != null && __isset.Pattern) {
          field.Name = "Pattern";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Pattern);
          oprot.WriteFieldEnd();
        }
        if (__isset.ExclusionType) {
          field.Name = "ExclusionType";
          field.Type = TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ExclusionType);
          oprot.WriteFieldEnd();
        }
        // Read's loop ends only on this stop marker.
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("Exclusion(");
      bool __first = true;
      // This mirrors Write's conditions, so it lists exactly the fields that would be sent.
      if (__isset.Id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.Mandatory) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Mandatory: ");
        __sb.Append(Mandatory);
      }
      if (Pattern != null && __isset.Pattern) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Pattern: ");
        __sb.Append(Pattern);
      }
      if (__isset.ExclusionType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ExclusionType: ");
        __sb.Append(ExclusionType);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
