using System;
using System.IO;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the host's scene on fresh saved data, as a first run, and drives it.</summary>
    public static class Play
    {
        /// <summary>A port where nothing listens, so Net's login fails at once unless a test starts the rank stand-in.</summary>
        public const string NoServer = "http://127.0.0.1:1/ranks/";

        public static Game NewGame(Action<GameData> seed = null, string rankUrl = NoServer)
        {
            NoSavedData();
            seed?.Invoke(GameData.Instance);
            return new Game(rankUrl);
        }

        public static void NoSavedData()
        {
            PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "tanktower-test.prefs.json");
            File.Delete(PlayerPrefs.path);
            PlayerPrefs.Reload();
            FreshGameData();
        }

        /// <summary>A new start on what the last one saved.</summary>
        public static Game Restart()
        {
            PlayerPrefs.Reload();
            FreshGameData();
            return new Game(NoServer);
        }

        public static void FreshGameData() =>
            typeof(GameData).GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

        /// <summary>Runs frames until the condition holds, failing past the limit.</summary>
        public static void Until(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; !condition(); i++)
            {
                Assert.True(i < maxFrames, "the condition did not come about");
                Engine.Frame();
            }
        }

        public static GameObject Find(string path) =>
            System.Linq.Enumerable.First(Engine.Objects, o => ("/" + Game.PathOf(o)).EndsWith("/" + path));

        /// <summary>A first run, started by pointer down on StartBtn, up to the run dialog.</summary>
        public static Game ToRun(Action<GameData> seed = null)
        {
            Game game = NewGame(seed);
            game.Run("press StartBtn");
            Until(() => UI._instance.DlgList[(int)DlgId.RunIngDlg].activeSelf);
            return game;
        }
    }
}
