using System;
using System.IO;
using GamesPlayer;
using UnityEngine;

namespace GamesTests
{
    /// <summary>
    /// Each test starts from a reset player, empty prefs in a folder of its own, and the stand-in web
    /// server on a free loopback port (GAMES_SERVER points the game at it).
    /// </summary>
    public abstract class PlayerTest : IDisposable
    {
        /// <summary>The sign-in stand-in's accounts: only a test's own call puts one in.</summary>
        protected static readonly GamesServer.Accounts Accounts = new GamesServer.Accounts();

        static readonly Lazy<string> server = new Lazy<string>(() => GamesServer.StandInServer.Address(GamesServer.StandInServer.Start("http://127.0.0.1:0", Accounts)));

        readonly string data = Path.Combine(Path.GetTempPath(), "games-test-" + Guid.NewGuid().ToString("N"));

        protected PlayerTest()
        {
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("GAMES_DATA", data);
            Environment.SetEnvironmentVariable("GAMES_SERVER", server.Value);
            Environment.SetEnvironmentVariable("GAMES_WEBCAM", null);
            Player.Reset();
        }

        protected static T Get<T>(string name) { return Player.Find(name).GetComponent<T>(); }

        /// <summary>Runs typed commands as the start command reads them; returns what they printed.</summary>
        protected static string Run(params string[] commands)
        {
            var output = new StringWriter();
            foreach (var c in commands)
                Player.Execute(c, output);
            return output.ToString();
        }

        protected static bool Logged(string text) { return EngineLoop.Logs.Exists(l => l.Contains(text)); }

        public void Dispose()
        {
            Directory.Delete(data, true);
        }
    }
}
