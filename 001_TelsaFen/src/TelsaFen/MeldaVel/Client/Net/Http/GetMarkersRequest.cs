/*
 * Requests map markers around a point and reads them as a MarkersEntity; latitude, longitude and
 * an integer radius go out as query parameters.
 */
using System.Collections.Generic;
using System.Globalization;
using TelsaFen.MeldaVel.Protocol.Markers;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/markers")]
    [Emits(typeof(MarkersEntity))]
    public class GetMarkersRequest : GetHttpRequest {
        private readonly double lat, lng;
        private readonly int radius;

        public GetMarkersRequest(double lat, double lng, int radius) {
            this.lat = lat;
            this.lng = lng;
            this.radius = radius;
        }

        /// <summary>
        /// Example: lat 52.5, lng 13.4 and radius 500 give lat=52.5, lng=13.4 and radius=500. Under
        /// a decimal-comma culture, a plain ToString would give "52,5".
        /// </summary>
        protected override Dictionary<string, string> QueryVariables {
            get {
                // The invariant culture keeps a decimal point whatever the device's culture.
                return new Dictionary<string, string> {
                    {"lat", lat.ToString(CultureInfo.InvariantCulture)},
                    {"lng", lng.ToString(CultureInfo.InvariantCulture)},
                    {"radius", radius.ToString()}
                };
            }
        }
    }
}
