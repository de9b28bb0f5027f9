/*
 * Checks that the glyph asset returns the right text for a bound action. On a connected pad,
 * keyboard or mouse, the binding is taken from the player's maps. With no controller, a stored
 * joystick map is found by a fallback GUID. The constructor builds one pad entry keyed by PadGuid,
 * plus keyboard and mouse entries with text glyphs. Each test maps Jump to an element and compares
 * the text that comes back. Action-keyed entries and the half-axis text rules are checked too.
 */
using System;
using System.Linq;
using Rennelor.Tools.ControllerGlyphs;
using Rewired;
using Rewired.Data.Mapping;
using UnityEngine;
using Xunit;

namespace Tests.UI
{
    public class ControllerGlyphsTests
    {
        /// <summary>
        /// The hardware map, the joystick added at runtime and the stored map all use this GUID,
        /// which is how a controller is matched to its glyph entry.
        /// </summary>
        private static readonly Guid PadGuid = new Guid("5a1b0c3d-0000-4000-8000-00000000a001");
        /// <summary>
        /// Element id shared by the hardware map's element and the Jump mappings.
        /// </summary>
        private const int ButtonSouth = 10;

        /// <summary>
        /// Action id 3 matches the id MapJump puts in each action element map.
        /// </summary>
        private readonly InputAction _jump = new InputAction(3, "Jump", "Jump", InputActionType.Button);
        /// <summary>
        /// Crouch is never mapped, giving the unbound case.
        /// </summary>
        private readonly InputAction _crouch = new InputAction(9, "Crouch", "Crouch", InputActionType.Button);
        private readonly Player _player = new Player(0, "Player0");
        /// <summary>
        /// xUnit constructs the class per test, so each test gets fresh glyph data and a fresh
        /// player.
        /// </summary>
        private readonly ControllerGlyphs _glyphs = ScriptableObject.CreateInstance<ControllerGlyphs>();

        public ControllerGlyphsTests()
        {
            var padKind = ScriptableObject.CreateInstance<HardwareJoystickMap>();
            padKind.Guid = PadGuid;
            padKind.AddElement(ButtonSouth, "Button South");
            var pad = ScriptableObject.CreateInstance<ControllerEntry>();
            pad.Joystick = padKind;
            // With a single element added, Glyphs[0] is the entry the tests read back as "(A)".
            pad.CreateGlyphEntries();
            pad.Glyphs[0].TextGlyph = "(A)";
            _glyphs.Controllers = new[] { pad };

            _glyphs.Keyboard = ScriptableObject.CreateInstance<KeyboardEntry>();
            _glyphs.Keyboard.CreateGlyphEntries();
            // Keyboard and mouse entries are found by element name, so these names must match the
            // ones CreateGlyphEntries gives.
            _glyphs.Keyboard.Glyphs.First(g => g.Name == "Space").TextGlyph = "[Space]";
            _glyphs.Mouse = ScriptableObject.CreateInstance<MouseEntry>();
            _glyphs.Mouse.CreateGlyphEntries();
            _glyphs.Mouse.Glyphs.First(g => g.Name == "Left Mouse Button").TextGlyph = "[LMB]";
        }

        private static ControllerMap MapJump(ControllerMap map, int elementId)
        {
            // Binds action 3 to the element as a full-range button on the positive pole, and
            // returns the same map so calls can nest.
            map.Add(new ActionElementMap(3, "Jump", elementId, ControllerElementType.Button, AxisRange.Full, Pole.Positive));
            return map;
        }

        /// <summary>
        /// Looks up a keyboard or mouse element id by name instead of hardcoding it.
        /// </summary>
        private static int ElementId(Controller controller, string name) => controller.ElementIdentifiers.First(e => e.name == name).id;

        private string Glyph(Controller controller, InputAction action, bool isJoystick, Guid fallback, out string issue)
        {
            // Reset first because the call only writes the issue through ref.
            issue = null;
            return _glyphs.GetActionControllerSprite(_player, controller, fallback, action, 0, isJoystick, Pole.Positive, false, ref issue).text;
        }

        [Fact]
        public void GlyphsForPadKeyboardMouseAndAction()
        {
            var joystick = ReInput.controllers.AddJoystick("Pad", PadGuid);
            var keyboard = ReInput.controllers.Keyboard;
            var mouse = ReInput.controllers.Mouse;
            // The joystick gets a JoystickMap; keyboard and mouse get plain controller maps.
            _player.controllers.maps.AddMap(joystick, MapJump(new JoystickMap(0, 0), ButtonSouth));
            _player.controllers.maps.AddMap(keyboard, MapJump(new ControllerMap(0, 0), ElementId(keyboard, "Space")));
            _player.controllers.maps.AddMap(mouse, MapJump(new ControllerMap(0, 0), ElementId(mouse, "Left Mouse Button")));

            Assert.Equal("(A)", Glyph(joystick, _jump, true, Guid.Empty, out _));
            Assert.Equal("[Space]", Glyph(keyboard, _jump, false, Guid.Empty, out _));
            Assert.Equal("[LMB]", Glyph(mouse, _jump, false, Guid.Empty, out _));

            var touch = ScriptableObject.CreateInstance<ActionBasedEntry>();
            // Action-based entries are keyed by the action itself, not by an element.
            touch.Glyphs = new[] { new ActionGlyphEntry(_jump) { TextGlyph = "tap" } };
            Assert.Equal("tap", touch.GetGlyph(_jump, AxisRange.Full).text);
            // An action with no entry returns the shared Empty info.
            Assert.True(touch.GetGlyph(_crouch, AxisRange.Full).Equals(GlyphEntryBase.GlyphEntryReturnedInfo.Empty));

            // An action bound to nothing gives the empty glyph and says why.
            Assert.Null(Glyph(keyboard, _crouch, false, Guid.Empty, out string issue));
            // The reported issue names the unbound action.
            Assert.Contains("Crouch", issue);
        }

        [Fact]
        public void UnpluggedPadUsesItsStoredMapAndHalfAxesFallBackToTheFullGlyph()
        {
            ReInput.mapping.AddMapCategory("Default");
            ReInput.mapping.AddJoystickMap(PadGuid, (JoystickMap)MapJump(new JoystickMap(0, 0), ButtonSouth));

            // With no controller, the fallback GUID leads to the stored joystick map, which still
            // resolves Jump to Button South.
            Assert.Equal("(A)", Glyph(null, _jump, true, PadGuid, out _));

            var entry = _glyphs.Controllers[0].Glyphs[0];
            entry.TextGlyphNeg = "";
            Assert.Equal("(A)", entry.GetGlyphInfo(AxisRange.Positive).text);
            // No positive text is set, so the positive half falls back to the full glyph. The
            // empty string set for the negative half comes back as is.
            Assert.Equal("", entry.GetGlyphInfo(AxisRange.Negative).text);
        }
    }
}
