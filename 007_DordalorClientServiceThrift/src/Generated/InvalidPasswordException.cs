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
  public partial class InvalidPasswordException : global::Thrift.TException, TBase
  {


    /// <summary>
    /// Carries no fields. It derives from TException so it can be thrown, and implements TBase so
    /// it can cross the wire as an empty struct.
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
    }
    public Isset __isset;

    public InvalidPasswordException() {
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
            default: 
              // Every incoming field is skipped, so input that carries extra fields is still read
              // without error.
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
        TStruct struc = new TStruct("InvalidPasswordException");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Only the Stop marker is written.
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("InvalidPasswordException(");
      bool __first = true;
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
