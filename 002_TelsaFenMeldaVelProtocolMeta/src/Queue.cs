/*
 * Defines the wire structs and enums for the battle queue: a join request (EnqueueEntity), the
 * queue's answer (PassEntity) and each matched player (QueuePlayerEntity), which PassEntity holds
 * in a string-keyed map. Every property setter raises a flag in the type's __isset struct. Write
 * emits only the fields whose flag is up, and for reference fields only when the value is also
 * non-null. Read walks incoming fields by ID in whatever order they arrive until a Stop field, and
 * skips unknown IDs or wrong wire types. Nested structs are read and written by calling their own
 * Read and Write on the same protocol.
 */
namespace TelsaFen.MeldaVel.Protocol.Queue
{

  /// <summary>The battle queue's answer: its result and, once matched, the arena and the players by battle tag.</summary>
  [System.SerializableAttribute()]
  public class PassEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Read builds a new dictionary for each map field it meets, so a second field 1 in one message
    /// replaces the first map instead of merging into it.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, TelsaFen.MeldaVel.Protocol.Queue.QueuePlayerEntity> _players;
    private string _battleTag;
    private string _arenaId;
    /// <summary>
    /// A value field can't tell unset from zero by its value alone; __isset.leagueRankId is what
    /// tells them apart, both here and in Write.
    /// </summary>
    private int _leagueRankId;
    /// <summary>
    /// Read casts the wire int straight to the enum with no range check, so an int outside 1..4
    /// yields an unnamed QueueResultType value. An unset result is 0, which is not a named member.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Queue.QueueResultType _result;
    private TelsaFen.MeldaVel.Protocol.ErrorEntity _error;

    /// <summary>
    /// Holds one flag per field. The setters raise the flags, including the setters Read calls, and
    /// Write consults them.
    /// </summary>
    [System.SerializableAttribute()]
    public struct Isset {
      public bool players;
      public bool battleTag;
      public bool arenaId;
      public bool leagueRankId;
      public bool result;
      public bool error;
    }

    public PassEntity() {
    }

    public System.Collections.Generic.Dictionary<string, TelsaFen.MeldaVel.Protocol.Queue.QueuePlayerEntity> Players
    {
      get
      {
        return _players;
      }
      set
      {
        // The flag is raised even when value is null; Write's null check still keeps a null map
        // off the wire.
        __isset.players = true;
        this._players = value;
      }
    }

    public string BattleTag
    {
      get
      {
        return _battleTag;
      }
      set
      {
        __isset.battleTag = true;
        this._battleTag = value;
      }
    }

    public string ArenaId
    {
      get
      {
        return _arenaId;
      }
      set
      {
        __isset.arenaId = true;
        this._arenaId = value;
      }
    }

    public int LeagueRankId
    {
      get
      {
        return _leagueRankId;
      }
      set
      {
        __isset.leagueRankId = true;
        this._leagueRankId = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Queue.QueueResultType Result
    {
      get
      {
        return _result;
      }
      set
      {
        __isset.result = true;
        this._result = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.ErrorEntity Error
    {
      get
      {
        return _error;
      }
      set
      {
        __isset.error = true;
        this._error = value;
      }
    }

    /// <summary>
    /// This is a public field rather than a property, so a caller can clear a flag in place
    /// (entity.__isset.players = false) to keep a field out of Write without touching its value.
    /// </summary>
    public Isset __isset;

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      // The depth counter tracks struct nesting so the protocol can refuse input nested too
      // deeply; the finally below brings it back down.
      iprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          // Fields may come in any order and any may be absent; only a Stop-typed field ends the
          // loop.
          field = iprot.ReadFieldBegin();
          if (field.Type == Thrift.Protocol.TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              // A field with a known ID but an unexpected wire type is skipped, leaving the
              // property and its flag as they were.
              if (field.Type == Thrift.Protocol.TType.Map) {
                {
                  Players = new System.Collections.Generic.Dictionary<string, TelsaFen.MeldaVel.Protocol.Queue.QueuePlayerEntity>();
                  Thrift.Protocol.TMap _map0 = iprot.ReadMapBegin();
                  for( int _i1 = 0; _i1 < _map0.Count; ++_i1)
                  {
                    string _key2;
                    TelsaFen.MeldaVel.Protocol.Queue.QueuePlayerEntity _val3;
                    _key2 = iprot.ReadString();
                    _val3 = new TelsaFen.MeldaVel.Protocol.Queue.QueuePlayerEntity();
                    _val3.Read(iprot);
                    // Assigning through the indexer means a key repeated in the wire map keeps its
                    // last value instead of throwing, as Add would.
                    Players[_key2] = _val3;
                  }
                  iprot.ReadMapEnd();
                }
              } else { 
                // Skip consumes the whole value of the given type, including nested containers, so
                // the next ReadFieldBegin starts at a field boundary.
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.String) {
                BattleTag = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.String) {
                ArenaId = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == Thrift.Protocol.TType.I32) {
                LeagueRankId = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Result = (TelsaFen.MeldaVel.Protocol.Queue.QueueResultType)iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                // The flag is raised before the nested Read runs, so if that Read throws, Error is
                // left holding a partly filled object.
                Error = new TelsaFen.MeldaVel.Protocol.ErrorEntity();
                Error.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs are consumed and dropped, so a message with extra fields still reads.
            default: 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // This runs for every field, skipped ones included, to pair with ReadFieldBegin.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }
      finally
      {
        // The finally restores the depth even when a nested read throws partway through.
        iprot.DecrementRecursionDepth();
      }
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PassEntity");
        oprot.WriteStructBegin(struc);
        // A single TField is reused. Each block sets Name, Type and ID before WriteFieldBegin, so
        // no field carries stale values from the one before.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A reference field goes out only when it is both flagged and non-null; a field set to
        // null is left out rather than written empty.
        if (Players != null && __isset.players) {
          field.Name = "players";
          field.Type = Thrift.Protocol.TType.Map;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // The header announces key type, value type and entry count before any entry. The loop
            // below walks the same dictionary's keys, so the count matches: with two players the
            // header says 2 and then two string/struct pairs follow.
            oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.String, Thrift.Protocol.TType.Struct, Players.Count));
            foreach (string _iter4 in Players.Keys)
            {
              oprot.WriteString(_iter4);
              // Each player writes itself, and a null entry in the map would throw here.
              Players[_iter4].Write(oprot);
            }
            oprot.WriteMapEnd();
          }
          oprot.WriteFieldEnd();
        }
        if (BattleTag != null && __isset.battleTag) {
          field.Name = "battleTag";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(BattleTag);
          oprot.WriteFieldEnd();
        }
        if (ArenaId != null && __isset.arenaId) {
          field.Name = "arenaId";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ArenaId);
          oprot.WriteFieldEnd();
        }
        // Value fields need only their flag, so a LeagueRankId explicitly set to 0 is still
        // written.
        if (__isset.leagueRankId) {
          field.Name = "leagueRankId";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(LeagueRankId);
          oprot.WriteFieldEnd();
        }
        if (__isset.result) {
          field.Name = "result";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          // The enum goes out as its underlying int; for example, WAITING is sent as 2.
          oprot.WriteI32((int)Result);
          oprot.WriteFieldEnd();
        }
        if (Error != null && __isset.error) {
          field.Name = "error";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          Error.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // The Stop field is what ends the Read loop on the receiving side.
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
namespace TelsaFen.MeldaVel.Protocol.Queue
{

  /// <summary>A player in a battle: the creature and its abilities.</summary>
  [System.SerializableAttribute()]
  public class QueuePlayerEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// The creature is written as nested struct field 1 and read back through its own Read.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Creatures.CreatureEntity _creature;
    private TelsaFen.MeldaVel.Protocol.Abilities.AbilitiesListEntity _abilities;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool creature;
      public bool abilities;
    }

    /// <summary>
    /// A fresh instance has null fields and lowered flags, so its Write emits only the struct frame
    /// and Stop.
    /// </summary>
    public QueuePlayerEntity() {
    }

    public TelsaFen.MeldaVel.Protocol.Creatures.CreatureEntity Creature
    {
      get
      {
        return _creature;
      }
      set
      {
        __isset.creature = true;
        this._creature = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Abilities.AbilitiesListEntity Abilities
    {
      get
      {
        return _abilities;
      }
      set
      {
        __isset.abilities = true;
        this._abilities = value;
      }
    }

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
          // Only IDs 1 and 2 are kept; anything else is skipped so the surrounding map entry still
          // parses.
          switch (field.ID)
          {
            case 1:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                // A new CreatureEntity is made for each field 1 met, replacing any earlier one
                // rather than reading into it.
                Creature = new TelsaFen.MeldaVel.Protocol.Creatures.CreatureEntity();
                Creature.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                Abilities = new TelsaFen.MeldaVel.Protocol.Abilities.AbilitiesListEntity();
                Abilities.Read(iprot);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("QueuePlayerEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // As in PassEntity, a null value keeps the field off the wire even when its flag is up.
        if (Creature != null && __isset.creature) {
          field.Name = "creature";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Creature.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (Abilities != null && __isset.abilities) {
          field.Name = "abilities";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          Abilities.Write(oprot);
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
namespace TelsaFen.MeldaVel.Protocol.Queue
{

  /// <summary>A request to join the battle queue with a creature.</summary>
  [System.SerializableAttribute()]
  public class EnqueueEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Travels as a 64-bit integer (I64). A creature ID of 0 is written whenever the flag is up.
    /// </summary>
    private long _creatureId;
    private TelsaFen.MeldaVel.Protocol.Queue.QueueType _type;
    /// <summary>
    /// Stays null unless set or read; Write omits it while null.
    /// </summary>
    private string _villainPlayerId;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool creatureId;
      public bool type;
      public bool villainPlayerId;
    }

    /// <summary>
    /// Creating one writes nothing until properties are set; a bare instance serializes to an empty
    /// struct.
    /// </summary>
    public EnqueueEntity() {
    }

    public long CreatureId
    {
      get
      {
        return _creatureId;
      }
      set
      {
        __isset.creatureId = true;
        this._creatureId = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Queue.QueueType Type
    {
      get
      {
        return _type;
      }
      set
      {
        __isset.type = true;
        this._type = value;
      }
    }

    public string VillainPlayerId
    {
      get
      {
        return _villainPlayerId;
      }
      set
      {
        __isset.villainPlayerId = true;
        this._villainPlayerId = value;
      }
    }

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
              // Field 1 must arrive as I64. An I32 or any other type is skipped, leaving
              // CreatureId unset.
              if (field.Type == Thrift.Protocol.TType.I64) {
                CreatureId = iprot.ReadI64();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.I32) {
                // The cast does no range check, so values other than 1 and 2 pass through as
                // unnamed QueueType values.
                Type = (TelsaFen.MeldaVel.Protocol.Queue.QueueType)iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.String) {
                VillainPlayerId = iprot.ReadString();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("EnqueueEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Value fields rely on the flag alone, unlike the string field below, which also needs to
        // be non-null.
        if (__isset.creatureId) {
          field.Name = "creatureId";
          field.Type = Thrift.Protocol.TType.I64;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(CreatureId);
          oprot.WriteFieldEnd();
        }
        if (__isset.type) {
          field.Name = "type";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          // Written as the enum's int; for example, QUEUE_PVP goes out as 2.
          oprot.WriteI32((int)Type);
          oprot.WriteFieldEnd();
        }
        if (VillainPlayerId != null && __isset.villainPlayerId) {
          field.Name = "villainPlayerId";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(VillainPlayerId);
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
namespace TelsaFen.MeldaVel.Protocol.Queue
{

  /// <summary>The kind of battle a queue request asks for.</summary>
  public enum QueueType
  {
    /// <summary>
    /// Numbering starts at 1, so an unset Type holds 0, which matches neither member.
    /// </summary>
    Challenge = 1,
    QUEUE_PVP = 2,
  }

}
namespace TelsaFen.MeldaVel.Protocol.Queue
{

  /// <summary>The state of a queue request.</summary>
  public enum QueueResultType
  {
    /// <summary>
    /// These are the values PassEntity.Result carries on the wire. An unset result reads as 0,
    /// which matches none of them.
    /// </summary>
    INNERERROR = 1,
    WAITING = 2,
    SUCCEED = 3,
    FAILED = 4,
  }

}
