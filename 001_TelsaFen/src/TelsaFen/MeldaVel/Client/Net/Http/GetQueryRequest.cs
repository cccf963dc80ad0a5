/*
 * Polls the battle queue status with an authorized GET, answered with a PassEntity.
 */
using TelsaFen.MeldaVel.Protocol.Queue;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/battle/queue/query")]
    [Emits(typeof(PassEntity))]
    public class GetQueryRequest : GetHttpRequest {
        public override bool Authorized {
            get { return true; }
        }
    }
}
