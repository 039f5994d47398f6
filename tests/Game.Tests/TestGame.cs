using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Lemon;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// What Unity would do for a test: a fresh engine stand-in, the shipped data under src/Assets, a temp folder for
    /// persistentDataPath, and the frame loop with its keys. Also what a test sets of the game's statics (Config
    /// rows, cached managers, static fields) and puts back.
    /// </summary>
    public static class TestGame
    {
        public const float Frame = 1f / 30f;

        public static readonly string Root = RepositoryRoot();

        static string RepositoryRoot([CallerFilePath] string thisFile = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", ".."));
        }

        public static void Start()
        {
            UnityHost.Reset();
            UnityHost.DataPath = Path.Combine(Root, "src", "Assets");
            UnityHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(UnityHost.PersistentDataPath);
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += Frame)
            {
                UnityHost.Tick(Frame);
            }
        }

        /// <summary>Runs frames until the condition holds; real time passes too, for network replies.</summary>
        public static bool RunUntil(Func<bool> condition, float maxRealSeconds = 10f)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(maxRealSeconds);
            while (DateTime.UtcNow < end)
            {
                UnityHost.Tick(Frame);
                if (condition())
                {
                    return true;
                }
                Thread.Sleep(5);
            }
            return false;
        }

        /// <summary>
        /// A key pressed for one frame and released. The handler, if given, runs while the frame's key-down holds
        /// (for a screen controller whose own Update is not the one under test).
        /// </summary>
        public static void Key(KeyCode key, Action handler = null)
        {
            UnityHost.Press(key);
            UnityHost.Tick(Frame);
            if (handler != null)
            {
                handler();
            }
            UnityHost.Release(key);
            UnityHost.Tick(Frame);
        }

        /// <summary>A file the game saves under this test's persistentDataPath.</summary>
        public static string Prefs(string file)
        {
            return Path.Combine(UnityHost.PersistentDataPath, "PlayerPrefs", file);
        }

        /// <summary>A loopback port nothing listens on, for a server of the test's own.</summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Runs the test with a Config key set to value, and puts the shipped value back after.</summary>
        public static void WithConfig(string key, string value, Action test)
        {
            LConfig.GetValue(key);
            EConfig row = LConfig.ConfigList.First(c => c.Key == key);
            string shipped = row.Value;
            row.Value = value;
            try
            {
                test();
            }
            finally
            {
                row.Value = shipped;
            }
        }

        /// <summary>Drops the cached manager so its next use reads the save files of this test's persistentDataPath.</summary>
        public static void Forget<T>() where T : class, new()
        {
            TestScene.Set(typeof(SingletonBase<T>), "instance", null);
        }

        /// <summary>
        /// Reads the settable static fields of the types (with listItems, also the items of each list they hold); the
        /// action returned puts them back as they were read.
        /// </summary>
        public static Action KeepStatics(IEnumerable<Type> types, bool listItems = false)
        {
            var restore = new List<Action>();
            foreach (Type type in types)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
                    .Where(f => !f.IsInitOnly && !f.IsLiteral))
                {
                    object value = f.GetValue(null);
                    IList list = listItems ? value as IList : null;
                    object[] items = list == null ? null : list.Cast<object>().ToArray();
                    restore.Add(() =>
                    {
                        f.SetValue(null, value);
                        if (list != null)
                        {
                            list.Clear();
                            foreach (object item in items) list.Add(item);
                        }
                    });
                }
            }
            return () =>
            {
                foreach (Action undo in restore)
                {
                    undo();
                }
            };
        }
    }

    /// <summary>Runs undo when disposed: the end of a using block that puts back what a fixture changed.</summary>
    internal sealed class Restore : IDisposable
    {
        readonly Action undo;
        public Restore(Action undo) { this.undo = undo; }
        public void Dispose() { undo(); }
    }
}
