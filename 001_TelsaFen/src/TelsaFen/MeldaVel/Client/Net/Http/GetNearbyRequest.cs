/*
 * Requests players near a latitude and longitude within an integer radius, and reads the reply as
 * a MarkersEntity.
 */
using System.Collections.Generic;
using System.Globalization;
using TelsaFen.MeldaVel.Protocol.Markers;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/players/nearby")]
    [Emits(typeof(MarkersEntity))]
    public class GetNearbyRequest : GetHttpRequest {
        /// <summary>
        /// Same query shape as GetMarkersRequest, including the invariant number formatting.
        /// </summary>
        private readonly double lat, lng;
        /// <summary>
        /// The radius is sent exactly as given; no unit conversion happens here.
        /// </summary>
        private readonly int radius;

        public GetNearbyRequest(double lat, double lng, int radius) {
            this.lat = lat;
            this.lng = lng;
            this.radius = radius;
        }

        /// <summary>
        /// A new dictionary is built on every read, so the readonly fields remain the only state.
        /// For example, lat -33.9 is sent as "-33.9".
        /// </summary>
        protected override Dictionary<string, string> QueryVariables {
            get {
                return new Dictionary<string, string> {
                    {"lat", lat.ToString(CultureInfo.InvariantCulture)},
                    {"lng", lng.ToString(CultureInfo.InvariantCulture)},
                    {"radius", radius.ToString()}
                };
            }
        }
    }
}
