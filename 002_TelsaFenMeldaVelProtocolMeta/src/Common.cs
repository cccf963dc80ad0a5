/*
 * Holds two Thrift wire structs: one with no fields at all, and one with an optional string
 * message under field id 1. Each Read walks field headers until the Stop marker. It keeps
 * recognised fields of the expected type and skips the rest. Each Write emits only fields whose
 * Isset flag is true and whose value is non-null, then the Stop marker. Both raise the protocol's
 * recursion depth and lower it in a finally block, so a throwing read or write still leaves the
 * depth balanced.
 */
namespace TelsaFen.MeldaVel.Protocol
{

  /// <summary>The reply to a request that acts on one object by its id; the client reads nothing from it.</summary>
  [System.SerializableAttribute()]
  public class LongIdEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Has no flags, since the struct has no fields to track.
    /// </summary>
    [System.SerializableAttribute()]
    public struct Isset {
    }

    public LongIdEntity() {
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
            // Every incoming field is unknown here, so each one is skipped by its declared wire
            // type, and a reply that carries fields still reads without error.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LongIdEntity");
        oprot.WriteStructBegin(struc);
        // Only the Stop marker is written, so the encoded struct is empty.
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
namespace TelsaFen.MeldaVel.Protocol
{

  /// <summary>An error the server reports, with its message.</summary>
  [System.SerializableAttribute()]
  public class ErrorEntity : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    private string _message;

    [System.SerializableAttribute()]
    public struct Isset {
      public bool message;
    }

    public ErrorEntity() {
    }

    public string Message
    {
      get
      {
        return _message;
      }
      set
      {
        // The setter marks the field present even when the value is null; Write checks both the
        // flag and the value.
        __isset.message = true;
        this._message = value;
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
              // A field 1 with a wire type other than String is skipped, leaving Message and its
              // flag as they were.
              if (field.Type == Thrift.Protocol.TType.String) {
                Message = iprot.ReadString();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ErrorEntity");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // The flag can be true while Message is null, for example after assigning null, so a null
        // Message is left out rather than written.
        if (Message != null && __isset.message) {
          field.Name = "message";
          field.Type = Thrift.Protocol.TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Message);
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
