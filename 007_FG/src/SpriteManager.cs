/*
 * Gives UI code sprites for controller input glyphs and platform icons. Glyph lookups use Rewired
 * player 0 and its active controller, pass them to the ControllerGlyphs config, and return an
 * empty result for the automation controller. When a lookup writes an issue message, it is sent to
 * error reporting and cleared. Platform icon requests go straight to the PlatformIconsSO asset.
 */
using FG.Common.Definition;
using MIVAREX.Utility;
using Rennelor.Tools.ControllerGlyphs;
using UnityEngine;

public class SpriteManager : Singleton<SpriteManager>
{
    [SerializeField, DefaultToFirstInstance(typeof(ControllerGlyphs))]
    [Header("The FIRST entry in this config will be used as the default.")]
    private ControllerGlyphs _controllerGlyphs;

    [SerializeField]
    private PlatformIconsSO _platformIcons;

    /// <summary>
    /// Filled by reference during a glyph lookup and emptied after it is reported, so each message
    /// is sent only once.
    /// </summary>
    private string _issueMessage = string.Empty;



    /// <summary>
    /// Finds the active controller for player 0 and passes it to the overload below. If player 0
    /// does not exist, a null controller is passed.
    /// </summary>
    public GlyphEntryBase.GlyphEntryReturnedInfo GetActionControllerSprite(Rewired.InputAction actionId,
                                                                           int                  joystickLayoutId,
                                                                           Rewired.Pole         axisContribution = Rewired.Pole.Positive,
                                                                           bool                 preferenceAxisGlyph = false)
    {
        var      player           = Rewired.ReInput.players.GetPlayer(0);
        Rewired.Controller activeController = player != null ? RewiredManager.GetValidActiveController(player) : null;

        return GetActionControllerSprite(activeController, actionId, joystickLayoutId, axisContribution, preferenceAxisGlyph);
    }

    public GlyphEntryBase.GlyphEntryReturnedInfo GetActionControllerSprite(Rewired.Controller activeController,
                                                                           Rewired.InputAction actionId, int joystickLayoutId,
                                                                           Rewired.Pole         axisContribution    = Rewired.Pole.Positive,
                                                                           bool                 preferenceAxisGlyph = false)
    {
        var player = Rewired.ReInput.players.GetPlayer(0);
        bool isJoystick = RewiredManager.IsJoystick(activeController);
        // A controller named "Automation" gets GlyphEntryReturnedInfo.Empty and never reaches the
        // glyph config.
        bool isAutomation = activeController!= null && activeController?.name == "Automation";
        
        if (!isAutomation)
        {
            // RewiredManager.FallbackControllerGuid is passed so the config can use a fallback
            // controller's glyphs. Any problem is returned through _issueMessage, not thrown.
            var glyphReturnedInfo = _controllerGlyphs.GetActionControllerSprite(player, activeController, RewiredManager.FallbackControllerGuid, actionId, joystickLayoutId, isJoystick,
                    axisContribution, preferenceAxisGlyph, ref _issueMessage);

            // A blank or whitespace message means no issue, so nothing is reported.
            if (!string.IsNullOrWhiteSpace(_issueMessage))
            {
                ReportToBackTraceIfRequired(player, activeController, RewiredManager.FallbackControllerGuid, actionId, joystickLayoutId, isJoystick);
            }
            return glyphReturnedInfo;
        } 
        return GlyphEntryBase.GlyphEntryReturnedInfo.Empty;
    }


    public Sprite GetPlatformIcon(string platformId, bool isCrossplayMatchmakingEnabled, bool forceShowPlatform = false)
    {
        return _platformIcons.GetSpriteForPlatformIcon(platformId, isCrossplayMatchmakingEnabled, forceShowPlatform);
    }

    public string GetPlatformIconSpriteNameForTmpAtlas(string platformId, bool isCrossplayMatchmakingEnabled)
    {
        return _platformIcons.GetPlatformIconSpriteNameForTmpAtlas(platformId, isCrossplayMatchmakingEnabled);
    }

    #region Backtrace

    /// <summary>
    /// Sends the current issue message with the lookup's inputs, then clears it so a later lookup
    /// starts with no message.
    /// </summary>
    private void ReportToBackTraceIfRequired(Rewired.Player player, Rewired.Controller activeController, System.Guid fallbackGuid, Rewired.InputAction actionId, int joystickLayoutId, bool isJoystick)
    {
        FGReporting.SendForErrorGlyphTracking(_issueMessage, player, activeController, fallbackGuid, actionId, joystickLayoutId, isJoystick);
        _issueMessage = string.Empty;
    }

    #endregion
}
