/*
 * Creates the cell for the player's current collection rank and fills it with localized labels,
 * the current rank id and a points bar. The bar measures progress from the current rank's points
 * to the next rank's. At the top rank it is shown full, with the raw point total as its text.
 * NewInstance returns null when loading or instantiation fails, and ApplyContent skips layouts
 * without this component.
 */
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Protocol.Meta;
using TelsaFen.MeldaVel.Protocol.Players;
using TelsaFen.MeldaVel.Client.Util;
using System;
using UnityEngine;
using UnityEngine.UI;
using NGettext;
using Object = UnityEngine.Object;

namespace TelsaFen.MeldaVel.Client.Scenes.Abilities.Views
{
	public class CurrentCollectionRankCellBehaviour : MonoBehaviour
	{
		private const string PrefabPath = "Ui/Prefabs/CollectionRanks/CurrentRankCellPrefab";
		
		[SerializeField]
		private Text titleText;
		[SerializeField]
		private Text subtitleText;
		[SerializeField]
		private Text rankText;
		[SerializeField]
		private Text healthText;
		[SerializeField]
		private Image healthImage;
		[SerializeField]
		private Slider pointsSlider;
		[SerializeField]
		private Text pointsSliderText;
		
		public static GameObject NewInstance(PlayerEntity player, CollectionEntity entity)
		{
			if (Resources.Load(PrefabPath) is GameObject prefab)
			{
				var layout = Instantiate(prefab, Vector3.zero, Quaternion.identity);
				
				if (null != layout)
				{
					ApplyContent(layout, player, entity);
					return layout;
				}
			}
			
			return null;
		}
		
		public static void ApplyContent(GameObject layout, PlayerEntity player, CollectionEntity entity)
		{
			var catalog = Messages.UnsafeInstance().Catalog;
			var behaviour = layout.GetComponent<CurrentCollectionRankCellBehaviour>();
			
			if (null != behaviour)
			{
				behaviour.titleText.text = catalog.GetString("Collection Rank");
				behaviour.subtitleText.text = catalog.GetString("Current");
				behaviour.rankText.text = player.Rank.Current.RankId.ToString();
				
				// Nxt is null at the highest rank, which takes the else branch.
				if (null != player.Rank.Nxt)
				{
					var pointsCurrent = player.Rank.Points;
					var pointsFrom = player.Rank.Current.Points;
					var pointsTo = player.Rank.Nxt.Points;
					
					// With the current rank at 100 points, the next at 300 and the player at 250,
					// the bar is (250 - 100) / (300 - 100) = 0.75 and the text reads 250/300.
					var denAmount = 1.0f * (pointsTo - pointsFrom);
					var numAmount = 1.0f * (pointsCurrent - pointsFrom);
					
					behaviour.pointsSliderText.text = string.Format("{0}/{1}", pointsCurrent, pointsTo);
					behaviour.pointsSlider.value = numAmount / denAmount;
				}
				else
				{
					behaviour.pointsSliderText.text = player.Rank.Points.ToString();
					behaviour.pointsSlider.value = 1.0f;
				}
			}
		}
	}
}
