/*
 * Declares a parameterless GET of creature type metadata, answered with a
 * CreaturesTypesListEntity.
 */
using TelsaFen.MeldaVel.Protocol.Meta;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/meta/creatures/types")]
    [Emits(typeof(CreaturesTypesListEntity))]
    public class GetCreaturesTypesRequest : GetHttpRequest {
    }
}
