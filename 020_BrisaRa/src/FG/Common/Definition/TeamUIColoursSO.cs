/*
 * Asset holding an editable list of team colours, created from the Scriptable Objects asset menu.
 */
using System.Collections.Generic;
using UnityEngine;
namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "Scriptable Objects/TeamUIColoursSO")]
    public class TeamUIColoursSO : ScriptableObject
    {
        public List<Color> TeamColours;
    }
}
