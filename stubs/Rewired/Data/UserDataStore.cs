// Stand-in for the input library's saved user bindings: every player's maps, per controller, kept in PlayerPrefs
// as JSON (joysticks by hardware kind, other controllers by id); loading puts the saved maps in place of the maps
// of each of the player's controllers that has saved ones.
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Rewired.Data
{
    public class UserDataStore
    {
        internal UserDataStore() { }

        private static string Key(Player player, Controller controller) =>
            $"rewired.maps.{player.id}.{controller.type}.{(controller is Joystick ? controller.hardwareTypeGuid.ToString() : controller.id.ToString())}";

        private static Controller[] Controllers(Player player) => player.controllers.All.ToArray();

        public void Save()
        {
            foreach (Player player in ReInput.players.Players)
                foreach (Controller controller in Controllers(player))
                    PlayerPrefs.SetString(Key(player, controller),
                        JsonSerializer.Serialize(player.controllers.maps.GetMaps(controller).Select(m => m.ToJsonString()).ToArray()));
            PlayerPrefs.Save();
        }

        public void Load()
        {
            foreach (Player player in ReInput.players.Players)
            {
                foreach (Controller controller in Controllers(player))
                {
                    string key = Key(player, controller);
                    if (!PlayerPrefs.HasKey(key)) continue;
                    player.controllers.maps.ClearMapsForController(controller.type, controller.id, false);
                    foreach (string json in JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(key)))
                        player.controllers.maps.AddMapFromJson(controller.type, controller.id, json);
                }
            }
        }
    }
}

namespace Rewired
{
    public static partial class ReInput
    {
        public static Data.UserDataStore userDataStore { get; } = new Data.UserDataStore();
    }
}
