/*
 * Instantiates a character prefab from Resources by numeric type id, at the origin with no
 * rotation, or returns null if there is none.
 */
using TelsaFen.MeldaVel.Client.Models;
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Util.Behaviour
{
    public class CreaturePrefabBehaviour : MonoBehaviour
    {
        private const string PrefabPathFmt = "Characters/{0}/{1}";

        public static GameObject NewInstance(int typeId)
        {
            // The id fills both the folder and the file name; type 12 loads "Characters/12/12".
            if (Resources.Load(string.Format(PrefabPathFmt, typeId, typeId)) is GameObject layout)
            {
                return Instantiate(layout, Vector3.zero, Quaternion.identity);
            }

            return null;
        }
    }
}
