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
  public partial class SyncPointModified : TBase
  {
    /// <summary>
    /// Both sides are independent SyncPoint instances. Each is written only when non-null and
    /// flagged, so either may be missing.
    /// </summary>
    private SyncPoint _Original;
    private SyncPoint _Modified;

    public SyncPoint Original
    {
      get
      {
        return _Original;
      }
      set
      {
        __isset.Original = true;
        this._Original = value;
      }
    }

    public SyncPoint Modified
    {
      get
      {
        return _Modified;
      }
      set
      {
        __isset.Modified = true;
        this._Modified = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Original;
      public bool Modified;
    }
    public Isset __isset;

    public SyncPointModified() {
    }

    /// <summary>
    /// Nothing is cleared before reading, so an Original or Modified from an earlier message
    /// survives if the new one omits it.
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
              if (field.Type == TType.Struct) {
                // A new SyncPoint is created each time, so references held elsewhere to the old
                // object keep the old data.
                Original = new SyncPoint();
                Original.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              // A non-struct value for field 2 is skipped, leaving Modified as it was.
              if (field.Type == TType.Struct) {
                Modified = new SyncPoint();
                Modified.Read(iprot);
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
        TStruct struc = new TStruct("SyncPointModified");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Assigning null sets the flag, so the null check keeps Write from being called on null.
        if (Original != null && __isset.Original) {
          field.Name = "Original";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Original.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (Modified != null && __isset.Modified) {
          field.Name = "Modified";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          Modified.Write(oprot);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SyncPointModified(");
      bool __first = true;
      // Nested SyncPoints print through their own ToString, so only their set fields appear.
      if (Original != null && __isset.Original) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Original: ");
        __sb.Append(Original);
      }
      if (Modified != null && __isset.Modified) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Modified: ");
        __sb.Append(Modified);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
