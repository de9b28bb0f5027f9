// Stand-in for the input library's controller templates: the gamepad template type that the game holds a list of.
namespace Rewired
{
    public interface IControllerTemplate { }

    public interface IGamepadTemplate : IControllerTemplate { }
}
