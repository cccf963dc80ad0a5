/*
 * Reports the caller's own position and visibility with an authorized PUT, and reads the reply as
 * a PlayerMarkerEntity. All the data travels in the query string rather than a body.
 */
using System.Collections.Generic;
using System.Globalization;
using TelsaFen.MeldaVel.Protocol.Markers;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/player/point/self")]
    [Emits(typeof(PlayerMarkerEntity))]
    public class PutLatLngRequest : PayloadHttpRequest {
        private readonly double lat, lng;
        private readonly bool isVisible;

        public PutLatLngRequest(double lat, double lng, bool isVisible) : base(null) {
            this.lat = lat;
            this.lng = lng;
            this.isVisible = isVisible;
        }

        /// <summary>
        /// The flag is spelled out in lowercase because bool.ToString() gives "True" or "False".
        /// For example, (10.5, -3.25, false) sends lat=10.5, lng=-3.25 and is_visible=false.
        /// </summary>
        protected override Dictionary<string, string> QueryVariables {
            get {
                return new Dictionary<string, string> {
                    {"lat", lat.ToString(CultureInfo.InvariantCulture)},
                    {"lng", lng.ToString(CultureInfo.InvariantCulture)},
                    {"is_visible", isVisible ? "true" : "false"}
                };
            }
        }

        public override bool Authorized {
            get { return true; }
        }

        protected override string Method {
            get { return Methods.Put; }
        }
    }
}
