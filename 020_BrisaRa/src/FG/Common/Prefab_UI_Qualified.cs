/*
 * Reuses the round-ended message box unchanged under its own type name.
 */
using UnityEngine;

namespace FG.Common
{
    public class Prefab_UI_Qualified : Prefab_UI_Round_Ended
    {

    }
}
