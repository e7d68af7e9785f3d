using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Each test starts on the menu with empty PlayerPrefs in a temp file and a seeded Random, and
    // plays through the example's commands and the host's hooks.
    public abstract class Game : IDisposable
    {
        protected readonly StringWriter log = new StringWriter();
        readonly TextWriter console = Console.Out;

        static Game() => Scenes.Register();

        protected Game()
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json"));
            PlayerPrefs.DeleteAll();
            UnityEngine.Random.InitState(7);
            Time.timeScale = 1;
            Console.SetOut(log);
            Host.Load("menu");
            Host.Frame(1f / 60);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            Assert.DoesNotContain("Exception", log.ToString());
        }

        protected static void Play(params string[] commands)
        {
            foreach (var c in commands) Program.Run(c);
        }

        /// <summary>Starts survival, or campaign level n, with the tutorial already seen.</summary>
        protected static void Stage(int level = 0, params (string key, int value)[] saved)
        {
            PlayerPrefs.SetInt("tutor", 1);
            PlayerPrefs.SetInt("MaxOpenLevel", Math.Max(level, 1));
            foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
            Play(level == 0 ? "click Survival" : "click Campaign", level == 0 ? "" : "click Level" + level, "wait 0.1");
        }

        protected static PlayerController Pc => PlayerController.instance;
        protected static GameManager Gm => GameManager.instance;
        protected static GameObject Player => GameObject.Find("Player");
        protected static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;
        protected static bool Shown(string name) => GameObject.Find(name) != null;
        protected static bool Clickable(string name) => Shown(name) && GameObject.Find(name).GetComponent<Button>().interactable;

        /// <summary>The alien nearest the player.</summary>
        protected static BotController Alien() => UnityEngine.Object.FindObjectsOfType<BotController>()
            .OrderBy(b => (b.transform.position - Player.transform.position).sqrMagnitude).First();

        protected static void Touch(string a, GameObject b) => Host.Touch(GameObject.Find(a), b);

        protected static void Kill(BotController alien)
        {
            alien.healthCurrent = 0;
            Host.Frame(1f / 60);
        }
    }
}
