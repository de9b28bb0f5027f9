/*
 * Holds audio enums: surface material kinds, in-game ambience volume states and main-menu music
 * parameter values.
 */
namespace AudioConsts
{
    public enum AudioMaterialType
    {
        /// <summary>
        /// None is -1, so Soft starts at 0 and the real materials count up from zero.
        /// </summary>
        None = -1,
        Soft,
        Slippery,
        Metal,
        Plastic,
        Ice,
        Water,
        FallGuy,
        MagicSpace,
        Bone,
    }

    public enum IngameMainAmbienceState
    {
        Normal,
        LowerVolume,
        Silent,
    }

    public enum MainMenuMusicParamValue
    {
        Main,
        SecondaryTab,
        Customiser,
    }
}
