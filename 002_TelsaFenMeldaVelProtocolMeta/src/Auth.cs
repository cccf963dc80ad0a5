/*
 * Defines the Thrift messages for sign-in: a request naming an account kind, a result holding a
 * numeric player id and two strings, and the enum of account kinds. Each struct class records
 * which properties were assigned in its Isset flags. Property setters raise those flags, Read
 * assigns properties (and so raises flags) as fields arrive, and Write emits only flagged fields.
 * Read and Write each bracket their work with the protocol's recursion-depth counter and lower it
 * in a finally block, even when reading or writing throws. Fields with unknown ids or unexpected
 * wire types are skipped, so a payload carrying extra or mistyped fields still reads.
 */
namespace TelsaFen.MeldaVel.Protocol.Auth
{

  /// <summary>A sign-in request.</summary>
  [System.SerializableAttribute()]
  public class AuthEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Defaults to 0, which is no AccountType member, until Type is assigned.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Auth.AccountType _type;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool type;
    }

    public AuthEntity() {
    }

    public TelsaFen.MeldaVel.Protocol.Auth.AccountType Type
    {
      get
      {
        return _type;
      }
      set
      {
        // Raising the flag here is what makes Write include field 1; any assignment counts, even
        // of an unnamed value such as 0.
        __isset.type = true;
        this._type = value;
      }
    }

    /// <summary>
    /// Public and mutable, so a caller can clear a flag to drop a field from Write without changing
    /// the stored value.
    /// </summary>
    public Isset __isset;

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          // The Stop marker ends the struct; every field before it is dispatched by its numeric
          // id.
          if (field.Type == Thrift.Protocol.TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              if (field.Type == Thrift.Protocol.TType.I32) {
                // The int is cast with no range check, so a received 7 becomes an AccountType that
                // names no member.
                Type = (TelsaFen.MeldaVel.Protocol.Auth.AccountType)iprot.ReadI32();
              } else { 
                // A field 1 sent with another wire type, such as a string, is consumed and
                // ignored, leaving Type and its flag unchanged.
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // ReadFieldEnd runs after both handled and skipped fields, keeping the protocol's field
          // framing balanced.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }
      finally
      {
        iprot.DecrementRecursionDepth();
      }
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("AuthEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // With the flag false, the struct goes out as the stop marker alone.
        if (__isset.type) {
          field.Name = "type";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Type);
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

  }

}
namespace TelsaFen.MeldaVel.Protocol.Auth
{

  /// <summary>A signed-in player's ids and keys.</summary>
  [System.SerializableAttribute()]
  public class AuthResultEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    private long _playerIndexId;
    private string _accessToken;
    private string _battleKey;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool playerIndexId;
      public bool accessToken;
      public bool battleKey;
    }

    public AuthResultEntity() {
    }

    public long PlayerIndexId
    {
      get
      {
        return _playerIndexId;
      }
      set
      {
        __isset.playerIndexId = true;
        this._playerIndexId = value;
      }
    }

    public string AccessToken
    {
      get
      {
        return _accessToken;
      }
      set
      {
        __isset.accessToken = true;
        this._accessToken = value;
      }
    }

    public string BattleKey
    {
      get
      {
        return _battleKey;
      }
      set
      {
        __isset.battleKey = true;
        this._battleKey = value;
      }
    }

    /// <summary>
    /// Same flag scheme as AuthEntity: Write checks these, and the setters and Read raise them.
    /// </summary>
    public Isset __isset;

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == Thrift.Protocol.TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              // Field 1 is accepted only as I64; a 32-bit value under id 1 is skipped, not
              // widened.
              if (field.Type == Thrift.Protocol.TType.I64) {
                PlayerIndexId = iprot.ReadI64();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.String) {
                AccessToken = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.String) {
                BattleKey = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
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

    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("AuthResultEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Only the flag gates this field, so an id explicitly set to 0 is still written.
        if (__isset.playerIndexId) {
          field.Name = "playerIndexId";
          field.Type = Thrift.Protocol.TType.I64;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(PlayerIndexId);
          oprot.WriteFieldEnd();
        }
        // Both the flag and a non-null value are required, so assigning null leaves the flag true
        // yet nothing is written for field 2.
        if (AccessToken != null && __isset.accessToken) {
          field.Name = "accessToken";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(AccessToken);
          oprot.WriteFieldEnd();
        }
        // Same null-and-flag rule as the access token, applied to field 3.
        if (BattleKey != null && __isset.battleKey) {
          field.Name = "battleKey";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(BattleKey);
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

  }

}
namespace TelsaFen.MeldaVel.Protocol.Auth
{

  /// <summary>The kind of account to sign in with.</summary>
  public enum AccountType
  {
    /// <summary>
    /// The only member; its value 1 is what travels as the I32 in AuthEntity field 1.
    /// </summary>
    APRIORI = 1,
  }

}
