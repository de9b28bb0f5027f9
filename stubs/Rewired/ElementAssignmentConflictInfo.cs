// Stand-in for the input library's conflict record: an existing binding that a new one would clash with.
namespace Rewired
{
    public enum ConflictResponse { Cancel = 0, Replace = 1, Add = 2 }

    public struct ElementAssignmentConflictInfo
    {
        public int actionId => action?.id ?? -1;
        public InputAction action { get; set; }
        public ControllerMap controllerMap { get; set; }
        public ActionElementMap elementMap { get; set; }
        public int elementIdentifierId => elementMap?.elementIdentifierId ?? -1;
        public ControllerElementType elementType => elementMap?.elementType ?? ControllerElementType.Button;
        public string elementDisplayName { get; set; }
        public bool isUserAssignable { get; set; }
    }
}
