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
  public partial class SSOParameters : TBase
  {
    /// <summary>
    /// Every field here is optional. A value counts as present only once its setter has run,
    /// because the setter also flips the matching __isset flag.
    /// </summary>
    private string _StartUrl;
    private string _SuccessPath;
    private string _TokenArgName;
    private string _ErrorPath;
    private string _ErrorArgName;
    private string _SsoNotSupportedClause;

    public string StartUrl
    {
      get
      {
        return _StartUrl;
      }
      set
      {
        // Assigning null still marks the field as set. Write and ToString then leave it out
        // anyway, since they check both the flag and the reference.
        __isset.StartUrl = true;
        this._StartUrl = value;
      }
    }

    public string SuccessPath
    {
      get
      {
        return _SuccessPath;
      }
      set
      {
        __isset.SuccessPath = true;
        this._SuccessPath = value;
      }
    }

    public string TokenArgName
    {
      get
      {
        return _TokenArgName;
      }
      set
      {
        __isset.TokenArgName = true;
        this._TokenArgName = value;
      }
    }

    public string ErrorPath
    {
      get
      {
        return _ErrorPath;
      }
      set
      {
        __isset.ErrorPath = true;
        this._ErrorPath = value;
      }
    }

    public string ErrorArgName
    {
      get
      {
        return _ErrorArgName;
      }
      set
      {
        __isset.ErrorArgName = true;
        this._ErrorArgName = value;
      }
    }

    public string SsoNotSupportedClause
    {
      get
      {
        return _SsoNotSupportedClause;
      }
      set
      {
        __isset.SsoNotSupportedClause = true;
        this._SsoNotSupportedClause = value;
      }
    }


    /// <summary>
    /// There is one flag per field, and all are false after construction. Read raises a flag only
    /// for a field it actually decoded with the expected wire type.
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
      public bool StartUrl;
      public bool SuccessPath;
      public bool TokenArgName;
      public bool ErrorPath;
      public bool ErrorArgName;
      public bool SsoNotSupportedClause;
    }
    public Isset __isset;

    public SSOParameters() {
    }

    /// <summary>
    /// Read merges into this instance. A field absent from the payload keeps its current value and
    /// flag, so a reused instance can mix old and new data.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // This call counts the struct against the protocol's nesting limit. The finally block undoes
      // it even when decoding throws, so a protocol reused afterwards still has a balanced depth.
      iprot.IncrementRecursionDepth();
      try
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          // A Stop marker ends the struct. Without this break the loop would read on into whatever
          // value follows.
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID)
          {
            case 1:
              // A field with a known ID but an unexpected wire type is consumed and dropped. The
              // property and its flag stay as they were.
              if (field.Type == TType.String) {
                StartUrl = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                SuccessPath = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                TokenArgName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.String) {
                ErrorPath = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.String) {
                ErrorArgName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.String) {
                SsoNotSupportedClause = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs are skipped rather than rejected, so a payload carrying extra fields
            // still decodes.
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

    /// <summary>
    /// The IDs and wire types written here must match the cases in Read. Peers match fields by ID,
    /// so renumbering one side alone breaks every exchange.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("SSOParameters");
        oprot.WriteStructBegin(struc);
        // This single TField is reused. Each block overwrites name, type and ID before
        // WriteFieldBegin, so no value leaks from one field into the next.
        TField field = new TField();
        if (StartUrl != null && __isset.StartUrl) {
          field.Name = "StartUrl";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(StartUrl);
          oprot.WriteFieldEnd();
        }
        if (SuccessPath != null && __isset.SuccessPath) {
          field.Name = "SuccessPath";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(SuccessPath);
          oprot.WriteFieldEnd();
        }
        if (TokenArgName != null && __isset.TokenArgName) {
          field.Name = "TokenArgName";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(TokenArgName);
          oprot.WriteFieldEnd();
        }
        if (ErrorPath != null && __isset.ErrorPath) {
          field.Name = "ErrorPath";
          field.Type = TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ErrorPath);
          oprot.WriteFieldEnd();
        }
        if (ErrorArgName != null && __isset.ErrorArgName) {
          field.Name = "ErrorArgName";
          field.Type = TType.String;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ErrorArgName);
          oprot.WriteFieldEnd();
        }
        if (SsoNotSupportedClause != null && __isset.SsoNotSupportedClause) {
          field.Name = "SsoNotSupportedClause";
          field.Type = TType.String;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(SsoNotSupportedClause);
          oprot.WriteFieldEnd();
        }
        // The Stop marker must come last, because the reader's loop ends only when it sees one.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// This lists exactly the fields Write would send, separated by ", ". An instance with nothing
    /// set yields "SSOParameters()".
    /// </summary>
    public override string ToString()
    {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SSOParameters(");
      bool __first = true;
      if (StartUrl != null && __isset.StartUrl) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StartUrl: ");
        __sb.Append(StartUrl);
      }
      if (SuccessPath != null && __isset.SuccessPath) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SuccessPath: ");
        __sb.Append(SuccessPath);
      }
      if (TokenArgName != null && __isset.TokenArgName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TokenArgName: ");
        __sb.Append(TokenArgName);
      }
      if (ErrorPath != null && __isset.ErrorPath) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ErrorPath: ");
        __sb.Append(ErrorPath);
      }
      if (ErrorArgName != null && __isset.ErrorArgName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ErrorArgName: ");
        __sb.Append(ErrorArgName);
      }
      if (SsoNotSupportedClause != null && __isset.SsoNotSupportedClause) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SsoNotSupportedClause: ");
        __sb.Append(SsoNotSupportedClause);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
