using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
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

        /// <summary>A session whose level list is made of specs "fav;x,y:name:direction:colour[:target];...".</summary>
        public static Session WithLevels(params string[] specs)
        {
            string dir = Path.Combine(Path.GetTempPath(), "cubo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var data = new LevelData { Levels = new List<Level>() };
            foreach (string spec in specs)
            {
                string[] parts = spec.Split(';');
                data.Levels.Add(new Level
                {
                    isFavorite = parts[0] == "1",
                    leveldata = parts.Skip(1).Select(t => t.Split(':')).Select(f => new TileAttr
                    { _pos = f[0], _name = f[1], _direction = f[2], _color = f[3], _target = f.Length > 4 ? f[4] : "" }).ToList()
                });
            }
            using (var file = File.Create(Path.Combine(dir, "leveldata.dat"))) new BinaryFormatter().Serialize(file, data);
            return new Session(dir);
        }

        /// <summary>Rolls the cube by arrow names (Right, Up …), letting each roll and its tile finish.</summary>
        public string Roll(params string[] arrows)
        {
            foreach (string a in arrows) Run("key " + a + "Arrow", "wait 1");
            return Last;
        }

        /// <summary>LastLevelDone as saved in the data folder's playerdata.dat.</summary>
        public static int SavedLastLevel(string dir)
        {
            using var file = File.OpenRead(Path.Combine(dir, "playerdata.dat"));
            object data = new BinaryFormatter().Deserialize(file);
            return (int)data.GetType().GetField("LastLevelDone").GetValue(data);
        }

        public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindFirstObjectByType<T>();
        public static GameObject At(string path) => Game.Find(path);
        public bool LoggedErrors => Game.Log.Any(l => l.StartsWith("ERROR"));

        /// <summary>Starts level n of the favourites from the menu and releases the cube.</summary>
        public string PlayLevel(int n) => Run("click Canvas_Screen/DefaultScreen/Play", "click Canvas_Screen/OpenLevel_Screen/Levels/" + n, "wait 2.5", "key Return", "wait 1");
    }
}
