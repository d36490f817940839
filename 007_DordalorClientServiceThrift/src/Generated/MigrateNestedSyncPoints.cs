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
  public partial class MigrateNestedSyncPoints : TBase
  {
    /// <summary>
    /// An optional list of NestedSyncPointInfo at ID 1 and an optional string at ID 2.
    /// </summary>
    private List<NestedSyncPointInfo> _NestedSyncPoints;
    private string _NestingCSV;

    public List<NestedSyncPointInfo> NestedSyncPoints
    {
      get
      {
        return _NestedSyncPoints;
      }
      set
      {
        __isset.NestedSyncPoints = true;
        this._NestedSyncPoints = value;
      }
    }

    public string NestingCSV
    {
      get
      {
        return _NestingCSV;
      }
      set
      {
        __isset.NestingCSV = true;
        this._NestingCSV = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool NestedSyncPoints;
      public bool NestingCSV;
    }
    public Isset __isset;

    public MigrateNestedSyncPoints() {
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
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.List) {
                // A count of 0 gives an empty, non-null list, which Write sends back as an empty
                // list, so empty and absent stay distinct.
                NestedSyncPoints = new List<NestedSyncPointInfo>();
                {
                  TList _list1 = iprot.ReadListBegin();
                  // The loop runs for the count taken from the wire. Each element gets a fresh
                  // NestedSyncPointInfo, whose Read nests one recursion level deeper.
                  for(int _i2 = 0; _i2 < _list1.Count; ++_i2)
                  {
                    NestedSyncPointInfo _elem3;
                    _elem3 = new NestedSyncPointInfo();
                    _elem3.Read(iprot);
                    NestedSyncPoints.Add(_elem3);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                // Kept as an opaque string; nothing here parses its contents.
                NestingCSV = iprot.ReadString();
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
        TStruct struc = new TStruct("MigrateNestedSyncPoints");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (NestedSyncPoints != null && __isset.NestedSyncPoints) {
          field.Name = "NestedSyncPoints";
          field.Type = TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // The count is taken once before iterating, so the list must not change while Write
            // runs, and every element must be non-null.
            oprot.WriteListBegin(new TList(TType.Struct, NestedSyncPoints.Count));
            foreach (NestedSyncPointInfo _iter4 in NestedSyncPoints)
            {
              _iter4.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        if (NestingCSV != null && __isset.NestingCSV) {
          field.Name = "NestingCSV";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(NestingCSV);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("MigrateNestedSyncPoints(");
      bool __first = true;
      if (NestedSyncPoints != null && __isset.NestedSyncPoints) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NestedSyncPoints: ");
        // Prints the list's type name, not its elements.
        __sb.Append(NestedSyncPoints);
      }
      if (NestingCSV != null && __isset.NestingCSV) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NestingCSV: ");
        __sb.Append(NestingCSV);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
