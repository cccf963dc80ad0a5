/*
 * Loads a popup prefab from Resources, instantiates it at the origin and writes a signed number
 * into its text, colored by sign, with the popup set to destroy itself after three seconds.
 * NewInstance returns null when the prefab can't be loaded as a GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena
{
    public class DamagePopUpLayerBehaviour : MonoBehaviour
    {
        private const string PrefabPath = "Ui/Scenes/Arena/Effects/InfoPanel/PopUpPlayerInfo";
        private const float LifeTime = 3;
        
        [SerializeField] private Text valueText;
        [SerializeField] private Color positiveColor;
        [SerializeField] private Color negativeColor;
        [SerializeField] private Animator animator;

        public static GameObject NewInstance(int value)
        {
            var prefab = Resources.Load(PrefabPath) as GameObject;
        
            if (null != prefab)
            {
                var instance = Instantiate (prefab, Vector3.zero, Quaternion.identity);
            
                if (null != instance)
                {
                    ApplyContent(instance, value);
                    
                    return instance;
                }
            }

            return null;
        }

        /// <summary>
        /// Works on any layout carrying this component; without one it changes nothing and
        /// schedules no destroy.
        /// </summary>
        public static void ApplyContent(GameObject layout, int value)
        {
            var behaviour = layout.GetComponent<DamagePopUpLayerBehaviour>();

            var text = value.ToString();
            
            if (null != behaviour)
            {
                // Zero counts as positive: 0 shows "+0", 7 shows "+7", and -5 shows "-5" from
                // ToString's own sign.
                if (value < 0)
                {
                    behaviour.valueText.color = behaviour.negativeColor;
                    text = value.ToString();
                }
                else
                {
                    behaviour.valueText.color = behaviour.positiveColor;
                    text = "+" + value;
                }
                
                behaviour.valueText.text = text;

                Destroy(layout, LifeTime);
            }
        }
    }
}
