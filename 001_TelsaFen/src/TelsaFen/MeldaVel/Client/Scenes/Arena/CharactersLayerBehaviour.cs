/*
 * Drives the two-character battle view in the arena scene. Init loads each character's prefab into
 * its side's holder and fills dictionaries keyed by battle tag, and every later call looks
 * characters up by that tag. CastSkill and CastCombo each start one coroutine per character that
 * plays the cast animation, waits out the cast time, then renders the skill effect and refreshes
 * the cards panel. Interrupt, RenderInterrupt and RenderFinal stop those coroutines early. The
 * Render* methods turn server snapshot diffs into damage numbers, damage-over-time text, emotes,
 * hits and the final victory or death animations.
 */
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Protocol.Battle;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena
{
    /// <summary>
    /// Init must run before any other method, since it creates the dictionaries and binds each
    /// battle tag to its character prefab.
    /// </summary>
    public class CharactersLayerBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Prefabs load from a Resources path built from the character Id used twice; an Id of 3
        /// gives "Characters/3/3".
        /// </summary>
        private const string CharactersFolderPath = "Characters/";
        /// <summary>
        /// Unity tags, not object names: the holders are found with FindGameObjectWithTag.
        /// </summary>
        private const string SelfCharacterHolderName = "SelfPosition";
        private const string VillainCharacterHolderName = "OpponentPosition";

        /// <summary>
        /// Animator trigger names passed to SetTrigger; they must match the trigger parameters in
        /// each character's animator controller.
        /// </summary>
        private const string DeathTrigger = "Death";
        private const string VictoryTrigger = "Victory";
        private const string ForceIdleTrigger = "InitDefault";
        private const string ReleaseTrigger = "Release";
        private const string HitTrigger = "Hit";
        private const string InterruptTrigger = "Interrupt";

        [SerializeField]
        private CardsPanelBehaviour cardsPanelBehaviour;

        [SerializeField]
        private SkillsHistory enemyHistory;

        [SerializeField]
        private SkillsHistory selfHistory;

        [SerializeField]
        private GameObject overHeadTextPrefab;

        [SerializeField]
        private GameObject popUp3dPrefab;

        /// <summary>
        /// Each of these dictionaries is keyed by battle tag; the local player's tag is
        /// playerBattleTag and every other key is the opponent.
        /// </summary>
        private Dictionary<string, CharacterPrefabBehaviour> characterPrefabBehaviours;
        private Dictionary<string, List<MetaAbility>> charactersMetaAbilities;
        private Dictionary<string, List<MetaCombo>> charactersMetaCombos;
        /// <summary>
        /// Holds the running cast coroutine per battle tag, or null when that character is not
        /// casting; Interrupt and RenderFinal rely on the null to tell whether a cast is in
        /// progress.
        /// </summary>
        private Dictionary<string, Coroutine> castCoroutines;
        private Dictionary<string, LocalCharacter> localCharacters;
        /// <summary>
        /// Filled only for holders that have a TotemsLayerBehaviour child; RenderSkill's totem
        /// branch indexes it by the caster's tag.
        /// </summary>
        private Dictionary<string, TotemsLayerBehaviour> totemsHolders;

        private string playerBattleTag = string.Empty;

        /// <summary>
        /// The caller must supply a snapshot whose Characters include battleTag and one other
        /// entry, plus ability and combo lists for those tags.
        /// </summary>
        public void Init(string battleTag, SnapshotEntity root, Dictionary<string, List<MetaAbility>> playersAbilities, Dictionary<string, List<MetaCombo>> playersCombos)
        {
            playerBattleTag = battleTag;
            characterPrefabBehaviours = new Dictionary<string, CharacterPrefabBehaviour>();
            charactersMetaAbilities = playersAbilities;
            charactersMetaCombos = playersCombos;
            castCoroutines = new Dictionary<string, Coroutine>();
            totemsHolders = new Dictionary<string, TotemsLayerBehaviour>();

            //HotFix для нормализации сторон игроков
            var selfEnt = root.Characters[playerBattleTag];
            // The opponent is the first entry whose key is not the player's tag, so the method
            // works with exactly two characters.
            var enemyKv = root.Characters.First(o => o.Key != playerBattleTag);
            var enemyBattleTag = enemyKv.Key;
            var enemyEnt = enemyKv.Value;
            // When both characters share an Id, the opponent's Id is set to the other of 1 or 2.
            // This runs before the loop below, which loads prefabs by that Id.
            if (selfEnt.Id == enemyEnt.Id)
            {
                if (selfEnt.Id == 1)
                {
                    root.Characters[enemyBattleTag].Id = 2;
                }
                else
                {
                    root.Characters[enemyBattleTag].Id = 1;
                }
            }
            //HotFix

            foreach (var kvCharacterEntity in root.Characters)
            {
                var path = CharactersFolderPath + kvCharacterEntity.Value.Id + "/" + kvCharacterEntity.Value.Id;
                var characterRes = Resources.Load(path, typeof(GameObject)) as GameObject;
                // Each character prefab is created at the origin and placed in its holder further
                // down.
                var characterGo = Instantiate(characterRes, Vector3.zero, Quaternion.identity);

                Transform holderTransform;
                var skillsList = new List<SkillEntity>();
                // Current specs of this character's abilities; they only feed the cards panel, and
                // only for the local player.
                var charactersAbilitys = playersAbilities[kvCharacterEntity.Key];
                for (int i = 0; i < charactersAbilitys.Count; i++)
                {
                    skillsList.Add(charactersAbilitys[i].Spec.Current);
                }
                // Only the local player's side fills the cards panel, with ability specs and combo
                // specs in their list order.
                if (kvCharacterEntity.Key == battleTag)
                {
                    var selfHolder = GameObject.FindGameObjectWithTag(SelfCharacterHolderName);
                    var combosContainer = new List<SkillEntity>();
                    foreach (var metaComboContainer in charactersMetaCombos[battleTag])
                    {
                        combosContainer.Add(metaComboContainer.Spec.Current);
                    }
                    holderTransform = selfHolder.transform;
                    cardsPanelBehaviour.InitPanel(skillsList, combosContainer);
                }
                else
                {
                    var villainHolder = GameObject.FindGameObjectWithTag(VillainCharacterHolderName);
                    holderTransform = villainHolder.transform;
                }

                // The totem layer is looked for under the holder, so each side gets its own totem
                // layer if its holder has one.
                var totemsHolder = holderTransform.GetComponentInChildren<TotemsLayerBehaviour>();
                if (null != totemsHolder)
                {
                    totemsHolders.Add(kvCharacterEntity.Key, totemsHolder);
                }

                // Scale, position and rotation are reset after parenting so the character sits
                // exactly on its holder.
                characterGo.transform.parent = holderTransform;
                characterGo.transform.localScale = Vector3.one;
                characterGo.transform.localPosition = Vector3.zero;
                characterGo.transform.localEulerAngles = Vector3.zero;
                var characterPrefabBehaviour = characterGo.GetComponent<CharacterPrefabBehaviour>();

                characterPrefabBehaviours.Add(kvCharacterEntity.Key, characterPrefabBehaviour);
                // Starts with null so the cast methods can index this tag and check for a running
                // cast without a missing-key error.
                castCoroutines.Add(kvCharacterEntity.Key, null);
            }

            // Both history panels are optional in the inspector, so each is cleared only if
            // assigned.
            if (null != enemyHistory)
            {
                enemyHistory.Clear();
            }

            if (null != selfHistory)
            {
                selfHistory.Clear();
            }
        }

        /// <summary>
        /// Keeps the latest character map so cast completion and Interrupt can refresh the panel
        /// later; the map must contain the player's tag.
        /// </summary>
        public void UpdateCharacters(Dictionary<string, LocalCharacter> characters)
        {
            localCharacters = characters;

            //Апдейт панельки кнопок
            var playerMetaCharacter = characters[playerBattleTag];
            cardsPanelBehaviour.UpdatePanel(playerMetaCharacter);
        }

        /// <summary>
        /// A cardsCount of 0 picks the combo by skill Id; otherwise the count is a 1-based index
        /// into the combo list, so 3 cards gives charactersMetaCombos[battleTag][2].
        /// </summary>
        public void CastCombo(int cardsCount, string battleTag, int skillId, LocalCharacter metaCharacter)
        {
            var combo = new MetaCombo();
            if (cardsCount == 0)
            {
                combo = charactersMetaCombos[battleTag].Find(o => o.Spec.Current.Id == skillId);
            }
            else
            {
                combo = charactersMetaCombos[battleTag][cardsCount - 1];
            }
            // A running cast for this character is stopped first, so each character has at most
            // one cast coroutine.
            if (null != castCoroutines[battleTag])
            {
                StopCoroutine(castCoroutines[battleTag]);
            }
            // The combo cast time is its spec CastTime in milliseconds with no speed scaling; 1500
            // gives 1.5 seconds.
            var castSpeed = combo.Spec.Current.CastTime / 1000f;
            var triggerId = 5;
            castCoroutines[battleTag] = StartCoroutine(StartCastCombo(combo, castSpeed, battleTag, triggerId));
        }

        /// <summary>
        /// Looks up the ability by Id, stops any cast already running for this caster, scales the
        /// cast time by the caster's speed and picks the animation index for the caster's Root Id.
        /// </summary>
        public void CastSkill(string battleTag, int skillId, LocalCharacter metaCharacter)
        {
            var skill = charactersMetaAbilities[battleTag].Find(o => o.Spec.Current.Id == skillId);
            if (null != castCoroutines[battleTag])
            {
                StopCoroutine(castCoroutines[battleTag]);
            }
            var calculatedCastTime = CalculateCastTime(metaCharacter.Current.Speed, skill.Spec.Current.CastTime);
            var castSpeed = calculatedCastTime / 1000f;
            // The value from Animations, keyed by the character's Root Id, becomes the trigger
            // index that StartCastSkill maps to an animator trigger.
            var triggerId = (int)skill.Spec.Meta.Animations[metaCharacter.Root.Id];
            castCoroutines[battleTag] = StartCoroutine(StartCastSkill(skill, castSpeed, battleTag, triggerId));
        }

        /// <summary>
        /// Speed is a percentage applied with integer arithmetic. Speed 80 and time 2000 gives
        /// 160000 / 100 = 1600 ms; speed 33 and time 1000 gives 330, with any fraction truncated.
        /// </summary>
        public int CalculateCastTime(int speed, int time)
        {
            return (time * speed) / 100;
        }

        /// <summary>
        /// Plays the ability's cast sound and cast effect for the length of the cast; each is
        /// destroyed after castTime seconds.
        /// </summary>
        public void RenderCastEffect(MetaAbility metaAbility, float castTime, string casterBattleTag)
        {
            if (null != metaAbility.Render.CastSoundPrefab)
            {
                var soundGo = Instantiate(metaAbility.Render.CastSoundPrefab);
                Destroy(soundGo, castTime);
            }
            // Without a cast effect prefab only the sound plays.
            if (null == metaAbility.Render.CastFxPrefab)
            {
                return;
            }
            var casterData = characterPrefabBehaviours.First(o => o.Key == casterBattleTag);
            var casterCpBehaviour = casterData.Value;
            var castFxPrefab = metaAbility.Render.CastFxPrefab;
            var fxEffect = Instantiate(castFxPrefab, Vector3.zero, Quaternion.identity);
            // The effect is parented to the caster's holder, the character's parent, rather than
            // to the character itself.
            fxEffect.transform.SetParent(characterPrefabBehaviours[casterBattleTag].transform.parent);
            fxEffect.transform.localEulerAngles = Vector3.zero;
            var driver = fxEffect.GetComponent<CastEffectDriver>();

            // With a CastEffectDriver the effect starts at the caster's Damage point, is shifted
            // by InstanceDelta in local space, and is given the Cast point as its target. Without
            // one it sits at the Damage point only.
            if (driver != null)
            {
                var effectPosition = casterCpBehaviour.GetTargetTransform(MagicBoltDriver.TargetType.Damage).position;

                fxEffect.transform.position = effectPosition;
                fxEffect.transform.localPosition += driver.InstanceDelta;
                driver.Traget = casterCpBehaviour.GetTargetTransform(MagicBoltDriver.TargetType.Cast);
                fxEffect.SetActive(true);
            }
            else
            {
                var effectPosition = casterCpBehaviour.GetTargetTransform(MagicBoltDriver.TargetType.Damage).position;
                fxEffect.transform.position = effectPosition;
                fxEffect.SetActive(true);
            }

            Destroy(fxEffect, castTime);
        }

        /// <summary>
        /// Spawns the skill's apply effect, either a totem or a bolt from a source point to a
        /// destination point on the two characters, then plays the apply sound; it returns early
        /// when there is no effect prefab.
        /// </summary>
        public void RenderSkill(SkillEntity skillEntity, SkillRender skillRenderer, string casterBattleTag, bool isUltimate)
        {
            var caster = characterPrefabBehaviours.First(o => o.Key == casterBattleTag).Value;
            // The target is the first character not owned by the caster, which assumes a
            // two-character battle.
            var target = characterPrefabBehaviours.First(o => o.Key != casterBattleTag).Value;
            var fxSparkPrefab = skillRenderer.ApplyFxPrefab;
            var soundPrefab = skillRenderer.ApplySoundPrefab;
            if (null == fxSparkPrefab)
            {
                return;
            }
            var fxEffect = Instantiate(fxSparkPrefab, Vector3.zero, Quaternion.identity);
            if (null != fxEffect)
            {
                // The "Effect" tag lets RenderFinal find and destroy every spawned skill effect,
                // totems included, because the tag is set before the totem branch.
                fxEffect.tag = "Effect";
                fxEffect.transform.SetParent(characterPrefabBehaviours[casterBattleTag].transform.parent);
                var driver = fxEffect.GetComponent<MagicBoltDriver>();
                if (driver != null)
                {
                    if (driver.IsTotem)
                    {
                        // Effects[0] must exist. A positive EffectTime in milliseconds becomes the
                        // driver's autodestroy time in seconds; 0 or less leaves the prefab's own
                        // value.
                        if (skillEntity.Effects[0].EffectTime > 0)
                        {
                            driver.autodestroyTime = skillEntity.Effects[0].EffectTime / 1000f;
                        }
                        // Totems go to the caster's own totem layer, and the method returns there,
                        // so totem skills play no apply sound.
                        var totemsLayer = totemsHolders[casterBattleTag];
                        totemsLayer.PutTotem(fxEffect);
                        return;
                    }
                    else
                    {
                        Transform boltSourceTransform;
                        // Self means the caster and any other value means the opponent; the chosen
                        // character gives the point for the driver's target type.
                        if (driver.instanceTarget == MagicBoltDriver.Target.Self)
                        {
                            boltSourceTransform = caster.GetTargetTransform(driver.instanceTargetType);
                        }
                        else
                        {
                            boltSourceTransform = target.GetTargetTransform(driver.instanceTargetType);
                        }

                        if (driver.UseZeroTransform)
                        {
                            fxEffect.transform.rotation = boltSourceTransform.rotation;
                        }

                        Transform boltDestinationTransform;
                        if (driver.destinationTarget == MagicBoltDriver.Target.Self)
                        {
                            boltDestinationTransform = caster.GetTargetTransform(driver.destinationTargetType);
                        }
                        else
                        {
                            boltDestinationTransform = target.GetTargetTransform(driver.destinationTargetType);
                        }

                        fxEffect.transform.position = boltSourceTransform.position;
                        // Same rule as for totems: a positive EffectTime in milliseconds sets the
                        // bolt's lifetime in seconds.
                        if (skillEntity.Effects[0].EffectTime > 0)
                        {
                            driver.autodestroyTime = skillEntity.Effects[0].EffectTime / 1000f;
                        }
                        driver.target = boltDestinationTransform;
                        // Travel time defaults to 100 ms and uses ApplyTime only when it exceeds
                        // 10. ApplyTime 400 gives 0.4 seconds; ApplyTime 5 falls back to 0.1
                        // seconds.
                        var timeToHit = 100f;
                        if (skillEntity.Effects[0].ApplyTime > 10)
                        {
                            timeToHit = skillEntity.Effects[0].ApplyTime;
                        }
                        driver.TimeToHit = timeToHit / 1000f;
                        if (isUltimate)
                        {
                            // For ultimates the caster keeps its execution going until the bolt
                            // lands, using the same travel time in seconds.
                            caster.ExecuteUntilApply(timeToHit / 1000f);
                        }
                        if (driver.overrideScale)
                        {
                            // Copies the holder's scale so the bolt matches the character's size.
                            fxEffect.transform.localScale = fxEffect.transform.parent.localScale;
                        }
                        // Rotation is reset to the holder's frame unless UseZeroTransform already
                        // copied the source rotation above.
                        if (driver && !driver.UseZeroTransform)
                        {
                            fxEffect.transform.localEulerAngles = Vector3.zero;
                        }
                    }
                }
            }
            if (null != soundPrefab)
            {
                Instantiate(soundPrefab);
            }
        }

        /// <summary>
        /// Shows an emote over the local player's character.
        /// </summary>
        public void RenderSelfEmotion(int emoteId)
        {
            var selfData = characterPrefabBehaviours.First(o => o.Key == playerBattleTag);
            var selfCpBehaviour = selfData.Value;
            RenderEmotion(selfCpBehaviour, emoteId);
        }

        /// <summary>
        /// Shows an emote over the first character that is not the local player.
        /// </summary>
        public void RenderOpponentEmotion(int emoteId)
        {
            var opponentData = characterPrefabBehaviours.First(o => o.Key != playerBattleTag);
            var opponentCpBehaviour = opponentData.Value;
            RenderEmotion(opponentCpBehaviour, emoteId);
        }

        /// <summary>
        /// The popup plays the animation named by the emote Id's string form, rises 1.2 units above
        /// the Position point, and is destroyed after 3 seconds. The destroy call was scheduled
        /// before reparenting and still applies.
        /// </summary>
        private void RenderEmotion(CharacterPrefabBehaviour cpBehaviour, int emoteId)
        {
            var popUp = Instantiate(popUp3dPrefab, cpBehaviour.GetTargetTransform(MagicBoltDriver.TargetType.Position).position, Quaternion.identity);
            var popUp3dViewBehaviour = popUp.GetComponent<PopUp3DViewBehaviour>();
            popUp3dViewBehaviour.SetAnimation(emoteId.ToString());
            Destroy(popUp, 3f);
            popUp.transform.SetParent(cpBehaviour.GetTargetTransform(MagicBoltDriver.TargetType.Position));
            popUp.transform.localPosition += new Vector3(0f, 1.2f, 0f);
            popUp.transform.localEulerAngles = Vector3.zero;
            // After facing the camera the canvas keeps its pitch and yaw, but its roll is set to
            // zero so the text stays level.
            popUp3dViewBehaviour.CanvasObject.transform.LookAt(Camera.main.transform);
            popUp3dViewBehaviour.CanvasObject.transform.localEulerAngles = new Vector3(popUp3dViewBehaviour.CanvasObject.transform.localEulerAngles.x,
                                                                                       popUp3dViewBehaviour.CanvasObject.transform.localEulerAngles.y,
                                                                                       0f);
        }

        /// <summary>
        /// Does nothing unless the character has a running cast coroutine, so interrupting an idle
        /// character shows no popup.
        /// </summary>
        private void Interrupt(string toInterruptBattletag)
        {
            if (null != castCoroutines[toInterruptBattletag])
            {
                if (toInterruptBattletag != playerBattleTag)
                {
                    enemyHistory.Interrupt();
                }
                else
                {
                    // For the local player the casting flag is also cleared and the panel is
                    // refreshed, so the cards become usable again right away.
                    selfHistory.Interrupt();
                    cardsPanelBehaviour.IsCasting = false;
                    UpdateCharacters(localCharacters);
                }

                // Same popup setup as RenderEmotion, placed 1.3 units up and playing the Interrupt
                // animation.
                var popUp = Instantiate(popUp3dPrefab, characterPrefabBehaviours[toInterruptBattletag].GetTargetTransform(MagicBoltDriver.TargetType.Position).position, Quaternion.identity);
                Destroy(popUp, 3f);
                popUp.transform.SetParent(characterPrefabBehaviours[toInterruptBattletag].GetTargetTransform(MagicBoltDriver.TargetType.Position));
                popUp.transform.localPosition += new Vector3(0f, 1.3f, 0f);
                popUp.transform.localEulerAngles = Vector3.zero;
                var popUp3dViewBehaviour = popUp.GetComponent<PopUp3DViewBehaviour>();
                popUp3dViewBehaviour.SetAnimation(InterruptTrigger);
                popUp3dViewBehaviour.CanvasObject.transform.LookAt(Camera.main.transform);
                popUp3dViewBehaviour.CanvasObject.transform.localEulerAngles = new Vector3(popUp3dViewBehaviour.CanvasObject.transform.localEulerAngles.x,
                                                                                           popUp3dViewBehaviour.CanvasObject.transform.localEulerAngles.y,
                                                                                           0f);

                // The coroutine is stopped and its slot set to null before forcing idle, so its
                // remaining steps never run. UltimateItemsEnd is then called in their place.
                StopCoroutine(castCoroutines[toInterruptBattletag]);
                castCoroutines[toInterruptBattletag] = null;
                RenderAnimation(toInterruptBattletag, ForceIdleTrigger, 1f);
                var cpBehaviour = characterPrefabBehaviours.First(o => o.Key == toInterruptBattletag).Value;
                cpBehaviour.UltimateItemsEnd();
            }
        }

        /// <summary>
        /// Each character's non-zero Health value is shown as red text one unit above its Position
        /// point; zero entries are skipped.
        /// </summary>
        public void RenderDot(SnapshotEntity snapshotEntity)
        {
            foreach (var diff in snapshotEntity.Characters)
            {
                if (0 != diff.Value.Health)
                {
                    var overHeadTextObject = Instantiate(overHeadTextPrefab, characterPrefabBehaviours[diff.Key].GetTargetTransform(MagicBoltDriver.TargetType.Position).position, Quaternion.identity);
                    overHeadTextObject.transform.SetParent(characterPrefabBehaviours[diff.Key].GetTargetTransform(MagicBoltDriver.TargetType.Position));
                    overHeadTextObject.transform.localPosition += new Vector3(0f, 1f, 0f);
                    overHeadTextObject.transform.localEulerAngles = Vector3.zero;
                    var overHeadText = overHeadTextObject.GetComponent<OverHeadText>();
                    overHeadText.PrintTextOverHead(diff.Value.Health.ToString(), Color.red, 1, 0f);
                }
            }
        }

        /// <summary>
        /// Shows a damage popup at the Damage point for each character with a non-zero Health
        /// value. A null snapshot or character map is ignored, and every diff key must be a known
        /// battle tag.
        /// </summary>
        public void RenderDiff(SnapshotEntity snapshotEntity)
        {
            if (null != snapshotEntity && null != snapshotEntity.Characters)
            {
                foreach (var diff in snapshotEntity.Characters)
                {
                    var staticDamage = diff.Value.Health;
                    if (0 != staticDamage)
                    {
                        var damageTextBox = DamagePopUpLayerBehaviour.NewInstance(staticDamage);
                        if (null != damageTextBox)
                        {
                            var characterBehaviour = characterPrefabBehaviours[diff.Key];
                            if (null != characterBehaviour)
                            {
                                damageTextBox.transform.SetParent(characterBehaviour.transform.parent);
                                damageTextBox.transform.position = characterBehaviour.GetTargetTransform(MagicBoltDriver.TargetType.Damage).position;
                                damageTextBox.transform.LookAt(Camera.main.transform);
                                // After LookAt the popup keeps only its yaw, turned by 180
                                // degrees, with pitch and roll zeroed, so it stays upright.
                                damageTextBox.transform.localEulerAngles = new Vector3(0f, damageTextBox.transform.localEulerAngles.y + 180f, 0f);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The interrupted character is the first one whose tag differs from the interrupter's,
        /// meaning the other character in a two-character battle.
        /// </summary>
        public void RenderInterrupt(SnapshotEntity snapshotEntity)
        {
            var toInterruptBattletag = characterPrefabBehaviours.First(o => o.Key != snapshotEntity.Metadata.InterrupterBattleTag).Key;
            Interrupt(toInterruptBattletag);
        }

        /// <summary>
        /// The combo clip is stretched to fill the cast time: animatorSpeed is clip length divided
        /// by cast time, so a 2-second clip over a 1-second cast plays at speed 2.
        /// </summary>
        private IEnumerator StartCastCombo(MetaCombo combo, float castTime, string battleTag, int triggerIndex)
        {
            var self = characterPrefabBehaviours.First(o => o.Key == battleTag).Value;
            var comboClip = self.ComboClip;
            var animatorSpeed = comboClip.length / castTime;
            var trigger = "Combo";
            bool isUltimate = false;

            RenderCastAnimation(battleTag, trigger, castTime, animatorSpeed);

            yield return new WaitForSeconds(castTime);

            // Animator speed goes back to 1 before the skill renders, so later animations play at
            // normal speed.
            self.RuntimeAnimator.speed = 1f;

            RenderSkill(combo.Spec.Current, combo.Render, battleTag, isUltimate);

            UpdateCharacters(localCharacters);

            self.UltimateItemsEnd();

            // Clearing the slot marks the cast as finished, so a later Interrupt on this character
            // does nothing.
            castCoroutines[battleTag] = null;

            if (battleTag == playerBattleTag)
            {
                cardsPanelBehaviour.IsCasting = false;
            }
        }

        /// <summary>
        /// Records the skill in the caster's history, plays the cast effect, then times the
        /// animation so the release phase ends exactly when the cast time runs out.
        /// </summary>
        private IEnumerator StartCastSkill(MetaAbility skill, float castTime, string battleTag, int triggerIndex)
        {
            if (battleTag != playerBattleTag)
            {
                enemyHistory.Add(skill.Spec.Current, castTime);
            }
            else
            {
                selfHistory.Add(skill.Spec.Current, castTime);
            }

            RenderCastEffect(skill, castTime, battleTag);

            var self = characterPrefabBehaviours.First(o => o.Key == battleTag).Value;

            // Clips 0 and 2 give the prepare and release lengths, so the returned list needs at
            // least three entries.
            var animationClips = self.GetClipsInfoById(triggerIndex);
            float prepareTime = animationClips[0].length;
            float loopTime = animationClips[1].length;
            float releaseTime = animationClips[2].length;
            float fullTime = prepareTime + releaseTime;

            var animatorSpeed = 1f;

            // The animation is only ever sped up. Prepare 1.0 plus release 0.5 gives 1.5; with a
            // 1.0 cast the speed is 1.5, and with a 2.0 cast it stays 1.
            if (fullTime > castTime)
            {
                animatorSpeed = fullTime / castTime;
            }

            var trigger = "Idle";
            // Indices 1 to 4 map to animator triggers; any other value plays Idle.
            switch (triggerIndex)
            {
                case 1:
                    trigger = "FireBall";
                    break;
                case 2:
                    trigger = "Shot";
                    break;
                case 3:
                    trigger = "CastAbility";
                    break;
                case 4:
                    trigger = "Ultimate";
                    break;
                default:
                    trigger = "Idle";
                    break;
            }
            bool isUltimate = false;
            if ("Ultimate" == trigger)
            {
                isUltimate = true;
            }

            RenderCastAnimation(battleTag, trigger, castTime, animatorSpeed);

            // Release starts early enough to finish on time. At speed 1.5, release takes 0.5 / 1.5
            // ≈ 0.333 seconds, so it fires after 1.0 − 0.333 ≈ 0.667 seconds.
            float actualReleaseTime = releaseTime / animatorSpeed;
            float timeToRelease = castTime - actualReleaseTime;
            yield return new WaitForSeconds(timeToRelease);

            RenderAnimation(battleTag, ReleaseTrigger, animatorSpeed);

            yield return new WaitForSeconds(actualReleaseTime);

            self.RuntimeAnimator.speed = 1f;

            // The panel is refreshed and ultimate items are ended before the skill renders, which
            // is the reverse of the combo order.
            UpdateCharacters(localCharacters);

            self.UltimateItemsEnd();

            RenderSkill(skill.Spec.Current, skill.Render, battleTag, isUltimate);

            castCoroutines[battleTag] = null;

            if (battleTag == playerBattleTag)
            {
                cardsPanelBehaviour.IsCasting = false;
            }
        }

        public void RenderHit(string battleTag)
        {
            RenderAnimation(battleTag, HitTrigger);
        }

        /// <summary>
        /// Stops all running casts, plays victory and death animations on the two sides, and
        /// destroys every object tagged "Effect".
        /// </summary>
        public void RenderFinal(bool isVictory)
        {
            // Tags are collected first, so the loop that stops and clears casts does not write to
            // the dictionary while it is being enumerated.
            var renderedCasterTags = new List<string>();
            foreach (var kvCastCoroutine in castCoroutines)
            {
                if (null != kvCastCoroutine.Value)
                {
                    renderedCasterTags.Add(kvCastCoroutine.Key);
                }
            }
            foreach (var renderedCasterTag in renderedCasterTags)
            {
                StopCoroutine(castCoroutines[renderedCasterTag]);
                castCoroutines[renderedCasterTag] = null;
                // The stopped coroutine would have ended the caster's ultimate items.
                characterPrefabBehaviours[renderedCasterTag].UltimateItemsEnd();
            }

            var villainBattleTag = characterPrefabBehaviours.First(o => o.Key != playerBattleTag).Key;
            if (isVictory)
            {
                RenderAnimation(playerBattleTag, VictoryTrigger);
                RenderAnimation(villainBattleTag, DeathTrigger);
            }
            else
            {
                RenderAnimation(playerBattleTag, DeathTrigger);
                RenderAnimation(villainBattleTag, VictoryTrigger);
            }

            GameObject[] allEffects = GameObject.FindGameObjectsWithTag("Effect");
            foreach (GameObject effect in allEffects)
            {
                Destroy(effect);
            }
        }

        /// <summary>
        /// Sets speed and trigger together. The Ultimate trigger also starts the character's
        /// ultimate items, which the end of the cast, Interrupt or RenderFinal later closes with
        /// UltimateItemsEnd.
        /// </summary>
        private void RenderCastAnimation(string battleTag, string triggerAnimation, float castTime, float animatorSpeed)
        {
            var cpBehaviour = characterPrefabBehaviours[battleTag];
            cpBehaviour.RuntimeAnimator.speed = animatorSpeed;
            cpBehaviour.RuntimeAnimator.SetTrigger(triggerAnimation);
            if (triggerAnimation == "Ultimate")
            {
                cpBehaviour.UltimateItemsStart();
            }
        }

        /// <summary>
        /// Speed defaults to 1, so hit, victory and death animations also reset any speed left from
        /// a cast.
        /// </summary>
        private void RenderAnimation(string battleTag, string triggerAnimation, float animatorSpeed = 1)
        {
            var cpBehaviour = characterPrefabBehaviours[battleTag];
            cpBehaviour.RuntimeAnimator.speed = animatorSpeed;
            cpBehaviour.RuntimeAnimator.SetTrigger(triggerAnimation);
        }

        /// <summary>
        /// Exposes the panel set in the inspector; Init and the cast paths update the same
        /// instance.
        /// </summary>
        public CardsPanelBehaviour CardsPanel { get { return cardsPanelBehaviour; } }
    }
}
