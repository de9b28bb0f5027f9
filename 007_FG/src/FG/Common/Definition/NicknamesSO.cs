/*
 * ScriptableObject holding the NicknamesData passed to Init; Nicknames is null until then, and
 * only this class sets it.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/NicknameSO")]
    public class NicknamesSO : ScriptableObject
    {
        public NicknamesData Nicknames { get; private set; }

        public void Init(NicknamesData nicknamesData)
        {
            Nicknames = nicknamesData;
        }
    }
}
