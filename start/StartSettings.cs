// The start program's settings (settings/start.json): where the game services, their secure gateway and the game server listen, the
// environment chosen on the environment selection screen, the boot's pre-login content file, the game's content file (handed to
// the game-services stand-in the start starts), the player targets those services meet, and whether a player presses the pad's button.
using System;
using System.IO;
using Newtonsoft.Json;

namespace Start
{
    public sealed class StartSettings
    {
        public string GameServicesAddress = "127.0.0.1";
        public int GameServicesPort = GameServices.Program.DefaultPort;
        /// <summary>The port of the secure gateway the start stands in front of the game services.</summary>
        public int GatewayPort = 7351;
        /// <summary>Where the game server the start runs beside the game services it starts listens.</summary>
        public string GameServerAddress = "127.0.0.1";
        public int GameServerPort = 7352;
        public string PreLoginContentFile = "prelogin_content.json";
        public string ContentFile = "content.json";
        /// <summary>Whether a player at the pad presses its button once at each screen waiting for a press.</summary>
        public bool PressPadButtonAtScreens;
        public FG.Common.MatchmakingEnvironment MatchmakingEnvironment = FG.Common.MatchmakingEnvironment.Dev;
        /// <summary>The player targets the game services the start starts meet for every account: the flags of the features the main menu's jobs reach.</summary>
        public string[] TargetsMet = Array.Empty<string>();

        [JsonIgnore] public string Folder;

        public static StartSettings Load(string folder)
        {
            var settings = JsonConvert.DeserializeObject<StartSettings>(File.ReadAllText(Path.Combine(folder, "start.json")));
            settings.Folder = folder;
            // The game-services stand-in's own variable, when set, says which port they listen on.
            if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVICES_PORT"), out int port)) settings.GameServicesPort = port;
            return settings;
        }

        public string PreLoginContent => File.ReadAllText(Path.Combine(Folder, PreLoginContentFile));
        public string Content => File.ReadAllText(Path.Combine(Folder, ContentFile));
    }
}
