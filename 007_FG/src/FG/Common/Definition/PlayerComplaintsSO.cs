/*
 * ScriptableObject holding the PlayerComplaintsData passed to Init; PlayerComplaints stays null
 * until Init runs, and each Init call replaces the stored reference.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/PlayerComplaintsSO")]
    public class PlayerComplaintsSO : ScriptableObject
    {
        public PlayerComplaintsData PlayerComplaints { get; private set; }

        public void Init(PlayerComplaintsData playerComplaintsData)
        {
            PlayerComplaints = playerComplaintsData;
        }
    }
}
