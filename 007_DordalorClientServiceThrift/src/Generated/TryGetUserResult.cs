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
  public partial class TryGetUserResult : TBase
  {
    /// <summary>
    /// A false Result that was sent and a Result that was never set both read as false. Only
    /// __isset.Result separates them.
    /// </summary>
    private bool _Result;
    private User _User;

    public bool Result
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

    public User User
    {
      get
      {
        return _User;
      }
      // Only this setter sets __isset.User. Assigning _User directly leaves the field out of Write
      // and ToString.
      set
      {
        __isset.User = true;
        this._User = value;
      }
    }


    [System.Serializable]
    public struct Isset
    {
      public bool Result;
      public bool User;
    }
    public Isset __isset;

    public TryGetUserResult() {
    }

    public void Read (TProtocol iprot)
    {
      // This nests with User.Read's own increment. Each level undoes its step in finally, even
      // when an exception is thrown.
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
          // Matching is by ID. A wire type other than the expected one is skipped, not converted.
          // A duplicate ID lets the last value win.
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.Bool) {
                Result = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                // Each occurrence gets a new User object, replacing any earlier one.
                User = new User();
                User.Read(iprot);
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
        TStruct struc = new TStruct("TryGetUserResult");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (__isset.Result) {
          field.Name = "Result";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Result);
          oprot.WriteFieldEnd();
        }
        // A null User with its flag set is silently left out, not written as empty.
        if (User != null && __isset.User) {
          field.Name = "User";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          User.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // The stop field is what ends the reader's while loop.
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("TryGetUserResult(");
      bool __first = true;
      if (__isset.Result) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Result: ");
        __sb.Append(Result);
      }
      if (User != null && __isset.User) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("User: ");
        __sb.Append(User);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
