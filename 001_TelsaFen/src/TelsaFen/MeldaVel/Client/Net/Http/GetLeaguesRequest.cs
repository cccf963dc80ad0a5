/*
 * Declares a parameterless GET of league metadata, read as a LeaguesListEntity.
 */
using TelsaFen.MeldaVel.Protocol.Meta;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/meta/leagues")]
    [Emits(typeof(LeaguesListEntity))]
    public class GetLeaguesRequest : GetHttpRequest {
    }
}
