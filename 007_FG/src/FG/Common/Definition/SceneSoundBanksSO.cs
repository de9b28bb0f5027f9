/*
 * Asset listing the sound bank names a scene should load.
 */
using UnityEngine;

namespace FG.Common.Definition
{
	[CreateAssetMenu(menuName =("SceneSoundBanksSO"))]
	public class SceneSoundBanksSO : ScriptableObject
    {
        public string[] SoundBanksToLoad;
    }
}
