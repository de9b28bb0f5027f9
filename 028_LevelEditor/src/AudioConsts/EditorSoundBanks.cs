/*
 * Holds seven sound bank names as string constants: one splash screen bank, one main menu UI bank
 * and five Fraggle banks. Being const, each value is copied into its callers when they are
 * compiled.
 */
namespace AudioConsts
{
    public static class EditorSoundBanks
    {
        public const string SplashScreenSoundBank = "BNK_Music_SplashScreen";
        public const string MenuUISoundBank = "BNK_UI_MainMenu";
        public const string FraggleUISoundBank = "BNK_UI_Fraggle";
        public const string FraggleAmbiencesSoundBank = "BNK_Ambiences_Fraggle";
        public const string FraggleMusicSoundBank = "BNK_Music_Fraggle";
        public const string FraggleMainMenuMusicSoundBank = "BNK_Music_Menu_Season_09";
        public const string FraggleMusicPreviewSoundBank = "BNK_Music_Fraggle_Preview";
    }
}
