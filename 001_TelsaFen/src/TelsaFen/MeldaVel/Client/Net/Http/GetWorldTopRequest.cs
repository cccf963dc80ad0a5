/*
 * Declares a parameterless GET of the world leaderboard, read as a PlayersListEntity.
 */
using TelsaFen.MeldaVel.Protocol.Players;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/players/top/world")]
    [Emits(typeof(PlayersListEntity))]
    public class GetWorldTopRequest : GetHttpRequest {
    }
}
