/*
 * Singleton holding a settable static maximum capacity, 60 by default; its OnDestroy override is
 * empty and does not call the base.
 */
using MIVAREX.Utility;
using UnityEngine;

public class LevelEditorSharedLogic : Singleton<LevelEditorSharedLogic>
{
    private static int _maxCapacity = 60;

    public static int MaxCapacity
    {
        get
        {
            return _maxCapacity;
        }
        set
        {
            _maxCapacity = value;
        }
    }

    protected override void OnDestroy()
    {}
}
