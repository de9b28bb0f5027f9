/*
 * Holds a list of testbed entries, each tagged with an id and a season and carrying enabled, init
 * and foldout flags; its methods edit that list in bulk.
 */
using System.Collections.Generic;
using System.Linq;
using FG.Common;
using UnityEngine;

namespace Levels.Testbed
{
    [CreateAssetMenu(fileName = "TestbedSO", menuName = "Scriptable Objects/Levels/TestbedSO")]
    public class TestbedSO : ScriptableObject
    {
        public enum SeasonEnum
        {
            Season_1 = 0,
            Season_2 = 1,
            Season_3 = 2,
            Season_4 = 3,
            Season_5 = 4,
            Season_6 = 5,
            Season_7_Symphony_1 = 6,
            Season_8_Symphony_2 = 7,
            Season_9 = 8,
            Season_10 = 9,
            Season_11 = 10,
            Prototyping = 11,
            All = 12,
        }

        public enum TestbedEnum
        {
            NewEntry = 0,
            Wormholes = 1,
            KrakenTentacle = 2,
            MoveableCannons = 3,
            Turkey = 4,
            BoomBlasters = 5,
            Firewall = 6,
            LivesSystem = 7,
            VirusScanner = 8,
        }

        [SerializeField]
        public List<TestbedData> Data = new List<TestbedData>();

        /// <summary>
        /// Season All matches every entry. Disabling also clears Init; enabling leaves Init as it
        /// was.
        /// </summary>
        public void ManageEnabledStateFromSeason(SeasonEnum season, bool enabled)
        { 
            foreach (var item in Data)
            {
                if (item.Season == season || season == SeasonEnum.All)
                {
                    item.Enabled = enabled;
                    if(!enabled)
                    {
                        item.Init = false;
                    }
                }
            }
        }

        public void AddNewEntry()
        {
            // New entries start with the NewEntry id under Prototyping.
            Data.Add(new TestbedData() { ID = TestbedEnum.NewEntry, Season = SeasonEnum.Prototyping});
        }

        public void RemoveEntry(TestbedData testbed)
        {
            Data.Remove(testbed);
        }

        public void HandleNewInitScene(TestbedData testbed)
        {
            // Set this one as the Init 
            foreach (var item in Data)
            {
                // Reference comparison marks only the given entry as Init; passing null or an
                // entry not in the list clears Init on all of them.
                item.Init = item == testbed;
            }
        }

        public void OrderDataBySeason()
        {
            // OrderBy is stable, so entries within one season keep their relative order; the list
            // is replaced with a new one.
            Data = Data.OrderBy(x => (int)x.Season).ToList();
        }
    }

    [System.Serializable]
    public class TestbedData
    {
        public TestbedSO.TestbedEnum ID;
        public TestbedSO.SeasonEnum Season;
        public bool Enabled;
        public bool Init;
        public bool Foldout;
    }
}
