/*
 * Declares a parameterless GET of the elections leaderboard, read as a PlayersListEntity.
 */
using TelsaFen.MeldaVel.Protocol.Players;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/players/top/elections")]
    [Emits(typeof(PlayersListEntity))]
    public class GetElectionsTopRequest : GetHttpRequest {
    }
}
