// Stand-in for the input library's action and element identifier: plain named ids.
namespace Rewired
{
    public partial class InputAction
    {
        public int id { get; }
        public string name { get; }
        public string descriptiveName { get; }
        public InputActionType type { get; }

        internal InputAction(int id, string name, string descriptiveName, InputActionType type)
        {
            this.id = id; this.name = name; this.descriptiveName = descriptiveName; this.type = type;
        }
    }

    public class ControllerElementIdentifier
    {
        public int id { get; }
        public string name { get; }
        /// <summary>
        /// Both give the element's name in this stub, while the library keeps separate names for an
        /// axis's positive and negative directions.
        /// </summary>
        public string positiveName => name;
        public string negativeName => name;
        public ControllerElementType elementType { get; internal set; } = ControllerElementType.Button;

        internal ControllerElementIdentifier(int id, string name)
        {
            this.id = id; this.name = name;
        }
    }
}
