/*
 * Sets the caller's selected creature with an authorized PUT that has no body. Unlike
 * PutCreatureRequest, it sends the id in the query string, not the route.
 */
using System.Collections.Generic;
using TelsaFen.MeldaVel.Protocol;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/player/selected/creature/self")]
    [Emits(typeof(LongIdEntity))]
    public class PutLscRequest : PayloadHttpRequest {
        private readonly long id;

        public PutLscRequest(long id) : base(null) {
            this.id = id;
        }

        /// <summary>
        /// Example: id 15 sends the single query pair id=15, and the route stays unchanged.
        /// </summary>
        protected override Dictionary<string, string> QueryVariables {
            get {
                return new Dictionary<string, string>() {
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
