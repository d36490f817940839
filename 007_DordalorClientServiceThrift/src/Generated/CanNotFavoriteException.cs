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
  public partial class CanNotFavoriteException : global::Thrift.TException, TBase
  {
    /// <summary>
    /// All three fields are optional. Write has no null test for Reason, but it does for Path and
    /// Rules.
    /// </summary>
    private CanNotFavoriteReason _Reason;
    private string _Path;
    private List<string> _Rules;

    public CanNotFavoriteReason Reason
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

    public List<string> Rules
    {
      get
      {
        return _Rules;
      }
      set
      {
        // The list reference is stored as given, so later changes made through it show up in the
        // next Write.
        __isset.Rules = true;
        this._Rules = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Reason;
      public bool Path;
      public bool Rules;
    }
    public Isset __isset;

    public CanNotFavoriteException() {
    }

    public void Read (TProtocol iprot)
    {
      // The depth count is raised here and restored in finally, even if a read below throws.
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
                Reason = (CanNotFavoriteReason)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                Path = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.List) {
                // A new list replaces any earlier Rules. An empty list on the wire yields an
                // empty, non-null list.
                Rules = new List<string>();
                {
                  TList _list1 = iprot.ReadListBegin();
                  // The element count comes from the list header, and each element is read as a
                  // string.
                  for(int _i2 = 0; _i2 < _list1.Count; ++_i2)
                  {
                    string _elem3;
                    _elem3 = iprot.ReadString();
                    Rules.Add(_elem3);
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
        TStruct struc = new TStruct("CanNotFavoriteException");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (__isset.Reason) {
          field.Name = "Reason";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Reason);
          oprot.WriteFieldEnd();
        }
        if (Path != null && __isset.Path) {
          field.Name = "Path";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Path);
          oprot.WriteFieldEnd();
        }
        // A null Rules is left out even if its flag is set, while an empty list is still written
        // with count 0.
        if (Rules != null && __isset.Rules) {
          field.Name = "Rules";
          field.Type = TType.List;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          {
            // The count is taken before iterating, so Rules must not change while it is written.
            oprot.WriteListBegin(new TList(TType.String, Rules.Count));
            foreach (string _iter4 in Rules)
            {
              oprot.WriteString(_iter4);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("CanNotFavoriteException(");
      bool __first = true;
      if (__isset.Reason) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Reason: ");
        __sb.Append(Reason);
      }
      if (Path != null && __isset.Path) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Path: ");
        __sb.Append(Path);
      }
      if (Rules != null && __isset.Rules) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Rules: ");
        // Append on a List prints its type name, not the rules it holds.
        __sb.Append(Rules);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
