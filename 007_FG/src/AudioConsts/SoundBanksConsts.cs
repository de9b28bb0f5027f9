/*
 * Holds a fixed list of two sound bank names as a shared static array.
 */
namespace AudioConsts
{
    public static class SoundBanksConsts
    {
        public static readonly string[] SoundBanksToLoadOnAudioSystemReload =
        {
            "BNK_Music_SplashScreen",
            "BNK_UI_MainMenu"
        };
    }
}
