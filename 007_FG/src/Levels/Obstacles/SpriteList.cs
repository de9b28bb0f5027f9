using System.Collections.Generic;
using UnityEngine;

namespace Levels.Obstacles
{
    /// <summary>
    /// An ordered list of sprites kept as an asset, e.g. the item images a dispenser screen shows.
    /// </summary>
    [CreateAssetMenu(fileName = "SpriteList", menuName = "Scriptable Objects/Levels/Sprite List")]
    public class SpriteList : ScriptableObject
    {
        public List<Sprite> sprites = new List<Sprite>();
    }
}
