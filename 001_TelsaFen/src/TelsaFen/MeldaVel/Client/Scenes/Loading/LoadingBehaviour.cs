/*
 * Runs the loading scene in one of two flows. Startup checks compatibility, authorizes a guest if
 * needed, fetches the player, creatures and creature types, then loads Main. Queue mode runs when
 * `Args.ObjectArgs` holds `QueueModeArgsKey`: it enqueues the given entity, polls until a match
 * result arrives, preloads skill renders and the arena prefab, then loads Arena. Data passes
 * between scenes through the `Args` dictionaries. `rootLayer` shows progress and one action
 * button, whose effect depends on `layerMode`. Any request failure goes to `HandleException`,
 * which stops progress and shows the error.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;


using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using UniRx;

using TelsaFen.MeldaVel.Protocol.Auth;
using TelsaFen.MeldaVel.Protocol.Creatures;
using TelsaFen.MeldaVel.Protocol.Players;
using TelsaFen.MeldaVel.Protocol.Meta;
using TelsaFen.MeldaVel.Protocol.Queue;
using TelsaFen.MeldaVel.Protocol.Purchases;

using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Client.Net.Http;
using TelsaFen.MeldaVel.Client.Scenes.Main;

namespace TelsaFen.MeldaVel.Client.Scenes.Loading
{
	public class LoadingBehaviour : BaseBehaviour
	{
		/// <summary>
		/// `Start` checks only for the presence of this key to choose queue mode; the value is
		/// expected to be an `EnqueueEntity`.
		/// </summary>
		public const string QueueModeArgsKey = "__mf_queue_mode_key";
		public const string ArModeArgsKey = "__mf_ar_mode_key";
		public const string PrivateQueueArgsKey = "__mf_private_queue_key";

		[SerializeField]
		private RootLayerBehaviour rootLayer;

		[SerializeField]
		private AudioClip clip;

		/// <summary>
		/// Decides what the single action button does in `OnActionButtonClick`.
		/// </summary>
		private LayerMode layerMode = LayerMode.StartUp;

		/// <summary>
		/// Set in `RunQueueMode` and read in `LoadArena` to pick the augmented arena.
		/// </summary>
		private bool isArToLoad = false;

		private const string IconFolderPath = "Skills/Icons/";
		private const string SkillFolderPath = "Skills/";
		private const string PrefabFolderPath = "prefab/";

		private const string FxName = "applyFx";
		private const string Sfxname = "applySfx";
		private const string CastFxName = "castFx";
		private const string CastSfxname = "castSfx";

		void Awake()
		{
			// Forces a 480x800 window only on the Windows editor and player.
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
				Screen.SetResolution(480, 800, false);
		}

		void OnEnable()
		{
			// The inherited `Initialize` runs when the message catalog for the current culture
			// emits.
			Messages.Initialize(Locale.CurrentCultureInfo())
				.Subscribe((msg) =>
				{
					Initialize();
				});

			if (Storage.SoundEnabled == false)
			{
				// Muting goes through the global listener volume rather than single sources.
				AudioListener.volume = 0f;
			}
		}

		void Start()
		{
			if (Args.ObjectArgs.ContainsKeySafe(QueueModeArgsKey) == true)
			{
				RunQueueMode();
			}
			else
			{
				RunStartUpMode();
			}
		}

		private void RunQueueMode()
		{
			// `as` gives null both for a null value and for a value of another type. Either way
			// the error screen shows in queue mode, so Cancel dequeues and returns to Main.
			var e = Args.ObjectArgs[QueueModeArgsKey] as EnqueueEntity;
			if (null != e)
			{
				RunQueueMode(e);
			}
			else
			{
				layerMode = LayerMode.Queue;
				rootLayer.ShowProgress(false);
				rootLayer.Render(Catalog.GetString("Can't queue player for battle."), true, Catalog.GetString("Cancel"));
			}
		}

		protected void RunStartUpMode()
		{
			layerMode = LayerMode.StartUp;

			var p = AudioPlayer.Instance;

			// The progress bar moves from a quarter at verification, to half at authorizing, to
			// three quarters at loading, to complete just before the scene change.
			rootLayer.FillOneQuarter();
			rootLayer.Render(Catalog.GetString("Verifying"), false, string.Empty);

			// The compatibility response body is not read; only success continues, and a failure
			// shows the error with Retry.
			ExecuteRaw(new GetCompatibilityRequest(), true)
				.Subscribe((r) =>
				{
					AuthorizeGuest();
				}, HandleException);
		}

		protected void RunQueueMode(EnqueueEntity entity)
		{
			layerMode = LayerMode.Queue;

			// The private-queue flag is tested by presence only, while the AR flag's value is
			// used, falling back to the stored AR preference.
			var text = Args.BoolArgs.ContainsKeySafe(PrivateQueueArgsKey) ? Catalog.GetString("Waiting for opponent...")
				: Catalog.GetString("Searching...");
			if (Args.BoolArgs.ContainsKeySafe(ArModeArgsKey))
			{
				isArToLoad = Args.BoolArgs[ArModeArgsKey];
			}
			else
			{
				isArToLoad = Storage.AlwaysArBattle;
			}
			// The flags are read before `Args` is cleared; the entity was already passed in as a
			// parameter.
			Args.Clear();

			rootLayer.ShowProgress(false);
			rootLayer.Render(text, true, Catalog.GetString("Cancel"));

			ExecuteRaw(new PostEnqueueRequest(entity), true)
				.Subscribe((r) =>
				{
					// When the enqueue response parses as a `PassEntity` it is handled at once;
					// otherwise polling starts.
					var pass = r.Bytes.parseBytesOrNull<PassEntity>();
					if (null != pass)
					{
						HandlePassEntity(pass);
					}
					else
					{
						QueryQueueLoop();
					}
				}, HandleException);
		}

		private void AuthorizeGuest()
		{
			// An already authorized player skips auth and the starter box, so Main is loaded
			// without the starter alert.
			if (Storage.Authorized == true)
			{
				LoadMain(false);
				return;
			}

			rootLayer.FillHalf();
			rootLayer.Render(Catalog.GetString("Authorizing"), false, string.Empty);

			var authEntity = new AuthEntity()
			{
				Type = AccountType.APRIORI,
			};
			Execute<AuthResultEntity>(new PostAuthRequest(authEntity), true)
				.Subscribe((r) =>
				{
					// The credentials are stored before the starter box request is sent.
					Storage.PlayerIndexId = r.PlayerIndexId;
					Storage.Token = r.AccessToken;
					Storage.BattleKey = r.BattleKey;

					Execute<StarterBoxEntity>(new PutElectionsBoxRequest(), true)
					.Subscribe((s) =>
					{
						// A new guest's Main shows what the starter box held.
						LoadMain(true, s);

					}, HandleException);
				}, HandleException);
		}

		private void LoadMain(bool isShowStarterLayout, StarterBoxEntity entity=null)
		{
			rootLayer.FillThreeQuarters();
			rootLayer.Render(Catalog.GetString("Loading"), false, string.Empty);

			var playerResult = Execute<PlayerEntity>(new GetSelfRequest(), true);
			var creaturesResult = Execute<CreaturesListEntity>(new GetSelfCreaturesRequest(), true);

			// `Zip` waits for both the player and the creature responses; the creature types are
			// requested only after both have arrived.
			Observable.Zip(playerResult, creaturesResult, (p, c) => new { Player = p, Creatures = c })
				.Subscribe((r) =>
				{
					// load creatures meta
					var creaturesMetaResult = Execute<CreaturesTypesListEntity>(new GetCreaturesTypesRequest(), true);
					creaturesMetaResult.Subscribe((tx) => {
						// base args
						Args.ObjectArgs = new Dictionary<string, object>() {
						{ MainBehaviour.PlayerEntityArgsKey, r.Player },
						{ MainBehaviour.CreaturesEntityArgsKey, r.Creatures },
						{ MainBehaviour.StarterBoxContentsArgsKey, entity },
						{ MainBehaviour.CreaturesTypesArgsKey, tx },
						};
						// The starter alert flag is set only for a newly created guest.
						if (isShowStarterLayout)
						{
							Args.BoolArgs = new Dictionary<string, bool>()
							{
								{ MainBehaviour.ShowStarterAlertArgsKey, true },
							};
						}

						rootLayer.FillComplete();
						LoadScene(typeof(MainBehaviour));

					}, ex => HandleException(ex));
				}, ex => HandleException(ex));
		}

		private void HandleException(Exception ex)
		{
			rootLayer.ShowProgress(false);
			// Used in both flows. In queue mode the button is still handled by `layerMode`, so it
			// dequeues and goes to Main.
			rootLayer.Render(HttpException.DefaultMessage(ex, Catalog), true, Catalog.GetString("Retry"));
		}

		private void QueryQueueLoop()
		{
			// Each `WAITING` result issues the next query as soon as the previous response
			// arrives; the shown code adds no delay between them.
			Execute<PassEntity>(new GetQueryRequest(), true)
				.Subscribe(HandlePassEntity, HandleException);
		}

		private void HandlePassEntity(PassEntity entity)
		{
			// An error on the entity takes precedence over its `Result` value.
			if (null != entity.Error)
			{
				rootLayer.ShowProgress(false);
				rootLayer.Render(entity.Error.Message, true, Catalog.GetString("Cancel"));
				return;
			}
			if (entity.Result == QueueResultType.INNERERROR)
			{
				rootLayer.ShowProgress(false);
				rootLayer.Render(Catalog.GetString("Inner queue error."), true, Catalog.GetString("Cancel"));
			}
			else if (entity.Result == QueueResultType.WAITING)
			{
				QueryQueueLoop();
			}
			else if (entity.Result == QueueResultType.SUCCEED)
			{
				LoadArena(entity);
			}
			else if (entity.Result == QueueResultType.FAILED)
			{
				rootLayer.ShowProgress(false);
				rootLayer.Render(Catalog.GetString("Can't queue player for battle."), true, Catalog.GetString("Cancel"));
			}
		}

		private void LoadArena(PassEntity entity)
		{
			rootLayer.FillComplete();
			rootLayer.Render("Prepare to Debate...", false, string.Empty);

			// set args
			Storage.ArenaId = entity.ArenaId;
			Storage.BattleTag = entity.BattleTag;

			Args.ObjectArgs = PreLoadArenaArgs(entity);

			var showAr = isArToLoad;
			var leagueRankId = entity.LeagueRankId;
			// Set after `Args` was cleared in `RunQueueMode`, so it reaches Arena together with
			// the object args.
			Args.BoolArgs.PutSafe("__mf_augmented_resources", showAr);
			if (showAr)
			{
				// AR mode swaps the league id so a different arena prefab is fetched.
				leagueRankId = Leagues.AugnemtedLayerId;
			}

			// load arena prefab
			Leagues.FetchArenaPrefabForLeagueId(leagueRankId)
				.Subscribe((r) =>
				{
					// instantiate prefab
					var obj = Instantiate(r, Vector3.zero, Quaternion.identity);
					// If instantiation yields null, no scene load happens and the loading screen
					// stays.
					if (null != obj)
					{
						// rename
						obj.name = Leagues.LeagueArenaDefaultName;
						// Renamed to the shared default name and kept alive across the scene
						// change.
						DontDestroyOnLoad(obj);

						LoadScene(typeof(Arena.ArenaBehaviour));
					}

				}, ex => HandleException(ex));
		}

		private Dictionary<string, object> PreLoadArenaArgs(PassEntity entity)
		{
			// One cache holds ability renders keyed by `TypeId` and combo renders keyed by
			// `Current.Id`. A combo whose id equals an ability's `TypeId` therefore reuses that
			// ability's render. Example: two players with the same ability `TypeId` load its
			// assets once.
			var resources = new Dictionary<int, SkillRender>();

			var abilitiesResources = new Dictionary<string, List<MetaAbility>>();
			var combosResources = new Dictionary<string, List<MetaCombo>>();

			// fill for each player
			foreach (var kv in entity.Players)
			{
				var abilities = new List<MetaAbility>();
				foreach (var e in kv.Value.Abilities.Abilities)
				{
					// For abilities the cache key is `TypeId`, but the asset paths use
					// `Spec.Current.Id`.
					if (resources.ContainsKey(e.TypeId) == false)
					{
						var r = new SkillRender()
						{
							Icon = Resources.Load(IconFolderPath + e.Spec.Current.Id, typeof(Sprite)) as Sprite,
							ApplyFxPrefab = Resources.Load(SkillFolderPath + e.Spec.Current.Id + "/" + PrefabFolderPath + FxName,
								typeof(GameObject)) as GameObject,
							ApplySoundPrefab = Resources.Load(SkillFolderPath + e.Spec.Current.Id + "/" + PrefabFolderPath + Sfxname,
								typeof(GameObject)) as GameObject,
							CastFxPrefab = Resources.Load(SkillFolderPath + e.Spec.Current.Id + "/" + PrefabFolderPath + CastFxName,
								typeof(GameObject)) as GameObject,
							CastSoundPrefab = Resources.Load(SkillFolderPath + e.Spec.Current.Id + "/" + PrefabFolderPath + CastSfxname,
								typeof(GameObject)) as GameObject,
						};
						resources.Add(e.TypeId, r);
					}
					var skill = new MetaAbility()
					{
						Spec = e.Spec,
						Render = resources[e.TypeId],
					};
					abilities.Add(skill);
				}

				var combos = new List<MetaCombo>();
				foreach (var e in kv.Value.Abilities.ComboSpecs.SpecValues)
				{
					if (resources.ContainsKey(e.Current.Id) == false)
					{
						var r = new SkillRender()
						{
							Icon = Resources.Load(IconFolderPath + e.Current.Id, typeof(Sprite)) as Sprite,
							ApplyFxPrefab = Resources.Load(SkillFolderPath + e.Current.Id + "/" + PrefabFolderPath + FxName,
								typeof(GameObject)) as GameObject,
							ApplySoundPrefab = Resources.Load(SkillFolderPath + e.Current.Id + "/" + PrefabFolderPath + Sfxname,
								typeof(GameObject)) as GameObject,
							CastFxPrefab = Resources.Load(SkillFolderPath + e.Current.Id + "/" + PrefabFolderPath + CastFxName,
								typeof(GameObject)) as GameObject,
							CastSoundPrefab = Resources.Load(SkillFolderPath + e.Current.Id + "/" + PrefabFolderPath + CastSfxname,
								typeof(GameObject)) as GameObject,
						};
						resources.Add(e.Current.Id, r);
					}
					var combo = new MetaCombo()
					{
						Spec = e,
						Render = resources[e.Current.Id],
					};
					combos.Add(combo);
				}

				// Per-player lists are stored under the same key as in `entity.Players`.
				abilitiesResources.Add(kv.Key, abilities);
				combosResources.Add(kv.Key, combos);
			}

			// base args
			return new Dictionary<string, object>() {
				{ "__mf_queue_pass", entity },
				{ "__mf_abilities_resources", abilitiesResources },
				{ "__mf_combos_resources", combosResources },
			};
		}

		public void OnActionButtonClick()
		{
			// In startup mode the button (Retry) reloads this scene, restarting the whole startup
			// flow.
			if (layerMode == LayerMode.StartUp)
			{
				LoadScene(typeof(LoadingBehaviour));
			}
			else if (layerMode == LayerMode.Queue)
			{
				rootLayer.Render(Catalog.GetString("Cancelling..."), false, string.Empty);

				// Main loads whether the dequeue succeeds or fails.
				ExecuteRaw(new PutDequeueRequest(), true)
					.Subscribe( (r) =>
					{
						LoadScene(typeof(MainBehaviour));
					}, ex =>
					{
						LoadScene(typeof(MainBehaviour));
					});
			}
			else
			{
				LoadScene(typeof(MainBehaviour));
			}
		}

		enum LayerMode
		{
			StartUp,
			Queue,
		}
	}

}
