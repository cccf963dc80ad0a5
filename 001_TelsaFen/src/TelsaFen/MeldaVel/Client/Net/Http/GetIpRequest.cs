/*
 * Asks an external IP lookup service at its root for the caller's public address, in a plain-text
 * reply.
 */
using System.Collections.Generic;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Root("http://api.ipify.org")]
    public class GetIpRequest : GetHttpRequest {
        protected override Dictionary<string, string> QueryVariables {
            get { return new Dictionary<string, string> {{"format", "text"}}; }
        }
    }
}
