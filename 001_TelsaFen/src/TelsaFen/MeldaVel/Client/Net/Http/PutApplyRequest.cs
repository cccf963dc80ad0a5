/*
 * Applies a marker by id with an authorized PUT that has no body, and reads the result as a
 * PurchaseEntity.
 */
using System.Collections.Generic;
using TelsaFen.MeldaVel.Protocol.Purchases;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/marker/{id}/apply")]
    [Emits(typeof(PurchaseEntity))]
    public class PutApplyRequest : PayloadHttpRequest {
        private readonly long id;

        public PutApplyRequest(long id) : base(null) {
            this.id = id;
        }

        /// <summary>
        /// The long id becomes its decimal digits in the {id} segment; for example, 9001 becomes
        /// "9001".
        /// </summary>
        protected override Dictionary<string, string> PathVariables {
            get {
                return new Dictionary<string, string> {
                    {"id", id.ToString()}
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
