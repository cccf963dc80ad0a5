/*
 * Holds configuration data carried over Thrift: a league with an id, a required point total and a
 * nested ability list; a list of collection ranks, each wrapping one rank-layer struct from the
 * Players namespace; and a list of creature types with a cost each. The list classes delegate to
 * their element classes, writing a struct-typed list header with the count and then calling each
 * element's Write, while their Read builds one new element per announced entry. Every class
 * records assigned members in a public Isset struct, raised by setters and by Read and checked by
 * Write, and brackets its work with paired recursion-depth calls.
 */
namespace TelsaFen.MeldaVel.Protocol.Meta
{

  /// <summary>A league: its id, the points it requires and the abilities it makes available.</summary>
  [System.SerializableAttribute()]
  public class LeagueEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Sent as I32 under field 1.
    /// </summary>
    private int _id;
    /// <summary>
    /// A point threshold sent as I32 under field 2; no range is enforced, so a negative value is
    /// stored and sent unchanged.
    /// </summary>
    private int _requiresPoints;
    /// <summary>
    /// A nested struct from the Abilities namespace; it stays null, and Write omits it, until
    /// assigned or decoded.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Abilities.AbilitiesListEntity _availableAbilities;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool id;
      public bool requiresPoints;
      /// <summary>
      /// Raised by the AvailableAbilities setter even for null, which Write then still skips
      /// through its null check.
      /// </summary>
      public bool availableAbilities;
    }

    public LeagueEntity() {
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

    public int RequiresPoints
    {
      get
      {
        return _requiresPoints;
      }
      set
      {
        __isset.requiresPoints = true;
        this._requiresPoints = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Abilities.AbilitiesListEntity AvailableAbilities
    {
      get
      {
        return _availableAbilities;
      }
      set
      {
        __isset.availableAbilities = true;
        this._availableAbilities = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// When abilities are present, the nested AbilitiesListEntity is read while this struct's depth
    /// level is still held, so the protocol sees at least two levels.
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
                // Id and RequiresPoints both arrive as I32, so only the field ID tells them apart;
                // swapping the IDs would silently swap the values.
                Id = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.I32) {
                RequiresPoints = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                // A new abilities object is built for each field 3 occurrence, so if the field
                // appears twice the later one replaces the earlier.
                AvailableAbilities = new TelsaFen.MeldaVel.Protocol.Abilities.AbilitiesListEntity();
                AvailableAbilities.Read(iprot);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LeagueEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Value members are written whenever flagged, so a league explicitly given Id 0 still
        // sends field 1.
        if (__isset.id) {
          field.Name = "id";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        if (__isset.requiresPoints) {
          field.Name = "requiresPoints";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(RequiresPoints);
          oprot.WriteFieldEnd();
        }
        // Written last; the nested object serializes itself inside this field's begin and end
        // pair.
        if (AvailableAbilities != null && __isset.availableAbilities) {
          field.Name = "availableAbilities";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          AvailableAbilities.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // Closes the struct so a reader's field loop ends here, even when no member was set.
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
namespace TelsaFen.MeldaVel.Protocol.Meta
{

  /// <summary>The collection ranks.</summary>
  [System.SerializableAttribute()]
  public class CollectionListEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Null until assigned or decoded; each element wraps one rank layer.
    /// </summary>
    private System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Meta.CollectionEntity> _ranks;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool ranks;
    }

    public CollectionListEntity() {
    }

    public System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Meta.CollectionEntity> Ranks
    {
      get
      {
        return _ranks;
      }
      set
      {
        __isset.ranks = true;
        this._ranks = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// Decoding field 1 replaces any earlier Ranks list with a fresh one filled from the wire.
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
              if (field.Type == Thrift.Protocol.TType.List) {
                {
                  // Assigning the new list first raises the flag, so a header with count 0 yields
                  // an empty flagged list, which Write later sends back as a zero-length list
                  // instead of omitting it.
                  Ranks = new System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Meta.CollectionEntity>();
                  Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
                  for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                  {
                    TelsaFen.MeldaVel.Protocol.Meta.CollectionEntity _elem2;
                    _elem2 = new TelsaFen.MeldaVel.Protocol.Meta.CollectionEntity();
                    // If reading the third of five elements throws, Ranks keeps the two already
                    // appended and the exception propagates after the depth counter is restored.
                    _elem2.Read(iprot);
                    Ranks.Add(_elem2);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Any field other than ID 1 is skipped, whatever its type.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CollectionListEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // An unassigned or null list is omitted, leaving only the stop marker.
        if (Ranks != null && __isset.ranks) {
          field.Name = "ranks";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // With 2 ranks the header announces 2 struct elements, and exactly 2 nested writes
            // follow.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Ranks.Count));
            foreach (TelsaFen.MeldaVel.Protocol.Meta.CollectionEntity _iter3 in Ranks)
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
namespace TelsaFen.MeldaVel.Protocol.Meta
{

  /// <summary>One collection rank.</summary>
  [System.SerializableAttribute()]
  public class CollectionEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// A struct from the Players namespace, held by reference; null until assigned or decoded.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Players.CollectionRankLayerEntity _rankLayer;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool rankLayer;
    }

    public CollectionEntity() {
    }

    public TelsaFen.MeldaVel.Protocol.Players.CollectionRankLayerEntity RankLayer
    {
      get
      {
        return _rankLayer;
      }
      set
      {
        __isset.rankLayer = true;
        this._rankLayer = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// Only field 1 is known; every other field, whatever its type, is skipped whole.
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
                // The nested struct is read in full, through its own stop marker, before the next
                // field header of this struct is read.
                RankLayer = new TelsaFen.MeldaVel.Protocol.Players.CollectionRankLayerEntity();
                RankLayer.Read(iprot);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CollectionEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Omitted when null or never assigned, in which case the encoded struct holds only the
        // stop marker.
        if (RankLayer != null && __isset.rankLayer) {
          field.Name = "rankLayer";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          RankLayer.Write(oprot);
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
namespace TelsaFen.MeldaVel.Protocol.Meta
{

  /// <summary>The creature types.</summary>
  [System.SerializableAttribute()]
  public class CreaturesTypesListEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Null until assigned or decoded; Write sends it only when it is flagged and non-null.
    /// </summary>
    private System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Meta.CreatureTypeEntity> _creaturesTypes;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool creaturesTypes;
    }

    public CreaturesTypesListEntity() {
    }

    public System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Meta.CreatureTypeEntity> CreaturesTypes
    {
      get
      {
        return _creaturesTypes;
      }
      set
      {
        __isset.creaturesTypes = true;
        this._creaturesTypes = value;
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
                  // As with the collection ranks, a fresh list is assigned before elements are
                  // read, so a zero-count header leaves an empty flagged list.
                  CreaturesTypes = new System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Meta.CreatureTypeEntity>();
                  Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
                  for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                  {
                    TelsaFen.MeldaVel.Protocol.Meta.CreatureTypeEntity _elem2;
                    _elem2 = new TelsaFen.MeldaVel.Protocol.Meta.CreatureTypeEntity();
                    // Each element's Read runs one depth level deeper and ends at that element's
                    // stop marker.
                    _elem2.Read(iprot);
                    CreaturesTypes.Add(_elem2);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CreaturesTypesListEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A list that was never assigned, or was set to null, is left out; an empty assigned list
        // is still written with count 0.
        if (CreaturesTypes != null && __isset.creaturesTypes) {
          field.Name = "creaturesTypes";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // The count comes from the list at write time and must equal the number of element
            // writes, which the foreach guarantees as long as the list is not changed during the
            // write.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, CreaturesTypes.Count));
            foreach (TelsaFen.MeldaVel.Protocol.Meta.CreatureTypeEntity _iter3 in CreaturesTypes)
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
namespace TelsaFen.MeldaVel.Protocol.Meta
{

  /// <summary>A creature type and its Resource2 cost.</summary>
  [System.SerializableAttribute()]
  public class CreatureTypeEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Both members are I32 values under IDs 1 and 2; only the ID distinguishes them on the wire.
    /// </summary>
    private int _typeId;
    /// <summary>
    /// Stored and sent without checks on sign or size.
    /// </summary>
    private int _resource2Cost;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool typeId;
      public bool resource2Cost;
    }

    public CreatureTypeEntity() {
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

    public int Resource2Cost
    {
      get
      {
        return _resource2Cost;
      }
      set
      {
        __isset.resource2Cost = true;
        this._resource2Cost = value;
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
                // A type id sent with any wire type other than I32 is skipped, leaving TypeId
                // unset.
                TypeId = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.I32) {
                // A cost sent as I64 is skipped rather than narrowed, so on a fresh instance
                // Resource2Cost stays 0 with its flag false.
                Resource2Cost = iprot.ReadI32();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CreatureTypeEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Unset members are omitted: a creature type with TypeId set but no cost encodes only
        // field 1, and a reader then sees resource2Cost unflagged.
        if (__isset.typeId) {
          field.Name = "typeId";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(TypeId);
          oprot.WriteFieldEnd();
        }
        if (__isset.resource2Cost) {
          field.Name = "resource2Cost";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Resource2Cost);
          oprot.WriteFieldEnd();
        }
        // Closing stop marker that the element loop in CreaturesTypesListEntity needs before it
        // reads the next element.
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
