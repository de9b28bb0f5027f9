/*
 * Holds the player's name-visibility option. Loading always resets it to the only default value,
 * and saving persists nothing.
 */
namespace BrisaRa
{
    public class ProfileSettings
    {
        public enum NameVisibilityOptions
        {
            Default = 0,
        }

        public const NameVisibilityOptions DefaultVisibility = NameVisibilityOptions.Default;

        public NameVisibilityOptions NameVisibilityOption;
        
        public void LoadSettings()
        {
            NameVisibilityOption = DefaultVisibility;
        }

        public void SaveSettings()
        {
        }
    }
}
