/*
 * Calls the elections starter-box purchase route with an authorized PUT that has no body, and
 * expects a StarterBoxEntity in return.
 */
using TelsaFen.MeldaVel.Protocol.Purchases;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/purchase/starter/box/elections")]
    [Emits(typeof(StarterBoxEntity))]
    public class PutElectionsBoxRequest : PayloadHttpRequest {
        public PutElectionsBoxRequest() : base(null) {
        }

        public override bool Authorized {
            get { return true; }
        }

        protected override string Method {
            get { return Methods.Put; }
        }
    }
}
