// Stand-in for the input library's keyboard key queries and joystick rumble support: a key is down the frame its
// element (named after the key) turned non-zero; a joystick here has no motors.
using System.Text.RegularExpressions;
using UnityEngine;

namespace Rewired
{
    public sealed partial class Keyboard
    {
        private static string ElementName(KeyCode key)
        {
            string name = key.ToString();
            if (name.StartsWith("Alpha")) return name.Substring(5);
            return Regex.Replace(name, "([a-z])([A-Z])", "$1 $2");
        }

        private int ElementId(KeyCode key)
        {
            string name = ElementName(key);
            foreach (var element in ElementIdentifiers) if (element.name == name) return element.id;
            return -1;
        }

        public bool GetKeyDown(KeyCode key)
        {
            int id = ElementId(key);
            return GetValue(id) != 0f && GetValue(id, true) == 0f;
        }
    }

    public sealed partial class Joystick
    {
        public bool supportsVibration => false;
    }
}
