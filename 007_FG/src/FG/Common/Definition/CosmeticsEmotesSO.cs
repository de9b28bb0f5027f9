/*
 * ScriptableObject holding the CustomiserEmotesData given to Init; Emotes is null until then and
 * can be set only here.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/EmoteSO")]
    public class CosmeticsEmotesSO : ScriptableObject
    {
        public CustomiserEmotesData Emotes { get; private set; }

        public void Init(CustomiserEmotesData emotes)
        {
            Emotes = emotes;
        }
    }
}
