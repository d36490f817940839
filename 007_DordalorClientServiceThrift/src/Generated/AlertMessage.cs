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
  public partial class AlertMessage : TBase
  {
    /// <summary>
    /// Each setter marks its flag in __isset, and Write emits only flagged fields, so a field never
    /// assigned is left off the wire.
    /// </summary>
    private AlertPriority _Priority;
    private AlertType _Type;
    private string _Path;
    private string _Message;
    private string _Title;
    private List<string> _Arguments;

    public AlertPriority Priority
    {
      get
      {
        return _Priority;
      }
      set
      {
        // Assigning even the zero enum value sets the flag, so Write then sends it; an explicit
        // zero differs from an absent field.
        __isset.Priority = true;
        this._Priority = value;
      }
    }

    public AlertType Type
    {
      get
      {
        return _Type;
      }
      set
      {
        __isset.Type = true;
        this._Type = value;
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

    public string Message
    {
      get
      {
        return _Message;
      }
      set
      {
        __isset.Message = true;
        this._Message = value;
      }
    }

    public string Title
    {
      get
      {
        return _Title;
      }
      set
      {
        __isset.Title = true;
        this._Title = value;
      }
    }

    public List<string> Arguments
    {
      get
      {
        return _Arguments;
      }
      set
      {
        __isset.Arguments = true;
        this._Arguments = value;
      }
    }


    /// <summary>
    /// Clearing a flag by hand drops that field from Write and ToString while its stored value
    /// stays.
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
      public bool Priority;
      public bool Type;
      public bool Path;
      public bool Message;
      public bool Title;
      public bool Arguments;
    }
    public Isset __isset;

    public AlertMessage() {
    }

    /// <summary>
    /// Read only assigns fields that arrive, so on a reused instance any field absent from the
    /// stream keeps its earlier value and flag.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Lowered again in finally, so the depth stays balanced when the protocol throws mid-struct.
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
                // The cast accepts any 32-bit value, including ones AlertPriority does not define;
                // no range check happens here.
                Priority = (AlertPriority)iprot.ReadI32();
              } else { 
                // A known ID with an unexpected wire type is skipped rather than rejected, leaving
                // the property and its flag untouched.
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Type = (AlertType)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                Path = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.String) {
                Message = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.String) {
                Title = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.List) {
                // A fresh list replaces any earlier one, so a repeated field 6 keeps only the last
                // list read.
                Arguments = new List<string>();
                {
                  TList _list1 = iprot.ReadListBegin();
                  // The element count comes from the list header, and every element is read as a
                  // string without checking the header's element type.
                  for(int _i2 = 0; _i2 < _list1.Count; ++_i2)
                  {
                    string _elem3;
                    _elem3 = iprot.ReadString();
                    Arguments.Add(_elem3);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs are skipped so senders with extra fields can still be read.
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
        TStruct struc = new TStruct("AlertMessage");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (__isset.Priority) {
          field.Name = "Priority";
          field.Type = TType.I32;
          // These IDs must match the case labels in Read, which picks the property by ID, not by
          // name.
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Priority);
          oprot.WriteFieldEnd();
        }
        if (__isset.Type) {
          field.Name = "Type";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Type);
          oprot.WriteFieldEnd();
        }
        // Reference fields need both a non-null value and the flag; a property set to null stays
        // flagged but is not written.
        if (Path != null && __isset.Path) {
          field.Name = "Path";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Path);
          oprot.WriteFieldEnd();
        }
        if (Message != null && __isset.Message) {
          field.Name = "Message";
          field.Type = TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Message);
          oprot.WriteFieldEnd();
        }
        if (Title != null && __isset.Title) {
          field.Name = "Title";
          field.Type = TType.String;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Title);
          oprot.WriteFieldEnd();
        }
        if (Arguments != null && __isset.Arguments) {
          field.Name = "Arguments";
          field.Type = TType.List;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new TList(TType.String, Arguments.Count));
            foreach (string _iter4 in Arguments)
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("AlertMessage(");
      bool __first = true;
      if (__isset.Priority) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Priority: ");
        __sb.Append(Priority);
      }
      if (__isset.Type) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Type: ");
        __sb.Append(Type);
      }
      if (Path != null && __isset.Path) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Path: ");
        __sb.Append(Path);
      }
      if (Message != null && __isset.Message) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Message: ");
        __sb.Append(Message);
      }
      if (Title != null && __isset.Title) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Title: ");
        __sb.Append(Title);
      }
      if (Arguments != null && __isset.Arguments) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Arguments: ");
        __sb.Append(Arguments);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
