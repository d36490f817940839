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
  public partial class CancelExitResult : TBase
  {
    private CancelExitReason _Reason;
    private List<FileAndProcess> _OpenFiles;

    public CancelExitReason Reason
    {
      get
      {
        return _Reason;
      }
      set
      {
        __isset.Reason = true;
        this._Reason = value;
      }
    }

    public List<FileAndProcess> OpenFiles
    {
      get
      {
        return _OpenFiles;
      }
      set
      {
        __isset.OpenFiles = true;
        this._OpenFiles = value;
      }
    }


    /// <summary>
    /// Assignment flags. An unassigned Reason still reads back as the enum's zero value, so check
    /// the flag to tell the two apart.
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
      public bool Reason;
      public bool OpenFiles;
    }
    public Isset __isset;

    public CancelExitResult() {
    }

    /// <summary>
    /// Same tolerance as the other generated readers: any field order, and unknown IDs or
    /// mismatched wire types are skipped instead of raising an error.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Incremented before reading nested FileAndProcess structs and released in finally, so a
      // failed read cannot leave the depth count raised.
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
                Reason = (CancelExitReason)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.List) {
                // Replaced, not appended to, if field 2 arrives twice. Each element is a new
                // FileAndProcess that reads its own fields.
                OpenFiles = new List<FileAndProcess>();
                {
                  TList _list1 = iprot.ReadListBegin();
                  for(int _i2 = 0; _i2 < _list1.Count; ++_i2)
                  {
                    FileAndProcess _elem3;
                    _elem3 = new FileAndProcess();
                    _elem3.Read(iprot);
                    OpenFiles.Add(_elem3);
                  }
                  iprot.ReadListEnd();
                }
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
        TStruct struc = new TStruct("CancelExitResult");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // An assigned Reason of zero is still sent; only a field that was never assigned is left
        // off the wire.
        if (__isset.Reason) {
          field.Name = "Reason";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Reason);
          oprot.WriteFieldEnd();
        }
        // The list is written only when both assigned and non-null. Its element count comes from
        // OpenFiles.Count when writing starts.
        if (OpenFiles != null && __isset.OpenFiles) {
          field.Name = "OpenFiles";
          field.Type = TType.List;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new TList(TType.Struct, OpenFiles.Count));
            foreach (FileAndProcess _iter4 in OpenFiles)
            {
              _iter4.Write(oprot);
            }
            oprot.WriteListEnd();
          }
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("CancelExitResult(");
      bool __first = true;
      if (__isset.Reason) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Reason: ");
        __sb.Append(Reason);
      }
      if (OpenFiles != null && __isset.OpenFiles) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OpenFiles: ");
        __sb.Append(OpenFiles);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
