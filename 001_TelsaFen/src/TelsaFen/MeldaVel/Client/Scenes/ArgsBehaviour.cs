/*
 * Carries arguments between scenes on one lazily created GameObject that survives scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Scenes
{
    public class ArgsBehaviour : MonoBehaviour
    {
        public const string ArgsObjectName = "__mf_scene_args";

        private static GameObject instance;

        public static ArgsBehaviour Instance
        {
            get
            {
                // Unity's null check is also true once the object has been destroyed, so a new one
                // is created then. DontDestroyOnLoad keeps it across scene changes.
                if (null == instance)
                {
                    instance = new GameObject(ArgsObjectName);
                    instance.AddComponent<ArgsBehaviour>();
                    DontDestroyOnLoad(instance);
                }
                return instance.GetComponent<ArgsBehaviour>();
            }
        }

        /// <summary>
        /// All five dictionaries are null until Clear is called, which replaces each one with a new
        /// empty dictionary.
        /// </summary>
        public Dictionary<string, bool> BoolArgs { get; set; }
        public Dictionary<string, int> IntArgs { get; set; }
        public Dictionary<string, long> LongArgs { get; set; }
        public Dictionary<string, string> StringArgs { get; set; }
        public Dictionary<string, object> ObjectArgs { get; set; }

        public void Clear()
        {
            BoolArgs = new Dictionary<string, bool>();
            IntArgs = new Dictionary<string, int>();
            LongArgs = new Dictionary<string, long>();
            StringArgs = new Dictionary<string, string>();
            ObjectArgs = new Dictionary<string, object>();
        }
    }
}
