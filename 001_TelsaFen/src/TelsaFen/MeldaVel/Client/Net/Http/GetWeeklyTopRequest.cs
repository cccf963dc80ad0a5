/*
 * Declares a parameterless GET of the weekly leaderboard, read as a PlayersListEntity.
 */
using TelsaFen.MeldaVel.Protocol.Players;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/players/top/weekly")]
    [Emits(typeof(PlayersListEntity))]
    public class GetWeeklyTopRequest : GetHttpRequest {
    }
}
