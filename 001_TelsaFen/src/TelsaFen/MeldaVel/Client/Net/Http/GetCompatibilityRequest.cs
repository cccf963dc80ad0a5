/*
 * Asks the server whether a given client protocol version is compatible, sending that version as a
 * query parameter.
 */
using System.Collections.Generic;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/compatibility")]
    public class GetCompatibilityRequest : GetHttpRequest {
        private readonly int version;

        public GetCompatibilityRequest(int version) {
            this.version = version;
        }

        /// <summary>
        /// The default protocol version checked against the server is Versions.Current.
        /// </summary>
        public GetCompatibilityRequest() : this(Versions.Current) {
        }

        /// <summary>
        /// Example: new GetCompatibilityRequest(7) sends the single query pair version=7, with no
        /// path variables and no body.
        /// </summary>
        protected override Dictionary<string, string> QueryVariables {
            get { return new Dictionary<string, string> {{"version", version.ToString()}}; }
        }
    }
}
