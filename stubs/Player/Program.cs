// Player program standing in for the Unity host: boots the engine stand-in with the player's
// scenes and UI prefabs, loads the first scene, then runs typed commands from standard input.
using System;
using System.Reflection;
using Common.Managers;
using Gameplay;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Game
    {
        public const float FrameTime = 1f / 60f;

        // A fresh start: no objects, no saved progress, no session, the seed given.
        public static void Boot(int seed = 0)
        {
            Host.Reset();
            Services.Ads.Reset();
            Services.Leaderboards.Reset();
            UnityEngine.Random.InitState(seed);
            GlobalData.currentJob = null;
            GlobalData.generatedJobs = null;
            GlobalData.currentGarage = 0;
            GlobalData.currentCar = 0;
            GlobalData.repairCarScene = null;
            PlayerInputInfo.inputArea = null;
            Mechanic.JobsGenerator.ResetTakenPhotos();
            // Handlers of the last run's screens would still hear the level events.
            typeof(LevelLoader).GetField("LevelEvent", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            UiPrefabs.Register();
            Scenes.Register();
            SceneManager.LoadScene("Main");
            Frames(5);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Host.RunFrame(FrameTime);
            }
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            int seed = 0;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--seed") int.TryParse(args[i + 1], out seed);
            }
            Game.Boot(seed);
            var commands = new Commands();
            Console.Write(commands.Run("show"));
            string line;
            while (!commands.Quit && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line);
                Console.Write(commands.Run(line));
            }
            return 0;
        }
    }
}
