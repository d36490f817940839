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
  public partial class BrowseSyncpointDetails : TBase
  {
    /// <summary>
    /// Both fields are optional on the wire, and __isset records which ones were assigned, whether
    /// through the setters or by Read.
    /// </summary>
    private SyncPoint _Syncpoint;
    private string _PathDetails;

    public SyncPoint Syncpoint
    {
      get
      {
        return _Syncpoint;
      }
      set
      {
        // The flag is raised even when null is assigned. Write and ToString also test for null, so
        // a null value is left out rather than sent.
        __isset.Syncpoint = true;
        this._Syncpoint = value;
      }
    }

    public string PathDetails
    {
      get
      {
        return _PathDetails;
      }
      set
      {
        __isset.PathDetails = true;
        this._PathDetails = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Syncpoint;
      public bool PathDetails;
    }
    public Isset __isset;

    public BrowseSyncpointDetails() {
    }

    public void Read (TProtocol iprot)
    {
      // Depth is counted per nested struct so the protocol can refuse overly deep input. The
      // finally keeps the count balanced when a read throws.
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
              // If the ID matches but the wire type differs, the field is skipped, so the property
              // keeps its prior value and flag.
              if (field.Type == TType.Struct) {
                Syncpoint = new SyncPoint();
                Syncpoint.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                PathDetails = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs are skipped, so a peer may send fields this class does not declare.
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
        TStruct struc = new TStruct("BrowseSyncpointDetails");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Syncpoint != null && __isset.Syncpoint) {
          field.Name = "Syncpoint";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Syncpoint.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (PathDetails != null && __isset.PathDetails) {
          field.Name = "PathDetails";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(PathDetails);
          oprot.WriteFieldEnd();
        }
        // The stop marker ends the field list, and Read loops until it sees it.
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("BrowseSyncpointDetails(");
      bool __first = true;
      if (Syncpoint != null && __isset.Syncpoint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Syncpoint: ");
        __sb.Append(Syncpoint);
      }
      if (PathDetails != null && __isset.PathDetails) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PathDetails: ");
        __sb.Append(PathDetails);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
