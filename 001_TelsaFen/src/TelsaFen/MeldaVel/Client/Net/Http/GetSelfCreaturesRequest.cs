/*
 * Fetches the caller's own creatures with an authorized GET, read as a CreaturesListEntity.
 */
using TelsaFen.MeldaVel.Protocol.Creatures;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/creatures/self")]
    [Emits(typeof(CreaturesListEntity))]
    public class GetSelfCreaturesRequest : GetHttpRequest {
        public override bool Authorized {
            get { return true; }
        }
    }
}
