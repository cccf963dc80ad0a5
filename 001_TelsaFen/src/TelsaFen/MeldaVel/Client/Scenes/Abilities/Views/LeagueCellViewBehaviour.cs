/*
 * Creates a league cell and fills it with the league's title, its required battle experience, a
 * colour overlay, a background sprite and up to four preview cards. The previews show abilities
 * the league makes available. They come from CardViewBehaviour.NewInstance with the LeaguePreview
 * type and are placed under the cell's cards layout. The background sprite is set whenever its
 * observable yields. NewInstance returns null when the prefab cannot be loaded or instantiated.
 */
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Protocol.Meta;
using TelsaFen.MeldaVel.Client.Util;
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using NGettext;
using Object = UnityEngine.Object;

namespace TelsaFen.MeldaVel.Client.Scenes.Abilities.Views
{
	public class LeagueCellViewBehaviour : MonoBehaviour
	{
		private const string PrefabPath = "Ui/Prefabs/LeagueElement";
		
		[SerializeField]
		private Image backgroundImage;
		[SerializeField]
		private Image backgroundGradientImage;
		[SerializeField]
		private Text titleText;
		[SerializeField]
		private Text battleExpText;
		[SerializeField]
		private Text battleExpValueText;
		[SerializeField]
		private GameObject cardsLayout;
		
		public static GameObject NewInstance(LeagueEntity entity)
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
		
		public static void ApplyContent(GameObject layout, LeagueEntity entity)
		{
			var catalog = Messages.UnsafeInstance().Catalog;
			var behaviour = layout.GetComponent<LeagueCellViewBehaviour>();
			
			if (null != behaviour)
			{
				behaviour.titleText.text = Models.Leagues.FetchTitleById(entity.Id);
				// Shown as a threshold, so 1200 appears as 1200+.
				behaviour.battleExpValueText.text = entity.RequiresPoints + "+";
				behaviour.battleExpText.text = catalog.GetString("Battle Experience");
				behaviour.backgroundGradientImage.color = FetchGradientOverlayForLeagueId(entity.Id);
				
				Models.Leagues.FetchCellBackgroundForLeagueId(entity.Id)
					.Subscribe(s => { behaviour.backgroundImage.sprite = s; });
				
				// Old previews are removed first, so applying content again to a reused cell does
				// not stack extra cards.
				behaviour.cardsLayout.transform.ClearUnsafe();
				
				// No previews are added for the default league, or for a league whose ability list
				// is missing or empty.
				if (null != entity.AvailableAbilities && !entity.AvailableAbilities.Abilities.IsNullOrEmpty() && entity.Id != Models.Leagues.DefaultLeagueId)
				{
					var abilities = entity.AvailableAbilities.Abilities;
					
					// Lists of four or fewer are used as they are, and longer ones are cut to
					// their first four entries.
					var list = abilities.CountSafe() <= 4 ? abilities : abilities.Take(4);
					
					foreach (var entry in list)
					{
						var item = CardViewBehaviour.NewInstance(entry, CardViewBehaviour.PrefabType.LeaguePreview);
						// Parenting keeps the world position, so scale is reset to one and local z
						// to zero, while local x and y stay as placed.
						item.transform.SetParent(behaviour.cardsLayout.transform, true);
						item.transform.localScale = Vector3.one;
						
						var tx = item.transform.localPosition.x;
						var ty = item.transform.localPosition.y;
						item.transform.localPosition = new Vector3(tx, ty, 0.0f);
					}
				}
			}
		}
		
		/// <summary>
		/// League ids 1, 2 and 3 each get a fixed overlay colour, and any other id gets white.
		/// </summary>
		private static Color FetchGradientOverlayForLeagueId(int leagueId)
		{
			if (leagueId == 1)
			{
				ColorUtility.TryParseHtmlString("#119C9CFF", out Color col);
				return col;
			}
			else
			if (leagueId == 2)
			{
				ColorUtility.TryParseHtmlString("#9DE2FFFF", out Color col);
				return col;
			}
			else
			if (leagueId == 3)
			{
				ColorUtility.TryParseHtmlString("#DE2A00FF", out Color col);
				return col;
			}
			else
			{
				return Color.white;
			}
		}
	}
}
