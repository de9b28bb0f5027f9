/*
 * Holds a serialized sprite array on a GameObject; SetSprites replaces the array reference and
 * GetSprites returns that same reference, so callers share one array.
 */
using UnityEngine;
namespace MIVAREX.Utility
{
    public class Prefab_SpriteSheet_Holder : MonoBehaviour
    {
        [SerializeField]
        private Sprite[] _Sprites;
        public void SetSprites( Sprite[] theSprites )
        {
            _Sprites = theSprites;
        }
        public  Sprite[] GetSprites()
        {
            return _Sprites;
        }
        // Use this for initialization
        void Start()
        {
            GDbg.assert( false);
        }

        // Update is called once per frame
        void Update()
        {
            GDbg.assert( false);
        }
    }
}
