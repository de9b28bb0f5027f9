namespace LevelEditor.Runtime.ScriptableObjects.ColourSwitcher
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// The swatch of colour materials an object can be switched between, and which of them it wears now.
    /// </summary>
    public class LevelEditorColourSwitcherSwatchInfo
    {
        public List<Material> Materials = new List<Material>();
        public int SwatchIndex;
    }
}
