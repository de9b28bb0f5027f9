using System;

namespace Tests.Game
{
    /// <summary>
    /// The start's pad, plugged in for player 0 with its maps as the start plugs it in; on Dispose its maps go and it is
    /// unplugged.
    /// </summary>
    internal sealed class StartPad : IDisposable
    {
        public readonly Rewired.Joystick Joystick = Start.Pad.PlugIn(false);

        /// <summary>The element held for two frames (or as many as given), then let go for two; a stick's axis pushed to the
        /// value given (up or right unless negative).</summary>
        public void Press(int element, int frames = 2, float value = 1f)
        {
            Joystick.SetValue(element, value);
            UnityEngine.EngineLoop.RunFrames(frames);
            Joystick.SetValue(element, 0f);
            UnityEngine.EngineLoop.RunFrames(2);
        }

        public void Dispose()
        {
            Rewired.ReInput.players.GetPlayer(0).controllers.maps.ClearMapsForController(Rewired.ControllerType.Joystick, Joystick.id, false);
            Rewired.ReInput.controllers.RemoveJoystick(Joystick);
        }
    }
}
