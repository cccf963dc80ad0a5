namespace TelsaFen.MeldaVel.Client.Util.Sfs.Battle
{
    /// <summary>
    /// The connection to the battle server on Urls.BattlePort, which the arena's layers import.
    /// </summary>
    public class BattleConnection
    {
    }
}
