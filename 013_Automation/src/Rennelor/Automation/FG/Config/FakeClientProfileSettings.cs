/*
 * Unity asset, creatable from the editor's Automation menu, holding an array of round settings;
 * FileName matches the asset's default file name.
 */
using UnityEngine;

namespace Rennelor.Automation.FG.Config
{
    [CreateAssetMenu(menuName = "Automation/FakeClientProfileSettings", fileName = "FakeClientProfileSettings")]
    public class FakeClientProfileSettings : ScriptableObject
    {
        public const string FileName = "FakeClientProfileSettings";

        public ProfileRoundSetting[] Rounds;
    }
}
