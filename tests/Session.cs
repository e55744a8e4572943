using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A run of the host on a fresh data folder; commands are typed as in the README.</summary>
    public sealed class Session
    {
        public readonly string Dir;
        public string Last;

        public Session(string dir = null)
        {
            Dir = dir ?? Path.Combine(Path.GetTempPath(), "cubo-" + Guid.NewGuid().ToString("N"));
            Game.Print = _ => { };
            Game.Start(Dir);
            Last = Game.Run("wait 0.1");
        }

        /// <summary>Runs each line, returning the last status line.</summary>
        public string Run(params string[] lines)
        {
            foreach (string line in lines) Last = Game.Run(line);
            return Last;
        }

        public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindFirstObjectByType<T>();
        public static GameObject At(string path) => Game.Find(path);
        public bool LoggedErrors => Game.Log.Any(l => l.StartsWith("ERROR"));

        /// <summary>Starts level n of the favourites from the menu and releases the cube.</summary>
        public string PlayLevel(int n) => Run("click Canvas_Screen/DefaultScreen/Play", "click Canvas_Screen/OpenLevel_Screen/Levels/" + n, "wait 2.5", "key Return", "wait 1");
    }
}
