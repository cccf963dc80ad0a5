/*
 * Drives the arena battle HUD from battle snapshots. InitLayer must run first: it records the
 * player's tag and arena id, builds the per-character dictionary from the root snapshot, and fills
 * in names and icons from the pass. RenderCurrent replaces a character's current stats and
 * RenderDiff adds deltas to them. Both pass through RenderCharacter, which updates the health and
 * resource sliders and texts. RenderDiff also drives the effect panels, the camera shake and the
 * hit stream. RenderResultsLayer hides the battle layout, then either shows an empty win screen
 * for AI opponents or, after a delay, fetches player and encounter data to choose the win or lost
 * layer.
 */
using System;
using System.Collections.Generic;
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Net.Http;
using TelsaFen.MeldaVel.Client.Scenes.Arena.Views;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Client.Util.Sfs.Battle;
using TelsaFen.MeldaVel.Protocol.Battle;
using TelsaFen.MeldaVel.Protocol.Meta;
using TelsaFen.MeldaVel.Protocol.Queue;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using TelsaFen.MeldaVel.Client.Settings;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena
{
    public class UILayerBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Multiplies Time.deltaTime in Update's lerp: at 10 and a 0.02 s frame, the slider closes
        /// 20% of the remaining gap each frame.
        /// </summary>
        private const float ResourceSliderSpeedModifier = 10.0f;
        private const float HealthSliderSpeedModifier = 3.0f;
        /// <summary>
        /// These character tags mark an AI opponent. If either one is a key in the character
        /// dictionary, RenderResultsLayer shows the empty training result and makes no server
        /// requests.
        /// </summary>
        private const string EmptyAiTag = "#empty-ai-tag";
        private const string AiTag = "#ai-tag";
        private static readonly TimeSpan ResultRequestDelay = TimeSpan.FromSeconds(2);

        [SerializeField] private GameObject cancelLoadingLayout;
        [SerializeField] private GameObject battleLayout;
        [SerializeField] private LostLayerViewBehaviour lostLayerBehaviour;
        [SerializeField] private WinLayerViewBehaviour winLayerBehaviour;

        [SerializeField] private GameObject ResourceIncreaseEffect;
        [SerializeField] private GameObject MaxResourceEffect;
        [SerializeField] private Slider selfHealthImage;
        [SerializeField] private Slider enemyHealthImage;
        [SerializeField] private Slider selfDecreaseHealthImage;
        [SerializeField] private Animator selfDecreaseHealthAnimator;
        [SerializeField] private Slider enemyDecreaseHealthImage;
        [SerializeField] private Animator enemyDecreaseHealthAnimator;
        [SerializeField] private Slider selfResourceImage;
        [SerializeField] private Text selfHealthText;
        [SerializeField] private Text selfResourceText;
        [SerializeField] private Text enemyHealthText;
        [SerializeField] private Text enemyResourceText;
        [SerializeField] private Text timerText;
        [SerializeField] private Text hideLayerText;
        [SerializeField] private EffectsViewBehaviour selfEffects;
        [SerializeField] private EffectsViewBehaviour enemyEffects;
        [SerializeField] private CameraShakeBehaviour cameraShakeBehaviour;

        [SerializeField] private Image playerImage;
        [SerializeField] private Image villainImage;
        [SerializeField] private Image manaImage;
        [SerializeField] private Sprite boostManaSprite;
        [SerializeField] private Text playerDisplayNameText;
        [SerializeField] private Text villainDisplayNameText;
        [SerializeField] private Button cameraButton;
        [SerializeField] private GameObject photoLayout;
        [SerializeField] private Button chatButton;

        [SerializeField] private GameObject[] countdownObjects;

        /// <summary>
        /// Set by InitLayer. When true, the win and lost effects and the camera shake are
        /// suppressed, the camera button is shown and the chat button is hidden.
        /// </summary>
        private bool augmentedEnabled;

        /// <summary>
        /// The last rendered health and resource fractions, where 1.0 means full. RenderCharacter
        /// compares new values against them to decide on fade, sound and max-mana changes. The
        /// resource fraction is also the target that Update eases the slider toward.
        /// </summary>
        private float currentSelfHealthPercentage = 1.0f;
        private float currentEnemyHealthPercentage = 1.0f;
        private float currentSelfResourcePercentage = 1.0f;

        /// <summary>
        /// Tag of the local player's character; every other tag in a snapshot is treated as the
        /// enemy.
        /// </summary>
        private string playerBattleTag = string.Empty;
        private string currentArenaId;

        /// <summary>
        /// Holds root and current stats per tag and is rebuilt by InitLayer. RenderCurrent and
        /// RenderDiff index it directly, so any tag they receive must already be a key, or the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, LocalCharacter> metaCharacters;
        /// <summary>
        /// Emits a character tag whenever RenderDiff sees a negative health delta on a snapshot
        /// with no parent id. It is exposed as OnCharacterBattleTagReciever.
        /// </summary>
        private readonly ISubject<string> onCharacterBattleTagHitSubject = new Subject<string>();

        /// <summary>
        /// Resets all per-battle state, so it can be called again for a new battle. A null root, or
        /// null Characters, leaves the dictionary empty.
        /// </summary>
        public void InitLayer(string battleTag, SnapshotEntity root, PassEntity pass, bool augmented = true)
        {
            playerBattleTag = battleTag;
            metaCharacters = new Dictionary<string, LocalCharacter>();
            currentArenaId = pass.ArenaId;
            augmentedEnabled = augmented;
            if (augmentedEnabled)
            {
                winLayerBehaviour.DisableEffects();
                lostLayerBehaviour.DisableEffects();
            }
            cameraButton.gameObject.SetActive(augmentedEnabled);
            chatButton.gameObject.SetActive(!augmentedEnabled);
            RenderCurrentMetaInfo(pass);
            if (root != null && root.Characters != null)
            {
                foreach (var entry in root.Characters)
                {
                    // Each character keeps its root stats as the baseline for the health and
                    // resource percentages and for the effect diffs.
                    var metaCharacter = new LocalCharacter(entry.Value);
                    metaCharacters.Add(entry.Key, metaCharacter);

                    RenderCharacter(entry.Key, metaCharacter);
                }
            }
        }

        public void HideCancelLoadingLayout()
        {
            GameObjects.NotActive(cancelLoadingLayout);
        }

        private void Update()
        {
            // Eases the resource slider toward its target rather than jumping there; health
            // sliders are set directly in RenderCharacter.
            selfResourceImage.value = Mathf.Lerp(selfResourceImage.value, currentSelfResourcePercentage,
                Time.deltaTime * ResourceSliderSpeedModifier);
        }

        /// <summary>
        /// Overwrites current stats with the snapshot values, whereas RenderDiff adds deltas to
        /// them.
        /// </summary>
        public void RenderCurrent(SnapshotEntity snapshotEntity)
        {
            if (snapshotEntity != null && snapshotEntity.Characters != null)
            {
                foreach (var entry in snapshotEntity.Characters)
                {
                    metaCharacters[entry.Key].Current = entry.Value;
                    RenderCharacter(entry.Key, metaCharacters[entry.Key]);
                }
            }
        }

        public void RenderTakeScreenshot()
        {
            GameObjects.NotActive(battleLayout);
            GameObjects.Active(photoLayout);
        }

        public void RenderScreenshotTaken()
        {
            GameObjects.Active(battleLayout);
            GameObjects.NotActive(photoLayout);
        }

        /// <summary>
        /// Treats each character entry as a delta: its stats are added to the current values, Speed
        /// is clamped, the HUD is redrawn and effects are shown. Entries on a snapshot with a
        /// nonzero Metadata.ParentId still update stats and effects, but they neither emit a hit
        /// nor shake the camera.
        /// </summary>
        public void RenderDiff(SnapshotEntity snapshotEntity)
        {
            if (snapshotEntity != null && snapshotEntity.Characters != null)
            {
                foreach (var entry in snapshotEntity.Characters)
                {
                    metaCharacters[entry.Key].Current.Attack += entry.Value.Attack;
                    metaCharacters[entry.Key].Current.Defence += entry.Value.Defence;
                    metaCharacters[entry.Key].Current.Health += entry.Value.Health;
                    metaCharacters[entry.Key].Current.Resource += entry.Value.Resource;
                    metaCharacters[entry.Key].Current.Rps += entry.Value.Rps;
                    metaCharacters[entry.Key].Current.Speed += entry.Value.Speed;

                    // A hit is reported for any tag, self or enemy, but only when health went down
                    // and the snapshot has no parent id.
                    if (entry.Value.Health < 0 &&
                        (snapshotEntity.Metadata == null || snapshotEntity.Metadata.ParentId == 0))
                    {
                        onCharacterBattleTagHitSubject.OnNext(entry.Key);
                    }

                    // Keeps Speed within 20 to 200 after the delta. For example, 190 plus 30 gives
                    // 220, which is stored as 200; 30 minus 15 gives 15, which is stored as 20.
                    if (metaCharacters[entry.Key].Current.Speed < 20)
                    {
                        metaCharacters[entry.Key].Current.Speed = 20;
                    }
                    else if (metaCharacters[entry.Key].Current.Speed > 200)
                    {
                        metaCharacters[entry.Key].Current.Speed = 200;
                    }

                    RenderCharacter(entry.Key, metaCharacters[entry.Key]);

                    // Input for the effect panel. Attack, defence, speed and rps are the net
                    // change from the root stats, but Health is this snapshot's raw delta. With
                    // root attack 10 and current attack 14, Attack here is 4.
                    var diff = new CharacterEntity
                    {
                        Attack = metaCharacters[entry.Key].Current.Attack - metaCharacters[entry.Key].Root.Attack,
                        Defence = metaCharacters[entry.Key].Current.Defence - metaCharacters[entry.Key].Root.Defence,
                        Speed = metaCharacters[entry.Key].Current.Speed - metaCharacters[entry.Key].Root.Speed,
                        Rps = metaCharacters[entry.Key].Current.Rps - metaCharacters[entry.Key].Root.Rps,
                        Health = entry.Value.Health
                    };

                    if (entry.Key != playerBattleTag) //Enemy
                    {
                        enemyEffects.RenderEffects(diff, true);
                    }
                    else //Self
                    {
                        selfEffects.RenderEffects(diff, false);
                        // Parented snapshots skip the camera shake, but the self effect panel
                        // above has already been updated.
                        if (snapshotEntity.Metadata != null && snapshotEntity.Metadata.ParentId != 0)
                        {
                            continue;
                        }
                        if (entry.Value.Health < 0)
                        {
                            RenderCameraShake(entry.Value.Health);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shakes with the absolute damage, so a delta of -35 gives 35. There is no shake in
        /// augmented mode or when no shake component is assigned.
        /// </summary>
        private void RenderCameraShake(int damageRecieved)
        {
            if (null != cameraShakeBehaviour && !augmentedEnabled)
            {
                cameraShakeBehaviour.RenderShake(Mathf.Abs(damageRecieved));
            }
        }

        public void RenderResourceDoubleBoost()
        {
            // Deactivating first makes the following SetActive(true) activate the object again,
            // even if it was already on.
            ResourceIncreaseEffect.SetActive(false);
            ResourceIncreaseEffect.GetComponent<Text>().text = "x2";
            ResourceIncreaseEffect.SetActive(true);
            manaImage.sprite = boostManaSprite;
        }

        /// <summary>
        /// RenderCharacter calls this only when the resource fraction reaches exactly 1.0 or drops
        /// below it from 1.0.
        /// </summary>
        public void RenderMaxMana(bool isMax)
        {
            MaxResourceEffect.SetActive(isMax);
        }

        public void RenderError(string ex)
        {
        }

        /// <summary>
        /// element must be a valid index into countdownObjects.
        /// </summary>
        public void RenderCountDownObject(int element)
        {
            GameObjects.Active(countdownObjects[element]);
        }

        public void ShowLayer()
        {
            GameObjects.Active(battleLayout);
        }

        public void ShowTimeOut()
        {
        }

        public void ShowConcede()
        {
        }

        /// <summary>
        /// AI battles, detected by tag, get the empty win layer at once. All other battles go
        /// through TryRenderEncounterResults, where isForceVictory shows the win layer even when
        /// the encounter result is not VICTORY.
        /// </summary>
        public void RenderResultsLayer(bool isForceVictory)
        {
            GameObjects.NotActive(battleLayout);
            if (MetaCharacters.ContainsKeySafe(AiTag) || MetaCharacters.ContainsKeySafe(EmptyAiTag))
            {
                GameObjects.NotActive(battleLayout);
                GameObjects.Active(winLayerBehaviour.gameObject);
                winLayerBehaviour.RenderEmpty();
                return;
            }

            TryRenderEncounterResults(currentArenaId, isForceVictory);
        }

        public Dictionary<string, LocalCharacter> MetaCharacters
        {
            get { return metaCharacters; }
        }

        public string TimeLeft
        {
            set { timerText.text = value; }
        }

        public IObservable<string> OnCharacterBattleTagReciever
        {
            get { return onCharacterBattleTagHitSubject; }
        }

        /// <summary>
        /// After ResultRequestDelay, the timer is moved to the main thread and the self-player and
        /// encounter requests are both started. Zip pairs their first results, so a layer is chosen
        /// only once both have arrived.
        /// </summary>
        private void TryRenderEncounterResults(string arenaId, bool isForceVictory = false)
        {
            Observable
                .Timer(ResultRequestDelay)
                .ObserveOnMainThread()
                .Subscribe(_ =>
                {
                    var playerRequest = Executor.Execute<TelsaFen.MeldaVel.Protocol.Players.PlayerEntity>(new GetSelfRequest(), true);
                    var encounterRequest = Executor.Execute<TelsaFen.MeldaVel.Protocol.Encounters.EncounterEntity>(new GetEncounterRequest(arenaId), true);

                    Observable
                        .Zip(playerRequest, encounterRequest, (p, e) => new { p, e })
                        .Subscribe(rr =>
                        {
                            var player = rr.p;
                            var encounter = rr.e;

                            // Stores the player's current league id in shared storage before any
                            // layer is shown.
                            StorageImpl.Instance.LastLeagueRankId = player.BattleExp.Current.LeagueId;

                            // Victory and forced victory render the same win layer with the
                            // fetched data; any other result shows the lost layer.
                            if (encounter.Result.ResultType == BattleResultType.VICTORY)
                            {
                                GameObjects.NotActive(battleLayout);
                                GameObjects.Active(winLayerBehaviour.gameObject);
                                winLayerBehaviour.Render(player, encounter);
                            } 
                            else if (isForceVictory)
                            {
                                GameObjects.NotActive(battleLayout);
                                GameObjects.Active(winLayerBehaviour.gameObject);
                                winLayerBehaviour.Render(player, encounter);
                            }
                            else 
                            {
                                GameObjects.NotActive(battleLayout);
                                GameObjects.Active(lostLayerBehaviour.gameObject);
                                lostLayerBehaviour.Render(player, encounter);
                            }
                        });
                });
        }

        private void RenderCurrentMetaInfo(PassEntity pass)
        {
            var selfPlayer = pass.SelfPlayer();
            var villainPlayer = pass.VillainPlayer();

            var selfTypeId = selfPlayer.Creature.TypeId;
            var villainTypeId = villainPlayer.Creature.TypeId;

            // When both creatures share a type id, the villain's id is changed on the object
            // returned by VillainPlayer() so the two sides differ. Both at 1 gives the villain 2;
            // both at 3 gives the villain 1.
            if (selfTypeId == villainTypeId)
            {
                villainTypeId = selfTypeId == 1 ? 2 : 1;
                villainPlayer.Creature.TypeId = villainTypeId;
            }

            var selfPlayerName = Models.Creatures.FetchNameByTypeId(selfPlayer.Creature.TypeId);
            var villainPlayerName = Models.Creatures.FetchNameByTypeId(villainPlayer.Creature.TypeId);

            playerDisplayNameText.text = selfPlayerName;
            villainDisplayNameText.text = villainPlayerName;

            // Icons arrive asynchronously, and each sprite is assigned only when its observable
            // emits.
            Models.Creatures.FetchBattleIconForTypeId(selfPlayer.Creature.TypeId)
                .Subscribe(r => { playerImage.sprite = r; });
            Models.Creatures.FetchBattleIconForTypeId(villainPlayer.Creature.TypeId, true)
                .Subscribe(r => { villainImage.sprite = r; });
        }

        /// <summary>
        /// Converts current stats to fractions of the root stats; for example, 60 of 80 health
        /// gives 0.75.
        /// </summary>
        private void RenderCharacter(string tag, LocalCharacter character)
        {
            float newHealthPercentage = (float) character.Current.Health/(float) character.Root.Health;
            float newResourcePercentage = (float) character.Current.Resource/(float) character.Root.Resource;
            float currentHealthPercentage = newHealthPercentage;
            if (tag == playerBattleTag)
            {
                //Resource
                if (currentSelfResourcePercentage > newResourcePercentage)
                    AudioPlayer.Instance.PlayPreloaded(Sounds.ManaDecrease);

                // The max-mana effect changes only when the fraction first reaches exactly 1.0 or
                // first leaves it, not on every update at full mana.
                if (newResourcePercentage == 1.0f && currentSelfResourcePercentage < 1.0f)
                    RenderMaxMana(true);
                else if (newResourcePercentage < 1.0f && currentSelfResourcePercentage == 1.0f)
                    RenderMaxMana(false);

                // If the health fraction moved by more than 0.0001, the trailing slider is set to
                // the old value and its animator gets the Fade trigger. The main slider then jumps
                // to the new value.
                currentHealthPercentage = currentSelfHealthPercentage;
                //Health
                if (Math.Abs(currentHealthPercentage - newHealthPercentage) > 0.0001f)
                {
                    selfDecreaseHealthImage.value = currentSelfHealthPercentage;
                    selfDecreaseHealthAnimator.SetTrigger("Fade");
                }

                currentSelfHealthPercentage = newHealthPercentage;
                selfHealthImage.value = newHealthPercentage;
                // This is the target for Update's lerp; the resource slider itself is not set
                // here.
                currentSelfResourcePercentage = newResourcePercentage;
                selfHealthText.text = character.Current.Health.ToString();
                selfResourceText.text = character.Current.Resource.ToString();
            }
            else
            {
                // The enemy side mirrors the health handling, but shows resource only as text: no
                // slider, sound or max-mana effect.
                currentHealthPercentage = currentEnemyHealthPercentage;
                if (Math.Abs(currentHealthPercentage - newHealthPercentage) > 0.0001f)
                {
                    enemyDecreaseHealthImage.value = currentEnemyHealthPercentage;
                    enemyDecreaseHealthAnimator.SetTrigger("Fade");
                }

                currentEnemyHealthPercentage = newHealthPercentage;
                enemyHealthImage.value = newHealthPercentage;
                enemyHealthText.text = character.Current.Health.ToString();
                enemyResourceText.text = character.Current.Resource.ToString();
            }
        }
    }
}
