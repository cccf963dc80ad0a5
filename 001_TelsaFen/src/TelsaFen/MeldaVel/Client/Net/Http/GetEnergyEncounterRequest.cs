/*
 * Declares a parameterless GET of the minimum energy needed for an encounter.
 */
using TelsaFen.MeldaVel.Protocol.Meta;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    [Path("/v1/meta/energy/encounter")]
    [Emits(typeof(MinRequiredEnergy))]
    public class GetEnergyEncounterRequest : GetHttpRequest {
    }
}
