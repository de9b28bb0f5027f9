/*
 * Hands the CMS terms data to the static TermsOfService, which needs it before LoadCurrentCMSId,
 * and keeps the same object on this asset.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu]
    public class TermsOfServiceSO : ScriptableObject
    {
        public void Init(TermsOfServiceData tosData)
        {
            TermsOfService.TermsOfServiceData = tosData;
            TermsOfServiceData = tosData;
        }

        public TermsOfServiceData TermsOfServiceData { get; private set; }
    }
}
