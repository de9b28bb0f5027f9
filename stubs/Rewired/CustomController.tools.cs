// Stand-in for the input library's custom controller: elements written by their names.
namespace Rewired
{
    public sealed partial class CustomController
    {
        /// <summary>The kind this controller was made from (-1 when made without one).</summary>
        internal int sourceControllerId { get; set; } = -1;

        private int ElementIdByName(string elementName)
        {
            foreach (var element in ElementIdentifiers) if (element.name == elementName) return element.id;
            return -1;
        }

        /// <summary>Writes the named axis; a name the controller lacks writes nothing.</summary>
        public void SetAxisValue(string name, float value)
        {
            int id = ElementIdByName(name);
            if (id >= 0) SetAxisValueById(id, value);
        }

        /// <summary>Writes the named button; a name the controller lacks writes nothing.</summary>
        public void SetButtonValue(string name, bool state)
        {
            int id = ElementIdByName(name);
            if (id >= 0) SetButtonValueById(id, state);
        }
    }
}
