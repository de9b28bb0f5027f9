// The start program's settings (settings/start.json): where the game services listen, the environment chosen on the
// environment selection screen, and the boot's pre-login content file.
using System.IO;
using Newtonsoft.Json;

namespace Start
{
    public sealed class StartSettings
    {
        public string GameServicesAddress = "127.0.0.1";
        public int GameServicesPort = 7350;
        public string PreLoginContentFile = "prelogin_content.json";
        public FG.Common.MatchmakingEnvironment MatchmakingEnvironment = FG.Common.MatchmakingEnvironment.Dev;

        [JsonIgnore] public string Folder;

        public static StartSettings Load(string folder)
        {
            var settings = JsonConvert.DeserializeObject<StartSettings>(File.ReadAllText(Path.Combine(folder, "start.json")));
            settings.Folder = folder;
            return settings;
        }

        public string PreLoginContent => File.ReadAllText(Path.Combine(Folder, PreLoginContentFile));
    }
}
