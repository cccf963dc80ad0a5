/*
 * Box purchase records for the Thrift wire format. PurchaseEntity carries a box rank id, an energy
 * change and a nested BoxContentsEntity; that struct holds two integer resources and a list of
 * BoxAbilityEntity entries, each pairing an AbilityEntity with a count. StarterBoxEntity
 * separately pairs a CreatureEntity with an AbilityEntity. Each class records assigned fields in
 * an Isset struct set by its property setters. Write emits only flagged fields (and non-null
 * references) in ID order followed by a Stop marker, and Read fills fields by ID while skipping
 * unknown or mistyped ones. Nested structs are handled by calling their own Read and Write on the
 * same protocol.
 */
namespace TelsaFen.MeldaVel.Protocol.Purchases
{

  /// <summary>An opened box: its rank, the energy it cost and its contents.</summary>
  [System.SerializableAttribute()]
  public class PurchaseEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// IDs follow declaration order: BoxRankId is field 1 and EnergyDiff field 2, both as 32-bit
    /// integers, and BoxContents is field 3 as a struct.
    /// </summary>
    private int _boxRankId;
    /// <summary>
    /// A signed 32-bit value, so negative numbers round-trip unchanged. Like BoxRankId, it is
    /// written even when 0 once it has been assigned.
    /// </summary>
    private int _energyDiff;
    private TelsaFen.MeldaVel.Protocol.Purchases.BoxContentsEntity _boxContents;

    /// <summary>
    /// All flags start false and are set by the property setters, which Read also goes through.
    /// Write checks them to decide which fields exist on the wire.
    /// </summary>
    [System.SerializableAttribute()]
    public struct Isset {
      public bool boxRankId;
      public bool energyDiff;
      public bool boxContents;
    }

    public PurchaseEntity() {
    }

    public int BoxRankId
    {
      get
      {
        return _boxRankId;
      }
      set
      {
        __isset.boxRankId = true;
        this._boxRankId = value;
      }
    }

    public int EnergyDiff
    {
      get
      {
        return _energyDiff;
      }
      set
      {
        __isset.energyDiff = true;
        this._energyDiff = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Purchases.BoxContentsEntity BoxContents
    {
      get
      {
        return _boxContents;
      }
      set
      {
        __isset.boxContents = true;
        this._boxContents = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// Reads one struct. A BoxContents field calls BoxContentsEntity.Read, which reads each
    /// BoxAbilityEntity in turn, so one call can descend several levels, each adding to the
    /// protocol's recursion depth. Fields missing from the input keep their current values and
    /// flags.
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
                BoxRankId = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Field 2 must arrive typed I32; any other type is skipped, and EnergyDiff keeps its
            // prior value and flag.
            case 2:
              if (field.Type == Thrift.Protocol.TType.I32) {
                EnergyDiff = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                BoxContents = new TelsaFen.MeldaVel.Protocol.Purchases.BoxContentsEntity();
                BoxContents.Read(iprot);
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
    /// Example: with BoxRankId = 3 and BoxContents = null both assigned, only field 1 and Stop are
    /// written, because the null check drops field 3 even though its flag is set. An EnergyDiff
    /// that was never assigned is left out as well.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PurchaseEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (__isset.boxRankId) {
          field.Name = "boxRankId";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(BoxRankId);
          oprot.WriteFieldEnd();
        }
        if (__isset.energyDiff) {
          field.Name = "energyDiff";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(EnergyDiff);
          oprot.WriteFieldEnd();
        }
        if (BoxContents != null && __isset.boxContents) {
          field.Name = "boxContents";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          BoxContents.Write(oprot);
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
namespace TelsaFen.MeldaVel.Protocol.Purchases
{

  /// <summary>What a box gave: resources and abilities.</summary>
  [System.SerializableAttribute()]
  public class BoxContentsEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    private int _resource1;
    private int _resource2;
    /// <summary>
    /// Null until assigned or read. The order of abilities is preserved through Read and Write.
    /// </summary>
    private System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Purchases.BoxAbilityEntity> _abilities;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool resource1;
      public bool resource2;
      public bool abilities;
    }

    public BoxContentsEntity() {
    }

    public int Resource1
    {
      get
      {
        return _resource1;
      }
      set
      {
        __isset.resource1 = true;
        this._resource1 = value;
      }
    }

    public int Resource2
    {
      get
      {
        return _resource2;
      }
      set
      {
        __isset.resource2 = true;
        this._resource2 = value;
      }
    }

    public System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Purchases.BoxAbilityEntity> Abilities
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
          switch (field.ID)
          {
            case 1:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Resource1 = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Resource2 = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.List) {
                {
                  // Replaced, not appended to, on each occurrence of field 3. The loop reads
                  // exactly the count from the list header; for example, a header of 2 reads two
                  // BoxAbilityEntity structs. ReadListEnd must follow so the protocol stays
                  // positioned at the next field.
                  Abilities = new System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Purchases.BoxAbilityEntity>();
                  Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
                  for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                  {
                    TelsaFen.MeldaVel.Protocol.Purchases.BoxAbilityEntity _elem2;
                    _elem2 = new TelsaFen.MeldaVel.Protocol.Purchases.BoxAbilityEntity();
                    _elem2.Read(iprot);
                    Abilities.Add(_elem2);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BoxContentsEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (__isset.resource1) {
          field.Name = "resource1";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Resource1);
          oprot.WriteFieldEnd();
        }
        if (__isset.resource2) {
          field.Name = "resource2";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Resource2);
          oprot.WriteFieldEnd();
        }
        if (Abilities != null && __isset.abilities) {
          field.Name = "abilities";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          {
            // The header takes Abilities.Count, and the foreach then writes that many elements in
            // list order. Each element must be non-null because each is written through its own
            // Write.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Abilities.Count));
            foreach (TelsaFen.MeldaVel.Protocol.Purchases.BoxAbilityEntity _iter3 in Abilities)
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
namespace TelsaFen.MeldaVel.Protocol.Purchases
{

  /// <summary>An ability a box gave, and how many.</summary>
  [System.SerializableAttribute()]
  public class BoxAbilityEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Field 1 is a nested AbilityEntity struct and field 2 a 32-bit count.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity _ability;
    private int _count;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool ability;
      public bool count;
    }

    public BoxAbilityEntity() {
    }

    public TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity Ability
    {
      get
      {
        return _ability;
      }
      set
      {
        __isset.ability = true;
        this._ability = value;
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
                Ability = new TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity();
                Ability.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Count = iprot.ReadI32();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BoxAbilityEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Ability is omitted when null, so after Read an entry can have a count but a null
        // Ability, and consumers must allow for that.
        if (Ability != null && __isset.ability) {
          field.Name = "ability";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Ability.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // Count is written whenever it has been assigned, including 0 or negative values; no range
        // is enforced here.
        if (__isset.count) {
          field.Name = "count";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Count);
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
namespace TelsaFen.MeldaVel.Protocol.Purchases
{

  /// <summary>The starter box: a creature and an ability.</summary>
  [System.SerializableAttribute()]
  public class StarterBoxEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Creature is field 1 and CreatureAbility field 2. Both are nested structs read through their
    /// own Read methods.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Creatures.CreatureEntity _creature;
    private TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity _creatureAbility;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool creature;
      public bool creatureAbility;
    }

    public StarterBoxEntity() {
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

    public TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity CreatureAbility
    {
      get
      {
        return _creatureAbility;
      }
      set
      {
        __isset.creatureAbility = true;
        this._creatureAbility = value;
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
              // A new CreatureEntity is created for each field 1 found. A mistyped field 1 is
              // skipped, and Creature keeps whatever it held, which may be null.
              if (field.Type == Thrift.Protocol.TType.Struct) {
                Creature = new TelsaFen.MeldaVel.Protocol.Creatures.CreatureEntity();
                Creature.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                CreatureAbility = new TelsaFen.MeldaVel.Protocol.Abilities.AbilityEntity();
                CreatureAbility.Read(iprot);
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
    /// Both fields are optional on output. An instance with neither assigned writes an empty
    /// struct, which reads back with both references null and both flags false.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("StarterBoxEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (Creature != null && __isset.creature) {
          field.Name = "creature";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Creature.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (CreatureAbility != null && __isset.creatureAbility) {
          field.Name = "creatureAbility";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          CreatureAbility.Write(oprot);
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
