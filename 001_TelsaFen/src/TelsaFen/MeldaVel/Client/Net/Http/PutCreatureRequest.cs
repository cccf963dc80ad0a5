/*
 * Updates a creature with an authorized PUT: the id goes into the route, and the entity is
 * serialized to Thrift bytes to form the body.
 */
using System.Collections.Generic;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Creatures;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/creature/{id}")]
    [Emits(typeof(CreatureEntity))]
    public class PutCreatureRequest : PayloadHttpRequest {
        private readonly long id;

        /// <summary>
        /// The entity is serialized here in the constructor. The route id is passed separately and
        /// stored on its own.
        /// </summary>
        public PutCreatureRequest(long id, CreatureEntity entity) : base(RichThrift.asBytes(entity)) {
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
