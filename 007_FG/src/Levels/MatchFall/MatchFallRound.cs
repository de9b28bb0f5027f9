/*
 * Holds one round's settings as an asset and, given a seeded FGRandom, builds the per-tile image
 * list and picks the correct image. The generated list and answer live in private unserialised
 * fields, so they exist only after GenerateRandomTileImages has run.
 */
using System;
using System.Collections.Generic;
using Events;
using FG.Common;
using static FG.Common.CommonEvents;
using UnityEngine;
using UnityEngine.UI;

namespace Levels.MatchFall
{
    [Serializable]
    [CreateAssetMenu(fileName = "MatchFallRound", menuName = "Fall Guys/Levels/Match Fall/Match Fall Round",
        order = 1)]
    public class MatchFallRound : ScriptableObject
    {
        [Range(2, 6)]
        public int NumberOfDifferentChoices = 2;

        [Range(1, 3)]
        public int RevealPhaseSplits = 2;
        [Range(1, 3)]
        public int RevealPhaseCycles = 2;
        
        public bool RandomiseTilesPerCycle = false;

        public TextureUVImageData[] TileImages;

        public int TilesRevealedDuration;
        public int CorrectAnswerRevealDelay;
        public int LockInAnswerTime;
        
        private List<int> _tileSpriteIndices;
        public List<int> TileSpriteIndices => _tileSpriteIndices;
        private int _correctAnswerIndex;
        public int CorrectAnswerIndex
        {
            get => _correctAnswerIndex;
            set { _correctAnswerIndex = value; }
        }

        public void GenerateRandomTileImages(int numTiles, FGRandom rand)
        {
            // One value drawn from rand seeds the pick of NumberOfDifferentChoices distinct image
            // indices between 0 and TileImages.Length - 1, so TileImages needs at least that many
            // entries.
            var correctIndices =
                RandomUtils.GetRandomUniqueIntsInRange(NumberOfDifferentChoices, 0, TileImages.Length - 1, (uint)(rand.value*UInt32.MaxValue));
            _tileSpriteIndices = new List<int>();
            var i = 0;
            // Cycles through the picks so each appears evenly: picks 4,1,7 over 8 tiles give
            // 4,1,7,4,1,7,4,1 before the shuffle.
            while(_tileSpriteIndices.Count < numTiles)
            {
                _tileSpriteIndices.Add(correctIndices[i++ % NumberOfDifferentChoices]);
            }    
            rand.Shuffle(_tileSpriteIndices);

            // The answer is read from a randomly chosen tile slot, so it is one of the images
            // actually placed on the floor.
            CorrectAnswerIndex = _tileSpriteIndices[rand.Range(0, _tileSpriteIndices.Count)];
        }
    }
}
