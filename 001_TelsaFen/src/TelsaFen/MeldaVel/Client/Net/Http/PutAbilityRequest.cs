/*
 * Upgrades one ability with an authorized PUT that has no body; the ability id fills the route's
 * {id} segment, and the reply is an AbilitiesListEntity.
 */
using System.Collections.Generic;
using TelsaFen.MeldaVel.Protocol.Abilities;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/ability/{id}/upgrade")]
    [Emits(typeof(AbilitiesListEntity))]
    public class PutAbilityRequest : PayloadHttpRequest {
        private readonly long id;

        /// <summary>
        /// Passing a null payload means PayloadHttpRequest attaches no body on either transport.
        /// </summary>
        public PutAbilityRequest(long id) : base(null) {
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
