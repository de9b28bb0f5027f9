// The input device's part: a pad plugged in for player 0 before the boot, its maps for the menus, the popups and the
// option-selection popup as the input manager's configuration gives them (the pad's first button submits, its stick's
// horizontal axis moves left and right, its shoulder buttons step the menu's tabs), and, when the settings say so, a
// player at the pad who presses that button once at each screen that waits for a press: the terms of service and the
// title screen.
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
        /// <summary>The shoulder buttons, which step the main menu's tabs back and on.</summary>
        public const int PreviousTabButton = 2, NextTabButton = 3;
        /// <summary>The map category the option-selection popup makes the active one (ModalMessageWithOptionSelectionData).</summary>
        private const int OptionSelectionPopup = 14;

        private Joystick _joystick;
        private float _seenAt = -1f;
        private bool _down, _pressedAtTerms, _pressedAtTitle;

        public static Joystick PlugIn(bool pressAtScreens)
        {
            if (ReInput.mapping.GetAction(RewiredConsts.Action.Menu_UISubmit) == null)
                ReInput.mapping.AddAction(RewiredConsts.Action.Menu_UISubmit, "UISubmit", InputActionType.Button);
            Joystick joystick = ReInput.controllers.AddJoystick("Pad", Guid.Empty);
            Player player = ReInput.players.GetPlayer(0);
            player.controllers.AddController(joystick, true);
            foreach (int category in new[] { RewiredConsts.Category.Menu, RewiredConsts.Category.Popup, OptionSelectionPopup })
            {
                var map = new JoystickMap(category, 0);
                map.Add(new ActionElementMap(RewiredConsts.Action.Menu_UISubmit, "UISubmit", SubmitButton, ControllerElementType.Button, AxisRange.Positive, Pole.Positive));
                map.Add(new ActionElementMap(RewiredConsts.Action.Menu_UIHorizontal, "UIHorizontal", HorizontalAxis, ControllerElementType.Axis, AxisRange.Full, Pole.Positive));
                if (category == RewiredConsts.Category.Menu)
                {
                    map.Add(new ActionElementMap(RewiredConsts.Action.Menu_UIPreviousTab, "UIPreviousTab", PreviousTabButton, ControllerElementType.Button, AxisRange.Positive, Pole.Positive));
                    map.Add(new ActionElementMap(RewiredConsts.Action.Menu_UINextTab, "UINextTab", NextTabButton, ControllerElementType.Button, AxisRange.Positive, Pole.Positive));
                }
                player.controllers.maps.AddMap(joystick, map);
            }
            if (!pressAtScreens) return joystick;
            var hand = new GameObject("Player at the pad");
            DontDestroyOnLoad(hand);
            hand.AddComponent<Pad>()._joystick = joystick;
            return joystick;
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
