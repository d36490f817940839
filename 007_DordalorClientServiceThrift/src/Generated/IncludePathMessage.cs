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
  public partial class IncludePathMessage : TBase
  {
    /// <summary>
    /// Three optional fields with wire IDs 1 to 3. The IDs, not the names, identify fields on the
    /// wire, so renumbering breaks peers but renaming does not.
    /// </summary>
    private string _Path;
    private List<Exclusion> _ExclusionsToRemove;
    private List<Exclusion> _RemainingExclusions;

    public string Path
    {
      get
      {
        return _Path;
      }
      set
      {
        // Any assignment marks the field set, even null. Write still omits a null value, so
        // set-to-null and never-set serialize the same way.
        __isset.Path = true;
        this._Path = value;
      }
    }

    public List<Exclusion> ExclusionsToRemove
    {
      get
      {
        return _ExclusionsToRemove;
      }
      set
      {
        __isset.ExclusionsToRemove = true;
        this._ExclusionsToRemove = value;
      }
    }

    public List<Exclusion> RemainingExclusions
    {
      get
      {
        return _RemainingExclusions;
      }
      set
      {
        __isset.RemainingExclusions = true;
        this._RemainingExclusions = value;
      }
    }


    /// <summary>
    /// Records which fields were assigned or read. Clearing a flag hides the field from Write and
    /// ToString but leaves the value in place.
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
      public bool Path;
      public bool ExclusionsToRemove;
      public bool RemainingExclusions;
    }
    public Isset __isset;

    public IncludePathMessage() {
    }

    public void Read (TProtocol iprot)
    {
      // Depth rises for each nested struct and falls in finally, so a Read that throws still
      // leaves the protocol's count balanced.
      iprot.IncrementRecursionDepth();
      try
      {
        TField field;
        iprot.ReadStructBegin();
        // Fields may arrive in any order, and the loop ends only at the Stop marker that Write
        // emits last. Fields absent from the input keep whatever value this instance already held.
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.String) {
                Path = iprot.ReadString();
              } else { 
                // A known ID with an unexpected type is skipped rather than treated as an error,
                // just like an unknown ID.
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.List) {
                // A fresh list replaces any earlier one, so if ID 2 is repeated only its last
                // occurrence is kept. A count of 0 gives an empty, non-null list, which Write
                // sends again.
                ExclusionsToRemove = new List<Exclusion>();
                {
                  TList _list1 = iprot.ReadListBegin();
                  for(int _i2 = 0; _i2 < _list1.Count; ++_i2)
                  {
                    Exclusion _elem3;
                    _elem3 = new Exclusion();
                    _elem3.Read(iprot);
                    ExclusionsToRemove.Add(_elem3);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.List) {
                RemainingExclusions = new List<Exclusion>();
                {
                  TList _list4 = iprot.ReadListBegin();
                  for(int _i5 = 0; _i5 < _list4.Count; ++_i5)
                  {
                    Exclusion _elem6;
                    _elem6 = new Exclusion();
                    _elem6.Read(iprot);
                    RemainingExclusions.Add(_elem6);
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
        TStruct struc = new TStruct("IncludePathMessage");
        oprot.WriteStructBegin(struc);
        // One TField is reused, and each block sets Name, Type and ID before writing.
        TField field = new TField();
        if (Path != null && __isset.Path) {
          field.Name = "Path";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Path);
          oprot.WriteFieldEnd();
        }
        if (ExclusionsToRemove != null && __isset.ExclusionsToRemove) {
          field.Name = "ExclusionsToRemove";
          field.Type = TType.List;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          {
            // The element type is declared as Struct with the list's current count, so the list
            // must not change while it is written and its elements must be non-null.
            oprot.WriteListBegin(new TList(TType.Struct, ExclusionsToRemove.Count));
            foreach (Exclusion _iter7 in ExclusionsToRemove)
            {
              _iter7.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        if (RemainingExclusions != null && __isset.RemainingExclusions) {
          field.Name = "RemainingExclusions";
          field.Type = TType.List;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new TList(TType.Struct, RemainingExclusions.Count));
            foreach (Exclusion _iter8 in RemainingExclusions)
            {
              _iter8.Write(oprot);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("IncludePathMessage(");
      bool __first = true;
      if (Path != null && __isset.Path) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Path: ");
        __sb.Append(Path);
      }
      if (ExclusionsToRemove != null && __isset.ExclusionsToRemove) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ExclusionsToRemove: ");
        // Append(object) uses List<T>.ToString, which gives the type name, not the items.
        __sb.Append(ExclusionsToRemove);
      }
      if (RemainingExclusions != null && __isset.RemainingExclusions) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RemainingExclusions: ");
        __sb.Append(RemainingExclusions);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
