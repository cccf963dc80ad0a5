/*
 * UI tests of the Creatures scene, run frame by frame against a game server started in the test
 * process. Each test reaches Main with fresh storage, opens either the creature list or the deck
 * editor through MainBehaviour, and then calls view handlers directly. It checks both the texts on
 * screen and the guest's state on the server. Tests change the guest's cards or creatures before
 * opening a scene, and they read the guest afterwards to see what the client's requests wrote.
 * Helpers find the active views, pick the collection cards, move a card into a slot and feed a
 * swipe as mouse positions.
 */
using System;
using System.Linq;
using TelsaFen.GameServer;
using TelsaFen.MeldaVel.Client.Scenes.Abilities.Views;
using TelsaFen.MeldaVel.Client.Scenes.Creatures;
using TelsaFen.MeldaVel.Client.Scenes.Creatures.Views;
using TelsaFen.MeldaVel.Client.Scenes.Main;
using TelsaFen.MeldaVel.Client.Settings;
using TelsaFen.MeldaVel.Protocol.Creatures;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace TelsaFen.Tests
{
    public class CreaturesTests : ServerTests
    {
        /// <summary>
        /// Set once per test in the constructor; tests change it to stage data and read it to check
        /// what the client sent.
        /// </summary>
        private Guest guest;

        public CreaturesTests()
        {
            // ReachMain must come first: it clears storage and signs in, and only then does the
            // stored token name the guest that FindGuest looks up.
            Game.ReachMain();
            guest = server.World.FindGuest(StorageImpl.Instance.Token);
        }

        private static CreaturesLayerBehaviour OpenList()
        {
            Game.Find<MainBehaviour>().OnChangeCreatureClick();
            // The scene name alone does not show that the list has rendered, so the wait also
            // needs the hint text.
            Assert.True(Game.Until(() => Game.Scene == "Creatures" && Game.Shows("Swipe To Change")));
            return Game.Find<CreaturesLayerBehaviour>();
        }

        private static EditLayerBehaviour OpenDeck(int slots)
        {
            Game.Find<MainBehaviour>().OnCollectionClick();
            // Counts filled plus empty slots, so the wait ends only once every slot is laid out.
            // For example, a deck with 7 selected cards and 1 empty slot gives 7 + 1 = 8.
            Assert.True(Game.Until(() => Game.Scene == "Creatures" && Active<SelectedCardViewBehaviour>().Length + Active<EmptyCardViewBehaviour>().Length == slots));
            return Game.Find<EditLayerBehaviour>();
        }

        private static T[] Active<T>() where T : Behaviour
        {
            // Keeps only components whose GameObject is active in the hierarchy, so views under a
            // hidden parent count neither as slots nor as cards.
            return Object.FindObjectsOfType<T>().Where(b => b.gameObject.activeInHierarchy).ToArray();
        }

        private static CardViewBehaviour[] Collection()
        {
            // Collection cards are told apart from other CardViewBehaviours, such as the floating
            // selected copy, by the name of their parent.
            return Active<CardViewBehaviour>().Where(c => c.transform.parent.name == "collectionDeckLayout").ToArray();
        }

        /// <summary>Picks the collection card, SELECT on its floating copy, then taps the first empty slot.</summary>
        private static void PutInSlot(CardViewBehaviour card)
        {
            card.OnItemClick();
            // Single requires exactly one floating copy after the click; none or two fail the test
            // here.
            Active<CardViewBehaviour>().Single(c => c.name.StartsWith("RankedCardSelectedPrefab")).OnActionClick();
            Active<EmptyCardViewBehaviour>().First().OnInnerButtonClick();
            // One frame lets the move take effect before the next Collection() call, so repeated
            // calls see the shrunken list.
            EngineLoop.RunFrame();
        }

        private static void Swipe(float dx)
        {
            // Six positions, for i = 0 to 5, from x = 540 to 540 + dx, with the button held for
            // the first five and released on the last. With dx = -80 the pointer steps 16 px at a
            // time to 460 and then lifts.
            for (var i = 0; i <= 5; i++)
            {
                Input.SetMouse(new Vector3(540 + dx * i / 5, 960, 0), i < 5);
                EngineLoop.RunFrame();
            }
            // Gives the carousel 1.5 s to settle before callers read the centred creature.
            EngineLoop.Run(1.5);
        }

        [Fact]
        public void ListShowsTheCreaturesEmptyListOnlyAddAndAlertRetriesOrLeaves()
        {
            var list = OpenList();
            Assert.True(Game.Shows("Creature 1"));

            // Removing the only creature switches to the Empty render mode and resets the stored
            // selection to 0.
            list.OnRemoveButtonClick();
            Assert.True(Game.Until(() => list.CurrentRenderMode == CreaturesLayerBehaviour.RenderMode.Empty));
            Assert.False(Game.Shows("Swipe To Change"));
            Assert.Equal(0, StorageImpl.Instance.LastSelectedCreatureId);

            // With the server stopped, Add and then Back end in an alert; pressing Retry after the
            // restart lands back on the Creatures screen.
            server.Stop();
            list.OnAddButtonClick();
            list.OnBackButtonClick();
            Assert.True(Game.Until(() => Game.Shows("Retry")));
            server.Start();
            Game.Click("Retry");
            Assert.True(Game.Until(() => !Game.Shows("Retry") && Game.Shows("Creatures")));
            Assert.Equal("Creatures", Game.Scene);

            // The second failure takes the Cancel path, which leaves for Main instead of retrying.
            server.Stop();
            list.OnAddButtonClick();
            list.OnBackButtonClick();
            Assert.True(Game.Until(() => Game.Shows("Cancel")));
            Game.Click("Cancel");
            Assert.True(Game.Until(() => Game.Scene == "Main"));
        }

        [Fact]
        public void CreateSendsTheSwipedTypeAndSwipingSelects()
        {
            var list = OpenList();
            list.OnAddButtonClick();
            Assert.True(Game.Shows("Select Creature"));
            // A left swipe of 80 px moves the picker to the next type, so the create request
            // carries type 2.
            Swipe(-80);
            Assert.True(Game.Shows("Creature 2"));
            // In the picker the details button opens nothing.
            list.OnDetailsButtonClick();
            Assert.False(Game.Shows("Details"));
            list.OnActionButtonClick();
            // The wait needs both the List mode and the server holding two creatures, because the
            // render and the save can finish in either order.
            Assert.True(Game.Until(() => list.CurrentRenderMode == CreaturesLayerBehaviour.RenderMode.List && guest.Creatures.Count == 2));
            var created = guest.Creatures[1];
            Assert.Equal(2, created.TypeId);
            Assert.Equal(5, guest.Resource2);
            Assert.Equal(created.Id, StorageImpl.Instance.LastSelectedCreatureId);

            // Swiping in the list stores the newly centred creature's id as the selection.
            Swipe(-80);
            Assert.True(Game.Shows("Creature 1"));
            Assert.Equal(guest.Creatures[0].Id, StorageImpl.Instance.LastSelectedCreatureId);
        }

        [Fact]
        public void DetailsShowTheRootStatsAndFromCollectionRankTwoTheDiffs()
        {
            var list = OpenList();
            list.OnDetailsButtonClick();
            // Except leaves the expected texts that are not on screen, so an empty result means
            // all of them are shown.
            Assert.Equal(new[] { "Rank 1", "100%", "0%", "1000", "10" }.Except(Game.Texts()), new string[0]);
            Assert.False(Game.Shows("+ 50"));
            Game.Find<CreatureDetailsLayerBehaviour>().OnInnerBackButtonClick();
            Assert.True(Game.Shows("Swipe To Change"));

            // Raising the card's rank on the server, then refetching through Add and Back, makes
            // the details show signed differences instead of root values.
            guest.Cards[1].Rank = 3;
            list.OnAddButtonClick();
            list.OnBackButtonClick();
            Assert.True(Game.Until(() => list.CurrentRenderMode == CreaturesLayerBehaviour.RenderMode.List && Game.Shows("Swipe To Change")));
            list.OnDetailsButtonClick();
            Assert.Equal(new[] { "Rank 2", "+ 5%", "- 2%", "+ 3%", "+ 50", "+ 1" }.Except(Game.Texts()), new string[0]);
        }

        [Fact]
        public void DeckOffersValidOwnedCardsFillsUpToMaxSkillsAndSavesOnBackRetryingAFailedSave()
        {
            // Adds an owned card that the deck must not offer: the collection still shows 8 cards
            // and no "Weaken".
            guest.Cards.Add(new Card { Id = 99, TypeId = 10, Stack = 1 });
            var deck = OpenDeck(8);
            Assert.Equal(8, Active<EmptyCardViewBehaviour>().Length);
            Assert.Equal(8, Collection().Length);
            Assert.False(Game.Shows("Weaken"));

            // Always takes the first collection card because each move removes it from the
            // collection; seven moves leave one empty slot.
            for (var i = 0; i < 7; i++)
                PutInSlot(Collection()[0]);
            Assert.Single(Active<EmptyCardViewBehaviour>());
            deck.OnBackButtonClick();
            Assert.True(Game.Until(() => Game.Scene == "Main" && Game.Shows("Creature 1")));
            // Back saves the deck, and the server then holds the first seven card ids in order.
            Assert.Equal(guest.Cards.Take(7).Select(c => c.Id), guest.Creatures[0].Active);
            // With one slot still empty, Battle keeps the game in Main.
            Game.Find<MainBehaviour>().OnBattleClick();
            EngineLoop.Run(0.3);
            Assert.Equal("Main", Game.Scene);

            deck = OpenDeck(8);
            Assert.Equal(7, Active<SelectedCardViewBehaviour>().Length);
            var last = Assert.Single(Collection());
            PutInSlot(last);
            Assert.Empty(Active<EmptyCardViewBehaviour>());
            Assert.Empty(Collection());
            // The save of the full deck fails while the server is down; Retry after the restart
            // stores all 8 cards, and Battle then reaches Loading.
            server.Stop();
            deck.OnBackButtonClick();
            Assert.True(Game.Until(() => Game.Shows("Retry")));
            server.Start();
            Game.Click("Retry");
            Assert.True(Game.Until(() => Game.Scene == "Main" && Game.Shows("Creature 1")));
            Assert.Equal(8, guest.Creatures[0].Active.Count);
            Game.Find<MainBehaviour>().OnBattleClick();
            Assert.True(Game.Until(() => Game.Scene == "Loading"));
        }

        [Fact]
        public void DeletingTheSelectedCreatureClearsItAndRefreshes()
        {
            // A second creature is created on the server before the list opens, and the test
            // expects it to be the stored selection.
            server.World.CreateCreature(guest, new CreatureEntity { TypeId = 2 });
            var list = OpenList();
            var deleted = guest.Creatures[1].Id;
            Assert.Equal(deleted, StorageImpl.Instance.LastSelectedCreatureId);

            // Deleting the selected creature moves the selection to the one that remains and
            // refreshes the list.
            list.OnRemoveButtonClick();
            Assert.True(Game.Until(() => guest.Creatures.Count == 1 && Game.Shows("Creature 1") && !Game.Shows("Creature 2")));
            Assert.Equal(guest.Creatures[0].Id, StorageImpl.Instance.LastSelectedCreatureId);
        }

        [Fact]
        public void UpgradePaysAndShowsTheUpgradedCardAndAnUnaffordableOneIsRefused()
        {
            // The card at index 1 gets a stack of six so that the upgrade can be paid for.
            var heal = guest.Cards[1];
            heal.Stack = 6;
            OpenDeck(8);
            Collection()[1].OnItemClick();
            Active<CardViewBehaviour>().Single(c => c.name.StartsWith("RankedCardSelectedPrefab")).OnUpgradeClick();
            var details = Game.Find<CardDetailsLayerBehaviour>();
            // Matches the upgrade button by its parent, so that only the details layer's own
            // button is picked.
            var upgrade = Active<Button>().Single(b => b.name == "upgradeButton" && b.transform.parent == details.transform);
            Assert.Equal(new[] { "Heal", "Rank 1", "100", "+60", "+   +15" }.Except(Game.Texts()), new string[0]);
            Assert.True(upgrade.interactable);

            details.OnInnerUpgradeButtonClick();
            Assert.True(Game.Until(() => Game.Shows("+75")));
            // After one upgrade Resource1 is 50 and the rank is 2; the stats go from 100 and +15
            // to 250 and +18.8, and the button stops being interactable.
            Assert.Equal(new[] { 50, 2 }, new[] { guest.Resource1, heal.Rank });
            Assert.Equal(new[] { "250", "+   +18.8" }.Except(Game.Texts()), new string[0]);
            Assert.False(upgrade.interactable);

            // A second press must change nothing on the server within 0.5 s.
            details.OnInnerUpgradeButtonClick();
            EngineLoop.Run(0.5);
            Assert.Equal(new[] { 50, 2 }, new[] { guest.Resource1, heal.Rank });

            details.OnInnerBackButtonClick();
            // Back shows the new rank and the stack as 6/6.
            Assert.True(Game.Until(() => Game.Shows("Rank 2") && Game.Shows("6/6")));
        }
    }
}
