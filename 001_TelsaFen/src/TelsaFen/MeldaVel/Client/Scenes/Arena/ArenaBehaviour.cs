/*
 * Drives a battle in the Arena scene. Start takes the queue pass, the ability and combo tables and
 * the AR flag handed over in Args, wires the card panel and result layers to the connection, then
 * opens the BattleConnection. Each frame, Update drains every buffered message, Render dispatches
 * each one by type to the UI, characters and timer layers, and the timer's remaining time is
 * copied to the UI. A FULL message is needed first, since it initialises both layers and fills
 * uiLayer.MetaCharacters for later messages. Leave closes the connection and returns to the main
 * scene.
 */
using System.Collections.Generic;
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Scenes.Arena.Views;
using TelsaFen.MeldaVel.Client.Scenes.Main;
using TelsaFen.MeldaVel.Client.Settings;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Client.Util.Sfs.Battle;
using TelsaFen.MeldaVel.Protocol.Battle;
using TelsaFen.MeldaVel.Protocol.Queue;
using UniRx;
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena
{
    /// <summary>
    /// Root of the Arena scene, which LoadingBehaviour loads once the queue has found a battle: joins
    /// the battle server, sends it the player's casts and combos, and turns each of its messages into
    /// the layers' calls.
    /// </summary>
    public class ArenaBehaviour : BaseBehaviour
    {
        [SerializeField] private WinLayerViewBehaviour winLayer;
        [SerializeField] private LostLayerViewBehaviour lostLayer;
        [SerializeField] private UILayerBehaviour uiLayer;
        [SerializeField] private CharactersLayerBehaviour charactersLayer;
        [SerializeField] private TimerBehaviour timer;
        [SerializeField] private ArenaArBehaviour arLayer;

        /// <summary>
        /// Queue pass taken from Args; on the first FULL, its BattleTag and the pass itself
        /// initialise the layers.
        /// </summary>
        private PassEntity pass;
        /// <summary>
        /// Ability and combo tables from Args, handed unchanged to charactersLayer.Init.
        /// </summary>
        private Dictionary<string, List<MetaAbility>> abilities;
        private Dictionary<string, List<MetaCombo>> combos;
        /// <summary>
        /// Whether the battle runs in AR; it toggles the AR layer and is passed to
        /// uiLayer.InitLayer.
        /// </summary>
        private bool augmented;
        private BattleConnection connection;

        private void OnEnable()
        {
            Initialize();
        }

        private void Start()
        {
            // All values must be read before Args.Clear below empties the shared arguments.
            pass = (PassEntity)Args.ObjectArgs["__mf_queue_pass"];
            abilities = (Dictionary<string, List<MetaAbility>>)Args.ObjectArgs["__mf_abilities_resources"];
            combos = (Dictionary<string, List<MetaCombo>>)Args.ObjectArgs["__mf_combos_resources"];
            augmented = Args.BoolArgs["__mf_augmented_resources"];
            Args.Clear();
            arLayer.gameObject.SetActive(augmented);

            // These lambdas read the connection field when an event fires, not now, so they can be
            // set up before the connection is created at the end of Start.
            charactersLayer.CardsPanel.OnTryCastReciever.Subscribe(skillId => connection.Cast(skillId));
            charactersLayer.CardsPanel.OnTryComboReciever.Subscribe(cardsCount => connection.Combo(cardsCount));
            uiLayer.OnCharacterBattleTagReciever.Subscribe(charactersLayer.RenderHit);
            winLayer.OnActionClickReceiver.Subscribe(_ => Leave());
            lostLayer.OnActionClickReceiver.Subscribe(_ => Leave());

            // Opening the connection last means JOIN goes out only after every receiver is
            // subscribed; messages that arrive before the first Update wait in the connection's
            // queue.
            connection = new BattleConnection(Urls.ActiveBattleHost(Storage), Urls.BattlePort, Storage.BattleKey, Storage.BattleTag, Storage.ArenaId);
        }

        private void Update()
        {
            // A message whose layer call throws is already taken, so the next frame goes on with
            // the rest.
            BattleMessageEntity message;
            // Drains every buffered message in one frame, in arrival order. The connection stays
            // null if the BattleConnection constructor threw, and then nothing is read.
            while (null != connection && connection.TryReceive(out message))
            {
                Render(message);
            }
            // The UI countdown follows the timer only while a session runs, from START until END
            // stops it.
            if (timer.IsRunning)
            {
                uiLayer.TimeLeft = timer.TimeLeft;
            }
        }

        private void Render(BattleMessageEntity message)
        {
            var snapshot = message.Snapshot;
            switch (message.Type)
            {
                case BattleMessageType.FULL:
                    // The first full snapshot is the fighters' root. Current always gets a copy,
                    // since diffs are added to Current in place.
                    if (null == uiLayer.MetaCharacters)
                    {
                        uiLayer.InitLayer(pass.BattleTag, snapshot, pass, augmented);
                        charactersLayer.Init(pass.BattleTag, snapshot, abilities, combos);
                    }
                    uiLayer.RenderCurrent(snapshot.DeepClone());
                    charactersLayer.UpdateCharacters(uiLayer.MetaCharacters);
                    break;
                case BattleMessageType.DIFF:
                    // Both layers apply the diff before UpdateCharacters reads
                    // uiLayer.MetaCharacters, so the characters are refreshed from the updated
                    // values.
                    uiLayer.RenderDiff(snapshot);
                    charactersLayer.RenderDiff(snapshot);
                    charactersLayer.UpdateCharacters(uiLayer.MetaCharacters);
                    break;
                case BattleMessageType.CAST:
                    // Needs an earlier FULL: the caster is looked up by BattleTag in
                    // uiLayer.MetaCharacters, which the FULL branch treats as unset until
                    // InitLayer.
                    charactersLayer.CastSkill(message.BattleTag, message.SkillId, uiLayer.MetaCharacters[message.BattleTag]);
                    break;
                case BattleMessageType.COMBO:
                    charactersLayer.CastCombo(message.Count, message.BattleTag, message.SkillId, uiLayer.MetaCharacters[message.BattleTag]);
                    break;
                case BattleMessageType.INTERRUPT:
                    charactersLayer.RenderInterrupt(snapshot);
                    break;
                case BattleMessageType.BOOST:
                    uiLayer.RenderResourceDoubleBoost();
                    break;
                case BattleMessageType.COUNTDOWN:
                    uiLayer.HideCancelLoadingLayout();
                    // Count means something different for each type: the countdown value here, the
                    // value handed to StartSessionTimer for START, and the first argument of
                    // CastCombo for COMBO.
                    uiLayer.RenderCountDownObject(message.Count);
                    break;
                case BattleMessageType.START:
                    uiLayer.ShowLayer();
                    charactersLayer.CardsPanel.RenderStartPanel();
                    timer.StartSessionTimer(message.Count);
                    break;
                case BattleMessageType.END:
                    // The timer stops first, so Update no longer copies time into the UI while the
                    // results show.
                    timer.EndSessionTimer();
                    charactersLayer.RenderFinal(message.Victory);
                    uiLayer.RenderResultsLayer(false);
                    break;
            }
        }

        private void Leave()
        {
            // Close sends LEAVE before closing the socket, which ends the receiving thread;
            // messages still queued are not rendered.
            connection.Close();
            Destroy(GameObject.Find(Leagues.LeagueArenaDefaultName));
            LoadScene(typeof(MainBehaviour));
        }
    }
}
