/*
 * Read-only holder that carries a finished request's body bytes together with the response object
 * of the transport that produced it, either HttpWebResponse or UnityWebRequest.
 */
using System.Net;
using UnityEngine.Networking;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    public class ResultWrapper {
        private readonly byte[] bytes;
        private readonly HttpWebResponse response;
        private readonly UnityWebRequest unityResponse;

        /// <summary>
        /// None of the arguments is checked, so either response reference, or the bytes, may be
        /// null.
        /// </summary>
        public ResultWrapper(byte[] bytes, HttpWebResponse response, UnityWebRequest unityResponse) {
            this.bytes = bytes;
            this.response = response;
            this.unityResponse = unityResponse;
        }

        public byte[] Bytes {
            get { return bytes; }
        }

        public HttpWebResponse Response {
            get { return response; }
        }

        public UnityWebRequest UnityResponse {
            get { return unityResponse; }
        }
    }
}
