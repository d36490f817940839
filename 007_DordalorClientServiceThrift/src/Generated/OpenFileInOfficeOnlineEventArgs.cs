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
  public partial class OpenFileInOfficeOnlineEventArgs : TBase
  {
    private string _Path;
    private WopiOpenFileAction _Action;
    private WopiFileLockCase _FileLockCase;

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

    public WopiOpenFileAction Action
    {
      get
      {
        return _Action;
      }
      set
      {
        __isset.Action = true;
        this._Action = value;
      }
    }

    public WopiFileLockCase FileLockCase
    {
      get
      {
        return _FileLockCase;
      }
      set
      {
        __isset.FileLockCase = true;
        this._FileLockCase = value;
      }
    }


    /// <summary>
    /// Action and FileLockCase are enums. Enums are value types and cannot be null, so these flags
    /// are the only sign that a value was set.
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
      public bool Path;
      public bool Action;
      public bool FileLockCase;
    }
    public Isset __isset;

    public OpenFileInOfficeOnlineEventArgs() {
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
          // Field IDs are 1 for Path, 2 for Action and 3 for FileLockCase. They must agree with
          // Write and with the peer, and fields may arrive in any order.
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.String) {
                Path = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // A cast from int to an enum in C# is not range-checked. A number with no matching
                // member is stored unchanged, for example (WopiOpenFileAction)99.
                Action = (WopiOpenFileAction)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                // Same as Action: the raw i32 is cast without checking it against the defined
                // members.
                FileLockCase = (WopiFileLockCase)iprot.ReadI32();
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
        TStruct struc = new TStruct("OpenFileInOfficeOnlineEventArgs");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Path != null && __isset.Path) {
          field.Name = "Path";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Path);
          oprot.WriteFieldEnd();
        }
        // Only the flag decides whether Action is sent. If it is unset, the reader keeps the
        // default enum value, which is the one numbered 0, and its flag stays clear.
        if (__isset.Action) {
          field.Name = "Action";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          // Action is sent as an i32, matching the I32 type check on the read side.
          oprot.WriteI32((int)Action);
          oprot.WriteFieldEnd();
        }
        if (__isset.FileLockCase) {
          field.Name = "FileLockCase";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)FileLockCase);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("OpenFileInOfficeOnlineEventArgs(");
      bool __first = true;
      // Path is omitted when null even if its flag is set. This matches the check in Write.
      if (Path != null && __isset.Path) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Path: ");
        __sb.Append(Path);
      }
      if (__isset.Action) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Action: ");
        // An enum appends its member name, or the bare number when the value has no defined
        // member.
        __sb.Append(Action);
      }
      if (__isset.FileLockCase) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FileLockCase: ");
        __sb.Append(FileLockCase);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
