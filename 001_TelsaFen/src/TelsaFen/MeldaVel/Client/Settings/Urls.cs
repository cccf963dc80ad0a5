/*
 * Resolves which HTTP API address and battle server host the client uses, based on environment
 * flags read from an IStorage.
 */
namespace TelsaFen.MeldaVel.Client.Settings
{
    public static class Urls
    {
        public const int BattlePort = 9966;

        /// <summary>
        /// The default environment aliases the Ptr values, so falling through every flag gives the
        /// same result as PtrEnv.
        /// </summary>
        public const string HttpApi = Env.PtrHttpApi;
        public const string BattleHost = Env.PtrBattleHost;

        /// <summary>
        /// Flags are checked in a fixed order of Local, then Ptr, then Eu1. If several are set, the
        /// first match wins. ActiveBattleHost uses the same order, so both results stay in the same
        /// environment.
        /// </summary>
        public static string ActiveHttpApi(IStorage storage)
        {
            if (storage.LocalEnv)
            {
                return Env.LocalHttpApi;
            }

            if (storage.PtrEnv)
            {
                return Env.PtrHttpApi;
            }

            if (storage.Eu1Env)
            {
                return Env.Eu1HttpApi;
            }

            return HttpApi;
        }

        public static string ActiveBattleHost(IStorage storage)
        {
            if (storage.LocalEnv)
            {
                return Env.LocalBattleHost;
            }

            if (storage.PtrEnv)
            {
                return Env.PtrBattleHost;
            }

            if (storage.Eu1Env)
            {
                return Env.Eu1BattleHost;
            }

            return BattleHost;
        }

        public static class Env
        {
            public const string PtrHttpApi = "https://elections.game.example";
            public const string PtrBattleHost = "elections.game.example";

            public const string LocalHttpApi = "http://127.0.0.1:9009";
            public const string LocalBattleHost = "127.0.0.1";

            public const string Eu1HttpApi = "https://eu1.game.example";
            public const string Eu1BattleHost = "eu1.game.example";
        }
    }
}
