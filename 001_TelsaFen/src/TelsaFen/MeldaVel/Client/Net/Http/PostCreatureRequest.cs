/*
 * Creates a creature with an authorized POST whose body is the entity serialized to Thrift bytes.
 * MimeType is not overridden, so the body carries the default octet-stream type.
 */
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Creatures;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/creature")]
    [Emits(typeof(CreatureEntity))]
    public class PostCreatureRequest : PayloadHttpRequest {
        public PostCreatureRequest(CreatureEntity entity) : base(RichThrift.asBytes(entity)) {
        }

        public override bool Authorized {
            get { return true; }
        }

        protected override string Method {
            get { return Methods.Post; }
        }
    }
}
