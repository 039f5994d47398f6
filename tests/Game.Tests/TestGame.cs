using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// What Unity would do for a test: a fresh engine stand-in, the shipped data under src/Assets, a temp folder for
    /// persistentDataPath, and the frame loop.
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
    }
}
