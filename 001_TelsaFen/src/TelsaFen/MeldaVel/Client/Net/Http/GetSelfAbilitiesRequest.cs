/*
 * Fetches the caller's own abilities with an authorized GET, read as an AbilitiesListEntity.
 */
using TelsaFen.MeldaVel.Protocol.Abilities;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/abilities/self")]
    [Emits(typeof(AbilitiesListEntity))]
    public class GetSelfAbilitiesRequest : GetHttpRequest {
        public override bool Authorized {
            get { return true; }
        }
    }
}
