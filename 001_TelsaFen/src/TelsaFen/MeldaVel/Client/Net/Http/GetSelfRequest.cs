/*
 * Fetches the caller's own player record with an authorized GET, read as a PlayerEntity.
 */
using TelsaFen.MeldaVel.Protocol.Players;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/player/self")]
    [Emits(typeof(PlayerEntity))]
    public class GetSelfRequest : GetHttpRequest {
        public override bool Authorized {
            get { return true; }
        }
    }
}
