// Stand-in for the input library's controller maps: which element of a controller drives which action.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public partial class ActionElementMap
    {
        internal ActionElementMap(int actionId, string actionDescriptiveName, int elementIdentifierId, ControllerElementType elementType, AxisRange axisRange, Pole axisContribution)
        {
            this.actionId = actionId; this.actionDescriptiveName = actionDescriptiveName; this.elementIdentifierId = elementIdentifierId;
            this.elementType = elementType; this.axisRange = axisRange; this.axisContribution = axisContribution;
        }

        public int actionId { get; }
        public string actionDescriptiveName { get; }
        public int elementIdentifierId { get; }
        public ControllerElementType elementType { get; }
        public AxisRange axisRange { get; }
        public Pole axisContribution { get; }
        public ControllerMap controllerMap { get; internal set; }
    }

    public partial class ControllerMap
    {
        private readonly List<ActionElementMap> _maps = new List<ActionElementMap>();

        internal ControllerMap(int categoryId, int layoutId)
        {
            this.categoryId = categoryId; this.layoutId = layoutId;
        }

        public int categoryId { get; }
        public int layoutId { get; }
        private bool _enabled = true, _enabledBefore = true;
        private int _changedFrame = -1;
        public bool enabled
        {
            get => _enabled;
            set { if (_changedFrame != Time.frameCount) { _changedFrame = Time.frameCount; _enabledBefore = _enabled; } _enabled = value; }
        }
        /// <summary>Whether the map was enabled as the frame began: the library reads the player's actions at its update,
        /// before the frame's scripts, so a map enabled during a frame gives its actions from the next one.</summary>
        internal bool enabledAtFrameStart => _changedFrame == Time.frameCount ? _enabledBefore : _enabled;
        public IEnumerable<ActionElementMap> AllMaps => _maps;

        internal void Add(ActionElementMap map)
        {
            map.controllerMap = this;
            _maps.Add(map);
        }

        public ActionElementMap GetFirstElementMapWithAction(int actionId) => _maps.FirstOrDefault(m => m.actionId == actionId);
        public ActionElementMap GetFirstAxisMapWithAction(int actionId) => _maps.FirstOrDefault(m => m.actionId == actionId && m.elementType == ControllerElementType.Axis);
        public ActionElementMap GetFirstButtonMapWithAction(int actionId) => _maps.FirstOrDefault(m => m.actionId == actionId && m.elementType == ControllerElementType.Button);
    }

    public class JoystickMap : ControllerMap
    {
        internal JoystickMap(int categoryId, int layoutId) : base(categoryId, layoutId) { }
    }
}
