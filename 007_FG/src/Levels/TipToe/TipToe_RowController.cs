using System.Collections.Generic;
using UnityEngine;

namespace Levels.TipToe
{
    public class TipToe_RowController : MonoBehaviour
    {
        [SerializeField]
        private TipToe_Platform[] _platforms;

        public TipToe_Platform this[int index] => _platforms[index];
        public int PlatformCount => _platforms.Length;

        /// <summary>
        /// Lists every tile made real. SetRealPlatforms adds to it without clearing, so calling it
        /// twice adds duplicates.
        /// </summary>
        private List<TipToe_Platform> _realPlatforms = new List<TipToe_Platform>();
        private List<TipToe_Platform> _availablePlatforms = new List<TipToe_Platform>();
        
        /// <summary>
        /// Sets the platform at the indexes supplied to be a real platform.  All other platforms will remain as fake.
        /// </summary>
        /// <param name="indexes">The indices of the new real platforms</param>
        public void SetRealPlatforms(List<int> indexes, bool lightUpPath)
        {
            foreach (int index in indexes)
            {
                _platforms[index].MakePlatformReal(lightUpPath);
                _realPlatforms.Add(_platforms[index]);
            }
        }

        /// <summary>
        /// Returns one of the available platforms in this row at random.  The returned platform will be one that has not
        /// been triggered.
        /// </summary>
        /// <returns>A random available platform</returns>
        public TipToe_Platform GetRandomAvailableTile(out int columnIndex)
        {
            // If every tile has been triggered, the array is empty and indexing it throws.
            TipToe_Platform[] availablePlatforms = System.Array.FindAll(_platforms, platform => !platform.IsTriggered);
            int randomIndex = Random.Range(0, availablePlatforms.Length);
            TipToe_Platform randomPlatform = availablePlatforms[randomIndex];
            // Returns the tile's column in the full row, not its position in the filtered array.
            columnIndex = System.Array.IndexOf(_platforms, randomPlatform);
            return randomPlatform;
        }

        /// <summary>
        /// Returns whether any of the row's platforms are revealed.
        /// </summary>
        public bool HasRevealedPlatform()
        {
            return _realPlatforms.Exists(platform => platform.IsRevealed);
        }

        public void ShakeRandomFakePlatform()
        {
            // The buffer is reused to avoid allocating on every shake.
            _availablePlatforms.Clear();
            foreach (var platform in _platforms)
            {
                if (platform.IsFakePlatform && !platform.IsTriggered && !platform.IsShaking) _availablePlatforms.Add(platform);
            }

            if (_availablePlatforms.Count == 0) return;
            var randomIndex = Random.Range(0, _availablePlatforms.Count);
            
            _availablePlatforms[randomIndex].RaiseShakeNetworkAction();
        }
    }
}
