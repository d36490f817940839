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
  public partial class DateTimeStandardizedString : TBase
  {
    /// <summary>
    /// The text is carried as-is. Nothing here checks its format, so any parsing rule lives with
    /// whoever consumes it.
    /// </summary>
    private string _StandardizedString;

    public string StandardizedString
    {
      get
      {
        return _StandardizedString;
      }
      set
      {
        __isset.StandardizedString = true;
        this._StandardizedString = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool StandardizedString;
    }
    public Isset __isset;

    public DateTimeStandardizedString() {
    }

    /// <summary>
    /// A field 1 whose type is not string is skipped, which leaves StandardizedString null and its
    /// flag false.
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
              if (field.Type == TType.String) {
                StandardizedString = iprot.ReadString();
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
    /// When the value was never assigned or is null, only the stop marker is written, and readers
    /// see the field unset.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("DateTimeStandardizedString");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (StandardizedString != null && __isset.StandardizedString) {
          field.Name = "StandardizedString";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(StandardizedString);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("DateTimeStandardizedString(");
      bool __first = true;
      if (StandardizedString != null && __isset.StandardizedString) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StandardizedString: ");
        __sb.Append(StandardizedString);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
