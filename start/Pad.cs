// The input device's part: a pad plugged in for player 0 before the boot, its maps for the menus, the popups, the
// option-selection popup and the reward popup as the input manager's configuration gives them (the pad's first button submits, its stick
// moves left, right, up and down, its shoulder buttons step the menu's tabs, its back button cancels), for the party
// panel (its party button opens and closes it; while it is open the stick moves through it and the first button submits), and for the level editor's UI
// navigation (submit, the stick's axes, back), build mode (the stick also moves the reticle; the first button places or
// selects; back, undo, the library and the options menu each on a button of their own) and library (submit picks, the
// stick moves through it, back leaves it) and a test run's gameplay (the stick moves, the first button jumps, the options
// button opens the quit prompt), and, when the settings say so, a player at the pad who presses that button
// once at each screen that waits for a press: the terms of service and the title screen.
using System;
using BrisaRa;
using FG.Common.Definition;
using Rewired;
using UnityEngine;

namespace Start
{
    public sealed class Pad : MonoBehaviour
    {
        /// <summary>How long the player looks at a screen before pressing.</summary>
        private const float ReactionSeconds = 1f;
        public const int SubmitButton = 0;
        /// <summary>The stick's horizontal axis: left is negative.</summary>
        public const int HorizontalAxis = 1;
        /// <summary>The stick's vertical axis: up is positive.</summary>
        public const int VerticalAxis = 2;
        public const int BackButton = 3, UndoButton = 4, LibraryButton = 5, OptionsButton = 6;
        /// <summary>The shoulder buttons, which step the main menu's tabs back and on.</summary>
        public const int PreviousTabButton = 7, NextTabButton = 8;
        /// <summary>The button that opens and closes the party panel.</summary>
        public const int PartyButton = 9;
        /// <summary>The map category the option-selection popup makes the active one (ModalMessageWithOptionSelectionData).</summary>
        private const int OptionSelectionPopup = 14;
        /// <summary>The map category the party panel makes the active one while it is open (its screen data in PartyStateManager).</summary>
        private const int PartyPanel = 24;

        private Joystick _joystick;
        private float _seenAt = -1f;
        private bool _down, _pressedAtTerms, _pressedAtTitle;

        public static Joystick PlugIn(bool pressAtScreens)
        {
            foreach (var (id, name, type) in new[] { (RewiredConsts.Action.Menu_UISubmit, "UISubmit", InputActionType.Button),
                (RewiredConsts.Action.Menu_UIHorizontal, "UIHorizontal", InputActionType.Axis), (RewiredConsts.Action.Menu_UIVertical, "UIVertical", InputActionType.Axis),
                (RewiredConsts.Action.Menu_UIPreviousTab, "UIPreviousTab", InputActionType.Button), (RewiredConsts.Action.Menu_UINextTab, "UINextTab", InputActionType.Button) })
                if (ReInput.mapping.GetAction(id) == null) ReInput.mapping.AddAction(id, name, type).categoryId = RewiredConsts.Category.Menu;
            Joystick joystick = ReInput.controllers.AddJoystick("Pad", Guid.Empty);
            Player player = ReInput.players.GetPlayer(0);
            player.controllers.AddController(joystick, true);
            foreach (int category in new[] { RewiredConsts.Category.Menu, RewiredConsts.Category.Popup, OptionSelectionPopup, RewiredConsts.Category.Rewards })
            {
                var map = new JoystickMap(category, 0);
                map.Add(new ActionElementMap(RewiredConsts.Action.Menu_UISubmit, "UISubmit", SubmitButton, ControllerElementType.Button, AxisRange.Positive, Pole.Positive));
                map.Add(new ActionElementMap(RewiredConsts.Action.Menu_UIHorizontal, "UIHorizontal", HorizontalAxis, ControllerElementType.Axis, AxisRange.Full, Pole.Positive));
                map.Add(new ActionElementMap(RewiredConsts.Action.Menu_UIVertical, "UIVertical", VerticalAxis, ControllerElementType.Axis, AxisRange.Full, Pole.Positive));
                map.Add(new ActionElementMap(RewiredConsts.Action.Menu_UICancel, "UICancel", BackButton, ControllerElementType.Button, AxisRange.Positive, Pole.Positive));
                if (category == RewiredConsts.Category.Menu)
                {
                    map.Add(new ActionElementMap(RewiredConsts.Action.Menu_UIPreviousTab, "UIPreviousTab", PreviousTabButton, ControllerElementType.Button, AxisRange.Positive, Pole.Positive));
                    map.Add(new ActionElementMap(RewiredConsts.Action.Menu_UINextTab, "UINextTab", NextTabButton, ControllerElementType.Button, AxisRange.Positive, Pole.Positive));
                }
                player.controllers.maps.AddMap(joystick, map);
            }
            var editorMaps = new[]
            {
                (RewiredConsts.Category.LevelEditorUINavigation, RewiredConsts.Action.Menu_UISubmit, RewiredConsts.Action.LevelEditorUINavigation_LevelEditorUINavCancel, new (int, int)[0]),
                (RewiredConsts.Category.LevelEditorReticle, RewiredConsts.Action.UISelect, RewiredConsts.Action.LevelEditorReticle_Cancel_Action,
                    new[] { (RewiredConsts.Action.LevelEditorReticle_Undo, UndoButton), (RewiredConsts.Action.LevelEditorReticle_Open_Object_Menu, LibraryButton), (RewiredConsts.Action.LevelEditorReticle_Open_Settings, OptionsButton) }),
                (RewiredConsts.Category.LevelEditorObjectMenu, RewiredConsts.Action.Menu_UISubmit, RewiredConsts.Action.LevelEditorObjectMenu_LevelEditorMenuLeave, new (int, int)[0]),
            };
            foreach (var (category, submit, back, buttons) in editorMaps)
            {
                var map = new JoystickMap(category, 0);
                map.Add(new ActionElementMap(submit, "Submit", SubmitButton, ControllerElementType.Button, AxisRange.Positive, Pole.Positive));
                map.Add(new ActionElementMap(back, "Back", BackButton, ControllerElementType.Button, AxisRange.Positive, Pole.Positive));
                map.Add(new ActionElementMap(RewiredConsts.Action.Menu_UIHorizontal, "UIHorizontal", HorizontalAxis, ControllerElementType.Axis, AxisRange.Full, Pole.Positive));
                map.Add(new ActionElementMap(RewiredConsts.Action.Menu_UIVertical, "UIVertical", VerticalAxis, ControllerElementType.Axis, AxisRange.Full, Pole.Positive));
                foreach (var (action, button) in buttons)
                    map.Add(new ActionElementMap(action, "Button", button, ControllerElementType.Button, AxisRange.Positive, Pole.Positive));
                if (category == RewiredConsts.Category.LevelEditorReticle)
                {
                    map.Add(new ActionElementMap(RewiredConsts.Action.LevelEditorReticle_Move_Reticle_Horizontal, "Move_Reticle_Horizontal", HorizontalAxis, ControllerElementType.Axis, AxisRange.Full, Pole.Positive));
                    map.Add(new ActionElementMap(RewiredConsts.Action.LevelEditorReticle_Move_Reticle_Vertical, "Move_Reticle_Vertical", VerticalAxis, ControllerElementType.Axis, AxisRange.Full, Pole.Positive));
                }
                player.controllers.maps.AddMap(joystick, map);
            }
            // The party panel's shortcuts, on the map it keeps on (the party button opens and closes it, back closes it),
            // and its own map while open: the stick moves through it, the first button submits.
            var partyShortcuts = new JoystickMap(RewiredConsts.Category.PartyMenuPermanentShortcuts, 0);
            partyShortcuts.Add(new ActionElementMap(RewiredConsts.Action.PartyMenuPermanentShortcuts_Party_Toggle, "Party_Toggle", PartyButton, ControllerElementType.Button, AxisRange.Positive, Pole.Positive));
            partyShortcuts.Add(new ActionElementMap(RewiredConsts.Action.PartyMenuPermanentShortcuts_Party_Close, "Party_Close", BackButton, ControllerElementType.Button, AxisRange.Positive, Pole.Positive));
            player.controllers.maps.AddMap(joystick, partyShortcuts);
            var partyPanel = new JoystickMap(PartyPanel, 0);
            partyPanel.Add(new ActionElementMap(RewiredConsts.Action.Menu_UISubmit, "UISubmit", SubmitButton, ControllerElementType.Button, AxisRange.Positive, Pole.Positive));
            partyPanel.Add(new ActionElementMap(RewiredConsts.Action.Menu_UIHorizontal, "UIHorizontal", HorizontalAxis, ControllerElementType.Axis, AxisRange.Full, Pole.Positive));
            partyPanel.Add(new ActionElementMap(RewiredConsts.Action.Menu_UIVertical, "UIVertical", VerticalAxis, ControllerElementType.Axis, AxisRange.Full, Pole.Positive));
            player.controllers.maps.AddMap(joystick, partyPanel);
            // The gameplay map (a test run's, map 0): the stick moves the player, the first button jumps, the options
            // button opens the quit prompt; the game reads the moves and the jump by these names.
            var gameplay = new JoystickMap(RewiredConsts.Category.Default, 0);
            foreach (var (id, name, element, type) in new[] { (RewiredConsts.Action.Default_Move_Horizontal, "Move Horizontal", HorizontalAxis, InputActionType.Axis),
                (RewiredConsts.Action.Default_Move_Vertical, "Move Vertical", VerticalAxis, InputActionType.Axis), (RewiredConsts.Action.Default_Jump, "Jump", SubmitButton, InputActionType.Button),
                (RewiredConsts.Action.Default_OpenInGameMenu, "OpenInGameMenu", OptionsButton, InputActionType.Button) })
            {
                if (ReInput.mapping.GetAction(id) == null) ReInput.mapping.AddAction(id, name, type);
                bool axis = type == InputActionType.Axis;
                gameplay.Add(new ActionElementMap(id, name, element, axis ? ControllerElementType.Axis : ControllerElementType.Button, axis ? AxisRange.Full : AxisRange.Positive, Pole.Positive));
            }
            player.controllers.maps.AddMap(joystick, gameplay);
            if (!pressAtScreens) return joystick;
            var hand = new GameObject("Player at the pad");
            DontDestroyOnLoad(hand);
            hand.AddComponent<Pad>()._joystick = joystick;
            return joystick;
        }

        /// <summary>The pad's glyph set, as the controller glyphs hold one per kind of pad: each element's glyph is its name
        /// (no art), so the controls settings show each action bound.</summary>
        public static Rennelor.Tools.ControllerGlyphs.ControllerEntry Glyphs()
        {
            var hardware = ScriptableObject.CreateInstance<Rewired.Data.Mapping.HardwareJoystickMap>();
            foreach (var (element, name) in new[] { (SubmitButton, "Submit"), (HorizontalAxis, "Stick X"), (VerticalAxis, "Stick Y"), (BackButton, "Back"), (UndoButton, "Undo"),
                (LibraryButton, "Library"), (OptionsButton, "Options"), (PreviousTabButton, "Previous tab"), (NextTabButton, "Next tab") })
                hardware.AddElement(element, name);
            var glyphs = ScriptableObject.CreateInstance<Rennelor.Tools.ControllerGlyphs.ControllerEntry>();
            glyphs.Joystick = hardware;
            glyphs.CreateGlyphEntries();
            foreach (var glyph in glyphs.Glyphs) glyph.TextGlyph = glyph.Name;
            return glyphs;
        }

        private void Update()
        {
            if (_down)
            {
                _joystick.SetValue(SubmitButton, 0f);
                _down = false;
                return;
            }
            MainMenuManager mainMenu = GlobalGameStateClient.Instance != null ? GlobalGameStateClient.Instance.TryFindMainMenuManager() : null;
            bool atTerms = TermsOfService.PopupIsVisible && !_pressedAtTerms;
            bool atTitle = !atTerms && TermsOfService.Accepted && mainMenu != null && mainMenu.IsOnSplashScreenAndLoginAttemptIsNotActive && !_pressedAtTitle;
            if (!atTerms && !atTitle) { _seenAt = -1f; return; }
            if (_seenAt < 0f) _seenAt = Time.unscaledTime;
            if (Time.unscaledTime - _seenAt < ReactionSeconds) return;
            Console.WriteLine($"[Start] pad button pressed at the {(atTerms ? "terms of service" : "title screen")}");
            _joystick.SetValue(SubmitButton, 1f);
            _down = true;
            _seenAt = -1f;
            if (atTerms) _pressedAtTerms = true; else _pressedAtTitle = true;
        }
    }
}
