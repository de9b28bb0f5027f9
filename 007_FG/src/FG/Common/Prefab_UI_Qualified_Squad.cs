/*
 * Holds a squad's qualification points text for binding: Init formats the given score into a
 * localised banner string and stores it in Score.
 */
using Rennelor.Tools.MVVM;
using UnityEngine;

namespace FG.Common
{
    public class Prefab_UI_Qualified_Squad : ViewModel
    {
        [SerializeField, DefaultToFirstInstance(typeof(LocalisedStrings))]
        private LocalisedStrings _localisedStrings;

        public string Score { get; private set; }

        public void Init(string score)
        {
            Score = _localisedStrings
                .GetString("squads_qualified_for_now_banner_points", score);
        }
    }
}
