/*
 * Refreshes one creature's energy with an authorized PUT that has no body; the creature id fills
 * the route's {id} segment, and the reply is a LongIdEntity.
 */
using System.Collections.Generic;
using TelsaFen.MeldaVel.Protocol;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/creature/{id}/energy/refresh")]
    [Emits(typeof(LongIdEntity))]
    public class PutRefreshEnergyRequest : PayloadHttpRequest {
        private readonly long id;

        /// <summary>
        /// Passing null to the base means neither transport attaches a request body.
        /// </summary>
        public PutRefreshEnergyRequest(long id) : base(null) {
            this.id = id;
        }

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
