/*
 * Builds an alert layer from a prefab in Resources: NewInstance creates the layer object,
 * ApplyText sets its message, and ApplyActions adds one button per label that runs its action when
 * clicked. The static overloads look up the behaviour on a given layer object and do nothing when
 * it is absent. Callers therefore create the layer with NewInstance and then pass the returned
 * object to them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace TelsaFen.MeldaVel.Client.Util
{
    public class AlertLayerBehaviour : MonoBehaviour
    {
        private const string PrefabPath = "Ui/Prefabs/AlertLayer";

        [SerializeField]
        private GameObject buttonPrefab;
        [SerializeField]
        private Transform buttonsHolder;
        [SerializeField]
        private Text message;

        /// <summary>
        /// Returns null when no prefab loads from the path, so callers must check the result before
        /// passing it on.
        /// </summary>
        public static GameObject NewInstance()
        {
            GameObject prefab = Resources.Load(PrefabPath) as GameObject;

            if (null != prefab)
            {
                return Instantiate(prefab, Vector3.zero, Quaternion.identity);  
            }

            return null;
        }

        public static void ApplyActions(GameObject layer, Dictionary<string, Action> actions)
        {
            AlertLayerBehaviour behaviour = layer.GetComponent<AlertLayerBehaviour>();

            if (null != behaviour)
            {
                behaviour.ApplyActions(actions);
            }
        }

        public static void ApplyText(GameObject layer, string text)
        {
            AlertLayerBehaviour behaviour = layer.GetComponent<AlertLayerBehaviour>();

            if (null != behaviour)
            {
                behaviour.ApplyText(text);
            }
        }

        public void ApplyText(string text)
        {
            this.message.text = text;
        }

        /// <summary>
        /// Appends buttons on every call without removing earlier ones, in dictionary enumeration
        /// order, which Dictionary does not promise to be insertion order.
        /// </summary>
        public void ApplyActions(Dictionary<string, Action> actions)
        {
            foreach (KeyValuePair<string, Action> pair in actions)
            {
                GameObject newButton = Instantiate(buttonPrefab, Vector3.zero, Quaternion.identity);

                if (null != newButton)
                {
                    // Assigning parent keeps the world transform and can alter scale, so the scale
                    // is reset to one afterwards.
                    newButton.transform.parent = buttonsHolder;
                    newButton.transform.localScale = Vector3.one;

                    Text text = newButton.GetComponentInChildren<Text>();
                    Button button = newButton.GetComponent<Button>();

                    if (null != text)
                    {
                        text.text = pair.Key;
                    }

                    if (null != button)
                    {
                        // Copies the pair so each listener captures its own entry, because
                        // compilers before C# 5 share the foreach variable across iterations.
                        KeyValuePair<string, Action> current = pair;

                        button.onClick.AddListener(() =>
                        {
                            current.Value();
                        });
                    }
                }
            }
        }
    }
}
