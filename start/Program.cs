// The start program: plays the engine's part for the client's boot scene. It creates the scene's objects
// (GlobalInitialisation and what the boot finds or loads), finds the game-services stand-in at the address the
// settings give (starting one there when nothing answers), then runs frames, paced to the engine's frame time, until
// Application.Quit or the frame bound given as the first argument.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Net.Sockets;
using BrisaRa;
using GameServices;
using UnityEngine;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int maxFrames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
            StartSettings settings = StartSettings.Load(Path.Combine(AppContext.BaseDirectory, "settings"));

            using GameServicesHost services = FindOrStartGameServices(settings);
            BootScene.Create(settings);
            int frames = RunFrames(() => false, maxFrames);
            Console.WriteLine($"[Start] {frames} frames run{(EngineLoop.QuitRequested ? ", quit requested" : "")}{(GlobalGameStateClient.Instance.IsInMainMenu ? ", in the main menu" : "")}");
            return 0;
        }

        /// <summary>
        /// Runs frames as the engine does, each taking at least one frame's time on the clock (the boot waits on
        /// threads and the network), until the condition holds, Application.Quit or maxFrames; returns the frames run.
        /// </summary>
        public static int RunFrames(Func<bool> until, int maxFrames)
        {
            var clock = Stopwatch.StartNew();
            int frames = 0;
            while (!until() && !EngineLoop.QuitRequested && frames < maxFrames)
            {
                EngineLoop.RunFrame();
                frames++;
                int ahead = (int)(frames * EngineLoop.FrameDuration * 1000 - clock.ElapsedMilliseconds);
                if (ahead > 0) Thread.Sleep(ahead);
            }
            return frames;
        }

        /// <summary>Null when a game-services program already listens at the address; else one started in-process there.</summary>
        public static GameServicesHost FindOrStartGameServices(StartSettings settings)
        {
            try
            {
                using var probe = new TcpClient();
                probe.Connect(settings.GameServicesAddress, settings.GameServicesPort);
                Console.WriteLine($"[Start] game services found at {settings.GameServicesAddress}:{settings.GameServicesPort}");
                return null;
            }
            catch (SocketException)
            {
                GameServicesHost host = GameServicesHost.Start(settings.GameServicesAddress, settings.GameServicesPort);
                Console.WriteLine($"[Start] game services started at {host.Address}:{host.Port}");
                return host;
            }
        }
    }
}
