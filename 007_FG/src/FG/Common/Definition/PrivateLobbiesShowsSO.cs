/*
 * ScriptableObject holding the PrivateLobbiesShowData passed to Init; the property stays null
 * until Init runs, and each Init call replaces the stored reference.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/PrivateLobbiesShowsSO")]
    public class PrivateLobbiesShowsSO : ScriptableObject
    {
        public PrivateLobbiesShowData PrivateLobbiesShowData { get; private set; }

        public void Init(PrivateLobbiesShowData privateLobbiesShowData)
        {
            PrivateLobbiesShowData = privateLobbiesShowData;
        }
    }
}
