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
  public partial class PathAndSize : TBase
  {
    /// <summary>
    /// Each setter also raises its __isset flag, so a field counts as present once assigned, even
    /// to null or 0.
    /// </summary>
    private string _Path;
    private long _Size;

    public string Path
    {
      get
      {
        return _Path;
      }
      set
      {
        __isset.Path = true;
        this._Path = value;
      }
    }

    public long Size
    {
      get
      {
        return _Size;
      }
      set
      {
        __isset.Size = true;
        this._Size = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Path;
      public bool Size;
    }
    public Isset __isset;

    public PathAndSize() {
    }

    public void Read (TProtocol iprot)
    {
      // The finally block undoes this increment, so a read that throws midway leaves the nesting
      // count as it was.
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
          // Only the field ID picks the target. A repeated ID overwrites the earlier value, and an
          // unknown ID is skipped.
          switch (field.ID)
          {
            case 1:
              // A mismatched wire type is skipped rather than rejected, so Path stays unset.
              if (field.Type == TType.String) {
                Path = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I64) {
                Size = iprot.ReadI64();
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
        TStruct struc = new TStruct("PathAndSize");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null Path is left off the wire even when flagged, so readers see it as absent.
        if (Path != null && __isset.Path) {
          field.Name = "Path";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Path);
          oprot.WriteFieldEnd();
        }
        // Once set, a Size of 0 is still written.
        if (__isset.Size) {
          field.Name = "Size";
          field.Type = TType.I64;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(Size);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("PathAndSize(");
      bool __first = true;
      if (Path != null && __isset.Path) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Path: ");
        __sb.Append(Path);
      }
      if (__isset.Size) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Size: ");
        __sb.Append(Size);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
