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
  public partial class SyncPointCapabilities : TBase
  {
    /// <summary>
    /// Backing fields keep their defaults (false, null) until a setter runs. The matching __isset
    /// flag, not the value, decides whether a field is sent.
    /// </summary>
    private bool _ConfirmDownload;
    private SyncpointMappingType _MappingType;
    private bool _MovesEnabled;
    private bool _RenamesEnabled;
    private bool _FileLockingEnabled;
    private bool _IsESLEnabled;

    public bool ConfirmDownload
    {
      get
      {
        return _ConfirmDownload;
      }
      set
      {
        // The flag is set even for false, so an explicit false is written, while a field never
        // assigned is left off the wire.
        __isset.ConfirmDownload = true;
        this._ConfirmDownload = value;
      }
    }

    public SyncpointMappingType MappingType
    {
      get
      {
        return _MappingType;
      }
      set
      {
        __isset.MappingType = true;
        this._MappingType = value;
      }
    }

    public bool MovesEnabled
    {
      get
      {
        return _MovesEnabled;
      }
      set
      {
        __isset.MovesEnabled = true;
        this._MovesEnabled = value;
      }
    }

    public bool RenamesEnabled
    {
      get
      {
        return _RenamesEnabled;
      }
      set
      {
        __isset.RenamesEnabled = true;
        this._RenamesEnabled = value;
      }
    }

    public bool FileLockingEnabled
    {
      get
      {
        return _FileLockingEnabled;
      }
      set
      {
        __isset.FileLockingEnabled = true;
        this._FileLockingEnabled = value;
      }
    }

    public bool IsESLEnabled
    {
      get
      {
        return _IsESLEnabled;
      }
      set
      {
        __isset.IsESLEnabled = true;
        this._IsESLEnabled = value;
      }
    }


    /// <summary>
    /// There is one flag per field. Write and ToString check these flags, so clearing one drops
    /// that field from output without changing its value.
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
      public bool ConfirmDownload;
      public bool MappingType;
      public bool MovesEnabled;
      public bool RenamesEnabled;
      public bool FileLockingEnabled;
      public bool IsESLEnabled;
    }
    public Isset __isset;

    public SyncPointCapabilities() {
    }

    /// <summary>
    /// Reads fields in any order until the Stop marker. Nothing is reset first, so fields absent
    /// from the input keep their previous values and flags.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Paired with the decrement in finally, so the depth counter stays balanced even when a
      // nested read throws.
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
          // Field IDs are the wire contract. Renumbering them breaks compatibility with peers
          // built from the same IDL.
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.Bool) {
                ConfirmDownload = iprot.ReadBool();
              } else { 
                // A known ID arriving with an unexpected wire type is skipped, leaving the field
                // unset instead of failing the whole read.
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                // A fresh instance replaces any earlier one, so nested data is never merged into
                // an existing object.
                MappingType = new SyncpointMappingType();
                MappingType.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Bool) {
                MovesEnabled = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.Bool) {
                RenamesEnabled = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.Bool) {
                FileLockingEnabled = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.Bool) {
                IsESLEnabled = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs are skipped, so a sender with extra fields can still be read.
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
        TStruct struc = new TStruct("SyncPointCapabilities");
        oprot.WriteStructBegin(struc);
        // One TField is reused; each block overwrites Name, Type and ID before writing.
        TField field = new TField();
        if (__isset.ConfirmDownload) {
          field.Name = "ConfirmDownload";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(ConfirmDownload);
          oprot.WriteFieldEnd();
        }
        // Assigning null still sets the flag, so both checks are needed to avoid calling Write on
        // null.
        if (MappingType != null && __isset.MappingType) {
          field.Name = "MappingType";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          MappingType.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.MovesEnabled) {
          field.Name = "MovesEnabled";
          field.Type = TType.Bool;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(MovesEnabled);
          oprot.WriteFieldEnd();
        }
        if (__isset.RenamesEnabled) {
          field.Name = "RenamesEnabled";
          field.Type = TType.Bool;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(RenamesEnabled);
          oprot.WriteFieldEnd();
        }
        if (__isset.FileLockingEnabled) {
          field.Name = "FileLockingEnabled";
          field.Type = TType.Bool;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(FileLockingEnabled);
          oprot.WriteFieldEnd();
        }
        if (__isset.IsESLEnabled) {
          field.Name = "IsESLEnabled";
          field.Type = TType.Bool;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsESLEnabled);
          oprot.WriteFieldEnd();
        }
        // The Stop marker is what ends the reader's loop; without it Read keeps consuming input.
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SyncPointCapabilities(");
      bool __first = true;
      // Unset fields are omitted; with none set the result is "SyncPointCapabilities()".
      if (__isset.ConfirmDownload) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ConfirmDownload: ");
        __sb.Append(ConfirmDownload);
      }
      if (MappingType != null && __isset.MappingType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MappingType: ");
        __sb.Append(MappingType);
      }
      if (__isset.MovesEnabled) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MovesEnabled: ");
        __sb.Append(MovesEnabled);
      }
      if (__isset.RenamesEnabled) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RenamesEnabled: ");
        __sb.Append(RenamesEnabled);
      }
      if (__isset.FileLockingEnabled) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FileLockingEnabled: ");
        __sb.Append(FileLockingEnabled);
      }
      if (__isset.IsESLEnabled) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsESLEnabled: ");
        __sb.Append(IsESLEnabled);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
