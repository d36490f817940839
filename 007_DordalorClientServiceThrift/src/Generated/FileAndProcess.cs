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
  public partial class FileAndProcess : TBase
  {
    /// <summary>
    /// Each field pairs a value with a flag in __isset. Write and ToString emit a string field only
    /// when it is both flagged and non-null.
    /// </summary>
    private string _FilePath;
    private string _ProcessName;

    public string FilePath
    {
      get
      {
        return _FilePath;
      }
      set
      {
        // The flag is raised even when the value is null. Assigning null therefore marks the field
        // set, yet Write still leaves it out.
        __isset.FilePath = true;
        this._FilePath = value;
      }
    }

    public string ProcessName
    {
      get
      {
        return _ProcessName;
      }
      set
      {
        __isset.ProcessName = true;
        this._ProcessName = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool FilePath;
      public bool ProcessName;
    }
    /// <summary>
    /// This is a public field, so callers can clear a flag directly to keep a non-null value off
    /// the wire.
    /// </summary>
    public Isset __isset;

    public FileAndProcess() {
    }

    public void Read (TProtocol iprot)
    {
      // The decrement sits in finally, so a throw mid-read still leaves the protocol's depth count
      // balanced.
      iprot.IncrementRecursionDepth();
      try
      {
        TField field;
        // Nothing is reset first. Reading into a reused instance keeps any field that is absent
        // from this stream.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          // Fields are matched by ID, not by name. An ID that arrives with an unexpected wire type
          // is skipped, and its property keeps its previous value and flag.
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.String) {
                FilePath = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                ProcessName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs are skipped rather than rejected.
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
        TStruct struc = new TStruct("FileAndProcess");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (FilePath != null && __isset.FilePath) {
          field.Name = "FilePath";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(FilePath);
          oprot.WriteFieldEnd();
        }
        if (ProcessName != null && __isset.ProcessName) {
          field.Name = "ProcessName";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ProcessName);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("FileAndProcess(");
      bool __first = true;
      if (FilePath != null && __isset.FilePath) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FilePath: ");
        __sb.Append(FilePath);
      }
      if (ProcessName != null && __isset.ProcessName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ProcessName: ");
        __sb.Append(ProcessName);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
