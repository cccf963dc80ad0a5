/*
 * Holds the background, skill and cast images and the cast-time text of one used-skill item.
 * UsedSkill reads them when filling the item, and CastTimeValue writes straight into the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena
{
    public class UsedSkillView : MonoBehaviour
    {
        [SerializeField] private Image backgroundImage;
        [SerializeField] private Image skillImage;
        [SerializeField] private Image castImage;
        [SerializeField] private Text castTimeText;

        public Image BackgroundImage
        {
            get { return backgroundImage; }
        }

        public Image SkillImage
        {
            get { return skillImage; }
        }

        public Image CastImage
        {
            get { return castImage; }
        }

        public string CastTimeValue
        {
            set { castTimeText.text = value; }
        }
    }
}
