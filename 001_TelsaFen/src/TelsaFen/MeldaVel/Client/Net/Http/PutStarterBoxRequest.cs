/*
 * Marked obsolete. It issues an authorized PUT with no body to the general starter-box purchase
 * route and expects a StarterBoxEntity.
 */
using TelsaFen.MeldaVel.Protocol.Purchases;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/purchase/starter/box")]
    [Emits(typeof(StarterBoxEntity))]
    [System.Obsolete]
    public class PutStarterBoxRequest : PayloadHttpRequest {
        public PutStarterBoxRequest() : base(null) {
        }

        public override bool Authorized {
            get { return true; }
        }

        protected override string Method {
            get { return Methods.Put; }
        }
    }
}
