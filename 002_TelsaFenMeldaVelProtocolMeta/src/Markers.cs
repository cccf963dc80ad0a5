/*
 * Describes map contents for Thrift transfer. MarkersEntity holds two optional lists, one of
 * MarkerEntity items and one of PlayerMarkerEntity items, and each item holds an id, a latitude
 * and longitude pair, and an integer or string attribute or two. Serialization runs top-down:
 * MarkersEntity.Write frames each list with an element type and count, then calls Write on every
 * item in list order, and Read consumes the same count of items, building each element and calling
 * its Read before appending it. Every class tracks assigned members in a public Isset struct that
 * setters and Read raise and Write consults, so unassigned members never reach the wire.
 */
namespace TelsaFen.MeldaVel.Protocol.Markers
{

  /// <summary>The chests and players around a point of the map.</summary>
  [System.SerializableAttribute()]
  public class MarkersEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Null on a fresh instance; Read replaces it with a new list, so earlier contents are
    /// discarded rather than merged.
    /// </summary>
    private System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Markers.MarkerEntity> _markers;
    /// <summary>
    /// Carried under field ID 2, separately from the chest list; if the input has no field 2 this
    /// stays as it was.
    /// </summary>
    private System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Markers.PlayerMarkerEntity> _players;

    [System.SerializableAttribute()]
    public struct Isset {
      /// <summary>
      /// These flags are raised by the setters and by Read and are never lowered in this class;
      /// clearing one by hand through the public __isset field is how a member is dropped from
      /// Write output.
      /// </summary>
      public bool markers;
      public bool players;
    }

    public MarkersEntity() {
    }

    public System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Markers.MarkerEntity> Markers
    {
      get
      {
        return _markers;
      }
      set
      {
        // Stores the caller's list reference, so later changes to that list appear in the next
        // Write.
        __isset.markers = true;
        this._markers = value;
      }
    }

    public System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Markers.PlayerMarkerEntity> Players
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
      // While an element below is being read the depth count is one higher than here, so a marker
      // list sits two levels deep.
      iprot.IncrementRecursionDepth();
      try
      {
        Thrift.Protocol.TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          // A Stop header ends the struct; the loop has no other exit, so it relies on the
          // writer's stop marker.
          field = iprot.ReadFieldBegin();
          if (field.Type == Thrift.Protocol.TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              if (field.Type == Thrift.Protocol.TType.List) {
                {
                  // The list is assigned, and flagged, before any element is read, so if an
                  // element read throws, Markers already holds the items appended so far.
                  Markers = new System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Markers.MarkerEntity>();
                  // The header supplies the element count; for a count of 0 the loop body never
                  // runs and Markers ends as an empty, flagged list rather than null.
                  Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
                  for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                  {
                    TelsaFen.MeldaVel.Protocol.Markers.MarkerEntity _elem2;
                    _elem2 = new TelsaFen.MeldaVel.Protocol.Markers.MarkerEntity();
                    // Each element consumes its own nested struct, up to that struct's stop
                    // marker, before the next element begins.
                    _elem2.Read(iprot);
                    Markers.Add(_elem2);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                // A field 1 whose wire type is not a list is skipped whole, keeping the stream
                // aligned for the next field header.
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.List) {
                {
                  // Same pattern as field 1: a fresh list replaces any earlier Players value and
                  // receives exactly the header's count of items.
                  Players = new System.Collections.Generic.List<TelsaFen.MeldaVel.Protocol.Markers.PlayerMarkerEntity>();
                  Thrift.Protocol.TList _list3 = iprot.ReadListBegin();
                  for( int _i4 = 0; _i4 < _list3.Count; ++_i4)
                  {
                    TelsaFen.MeldaVel.Protocol.Markers.PlayerMarkerEntity _elem5;
                    _elem5 = new TelsaFen.MeldaVel.Protocol.Markers.PlayerMarkerEntity();
                    _elem5.Read(iprot);
                    Players.Add(_elem5);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              // IDs other than 1 and 2 are skipped, so data carrying extra fields still decodes.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("MarkersEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Both checks matter: a flagged null list is omitted rather than dereferenced, and an
        // unflagged list is omitted even if non-null.
        if (Markers != null && __isset.markers) {
          field.Name = "markers";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // The header announces struct elements and the current count: with 3 markers it
            // announces 3, and the loop writes exactly 3 nested structs, matching what Read will
            // consume.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Markers.Count));
            // Items are written in list order and Read appends them in the same order, so ordering
            // survives a round trip.
            foreach (TelsaFen.MeldaVel.Protocol.Markers.MarkerEntity _iter6 in Markers)
            {
              _iter6.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        // Players follows markers under ID 2, giving ascending IDs on the wire, though Read
        // accepts either order.
        if (Players != null && __isset.players) {
          field.Name = "players";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Players.Count));
            foreach (TelsaFen.MeldaVel.Protocol.Markers.PlayerMarkerEntity _iter7 in Players)
            {
              _iter7.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        // Written even when both lists are omitted, so an empty MarkersEntity encodes as a struct
        // with no fields and still decodes.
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
namespace TelsaFen.MeldaVel.Protocol.Markers
{

  /// <summary>A chest on the map.</summary>
  [System.SerializableAttribute()]
  public class MarkerEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Carried as a 64-bit integer under field ID 1.
    /// </summary>
    private long _id;
    /// <summary>
    /// Latitude and longitude travel as separate doubles under IDs 2 and 3; nothing here checks
    /// their ranges, so any double passes through unchanged.
    /// </summary>
    private double _lat;
    private double _lng;
    /// <summary>
    /// An int under ID 4, stored and sent with no interpretation in this class.
    /// </summary>
    private int _rankId;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool id;
      public bool lat;
      public bool lng;
      public bool rankId;
    }

    public MarkerEntity() {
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

    public double Lat
    {
      get
      {
        return _lat;
      }
      set
      {
        __isset.lat = true;
        this._lat = value;
      }
    }

    public double Lng
    {
      get
      {
        return _lng;
      }
      set
      {
        __isset.lng = true;
        this._lng = value;
      }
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

    public Isset __isset;

    /// <summary>
    /// Members absent from the input keep their prior values and flags; MarkersEntity.Read avoids
    /// mixing by using a new instance for every item.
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
              // The type must match exactly: an id sent as I32 is skipped, leaving Id unset,
              // rather than being widened to long.
              if (field.Type == Thrift.Protocol.TType.I64) {
                Id = iprot.ReadI64();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.Double) {
                Lat = iprot.ReadDouble();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.Double) {
                Lng = iprot.ReadDouble();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == Thrift.Protocol.TType.I32) {
                RankId = iprot.ReadI32();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("MarkerEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Value-type members have no null state, so the flag alone decides: a marker explicitly
        // placed at latitude 0.0 is still written, while one never assigned is omitted.
        if (__isset.id) {
          field.Name = "id";
          field.Type = Thrift.Protocol.TType.I64;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(Id);
          oprot.WriteFieldEnd();
        }
        if (__isset.lat) {
          field.Name = "lat";
          field.Type = Thrift.Protocol.TType.Double;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Lat);
          oprot.WriteFieldEnd();
        }
        if (__isset.lng) {
          field.Name = "lng";
          field.Type = Thrift.Protocol.TType.Double;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Lng);
          oprot.WriteFieldEnd();
        }
        // Written last at ID 4, keeping the fields in ascending ID order.
        if (__isset.rankId) {
          field.Name = "rankId";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(RankId);
          oprot.WriteFieldEnd();
        }
        // Ends the field list; Read's loop, and the list reader in MarkersEntity, rely on this
        // marker to move on.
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
namespace TelsaFen.MeldaVel.Protocol.Markers
{

  /// <summary>A player on the map.</summary>
  [System.SerializableAttribute()]
  public class PlayerMarkerEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// String id under field 1, separate from the numeric PlayerIndexId under field 2; both may be
    /// present together.
    /// </summary>
    private string _playerId;
    private long _playerIndexId;
    private double _lat;
    private double _lng;
    /// <summary>
    /// An int under field 5, stored and sent without interpretation here.
    /// </summary>
    private int _characterType;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool playerId;
      public bool playerIndexId;
      public bool lat;
      public bool lng;
      public bool characterType;
    }

    public PlayerMarkerEntity() {
    }

    public string PlayerId
    {
      get
      {
        return _playerId;
      }
      set
      {
        __isset.playerId = true;
        this._playerId = value;
      }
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

    public double Lat
    {
      get
      {
        return _lat;
      }
      set
      {
        __isset.lat = true;
        this._lat = value;
      }
    }

    public double Lng
    {
      get
      {
        return _lng;
      }
      set
      {
        __isset.lng = true;
        this._lng = value;
      }
    }

    public int CharacterType
    {
      get
      {
        return _characterType;
      }
      set
      {
        __isset.characterType = true;
        this._characterType = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// Same decoding scheme as MarkerEntity but with five IDs; the coordinates sit at IDs 3 and 4
    /// here rather than 2 and 3, so the two numberings must not be mixed up when editing either
    /// class.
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
              // A player id is taken only when the wire type is String; any other type skips it
              // and leaves PlayerId as it was.
              if (field.Type == Thrift.Protocol.TType.String) {
                PlayerId = iprot.ReadString();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == Thrift.Protocol.TType.I64) {
                PlayerIndexId = iprot.ReadI64();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == Thrift.Protocol.TType.Double) {
                Lat = iprot.ReadDouble();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == Thrift.Protocol.TType.Double) {
                Lng = iprot.ReadDouble();
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              // Highest known ID for this class; anything from 6 up falls to the default branch
              // and is skipped.
              if (field.Type == Thrift.Protocol.TType.I32) {
                CharacterType = iprot.ReadI32();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PlayerMarkerEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // The only reference-type member, so only it needs the null check; the four numeric
        // members below rely on their flags alone.
        if (PlayerId != null && __isset.playerId) {
          field.Name = "playerId";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(PlayerId);
          oprot.WriteFieldEnd();
        }
        if (__isset.playerIndexId) {
          field.Name = "playerIndexId";
          field.Type = Thrift.Protocol.TType.I64;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI64(PlayerIndexId);
          oprot.WriteFieldEnd();
        }
        if (__isset.lat) {
          field.Name = "lat";
          field.Type = Thrift.Protocol.TType.Double;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Lat);
          oprot.WriteFieldEnd();
        }
        if (__isset.lng) {
          field.Name = "lng";
          field.Type = Thrift.Protocol.TType.Double;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Lng);
          oprot.WriteFieldEnd();
        }
        // Written last at ID 5, keeping wire fields in ascending ID order.
        if (__isset.characterType) {
          field.Name = "characterType";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(CharacterType);
          oprot.WriteFieldEnd();
        }
        // Emitted even when no member is set, giving a valid empty struct that Read turns into an
        // instance with every flag false.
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
