/*
 * Holds one user entry, as used by Participant for both its User and Inviter fields, and converts
 * it to and from the Thrift wire format. Setters mark presence flags in __isset. Read assigns
 * decoded values through those setters, and Write and ToString include only flagged fields (and,
 * for reference types, only non-null ones). Field IDs 1 through 6 in Read must match the IDs
 * written in Write for a round trip to work.
 */
namespace Dordalor.Client.Service.Thrift.Generated
{
  [System.Serializable]
  public class ParticipantUser : global::Thrift.Protocol.TBase
  {
    /// <summary>
    /// One presence flag per property. All flags start false and this class's code never resets
    /// them.
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
      public bool Id;
      public bool EmailAddress;
      public bool FirstName;
      public bool LastName;
      public bool Status;
      public bool OriginalRolId;
    }

    #region Fields

    private byte[] _Id;
    /// <summary>
    /// The setter stores the array reference itself. The caller and this object share the same
    /// array, so later changes to the array show up in what Write sends.
    /// </summary>
    public byte[] Id
    {
      get
      {
        return _Id;
      }
      set
      {
        __isset.Id = true;
        this._Id = value;
      }
    }

    private string _EmailAddress;
    public string EmailAddress
    {
      get
      {
        return _EmailAddress;
      }
      set
      {
        __isset.EmailAddress = true;
        this._EmailAddress = value;
      }
    }

    private string _FirstName;
    public string FirstName
    {
      get
      {
        return _FirstName;
      }
      set
      {
        __isset.FirstName = true;
        this._FirstName = value;
      }
    }

    private string _LastName;
    public string LastName
    {
      get
      {
        return _LastName;
      }
      set
      {
        __isset.LastName = true;
        this._LastName = value;
      }
    }

    private AccountStatus _Status;
    /// <summary>
    /// This is a value type, so presence depends only on the flag. An unset Status is omitted from
    /// the output rather than written as its default.
    /// </summary>
    public AccountStatus Status
    {
      get
      {
        return _Status;
      }
      set
      {
        __isset.Status = true;
        this._Status = value;
      }
    }

    /// <summary>
    /// Decoded as a nested struct and written only when it is both flagged and non-null.
    /// </summary>
    private NullableI64 _OriginalRolId;
    /// <summary>
    /// Link to OriginalRoleId of that user (if applicabele)
    /// </summary>
    public NullableI64 OriginalRolId
    {
      get
      {
        return _OriginalRolId;
      }
      set
      {
        __isset.OriginalRolId = true;
        this._OriginalRolId = value;
      }
    }


    public Isset __isset;

    #endregion

    /// <summary>
    /// Reads fields until Stop, assigning each known field through its setter. Absent fields keep
    /// their prior values and flags because the object is not cleared first.
    /// </summary>
    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      iprot.IncrementRecursionDepth();
      try
      {
        global::Thrift.Protocol.TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == global::Thrift.Protocol.TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              // Thrift marks binary data with the String wire type, so the type check uses String
              // while the value is read as raw bytes.
              if (field.Type == global::Thrift.Protocol.TType.String) {
                Id = iprot.ReadBinary();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            case 2:
              if (field.Type == global::Thrift.Protocol.TType.String) {
                EmailAddress = iprot.ReadString();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            case 3:
              if (field.Type == global::Thrift.Protocol.TType.String) {
                FirstName = iprot.ReadString();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            case 4:
              if (field.Type == global::Thrift.Protocol.TType.String) {
                LastName = iprot.ReadString();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            case 5:
              if (field.Type == global::Thrift.Protocol.TType.I32) {
                // The enum cast does not validate, so an unknown number is kept as a raw
                // AccountStatus value.
                Status = (AccountStatus)iprot.ReadI32();
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            case 6:
              if (field.Type == global::Thrift.Protocol.TType.Struct) {
                // A new instance is created for each read and replaces any earlier object.
                OriginalRolId = new NullableI64();
                OriginalRolId.Read(iprot);
              } else { 
                global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
              }
              break;
            // Unknown IDs are skipped so that newer senders can add fields without breaking this
            // reader.
            default: 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot,field.Type);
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
    /// Writes flagged fields in ID order between the struct begin and the Stop marker. The depth
    /// counter is balanced in finally, as in Read.
    /// </summary>
    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ParticipantUser");
        oprot.WriteStructBegin(struc);
        global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
        // Id goes out as binary under the String wire type, which matches the ReadBinary branch in
        // Read.
        if (Id != null && __isset.Id) {
          field.Name = "Id";
          field.Type = global::Thrift.Protocol.TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(Id);
          oprot.WriteFieldEnd();
        }
        if (EmailAddress != null && __isset.EmailAddress) {
          field.Name = "EmailAddress";
          field.Type = global::Thrift.Protocol.TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(EmailAddress);
          oprot.WriteFieldEnd();
        }
        if (FirstName != null && __isset.FirstName) {
          field.Name = "FirstName";
          field.Type = global::Thrift.Protocol.TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(FirstName);
          oprot.WriteFieldEnd();
        }
        if (LastName != null && __isset.LastName) {
          field.Name = "LastName";
          field.Type = global::Thrift.Protocol.TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(LastName);
          oprot.WriteFieldEnd();
        }
        // The flag alone controls whether Status is written, and the enum is written as its
        // underlying int.
        if (__isset.Status) {
          field.Name = "Status";
          field.Type = global::Thrift.Protocol.TType.I32;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Status);
          oprot.WriteFieldEnd();
        }
        if (OriginalRolId != null && __isset.OriginalRolId) {
          field.Name = "OriginalRolId";
          field.Type = global::Thrift.Protocol.TType.Struct;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          OriginalRolId.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // The Stop marker ends the field loop in Read on the receiving side.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Lists the same fields that Write would emit, comma-separated. For example, with only
    /// FirstName and Status set, the result is "ParticipantUser(FirstName: ..., Status: ...)".
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("ParticipantUser(");
      bool __first = true;
      if (Id != null && __isset.Id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (EmailAddress != null && __isset.EmailAddress) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EmailAddress: ");
        __sb.Append(EmailAddress);
      }
      if (FirstName != null && __isset.FirstName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FirstName: ");
        __sb.Append(FirstName);
      }
      if (LastName != null && __isset.LastName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LastName: ");
        __sb.Append(LastName);
      }
      if (__isset.Status) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Status: ");
        __sb.Append(Status);
      }
      if (OriginalRolId != null && __isset.OriginalRolId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OriginalRolId: ");
        __sb.Append(OriginalRolId== null ? "<null>" : OriginalRolId.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
