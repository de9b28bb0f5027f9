/*
 * Pairs a complaint category's name string with its Unity GameObject.
 */
using UnityEngine;

namespace BrisaRa.UI
{
    public struct PlayerReportComplaintCategoryData
    {
        public string NameString;
        public GameObject ComplaintGO;
    }
}
