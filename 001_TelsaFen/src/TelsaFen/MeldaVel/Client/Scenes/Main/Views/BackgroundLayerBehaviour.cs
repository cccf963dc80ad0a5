/*
 * Holds a default background image and three numbered ones; Start is empty, so no image is chosen
 * here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Main.Views
{
	public class BackgroundLayerBehaviour : MonoBehaviour
	{
		[SerializeField] private RawImage defaultRawImage;
		[SerializeField] private RawImage id1RawImage;
		[SerializeField] private RawImage id2RawImage;
		[SerializeField] private RawImage id3RawImage;

		private void Start()
		{
			
		}
	}
}
