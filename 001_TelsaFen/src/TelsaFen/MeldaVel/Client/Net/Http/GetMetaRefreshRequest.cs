/*
 * Declares a parameterless GET on the utility endpoint for a metadata refresh, with no reply
 * entity declared.
 */
namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/utils/meta/refresh")]
    public class GetMetaRefreshRequest : GetHttpRequest {
    }
}
