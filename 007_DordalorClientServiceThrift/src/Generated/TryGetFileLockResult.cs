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
  public partial class TryGetFileLockResult : TBase
  {
    /// <summary>
    /// Both fields are optional on the wire. A reader learns which ones arrived from __isset, not
    /// from the values.
    /// </summary>
    private bool _Result;
    private FileLock _FileLock;

    public bool Result
    {
      get
      {
        return _Result;
      }
      // Assigning through this setter is what marks the field present. Writing _Result directly
      // leaves __isset.Result false, and Write then omits it.
      set
      {
        __isset.Result = true;
        this._Result = value;
      }
    }

    public FileLock FileLock
    {
      get
      {
        return _FileLock;
      }
      set
      {
        __isset.FileLock = true;
        this._FileLock = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Result;
      public bool FileLock;
    }
    /// <summary>
    /// An unset bool reads as false, the same as a false that was actually sent. Only this flag
    /// tells the two apart.
    /// </summary>
    public Isset __isset;

    public TryGetFileLockResult() {
    }

    public void Read (TProtocol iprot)
    {
      // This is paired with the decrement in finally, so a throw partway through the read leaves
      // the protocol's depth counter balanced.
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
          // The field ID picks the target, not the field's position. A known ID with the wrong
          // wire type is skipped and the property stays as it was. Fields missing from the message
          // leave earlier values on a reused instance untouched.
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.Bool) {
                Result = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                FileLock = new FileLock();
                FileLock.Read(iprot);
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
        TStruct struc = new TStruct("TryGetFileLockResult");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (__isset.Result) {
          field.Name = "Result";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Result);
          oprot.WriteFieldEnd();
        }
        // Assigning null still sets __isset.FileLock, but nothing is written for it. Both checks
        // are needed.
        if (FileLock != null && __isset.FileLock) {
          field.Name = "FileLock";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          FileLock.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // The reader's loop ends only at this stop marker.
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("TryGetFileLockResult(");
      bool __first = true;
      if (__isset.Result) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Result: ");
        __sb.Append(Result);
      }
      if (FileLock != null && __isset.FileLock) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FileLock: ");
        __sb.Append(FileLock);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
