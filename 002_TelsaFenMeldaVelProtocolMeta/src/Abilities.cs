/*
 * Wire structs for the ability catalogue. A list message holds owned and missing ability cards
 * plus the combos; each card holds its spec and its current and next rank, and the spec holds
 * SkillEntity values and a meta with title and animations. Every class follows one pattern:
 * setters raise a flag in __isset, Read fills properties field by field from a Thrift TProtocol,
 * matching ID and wire type and skipping the rest, and Write emits only the flagged fields, then a
 * stop marker. Nested structs call each other's Read and Write, so one call handles the whole
 * tree.
 */
namespace TelsaFen.MeldaVel.Protocol.Abilities
{

  /// <summary>A list of abilities, with the ones not owned and the combo specs.</summary>
  [System.SerializableAttribute()]
  public class AbilitiesListEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Field 1 on the wire, a list of AbilityEntity structs; null until set or read.
    /// </summary>
    private System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity> _abilities;
    /// <summary>
    /// Field 2, read and written exactly like field 1.
    /// </summary>
    private System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity> _nonExistentOpt;
    /// <summary>
    /// Field 3, a nested struct holding the combo list.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Abilities.ComboSpecsEntity _comboSpecs;

    /// <summary>
    /// One flag per field, all false on a new instance; setters raise them, Write reads them, and
    /// nothing in these classes lowers them.
    /// </summary>
    [System.SerializableAttribute()]
    public struct Isset {
      public bool abilities;
      public bool nonExistentOpt;
      public bool comboSpecs;
    }

    /// <summary>
    /// Leaves every field at its default with no flag set, so writing a fresh instance produces
    /// only the stop marker.
    /// </summary>
    public AbilitiesListEntity() {
    }

    /// <summary>
    /// Assigning null still raises the flag, but Write also checks for null and leaves the field
    /// out.
    /// </summary>
    public System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity> Abilities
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

    public System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity> NonExistentOpt
    {
      get
      {
        return _nonExistentOpt;
      }
      set
      {
        __isset.nonExistentOpt = true;
        this._nonExistentOpt = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Abilities.ComboSpecsEntity ComboSpecs
    {
      get
      {
        return _comboSpecs;
      }
      set
      {
        __isset.comboSpecs = true;
        this._comboSpecs = value;
      }
    }

    /// <summary>
    /// A public struct field, so callers change flags in place, e.g. entity.__isset.abilities =
    /// false keeps a set list off the wire.
    /// </summary>
    public Isset __isset;

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      // Counts this struct's nesting level against the protocol's depth limit, so deeply nested
      // input fails instead of recursing without bound.
      iprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TField field;
        iprot.ReadStructBegin();
        // Fields may come in any order and any may be missing; the loop runs until the stop
        // marker.
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == Thrift.Protocol.TType.Stop) { 
            break;
          }
          // Dispatch uses the numeric ID only; field names are not part of the match.
          switch (field.ID)
          {
            case 1:
              // A known ID with an unexpected wire type is skipped rather than misread, leaving
              // the property and its flag as they were.
              if (field.Type == Thrift.Protocol.TType.List) {
                {
                  // Each occurrence builds a fresh list, so if field 1 appears twice the second
                  // list replaces the first.
                  Abilities = new System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity>();
                  // The header gives the element count and exactly that many structs follow; a
                  // count of 0 leaves an empty list with the flag raised.
                  Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
                  for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                  {
                    TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity _elem2;
                    _elem2 = new TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity();
                    // Each element parses its own nested struct, which raises the recursion depth
                    // one more level.
                    _elem2.Read(iprot);
                    Abilities.Add(_elem2);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                // Skip consumes the whole value, nested or not, so the stream stays aligned for
                // the next field header.
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.List) {
                {
                  NonExistentOpt = new System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity>();
                  Thrift.Protocol.TList _list3 = iprot.ReadListBegin();
                  for( int _i4 = 0; _i4 < _list3.Count; ++_i4)
                  {
                    TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity _elem5;
                    _elem5 = new TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity();
                    _elem5.Read(iprot);
                    NonExistentOpt.Add(_elem5);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                ComboSpecs = new TelsaFen.MeldaVel.Protocol.Abilities.ComboSpecsEntity();
                ComboSpecs.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs are skipped whole, so a message carrying extra fields still parses.
            default: 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Closes every field, matched or skipped, before the next header is read.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }
      finally
      {
        // In finally, so the depth count stays balanced even when a read throws.
        iprot.DecrementRecursionDepth();
      }
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      // Writing counts depth too, so a struct that contains itself, directly or through others,
      // fails at the limit instead of recursing forever.
      oprot.IncrementRecursionDepth();
      try
      {
        // The struct name goes to the protocol, but Read matches on field IDs, not names.
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("AbilitiesListEntity");
        oprot.WriteStructBegin(struc);
        // One TField is reused; each branch sets Name, Type and ID before WriteFieldBegin.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Both conditions are needed: with the flag alone, Abilities.Count below would be read on
        // a null list.
        if (Abilities != null && __isset.abilities) {
          field.Name = "abilities";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // The list header announces element type Struct and the count, then each element
            // writes itself.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Abilities.Count));
            foreach (TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity _iter6 in Abilities)
            {
              // Each element writes a complete struct with its own stop marker.
              _iter6.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        // Same rule as field 1: written only when non-null and flagged.
        if (NonExistentOpt != null && __isset.nonExistentOpt) {
          field.Name = "nonExistentOpt";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, NonExistentOpt.Count));
            foreach (TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity _iter7 in NonExistentOpt)
            {
              _iter7.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        // The combo struct writes its own fields and stop marker nested inside this one.
        if (ComboSpecs != null && __isset.comboSpecs) {
          field.Name = "comboSpecs";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          ComboSpecs.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // The stop marker ends the struct, and Read's loop breaks on it.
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
namespace TelsaFen.MeldaVel.Protocol.Abilities
{

  /// <summary>An ability card: its type, rarity, stack, spec and ranks.</summary>
  [System.SerializableAttribute()]
  public class AbilityEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Field 1, a 64-bit id on the wire (I64).
    /// </summary>
    private long _id;
    /// <summary>
    /// Fields 2 to 4 are 32-bit ints: type, rarity and stack size.
    /// </summary>
    private int _typeId;
    private int _rarityId;
    private int _stackSize;
    /// <summary>
    /// Fields 5 to 7 are nested structs: the spec and two ranks.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Abilities.AbilitySpecEntity _spec;
    private TelsaFen.MeldaVel.Protocol.Abilities.AbilityRankEntity _currentRank;
    private TelsaFen.MeldaVel.Protocol.Abilities.AbilityRankEntity _nextRank;

    /// <summary>
    /// Flags for all seven fields; a value field left unset reads as 0 but is not written.
    /// </summary>
    [System.SerializableAttribute()]
    public struct Isset {
      public bool id;
      public bool typeId;
      public bool rarityId;
      public bool stackSize;
      public bool spec;
      public bool currentRank;
      public bool nextRank;
    }

    public AbilityEntity() {
    }

    public long Id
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

    public int TypeId
    {
      get
      {
        return _typeId;
      }
      set
      {
        __isset.typeId = true;
        this._typeId = value;
      }
    }

    public int RarityId
    {
      get
      {
        return _rarityId;
      }
      set
      {
        __isset.rarityId = true;
        this._rarityId = value;
      }
    }

    public int StackSize
    {
      get
      {
        return _stackSize;
      }
      set
      {
        __isset.stackSize = true;
        this._stackSize = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Abilities.AbilitySpecEntity Spec
    {
      get
      {
        return _spec;
      }
      set
      {
        __isset.spec = true;
        this._spec = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Abilities.AbilityRankEntity CurrentRank
    {
      get
      {
        return _currentRank;
      }
      set
      {
        __isset.currentRank = true;
        this._currentRank = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Abilities.AbilityRankEntity NextRank
    {
      get
      {
        return _nextRank;
      }
      set
      {
        __isset.nextRank = true;
        this._nextRank = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// Reads fields 1 to 7 into the properties. For example, a message carrying only fields 1 and 5
    /// leaves TypeId, RarityId and StackSize at 0 and both ranks null, with their flags down.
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
              // Id must arrive as I64; if the sender uses I32, the value is skipped and Id stays 0
              // with its flag down.
              if (field.Type == Thrift.Protocol.TType.I64) {
                Id = iprot.ReadI64();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.I32) {
                TypeId = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.I32) {
                RarityId = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == Thrift.Protocol.TType.I32) {
                StackSize = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                // A fresh spec is created before reading, so nothing from an earlier spec carries
                // over.
                Spec = new TelsaFen.MeldaVel.Protocol.Abilities.AbilitySpecEntity();
                Spec.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                // CurrentRank and NextRank share the AbilityRankEntity type; only IDs 6 and 7 tell
                // them apart on the wire.
                CurrentRank = new TelsaFen.MeldaVel.Protocol.Abilities.AbilityRankEntity();
                CurrentRank.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                NextRank = new TelsaFen.MeldaVel.Protocol.Abilities.AbilityRankEntity();
                NextRank.Read(iprot);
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
    /// Writes fields in ID order 1 to 7, so the output order is fixed no matter what order they
    /// were read in.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("AbilityEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Value fields are guarded by their flag only, so a flagged 0 is written while an
        // unflagged one is left out.
        if (__isset.id) {
          field.Name = "id";
          field.Type = Thrift.Protocol.TType.I64;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(Id);
          oprot.WriteFieldEnd();
        }
        if (__isset.typeId) {
          field.Name = "typeId";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(TypeId);
          oprot.WriteFieldEnd();
        }
        if (__isset.rarityId) {
          field.Name = "rarityId";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(RarityId);
          oprot.WriteFieldEnd();
        }
        if (__isset.stackSize) {
          field.Name = "stackSize";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(StackSize);
          oprot.WriteFieldEnd();
        }
        // Struct fields must also be non-null, since Write is called on the nested value itself.
        if (Spec != null && __isset.spec) {
          field.Name = "spec";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          Spec.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (CurrentRank != null && __isset.currentRank) {
          field.Name = "currentRank";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          CurrentRank.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (NextRank != null && __isset.nextRank) {
          field.Name = "nextRank";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          NextRank.Write(oprot);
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
namespace TelsaFen.MeldaVel.Protocol.Abilities
{

  /// <summary>A rank of an ability, with what it costs and how it changes the effects by effect index.</summary>
  [System.SerializableAttribute()]
  public class AbilityRankEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Field 1, the rank number; fields 2 to 4 are further 32-bit ints.
    /// </summary>
    private int _rank;
    private int _stackSize;
    private int _collectionRate;
    private int _resource1Uprank;
    /// <summary>
    /// Fields 5 to 7 are maps from 32-bit keys to doubles, and all three share one read and write
    /// shape.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, double> _applyTimeDiff;
    private System.Collections.Generic.Dictionary<int, double> _effectTimeDiff;
    private System.Collections.Generic.Dictionary<int, double> _valuesDiff;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool rank;
      public bool stackSize;
      public bool collectionRate;
      public bool resource1Uprank;
      public bool applyTimeDiff;
      public bool effectTimeDiff;
      public bool valuesDiff;
    }

    public AbilityRankEntity() {
    }

    public int Rank
    {
      get
      {
        return _rank;
      }
      set
      {
        __isset.rank = true;
        this._rank = value;
      }
    }

    public int StackSize
    {
      get
      {
        return _stackSize;
      }
      set
      {
        __isset.stackSize = true;
        this._stackSize = value;
      }
    }

    public int CollectionRate
    {
      get
      {
        return _collectionRate;
      }
      set
      {
        __isset.collectionRate = true;
        this._collectionRate = value;
      }
    }

    public int Resource1Uprank
    {
      get
      {
        return _resource1Uprank;
      }
      set
      {
        __isset.resource1Uprank = true;
        this._resource1Uprank = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, double> ApplyTimeDiff
    {
      get
      {
        return _applyTimeDiff;
      }
      set
      {
        __isset.applyTimeDiff = true;
        this._applyTimeDiff = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, double> EffectTimeDiff
    {
      get
      {
        return _effectTimeDiff;
      }
      set
      {
        __isset.effectTimeDiff = true;
        this._effectTimeDiff = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, double> ValuesDiff
    {
      get
      {
        return _valuesDiff;
      }
      set
      {
        __isset.valuesDiff = true;
        this._valuesDiff = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// For example, a rank message with field 1 set to 3 and field 7 holding {0: 1.5} yields Rank 3
    /// and a one-entry ValuesDiff, with the other five properties at their defaults and unflagged.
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
                Rank = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.I32) {
                StackSize = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.I32) {
                CollectionRate = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Resource1Uprank = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              // A map arriving under another wire type is skipped, and the dictionary stays as it
              // was.
              if (field.Type == Thrift.Protocol.TType.Map) {
                {
                  // A new dictionary per occurrence, so a repeated field 5 replaces the earlier
                  // map rather than merging with it.
                  ApplyTimeDiff = new System.Collections.Generic.Dictionary<int, double>();
                  // Each of the Count entries is a key followed by its value, read in that order.
                  Thrift.Protocol.TMap _map0 = iprot.ReadMapBegin();
                  for( int _i1 = 0; _i1 < _map0.Count; ++_i1)
                  {
                    int _key2;
                    double _val3;
                    _key2 = iprot.ReadI32();
                    _val3 = iprot.ReadDouble();
                    // Uses the indexer, not Add, so a key repeated within one map keeps its last
                    // value instead of throwing.
                    ApplyTimeDiff[_key2] = _val3;
                  }
                  iprot.ReadMapEnd();
                }
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == Thrift.Protocol.TType.Map) {
                {
                  EffectTimeDiff = new System.Collections.Generic.Dictionary<int, double>();
                  Thrift.Protocol.TMap _map4 = iprot.ReadMapBegin();
                  for( int _i5 = 0; _i5 < _map4.Count; ++_i5)
                  {
                    int _key6;
                    double _val7;
                    _key6 = iprot.ReadI32();
                    _val7 = iprot.ReadDouble();
                    EffectTimeDiff[_key6] = _val7;
                  }
                  iprot.ReadMapEnd();
                }
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == Thrift.Protocol.TType.Map) {
                {
                  ValuesDiff = new System.Collections.Generic.Dictionary<int, double>();
                  Thrift.Protocol.TMap _map8 = iprot.ReadMapBegin();
                  for( int _i9 = 0; _i9 < _map8.Count; ++_i9)
                  {
                    int _key10;
                    double _val11;
                    _key10 = iprot.ReadI32();
                    _val11 = iprot.ReadDouble();
                    // Same duplicate-key rule as the other two maps.
                    ValuesDiff[_key10] = _val11;
                  }
                  iprot.ReadMapEnd();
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
    /// Scalars go out first, then the three maps in field order.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("AbilityRankEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (__isset.rank) {
          field.Name = "rank";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Rank);
          oprot.WriteFieldEnd();
        }
        if (__isset.stackSize) {
          field.Name = "stackSize";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(StackSize);
          oprot.WriteFieldEnd();
        }
        if (__isset.collectionRate) {
          field.Name = "collectionRate";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(CollectionRate);
          oprot.WriteFieldEnd();
        }
        if (__isset.resource1Uprank) {
          field.Name = "resource1Uprank";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Resource1Uprank);
          oprot.WriteFieldEnd();
        }
        if (ApplyTimeDiff != null && __isset.applyTimeDiff) {
          field.Name = "applyTimeDiff";
          field.Type = Thrift.Protocol.TType.Map;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          {
            // The header states the key and value types and the entry count before the pairs.
            oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Double, ApplyTimeDiff.Count));
            // Entries go out in the dictionary's enumeration order, which is not guaranteed to be
            // sorted by key.
            foreach (int _iter12 in ApplyTimeDiff.Keys)
            {
              oprot.WriteI32(_iter12);
              oprot.WriteDouble(ApplyTimeDiff[_iter12]);
            }
            oprot.WriteMapEnd();
          }
          oprot.WriteFieldEnd();
        }
        if (EffectTimeDiff != null && __isset.effectTimeDiff) {
          field.Name = "effectTimeDiff";
          field.Type = Thrift.Protocol.TType.Map;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Double, EffectTimeDiff.Count));
            foreach (int _iter13 in EffectTimeDiff.Keys)
            {
              oprot.WriteI32(_iter13);
              oprot.WriteDouble(EffectTimeDiff[_iter13]);
            }
            oprot.WriteMapEnd();
          }
          oprot.WriteFieldEnd();
        }
        if (ValuesDiff != null && __isset.valuesDiff) {
          field.Name = "valuesDiff";
          field.Type = Thrift.Protocol.TType.Map;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Double, ValuesDiff.Count));
            foreach (int _iter14 in ValuesDiff.Keys)
            {
              oprot.WriteI32(_iter14);
              oprot.WriteDouble(ValuesDiff[_iter14]);
            }
            oprot.WriteMapEnd();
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
namespace TelsaFen.MeldaVel.Protocol.Abilities
{

  /// <summary>The skills of an ability: the root and the current one, with its meta.</summary>
  [System.SerializableAttribute()]
  public class AbilitySpecEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Field 1, the root skill as a SkillEntity from the battle protocol.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Battle.SkillEntity _root;
    /// <summary>
    /// Field 2, the current skill, of the same type as the root.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Battle.SkillEntity _current;
    /// <summary>
    /// Field 3, the title and animations.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Abilities.AbilityMetaEntity _meta;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool root;
      public bool current;
      public bool meta;
    }

    public AbilitySpecEntity() {
    }

    public TelsaFen.MeldaVel.Protocol.Battle.SkillEntity Root
    {
      get
      {
        return _root;
      }
      set
      {
        __isset.root = true;
        this._root = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Battle.SkillEntity Current
    {
      get
      {
        return _current;
      }
      set
      {
        __isset.current = true;
        this._current = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Abilities.AbilityMetaEntity Meta
    {
      get
      {
        return _meta;
      }
      set
      {
        __isset.meta = true;
        this._meta = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// All three fields are optional structs; a spec with no fields on the wire leaves all three
    /// null.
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
              if (field.Type == Thrift.Protocol.TType.Struct) {
                // Root reads a whole SkillEntity, whose own Read raises the depth again.
                Root = new TelsaFen.MeldaVel.Protocol.Battle.SkillEntity();
                Root.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                Current = new TelsaFen.MeldaVel.Protocol.Battle.SkillEntity();
                Current.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                Meta = new TelsaFen.MeldaVel.Protocol.Abilities.AbilityMetaEntity();
                Meta.Read(iprot);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("AbilitySpecEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Root, Current and Meta each need a non-null value and a raised flag to be written.
        if (Root != null && __isset.root) {
          field.Name = "root";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Root.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (Current != null && __isset.current) {
          field.Name = "current";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          Current.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (Meta != null && __isset.meta) {
          field.Name = "meta";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          Meta.Write(oprot);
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
namespace TelsaFen.MeldaVel.Protocol.Abilities
{

  /// <summary>An ability's title and its animation for each character id.</summary>
  [System.SerializableAttribute()]
  public class AbilityMetaEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Field 1, a string.
    /// </summary>
    private string _title;
    /// <summary>
    /// Field 2, a map from 32-bit keys to 64-bit values.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, long> _animations;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool title;
      public bool animations;
    }

    public AbilityMetaEntity() {
    }

    public string Title
    {
      get
      {
        return _title;
      }
      set
      {
        __isset.title = true;
        this._title = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, long> Animations
    {
      get
      {
        return _animations;
      }
      set
      {
        __isset.animations = true;
        this._animations = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// A meta with only a title leaves Animations null, not empty.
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
              if (field.Type == Thrift.Protocol.TType.String) {
                // A zero-length string gives an empty Title with its flag raised, which is
                // distinct from an absent field that leaves it null.
                Title = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.Map) {
                {
                  Animations = new System.Collections.Generic.Dictionary<int, long>();
                  Thrift.Protocol.TMap _map0 = iprot.ReadMapBegin();
                  for( int _i1 = 0; _i1 < _map0.Count; ++_i1)
                  {
                    int _key2;
                    long _val3;
                    _key2 = iprot.ReadI32();
                    _val3 = iprot.ReadI64();
                    // Repeated keys keep the last value.
                    Animations[_key2] = _val3;
                  }
                  iprot.ReadMapEnd();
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

    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("AbilityMetaEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A null title is left out, while an empty one is written and reads back as empty.
        if (Title != null && __isset.title) {
          field.Name = "title";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Title);
          oprot.WriteFieldEnd();
        }
        if (Animations != null && __isset.animations) {
          field.Name = "animations";
          field.Type = Thrift.Protocol.TType.Map;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          {
            // The header declares I32 keys and I64 values, matching the ReadI32 and ReadI64 calls
            // in Read.
            oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.I64, Animations.Count));
            foreach (int _iter4 in Animations.Keys)
            {
              oprot.WriteI32(_iter4);
              oprot.WriteI64(Animations[_iter4]);
            }
            oprot.WriteMapEnd();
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
namespace TelsaFen.MeldaVel.Protocol.Abilities
{

  /// <summary>A combo's skill.</summary>
  [System.SerializableAttribute()]
  public class ComboSpecEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Field 1 and the only field: a SkillEntity.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Battle.SkillEntity _current;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool current;
    }

    public ComboSpecEntity() {
    }

    public TelsaFen.MeldaVel.Protocol.Battle.SkillEntity Current
    {
      get
      {
        return _current;
      }
      set
      {
        __isset.current = true;
        this._current = value;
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
              if (field.Type == Thrift.Protocol.TType.Struct) {
                // A fresh SkillEntity per occurrence, read in full by its own Read.
                Current = new TelsaFen.MeldaVel.Protocol.Battle.SkillEntity();
                Current.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Every other ID is skipped, so this struct takes only its one skill from the stream.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ComboSpecEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Without a flagged, non-null skill, only the stop marker is written.
        if (Current != null && __isset.current) {
          field.Name = "current";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Current.Write(oprot);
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
namespace TelsaFen.MeldaVel.Protocol.Abilities
{

  /// <summary>The combos.</summary>
  [System.SerializableAttribute()]
  public class ComboSpecsEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Field 1, a list of ComboSpecEntity structs.
    /// </summary>
    private System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Abilities.ComboSpecEntity> _specValues;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool specValues;
    }

    public ComboSpecsEntity() {
    }

    public System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Abilities.ComboSpecEntity> SpecValues
    {
      get
      {
        return _specValues;
      }
      set
      {
        __isset.specValues = true;
        this._specValues = value;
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
              if (field.Type == Thrift.Protocol.TType.List) {
                {
                  // A fresh list per occurrence, filled in wire order.
                  SpecValues = new System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Abilities.ComboSpecEntity>();
                  Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
                  for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                  {
                    TelsaFen.MeldaVel.Protocol.Abilities.ComboSpecEntity _elem2;
                    _elem2 = new TelsaFen.MeldaVel.Protocol.Abilities.ComboSpecEntity();
                    // Each combo reads its nested skill.
                    _elem2.Read(iprot);
                    SpecValues.Add(_elem2);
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

    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ComboSpecsEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // An empty list is still written, with count 0, and reads back as an empty list rather
        // than null.
        if (SpecValues != null && __isset.specValues) {
          field.Name = "specValues";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, SpecValues.Count));
            foreach (TelsaFen.MeldaVel.Protocol.Abilities.ComboSpecEntity _iter3 in SpecValues)
            {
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
