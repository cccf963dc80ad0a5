using System;
using System.Collections.Generic;
using System.Linq;
using TelsaFen.GameServer;
using TelsaFen.MeldaVel.Client.Settings;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace TelsaFen.Tests
{
    /// <summary>
    /// Starts the game as the Player does: stored settings, scene Loading, frames.
    /// </summary>
    internal static class Game
    {
        public static void Start(bool keepStorage = false)
        {
            EngineLoop.Reset();
            if (!keepStorage)
            {
                StorageImpl.Instance.Clear();
                StorageImpl.Instance.LocalEnv = true;
            }
            SceneManager.LoadScene("Loading");
        }

        /// <summary>
        /// Starts the game and waits until Main has rendered the player.
        /// </summary>
        public static void ReachMain(bool keepStorage = false)
        {
            Start(keepStorage);
            Assert.True(Until(() => Scene == "Main" && Shows("Creature 1")));
        }

        public static bool Until(Func<bool> condition, double seconds = 15)
        {
            return EngineLoop.RunUntil(condition, seconds);
        }

        public static string Scene => SceneManager.GetActiveScene().name;

        public static T Find<T>() where T : Object
        {
            return Object.FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The texts of the active Text components, as the Player's `screen` shows them.
        /// </summary>
        public static IEnumerable<string> Texts()
        {
            return Object.FindObjectsOfType<Text>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.text);
        }

        public static bool Shows(string text)
        {
            return Texts().Contains(text);
        }

        /// <summary>
        /// Taps the active button labelled so, as the Player's `click` does.
        /// </summary>
        public static void Click(string label)
        {
            Object.FindObjectsOfType<Button>().First(b => b.GetComponentInChildren<Text>()?.text == label).onClick.Invoke();
        }
    }

    /// <summary>
    /// Tests that play against the stand-in game server, started in the test process.
    /// </summary>
    public abstract class ServerTests : IDisposable
    {
        protected readonly Server server = new Server();

        protected ServerTests()
        {
            server.Start();
        }

        public virtual void Dispose()
        {
            server.Stop();
        }
    }
}
