/*
 * Asset holding a list of GameObjects used as settings options.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PlatformSettingsConfig", menuName = "Fall Guys/UI/SettingsConfig")]
public class PlatformSettingsConfig : ScriptableObject
{
    public List<GameObject> _options;
}
