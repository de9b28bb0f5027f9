/*
 * ScriptableObject holding the PrivateLobbiesShowTabData passed to Init; the property of the same
 * name stays null until Init runs, and each Init call replaces it.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/PrivateLobbiesShowsTabsSO")]
    public class PrivateLobbiesShowsTabsSO : ScriptableObject
    {
        public PrivateLobbiesShowTabData PrivateLobbiesShowTabData { get; private set; }

        public void Init(PrivateLobbiesShowTabData privateLobbiesShowTabData)
        {
            PrivateLobbiesShowTabData = privateLobbiesShowTabData;
        }
    }
}
