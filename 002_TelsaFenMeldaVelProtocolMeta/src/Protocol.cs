/*
 * Defines Thrift wire structs. Each class keeps its fields private behind properties whose setters
 * also raise a matching presence flag in a public Isset struct. Read walks a TProtocol field by
 * field, dispatches on the numeric field ID, assigns through those setters, and skips unknown IDs
 * or mismatched types. Write emits flagged fields in ascending ID order and always ends with a
 * stop marker. Both methods bracket their work with the protocol's recursion-depth counter, so
 * nested structs share one depth count on the same protocol; these are the list elements in
 * LeaguesListEntity and the three struct fields of BattleExpEntity.
 */
namespace TelsaFen.MeldaVel.Protocol.Meta
{

  /// <summary>
  /// Carries one optional field, ID 1, a list of LeagueEntity structs; an instance with no list set
  /// writes as an empty struct holding only the stop marker.
  /// </summary>
  [System.SerializableAttribute()]
  public class LeaguesListEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Stays null until the setter or Read assigns it; Read always installs a fresh list rather
    /// than appending to an existing one.
    /// </summary>
    private System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Meta.LeagueEntity> _leagues;

    /// <summary>
    /// One flag per field, all false in a new instance because a struct field starts with default
    /// members.
    /// </summary>
    [System.SerializableAttribute()]
    public struct Isset {
      public bool leagues;
    }

    public LeaguesListEntity() {
    }

    public System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Meta.LeagueEntity> Leagues
    {
      get
      {
        return _leagues;
      }
      set
      {
        // The flag is raised for any assigned value, null included, so assigning null does not
        // clear presence; to drop the field again, reset __isset.leagues directly.
        __isset.leagues = true;
        this._leagues = value;
      }
    }

    /// <summary>
    /// This is public so a caller can clear a flag and leave a field off the wire without changing
    /// its value. Write and ToString decide presence from these flags, and skip a null value
    /// even when its flag is set.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Fills this instance from the protocol without resetting it first: fields absent from the
    /// input keep whatever value and flag they already had, and a field repeated in the input ends
    /// with its last occurrence.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      // Raised before reading and lowered in the finally block, so the protocol's depth counter
      // also covers each LeagueEntity element read below and is restored even when a read throws.
      iprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          // The Stop type marks the end of the struct's fields; Write emits it last, so this is
          // the loop's only normal exit.
          if (field.Type == Thrift.Protocol.TType.Stop) { 
            break;
          }
          // IDs here must match the IDs Write assigns; the field name sent on the wire plays no
          // part in dispatch.
          switch (field.ID)
          {
            case 1:
              // A field 1 with any type other than List is skipped whole, leaving Leagues
              // unchanged.
              if (field.Type == Thrift.Protocol.TType.List) {
                {
                  // Assigned through the property, so the flag is set even when the header count
                  // is 0 and the list stays empty.
                  Leagues = new System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Meta.LeagueEntity>();
                  Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
                  // The loop count comes from the list header; with a count of 2, two LeagueEntity
                  // instances are created, each read in full, and added in wire order.
                  for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                  {
                    TelsaFen.MeldaVel.Protocol.Meta.LeagueEntity _elem2;
                    _elem2 = new TelsaFen.MeldaVel.Protocol.Meta.LeagueEntity();
                    _elem2.Read(iprot);
                    Leagues.Add(_elem2);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                // Skip consumes the whole value of the given type, nested containers included, so
                // the next ReadFieldBegin starts at a field header.
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Pairs with the ReadFieldBegin above for every field, skipped ones included.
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
    /// A list that is flagged but empty is still written, as a header with count 0 and no elements.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      oprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LeaguesListEntity");
        oprot.WriteStructBegin(struc);
        // One TField is reused for every field written; each block overwrites Name, Type and ID
        // before WriteFieldBegin.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (Leagues != null && __isset.leagues) {
          field.Name = "leagues";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // The header declares Struct elements and takes Count now, so the number of element
            // writes below must equal it; changing the list during the foreach makes it throw.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Leagues.Count));
            foreach (TelsaFen.MeldaVel.Protocol.Meta.LeagueEntity _iter3 in Leagues)
            {
              _iter3.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        // Written unconditionally so a reader's field loop finds its end marker even when no field
        // was written.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Lists present fields separated by ", " via the __first flag; with no list set the result is
    /// "LeaguesListEntity()".
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("LeaguesListEntity(");
      bool __first = true;
      if (Leagues != null && __isset.leagues) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Leagues: ");
        // Append(object) uses the list object's own ToString rather than rendering each element.
        __sb.Append(Leagues);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
namespace TelsaFen.MeldaVel.Protocol.Meta
{

  /// <summary>
  /// Holds one optional I32 field, ID 1; because int cannot be null, presence depends on the flag
  /// alone.
  /// </summary>
  [System.SerializableAttribute()]
  public class MinRequiredEnergy : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    private int _energyAmount;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool energyAmount;
    }

    public MinRequiredEnergy() {
    }

    public int EnergyAmount
    {
      get
      {
        return _energyAmount;
      }
      set
      {
        // The flag is raised even for 0, so EnergyAmount = 0 puts field 1 with value 0 on the
        // wire, while a never-assigned instance writes no field at all although its getter also
        // returns 0.
        __isset.energyAmount = true;
        this._energyAmount = value;
      }
    }

    /// <summary>
    /// Code that must tell an absent value from a real 0 has to check __isset.energyAmount, since
    /// the getter returns 0 in both cases.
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
              if (field.Type == Thrift.Protocol.TType.I32) {
                // Assigned through the property, so reading field 1 also raises the flag; any I32,
                // negative included, is stored as is.
                EnergyAmount = iprot.ReadI32();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("MinRequiredEnergy");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Only the flag is checked, unlike reference-typed fields, since an int has no null state.
        if (__isset.energyAmount) {
          field.Name = "energyAmount";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(EnergyAmount);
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

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("MinRequiredEnergy(");
      bool __first = true;
      // With EnergyAmount set to 5 this yields "MinRequiredEnergy(EnergyAmount: 5)"; unset, it
      // gives "MinRequiredEnergy()".
      if (__isset.energyAmount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EnergyAmount: ");
        __sb.Append(EnergyAmount);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
namespace TelsaFen.MeldaVel.Protocol.Players
{

  /// <summary>
  /// Holds two optional I32 fields (IDs 1 and 2) and three optional nested structs (IDs 3 to 5);
  /// each nested struct reads and writes itself on the same protocol, inside this instance's depth
  /// increment.
  /// </summary>
  [System.SerializableAttribute()]
  public class BattleExpEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    private int _points;
    private int _overPoints;
    private TelsaFen.MeldaVel.Protocol.Players.LeagueRankLayerEntity _current;
    /// <summary>
    /// Same type as _current and handled the same way, but under ID 4 instead of 3.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Players.LeagueRankLayerEntity _nxt;
    private TelsaFen.MeldaVel.Protocol.Players.SeasonLayerEntity _currentSeasonLayer;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool points;
      public bool overPoints;
      public bool current;
      public bool nxt;
      public bool currentSeasonLayer;
    }

    public BattleExpEntity() {
    }

    public int Points
    {
      get
      {
        return _points;
      }
      set
      {
        // Raised for any value, 0 included, as with every setter in these classes.
        __isset.points = true;
        this._points = value;
      }
    }

    public int OverPoints
    {
      get
      {
        return _overPoints;
      }
      set
      {
        __isset.overPoints = true;
        this._overPoints = value;
      }
    }

    public TelsaFen.MeldaVel.Protocol.Players.LeagueRankLayerEntity Current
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

    public TelsaFen.MeldaVel.Protocol.Players.LeagueRankLayerEntity Nxt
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

    public TelsaFen.MeldaVel.Protocol.Players.SeasonLayerEntity CurrentSeasonLayer
    {
      get
      {
        return _currentSeasonLayer;
      }
      set
      {
        __isset.currentSeasonLayer = true;
        this._currentSeasonLayer = value;
      }
    }

    /// <summary>
    /// The flags are independent: Read or the setters can raise any subset, and Write and ToString
    /// only consider fields from that subset, in ID order.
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
          // Fields may arrive in any order; each case handles its own ID regardless of which came
          // first.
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
              if (field.Type == Thrift.Protocol.TType.I32) {
                OverPoints = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                // A fresh instance is created before reading, so a repeated field 3 replaces the
                // earlier value instead of merging into it.
                Current = new TelsaFen.MeldaVel.Protocol.Players.LeagueRankLayerEntity();
                Current.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              // A field 4 whose type is not Struct is skipped entirely, leaving any existing Nxt
              // in place.
              if (field.Type == Thrift.Protocol.TType.Struct) {
                Nxt = new TelsaFen.MeldaVel.Protocol.Players.LeagueRankLayerEntity();
                Nxt.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                // The nested Read raises the protocol depth once more, so this struct's fields are
                // read one level deeper than BattleExpEntity's own.
                CurrentSeasonLayer = new TelsaFen.MeldaVel.Protocol.Players.SeasonLayerEntity();
                CurrentSeasonLayer.Read(iprot);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BattleExpEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Fields go out in ascending ID order, 1 to 5; Read accepts them in any order.
        if (__isset.points) {
          field.Name = "points";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Points);
          oprot.WriteFieldEnd();
        }
        if (__isset.overPoints) {
          field.Name = "overPoints";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(OverPoints);
          oprot.WriteFieldEnd();
        }
        if (Current != null && __isset.current) {
          field.Name = "current";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          // The nested Write brackets itself with its own depth increment and ends with its own
          // stop marker before WriteFieldEnd closes field 3.
          Current.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (Nxt != null && __isset.nxt) {
          field.Name = "nxt";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          Nxt.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (CurrentSeasonLayer != null && __isset.currentSeasonLayer) {
          field.Name = "currentSeasonLayer";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          CurrentSeasonLayer.Write(oprot);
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

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("BattleExpEntity(");
      bool __first = true;
      // Example: Points = 10 and Current holding only LeagueId 2 give "BattleExpEntity(Points: 10,
      // Current: LeagueRankLayerEntity(LeagueId: 2))".
      if (__isset.points) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Points: ");
        __sb.Append(Points);
      }
      if (__isset.overPoints) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OverPoints: ");
        __sb.Append(OverPoints);
      }
      if (Current != null && __isset.current) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Current: ");
        __sb.Append(Current== null ? "<null>" : Current.ToString());
      }
      if (Nxt != null && __isset.nxt) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Nxt: ");
        __sb.Append(Nxt== null ? "<null>" : Nxt.ToString());
      }
      if (CurrentSeasonLayer != null && __isset.currentSeasonLayer) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CurrentSeasonLayer: ");
        // Appended as an object, so the text comes from SeasonLayerEntity's own ToString.
        __sb.Append(CurrentSeasonLayer);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
namespace TelsaFen.MeldaVel.Protocol.Players
{

  /// <summary>
  /// Holds two optional I32 fields, RankId as ID 1 and Points as ID 2, with nothing nested, so Read
  /// consumes input only through ReadI32 and Skip.
  /// </summary>
  [System.SerializableAttribute()]
  public class CollectionRankLayerEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    private int _rankId;
    private int _points;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool rankId;
      public bool points;
    }

    public CollectionRankLayerEntity() {
    }

    public int RankId
    {
      get
      {
        return _rankId;
      }
      set
      {
        __isset.rankId = true;
        this._rankId = value;
      }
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
                // A wrong-typed field 1, such as an I64, is skipped and RankId keeps its earlier
                // value and flag.
                RankId = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Points = iprot.ReadI32();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CollectionRankLayerEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (__isset.rankId) {
          field.Name = "rankId";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(RankId);
          oprot.WriteFieldEnd();
        }
        if (__isset.points) {
          field.Name = "points";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Points);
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

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("CollectionRankLayerEntity(");
      bool __first = true;
      // With RankId 3 and Points 7 this yields "CollectionRankLayerEntity(RankId: 3, Points: 7)";
      // with only Points 7 set, __first is still true when Points is reached, so no separator
      // appears: "CollectionRankLayerEntity(Points: 7)".
      if (__isset.rankId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RankId: ");
        __sb.Append(RankId);
      }
      if (__isset.points) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Points: ");
        __sb.Append(Points);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
namespace TelsaFen.MeldaVel.Protocol.Players
{

  /// <summary>
  /// Holds four optional fields of three wire types: I32 at IDs 1 and 3, Double at ID 2 and I64 at
  /// ID 4; all are value types, so presence depends on the flags alone.
  /// </summary>
  [System.SerializableAttribute()]
  public class EnergyEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    private int _energy;
    private double _refreshRate;
    private int _resource2;
    private long _refreshesIn;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool energy;
      public bool refreshRate;
      public bool resource2;
      public bool refreshesIn;
    }

    public EnergyEntity() {
    }

    public int Energy
    {
      get
      {
        return _energy;
      }
      set
      {
        __isset.energy = true;
        this._energy = value;
      }
    }

    public double RefreshRate
    {
      get
      {
        return _refreshRate;
      }
      set
      {
        __isset.refreshRate = true;
        this._refreshRate = value;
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

    public long RefreshesIn
    {
      get
      {
        return _refreshesIn;
      }
      set
      {
        __isset.refreshesIn = true;
        this._refreshesIn = value;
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
                Energy = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              // Field 2 must arrive as Double; an integer-typed field 2 is skipped, not converted,
              // and RefreshRate stays as it was.
              if (field.Type == Thrift.Protocol.TType.Double) {
                RefreshRate = iprot.ReadDouble();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.I32) {
                Resource2 = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == Thrift.Protocol.TType.I64) {
                // Field 4 must arrive as I64; an I32 value under ID 4 is skipped rather than
                // widened.
                RefreshesIn = iprot.ReadI64();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("EnergyEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (__isset.energy) {
          field.Name = "energy";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Energy);
          oprot.WriteFieldEnd();
        }
        if (__isset.refreshRate) {
          field.Name = "refreshRate";
          field.Type = Thrift.Protocol.TType.Double;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(RefreshRate);
          oprot.WriteFieldEnd();
        }
        if (__isset.resource2) {
          field.Name = "resource2";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Resource2);
          oprot.WriteFieldEnd();
        }
        if (__isset.refreshesIn) {
          field.Name = "refreshesIn";
          field.Type = Thrift.Protocol.TType.I64;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          // Written as a full 64-bit value, so values beyond the int range survive a Write
          // followed by Read unchanged.
          oprot.WriteI64(RefreshesIn);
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

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("EnergyEntity(");
      bool __first = true;
      if (__isset.energy) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Energy: ");
        __sb.Append(Energy);
      }
      if (__isset.refreshRate) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RefreshRate: ");
        // Append(double) formats with the current culture, so the decimal separator in this text
        // can differ between machines.
        __sb.Append(RefreshRate);
      }
      if (__isset.resource2) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Resource2: ");
        __sb.Append(Resource2);
      }
      if (__isset.refreshesIn) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RefreshesIn: ");
        __sb.Append(RefreshesIn);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
namespace TelsaFen.MeldaVel.Protocol.Players
{

  /// <summary>
  /// Holds two optional I32 fields, LeagueId as ID 1 and BattleExp as ID 2; BattleExpEntity uses
  /// this type for both its Current and Nxt fields.
  /// </summary>
  [System.SerializableAttribute()]
  public class LeagueRankLayerEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    private int _leagueId;
    private int _battleExp;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool leagueId;
      public bool battleExp;
    }

    public LeagueRankLayerEntity() {
    }

    public int LeagueId
    {
      get
      {
        return _leagueId;
      }
      set
      {
        __isset.leagueId = true;
        this._leagueId = value;
      }
    }

    public int BattleExp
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

    public Isset __isset;

    /// <summary>
    /// When nested inside BattleExpEntity, this runs between that struct's ReadFieldBegin and
    /// ReadFieldEnd, and its Stop check ends only this inner loop.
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
                LeagueId = iprot.ReadI32();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.I32) {
                BattleExp = iprot.ReadI32();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LeagueRankLayerEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // The two fields are independent: with only battleExp flagged, the struct carries field 2
        // alone, and a freshly created reader instance keeps LeagueId at 0 with its flag false.
        if (__isset.leagueId) {
          field.Name = "leagueId";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(LeagueId);
          oprot.WriteFieldEnd();
        }
        if (__isset.battleExp) {
          field.Name = "battleExp";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(BattleExp);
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

    /// <summary>
    /// BattleExpEntity embeds this output after "Current: " and "Nxt: ".
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("LeagueRankLayerEntity(");
      bool __first = true;
      if (__isset.leagueId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LeagueId: ");
        __sb.Append(LeagueId);
      }
      if (__isset.battleExp) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BattleExp: ");
        __sb.Append(BattleExp);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
