using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using UniRx;

using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Settings;
using TelsaFen.MeldaVel.Client.Scenes.Main;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Client.Net.Http;

using TelsaFen.MeldaVel.Protocol;
using TelsaFen.MeldaVel.Protocol.Creatures;
using TelsaFen.MeldaVel.Protocol.Players;
using TelsaFen.MeldaVel.Protocol.Abilities;

namespace TelsaFen.MeldaVel.Client.Scenes.Creatures
{
	/// <summary>
	/// Screen controller that switches between the creatures list, edit, creature details and card
	/// details layers. It also owns the server requests, with progress and error display on the
	/// root layer.
	/// </summary>
	public class CreaturesBehaviour : BaseBehaviour
	{
		[SerializeField]
		private RootLayerBehaviour
			rootLayer;

		[SerializeField]
		private CreaturesLayerBehaviour
			creaturesLayer;

		[SerializeField]
		private EditLayerBehaviour
			editLayer;

		[SerializeField]
		private CardDetailsLayerBehaviour
			cardDetailsLayer;

		[SerializeField]
		private CreatureDetailsLayerBehaviour
			creatureDetailsLayer;

		/// <remarks>
		/// this 'select mode' argument is deprecated and does nothing
		/// </remarks>
		[Obsolete]
		public const String
			SelectModeArgsKey = "__mf_select_mode_key";

		/// <remarks>
		/// this 'edit only' argument, when it's value is true, will lead to
		/// creatures screen in 'edit' mode with the provided creature. The
		/// following screen will be main, other wise if the entered screen was
		/// this screen back button will lead to main.
		/// </remarks>
		public const String
			OnlyEditModeArgsKey = "__mf_only_edit_mode_key";

		/// <remarks>
		/// this argument is a creature and is required when the
		/// <see cref="OnlyEditModeArgsKey"/> is used
		/// </remarks>
		public const String
			CreatureArgsKey = "__mf_creature_key";

		/// <remarks>
		/// this argument is a player and is required when the
		/// <see cref="OnlyEditModeArgsKey"/> is used
		/// </remarks>
		public const String
			PlayerArgsKey = "__mf_player_key";

		// contextual data 
		private Boolean isEditOnlyMode = false;
		private CreatureEntity currentCreature = null;
		private PlayerEntity currentPlayer = null;

		private void OnEnable ()
		{
			Initialize ();
		}

		// Use this for initialization
		private void Start ()
		{
			// Edit-only mode is on only when the key's value is true.
			// Creature and player are read only in that mode, so a missing creature arg falls back
			// to loading the list.
			isEditOnlyMode = Args.BoolArgs.GetSafe (OnlyEditModeArgsKey);
			if (isEditOnlyMode) {
				currentCreature = (CreatureEntity)Args.ObjectArgs.GetSafe (CreatureArgsKey);
				currentPlayer = (PlayerEntity)Args.ObjectArgs.GetSafe (PlayerArgsKey);
			}
			// Args are cleared once they are read, so they do not leak into later scenes.
			Args.Clear ();

			rootLayer.RetryReceiver.Subscribe (OnRootLayerRetryClick);
			rootLayer.CancelReceiver.Subscribe (OnRootLayerCancelClick);

			editLayer.BackReceiver.Subscribe (OnEditLayerBackClick);
			editLayer.DetailsReceiver.Subscribe (OnEditLayerDetailsClick);
			editLayer.UpgradeReceiver.Subscribe (OnEditLayerUpgradeClick);

			creaturesLayer.BackReceiver.Subscribe (OnCreaturesBackClick);
			creaturesLayer.CreateCreatureReceiver.Subscribe (OnCreateCreatureClick);
			creaturesLayer.EditCreatureReceiver.Subscribe (OnEditCreatureClick);
			creaturesLayer.RemoveCreatureReceiver.Subscribe (OnRemoveCreatureClick);
			creaturesLayer.DetailsCreatureReceiver.Subscribe
				(OnCreatureDetailsClick);

			creatureDetailsLayer.BackReceiver.Subscribe
				(OnCreaturesDetailsLayerBackClick);

			cardDetailsLayer.BackReceiver.Subscribe (OnCardDetailsLayerBackClick);

			// At this point currentCreature is set only by the edit-only arguments.
			if (currentCreature != null) {
				// when edit only mode is on, progress is not shown, because we
				// already have all the required data.
				OnEditCreatureClick (currentCreature);
			} else {
				RefreshCreaturesList ();
			}
		}

		/// <summary>
		/// Hides the list and edit layers behind the progress view until both the player and the
		/// creatures have arrived.
		/// </summary>
		private void RefreshCreaturesList ()
		{
			rootLayer.RenderProgress (true);
			GameObjects.NotActive (
				creaturesLayer.gameObject,
				editLayer.gameObject);

			var player = Execute<PlayerEntity> (new GetSelfRequest (), true);
			var creatures = Execute<CreaturesListEntity> (new GetSelfCreaturesRequest (), true);
			// Zip emits once, when both responses are in. An error from either request goes to
			// HandleException instead.
			player.Zip (creatures, (p, c) => new {p, c}).Subscribe (r => {
				currentPlayer = r.p;

				// An empty or null list leaves currentCreature as it was.
				if (r.c != null && !r.c.Creatures.IsNullOrEmpty ()) {
					currentCreature = r.c.Creatures.First ();
				}

				// The layer may already be destroyed if the scene was left before the response
				// arrived.
				if (null != creaturesLayer && null != creaturesLayer.gameObject) {
					GameObjects.Active (creaturesLayer.gameObject);
				}

				rootLayer.RenderProgress (false);
				creaturesLayer.Render (r.c);
			}, HandleException);
		}

		/// <summary>
		/// Shows the error on the root layer. Its retry button reloads the list.
		/// </summary>
		private void HandleException (Exception ex)
		{
			var msg = HttpException.DefaultMessage (ex, Catalog);
			rootLayer.RenderError (msg);
		}

		/// <summary>
		/// The layer sends true from create mode, so back returns to the list instead of leaving
		/// the screen.
		/// </summary>
		private void OnCreaturesBackClick (Boolean shouldRefresh)
		{
			AudioPlayer.Instance.PlayPreloaded (Sounds.ButtonClick);
			if (shouldRefresh) {
				RefreshCreaturesList ();
			} else {
				LoadScene (typeof(MainBehaviour));
			}
		}

		private void OnCreateCreatureClick (CreatureEntity creature)
		{
			AudioPlayer.Instance.PlayPreloaded (Sounds.ButtonClick);

			rootLayer.RenderProgress (true);
			var req = new PostCreatureRequest (creature);
			Execute<CreatureEntity> (req, true).Subscribe (r => {
				RefreshCreaturesList ();
			}, HandleException);
		}

		private void OnEditCreatureClick (CreatureEntity creature)
		{
			GameObjects.Active (editLayer.gameObject);
			GameObjects.NotActive (creaturesLayer.gameObject);
			editLayer.Refresh (creature);
		}

		private void OnRemoveCreatureClick (CreatureEntity creature)
		{
			AudioPlayer.Instance.PlayPreloaded (Sounds.ButtonClick);

			rootLayer.RenderProgress (true);
			var req = new DeleteCreatureRequest (creature.Id);
			Execute<LongIdEntity> (req, true).Subscribe (r => {
				// Resets the stored selection to 0 so it never points at the deleted creature.
				if (Storage.LastSelectedCreatureId == creature.Id) {
					Storage.LastSelectedCreatureId = 0;
				}
				RefreshCreaturesList ();
			}, HandleException);
		}

		private void OnCreatureDetailsClick (CreatureEntity creature)
		{
			AudioPlayer.Instance.PlayPreloaded (Sounds.ButtonClick);
			GameObjects.NotActive (creaturesLayer.gameObject);
			GameObjects.Active (creatureDetailsLayer.gameObject);
			creaturesLayer.ViewCreatureDetails ();
			creatureDetailsLayer.Render (creature, currentPlayer);
		}

		private void OnEditLayerBackClick (Unit unit)
		{
			AudioPlayer.Instance.PlayPreloaded (Sounds.ButtonClick);
			// Back leads to main only in edit-only mode; otherwise it returns to the list.
			if (isEditOnlyMode) {
				// when edit only mode is on back button should lead to main
				LoadScene (typeof(MainBehaviour));
			} else {
				GameObjects.Active (creaturesLayer.gameObject);
				GameObjects.NotActive (editLayer.gameObject);
			}
		}

		private void OnEditLayerDetailsClick (AbilityEntity ability)
		{
			AudioPlayer.Instance.PlayPreloaded (Sounds.ButtonClick);

			GameObjects.NotActive (editLayer.gameObject);
			GameObjects.Active (cardDetailsLayer.gameObject);
			// currentPlayer must already be loaded. Its Resource1 is read directly here.
			cardDetailsLayer.Render (ability, currentPlayer.Resource1, false);
		}

		private void OnEditLayerUpgradeClick (AbilityEntity ability)
		{
			AudioPlayer.Instance.PlayPreloaded (Sounds.ButtonClick);

			GameObjects.NotActive (editLayer.gameObject);
			GameObjects.Active (cardDetailsLayer.gameObject);
			cardDetailsLayer.Render (ability, currentPlayer.Resource1, true);
		}

		private void OnCreaturesDetailsLayerBackClick (Unit unit)
		{
			AudioPlayer.Instance.PlayPreloaded (Sounds.ButtonClick);
			GameObjects.Active (creaturesLayer.gameObject);
			GameObjects.NotActive (creatureDetailsLayer.gameObject);
			creaturesLayer.UnViewCreatureDetails ();
			// Re-renders the details layer with currentCreature, not with the creature that was
			// viewed.
			creatureDetailsLayer.Render (currentCreature, currentPlayer);
		}

		private void OnCardDetailsLayerBackClick (Boolean isRefresh)
		{
			AudioPlayer.Instance.PlayPreloaded (Sounds.ButtonClick);
			GameObjects.Active (editLayer.gameObject);
			GameObjects.NotActive (cardDetailsLayer.gameObject);
			if (isRefresh) {
				rootLayer.RenderProgress (true);
				var req = new GetSelfRequest ();
				// After an upgrade the player is fetched again so Resource1 is current before the
				// edit layer refreshes.
				Execute<PlayerEntity> (req, true).Subscribe (r => {
					rootLayer.RenderProgress (false);
					currentPlayer = r;
					editLayer.TryRefreshUnsafe ();
				}, HandleException);
			}
		}

		private void OnRootLayerRetryClick (Unit unit)
		{
			AudioPlayer.Instance.PlayPreloaded (Sounds.ButtonClick);
			RefreshCreaturesList ();
		}

		private void OnRootLayerCancelClick (Unit unit)
		{
			AudioPlayer.Instance.PlayPreloaded (Sounds.ButtonClick);
			LoadScene (typeof(MainBehaviour));
		}
	}
}
