// Stand-in for the input library's controller maps: a copy of a stored map for one controller.
namespace Rewired
{
    public partial class ControllerMap
    {
        internal ControllerMap Copy(bool enabled)
        {
            var copy = this is JoystickMap ? new JoystickMap(categoryId, layoutId) : new ControllerMap(categoryId, layoutId);
            copy.enabled = enabled;
            foreach (var m in _maps)
                copy.Add(new ActionElementMap(m.actionId, m.actionDescriptiveName, m.elementIdentifierId, m.elementType, m.axisRange, m.axisContribution));
            return copy;
        }
    }
}
