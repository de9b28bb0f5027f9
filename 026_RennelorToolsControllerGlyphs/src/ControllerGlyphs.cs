/*
 * Resolves the sprite, text glyph and atlas name to show for an input action.
 * GetActionControllerSprite first finds an ActionElementMap that binds the action: from the
 * player's live maps when the controller is connected, otherwise from Rewired's stored joystick
 * maps for a hardware GUID. It then walks a queue of controller types and asks the matching glyph
 * asset for the bound element id and axis range: a ControllerEntry picked by GUID, the
 * KeyboardEntry or the MouseEntry. It returns the first non-empty result. Every Empty result sets
 * the issueMessage reference parameter.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using ActionElementMap = Rewired.ActionElementMap;

namespace Rennelor.Tools.ControllerGlyphs
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "ControllerGlyphsConfig", menuName = "Fall Guys/Rewired/ControllerGlyphsConfig", order = 0)]
    public class ControllerGlyphs : ScriptableObject
    {
        /// <summary>
        /// Reused across calls and cleared at the start of each lookup; one lookup enqueues at most
        /// four types, which matches the capacity.
        /// </summary>
        private Queue<ControllerType> _controllerTypes = new Queue<ControllerType>(MaxControllerLayers);

        private const int MaxControllerLayers = 4;

        public ControllerEntry[] Controllers;
        public KeyboardEntry Keyboard;
        public MouseEntry Mouse;
        public ActionBasedEntry Touch;

        [SerializeField]
        private ControllerEntry _ps5Controller;

        [SerializeField]
        private ControllerEntry _xboxOneController;

        /// <summary>
        /// When controller is null, fallbackControllerGuid names the hardware whose stored map is
        /// searched. axisContribution picks the pole for axis actions, and preferenceAxisGlyph
        /// makes button actions favour a map on an axis element.
        /// </summary>
        public GlyphEntryBase.GlyphEntryReturnedInfo GetActionControllerSprite(
            Player player,
            Controller controller,
            System.Guid fallbackControllerGuid,
            InputAction inputAction,
            int joystickLayoutId,
            bool isJoystick,
            Pole axisContribution,
            bool preferenceAxisGlyph,
            ref string issueMessage
        )
        {
            if (inputAction == null)
            {
                issueMessage = "[ControllerGlyphs] Returning empty data as an invalid input action was passed in";
                return GlyphEntryBase.GlyphEntryReturnedInfo.Empty;
            }

            GlyphEntryBase.GlyphEntryReturnedInfo returnGlyph = GlyphEntryBase.GlyphEntryReturnedInfo.Empty;

            // A live controller's hardware type GUID takes precedence; the fallback is used only
            // when no controller object was given.
            System.Guid hardwareGuid = controller != null ? controller.hardwareTypeGuid : fallbackControllerGuid;

            _controllerTypes.Clear();

            if (controller != null)
            {
                // The controller's own type goes first; for a joystick, Joystick then appears
                // twice and the repeat makes the same query.
                _controllerTypes.Enqueue(controller.type);
            }

            // This fixed tail gives a null controller a Joystick attempt. The Keyboard and Mouse
            // attempts survive the loop only when the bound map belongs to that device type.
            _controllerTypes.Enqueue(ControllerType.Joystick);
            _controllerTypes.Enqueue(ControllerType.Keyboard);
            _controllerTypes.Enqueue(ControllerType.Mouse);

            if (ShouldUseTouchControlsWith(controller))
            {
                returnGlyph = Touch.GetGlyph(inputAction, AxisRange.Full);

                if (!returnGlyph.Equals(GlyphEntryBase.GlyphEntryReturnedInfo.Empty))
                {
                    return returnGlyph;
                }
            }
            else
            {
                ActionElementMap elementMap = null;

                // An existing but disconnected controller, or a null player, also takes the
                // stored-map path, keyed by the controller's hardware type GUID.
                if (player != null && controller != null && controller.isConnected)
                {
                    elementMap = GetConnectedControllerElementMap(player, controller, inputAction, joystickLayoutId, isJoystick, axisContribution, preferenceAxisGlyph);
                }
                else // Controller is not connected to the PC at all, the controller is not in existence, but the game will have the it's configuration data stored
                {
                    elementMap = GetDisconnectedControllerElementMap(hardwareGuid, inputAction, joystickLayoutId, isJoystick, axisContribution, preferenceAxisGlyph);
                }

                // Without a binding there is no element id to look up, so Empty is returned with a
                // message naming the action and, when known, the controller.
                if (elementMap == null)
                {
                    if (controller != null)
                    {
                        issueMessage = string.Format("[ControllerGlyphs] Returning empty data as no Action Element Map currently containing action: {0} exists. For controller: {1} ({2} , {3})",
                            inputAction.name,
                            controller.name,
                            controller.hardwareName,
                            hardwareGuid
                        );
                    }
                    else
                    {
                        issueMessage = string.Format("[ControllerGlyphs] Returning empty data as no Action Element Map currently containing action: {0} exists. For controller guid: {1}",
                            inputAction.name,
                            hardwareGuid
                        );
                    }

                    return returnGlyph;
                }

                // Example: a connected keyboard queues Keyboard, Joystick, Keyboard, Mouse. The
                // first Keyboard asks the KeyboardEntry, Joystick searches Controllers with the
                // keyboard's GUID, the second Keyboard repeats the first query, and Mouse is
                // skipped.
                while (_controllerTypes.Count > 0)
                {
                    ControllerType nextType = _controllerTypes.Dequeue();

                    // Keyboard and Mouse glyph sets use their own element ids, so they are asked
                    // only when the element map comes from that device; Joystick is never skipped
                    // here.
                    if ((nextType == ControllerType.Keyboard || nextType == ControllerType.Mouse) && nextType != elementMap.controllerMap.controllerType)
                    {
                        continue;
                    }

                    // The axis range comes from the element map, so a map on one half of an axis
                    // gets that half's glyph; each attempt may overwrite issueMessage.
                    returnGlyph = GetGlyphFromHardwareGuid(hardwareGuid, nextType, elementMap.elementIdentifierId, elementMap.axisRange, ref issueMessage);

                    if (!returnGlyph.Equals(GlyphEntryBase.GlyphEntryReturnedInfo.Empty))
                    {
                        return returnGlyph;
                    }
                }
            }

            // Reached when every attempt produced Empty; this replaces any message set inside the
            // loop.
            issueMessage = string.Format("[ControllerGlyphs] Returning empty data as no Action Element Map currently containing action: {0} exists. For controller: {1} ({2} , {3})",
                inputAction.name,
                controller?.name,
                controller?.hardwareName,
                hardwareGuid
            );

            return returnGlyph;
        }

        /// <summary>
        /// Searches the player's live maps on controller; actions that are neither buttons nor axes
        /// yield null.
        /// </summary>
        private ActionElementMap GetConnectedControllerElementMap(Player player, Controller controller, InputAction inputAction, int joystickLayoutId, bool isJoystick, Pole axisContribution, bool preferenceAxisGlyph)
        {
            ActionElementMap elementMap = null;

            switch (inputAction.type)
            {
                case InputActionType.Button:
                    {
                        elementMap = player.controllers.maps.GetFirstElementMapWithAction(controller, inputAction.id, true);

                        // If no action element map found or it specifically prefers an axis glyph then search all element maps for an axis match
                        if (elementMap == null || preferenceAxisGlyph)
                        {
                            var elementMaps = player.controllers.maps.ElementMapsWithAction(controller, inputAction.id, false);

                            foreach (var map in elementMaps)
                            {
                                // Layout filtering applies only to joysticks; keyboard and mouse
                                // maps pass whatever their layout.
                                if (!isJoystick || map.controllerMap.layoutId == joystickLayoutId)
                                {
                                    elementMap = map;

                                    // With an axis preference, scanning continues until an Axis
                                    // element appears. So maps [button A, button B] end on B, the
                                    // last match, while [button A, axis LT] end on LT. If no map
                                    // passes the layout check, the first lookup's result stands.
                                    if (!preferenceAxisGlyph || (preferenceAxisGlyph && elementMap.elementType == ControllerElementType.Axis))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case InputActionType.Axis:
                    {
                        IEnumerable<ActionElementMap> actionElementMaps = null;
                        // Joysticks are searched for axis maps and other devices only for button
                        // maps, each button map standing for one pole through its
                        // axisContribution.
                        if (isJoystick)
                        {
                            actionElementMaps = player.controllers.maps.AxisMapsWithAction(controller, inputAction.id, false);
                        }
                        else
                        {
                            actionElementMaps = player.controllers.maps.ButtonMapsWithAction(controller, inputAction.id, false);
                        }

                        if (actionElementMaps != null)
                        {
                            foreach (var map in actionElementMaps)
                            {
                                // Example: with one key on each pole of an axis action, asking for
                                // Pole.Positive returns only the positive key's map.
                                if (((!isJoystick || map.controllerMap.layoutId == joystickLayoutId) && map.axisContribution == axisContribution))
                                {
                                    elementMap = map;
                                    break;
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            return elementMap;
        }

        /// <summary>
        /// Builds the answer from Rewired's stored joystick map instances for controllerGuid and
        /// joystickLayoutId, trying each map category index in turn. Unlike the live path, a map
        /// counts only when its action descriptive name equals the action's.
        /// </summary>
        private ActionElementMap GetDisconnectedControllerElementMap(System.Guid controllerGuid, InputAction inputAction, int joystickLayoutId, bool isJoystick, Pole axisContribution, bool preferenceAxisGlyph)
        {
            ActionElementMap elementMap = null;

            switch (inputAction.type)
            {
                case InputActionType.Button:
                    {
                        for (int i = 0; i < ReInput.mapping.MapCategories.Count; ++i)
                        {
                            if (ReInput.mapping.MapCategories[i] != null)
                            {
                                // The loop index is passed as the category id; categories with no
                                // instance for this GUID and layout are skipped.
                                var joystickMap = ReInput.mapping.GetJoystickMapInstance(controllerGuid, i, joystickLayoutId);

                                if (joystickMap != null)
                                {
                                    var map = joystickMap.GetFirstElementMapWithAction(inputAction.id);

                                    if (map != null && inputAction.descriptiveName == map.actionDescriptiveName)
                                    {
                                        elementMap = map;

                                        // This break leaves the category loop. With an axis
                                        // preference, later categories keep being searched and
                                        // each new match replaces the last, so the result is the
                                        // first axis match or else the last match.
                                        if (!preferenceAxisGlyph || (preferenceAxisGlyph && elementMap.elementType == ControllerElementType.Axis))
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case InputActionType.Axis:
                    {
                        for (int i = 0; i < ReInput.mapping.MapCategories.Count; ++i)
                        {
                            if (ReInput.mapping.MapCategories[i] != null)
                            {
                                var joystickMap = ReInput.mapping.GetJoystickMapInstance(controllerGuid, i, joystickLayoutId);

                                if (joystickMap != null)
                                {
                                    ActionElementMap map;

                                    if (isJoystick)
                                    {
                                        map = joystickMap.GetFirstAxisMapWithAction(inputAction.id);
                                    }
                                    else
                                    {
                                        map = joystickMap.GetFirstButtonMapWithAction(inputAction.id);
                                    }

                                    if (map != null && inputAction.descriptiveName == map.actionDescriptiveName)
                                    {
                                        if ((!isJoystick || map.controllerMap.layoutId == joystickLayoutId) && map.axisContribution == axisContribution)
                                        {
                                            elementMap = map;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            return elementMap;
        }

        /// <summary>
        /// Joysticks use the first ControllerEntry whose Joystick Guid equals hardwareTypeGuid,
        /// Mouse uses the MouseEntry, and every other type, including Keyboard, uses the
        /// KeyboardEntry.
        /// </summary>
        private GlyphEntryBase.GlyphEntryReturnedInfo GetGlyphFromHardwareGuid(System.Guid hardwareTypeGuid, ControllerType controllerType, int elementIdentifierId, AxisRange axisRange, ref string issueMessage)
        {
            if (controllerType == ControllerType.Joystick)
            {
                if (Controllers != null)
                {
                    foreach (var entry in Controllers)
                    {
                        if (entry != null && entry.Joystick.Guid == hardwareTypeGuid)
                        {
                            return entry.GetGlyph(elementIdentifierId, axisRange);
                        }
                    }

                    // A Controllers array with no GUID match reports through issueMessage and
                    // returns Empty, so the caller moves on to the next queued type.
                    issueMessage = string.Format("[ControllerGlyphs] Returning empty glyph set as no Glyph Set configured for GUID: {0}", hardwareTypeGuid);
                    return GlyphEntryBase.GlyphEntryReturnedInfo.Empty;
                }
            }
            else if (controllerType == ControllerType.Mouse)
            {
                return Mouse.GetGlyph(elementIdentifierId, axisRange);
            }
            else
            {
                return Keyboard.GetGlyph(elementIdentifierId, axisRange);
            }

            // Reached only for a Joystick lookup while Controllers is null; this path logs a
            // warning and leaves issueMessage alone.
            Debug.LogWarning(string.Format("[ControllerGlyphs] Returning empty glyph set as no Glyph Set configured for GUID: {0}", hardwareTypeGuid));
            return GlyphEntryBase.GlyphEntryReturnedInfo.Empty;
        }

        private bool ShouldUseTouchControlsWith(Controller controller)
        {
            return false;
        }
    }
}
