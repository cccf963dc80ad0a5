/*
 * Joins the battle queue with an authorized POST carrying the enqueue entity, serialized to Thrift
 * bytes in the constructor. The reply is a PassEntity.
 */
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Queue;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/battle/enqueue")]
    [Emits(typeof(PassEntity))]
    public class PostEnqueueRequest : PayloadHttpRequest {
        public PostEnqueueRequest(EnqueueEntity entity) : base(RichThrift.asBytes(entity)) {
        }

        public override bool Authorized {
            get { return true; }
        }

        protected override string Method {
            get { return Methods.Post; }
        }
    }
}
