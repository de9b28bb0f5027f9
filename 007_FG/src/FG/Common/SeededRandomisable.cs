/*
 * Abstract base for behaviours that randomise from a supplied FGRandom and return a string.
 */
using MIVAREX.Utility;
using System;
using UnityEngine;

namespace FG.Common
{
    [Serializable]
    public abstract class SeededRandomisable : FGBehaviour
    {
        public abstract string HandleRandomisation(FGRandom rand);
    }
}
