/*
 * Changes the caller's country with an authorized PUT that has no body; the country string goes
 * unchanged into the route's {country} segment, and no reply entity is declared.
 */
using System.Collections.Generic;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/player/country/{country}")]
    public class PutUpdateCountryRequest : PayloadHttpRequest {
        private readonly string country;

        public PutUpdateCountryRequest(string country) : base(null) {
            this.country = country;
        }

        protected override string Method {
            get { return Methods.Put; }
        }

        public override bool Authorized {
            get { return true; }
        }

        /// <summary>
        /// The key must match the {country} placeholder in the Path attribute.
        /// </summary>
        protected override Dictionary<string, string> PathVariables {
            get { return new Dictionary<string, string> {{"country", country}}; }
        }
    }
}
