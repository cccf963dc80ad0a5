/*
 * Fills a flip card with one reward: an amount of one of two resources, or an ability. Each static
 * Apply method finds the component on the given object, activates exactly one background layout,
 * sets the title and count text, picks a ribbon image through RenderMetaType, loads an icon
 * through LoadIcon, and passes the same reward to the reward info view. Both image loads are
 * asynchronous, so the text changes at once while the sprites arrive later. A load that yields no
 * texture leaves the previous sprite in place. An object without the component is left untouched,
 * and the info view is not updated either.
 */
using TelsaFen.MeldaVel.Client.Models.Entities;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Abilities;
using UnityEngine;
using UnityEngine.UI;
using TelsaFen.MeldaVel.Protocol.Battle;
using UniRx;
using TelsaFen.MeldaVel.Client.Scenes.Abilities.Views;

namespace TelsaFen.MeldaVel.Client.Scenes.Purchases.Views
{
    public class FlipCardViewBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Resource paths passed to Resources.LoadAsync, relative to a Resources folder.
        /// </summary>
        private const string Resource1IconPath = "Ui/Scenes/Shop/1gold";
        private const string Resource2IconPath = "Ui/Scenes/Shop/resource2";
        [SerializeField] private Text countText;
        [SerializeField] private Text titleText;
        [SerializeField] private Image iconImage;
        // Rarity
        [SerializeField] private Image typeImage;
        [SerializeField] private GameObject r1BgLayout;
        [SerializeField] private GameObject r2BgLayout;
        [SerializeField] private GameObject r3BgLayout;
        [SerializeField] private GameObject resource1BgLayout;
        [SerializeField] private GameObject resource2BgLayout;

        public static void ApplyResource1(GameObject layout, int count, RewardInfoViewBehaviour rewardInfoViewBehaviour)
        {
            var messages = Messages.UnsafeInstance();
            var gt = messages.Catalog;
            // Returns with no effect when the layout has no FlipCardViewBehaviour.
            var behaviour = layout.GetComponent<FlipCardViewBehaviour>();
            if (null != behaviour)
            {
                // Turn off bgs
                GameObjects.Active(behaviour.resource1BgLayout);
                GameObjects.NotActive(behaviour.r1BgLayout, behaviour.r2BgLayout, behaviour.r3BgLayout, behaviour.resource2BgLayout);
                behaviour.titleText.text = gt.GetString("Gold");
                // The count is shown with an x prefix, so 250 becomes x250.
                behaviour.countText.text = $"x{count}";
                // Passing isResource1 means the ribbon branch never reads the null entity.
                behaviour.RenderMetaType(null, true);
                behaviour.LoadIcon(Resource1IconPath);
                rewardInfoViewBehaviour.ApplyResource1(count);
            }
        }

        public static void ApplyResource2(GameObject layout, int count, RewardInfoViewBehaviour rewardInfoViewBehaviour)
        {
            var messages = Messages.UnsafeInstance();
            var gt = messages.Catalog;
            var behaviour = layout.GetComponent<FlipCardViewBehaviour>();
            if (null != behaviour)
            {
                GameObjects.Active(behaviour.resource2BgLayout);
                GameObjects.NotActive(behaviour.r1BgLayout, behaviour.r2BgLayout, behaviour.r3BgLayout, behaviour.resource1BgLayout);
                behaviour.titleText.text = gt.GetString("Gems");
                behaviour.countText.text = $"x{count}";
                // The positional arguments false, true select the second resource's ribbon.
                behaviour.RenderMetaType(null, false, true);
                behaviour.LoadIcon(Resource2IconPath);
                rewardInfoViewBehaviour.ApplyResource2(count);
            }
        }

        public static void ApplyAbility(GameObject layout, AbilityEntity ability, int count, RewardInfoViewBehaviour rewardInfoViewBehaviour)
        {
            var behaviour = layout.GetComponent<FlipCardViewBehaviour>();
            if (null != behaviour)
            {
                // A null or empty title is shown as ???.
                var title = string.IsNullOrEmpty(ability.Spec.Meta.Title) ? "???" : ability.Spec.Meta.Title;
                // Rarity sets the background here, in place of the resource backgrounds used by
                // the other two methods.
                behaviour.RenderRarity(ability);
                behaviour.titleText.text = title;
                behaviour.countText.text = $"x{count}";
                behaviour.RenderMetaType(ability);
                // Ability icons are found by type id, so type id 12 loads Skills/Icons/12.
                behaviour.LoadIcon($"Skills/Icons/{ability.TypeId}");
                rewardInfoViewBehaviour.ApplyAbility(ability, count);
            }
        }

        /// <summary>
        /// Loads the asset asynchronously and, if it is a Texture2D, wraps the whole texture in a
        /// sprite with a centre pivot for the icon. Any other asset type, or a missing asset,
        /// leaves the current sprite unchanged.
        /// </summary>
        private void LoadIcon(string path)
        {
            var imageRequest = Resources.LoadAsync(path);
            imageRequest.AsObservable().Subscribe((r) =>
            {
                if(r is ResourceRequest resourceRequest)
                {
                    if (resourceRequest.asset is Texture2D texture && null != texture)
                    {
                        var iconRect = new Rect(0, 0, texture.width, texture.height);
                        var iconPivot = new Vector2(0.5f, 0.5f);
                        var iconSprite = Sprite.Create(texture, iconRect, iconPivot);
                        if (null != iconSprite)
                        {
                            this.iconImage.sprite = iconSprite;
                        }
                    }
                }
            });
         
        }

        /// <summary>
        /// Only the R1 and R2 rarities get their own background; every other rarity id falls
        /// through to the r3 layout. The two resource backgrounds are turned off in every case.
        /// </summary>
        private void RenderRarity(AbilityEntity entity)
        {
            switch (entity.RarityId)
            {
                case CardViewBehaviour.RarityIdR1:
                    GameObjects.Active(r1BgLayout);
                    GameObjects.NotActive(r2BgLayout, r3BgLayout, resource1BgLayout, resource2BgLayout);
                    break;
                case CardViewBehaviour.RarityIdR2:
                    GameObjects.Active(r2BgLayout);
                    GameObjects.NotActive(r1BgLayout, r3BgLayout, resource1BgLayout, resource2BgLayout);
                    break;
                default:
                    GameObjects.Active(r3BgLayout);
                    GameObjects.NotActive(r2BgLayout, r1BgLayout, resource1BgLayout, resource2BgLayout);
                    break;
            }
        }

        /// <summary>
        /// The resource flags take priority over the entity, which is read only when both flags are
        /// false, so ability callers must pass a non-null entity. Buff shares the green ribbon with
        /// resource 1, Heal shares the orange ribbon with resource 2, and unknown meta types get
        /// purple.
        /// </summary>
        private void RenderMetaType(AbilityEntity entity, bool isResource1 = false, bool isResource2 = false)
        {
            string path;
            if (isResource1)
            {
                path = "Ui/Commons/Card/Big/RibbonGreen";
            }
            else if (isResource2)
            {
                path = "Ui/Commons/Card/Big/RibbonOrange";
            }
            else
            {
                switch (RichSkillEntity.LocalMetaType(entity.Spec.Root))
                {
                    case SkillMetaType.Attack:
                        path = "Ui/Commons/Card/Big/RibbonRed";
                        break;
                    case SkillMetaType.Buff:
                        path = "Ui/Commons/Card/Big/RibbonGreen";
                        break;
                    case SkillMetaType.Debuff:
                        path = "Ui/Commons/Card/Big/RibbonBlue";
                        break;
                    case SkillMetaType.Heal:
                        path = "Ui/Commons/Card/Big/RibbonOrange";
                        break;
                    default:
                        path = "Ui/Commons/Card/Big/RibbonPurple";
                        break;
                }
            }
            // Uses the same loading and sprite creation as LoadIcon, but the sprite goes to
            // typeImage.
            var imageRequest = Resources.LoadAsync(path);
            imageRequest.AsObservable().Subscribe((r) =>
            {
                if (r is ResourceRequest resourceRequest)
                {
                    if (resourceRequest.asset is Texture2D texture && null != texture)
                    {
                        var iconRect = new Rect(0, 0, texture.width, texture.height);
                        var iconPivot = new Vector2(0.5f, 0.5f);
                        var iconSprite = Sprite.Create(texture, iconRect, iconPivot);
                        if (null != iconSprite)
                        {
                            this.typeImage.sprite = iconSprite;
                        }
                    }
                }
            });
        }
    }
}
