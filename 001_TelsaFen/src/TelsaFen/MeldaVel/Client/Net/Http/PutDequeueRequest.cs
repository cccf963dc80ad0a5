/*
 * Leaves the battle queue with an authorized PUT that has no body and declares no reply entity.
 */
namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/battle/dequeue")]
    public class PutDequeueRequest : PayloadHttpRequest {
        public PutDequeueRequest() : base(null) {
        }

        public override bool Authorized {
            get { return true; }
        }

        protected override string Method {
            get { return Methods.Put; }
        }
    }
}
