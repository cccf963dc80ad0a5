/*
 * Backs a selected ability card. NewInstance instantiates the prefab and ApplyContent fills it
 * from an AbilityEntity: cost text, an upgrade marker, and three sprites that arrive
 * asynchronously. The entity is kept for CurrentAbility. OnInnerButtonClick emits this behaviour
 * through OnClickReceiver. AnimateSelection toggles the card's Animator.
 */
using TelsaFen.MeldaVel.Client.Util;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Entities = TelsaFen.MeldaVel.Client.Models.Entities;
using Abilities = TelsaFen.MeldaVel.Client.Models.Abilities;

namespace TelsaFen.MeldaVel.Client.Scenes.Creatures.Views
{
  public class SelectedCardViewBehaviour : MonoBehaviour
  {
    public const string PrefabPath = "Ui/Prefabs/Cards/SelectedCardPrefab";

    [SerializeField]
    private Image backgroundImage;

    [SerializeField]
    private Image iconImage;

    [SerializeField]
    private Text resourceCostText;

    [SerializeField]
    private Image speedImage;

    [SerializeField]
    private GameObject upgradeGameobject;

    [SerializeField]
    private Animator animator;

    private Protocol.Abilities.AbilityEntity currentEntity;

    private readonly ISubject<SelectedCardViewBehaviour> onClickSubject = new Subject<SelectedCardViewBehaviour>();

    public static GameObject NewInstance(Protocol.Abilities.AbilityEntity entity)
    {
      var prefab = Resources.Load(PrefabPath) as GameObject;
      if (null != prefab)
      {
        var instance = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        if (null != instance)
        {
          ApplyContent(instance, entity);
          return instance;
        }
      }
      return null;
    }

    public static void AnimateSelection(GameObject layout, bool isActive)
    {
      var behaviour = layout.GetComponent<SelectedCardViewBehaviour>();
      if (null != behaviour)
      {
        // Enabling or disabling the Animator starts or pauses the selection animation on the card.
        behaviour.Animator.enabled = isActive;
      }
    }

    public static void ApplyContent(GameObject layout, Protocol.Abilities.AbilityEntity entity)
    {
      var behaviour = layout.GetComponent<SelectedCardViewBehaviour>();
      // These reads happen before the component check, so entity.Spec.Current must be set even
      // when layout lacks this behaviour.
      var metaType = Entities.RichSkillEntity.LocalMetaType(entity.Spec.Current);
      var resourceCost = entity.Spec.Current.ResourceCost;
      var skillId = entity.Spec.Current.Id;

      if (null != behaviour)
      {
        behaviour.currentEntity = entity;
        behaviour.resourceCostText.text = resourceCost.ToString();
        // The upgrade marker shows once the stack reaches the next rank's stack size, for example
        // 3 of 3. It stays hidden when there is no next rank.
        if (null != entity.NextRank && entity.StackSize >= entity.NextRank.StackSize)
        {
          behaviour.upgradeGameobject.SetActive(true);
        }
        else
        {
          behaviour.upgradeGameobject.SetActive(false);
        }

        var castTime = entity.Spec.Current.CastTime;
        // Cast time is bucketed by two thresholds: 2500 stays Slow, 1500 becomes Normal, and 800
        // passes both checks and ends Fast.
        Models.Abilities.Speed speed = Models.Abilities.Speed.Slow;
        if (castTime < 2000)
        {
          speed = Models.Abilities.Speed.Normal;
        }
        if (castTime < 1000)
        {
          speed = Models.Abilities.Speed.Fast;
        }

        // Sprites are delivered through observables, so the images update whenever each load
        // completes rather than before ApplyContent returns.
        Models.Abilities.LoadSpeedIcon(speed).Subscribe(s =>
        {
          behaviour.speedImage.sprite = s;
        });

        Models.Abilities.LoadSmallBackgroundForType(metaType).Subscribe(s =>
        {
          behaviour.backgroundImage.sprite = s;
        });

        Models.Abilities.LoadIcon(skillId).Subscribe(s =>
        {
          // The icon image is checked again here because it is read only when the sprite arrives.
          // Unity's null comparison also treats a destroyed image as null.
          if (null != behaviour.iconImage)
          {
            behaviour.iconImage.sprite = s;
          }
        });
      }
    }

    public void OnInnerButtonClick()
    {
      onClickSubject.OnNext(this);
    }

    public IObservable<SelectedCardViewBehaviour> OnClickReceiver => onClickSubject;

    public Protocol.Abilities.AbilityEntity CurrentAbility => currentEntity;

    public Animator Animator => animator;
  }
}
