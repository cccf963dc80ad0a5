/*
 * Carries a player's creature roster over Thrift. A list struct holds creature structs, and each
 * creature holds an id, a type id, a list of 64-bit ability ids and a spec. The spec holds two
 * stat layers of one type, a root and a diff. Reading goes top-down: each parent constructs its
 * child and passes the same protocol to the child's Read. Writing mirrors this: the parent writes
 * the field header and the child writes its own struct body. Every property setter sets its Isset
 * flag, and Write uses those flags to decide which fields appear.
 */
namespace TelsaFen.MeldaVel.Protocol.Creatures
{

  /// <summary>A player's creatures.</summary>
  [System.SerializableAttribute()]
  public class CreaturesListEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    private System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Creatures.CreatureEntity> _creatures;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool creatures;
    }

    public CreaturesListEntity() {
    }

    public System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Creatures.CreatureEntity> Creatures
    {
      get
      {
        return _creatures;
      }
      set
      {
        // Assigning any list marks the field set. An empty list is later written as a zero-length
        // list, while a null one is not written at all.
        __isset.creatures = true;
        this._creatures = value;
      }
    }

    public Isset __isset;

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      // Depth is counted once per struct level, so a full roster read nests list, creature, spec
      // and layer, and a layer is read at depth four relative to the roster.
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
              // A field 1 with a wire type other than List is skipped and Creatures keeps its
              // earlier value; a repeated field 1 replaces the list with a new one instead of
              // appending to it.
              if (field.Type == Thrift.Protocol.TType.List) {
                {
                  Creatures = new System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Creatures.CreatureEntity>();
                  // The list header gives the element count, and the loop reads exactly that many
                  // creature structs from the same stream.
                  Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
                  for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                  {
                    TelsaFen.MeldaVel.Protocol.Creatures.CreatureEntity _elem2;
                    _elem2 = new TelsaFen.MeldaVel.Protocol.Creatures.CreatureEntity();
                    _elem2.Read(iprot);
                    // Adds through the property getter, which returns the list just assigned
                    // above.
                    Creatures.Add(_elem2);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CreaturesListEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Without both conditions no field 1 is written. Reading that output into a new object
        // then leaves Creatures null and its flag false.
        if (Creatures != null && __isset.creatures) {
          field.Name = "creatures";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // The header states the element type and count first. For example, three creatures
            // give a header of Struct with count 3, followed by three struct bodies written by
            // CreatureEntity.Write.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Creatures.Count));
            foreach (TelsaFen.MeldaVel.Protocol.Creatures.CreatureEntity _iter3 in Creatures)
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
namespace TelsaFen.MeldaVel.Protocol.Creatures
{

  /// <summary>A creature: its type, the abilities in its deck and its spec.</summary>
  [System.SerializableAttribute()]
  public class CreatureEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    private long _id;
    private int _typeId;
    /// <summary>
    /// Ability ids are 64-bit values, unlike the 32-bit entries of
    /// CreatureSpecLayerEntity.InvalidSkills.
    /// </summary>
    private System.Collections.Generic.List<long> _activeAbilities;
    private TelsaFen.MeldaVel.Protocol.Creatures.CreatureSpecEntity _spec;

    /// <summary>
    /// Id and TypeId are value types, so these flags are the only way to tell an unset field from
    /// one set to 0.
    /// </summary>
    [System.SerializableAttribute()]
    public struct Isset {
      public bool id;
      public bool typeId;
      public bool activeAbilities;
      public bool spec;
    }

    public CreatureEntity() {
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

    public System.Collections.Generic.List<long> ActiveAbilities
    {
      get
      {
        return _activeAbilities;
      }
      set
      {
        __isset.activeAbilities = true;
        this._activeAbilities = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Creatures.CreatureSpecEntity Spec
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

    public Isset __isset;

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TField field;
        // Flags and values are not cleared before reading. Reading into an object that already
        // holds data keeps any field the new input omits.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == Thrift.Protocol.TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // The switch keys on field id, not position, so fields may arrive in any order, and
            // each case checks the wire type before reading the value.
            case 1:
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
              if (field.Type == Thrift.Protocol.TType.List) {
                {
                  // A new list is made each time field 3 arrives, so a repeated field keeps only
                  // the ids from its last occurrence.
                  ActiveAbilities = new System.Collections.Generic.List<long>();
                  Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
                  for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                  {
                    long _elem2;
                    _elem2 = iprot.ReadI64();
                    ActiveAbilities.Add(_elem2);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                // The spec is assigned before it is read. If Spec.Read throws partway, Spec
                // already points at a partly filled object and its flag is set.
                Spec = new TelsaFen.MeldaVel.Protocol.Creatures.CreatureSpecEntity();
                Spec.Read(iprot);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CreatureEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Id is written whenever its flag is set, with no null check since it is a value type; an
        // Id set to 0 is still sent.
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
        // An empty ActiveAbilities list is written as a List header with count 0. For example, ids
        // 7 and 9 give a header of I64 with count 2, then the two 64-bit values.
        if (ActiveAbilities != null && __isset.activeAbilities) {
          field.Name = "activeAbilities";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I64, ActiveAbilities.Count));
            foreach (long _iter3 in ActiveAbilities)
            {
              oprot.WriteI64(_iter3);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        // The spec is written by its own Write call inside this field's header and end, so its
        // fields and its Stop marker sit nested within field 4.
        if (Spec != null && __isset.spec) {
          field.Name = "spec";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          Spec.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // Fields are written in id order 1 to 4, then the Stop marker that ends this creature's
        // struct.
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
namespace TelsaFen.MeldaVel.Protocol.Creatures
{

  /// <summary>A creature's stats and their change at the next rank.</summary>
  [System.SerializableAttribute()]
  public class CreatureSpecEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Both layers have the same type. This class only carries them and does not apply Diff to
    /// Root.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Creatures.CreatureSpecLayerEntity _root;
    private TelsaFen.MeldaVel.Protocol.Creatures.CreatureSpecLayerEntity _diff;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool root;
      public bool diff;
    }

    public CreatureSpecEntity() {
    }

    public TelsaFen.MeldaVel.Protocol.Creatures.CreatureSpecLayerEntity Root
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

    public TelsaFen.MeldaVel.Protocol.Creatures.CreatureSpecLayerEntity Diff
    {
      get
      {
        return _diff;
      }
      set
      {
        __isset.diff = true;
        this._diff = value;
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
                // A repeated field 1 builds a fresh layer each time, so only the last root sent
                // remains.
                Root = new TelsaFen.MeldaVel.Protocol.Creatures.CreatureSpecLayerEntity();
                Root.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                Diff = new TelsaFen.MeldaVel.Protocol.Creatures.CreatureSpecLayerEntity();
                Diff.Read(iprot);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CreatureSpecEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A root assigned as null sets the flag but is not written, so a reader of the output sees
        // no field 1.
        if (Root != null && __isset.root) {
          field.Name = "root";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Root.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (Diff != null && __isset.diff) {
          field.Name = "diff";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          Diff.Write(oprot);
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
namespace TelsaFen.MeldaVel.Protocol.Creatures
{

  /// <summary>A creature's stats and ability slots.</summary>
  [System.SerializableAttribute()]
  public class CreatureSpecLayerEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Every stat is a 32-bit signed int, and nothing here limits its range or sign.
    /// </summary>
    private int _maxSkills;
    private System.Collections.Generic.List<int> _invalidSkills;
    private int _attack;
    private int _speed;
    private int _defence;
    private int _health;
    private int _resource;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool maxSkills;
      public bool invalidSkills;
      public bool attack;
      public bool speed;
      public bool defence;
      public bool health;
      public bool resource;
    }

    public CreatureSpecLayerEntity() {
    }

    public int MaxSkills
    {
      get
      {
        return _maxSkills;
      }
      set
      {
        __isset.maxSkills = true;
        this._maxSkills = value;
      }
    }

    /// <summary>
    /// The list is kept as it arrives, in the same order and with any duplicates.
    /// </summary>
    public System.Collections.Generic.List<int> InvalidSkills
    {
      get
      {
        return _invalidSkills;
      }
      set
      {
        __isset.invalidSkills = true;
        this._invalidSkills = value;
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
            // A field with a known id but the wrong wire type is skipped like an unknown one, so
            // the matching stat stays unset.
            case 1:
              if (field.Type == Thrift.Protocol.TType.I32) {
                MaxSkills = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.List) {
                {
                  // A repeated field 2 replaces the earlier list instead of merging into it.
                  InvalidSkills = new System.Collections.Generic.List<int>();
                  Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
                  for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                  {
                    int _elem2;
                    _elem2 = iprot.ReadI32();
                    InvalidSkills.Add(_elem2);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Attack = iprot.ReadI32();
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
                Defence = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Health = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Resource = iprot.ReadI32();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CreatureSpecLayerEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Each int stat is written only when its flag is set. For example, a layer with only
        // Attack = 5 assigned writes field 3 with value 5 and then the Stop marker; MaxSkills,
        // Speed and the other stats are absent, not sent as zero.
        if (__isset.maxSkills) {
          field.Name = "maxSkills";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(MaxSkills);
          oprot.WriteFieldEnd();
        }
        // An empty InvalidSkills list is written as a zero-length I32 list; a null one is left out
        // even when its flag is set.
        if (InvalidSkills != null && __isset.invalidSkills) {
          field.Name = "invalidSkills";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, InvalidSkills.Count));
            foreach (int _iter3 in InvalidSkills)
            {
              oprot.WriteI32(_iter3);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        if (__isset.attack) {
          field.Name = "attack";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Attack);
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
        if (__isset.defence) {
          field.Name = "defence";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Defence);
          oprot.WriteFieldEnd();
        }
        if (__isset.health) {
          field.Name = "health";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Health);
          oprot.WriteFieldEnd();
        }
        if (__isset.resource) {
          field.Name = "resource";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Resource);
          oprot.WriteFieldEnd();
        }
        // The Stop marker ends this layer's struct body; the parent spec then closes field 1 or 2
        // around it.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        // Runs whether or not a write throws, so the depth raised for this struct level is always
        // undone.
        oprot.DecrementRecursionDepth();
      }
    }

  }

}
