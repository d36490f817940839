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
  public partial class OriginalPermission : TBase
  {
    /// <summary>
    /// ParentFolderId is a NullableI64 struct rather than a plain long. The field can therefore be
    /// absent, present but empty, or present with a number.
    /// </summary>
    private SharingPermission _Permission;
    private NullableI64 _ParentFolderId;
    private string _ParentFolderPath;

    public SharingPermission Permission
    {
      get
      {
        return _Permission;
      }
      set
      {
        __isset.Permission = true;
        this._Permission = value;
      }
    }

    public NullableI64 ParentFolderId
    {
      get
      {
        return _ParentFolderId;
      }
      set
      {
        __isset.ParentFolderId = true;
        this._ParentFolderId = value;
      }
    }

    public string ParentFolderPath
    {
      get
      {
        return _ParentFolderPath;
      }
      set
      {
        __isset.ParentFolderPath = true;
        this._ParentFolderPath = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Permission;
      public bool ParentFolderId;
      public bool ParentFolderPath;
    }
    public Isset __isset;

    public OriginalPermission() {
    }

    public void Read (TProtocol iprot)
    {
      // Depth is incremented here and decremented in finally, so nested reads such as
      // ParentFolderId count toward the same limit.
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
          // Field IDs are 1 for Permission, 2 for ParentFolderId and 3 for ParentFolderPath. They
          // must agree with Write, and fields are matched by ID, not by order.
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.I32) {
                // The i32 is cast to SharingPermission without a range check, so a value with no
                // defined member is kept unchanged.
                Permission = (SharingPermission)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                // A fresh NullableI64 is created and then filled by its own Read. If the field is
                // missing, ParentFolderId stays null.
                ParentFolderId = new NullableI64();
                ParentFolderId.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                ParentFolderPath = iprot.ReadString();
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
        TStruct struc = new TStruct("OriginalPermission");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Permission is an enum and never null, so only the flag decides whether it is sent. If it
        // is unset, the reader keeps the enum value numbered 0.
        if (__isset.Permission) {
          field.Name = "Permission";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Permission);
          oprot.WriteFieldEnd();
        }
        // Both the null check and the flag are needed, because assigning null through the setter
        // also sets the flag.
        if (ParentFolderId != null && __isset.ParentFolderId) {
          field.Name = "ParentFolderId";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          ParentFolderId.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // A null ParentFolderPath is left off the wire even when its flag is set. The reader then
        // sees it as unset.
        if (ParentFolderPath != null && __isset.ParentFolderPath) {
          field.Name = "ParentFolderPath";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ParentFolderPath);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("OriginalPermission(");
      bool __first = true;
      if (__isset.Permission) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Permission: ");
        __sb.Append(Permission);
      }
      if (ParentFolderId != null && __isset.ParentFolderId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ParentFolderId: ");
        // This appends the wrapper's own text, for example "ParentFolderId: NullableI64(Value:
        // 42)". An empty wrapper shows as "NullableI64()".
        __sb.Append(ParentFolderId);
      }
      if (ParentFolderPath != null && __isset.ParentFolderPath) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ParentFolderPath: ");
        __sb.Append(ParentFolderPath);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
