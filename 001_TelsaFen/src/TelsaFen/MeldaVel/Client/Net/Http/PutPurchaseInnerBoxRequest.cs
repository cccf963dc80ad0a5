/*
 * Buys an inner box for a rank with an authorized PUT that has no body, and reads the outcome as a
 * PurchaseEntity.
 */
using System.Collections.Generic;
using TelsaFen.MeldaVel.Protocol.Purchases;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/purchase/inner/box")]
    [Emits(typeof(PurchaseEntity))]
    public class PutPurchaseInnerBoxRequest : PayloadHttpRequest {
        private readonly int rankId;

        public PutPurchaseInnerBoxRequest(int rankId) : base(null) {
            this.rankId = rankId;
        }

        /// <summary>
        /// The query key is the short name rId, not rankId; for example, rank 3 sends rId=3.
        /// </summary>
        protected override Dictionary<string, string> QueryVariables {
            get {
                return new Dictionary<string, string> {
                    {"rId", rankId.ToString()}
                };
            }
        }

        public override bool Authorized {
            get { return true; }
        }

        protected override string Method {
            get { return Methods.Put; }
        }
    }
}
