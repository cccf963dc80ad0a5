/*
 * Tests the Map scene against the game server started in the test process, under a culture that
 * writes decimal commas. OpenMap starts the game, stores the visibility flag, opens Map from Main
 * and places the device at Lat and Lng through Input.location; Walk and further SetLastData calls
 * then move it, and Input.compass turns it. The map layer, the tap button, the AR layouts and the
 * reward card sit in private fields, which Field reads by reflection. Every access the test makes
 * to World goes through OnServer, which locks the World for the call.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TelsaFen.GameServer;
using TelsaFen.MeldaVel.Client.Scenes;
using TelsaFen.MeldaVel.Client.Scenes.Main;
using TelsaFen.MeldaVel.Client.Scenes.Map;
using TelsaFen.MeldaVel.Client.Scenes.Purchases;
using TelsaFen.MeldaVel.Client.Settings;
using TelsaFen.MeldaVel.Protocol.Auth;
using TelsaFen.MeldaVel.Protocol.Queue;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TelsaFen.Tests
{
    public class MapTests : ServerTests
    {
        /// <summary>
        /// Meter is degrees of latitude per metre, since Walk adds metresNorth * Meter to Lat.
        /// </summary>
        private const double Lat = 55.751, Lng = 37.611, Meter = 1 / 111320.0;
        /// <summary>
        /// Captured at construction so that Dispose can undo OpenMap's culture change.
        /// </summary>
        private readonly CultureInfo culture = CultureInfo.CurrentCulture;

        public override void Dispose()
        {
            CultureInfo.CurrentCulture = culture;
            base.Dispose();
        }

        [Fact]
        public void TheMapSendsThePointDrawsChestsFollowsTheDeviceAndRefetchesOnlyAfterAWalk()
        {
            var map = OpenMap(false);
            var me = server.World.FindGuest(StorageImpl.Instance.Token);
            // Five markers are expected once the first fetch arrives, together with the point
            // recorded on the server.
            Assert.True(Game.Until(() => Markers() == 5 && me.HasPoint));
            // Marker positions are (longitude, latitude) as floats.
            Assert.Equal(((float)Lng, (float)Lat), (Layer().PlayerMarker.position.x, Layer().PlayerMarker.position.y));
            Assert.Equal(Lat, me.Lat, 4);

            // A chest taken by another guest is still drawn after a 50 m walk: the marker count
            // stays at 5 until the longer walk.
            var taken = OnServer(w => w.Markers(Lat, Lng, 256)).Markers[0];
            OnServer(w => w.ApplyMarker(Other(), taken.Id));
            Walk(50);
            Assert.True(Game.Until(() => Math.Abs(me.Lat - (Lat + 50 * Meter)) < 1e-5));
            EngineLoop.Run(0.5);
            Assert.Equal(5, Markers());
            Walk(150);
            // After 150 m the count equals the server's markers at the new point plus one.
            Assert.True(Game.Until(() => Markers() == 1 + OnServer(w => w.Markers(Lat + 150 * Meter, Lng, 256)).Markers.Count));
            Assert.True(Game.Until(() => Layer().PlayerMarker.position.y > Lat + 100 * Meter));

            Input.compass.SetTrueHeading(90);
            Assert.True(Game.Until(() => OnlineMapsTileSetControl.instance.cameraRotation.y > 89));
            Assert.Equal(90, Layer().PlayerMarker.rotation);
            // Each turn takes the short way: on past 360 to 380 for a heading of 20.
            foreach (var (heading, camera) in new[] { (200, 200), (300, 300), (350, 350), (20, 380) })
            {
                Input.compass.SetTrueHeading(heading);
                Assert.True(Game.Until(() => Math.Abs(OnlineMapsTileSetControl.instance.cameraRotation.y - camera) < 1));
            }
            map.LoadMenuScene();
            Assert.True(Game.Until(() => Game.Scene == "Main"));
        }

        [Fact]
        public void TheVisibilityIsStoredAndSentAndAHiddenPlayerSeesOnlyItself()
        {
            var other = Other();
            // Another visible guest stands 20 m east. While this player is hidden only the five
            // chests show; turning visible adds a sixth marker.
            OnServer(w => w.PutPoint(other, Lat, Lng + 20 * Meter, true));
            OpenMap(false);
            var me = server.World.FindGuest(StorageImpl.Instance.Token);
            Assert.True(Game.Until(() => Markers() == 5 && me.HasPoint));
            // Another 1.5 s confirms that the hidden player never receives the other guest's
            // marker.
            EngineLoop.Run(1.5);
            Assert.Equal(5, Markers());
            Assert.False(me.Visible);

            Toggle(true);
            Assert.True(Game.Until(() => Markers() == 6 && me.Visible));
            Assert.True(StorageImpl.Instance.VisibleOnMap);
            Toggle(false);
            Assert.True(Game.Until(() => Markers() == 5 && !me.Visible));
            Assert.False(StorageImpl.Instance.VisibleOnMap);
        }

        [Fact]
        public void AChestInRangeOpensInArTakesAPhotoAndFlipsItsCardsBackToTheMap()
        {
            var map = OpenMap(false);
            var me = server.World.FindGuest(StorageImpl.Instance.Token);
            Assert.True(Game.Until(() => Markers() == 5 && TapButton().activeSelf));
            var augmented = Game.Find<AugmentedBehaviour>();

            // Opening the chest hides the map layer and activates the AR root.
            map.OnOpenChestEvent();
            var arLayer = Field<AugmentedLayerBehaviour>(augmented, "layer");
            Assert.True(Game.Until(() => Field<GameObject>(arLayer, "root").activeSelf));
            Assert.False(Layer().gameObject.activeSelf);
            // Taking a photo swaps the AR layout for the photo layout at once, then swaps back.
            augmented.OnTakePhoto();
            Assert.True(Field<GameObject>(arLayer, "photoLayout").activeSelf && !Field<GameObject>(arLayer, "augmentedLayout").activeSelf);
            Assert.True(Game.Until(() => Field<GameObject>(arLayer, "augmentedLayout").activeSelf && !Field<GameObject>(arLayer, "photoLayout").activeSelf));

            var resource1 = me.Resource1;
            augmented.OnTakeRewardEvent();
            Assert.True(Game.Until(() => me.Resource1 > resource1));
            // FlipAll taps until the card hides: gold comes first, followed by one or two more
            // cards.
            var cards = FlipAll(Game.Find<RewardLayerBehaviour>());
            Assert.Equal("Gold", cards[0]);
            Assert.InRange(cards.Length, 2, 3);
            // Back on the map, the used chest is gone and the tap button is hidden.
            Assert.True(Game.Until(() => Layer().gameObject.activeSelf && Markers() == 4 && !TapButton().activeSelf));
        }

        [Fact]
        public void TheChestIsReadyWithinFifteenMetresAndAUsedOneIsRefused()
        {
            // Uses the northernmost chest. The device sits 17 m south of it and then 13 m south,
            // checking the 15 m range from both sides.
            var chest = OnServer(w => w.Markers(Lat, Lng, 256)).Markers.OrderBy(m => m.Lat).Last();
            Input.location.SetLastData(chest.Lat - 17 * Meter, Lng);
            var map = OpenMap(false, false);
            Assert.True(Game.Until(() => Markers() == 5));
            EngineLoop.Run(0.5);
            Assert.False(TapButton().activeSelf);
            Input.location.SetLastData(chest.Lat - 13 * Meter, Lng);
            Assert.True(Game.Until(() => TapButton().activeSelf));
            Input.location.SetLastData(chest.Lat - 17 * Meter, Lng);
            Assert.True(Game.Until(() => !TapButton().activeSelf));

            Input.location.SetLastData(chest.Lat - 13 * Meter, Lng);
            Assert.True(Game.Until(() => TapButton().activeSelf));
            // Another guest uses the chest before it is opened, so the reward is refused and an
            // alert with Close appears.
            OnServer(w => w.ApplyMarker(Other(), chest.Id));
            map.OnOpenChestEvent();
            Assert.True(Game.Until(() => !Layer().gameObject.activeSelf));
            Game.Find<AugmentedBehaviour>().OnTakeRewardEvent();
            Assert.True(Game.Until(() => Game.Shows("Close")));
            Game.Click("Close");
            // One frame lets the alert close before the check.
            EngineLoop.RunFrame();
            Assert.False(Game.Shows("Close"));
            Assert.True(Game.Until(() => Layer().gameObject.activeSelf && Markers() == 4 && !TapButton().activeSelf));
        }

        [Fact]
        public void TappingAPlayerAsksForABattleAndApplyQueuesAPrivatePvp()
        {
            var other = Other();
            OnServer(w => w.PutPoint(other, Lat, Lng + 20 * Meter, true));
            var map = OpenMap(true);
            Assert.True(Game.Until(() => Markers() == 6));
            // The other player's pin is picked by its longitude, 20 m east.
            var pin = OnlineMaps.instance.markers.Single(m => Math.Abs(m.position.x - (Lng + 20 * Meter)) < 1e-5);

            pin.DispatchClick();
            Assert.True(Game.Shows(other.PlayerId) && Game.Shows("Are you sure to request battle with this player?"));
            map.OnMatchAlertCancelClick();
            Assert.False(Game.Shows(other.PlayerId));
            pin.DispatchClick();
            map.OnMatchAlertApplyClick();
            // Apply writes the queue args before the scene changes: a PvP queue against the tapped
            // player, with the selected creature.
            var queue = (EnqueueEntity)ArgsBehaviour.Instance.ObjectArgs["__mf_queue_mode_key"];
            Assert.Equal((QueueType.QUEUE_PVP, other.PlayerId, StorageImpl.Instance.LastSelectedCreatureId), (queue.Type, queue.VillainPlayerId, queue.CreatureId));
            Assert.True(Game.Until(() => Game.Scene == "Loading"));
        }

        /// <summary>On a device whose culture writes a decimal comma; the point still goes out with a decimal point.</summary>
        private static MapBehaviour OpenMap(bool visible, bool locate = true)
        {
            // The culture is set before Start, so all of the game's formatting runs with decimal
            // commas.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Game.Start();
            StorageImpl.Instance.VisibleOnMap = visible;
            Assert.True(Game.Until(() => Game.Scene == "Main" && Game.Shows("Leaderboard")));
            Game.Find<MainBehaviour>().OnMapClick();
            Assert.True(Game.Until(() => Game.Scene == "Map"));
            // With locate false, the test places the device itself before opening the map.
            if (locate)
                Input.location.SetLastData(Lat, Lng);
            return Game.Find<MapBehaviour>();
        }

        private Guest Other()
        {
            // Authorizing with an empty AuthEntity creates a new guest, which its access token
            // then finds.
            return OnServer(w => w.FindGuest(w.Auth(new AuthEntity()).AccessToken));
        }

        private T OnServer<T>(Func<World, T> call)
        {
            lock (server.World)
                return call(server.World);
        }

        private static void Walk(double metresNorth)
        {
            Input.location.SetLastData(Lat + metresNorth * Meter, Lng);
        }

        private static void Toggle(bool on)
        {
            // Sets the flag, then calls the handler as the toggle would.
            Layer().IsVisible = on;
            Layer().OnVisibilityToggleValueChanged();
        }

        private static int Markers() => OnlineMaps.instance.markers.Count;

        /// <summary>
        /// Find returns null while the layer is inactive; the layer is then read from
        /// MapBehaviour's private field instead.
        /// </summary>
        private static MapLayerBehaviour Layer() => Game.Find<MapLayerBehaviour>() ?? Field<MapLayerBehaviour>(Game.Find<MapBehaviour>(), "layer");

        private static GameObject TapButton() => Field<Transform>(Layer(), "tapButtontransform").gameObject;

        internal static T Field<T>(object o, string name)
        {
            // GetValue on a null FieldInfo throws when the name is wrong.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Taps the opened box until it closes; the card titles shown, one per tap.
        /// </summary>
        internal static string[] FlipAll(RewardLayerBehaviour reward)
        {
            // One second for the box to open before the first tap.
            EngineLoop.Run(1);
            var card = Field<GameObject>(reward, "card");
            var titles = new System.Collections.Generic.List<string>();
            // Capped at 20 taps, so a box that never closes ends the loop instead of hanging it.
            while (titles.Count < 20)
            {
                reward.OnChestClick();
                // A tap that leaves the card hidden means the box has closed, and nothing is added
                // for that tap.
                if (!card.activeSelf)
                    return titles.ToArray();
                titles.Add(Field<Text>(card.GetComponent<TelsaFen.MeldaVel.Client.Scenes.Purchases.Views.FlipCardViewBehaviour>(), "titleText").text);
            }
            return titles.ToArray();
        }
    }
}
