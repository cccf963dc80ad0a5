/*
 * Defines two Thrift-serializable structs for a finished battle: EncounterEntity wraps one nested
 * EncounterResultEntity, which carries a single enum value. Each class keeps a private field per
 * member plus a public Isset flag struct. Property setters raise a flag, Write emits only flagged
 * members, and Read raises flags for whatever it decodes. Serializing EncounterEntity calls Write
 * on the nested result inside its own field frame, and Read mirrors this by constructing and
 * filling a new result before the outer loop continues.
 */
namespace TelsaFen.MeldaVel.Protocol.Encounters
{

  /// <summary>A finished battle.</summary>
  [System.SerializableAttribute()]
  public class EncounterEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Null on a fresh instance, so Write omits field 1 until a result is assigned or decoded.
    /// </summary>
    private TelsaFen.MeldaVel.Protocol.Encounters.EncounterResultEntity _result;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool result;
    }

    public EncounterEntity() {
    }

    public TelsaFen.MeldaVel.Protocol.Encounters.EncounterResultEntity Result
    {
      get
      {
        return _result;
      }
      set
      {
        // The flag is raised even when the value is null; Write still skips a null Result, so
        // assigning null omits field 1 instead of throwing.
        __isset.result = true;
        this._result = value;
      }
    }

    public Isset __isset;

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      // Each nested Read or Write raises the protocol's depth count, and the finally block lowers
      // it again even when decoding throws, so a failed read does not leave the counter raised for
      // later calls.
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
          // Fields are matched by numeric ID, not name, so they may arrive in any order, and an
          // unknown ID is skipped rather than rejected.
          switch (field.ID)
          {
            case 1:
              // A field 1 carrying any type other than struct is skipped whole, leaving Result and
              // its flag unchanged.
              if (field.Type == Thrift.Protocol.TType.Struct) {
                Result = new TelsaFen.MeldaVel.Protocol.Encounters.EncounterResultEntity();
                Result.Read(iprot);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("EncounterEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // The stop marker below is written in all cases, so an empty EncounterEntity still
        // decodes.
        if (Result != null && __isset.result) {
          field.Name = "result";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Result.Write(oprot);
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
namespace TelsaFen.MeldaVel.Protocol.Encounters
{

  /// <summary>How a battle ended for the player.</summary>
  [System.SerializableAttribute()]
  public class EncounterResultEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    private TelsaFen.MeldaVel.Protocol.Battle.BattleResultType _resultType;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool resultType;
    }

    public EncounterResultEntity() {
    }

    public TelsaFen.MeldaVel.Protocol.Battle.BattleResultType ResultType
    {
      get
      {
        return _resultType;
      }
      set
      {
        __isset.resultType = true;
        this._resultType = value;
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
                // The wire integer is cast straight to the enum; C# permits an integer with no
                // named member, so such a value is kept as is.
                ResultType = (TelsaFen.MeldaVel.Protocol.Battle.BattleResultType)iprot.ReadI32();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("EncounterResultEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A value type has no null state, so only the flag decides: a fresh instance writes an
        // empty struct, while a ResultType explicitly set to the enum's zero value is still sent.
        if (__isset.resultType) {
          field.Name = "resultType";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ResultType);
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
