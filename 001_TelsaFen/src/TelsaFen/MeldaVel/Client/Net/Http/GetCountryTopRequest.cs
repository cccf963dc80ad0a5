/*
 * Fetches the leaderboard for one country and reads it as a PlayersListEntity; the country string
 * fills the route's {country} segment.
 */
using System.Collections.Generic;
using TelsaFen.MeldaVel.Protocol.Players;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/players/top/country/{country}")]
    [Emits(typeof(PlayersListEntity))]
    public class GetCountryTopRequest : GetHttpRequest {
        private readonly string country;

        public GetCountryTopRequest(string country) {
            this.country = country;
        }

        /// <summary>
        /// The country string is passed through exactly as given, and the key matches the
        /// placeholder name.
        /// </summary>
        protected override Dictionary<string, string> PathVariables {
            get {
                return new Dictionary<string, string> {
                    {"country", country}
                };
            }
        }
    }
}
