/*
 * Deterministic random generator built on LCGRandom. Each Create overload hashes its input with a
 * multiply-add, XORs in sharedSeed and seeds a new generator, so the same inputs give the same
 * sequence. Range, value and Shuffle all draw from GenerateUniformFloat.
 */
using FG.Common.Network;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    public struct FGRandom
    {
        private LCGRandom _generator;

        public static FGRandom Create(MIVAREXNetID netID, int sharedSeed = 0)
        {
            int intHash = netID.GetHashCode();
            // The product is computed in 64-bit; the cast truncates it to int before the modulo,
            // so the seed can be negative.
            int randomSeedBase = (int) (intHash * 27644437L + 7919L) % int.MaxValue;
            randomSeedBase ^= sharedSeed;
            return new FGRandom { _generator = new LCGRandom(randomSeedBase) };
        }

        public static FGRandom Create(IUniqueSceneIdComponent uniqueSceneIdComponent, int sharedSeed = 0)
        {
            uint intHash = (uint) uniqueSceneIdComponent.UniqueId;
            // Casting UniqueId to uint keeps the arithmetic in unsigned 64-bit.
            int randomSeedBase = (int) (intHash * 16769023UL + 16127UL) % int.MaxValue;
            randomSeedBase ^= sharedSeed;
            return new FGRandom { _generator = new LCGRandom(randomSeedBase) };
        }  
        
        public static FGRandom Create(uint arbitraryUint, int sharedSeed = 0)
        {
            int randomSeedBase = (int) (arbitraryUint * 10619863UL + 10501UL) % int.MaxValue;
            randomSeedBase ^= sharedSeed;
            return new FGRandom { _generator = new LCGRandom(randomSeedBase) };
        }

        public float value => GenerateUniformFloat();

        /// <summary>
        /// max is exclusive, and min == max throws; for example, min 2, max 5 and a draw of 0.5
        /// give 2 + floor(1.5) = 3.
        /// </summary>
        public int Range(int min, int max)
        {
            var range = max - min;
            if (range < 1)
            {
                throw new System.ArgumentException("Range values provided were invalid");
            }
            int value;
            do
            {
                value = min + (int) System.Math.Floor(GenerateUniformFloat() * range);    
            }
            while (value == max);
            GDbg.assert(value >= min && value < max);
            return value;
        }

        /// <summary>
        /// Both ends are inclusive; the order of min and max is not checked.
        /// </summary>
        public float Range(float min, float max)
        {
            var range = max - min;
            var value = min + GenerateUniformFloat() * range;
            GDbg.assert(value >= min && value <= max);
            return value;
        }

        /// <summary>
        /// Shuffles the order of elements in the list deterministically with the current seed
        /// </summary>
        public void Shuffle<T>(System.Collections.Generic.IList<T> list)
        {
            // Walks n down from the end, swapping slot n with an index drawn from the whole list;
            // lists of zero or one element are left as they are.
            int n = list.Count;
            while (n > 1)
            {
                n--;
                int randomIndex = Range(0, list.Count);
                T value = list[randomIndex];
                list[randomIndex] = list[n];
                list[n] = value;
            }
        }

        private float GenerateUniformFloat()
        {
            var value = (float) _generator.Next();
            // Dividing by the generator's maximum maps the output into the range 0 to 1.
            value /= LCGRandom.MaxValue;
            GDbg.assert(value >= 0f && value <= 1f);
            return value;
        }
    }
}
