/*
 * Pairs a complaint's name and description strings with its Unity GameObject.
 */
using UnityEngine;

namespace BrisaRa.UI
{
    public struct PlayerReportComplaintData
    {
        public string NameString;
        public string DescriptionString;
        public GameObject ComplaintGO;
    }
}
