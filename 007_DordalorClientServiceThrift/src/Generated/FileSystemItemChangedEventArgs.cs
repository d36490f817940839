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
  public partial class FileSystemItemChangedEventArgs : TBase
  {
    /// <summary>
    /// The path is a string and the state is a nested struct. Each is written only when flagged and
    /// non-null.
    /// </summary>
    private string _Path;
    private FileSystemItemState _FileSystemState;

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

    public FileSystemItemState FileSystemState
    {
      get
      {
        return _FileSystemState;
      }
      set
      {
        __isset.FileSystemState = true;
        this._FileSystemState = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Path;
      public bool FileSystemState;
    }
    public Isset __isset;

    public FileSystemItemChangedEventArgs() {
    }

    public void Read (TProtocol iprot)
    {
      // The nested Read below increments the same counter again, so depth grows by one per struct
      // level.
      iprot.IncrementRecursionDepth();
      try
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          // A Stop marker ends the struct. Fields may arrive in any order before it.
          if (field.Type == TType.Stop) {
            break;
          }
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
              if (field.Type == TType.Struct) {
                // A fresh instance replaces any existing state object instead of merging into it.
                // Another holder of the old reference does not see this read.
                FileSystemState = new FileSystemItemState();
                FileSystemState.Read(iprot);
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
        TStruct struc = new TStruct("FileSystemItemChangedEventArgs");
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
        if (FileSystemState != null && __isset.FileSystemState) {
          field.Name = "FileSystemState";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          // The nested struct writes its own begin, fields and stop marker between this field's
          // begin and end.
          FileSystemState.Write(oprot);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("FileSystemItemChangedEventArgs(");
      bool __first = true;
      if (Path != null && __isset.Path) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Path: ");
        __sb.Append(Path);
      }
      if (FileSystemState != null && __isset.FileSystemState) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FileSystemState: ");
        // This appends the nested struct's own ToString, e.g.
        // "FileSystemItemChangedEventArgs(Path: x, FileSystemState: FileSystemItemState(Mapped:
        // True))".
        __sb.Append(FileSystemState);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
