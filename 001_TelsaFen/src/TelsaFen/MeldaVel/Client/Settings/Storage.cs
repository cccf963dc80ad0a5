/*
 * Persists sign-in data, battle join details and toggles in PlayerPrefs behind the IStorage
 * interface. Each property passes its own name through CallerMemberName to a typed get or set
 * helper, so the property name is the PlayerPrefs key and renaming a property loses its stored
 * value. StorageImpl is a lazily created shared instance, and Clear removes every key, settings
 * included.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Settings
{
    /// <summary>
    /// The settings and sign-in values the scenes share.
    /// </summary>
    public interface IStorage
    {
        /// <summary>
        /// Derived from Token, so it has no setter.
        /// </summary>
        bool Authorized { get; }
        string Token { get; set; }
        long PlayerIndexId { get; set; }
        string BattleKey { get; set; }
        string ArenaId { get; set; }
        string BattleTag { get; set; }
        bool AlwaysArBattle { get; set; }
        bool DisclaimerComplete { get; set; }
        bool ShouldWatchAds { get; set; }
        long LastSelectedCreatureId { get; set; }
        bool VisibleOnMap { get; set; }
        /// <summary>
        /// Read-only through the interface; only StorageImpl exposes the setters of this flag and
        /// the three Env flags.
        /// </summary>
        bool SoundEnabled { get; }
        bool LocalEnv { get; }
        bool PtrEnv { get; }
        bool Eu1Env { get; }
    }

    /// <summary>
    /// Keeps each value in PlayerPrefs under the property's name, bools as 0/1 and longs as text,
    /// and saves on every write, so the values last between runs.
    /// </summary>
    public class StorageImpl : IStorage
    {
        /// <summary>
        /// Created on first use of Instance; it keeps no state of its own, since every property
        /// goes straight to PlayerPrefs.
        /// </summary>
        private static StorageImpl instance;

        public static StorageImpl Instance
        {
            get { return instance ?? (instance = new StorageImpl()); }
        }

        /// <summary>
        /// A guest counts as signed in once a token is stored; Clear signs it out.
        /// </summary>
        public bool Authorized
        {
            get { return !string.IsNullOrEmpty(Token); }
        }

        public string Token { get { return GetString(); } set { SetString(value); } }
        /// <summary>
        /// Longs are kept as text, e.g. 42 as "42"; a missing or unparsable value reads back as 0.
        /// </summary>
        public long PlayerIndexId { get { return GetLong(); } set { SetString(value.ToString()); } }
        public string BattleKey { get { return GetString(); } set { SetString(value); } }
        public string ArenaId { get { return GetString(); } set { SetString(value); } }
        public string BattleTag { get { return GetString(); } set { SetString(value); } }
        public long LastSelectedCreatureId { get { return GetLong(); } set { SetString(value.ToString()); } }
        /// <summary>
        /// Stored as a native int key, and reads as 0 when never written.
        /// </summary>
        public int LastLeagueRankId { get { return GetInt(0); } set { SetInt(value); } }

        public bool AlwaysArBattle { get { return GetBool(); } set { SetBool(value); } }
        public bool DisclaimerComplete { get { return GetBool(); } set { SetBool(value); } }
        public bool ShouldWatchAds { get { return GetBool(); } set { SetBool(value); } }
        public bool VisibleOnMap { get { return GetBool(); } set { SetBool(value); } }
        /// <summary>
        /// The only flag that defaults to true, so sound is on until it is turned off.
        /// </summary>
        public bool SoundEnabled { get { return GetBool(true); } set { SetBool(value); } }
        public bool BattleDetailsDigits { get { return GetBool(); } set { SetBool(value); } }
        public bool EmptyAiEnabled { get { return GetBool(); } set { SetBool(value); } }
        public bool ForceGuest { get { return GetBool(); } set { SetBool(value); } }
        public bool LocalEnv { get { return GetBool(); } set { SetBool(value); } }
        public bool PtrEnv { get { return GetBool(); } set { SetBool(value); } }
        public bool Eu1Env { get { return GetBool(); } set { SetBool(value); } }

        public void Clear()
        {
            // Removes every PlayerPrefs key the app has, not just the ones listed here, so all
            // flags return to their defaults and SoundEnabled turns back on.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }

        private static string GetString([CallerMemberName] string key = null)
        {
            // A missing key reads as the empty string, which Authorized treats as signed out.
            return PlayerPrefs.GetString(key, string.Empty);
        }

        private static long GetLong([CallerMemberName] string key = null)
        {
            long value;
            return long.TryParse(GetString(key), out value) ? value : 0;
        }

        private static int GetInt(int defaultValue, [CallerMemberName] string key = null)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        private static bool GetBool(bool defaultValue = false, [CallerMemberName] string key = null)
        {
            // Only a stored 1 is true and any other stored int is false; a missing key falls back
            // to defaultValue.
            return GetInt(defaultValue ? 1 : 0, key) == 1;
        }

        private static void SetString(string value, [CallerMemberName] string key = null)
        {
            // A null is stored as the empty string, so setting Token to null makes Authorized
            // false just as Clear does.
            PlayerPrefs.SetString(key, value ?? string.Empty);
            // Saving on every write flushes to disk at once, so a value persists even if the app
            // stops right after it is set.
            PlayerPrefs.Save();
        }

        private static void SetInt(int value, [CallerMemberName] string key = null)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        private static void SetBool(bool value, [CallerMemberName] string key = null)
        {
            SetInt(value ? 1 : 0, key);
        }
    }
}
