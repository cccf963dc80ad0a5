/*
 * Helpers that switch GameObjects on and off singly or in batches, set a button's label, and test
 * whether an object is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Util
{
    public static class GameObjects
    {
        public static void NotActive(params GameObject[] objects)
        {
            foreach (GameObject obj in objects)
            {
                obj.SetActive(false);
            }
        }

        public static void Active(params GameObject[] objects)
        {
            foreach (GameObject obj in objects)
            {
                obj.SetActive(true);
            }
        }

        public static void NotActive(this GameObject obj)
        {
            obj.SetActive(false);
        }

        public static void Active(this GameObject obj)
        {
            obj.SetActive(true);
        }

        public static void SetText(this Button button, string text)
        {
            // Uses the first Text on the button or its children, and the assignment throws when
            // there is none.
            button.GetComponentInChildren<Text>().text = text;
        }

        public static bool IsEmptyUnsafe(this GameObject gameObject)
        {
            Component[] components = gameObject.GetComponents<Component>();
            int childCount = gameObject.transform.childCount;

            // Every GameObject carries a Transform, so a count of one means the object has only
            // its Transform and no child objects.
            return components.CountSafe() == 1 && 0 == childCount;
        }
    }
}
