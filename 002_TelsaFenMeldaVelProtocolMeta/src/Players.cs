/*
 * Player records for the Thrift wire format. PlayerEntity holds ids, names, two integer resources
 * and nested BattleExpEntity and CollectionRankEntity structs; CollectionRankEntity holds points
 * plus two CollectionRankLayerEntity layers; PlayersListEntity wraps a list of PlayerEntity. Each
 * class pairs its values with an Isset flag struct that every property setter marks, so Write
 * emits only assigned fields (and, for references, non-null ones), while Read marks exactly the
 * fields it decodes. Read and Write recurse into nested structs through the same protocol object,
 * each raising the protocol's recursion depth for the length of the call. SeasonLayerEntity reads
 * by skipping every field and writes an empty struct.
 */
namespace TelsaFen.MeldaVel.Protocol.Players
{

  /// <summary>A player: names, resources, battle experience and collection rank.</summary>
  [System.SerializableAttribute()]
  public class PlayerEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Field 1 on the wire, as a 64-bit integer. The fields below map to IDs 2 to 8 in declaration
    /// order, and Read and Write both depend on that numbering.
    /// </summary>
    private long _id;
    private string _playerId;
    private string _displayName;
    private string _countryCode;
    private int _resource1;
    private int _resource2;
    private TelsaFen.MeldaVel.Protocol.Players.BattleExpEntity _battleExp;
    private TelsaFen.MeldaVel.Protocol.Players.CollectionRankEntity _rank;

    /// <summary>
    /// One flag per field, all false on construction. A flag turns true when the matching setter
    /// runs, even for a value of 0 or null, and nothing in these classes resets it. Write tests
    /// these flags, so a field left at its default is omitted rather than written as zero.
    /// </summary>
    [System.SerializableAttribute()]
    public struct Isset {
      public bool id;
      public bool playerId;
      public bool displayName;
      public bool countryCode;
      public bool resource1;
      public bool resource2;
      public bool battleExp;
      public bool rank;
    }

    public PlayerEntity() {
    }

    public long Id
    {
      get
      {
        return _id;
      }
      set
      {
        // The flag is marked even for a value of 0, so Id = 0 makes Write emit field 1 with value
        // 0, whereas an Id that was never assigned is left out entirely.
        __isset.id = true;
        this._id = value;
      }
    }

    public string PlayerId
    {
      get
      {
        return _playerId;
      }
      set
      {
        // A null assignment still sets the flag, but Write also checks for null, so PlayerId =
        // null produces no field 2.
        __isset.playerId = true;
        this._playerId = value;
      }
    }

    public string DisplayName
    {
      get
      {
        return _displayName;
      }
      set
      {
        __isset.displayName = true;
        this._displayName = value;
      }
    }

    public string CountryCode
    {
      get
      {
        return _countryCode;
      }
      set
      {
        __isset.countryCode = true;
        this._countryCode = value;
      }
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

    public TelsaFen.MeldaVel.Protocol.Players.BattleExpEntity BattleExp
    {
      get
      {
        return _battleExp;
      }
      set
      {
        __isset.battleExp = true;
        this._battleExp = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Players.CollectionRankEntity Rank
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

    /// <summary>
    /// Callers can read or change these flags directly. Setting one to false suppresses that field
    /// in Write without changing the stored value.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Fills this instance from the next struct in iprot. Fields absent from the input keep their
    /// current values and flags, so reading into a reused instance can mix old and new data; a
    /// field that appears twice ends with the last value read.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      // Paired with the decrement in finally, so the depth count is restored even when a nested
      // read throws; the protocol uses this count to limit how deeply structs may nest.
      iprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          // Only a Stop marker ends the struct; without this check the loop would not terminate.
          if (field.Type == Thrift.Protocol.TType.Stop) { 
            break;
          }
          // Fields are matched by numeric ID, not by name, and their input order does not matter.
          // A known ID arriving with the wrong type is skipped: for example, field 5 sent as a
          // string leaves Resource1 and its flag untouched.
          switch (field.ID)
          {
            case 1:
              if (field.Type == Thrift.Protocol.TType.I64) {
                Id = iprot.ReadI64();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.String) {
                PlayerId = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.String) {
                DisplayName = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == Thrift.Protocol.TType.String) {
                CountryCode = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Resource1 = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Resource2 = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                // A fresh nested object is created for each occurrence of field 7, so any earlier
                // BattleExp object held elsewhere is not modified.
                BattleExp = new TelsaFen.MeldaVel.Protocol.Players.BattleExpEntity();
                BattleExp.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 8:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                Rank = new TelsaFen.MeldaVel.Protocol.Players.CollectionRankEntity();
                Rank.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs are consumed by Skip according to their wire type, which keeps the
            // reader positioned at the start of the following field.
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
    /// Emits the set fields in ascending ID order, whatever order they were read or assigned in,
    /// then a Stop marker. For example, an entity with only DisplayName = "x" and Resource1 = 0
    /// assigned writes field 3, then field 5 with value 0, then Stop.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PlayerEntity");
        oprot.WriteStructBegin(struc);
        // One TField is refilled for every field. Each one is passed to WriteFieldBegin before the
        // next overwrite, so reuse does not mix names, types or IDs.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (__isset.id) {
          field.Name = "id";
          field.Type = Thrift.Protocol.TType.I64;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(Id);
          oprot.WriteFieldEnd();
        }
        if (PlayerId != null && __isset.playerId) {
          field.Name = "playerId";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(PlayerId);
          oprot.WriteFieldEnd();
        }
        if (DisplayName != null && __isset.displayName) {
          field.Name = "displayName";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(DisplayName);
          oprot.WriteFieldEnd();
        }
        if (CountryCode != null && __isset.countryCode) {
          field.Name = "countryCode";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(CountryCode);
          oprot.WriteFieldEnd();
        }
        if (__isset.resource1) {
          field.Name = "resource1";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Resource1);
          oprot.WriteFieldEnd();
        }
        if (__isset.resource2) {
          field.Name = "resource2";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Resource2);
          oprot.WriteFieldEnd();
        }
        if (BattleExp != null && __isset.battleExp) {
          field.Name = "battleExp";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          BattleExp.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (Rank != null && __isset.rank) {
          field.Name = "rank";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          Rank.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // Read's loop ends only at this Stop marker; without it, the reader would treat whatever
        // follows as more fields.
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
namespace TelsaFen.MeldaVel.Protocol.Players
{

  /// <summary>A player's collection points with the current and next rank layers.</summary>
  [System.SerializableAttribute()]
  public class CollectionRankEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Field 1, as a 32-bit integer. Current and Nxt are fields 2 and 3, each a nested
    /// CollectionRankLayerEntity struct.
    /// </summary>
    private int _points;
    private TelsaFen.MeldaVel.Protocol.Players.CollectionRankLayerEntity _current;
    private TelsaFen.MeldaVel.Protocol.Players.CollectionRankLayerEntity _nxt;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool points;
      public bool current;
      public bool nxt;
    }

    public CollectionRankEntity() {
    }

    public int Points
    {
      get
      {
        return _points;
      }
      set
      {
        __isset.points = true;
        this._points = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Players.CollectionRankLayerEntity Current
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

    public TelsaFen.MeldaVel.Protocol.Players.CollectionRankLayerEntity Nxt
    {
      get
      {
        return _nxt;
      }
      set
      {
        __isset.nxt = true;
        this._nxt = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// Follows the same loop as PlayerEntity.Read and recurses into CollectionRankLayerEntity.Read
    /// for fields 2 and 3. A field that is absent leaves its reference as it was, which is null on
    /// a new instance.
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
                Points = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                Current = new TelsaFen.MeldaVel.Protocol.Players.CollectionRankLayerEntity();
                Current.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                Nxt = new TelsaFen.MeldaVel.Protocol.Players.CollectionRankLayerEntity();
                Nxt.Read(iprot);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CollectionRankEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (__isset.points) {
          field.Name = "points";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Points);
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
        // Nxt is written only when it is both assigned and non-null. Points, being a value type,
        // needs only its flag.
        if (Nxt != null && __isset.nxt) {
          field.Name = "nxt";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          Nxt.Write(oprot);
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
namespace TelsaFen.MeldaVel.Protocol.Players
{

  /// <summary>A list of players.</summary>
  [System.SerializableAttribute()]
  public class PlayersListEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Null until assigned or read. Read replaces it with a new list rather than appending to an
    /// existing one.
    /// </summary>
    private System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Players.PlayerEntity> _players;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool players;
    }

    public PlayersListEntity() {
    }

    public System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Players.PlayerEntity> Players
    {
      get
      {
        return _players;
      }
      set
      {
        __isset.players = true;
        this._players = value;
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
                  // A new list is built for each occurrence of field 1, so a repeated field
                  // discards the earlier elements. The header gives the element count and exactly
                  // that many PlayerEntity structs are read; a count of 0 yields an empty,
                  // non-null list with the flag set.
                  Players = new System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Players.PlayerEntity>();
                  Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
                  for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                  {
                    TelsaFen.MeldaVel.Protocol.Players.PlayerEntity _elem2;
                    _elem2 = new TelsaFen.MeldaVel.Protocol.Players.PlayerEntity();
                    _elem2.Read(iprot);
                    Players.Add(_elem2);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PlayersListEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (Players != null && __isset.players) {
          field.Name = "players";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // The header records the element type Struct and Players.Count, which tells Read how
            // many PlayerEntity values follow. Every element must be non-null because each is
            // written through its own Write; an empty list is still written as a zero-length list.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Players.Count));
            foreach (TelsaFen.MeldaVel.Protocol.Players.PlayerEntity _iter3 in Players)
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
namespace TelsaFen.MeldaVel.Protocol.Players
{

  /// <summary>The season layer of a player's battle experience; the client reads nothing from it.</summary>
  [System.SerializableAttribute()]
  public class SeasonLayerEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    [System.SerializableAttribute()]
    public struct Isset {
    }

    public SeasonLayerEntity() {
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
          // With only a default case, every field of the incoming struct is consumed and
          // discarded. Read therefore leaves the instance unchanged while still moving past the
          // whole struct.
          switch (field.ID)
          {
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
    /// Writes only a struct header and Stop, so the output always reads back as an empty struct.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SeasonLayerEntity");
        oprot.WriteStructBegin(struc);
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
