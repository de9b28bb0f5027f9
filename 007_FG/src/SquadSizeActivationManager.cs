/*
 * Switches the listed objects on or off to match the squad size of the round.
 */
using System.Collections.Generic;
using FG.Common;
using UnityEngine;

public class SquadSizeActivationManager : FGBehaviour
{
    [System.Serializable]
    public class ToggleData
    {
        public List<GameObject> GameObjects;
        public bool Solo;
        public bool Duos;
        public bool Trios;
        public bool Quads;
    }

    [SerializeField]
    private List<ToggleData> _toggles;

    public void Init(int squadSize)
    {
        foreach (var toggle in _toggles)
        {
            foreach (var go in toggle.GameObjects)
            {
                // Sizes outside 1 to 4, such as 0 or 5, match no flag and so deactivate every
                // listed object.
                bool isActive = (toggle.Solo && squadSize == 1) ||
                                (toggle.Duos && squadSize == 2) ||
                                (toggle.Trios && squadSize == 3) ||
                                (toggle.Quads && squadSize == 4);

                go.SetActive(isActive);
            }
        }
    }
}
