// The start program: plays the engine's part for the client's boot scene. It creates the scene's objects
// (GlobalInitialisation and what the boot finds or loads), finds the game-services stand-in at the address the
// settings give (starting one there when nothing answers, with the game server its matches go to) and stands its secure
// gateway in front of it, then runs the engine's frames until Application.Quit or the frame bound given as the first
// argument (which then quits as Application.Quit does).
using System;
using System.IO;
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
            using LocalGameServer gameServer = services != null ? new LocalGameServer(services, settings) : null;
            using SecureGateway gateway = SecureGateway.Start(settings.GameServicesAddress, settings.GatewayPort, settings.GameServicesAddress, settings.GameServicesPort);
            settings.GatewayPort = gateway.Port;
            BootScene.Create(settings);
            int frames = EngineLoop.Run(maxFrames);
            Console.WriteLine($"[Start] {frames} frames run{(EngineLoop.QuitRequested ? ", quit requested" : "")}{(GlobalGameStateClient.Instance.IsInMainMenu ? ", in the main menu" : "")}");
            // Reaching the frame bound ends the run as the engine's quit does (the quit handlers told, preferences saved).
            if (!EngineLoop.QuitRequested) Application.Quit();
            return 0;
        }

        /// <summary>Null when a game-services program already listens at the address; else one started in-process there, serving the settings' content,
        /// meeting its targets, with its store, and giving a new account the default emote and colours, kudos, a season, a challenge and a live event.</summary>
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
                host.ContentDocument = settings.Content;
                // Its version, and so the ETag a client keeps with its copy, follows the file: a data folder that holds
                // an earlier content of the start's downloads the changed one.
                host.ContentVersion = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(host.ContentDocument)))[..12];
                // A new account owns the boot's default emote and colours, as the services give each new account its defaults.
                host.StarterItems.Add(new GameServicesHost.Grant("cosmetics_emotes", BootScene.DefaultEmote));
                foreach (string colour in BootScene.DefaultColours) host.StarterItems.Add(new GameServicesHost.Grant("costumes_colour_schemes", colour));
                // Its season has one fame tier (the season screen reads the last tier's fame as the season's most), whose reward is
                // the second default colour.
                host.SeasonTiers.Add((100, "costumes_colour_schemes." + BootScene.DefaultColours[1]));
                // It starts with 300 kudos, the soft currency, and the store (the content's section) offers the first store colour
                // for 200 of them and the second for real money (the content's product, which the platform's checkout sells).
                host.StarterItems.Add(new GameServicesHost.Grant(GameServicesHost.Currencies, "kudos", 300));
                host.AddStoreBundle("featured", "daily", "bundle_kudos", "kudos", 200, new GameServicesHost.Grant("costumes_colour_schemes", BootScene.ShopColours[0]));
                host.AddStoreIapBundle("featured", "daily", "bundle_iap", "iap_colour", new GameServicesHost.Grant("costumes_colour_schemes", BootScene.ShopColours[1]));
                // Its challenge (the content's: signing in once, met by its sign-in, 50 kudos) and live event (the content's: a
                // milestone at 10 xp, 100 kudos, which its goal, signing in once, met by its sign-in, earns).
                host.DefineReward("reward_challenge", new GameServicesHost.Grant(GameServicesHost.Currencies, "kudos", 50));
                host.DefineReward("reward_milestone", new GameServicesHost.Grant(GameServicesHost.Currencies, "kudos", 100));
                host.NewAccount += account =>
                {
                    host.AddChallenge(account, "daily", "challenge_sign_in", 1, "reward_challenge", DateTime.UtcNow.AddDays(1));
                    host.ProgressChallenge(account, "challenge_sign_in", 1);
                    host.StartLiveEvent(account, "event_welcome", DateTime.UtcNow.AddDays(7), (10, "reward_milestone"));
                    host.ProgressLiveEventGoal(account, "event_welcome", "goal_sign_in", 1);
                    host.AddLiveEventXp(account, "event_welcome", 10);
                };
                host.TargetsMet.UnionWith(settings.TargetsMet);
                Console.WriteLine($"[Start] game services started at {host.Address}:{host.Port}");
                return host;
            }
        }
    }
}
