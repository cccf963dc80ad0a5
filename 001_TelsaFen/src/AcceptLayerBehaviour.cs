/*
 * Shows a player's name and a message on a panel with an AR toggle whose state is stored in
 * StorageImpl.AlwaysArBattle. Render loads the stored value into the toggle, and OnToggleChange
 * writes the user's choice back. Both set an animator trigger and show exactly one of the on/off
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;

using TelsaFen.MeldaVel.Client.Settings;

public class AcceptLayerBehaviour : MonoBehaviour
{
	const string OnTriggerName = "On";
	const string OffTriggerName = "Off";

	const string FastOnTriggerName = "FastOn";
	const string FastOffTriggerName = "FastOff";

	[SerializeField] Text playerNameText;
	[SerializeField] Text messageText;

	[SerializeField] Toggle isArToggle;
	[SerializeField] Animator animator;

	[SerializeField] Text onText;
	[SerializeField] Text offText;

	public bool IsAr
	{
		get { return isArToggle.isOn; }
	}

	public void OnToggleChange()
	{
		StorageImpl storage = StorageImpl.Instance;
		storage.AlwaysArBattle = isArToggle.isOn;

		if (IsAr)
		{
			animator.SetTrigger(OnTriggerName);

			onText.gameObject.SetActive(true);
			offText.gameObject.SetActive(false);
		}
		else
		{
			animator.SetTrigger(OffTriggerName);

			onText.gameObject.SetActive(false);
			offText.gameObject.SetActive(true);
		}
	}

	public void Render(string name, string message)
	{
		StorageImpl storage = StorageImpl.Instance;
		// The toggle follows the saved preference, so the Fast trigger and labels below reflect
		// storage rather than the toggle's previous state.
		isArToggle.isOn = storage.AlwaysArBattle;

		if (IsAr)
		{
			animator.SetTrigger(FastOnTriggerName);

			onText.gameObject.SetActive(true);
			offText.gameObject.SetActive(false);
		}
		else
		{
			animator.SetTrigger(FastOffTriggerName);

			onText.gameObject.SetActive(false);
			offText.gameObject.SetActive(true);
		}

		playerNameText.text = name;
		messageText.text = message;

		gameObject.SetActive(true);
	}

	public void HideLayer()
	{
		gameObject.SetActive(false);
	}
}
