/*
 * Defines the battle protocol's data types and how each is turned to and from the Thrift wire
 * format. BattleMessageEntity is the outer message: its snapshot nests a SnapshotEntity, which
 * maps battle tags to CharacterEntity stats and carries a SnapshotMetadataEntity, while a
 * SkillEntity holds a list of EffectEntity. All five classes follow one pattern: property setters
 * raise a flag in an Isset struct, Write emits only flagged fields (reference-typed ones only when
 * also non-null), and Read walks incoming fields by numeric ID, filling properties through those
 * setters and skipping anything unknown or of the wrong type. The enums travel as 32-bit integers,
 * so their numbers, not their names, are what the other side sees.
 */
namespace TelsaFen.MeldaVel.Protocol.Battle
{

  /// <summary>The state of a battle: the characters by battle tag and what caused the change.</summary>
  [System.SerializableAttribute()]
  public class SnapshotEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Keyed by battle tag, so a tag maps to at most one CharacterEntity; Read and Write both treat
    /// it as a string-to-struct map.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, TelsaFen.MeldaVel.Protocol.Battle.CharacterEntity> _characters;
    private TelsaFen.MeldaVel.Protocol.Battle.SnapshotMetadataEntity _metadata;

    /// <summary>
    /// Records which properties were assigned, since a zero or null backing field alone cannot show
    /// whether a value was ever given. Write consults it, and Read fills it by going through the
    /// property setters.
    /// </summary>
    [System.SerializableAttribute()]
    public struct Isset {
      public bool characters;
      public bool metadata;
    }

    /// <summary>
    /// A fresh instance has both flags false and both fields null, so writing it right away
    /// produces only the stop marker.
    /// </summary>
    public SnapshotEntity() {
    }

    /// <summary>
    /// The setter raises the flag even when assigning null; Write still omits the map in that case
    /// because it also checks for null.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, TelsaFen.MeldaVel.Protocol.Battle.CharacterEntity> Characters
    {
      get
      {
        return _characters;
      }
      set
      {
        __isset.characters = true;
        this._characters = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Battle.SnapshotMetadataEntity Metadata
    {
      get
      {
        return _metadata;
      }
      set
      {
        __isset.metadata = true;
        this._metadata = value;
      }
    }

    /// <summary>
    /// Public and mutable: clearing a flag here drops that field from the next Write without
    /// touching the stored value, e.g. setting __isset.metadata to false keeps Metadata but omits
    /// field 2.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Reads fields until the stop marker and dispatches on field ID rather than position, so the
    /// fields may arrive in any order. Properties whose fields are absent keep whatever they held
    /// before, so reading into a reused instance mixes old and new values.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      // Raises the protocol's nesting count for this struct, which bounds how deep nested structs
      // may go; the finally block lowers it again even if reading throws, so the count stays
      // balanced for the caller.
      iprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          // Each pass reads one field header; its type and ID decide what follows.
          field = iprot.ReadFieldBegin();
          // The stop marker that Write puts after the last field is the only way out of this loop.
          if (field.Type == Thrift.Protocol.TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              // A known ID with an unexpected type is skipped rather than misread, so the stream
              // stays aligned and Characters keeps its previous value and flag.
              if (field.Type == Thrift.Protocol.TType.Map) {
                {
                  // A new dictionary replaces any earlier one, so entries from a previous Read
                  // never merge with the incoming ones.
                  Characters = new System.Collections.Generic.Dictionary<string, TelsaFen.MeldaVel.Protocol.Battle.CharacterEntity>();
                  // The map header gives the entry count, and the loop reads exactly that many
                  // key-value pairs; a count of 2 reads two strings and two CharacterEntity
                  // structs.
                  Thrift.Protocol.TMap _map0 = iprot.ReadMapBegin();
                  for( int _i1 = 0; _i1 < _map0.Count; ++_i1)
                  {
                    string _key2;
                    TelsaFen.MeldaVel.Protocol.Battle.CharacterEntity _val3;
                    _key2 = iprot.ReadString();
                    // Each value is a fresh instance that reads itself from the same protocol, one
                    // nesting level deeper.
                    _val3 = new TelsaFen.MeldaVel.Protocol.Battle.CharacterEntity();
                    _val3.Read(iprot);
                    // Indexer assignment lets a repeated key overwrite: a header count of 2 with
                    // the key "a" twice leaves one entry holding the second value.
                    Characters[_key2] = _val3;
                  }
                  iprot.ReadMapEnd();
                }
              } else { 
                // Skip reads and discards the whole value of the given type, including any nested
                // contents.
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                // Metadata is assigned before its Read runs, so if reading the nested struct
                // throws, Metadata already holds a partly filled instance with its flag set.
                Metadata = new TelsaFen.MeldaVel.Protocol.Battle.SnapshotMetadataEntity();
                Metadata.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              // Unknown field IDs are consumed and ignored, so a peer sending extra fields can
              // still be read.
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

    /// <summary>
    /// Writes flagged, non-null fields in ID order and ends with a stop marker, which the reading
    /// side relies on to end its loop.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        // The struct name is handed to the protocol; Read matches fields by ID, never by name.
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SnapshotEntity");
        oprot.WriteStructBegin(struc);
        // One TField is reused for every field, with Name, Type and ID overwritten before each
        // WriteFieldBegin.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (Characters != null && __isset.characters) {
          field.Name = "characters";
          field.Type = Thrift.Protocol.TType.Map;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // The header declares string keys, struct values and the entry count before any entry,
            // so the dictionary must not change while this loop runs; altering it during the
            // foreach over Keys throws.
            oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.String, Thrift.Protocol.TType.Struct, Characters.Count));
            foreach (string _iter4 in Characters.Keys)
            {
              oprot.WriteString(_iter4);
              // Every value must be non-null, since Write is called on it directly.
              Characters[_iter4].Write(oprot);
            }
            oprot.WriteMapEnd();
          }
          oprot.WriteFieldEnd();
        }
        if (Metadata != null && __isset.metadata) {
          field.Name = "metadata";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          Metadata.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // Without this marker a reader would keep reading fields past the end of this struct.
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
namespace TelsaFen.MeldaVel.Protocol.Battle
{

  /// <summary>What caused a snapshot.</summary>
  [System.SerializableAttribute()]
  public class SnapshotMetadataEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// A 64-bit value, written and read as I64 rather than I32.
    /// </summary>
    private long _parentId;
    private string _interrupterBattleTag;

    /// <summary>
    /// Tracks assignment for both fields, as in the other entity classes.
    /// </summary>
    [System.SerializableAttribute()]
    public struct Isset {
      public bool parentId;
      public bool interrupterBattleTag;
    }

    /// <summary>
    /// Starts with ParentId 0, InterrupterBattleTag null and both flags false.
    /// </summary>
    public SnapshotMetadataEntity() {
    }

    /// <summary>
    /// A long cannot be null, so only the flag decides whether it is written: ParentId set to 0
    /// explicitly is sent, an untouched one is not.
    /// </summary>
    public long ParentId
    {
      get
      {
        return _parentId;
      }
      set
      {
        __isset.parentId = true;
        this._parentId = value;
      }
    }

    public string InterrupterBattleTag
    {
      get
      {
        return _interrupterBattleTag;
      }
      set
      {
        __isset.interrupterBattleTag = true;
        this._interrupterBattleTag = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// Same field loop as the other Read methods: ID 1 must be I64, ID 2 must be a string, and
    /// everything else is skipped.
    /// </summary>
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
              // A parentId arriving as I32 does not match here and is skipped, leaving ParentId
              // and its flag unchanged.
              if (field.Type == Thrift.Protocol.TType.I64) {
                ParentId = iprot.ReadI64();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.String) {
                InterrupterBattleTag = iprot.ReadString();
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

    /// <summary>
    /// Emits at most two fields and the stop marker; with neither flag set the struct is empty on
    /// the wire.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SnapshotMetadataEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // No null check here because the field is a value type; the flag alone decides.
        if (__isset.parentId) {
          field.Name = "parentId";
          field.Type = Thrift.Protocol.TType.I64;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(ParentId);
          oprot.WriteFieldEnd();
        }
        // Both conditions are needed: a null string with its flag set is left out, as is a
        // non-null one whose flag was never raised.
        if (InterrupterBattleTag != null && __isset.interrupterBattleTag) {
          field.Name = "interrupterBattleTag";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(InterrupterBattleTag);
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
namespace TelsaFen.MeldaVel.Protocol.Battle
{

  /// <summary>A character's stats in battle.</summary>
  [System.SerializableAttribute()]
  public class CharacterEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// All seven stats are 32-bit ints, sent as I32 with IDs 1 to 7 in declaration order.
    /// </summary>
    private int _id;
    private int _health;
    private int _resource;
    private int _speed;
    private int _attack;
    private int _defence;
    private int _rps;

    /// <summary>
    /// One flag per stat; a stat whose flag is false is left out of Write even if its backing field
    /// holds a value.
    /// </summary>
    [System.SerializableAttribute()]
    public struct Isset {
      public bool id;
      public bool health;
      public bool resource;
      public bool speed;
      public bool attack;
      public bool defence;
      public bool rps;
    }

    /// <summary>
    /// All stats start at 0 with their flags false.
    /// </summary>
    public CharacterEntity() {
    }

    /// <summary>
    /// Setting any of these properties, including to 0, raises its flag, so the value is written
    /// from then on.
    /// </summary>
    public int Id
    {
      get
      {
        return _id;
      }
      set
      {
        __isset.id = true;
        this._id = value;
      }
    }

    /// <summary>
    /// Health set explicitly to 0 is sent as field 2 with value 0; Health never set is omitted, and
    /// a reader then sees 0 with __isset.health false.
    /// </summary>
    public int Health
    {
      get
      {
        return _health;
      }
      set
      {
        __isset.health = true;
        this._health = value;
      }
    }

    public int Resource
    {
      get
      {
        return _resource;
      }
      set
      {
        __isset.resource = true;
        this._resource = value;
      }
    }

    public int Speed
    {
      get
      {
        return _speed;
      }
      set
      {
        __isset.speed = true;
        this._speed = value;
      }
    }

    public int Attack
    {
      get
      {
        return _attack;
      }
      set
      {
        __isset.attack = true;
        this._attack = value;
      }
    }

    public int Defence
    {
      get
      {
        return _defence;
      }
      set
      {
        __isset.defence = true;
        this._defence = value;
      }
    }

    public int Rps
    {
      get
      {
        return _rps;
      }
      set
      {
        __isset.rps = true;
        this._rps = value;
      }
    }

    /// <summary>
    /// Read sets these flags only for stats that arrived as I32, so after a Read they show exactly
    /// which stats were present.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Every known case expects I32; a stat sent with any other type is skipped and keeps its
    /// previous value and flag.
    /// </summary>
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
          // Ends the loop at the stop marker; fields after it belong to the enclosing struct.
          if (field.Type == Thrift.Protocol.TType.Stop) { 
            break;
          }
          // IDs 1 to 7 map to the seven stats; any other ID is skipped whole.
          switch (field.ID)
          {
            case 1:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Health = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Resource = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Speed = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Attack = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Defence = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Rps = iprot.ReadI32();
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

    /// <summary>
    /// No null checks are needed because every field is a value type; with all flags false only the
    /// stop marker is written.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CharacterEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Each block writes one stat under its fixed ID, so the reader maps values by ID rather
        // than by order.
        if (__isset.id) {
          field.Name = "id";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        if (__isset.health) {
          field.Name = "health";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Health);
          oprot.WriteFieldEnd();
        }
        if (__isset.resource) {
          field.Name = "resource";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Resource);
          oprot.WriteFieldEnd();
        }
        if (__isset.speed) {
          field.Name = "speed";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Speed);
          oprot.WriteFieldEnd();
        }
        if (__isset.attack) {
          field.Name = "attack";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Attack);
          oprot.WriteFieldEnd();
        }
        if (__isset.defence) {
          field.Name = "defence";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Defence);
          oprot.WriteFieldEnd();
        }
        if (__isset.rps) {
          field.Name = "rps";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Rps);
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
namespace TelsaFen.MeldaVel.Protocol.Battle
{

  /// <summary>A skill: its cost, cast time, meta type and effects.</summary>
  [System.SerializableAttribute()]
  public class SkillEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    private int _id;
    private int _resourceCost;
    private int _castTime;
    /// <summary>
    /// Defaults to 0, which is SkillMetaType.KNotPresent, until set or read.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Battle.SkillMetaType _metaType;
    /// <summary>
    /// Holds effects in the order they were read or added; Write preserves that order.
    /// </summary>
    private System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Battle.EffectEntity> _effects;

    /// <summary>
    /// As elsewhere, a flag per field decides what Write emits.
    /// </summary>
    [System.SerializableAttribute()]
    public struct Isset {
      public bool id;
      public bool resourceCost;
      public bool castTime;
      public bool metaType;
      public bool effects;
    }

    public SkillEntity() {
    }

    public int Id
    {
      get
      {
        return _id;
      }
      set
      {
        __isset.id = true;
        this._id = value;
      }
    }

    public int ResourceCost
    {
      get
      {
        return _resourceCost;
      }
      set
      {
        __isset.resourceCost = true;
        this._resourceCost = value;
      }
    }

    public int CastTime
    {
      get
      {
        return _castTime;
      }
      set
      {
        __isset.castTime = true;
        this._castTime = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Battle.SkillMetaType MetaType
    {
      get
      {
        return _metaType;
      }
      set
      {
        __isset.metaType = true;
        this._metaType = value;
      }
    }

    /// <summary>
    /// Assigning a list stores that same list, so later changes to it are seen by Write; a null
    /// assignment still raises the flag but is skipped by Write.
    /// </summary>
    public System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Battle.EffectEntity> Effects
    {
      get
      {
        return _effects;
      }
      set
      {
        __isset.effects = true;
        this._effects = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// ID 4 carries the meta type as an I32, ID 5 the effect list; all other known IDs are plain
    /// I32 fields.
    /// </summary>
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
              if (field.Type == Thrift.Protocol.TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.I32) {
                ResourceCost = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.I32) {
                CastTime = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == Thrift.Protocol.TType.I32) {
                // The cast does not check the number, so an incoming 9 becomes SkillMetaType 9, a
                // value that names no member.
                MetaType = (TelsaFen.MeldaVel.Protocol.Battle.SkillMetaType)iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == Thrift.Protocol.TType.List) {
                {
                  // A new list replaces any earlier one, so effects from a previous Read are not
                  // kept.
                  Effects = new System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Battle.EffectEntity>();
                  // The list header gives the element count; exactly that many EffectEntity
                  // structs are read.
                  Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
                  for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                  {
                    TelsaFen.MeldaVel.Protocol.Battle.EffectEntity _elem2;
                    _elem2 = new TelsaFen.MeldaVel.Protocol.Battle.EffectEntity();
                    // Each element reads itself recursively, one nesting level deeper.
                    _elem2.Read(iprot);
                    // Added in wire order; unlike the character map, repeated equal effects are
                    // all kept.
                    Effects.Add(_elem2);
                  }
                  iprot.ReadListEnd();
                }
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

    /// <summary>
    /// Writes the four scalar fields under their flags, then the effect list when it is both set
    /// and non-null, then the stop marker.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SkillEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (__isset.id) {
          field.Name = "id";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        if (__isset.resourceCost) {
          field.Name = "resourceCost";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(ResourceCost);
          oprot.WriteFieldEnd();
        }
        if (__isset.castTime) {
          field.Name = "castTime";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(CastTime);
          oprot.WriteFieldEnd();
        }
        if (__isset.metaType) {
          field.Name = "metaType";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          // The enum goes out as its underlying number, matching the cast back in Read.
          oprot.WriteI32((int)MetaType);
          oprot.WriteFieldEnd();
        }
        // A flagged but null list is left out rather than written as empty.
        if (Effects != null && __isset.effects) {
          field.Name = "effects";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          {
            // The header carries the element type and Effects.Count before the elements, so the
            // list must not change while the loop runs; modifying it mid-foreach throws.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Effects.Count));
            foreach (TelsaFen.MeldaVel.Protocol.Battle.EffectEntity _iter3 in Effects)
            {
              // Each element must be non-null, since Write is called on it directly.
              _iter3.Write(oprot);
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

  }

}
namespace TelsaFen.MeldaVel.Protocol.Battle
{

  /// <summary>An effect of a skill on one parameter of a character.</summary>
  [System.SerializableAttribute()]
  public class EffectEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Defaults to 0, which names no EffectTarget member because that enum starts at 1.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Battle.EffectTarget _target;
    /// <summary>
    /// Defaults to 0 as well, which is not a named EffectChangeType member.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Battle.EffectChangeType _changeType;
    /// <summary>
    /// Null until set or read; only a non-null, flagged value is written.
    /// </summary>
    private string _targetParameter;
    /// <summary>
    /// These two times are plain 32-bit ints with no unit or range enforced here.
    /// </summary>
    private int _applyTime;
    private int _effectTime;
    /// <summary>
    /// A bool defaults to false, so an unset flag and an explicit false look alike without checking
    /// __isset.isInterrupt.
    /// </summary>
    private bool _isInterrupt;
    /// <summary>
    /// Sent as a Thrift double, the only floating-point field in these types.
    /// </summary>
    private double _value;

    /// <summary>
    /// Seven flags, one per field, checked by Write and raised by the setters that Read calls.
    /// </summary>
    [System.SerializableAttribute()]
    public struct Isset {
      public bool target;
      public bool changeType;
      public bool targetParameter;
      public bool applyTime;
      public bool effectTime;
      public bool isInterrupt;
      public bool value;
    }

    /// <summary>
    /// Leaves every field at its default and every flag false.
    /// </summary>
    public EffectEntity() {
    }

    /// <summary>
    /// The enum is stored as given; any int cast to EffectTarget is accepted.
    /// </summary>
    public TelsaFen.MeldaVel.Protocol.Battle.EffectTarget Target
    {
      get
      {
        return _target;
      }
      set
      {
        __isset.target = true;
        this._target = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Battle.EffectChangeType ChangeType
    {
      get
      {
        return _changeType;
      }
      set
      {
        __isset.changeType = true;
        this._changeType = value;
      }
    }

    /// <summary>
    /// Holds a parameter name as a string; nothing here checks that it matches a stat in
    /// CharacterEntity.
    /// </summary>
    public string TargetParameter
    {
      get
      {
        return _targetParameter;
      }
      set
      {
        __isset.targetParameter = true;
        this._targetParameter = value;
      }
    }

    public int ApplyTime
    {
      get
      {
        return _applyTime;
      }
      set
      {
        __isset.applyTime = true;
        this._applyTime = value;
      }
    }

    public int EffectTime
    {
      get
      {
        return _effectTime;
      }
      set
      {
        __isset.effectTime = true;
        this._effectTime = value;
      }
    }

    /// <summary>
    /// Setting false still raises the flag, so an explicit false is written while a never-set one
    /// is not.
    /// </summary>
    public bool IsInterrupt
    {
      get
      {
        return _isInterrupt;
      }
      set
      {
        __isset.isInterrupt = true;
        this._isInterrupt = value;
      }
    }

    /// <summary>
    /// Inside the setter, value is the incoming argument and _value the stored field; the
    /// near-identical names are easy to swap.
    /// </summary>
    public double Value
    {
      get
      {
        return _value;
      }
      set
      {
        __isset.value = true;
        this._value = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// ID 6 must arrive as a Bool and ID 7 as a Double; the rest are I32 or string, and any
    /// mismatch is skipped.
    /// </summary>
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
              if (field.Type == Thrift.Protocol.TType.I32) {
                // The cast accepts any int, so an incoming 2 becomes an EffectTarget with no named
                // member.
                Target = (TelsaFen.MeldaVel.Protocol.Battle.EffectTarget)iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.I32) {
                // Same unchecked cast for the change type.
                ChangeType = (TelsaFen.MeldaVel.Protocol.Battle.EffectChangeType)iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.String) {
                TargetParameter = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == Thrift.Protocol.TType.I32) {
                ApplyTime = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == Thrift.Protocol.TType.I32) {
                EffectTime = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == Thrift.Protocol.TType.Bool) {
                // Only a Bool field fills this; an I32 under ID 6 is skipped.
                IsInterrupt = iprot.ReadBool();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == Thrift.Protocol.TType.Double) {
                // Only a Double field fills this; an I32 under ID 7 is skipped, leaving Value
                // unchanged.
                Value = iprot.ReadDouble();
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

    /// <summary>
    /// Writes each flagged field under its ID and type; only the string field also needs a null
    /// check.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("EffectEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (__isset.target) {
          field.Name = "target";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          // Written as its underlying number; the reader casts it back without checking it.
          oprot.WriteI32((int)Target);
          oprot.WriteFieldEnd();
        }
        if (__isset.changeType) {
          field.Name = "changeType";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ChangeType);
          oprot.WriteFieldEnd();
        }
        // Skipped when null even if flagged, so a reader sees it as absent, not empty.
        if (TargetParameter != null && __isset.targetParameter) {
          field.Name = "targetParameter";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(TargetParameter);
          oprot.WriteFieldEnd();
        }
        if (__isset.applyTime) {
          field.Name = "applyTime";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(ApplyTime);
          oprot.WriteFieldEnd();
        }
        if (__isset.effectTime) {
          field.Name = "effectTime";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(EffectTime);
          oprot.WriteFieldEnd();
        }
        // A flagged false is sent, letting the reader tell it apart from an absent field through
        // __isset.
        if (__isset.isInterrupt) {
          field.Name = "isInterrupt";
          field.Type = Thrift.Protocol.TType.Bool;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsInterrupt);
          oprot.WriteFieldEnd();
        }
        if (__isset.value) {
          field.Name = "value";
          field.Type = Thrift.Protocol.TType.Double;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          // Written as a Thrift double, matching the Double type check in Read.
          oprot.WriteDouble(Value);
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
namespace TelsaFen.MeldaVel.Protocol.Battle
{

  /// <summary>The kind of a skill.</summary>
  public enum SkillMetaType
  {
    /// <summary>
    /// Equals default(SkillMetaType), so a skill whose meta type was never set or read reports this
    /// member.
    /// </summary>
    KNotPresent = 0,
    /// <summary>
    /// These numbers are what travels as I32; renumbering a member changes its meaning for the
    /// other side.
    /// </summary>
    Attack = 1,
    Buff = 2,
    Debuff = 3,
    Heal = 4,
  }

}
namespace TelsaFen.MeldaVel.Protocol.Battle
{

  /// <summary>Whom an effect acts on.</summary>
  public enum EffectTarget
  {
    /// <summary>
    /// The only member; default(EffectTarget) is 0, which names nothing.
    /// </summary>
    TARGET_ME = 1,
  }

}
namespace TelsaFen.MeldaVel.Protocol.Battle
{

  /// <summary>How an effect changes its parameter.</summary>
  public enum EffectChangeType
  {
    /// <summary>
    /// The only member; an unset ChangeType holds 0, which names nothing.
    /// </summary>
    DELTA_ADD = 1,
  }

}
namespace TelsaFen.MeldaVel.Protocol.Battle
{

  /// <summary>How a battle ended.</summary>
  public enum BattleResultType
  {
    /// <summary>
    /// The only member, numbered from 1 like the other single-member enums.
    /// </summary>
    VICTORY = 1,
  }

}
namespace TelsaFen.MeldaVel.Protocol.Battle
{

  /// <summary>A message on the battle server's socket: joins, casts, combos and leaves go up; snapshots, casts, combos, interrupts, the countdown, the start, the mana boost and the end come down.</summary>
  [System.SerializableAttribute()]
  public class BattleMessageEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Defaults to 0, which names no BattleMessageType member, until set or read.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Battle.BattleMessageType _type;
    private string _battleTag;
    /// <summary>
    /// Stored and sent as a plain string, like BattleTag and ArenaId.
    /// </summary>
    private string _key;
    private string _arenaId;
    private int _skillId;
    /// <summary>
    /// A 32-bit int with no range enforced here.
    /// </summary>
    private int _count;
    /// <summary>
    /// Holds a nested snapshot; writing it also writes its characters and metadata.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Battle.SnapshotEntity _snapshot;
    /// <summary>
    /// A bool, so false and unset differ only in __isset.victory.
    /// </summary>
    private bool _victory;

    /// <summary>
    /// One flag per field; which fields a given message type fills is not decided here.
    /// </summary>
    [System.SerializableAttribute()]
    public struct Isset {
      public bool type;
      public bool battleTag;
      public bool key;
      public bool arenaId;
      public bool skillId;
      public bool count;
      public bool snapshot;
      public bool victory;
    }

    /// <summary>
    /// Starts with all fields at their defaults and all flags false.
    /// </summary>
    public BattleMessageEntity() {
    }

    /// <summary>
    /// Any int cast to BattleMessageType is accepted and stored as given.
    /// </summary>
    public TelsaFen.MeldaVel.Protocol.Battle.BattleMessageType Type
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

    public string Key
    {
      get
      {
        return _key;
      }
      set
      {
        __isset.key = true;
        this._key = value;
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

    public int SkillId
    {
      get
      {
        return _skillId;
      }
      set
      {
        __isset.skillId = true;
        this._skillId = value;
      }
    }

    public int Count
    {
      get
      {
        return _count;
      }
      set
      {
        __isset.count = true;
        this._count = value;
      }
    }

    /// <summary>
    /// Assigning stores that same SnapshotEntity, so later changes to it appear in the next Write.
    /// </summary>
    public TelsaFen.MeldaVel.Protocol.Battle.SnapshotEntity Snapshot
    {
      get
      {
        return _snapshot;
      }
      set
      {
        __isset.snapshot = true;
        this._snapshot = value;
      }
    }

    public bool Victory
    {
      get
      {
        return _victory;
      }
      set
      {
        __isset.victory = true;
        this._victory = value;
      }
    }

    /// <summary>
    /// Read raises only the flags of fields that arrived with their expected type.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Decodes a whole message including any nested snapshot, one nesting level per struct: a
    /// message whose snapshot holds characters reaches three levels (message, snapshot, character).
    /// </summary>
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
              if (field.Type == Thrift.Protocol.TType.I32) {
                // The number is cast without a check, so 12 becomes a BattleMessageType that names
                // no member.
                Type = (TelsaFen.MeldaVel.Protocol.Battle.BattleMessageType)iprot.ReadI32();
              } else { 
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
                Key = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == Thrift.Protocol.TType.String) {
                ArenaId = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == Thrift.Protocol.TType.I32) {
                SkillId = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Count = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                // A fresh SnapshotEntity is assigned before it reads itself, so an exception
                // inside leaves a partly filled snapshot in place with its flag set.
                Snapshot = new TelsaFen.MeldaVel.Protocol.Battle.SnapshotEntity();
                Snapshot.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 8:
              // Only a Bool field fills Victory; any other type under ID 8 is skipped.
              if (field.Type == Thrift.Protocol.TType.Bool) {
                Victory = iprot.ReadBool();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              // Unknown IDs are skipped whole, so extra fields from the other side do not break
              // reading.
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

    /// <summary>
    /// Writes each flagged field in ID order, with null checks on the three strings and the
    /// snapshot, then the stop marker.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BattleMessageEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A message whose Type was never set carries no type field at all, and a reader then sees
        // 0.
        if (__isset.type) {
          field.Name = "type";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Type);
          oprot.WriteFieldEnd();
        }
        // A flagged but null string is left out, so the reader sees the field as absent.
        if (BattleTag != null && __isset.battleTag) {
          field.Name = "battleTag";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(BattleTag);
          oprot.WriteFieldEnd();
        }
        if (Key != null && __isset.key) {
          field.Name = "key";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Key);
          oprot.WriteFieldEnd();
        }
        if (ArenaId != null && __isset.arenaId) {
          field.Name = "arenaId";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ArenaId);
          oprot.WriteFieldEnd();
        }
        if (__isset.skillId) {
          field.Name = "skillId";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(SkillId);
          oprot.WriteFieldEnd();
        }
        if (__isset.count) {
          field.Name = "count";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Count);
          oprot.WriteFieldEnd();
        }
        // Writing the snapshot writes its nested map and metadata through their own Write methods.
        if (Snapshot != null && __isset.snapshot) {
          field.Name = "snapshot";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          Snapshot.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // A flagged false is written, so a reader can tell it apart from an absent field.
        if (__isset.victory) {
          field.Name = "victory";
          field.Type = Thrift.Protocol.TType.Bool;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Victory);
          oprot.WriteFieldEnd();
        }
        // Closes the message; the reader's loop ends on this marker.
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
namespace TelsaFen.MeldaVel.Protocol.Battle
{

  /// <summary>The kind of a battle message.</summary>
  public enum BattleMessageType
  {
    /// <summary>
    /// Numbered from 1; a message with no type field reads as 0, which is none of these members.
    /// </summary>
    JOIN = 1,
    CAST = 2,
    COMBO = 3,
    LEAVE = 4,
    FULL = 5,
    DIFF = 6,
    INTERRUPT = 7,
    BOOST = 8,
    COUNTDOWN = 9,
    START = 10,
    END = 11,
  }

}
