/*
 * Drives a scoreboard screen: Start tints the screen material with the remaining colour, the
 * Qualified methods switch to the qualified colour and show a count, and the Set methods only
 * change the text. Each message is a localised string keyed by solo or squad mode, with the count
 * passed as a string argument.
 */
using FG.Common;
using TMPro;
using UnityEngine;

namespace Levels
{
    public class JumbotronManager : MonoBehaviour
    {
        [SerializeField, DefaultToFirstInstance(typeof(LocalisedStrings))] 
        LocalisedStrings _localisedStrings = default;

        [SerializeField] Renderer _screenMat;

        [SerializeField] Color _colorRemain;
        [SerializeField] Color _colorQualified;

        [SerializeField] TextMeshPro _qualificationInfo;

        private void Start()
        {
            // Renderer.material gives this renderer its own material instance, so the tint does
            // not change other renderers sharing the asset.
            _screenMat.material.SetColor("_Color", _colorRemain);
        }

        public void Qualified(int count)
        {
            _screenMat.material.SetColor("_Color", _colorQualified);
            TextMeshProUtils.ChangeText(_qualificationInfo, _localisedStrings.GetString("qualified_screen_qualified", count.ToString()));
        }

        public void QualifiedSquads(int count)
        {
            _screenMat.material.SetColor("_Color", _colorQualified);
            TextMeshProUtils.ChangeText(_qualificationInfo, _localisedStrings.GetString("qualified_screen_qualified_squads", count.ToString()));
        }

        /// <summary>
        /// Leaves the colour alone, so after Qualified the screen stays in the qualified colour.
        /// </summary>
        public void SetCount(int count)
        {
            TextMeshProUtils.ChangeText(_qualificationInfo, _localisedStrings.GetString("qualified_screen_remain", count.ToString()));
        }

        public void SetSquadCount(int count)
        {
            TextMeshProUtils.ChangeText(_qualificationInfo, _localisedStrings.GetString("qualified_screen_remain_squads", count.ToString()));
        }
    }
}
