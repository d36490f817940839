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
  public partial class CanViewParticipantsMessage : TBase
  {
    private CanViewParticipantsResult _Result;
    private List<Participant> _Participants;

    public CanViewParticipantsResult Result
    {
      get
      {
        return _Result;
      }
      set
      {
        __isset.Result = true;
        this._Result = value;
      }
    }

    public List<Participant> Participants
    {
      get
      {
        return _Participants;
      }
      set
      {
        // Any assignment marks the field present, including null; Write and ToString still skip a
        // null list.
        __isset.Participants = true;
        this._Participants = value;
      }
    }


    /// <summary>
    /// Records which fields were assigned, so Write and ToString can tell an omitted field from one
    /// that holds its default value.
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
      public bool Result;
      public bool Participants;
    }
    public Isset __isset;

    public CanViewParticipantsMessage() {
    }

    /// <summary>
    /// Reads fields in any order until the Stop marker. Unknown IDs and fields with an unexpected
    /// wire type are skipped, so a peer with a newer definition can still be read. A repeated ID
    /// overwrites the earlier value.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Paired with the decrement in finally so the protocol's depth count stays balanced even
      // when a nested read throws.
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
                // The cast does not check the number, so a value not declared in
                // CanViewParticipantsResult is kept as is rather than rejected.
                Result = (CanViewParticipantsResult)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.List) {
                // A fresh list replaces any earlier one; a count of zero leaves an empty list that
                // is still marked present.
                Participants = new List<Participant>();
                {
                  TList _list1 = iprot.ReadListBegin();
                  for(int _i2 = 0; _i2 < _list1.Count; ++_i2)
                  {
                    Participant _elem3;
                    _elem3 = new Participant();
                    _elem3.Read(iprot);
                    Participants.Add(_elem3);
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
        TStruct struc = new TStruct("CanViewParticipantsMessage");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written whenever assigned, even as zero. If never assigned it is omitted, and a reader
        // then sees the enum's zero value with its flag false.
        if (__isset.Result) {
          field.Name = "Result";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Result);
          oprot.WriteFieldEnd();
        }
        if (Participants != null && __isset.Participants) {
          field.Name = "Participants";
          field.Type = TType.List;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new TList(TType.Struct, Participants.Count));
            foreach (Participant _iter4 in Participants)
            {
              _iter4.Write(oprot);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("CanViewParticipantsMessage(");
      bool __first = true;
      if (__isset.Result) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Result: ");
        __sb.Append(Result);
      }
      if (Participants != null && __isset.Participants) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Participants: ");
        __sb.Append(Participants);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
