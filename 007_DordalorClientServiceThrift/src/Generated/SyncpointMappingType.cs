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
  public partial class SyncpointMappingType : TBase
  {
    /// <summary>
    /// Both default to false, so only __isset can tell "sent as false" apart from "never sent".
    /// </summary>
    private bool _Local;
    private bool _DordalorDrive;

    public bool Local
    {
      get
      {
        return _Local;
      }
      set
      {
        // The flag is set even when the value is false, so Write still puts that false on the
        // wire.
        __isset.Local = true;
        this._Local = value;
      }
    }

    public bool DordalorDrive
    {
      get
      {
        return _DordalorDrive;
      }
      set
      {
        __isset.DordalorDrive = true;
        this._DordalorDrive = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Local;
      public bool DordalorDrive;
    }
    public Isset __isset;

    public SyncpointMappingType() {
    }

    public void Read (TProtocol iprot)
    {
      // Paired with the decrement in finally so the depth count stays balanced even when a read
      // throws.
      iprot.IncrementRecursionDepth();
      try
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          // The Stop marker ends the struct; fields before it may arrive in any order.
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID)
          {
            case 1:
              // A known ID with the wrong wire type is skipped, which leaves the property and its
              // flag unset.
              if (field.Type == TType.Bool) {
                Local = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Bool) {
                DordalorDrive = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs are skipped so that data carrying extra fields still parses.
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
        TStruct struc = new TStruct("SyncpointMappingType");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A field whose flag is unset is left off the wire, so a reader sees it as absent, not as
        // false.
        if (__isset.Local) {
          field.Name = "Local";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Local);
          oprot.WriteFieldEnd();
        }
        if (__isset.DordalorDrive) {
          field.Name = "DordalorDrive";
          field.Type = TType.Bool;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(DordalorDrive);
          oprot.WriteFieldEnd();
        }
        // The stop marker is always written, because Read depends on it to leave its loop.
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SyncpointMappingType(");
      bool __first = true;
      if (__isset.Local) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Local: ");
        __sb.Append(Local);
      }
      if (__isset.DordalorDrive) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DordalorDrive: ");
        __sb.Append(DordalorDrive);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
