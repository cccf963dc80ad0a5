/*
 * Declares a parameterless GET of collection progress, answered with a CollectionListEntity.
 */
using TelsaFen.MeldaVel.Protocol.Meta;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/meta/collection")]
    [Emits(typeof(CollectionListEntity))]
    public class GetCollectionProgressRequest : GetHttpRequest {
    }
}
