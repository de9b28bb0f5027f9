/*
 * ScriptableObject asset, creatable from the Assets Create menu, that holds the shared screens
 * config and a PC screens config, the latter returned as the platform-specific one that
 * MainMenuBuilder prefers.
 */
using UnityEngine;

namespace BrisaRa
{
    [CreateAssetMenu]
    public class MainMenuBuilderConfig : ScriptableObject
    {
        [Header("References")]
        [SerializeField] private MainMenuScreensConfig _sharedConfig = null;
        [Header("Platform Specific Configs")]
        [SerializeField] private MainMenuScreensConfig _pcConfig = null;
        
        public MainMenuScreensConfig GetSharedConfig()
        {
            return _sharedConfig;
        }

        public MainMenuScreensConfig GetPlatformSpecificConfig()
        {
            return _pcConfig;
        }
    }
}
