/*
 * Plays whole battles in the client against the in-process game server. Queue signs in, writes the
 * creature's deck onto the server's guest record and loads the Loading scene with queue arguments.
 * Each test then waits with Game.Until, which it treats as running engine time until a condition
 * holds, for the Arena scene, drives cards with hand-made pointer events and frames, and checks
 * both the client's UI and the server's records. The constructor sets the battle pace and Dispose
 * restores the gyro, which is shared input state. Some server reads and writes are done under a
 * lock on server.World.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kudan.AR;
using TelsaFen.GameServer;
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Net.Http;
using TelsaFen.MeldaVel.Client.Scenes;
using TelsaFen.MeldaVel.Client.Scenes.Arena;
using TelsaFen.MeldaVel.Client.Scenes.Arena.Views;
using TelsaFen.MeldaVel.Client.Scenes.Loading;
using TelsaFen.MeldaVel.Client.Settings;
using TelsaFen.MeldaVel.Client.Util.Sfs.Battle;
using TelsaFen.MeldaVel.Protocol.Auth;
using TelsaFen.MeldaVel.Protocol.Battle;
using TelsaFen.MeldaVel.Protocol.Queue;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace TelsaFen.Tests
{
    public class ArenaTests : ServerTests
    {
        /// <summary>
        /// A card type id: Queue(null, Strike) builds a deck of Strike cards only.
        /// </summary>
        private const int Strike = 1;
        private Guest guest;

        public ArenaTests()
        {
            server.Battle.Pace = 10;
        }

        public override void Dispose()
        {
            base.Dispose();
            // The AR test tilts the gyro, and Input is shared by every test, so gravity is put
            // back to straight down for the next one.
            Input.gyro.gravity = new Vector3(0, -1, 0);
        }

        /// <summary>
        /// Signs in, fills every slot of the creature's deck with the cards of these types (all when none),
        /// and loads Loading in queue mode with the Args that MainBehaviour.OnBattleClick (or the map's match) puts.
        /// </summary>
        private void Queue(string villain = null, params int[] deck)
        {
            Game.Start();
            Assert.True(Game.Until(() => Game.Scene == "Main" && Game.Shows("Leaderboard")));
            guest = server.World.FindGuest(StorageImpl.Instance.Token);
            var creature = guest.Creatures[0];
            // Takes the ids of owned cards whose type is listed, or of every owned card when no
            // type is given.
            var cards = guest.Cards.Where(c => deck.Length == 0 || deck.Contains(c.TypeId)).Select(c => c.Id).ToList();
            // Fills each of the creature's MaxSkills slots by cycling through those ids: with 4
            // slots and cards A and B the deck is A, B, A, B. At least one owned card must match,
            // because with none the modulo divides by zero and this line throws.
            creature.Active = Enumerable.Range(0, Catalogue.FindType(creature.TypeId).MaxSkills).Select(i => cards[i % cards.Count]).ToList();
            ArgsBehaviour.Instance.ObjectArgs = new Dictionary<string, object>
            {
                { LoadingBehaviour.QueueModeArgsKey, new EnqueueEntity { CreatureId = creature.Id, Type = villain == null ? QueueType.Challenge : QueueType.QUEUE_PVP, VillainPlayerId = villain } },
            };
            // Assigned on both paths, so a private-queue flag left by an earlier call does not
            // carry into a challenge.
            ArgsBehaviour.Instance.BoolArgs = villain == null ? null : new Dictionary<string, bool> { { LoadingBehaviour.PrivateQueueArgsKey, true } };
            SceneManager.LoadScene("Loading");
        }

        private static bool Fighting => Game.Scene == "Arena" && Game.Find<TimerBehaviour>().IsRunning;

        private static LocalCharacter Fighter(bool self)
        {
            // MetaCharacters is keyed by battle tag. The own fighter is the entry whose key is the
            // stored BattleTag, and the opponent is the first entry whose key is not.
            return Game.Find<UILayerBehaviour>().MetaCharacters.First(c => (c.Key == StorageImpl.Instance.BattleTag) == self).Value;
        }

        /// <summary>The cards on the panel, in the order they were dealt; a used card has left it.</summary>
        private static List<ActiveCardBehaviour> Panel()
        {
            // Reads the panel's activeCardsList field by its name, so renaming that field breaks
            // every test that uses Panel or Tap.
            return MapTests.Field<List<ActiveCardBehaviour>>(Game.Find<CardsPanelBehaviour>(), "activeCardsList");
        }

        /// <summary>A tap on the panel's first card, as the finger gives it: it shifts a pixel sideways before it lifts.</summary>
        private static void Tap()
        {
            var card = Panel()[0];
            // Press at (540, 300), move one pixel, then lift. The frame run in between lets the
            // card see the move while it is still held, and the tests expect so small a move to
            // count as a tap.
            Input.SetMouse(new Vector3(540, 300, 0), true);
            card.OnPointerDown(new PointerEventData(null));
            Input.SetMouse(new Vector3(541, 300, 0), true);
            EngineLoop.RunFrame();
            card.OnPointerUp(new PointerEventData(null));
            Input.SetMouse(new Vector3(541, 300, 0), false);
            // Gives the client a twentieth of a second to act on the tap before the caller checks
            // anything.
            EngineLoop.Run(0.05);
        }

        private static int HistoryEntries(int index)
        {
            // The index picks a SkillsHistory in FindObjectsOfType's order. The tests read index 0
            // after the opponent's casts and index 1 after their own tap.
            return Object.FindObjectsOfType<SkillsHistory>()[index].GetComponentsInChildren<UsedSkillBehaviour>().Length;
        }

        private static bool ButtonShown(string name)
        {
            // A button counts as shown when FindObjectsOfType finds one with this name. The AR
            // test's checks therefore rest on that call leaving out inactive objects.
            return Object.FindObjectsOfType<Button>().Any(b => b.name == name);
        }

        [Fact]
        public void ABattleSearchesThenOpensTheArenaWithBothFightersTheDeckAndTheTimer()
        {
            Queue();
            Assert.True(Game.Until(() => Game.Shows("Searching...")));
            Assert.True(Game.Until(() => Fighting));

            // Every listed text must appear: both fighters' type names and their starting health.
            // 1050 is the own fighter's root health, as the hit test asserts later.
            Assert.Equal(new[] { Creatures.FetchNameByTypeId(1), Creatures.FetchNameByTypeId(2), "1050", "940" }.Except(Game.Texts()), new string[0]);
            Assert.True(Game.Until(() => Game.Texts().Any(t => t.StartsWith("2:5"))));
            Assert.Contains(Game.Find<ActiveCardBehaviour>().SpecEntity.Id, guest.Cards.Select(c => c.TypeId));
            // The single key that is not the player's own must be the server's AI tag, so a
            // challenge was paired with the AI.
            Assert.Equal(BattleServer.AiTag, Game.Find<UILayerBehaviour>().MetaCharacters.Keys.Single(k => k != StorageImpl.Instance.BattleTag));
        }

        [Fact]
        public void CancelWhileQueuedDequeuesAndReturnsToMain()
        {
            // Nobody else queues for this id, so the private search stays open and the cancel has
            // a live entry to remove.
            Queue("guest9");
            Assert.True(Game.Until(() => Game.Shows("Waiting for opponent...")));

            Game.Find<LoadingBehaviour>().OnActionButtonClick();
            Assert.True(Game.Until(() => Game.Scene == "Main"));
            PassEntity answer = null;
            // Asks the queue state through the client's own request path. The test takes FAILED as
            // proof that the guest is no longer queued.
            Executor.Execute<PassEntity>(new GetQueryRequest()).Subscribe(p => answer = p);
            Assert.True(Game.Until(() => answer != null));
            Assert.Equal(QueueResultType.FAILED, answer.Result);
        }

        [Fact]
        public void ADeckWithAnEmptySlotIsRefusedWithTheServersMessageNoArenaOpensAndCancelReturnsToMain()
        {
            Queue("guest9");
            // The slot is removed on the server record right after Queue. The deck is then one
            // card short when the Loading scene enqueues, and the server refuses it with its
            // IncompleteDeck message.
            guest.Creatures[0].Active.RemoveAt(0);
            Assert.True(Game.Until(() => Game.Shows(GameServer.Queue.IncompleteDeck) && Game.Shows("Cancel")));
            // Half a second more of engine time: if a refused queue could still open the arena,
            // the scene would have changed by now.
            EngineLoop.Run(0.5);
            Assert.Equal("Loading", Game.Scene);
            lock (server.World)
                Assert.Equal(QueueResultType.FAILED, server.Queue.Query(guest).Result);

            Game.Find<LoadingBehaviour>().OnActionButtonClick();
            Assert.True(Game.Until(() => Game.Scene == "Main"));
        }

        [Fact]
        public void ACardTheManaCantPayIsNotSentAndEachPaidCastLowersTheOpponentsHealthWithNothingThrown()
        {
            // Console.Error is redirected so that any exception text the client writes during the
            // battle can be searched for at the end.
            var log = new System.IO.StringWriter();
            var error = Console.Error;
            Console.SetError(log);
            try
            {
                // Overrides the constructor's pace of 10. It must be set before Queue starts the
                // battle.
                server.Battle.Pace = 4;
                Queue(null, Strike);
                Assert.True(Game.Until(() => Fighting));

                // The first tap comes before any resource has built up. The panel keeps all 4
                // cards and the history read at index 1 stays empty, so the unpaid card was never
                // sent.
                Tap();
                Assert.Equal(4, Object.FindObjectsOfType<ActiveCardBehaviour>().Length);
                Assert.Equal(0, HistoryEntries(1));

                for (var cast = 0; cast < 3; cast++)
                {
                    // Waits until the fighter holds at least 2 resource and no cast is running.
                    // The test treats 2 as enough to pay for one Strike.
                    Assert.True(Game.Until(() => Fighter(true).Current.Resource >= 2 && !Game.Find<CardsPanelBehaviour>().IsCasting));
                    var health = Fighter(false).Current.Health;
                    Tap();
                    Assert.True(Game.Until(() => Fighter(false).Current.Health < health));
                }
                // The count of card objects started at 4 and rises by one with each of the three
                // paid casts, giving 7.
                Assert.Equal(7, Object.FindObjectsOfType<ActiveCardBehaviour>().Length);
            }
            finally
            {
                // Restored in finally, so a failed assertion does not leave later tests writing
                // their errors into this log.
                Console.SetError(error);
            }
            Assert.DoesNotContain("Exception", log.ToString());
        }

        [Fact]
        public void HeldAcrossItsMatchingNeighbourACardCastsTheTwoCardCombo()
        {
            Queue(null, Strike);
            // Waits for the opponent to land a hit first, so the fighter is below full health and
            // a heal has room to raise it.
            Assert.True(Game.Until(() => Fighting && Fighter(true).Current.Health < Fighter(true).Root.Health));
            var cards = Panel().ToList();
            var health = Fighter(true).Current.Health;

            // Presses the first card at x 400, drags it to x 500 and runs a frame. It then reports
            // entering the second card, releases there and runs another frame, so the drag ends
            // across its neighbour.
            Input.SetMouse(new Vector3(400, 300, 0), true);
            cards[0].OnPointerDown(new PointerEventData(null));
            Input.SetMouse(new Vector3(500, 300, 0), true);
            EngineLoop.RunFrame();
            cards[1].OnPointerEnter(new PointerEventData(null) { pointerEnter = cards[1].gameObject });
            Input.SetMouse(new Vector3(500, 300, 0), false);
            EngineLoop.RunFrame();

            // Both combined cards have left the panel, so the former third and fourth cards now
            // lead it.
            Assert.Equal(new[] { cards[2], cards[3] }, Panel().Take(2));
            Assert.True(Game.Find<CardsPanelBehaviour>().IsCasting);
            // Only the heal raises the fighter's health; the opponent's hits may take back more than it gives.
            Assert.True(Game.Until(() => { var now = Fighter(true).Current.Health; var rose = now > health; health = now; return rose; }));
            // Waits for the combo's cast to finish before the test ends.
            Assert.True(Game.Until(() => !Game.Find<CardsPanelBehaviour>().IsCasting));
        }

        [Fact]
        public void TheOpponentsCastsLowerCurrentNotRootAndShakeTheCameraOutsideAr()
        {
            Queue(null, Strike);
            Assert.True(Game.Until(() => Fighting));
            var shake = Game.Find<CameraShakeBehaviour>();

            // Waits for the opponent to hit and for the camera shake to move the camera away from
            // its rest position.
            Assert.True(Game.Until(() => Fighter(true).Current.Health < 1050 && shake.transform.localPosition != Vector3.zero));
            // Hits lower Current only: Root keeps the starting 1050.
            Assert.Equal(1050, Fighter(true).Root.Health);
            Assert.True(HistoryEntries(0) > 0);
            Assert.Contains(Fighter(true).Current.Health.ToString(), Game.Texts());

            var ui = Game.Find<UILayerBehaviour>();
            // Each diff carries only the own fighter's Speed. The sequence 500 then -500 must
            // leave the speed at 20, and one more 500 must give 200.
            foreach (var speed in new[] { 500, -500 })
                ui.RenderDiff(new SnapshotEntity { Characters = new Dictionary<string, CharacterEntity> { { StorageImpl.Instance.BattleTag, new CharacterEntity { Speed = speed } } } });
            Assert.Equal(20, Fighter(true).Current.Speed);
            ui.RenderDiff(new SnapshotEntity { Characters = new Dictionary<string, CharacterEntity> { { StorageImpl.Instance.BattleTag, new CharacterEntity { Speed = 500 } } } });
            Assert.Equal(200, Fighter(true).Current.Speed);
        }

        [Fact]
        public void AgainstTheAiTheLoserEndsAtZeroHealthTheTrainingLayerShowsAndItsActionReturnsToMain()
        {
            // Pace 40 instead of the constructor's 10, with a Strike-only deck, and the test waits
            // for this battle to run to its end.
            server.Battle.Pace = 40;
            Queue(null, Strike);

            Assert.True(Game.Until(() => Game.Shows("Training Camp")));
            Assert.Equal(0, Fighter(true).Current.Health);
            // The server's record of the same encounter must hold a defeat, matching the zero
            // health the client shows.
            Assert.Equal(BattleServer.Defeat, server.Battle.Encounter(guest, StorageImpl.Instance.ArenaId).Result.ResultType);

            Game.Find<WinLayerViewBehaviour>().OnInnerActionClick();
            Assert.True(Game.Until(() => Game.Scene == "Main" && Game.Shows("0/100")));
            // After the return to Main, no object with the league arena's default name remains.
            Assert.Null(GameObject.Find(Leagues.LeagueArenaDefaultName));
        }

        [Fact]
        public void APrivatePvpPairsTheTwoNamedPlayersInOneArenaAndTheWinnerSeesNewPoints()
        {
            Guest villain;
            lock (server.World)
            {
                // Creates a second guest under the world lock: it signs in with an empty auth
                // entity, gets the starter box and puts every card it owns into the deck.
                villain = server.World.FindGuest(server.World.Auth(new AuthEntity()).AccessToken);
                server.World.StarterBox(villain);
                villain.Creatures[0].Active = villain.Cards.Select(c => c.Id).ToList();
            }
            Queue(villain.PlayerId);
            Assert.True(Game.Until(() => Game.Shows("Waiting for opponent...")));

            PassEntity pass;
            lock (server.World)
                pass = server.Queue.Enqueue(villain, new EnqueueEntity { CreatureId = villain.Creatures[0].Id, Type = QueueType.QUEUE_PVP, VillainPlayerId = guest.PlayerId });
            // Joins the battle as the villain over loopback, so both named players meet in one
            // arena, whose id the next asserts compare.
            var other = new BattleConnection("127.0.0.1", Urls.BattlePort, villain.BattleKey, pass.BattleTag, pass.ArenaId);
            Assert.True(Game.Until(() => Fighting));
            Assert.Equal(pass.ArenaId, StorageImpl.Instance.ArenaId);

            // Closing the villain's connection ends the battle, and the test expects the guest to
            // win it with the server's WinPoints.
            other.Close();
            Assert.True(Game.Until(() => Game.Scene == "Arena" && Game.Shows(BattleServer.WinPoints + "/100")));
            Assert.Equal(1, StorageImpl.Instance.LastLeagueRankId);
            Assert.Equal(BattleResultType.VICTORY, server.Battle.Encounter(guest, pass.ArenaId).Result.ResultType);
            Game.Find<WinLayerViewBehaviour>().OnInnerActionClick();
            Assert.True(Game.Until(() => Game.Scene == "Main" && Game.Shows(BattleServer.WinPoints + "/100")));
        }

        [Fact]
        public void TheArArenaTracksOnTheTapAndShowsTheCameraButton()
        {
            Queue();
            // Set after Queue has loaded Loading but before the arena opens, so the arena starts
            // in AR mode.
            StorageImpl.Instance.AlwaysArBattle = true;
            Assert.True(Game.Until(() => Fighting));
            var ar = Game.Find<ArenaArBehaviour>();
            // With gravity straight down the tap-to-enable button stays hidden. Tilting the gyro
            // below makes it appear within a twentieth of a second.
            Assert.False(ButtonShown("tapToEnableButton"));
            Input.gyro.gravity = new Vector3(0, -0.6f, -0.5f);
            EngineLoop.Run(0.05);
            Assert.True(ButtonShown("tapToEnableButton"));

            ar.StartTracking();
            // Seven tenths of a second of engine time is given for the tracker to start. The tap
            // button then hides and the correct and camera buttons show.
            EngineLoop.Run(0.7);
            Assert.True(Game.Find<KudanTracker>().ArbiTrackIsTracking());
            Assert.False(ButtonShown("tapToEnableButton"));
            Assert.True(ButtonShown("correctButton") && ButtonShown("cameraButton"));
        }
    }
}
