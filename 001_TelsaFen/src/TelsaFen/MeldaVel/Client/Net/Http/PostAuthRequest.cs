/*
 * Sends an authentication entity as Thrift bytes in a POST body, declaring the Thrift MIME type,
 * and expects an AuthResultEntity. Authorized keeps the base default.
 */
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Auth;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/auth")]
    [Emits(typeof(AuthResultEntity))]
    public class PostAuthRequest : PayloadHttpRequest {
        public PostAuthRequest(AuthEntity entity) : base(RichThrift.asBytes(entity)) {
        }

        protected override string Method {
            get { return Methods.Post; }
        }

        public override string MimeType {
            get { return MimeTypes.Thrift; }
        }
    }
}
