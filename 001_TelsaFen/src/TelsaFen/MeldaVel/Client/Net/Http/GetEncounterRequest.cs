/*
 * Fetches the encounter for one arena and reads it as an EncounterEntity. The arena id string goes
 * into the route, and Authorized is overridden to true.
 */
using System.Collections.Generic;
using TelsaFen.MeldaVel.Protocol.Encounters;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/encounter/{arenaId}")]
    [Emits(typeof(EncounterEntity))]
    public class GetEncounterRequest : GetHttpRequest {
        private readonly string arenaId;

        public GetEncounterRequest(string arenaId) {
            this.arenaId = arenaId;
        }

        /// <summary>
        /// The key name must stay equal to the {arenaId} placeholder, or the segment is not filled.
        /// </summary>
        protected override Dictionary<string, string> PathVariables {
            get {
                return new Dictionary<string, string> {
                    {"arenaId", arenaId}
                };
            }
        }

        public override bool Authorized {
            get { return true; }
        }
    }
}
