/*
 * Queries an external geolocation service, not the game server, for an IP address's location as
 * XML, and parses the country code out of the reply.
 */
using System.Collections.Generic;
using System.Xml;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Root("http://freegeoip.net")]
    [Path("xml/{ip}")]
    public class GetCountryRequest : GetHttpRequest {
        private readonly string ip;

        public GetCountryRequest(string ip) {
            this.ip = ip;
        }

        public static string ParseCountryCodeOrNull(string xml) {
            var doc = new XmlDocument();
            // A null resolver stops the parser from fetching any external DTDs or entities the
            // reply refers to.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            XmlNode node = doc.DocumentElement.SelectSingleNode("/Response/CountryCode");
            return node != null ? node.InnerText : null;
        }

        protected override Dictionary<string, string> PathVariables {
            get { return new Dictionary<string, string> {{"ip", ip}}; }
        }
    }
}
