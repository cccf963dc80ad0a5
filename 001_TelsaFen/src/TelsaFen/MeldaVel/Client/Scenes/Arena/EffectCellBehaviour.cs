/*
 * Builds and updates a stat icon cell: a left- or right-facing prefab from Resources, a background
 * and text color chosen by whether the value text has a minus sign, and an icon sprite loaded
 * asynchronously from a path named by the type. ApplyContent remembers the last type applied, so
 * it reloads the icon only when the type changes. Callers keep the returned object and call
 * ApplyContent again to update it.
 */
using TelsaFen.MeldaVel.Client.Util;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena
{
    public class EffectCellBehaviour : MonoBehaviour
    {
        public const string AttackCellType = "AttackIcon";
        public const string DefenceCellType = "DefenceIcon";
        public const string SpeedCellType = "SpeedIcon";
        
        /// <summary>
        /// {0} is filled with the cell type, so "AttackIcon" gives ".../CharacterInfo/AttackIcon".
        /// </summary>
        private const string IconsFolderPath = "Ui/Scenes/Creatures/CharacterInfo/{0}";
        private const string RightSidedCellPrefabPath = "Ui/Prefabs/RightSidedEffectCellPrefab";
        private const string LeftSidedCellPrefabPath = "Ui/Prefabs/LeftSidedEffectCellPrefab";
        
        [SerializeField] private Image effectImage;
        [SerializeField] private Image backgroundNegativeImage;
        [SerializeField] private Image backgroundPositiveImage;
        [SerializeField] private Text text;
        [SerializeField] private Color negativeColor;
        [SerializeField] private Color positiveColor;
        private string currentType = string.Empty;

        public static GameObject NewInstance(string type, string value, bool isRightSided = false)
        {
            var resourcePath = (isRightSided) ? RightSidedCellPrefabPath : LeftSidedCellPrefabPath;
            
            var prefab = Resources.Load(resourcePath) as GameObject;
            var instance = Instantiate (prefab, Vector3.zero, Quaternion.identity);

            if (instance)
            {
                ApplyContent(instance, type, value);
            }
        
            return instance;
        }
        
        public static void ApplyContent(GameObject layout, string type, string effectText)
        {
            var behaviour = layout.GetComponent<EffectCellBehaviour>();

            if (behaviour)
            {
                // The sign test is textual: any "-" anywhere, as in "-3" or "-10%", selects the
                // negative look, while "5%" is positive.
                if (effectText.Contains("-"))
                {
                    behaviour.backgroundNegativeImage.gameObject.SetActive(true);
                    behaviour.backgroundPositiveImage.gameObject.SetActive(false);
                    behaviour.text.color = behaviour.negativeColor;
                }
                else
                {
                    behaviour.backgroundNegativeImage.gameObject.SetActive(false);
                    behaviour.backgroundPositiveImage.gameObject.SetActive(true);
                    behaviour.text.color = behaviour.positiveColor;
                }

                // currentType starts empty, so the first call always loads an icon.
                if (behaviour.currentType != type)
                {
                    behaviour.LoadEffectIcon(type).Subscribe((Sprite r) =>
                    {
                        // The sprite is null when the load fails, and the cell may be destroyed
                        // before the load completes; Unity's bool conversion catches both.
                        if (r && behaviour)
                        {
                            behaviour.effectImage.sprite = r;
                            // SetNativeSize resizes the image to the sprite's own pixel size.
                            behaviour.effectImage.SetNativeSize();
                        }
                    });
                }
            
                behaviour.text.text = effectText;

                behaviour.currentType = type;
            }
        }
    
        IObservable<Sprite> LoadEffectIcon(string type)
        {
            var localPath = string.Format(IconsFolderPath, type);

            // UniRx emits the finished request; the asset is cast to Sprite, giving null when
            // nothing or a non-sprite is found at that path.
            return Resources.LoadAsync<Sprite>(localPath)
                .AsObservable().Select(r => (r as ResourceRequest).asset as Sprite);
        }

        /// <summary>
        /// Lets callers holding the component remove its whole object; Unity completes the destroy
        /// at the end of the frame.
        /// </summary>
        public void Destroy()
        {
            Destroy(gameObject); 
        }
    }
}
