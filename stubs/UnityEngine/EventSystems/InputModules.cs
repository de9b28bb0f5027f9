// Stand-in for the engine's input modules: no pointer or device is read, so they only sit on the event system.
namespace UnityEngine.EventSystems
{
    public abstract class BaseInputModule : UIBehaviour
    {
    }

    public abstract class PointerInputModule : BaseInputModule
    {
    }

    public partial class StandaloneInputModule : PointerInputModule
    {
    }
}
