/*
 * Base for requests that may carry a body. It stores the payload bytes given at construction and
 * attaches them, labelled with MimeType, to either the HttpWebRequest or the UnityWebRequest built
 * by the base class.
 */
using System.Net;
using UnityEngine.Networking;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    public abstract class PayloadHttpRequest : BaseHttpRequest {
        private readonly byte[] payload;

        protected PayloadHttpRequest(byte[] payload) {
            this.payload = payload;
        }

        public virtual string MimeType {
            get { return MimeTypes.Default; }
        }

        [System.Obsolete]
        public override HttpWebRequest ToWebRequest(string token = null, string locale = null, string forceRoot = null) {
            var req = base.ToWebRequest(token, locale, null);
            req.ContentType = MimeType;
            // ContentLength has to be set before GetRequestStream is called. A null or empty
            // payload sends no body, although ContentType is still set.
            if (!(payload == null || payload.Length == 0)) {
                req.ContentLength = payload.Length;
                var requestStream = req.GetRequestStream();
                requestStream.Write(payload, 0, payload.Length);
                requestStream.Close();
            }
            return req;
        }

        public override UnityWebRequest ToUnityWebRequest(string token = null, string locale = null, string forceRoot = null) {
            var req = base.ToUnityWebRequest(token, locale, forceRoot);
            if (!(payload == null || payload.Length == 0)) {
                // An empty payload gets no upload handler, so such Unity requests go out with
                // neither a body nor a content type.
                req.uploadHandler = new UploadHandlerRaw(payload) {contentType = MimeType};
            }
            return req;
        }

        public static class MimeTypes {
            public const string Default = "application/octet-stream";
            public const string Thrift = "application/x-thrift";
            public const string Json = "application/json";
        }
    }
}
