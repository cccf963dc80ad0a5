namespace TelsaFen.MeldaVel.Client.Scenes.Arena
{
    /// <summary>
    /// Root of the Arena scene, which LoadingBehaviour loads once the queue has found a battle.
    /// </summary>
    public class ArenaBehaviour : BaseBehaviour
    {
    }
}
