// Stand-in for the input library's polling result: which element of which controller was read.
namespace Rewired
{
    public struct ControllerPollingInfo
    {
        public ControllerElementType elementType { get; set; }
        public string elementIdentifierName { get; set; }
        public int elementIndex { get; set; }
        public Pole axisPole { get; set; }
    }
}
