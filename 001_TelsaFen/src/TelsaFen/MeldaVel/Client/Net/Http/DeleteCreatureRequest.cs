/*
 * Builds an authorized DELETE for one creature: the numeric id fills the route's {id} segment, and
 * the reply is declared as a LongIdEntity.
 */
using System.Collections.Generic;
using TelsaFen.MeldaVel.Protocol;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/creature/{id}")]
    [Emits(typeof(LongIdEntity))]
    public class DeleteCreatureRequest : PayloadHttpRequest {
        private readonly long id;

        public DeleteCreatureRequest(long id) : base(null) {
            this.id = id;
        }

        /// <summary>
        /// The key must match the {id} placeholder in the Path attribute. For example, id 42
        /// becomes the segment "42".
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
            get { return Methods.Delete; }
        }
    }
}
