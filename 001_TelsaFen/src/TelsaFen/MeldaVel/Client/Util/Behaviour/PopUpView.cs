using UnityEngine;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Util.Behaviour
{
	/// <summary>
	/// The message text of the ErrorCanvas prefab.
	/// </summary>
	public class PopUpView : MonoBehaviour
	{
		[SerializeField]
		private Text messageText;

		public void RenderMessage (string message)
		{
			messageText.text = message;
		}
	}
}
