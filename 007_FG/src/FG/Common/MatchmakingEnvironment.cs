/*
 * Matchmaking environments with explicit values 0 to 14, so stored numbers keep their meaning if
 * members are reordered.
 */
using System;

namespace FG.Common
{
    [Serializable]
    public enum MatchmakingEnvironment
    {
        Dev = 0,
        QA = 1,
        ExternalQA = 2,
        ClosedBeta = 3,
        China = 4,

        Unstable = 5,

        CompatQA = 6,
        ComplianceQA = 7,
        LoadTesting = 8,

        Mobile = 9,
        OpenBeta = 10,
        Staging = 11,
        Production = 12,
        MobileQA = 13,
        Porting = 14,

        /// <summary>
        /// Prod shares 12 with Production, so formatting 12 may give either name.
        /// </summary>
        Prod = Production,
    }
}
