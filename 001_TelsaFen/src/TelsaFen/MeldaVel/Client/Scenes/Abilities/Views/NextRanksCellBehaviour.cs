/*
 * Creates a section title cell from its prefab and sets its text to the given string unchanged.
 * NewInstance returns null if the prefab cannot be loaded or instantiated, and ApplyContent skips
 * layouts without this component.
 */
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Util;
using UnityEngine;
using UnityEngine.UI;
using NGettext;

namespace TelsaFen.MeldaVel.Client.Scenes.Abilities.Views
{
	public class NextRanksCellBehaviour : MonoBehaviour
	{
		private const string PrefabPath = "Ui/Prefabs/CollectionRanks/SectionTitleCellPrefab";
		
		[SerializeField]
		private Text titleText;
		
		public static GameObject NewInstance(string title)
		{
			if (Resources.Load(PrefabPath) is GameObject prefab)
			{
				var layout = Instantiate(prefab, Vector3.zero, Quaternion.identity);
				
				if (null != layout)
				{
					ApplyContent(layout, title);
					return layout;
				}
			}
			
			return null;
		}
		
		public static void ApplyContent(GameObject layout, string title)
		{
			var behaviour = layout.GetComponent<NextRanksCellBehaviour>();
			
			if (null != behaviour)
			{
				behaviour.titleText.text = title;
			}
		}
	}
}
