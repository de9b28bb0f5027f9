// Stand-in for the input library's controller maps as a rebinding screen edits them: each element map has an id
// of its own; maps look element maps up by that id, create, replace and delete them, and are written to and read
// from JSON. A map knows its controller through the player that holds it.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using UnityEngine;

namespace Rewired
{
    public enum ModifierKeyFlags { None = 0 }

    public partial class ActionElementMap
    {
        private static int _lastId;

        public int id { get; internal set; } = Interlocked.Increment(ref _lastId);
        public ModifierKeyFlags modifierKeyFlags { get; internal set; }

        /// <summary>The name of the element on the map's controller; empty when the map is on no player's controller.</summary>
        public string elementIdentifierName =>
            controllerMap?.Owner?.ElementIdentifiers.FirstOrDefault(e => e.id == elementIdentifierId)?.name ?? string.Empty;

        /// <summary>The key of a keyboard element map; None on any other controller.</summary>
        public KeyCode keyCode => controllerMap?.controllerType == ControllerType.Keyboard ? Keyboard.KeyCodeOf(elementIdentifierName) : KeyCode.None;

        /// <summary>Whether the map belongs in a field for one side of an action: a full-range field shows every map,
        /// a positive or negative field the maps that push the action to that side.</summary>
        public bool ShowInField(AxisRange fieldAxisRange) =>
            fieldAxisRange == AxisRange.Full || (fieldAxisRange == AxisRange.Positive) == (axisContribution == Pole.Positive);
    }

    public partial class ControllerMap
    {
        /// <summary>The controller the map was added to: each map belongs to one controller, of one type.</summary>
        internal Controller AddedTo;
        internal Controller Owner => AddedTo ?? ReInput.players.Players.Select(p => p.controllers.maps.ControllerOf(this)).FirstOrDefault(c => c != null);

        public ControllerType controllerType => Owner?.type ?? (this is JoystickMap ? ControllerType.Joystick : ControllerType.Custom);

        public IEnumerable<ActionElementMap> ElementMapsWithAction(int actionId) => _maps.Where(m => m.actionId == actionId);
        public ActionElementMap[] GetElementMapsWithAction(int actionId) => _maps.Where(m => m.actionId == actionId).ToArray();
        public bool ContainsElementMap(int elementMapId) => _maps.Any(m => m.id == elementMapId);
        public ActionElementMap GetElementMap(int elementMapId) => _maps.FirstOrDefault(m => m.id == elementMapId);
        public bool DeleteElementMap(int elementMapId) => _maps.RemoveAll(m => m.id == elementMapId) > 0;

        private static ActionElementMap NewElementMap(int actionId, Pole axisContribution, int elementIdentifierId, ControllerElementType elementType, AxisRange axisRange, bool invert) =>
            new ActionElementMap(actionId, ReInput.mapping.GetAction(actionId)?.descriptiveName ?? string.Empty, elementIdentifierId, elementType, axisRange, axisContribution) { invert = invert };

        public bool CreateElementMap(int actionId, Pole axisContribution, int elementIdentifierId, ControllerElementType elementType, AxisRange axisRange, bool invert)
        {
            Add(NewElementMap(actionId, axisContribution, elementIdentifierId, elementType, axisRange, invert));
            return true;
        }

        private bool Replace(int elementMapId, ActionElementMap replacement)
        {
            int index = _maps.FindIndex(m => m.id == elementMapId);
            if (index < 0) return false;
            replacement.id = elementMapId;
            replacement.controllerMap = this;
            _maps[index] = replacement;
            return true;
        }

        /// <summary>Puts a new binding in place of the element map with this id, which keeps its id.</summary>
        public bool ReplaceElementMap(int elementMapId, int actionId, Pole axisContribution, int elementIdentifierId, ControllerElementType elementType, AxisRange axisRange, bool invert) =>
            Replace(elementMapId, NewElementMap(actionId, axisContribution, elementIdentifierId, elementType, axisRange, invert));

        /// <summary>Binds a key in place of the element map with this id; only a keyboard map takes keys.</summary>
        public bool ReplaceElementMap(int elementMapId, int actionId, Pole axisContribution, KeyCode keyCode, ModifierKeyFlags modifierKeyFlags)
        {
            if (controllerType != ControllerType.Keyboard) return false;
            int elementId = ReInput.controllers.Keyboard.ElementIdOf(keyCode);
            if (elementId < 0) return false;
            var replacement = NewElementMap(actionId, axisContribution, elementId, ControllerElementType.Button, AxisRange.Full, false);
            replacement.modifierKeyFlags = modifierKeyFlags;
            return Replace(elementMapId, replacement);
        }

        private sealed record ElementData(int ActionId, int ElementIdentifierId, ControllerElementType ElementType, AxisRange AxisRange, Pole AxisContribution, bool Invert);
        private sealed record MapData(bool Joystick, int CategoryId, int LayoutId, bool Enabled, List<ElementData> Elements);

        public string ToJsonString() => JsonSerializer.Serialize(new MapData(this is JoystickMap, categoryId, layoutId, enabled,
            _maps.Select(m => new ElementData(m.actionId, m.elementIdentifierId, m.elementType, m.axisRange, m.axisContribution, m.invert)).ToList()));

        internal static ControllerMap FromJson(string json)
        {
            var data = JsonSerializer.Deserialize<MapData>(json);
            var map = data.Joystick ? new JoystickMap(data.CategoryId, data.LayoutId) : new ControllerMap(data.CategoryId, data.LayoutId);
            map.enabled = data.Enabled;
            foreach (var e in data.Elements) map.CreateElementMap(e.ActionId, e.AxisContribution, e.ElementIdentifierId, e.ElementType, e.AxisRange, e.Invert);
            return map;
        }
    }

    public sealed partial class Keyboard
    {
        /// <summary>The key whose element has this name; None when no key has it.</summary>
        internal static KeyCode KeyCodeOf(string elementName)
        {
            foreach (KeyCode key in System.Enum.GetValues(typeof(KeyCode)))
                if (key != KeyCode.None && ElementName(key) == elementName) return key;
            return KeyCode.None;
        }

        internal int ElementIdOf(KeyCode key) => ElementId(key);
    }
}
