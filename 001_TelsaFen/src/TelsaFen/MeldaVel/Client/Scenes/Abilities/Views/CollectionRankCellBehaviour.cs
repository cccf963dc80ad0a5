/*
 * Creates a collection rank cell from its prefab and fills it from a CollectionEntity: localized
 * title and subtitle, the rank layer's points with a trailing plus, and the rank id. NewInstance
 * returns null when the prefab cannot be loaded or instantiated. ApplyContent does nothing if the
 * layout lacks this component.
 */
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Protocol.Meta;
using TelsaFen.MeldaVel.Client.Util;
using System;
using UnityEngine;
using UnityEngine.UI;
using NGettext;
using Object = UnityEngine.Object;

namespace TelsaFen.MeldaVel.Client.Scenes.Abilities.Views
{
	public class CollectionRankCellBehaviour : MonoBehaviour
	{
		private const string PrefabPath = "Ui/Prefabs/CollectionRanks/RankCellPrefab";
		
		[SerializeField]
		private Text titleText;
		[SerializeField]
		private Text subtitleText;
		[SerializeField]
		private Text subtitlePointsText;
		[SerializeField]
		private Text rankText;
		[SerializeField]
		private Text healthText;
		[SerializeField]
		private Image healthImage;
		
		public static GameObject NewInstance(CollectionEntity entity)
		{
			if (Resources.Load(PrefabPath) is GameObject prefab)
			{
				var layout = Instantiate(prefab, Vector3.zero, Quaternion.identity);
				
				if (null != layout)
				{
					ApplyContent(layout, entity);
					return layout;
				}
			}
			
			return null;
		}
		
		public static void ApplyContent(GameObject layout, CollectionEntity entity)
		{
			var catalog = Messages.UnsafeInstance().Catalog;
			var behaviour = layout.GetComponent<CollectionRankCellBehaviour>();
			
			if (null != behaviour)
			{
				behaviour.titleText.text = catalog.GetString("Collection Rank");
				behaviour.subtitleText.text = catalog.GetString("Points Required");
				// Points are shown as a threshold, so 500 appears as 500+.
				behaviour.subtitlePointsText.text = entity.RankLayer.Points + "+";
				behaviour.rankText.text = entity.RankLayer.RankId.ToString();
			}
		}
	}
}
