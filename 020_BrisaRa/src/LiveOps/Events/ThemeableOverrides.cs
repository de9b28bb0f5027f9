/*
 * Swaps renderer materials to match the theme of the currently selected show. On Awake the base
 * component reads the selected show's ThemeableOverride schema from the global game state client,
 * using null when there is no client instance or no selected show, and passes it to the subclass's
 * TryApplyTheme. The renderer-material subclass walks its serialized data sets and, for every set
 * whose name equals the theme Id, assigns each pair's material to its renderer.
 */
using FG.Common;
using FG.Common.CMS;
using Rennelor.Tools.ParsingUtils;
using System;
using UnityEngine;
using MIVAREX.Utility;
using BrisaRa;

namespace LiveOps.Events
{
    public abstract class ThemeableOverride : FGBehaviour
    {
        public void Awake()
        {
            ThemeableOverrideSchema show;
            // HasInstance is checked first, so reading Instance is skipped when no game state
            // client exists.
            if (Singleton<GlobalGameStateClient>.HasInstance == false)
            {
                show = null;
            }
            else
            {
                show = null != Singleton<GlobalGameStateClient>.Instance.SelectedShow ? Singleton<GlobalGameStateClient>.Instance.SelectedShow.ThemeableOverride : null;
            }
               
            
            // This runs once per Awake and may pass null, so every override has to accept a null
            // theme.
            TryApplyTheme(show);
        }

        protected abstract void TryApplyTheme(ThemeableOverrideSchema themr);
    }

    [Serializable]
    public class ThemeableOverrideRendererMaterialPair
    {
        public Renderer _renderer;
        public Material _material;
    }

    [Serializable]
    public class ThemeableOverrideRendererMaterialData
    {
        public string _name;
        public ThemeableOverrideRendererMaterialPair[] _themablePairs;
    }

    public class ThemeableOverrideRendererMaterial : ThemeableOverride
    {
        [SerializeField]
        public ThemeableOverrideRendererMaterialData[] _data;

        protected override void TryApplyTheme(ThemeableOverrideSchema theme)
        {
            if (null != theme && null != _data)
            {
                var count = _data.Length;

                for (var i = 0; i < count; ++i)
                {
                    var data = _data[i];

                    // string.Equals compares ordinally and case-sensitively; a null theme Id
                    // matches only a null name, and every matching set is applied in array order,
                    // so a later set wins for a renderer listed twice.
                    if (null != data && null != data._themablePairs && string.Equals(data._name, theme.Id))
                    {
                        var pairCount = data._themablePairs.Length;

                        for (var pairIdx = 0; pairIdx < pairCount; ++pairIdx)
                        {
                            var pair = data._themablePairs[pairIdx];

                            if (null != pair && null != pair._renderer && null != pair._material)
                            {
                                pair._renderer.material = pair._material;
                            }
                        }
                    }
                }
            }
        }
    }
}
