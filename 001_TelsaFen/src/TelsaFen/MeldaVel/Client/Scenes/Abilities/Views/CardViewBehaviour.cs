/*
 * Builds ability cards from prefabs loaded through Resources and fills them in. NewInstance picks
 * a prefab by PrefabType, instantiates it and passes it to ApplyContent. ApplyContent stores the
 * ability and type on the card's component, then shapes the card for that type: rank and progress
 * for Ranked, a button set for Selected, hidden text for LeaguePreview, and a dimmed look for
 * NotExistent. Icons, meta type ribbons and rank bar sprites arrive through observables and are
 * assigned when they load. Until then the card shows its prefab images. Clicks are republished
 * through four subjects, each carrying the card and its ability as an ItemContents.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Models.Entities;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Abilities;
using NGettext;
using Object = UnityEngine.Object;

namespace TelsaFen.MeldaVel.Client.Scenes.Abilities.Views
{
	public class CardViewBehaviour : MonoBehaviour
	{
		public const string RankedPrefabPath = "Ui/Prefabs/Cards/RankedCardPrefab";
		public const string SelectedPrefabPath = "Ui/Prefabs/Cards/RankedCardSelectedPrefab";
		public const string LeaguePrefabPath = "Ui/Prefabs/Cards/LeagueCardPrefab";
		public const string IconPathFmt = "Skills/Icons/{0}";
		
		/// <summary>
		/// Rarity ids matched by RenderRarity. Any id other than the first two is drawn with the
		/// third rarity's background.
		/// </summary>
		public const int RarityIdR1 = 1;
		public const int RarityIdR2 = 2;
		public const int RarityIdR3 = 3;
		
		/// <summary>
		/// Chooses both the prefab in NewInstance and the branch taken in ApplyContent. Ranked and
		/// NotExistent share one prefab but are filled differently.
		/// </summary>
		public enum PrefabType
		{
			Ranked,
			Selected,
			NotExistent,
			LeaguePreview,
		}
		
		/// <summary>
		/// Payload for every click stream: the card that raised the event and the ability it held
		/// at that moment.
		/// </summary>
		public class ItemContents
		{
			public ItemContents(CardViewBehaviour behaviour, AbilityEntity ability)
			{
				Behaviour = behaviour;
				Ability = ability;
			}
			
			public CardViewBehaviour Behaviour { get; private set; }
			public AbilityEntity Ability { get; private set; }
		}
		
		[SerializeField]
		private Image commonBgImage;
		[SerializeField]
		private Image rareBgImage;
		[SerializeField]
		private Image mythicBgImage;
		[SerializeField]
		private Image image;
		[SerializeField]
		private Image bgPatternImage;
		[SerializeField]
		private Image metaTypeImage;
		[SerializeField]
		private Text titleText;
		[SerializeField]
		private Text rankText;
		[SerializeField]
		private Slider rankSlider;
		[SerializeField]
		private Text rankSliderText;
		[SerializeField]
		private Image rankSliderFillImage;
		[SerializeField]
		private Button upgradeButton;
		[SerializeField]
		private Text upgradePriceText;
		[SerializeField]
		private GameObject upgradeRunnerEffect;
		[SerializeField]
		private Button detailsButton;
		[SerializeField]
		private Text detailsButtonText;
		[SerializeField]
		private Button actionButton;
		[SerializeField]
		private Text actionButtonText;
		
		public AbilityEntity Ability { get; private set; }
		
		/// <summary>
		/// Set by ApplyContent to the type the card was filled for.
		/// </summary>
		private PrefabType prefabType;
		
		/// <summary>
		/// One subject per clickable target. The matching public property exposes it only as an
		/// observable, so listeners can subscribe but cannot push events.
		/// </summary>
		private readonly ISubject<ItemContents> onClickSubject = new Subject<ItemContents>();
		private readonly ISubject<ItemContents> onDetailsClickSubject = new Subject<ItemContents>();
		private readonly ISubject<ItemContents> onUpgradeClickSubject = new Subject<ItemContents>();
		private readonly ISubject<ItemContents> onActionClickSubject = new Subject<ItemContents>();
		
		public IObservable<ItemContents> ClickReceiver { get { return onClickSubject; } }
		public IObservable<ItemContents> DetailsClickReceiver { get { return onDetailsClickSubject; } }
		public IObservable<ItemContents> UpgradeClickReceiver { get { return onUpgradeClickSubject; } }
		public IObservable<ItemContents> ActionClickReceiver { get { return onActionClickSubject; } }
		
		public static GameObject NewInstance(AbilityEntity entity, PrefabType type)
		{
			// Ranked and NotExistent load the ranked prefab and Selected loads the selected one.
			// LeaguePreview falls through to the league prefab.
			var path = (type == PrefabType.Ranked || type == PrefabType.NotExistent) ? RankedPrefabPath
				: (type == PrefabType.Selected) ? SelectedPrefabPath
				: LeaguePrefabPath;
			
			var catalog = Messages.UnsafeInstance().Catalog;
			
			// Returns null if the prefab is missing, is not a GameObject, or fails to instantiate,
			// so callers must check the result.
			if (Resources.Load(path) is GameObject prefab)
			{
				var layout = Instantiate(prefab, Vector3.zero, Quaternion.identity);
				
				if (null != layout)
				{
					ApplyContent(layout, entity, type, catalog);
					return layout;
				}
			}
			
			return null;
		}
		
		public static void ApplyContent(GameObject layout, AbilityEntity entity, PrefabType type, ICatalog catalog)
		{
			var behaviour = layout.GetComponent<CardViewBehaviour>();
			
			if (null != behaviour)
			{
				// A null or empty title is shown as three question marks.
				var title = string.IsNullOrEmpty(entity.Spec.Meta.Title) ? "???" : entity.Spec.Meta.Title;
				
				// Ability has to be set before LoadIcon, which builds the icon path from it.
				behaviour.Ability = entity;
				behaviour.prefabType = type;
				behaviour.titleText.text = title;
				behaviour.LoadIcon();
				behaviour.RenderRarity(entity.RarityId);
				
				// The ribbon sprite replaces the prefab's sprite whenever the observable yields
				// it.
				Models.Abilities.LoadMetaTypeRibbon(RichSkillEntity.LocalMetaType(entity.Spec.Root))
					.Subscribe(s => { behaviour.metaTypeImage.sprite = s; });
				
				if (type == PrefabType.Ranked)
				{
					behaviour.rankText.text = catalog.GetString("Rank") + " " + entity.CurrentRank.Rank;
					behaviour.RenderRankProgress(entity);
				}
				else
				if (type == PrefabType.Selected)
				{
					behaviour.detailsButtonText.text = catalog.GetString("DETAILS");
					behaviour.actionButtonText.text = catalog.GetString("SELECT");
					
					// Upgrade is offered once the owned stack reaches the next rank's stack size,
					// for example 10 owned against 10 needed. The details button is then hidden
					// and the price text shows the next rank's upgrade cost. With no next rank, or
					// too small a stack, details replaces upgrade.
					if (null != entity.NextRank && entity.StackSize >= entity.NextRank.StackSize)
					{
						GameObjects.Active(behaviour.upgradeButton.gameObject, behaviour.actionButton.gameObject);
						GameObjects.NotActive(behaviour.detailsButton.gameObject);
						behaviour.upgradePriceText.text = entity.NextRank.Resource1Uprank.ToString();
					}
					else
					{
						GameObjects.Active(behaviour.detailsButton.gameObject, behaviour.actionButton.gameObject);
						GameObjects.NotActive(behaviour.upgradeButton.gameObject);
					}
				}
				else
				if (type == PrefabType.LeaguePreview)
				{
					// League previews keep only the icon and backgrounds, hiding rank, title and
					// ribbon.
					GameObjects.NotActive(behaviour.rankText.gameObject, behaviour.titleText.gameObject, behaviour.metaTypeImage.gameObject);
				}
				else
				if (type == PrefabType.NotExistent)
				{
					// An ability in this state hides its rank and progress bar, and draws each
					// background, the pattern, the ribbon, the title and the icon at alpha 0.5.
					GameObjects.NotActive(behaviour.rankText.gameObject, behaviour.rankSlider.gameObject);
					behaviour.commonBgImage.color = behaviour.commonBgImage.color.WithAlpha(0.5f);
					behaviour.rareBgImage.color = behaviour.rareBgImage.color.WithAlpha(0.5f);
					behaviour.mythicBgImage.color = behaviour.mythicBgImage.color.WithAlpha(0.5f);
					behaviour.bgPatternImage.color = behaviour.bgPatternImage.color.WithAlpha(0.5f);
					behaviour.metaTypeImage.color = behaviour.metaTypeImage.color.WithAlpha(0.5f);
					behaviour.titleText.color = behaviour.titleText.color.WithAlpha(0.5f);
					behaviour.image.color = behaviour.image.color.WithAlpha(0.5f);
				}
			}
		}
		
		public void LoadIcon()
		{
			// Icons are looked up by the root spec id inside the skill icon folder.
			var path = string.Format(IconPathFmt, Ability.Spec.Root.Id);
			
			// Loads without blocking. The sprite is assigned only when the loaded asset is a
			// Sprite, so a missing icon leaves the prefab's image in place.
			Resources.LoadAsync<Sprite>(path).AsObservable()
				.Select(r => r as ResourceRequest)
				.Subscribe(r => { if (null != r.asset as Sprite) { image.sprite = r.asset as Sprite; } });
		}
		
		/// <summary>
		/// Gives null when the layout has no CardViewBehaviour.
		/// </summary>
		public static CardViewBehaviour GetBehaviour(GameObject layout)
		{
			return layout.GetComponent<CardViewBehaviour>();
		}
		
		/// <summary>
		/// Each click handler publishes to its own subject. Nothing reacts unless something has
		/// subscribed to the matching receiver.
		/// </summary>
		public void OnItemClick()
		{
			onClickSubject.OnNext(new ItemContents(GetComponent<CardViewBehaviour>(), Ability));
		}
		
		public void OnDetailsClick()
		{
			onDetailsClickSubject.OnNext(new ItemContents(GetComponent<CardViewBehaviour>(), Ability));
		}
		
		public void OnUpgradeClick()
		{
			onUpgradeClickSubject.OnNext(new ItemContents(GetComponent<CardViewBehaviour>(), Ability));
		}
		
		public void OnActionClick()
		{
			onActionClickSubject.OnNext(new ItemContents(GetComponent<CardViewBehaviour>(), Ability));
		}
		
		/// <summary>
		/// Turns on exactly one of the three rarity backgrounds and turns off the other two.
		/// </summary>
		private void RenderRarity(int rarityId)
		{
			switch (rarityId)
			{
				case RarityIdR1:
					GameObjects.Active(commonBgImage.gameObject);
					GameObjects.NotActive(rareBgImage.gameObject, mythicBgImage.gameObject);
					break;
				case RarityIdR2:
					GameObjects.Active(rareBgImage.gameObject);
					GameObjects.NotActive(commonBgImage.gameObject, mythicBgImage.gameObject);
					break;
				case RarityIdR3:
				// Unknown ids share the third rarity's case, so an unexpected value still shows
				// exactly one background.
				default:
					GameObjects.Active(mythicBgImage.gameObject);
					GameObjects.NotActive(rareBgImage.gameObject, commonBgImage.gameObject);
					break;
			}
		}
		
		private void RenderRankProgress(AbilityEntity entity)
		{
			var currentStack = entity.CurrentRank.StackSize;
			var entityStack = entity.StackSize;
			
			// At the last rank the bar is full and the text shows only the owned stack.
			if (null == entity.NextRank)
			{
				rankSlider.value = 1.0f;
				rankSliderText.text = entityStack.ToString();
			}
			else
			{
				var nextStack = entity.NextRank.StackSize;
				// isFull chooses which rank bar sprite to load and whether the upgrade effect is
				// shown.
				var isFull = entityStack >= nextStack;
				
				// Progress is measured within the current rank. With a current rank stack of 2, a
				// next rank stack of 10 and 6 owned, the bar is (6 - 2) / (10 - 2) = 0.5 and the
				// text reads 6/10.
				var denAmount = 1.0f * (nextStack - currentStack);
				var numAmount = 1.0f * (entityStack - currentStack);
				rankSlider.value = numAmount / denAmount;
				rankSliderText.text = string.Format("{0}/{1}", entityStack, nextStack);
				
				Models.Abilities.LoadRankBarSprite(isFull)
					.Subscribe(s =>
					{
						// The sprite arrives later, so the image and the effect may be gone by then.
						if (null != rankSliderFillImage)
						{
							rankSliderFillImage.sprite = s;
						}
						
						if (null != upgradeRunnerEffect)
						{
							upgradeRunnerEffect.SetActive(isFull);
						}
					});
			}
		}
	}
}
