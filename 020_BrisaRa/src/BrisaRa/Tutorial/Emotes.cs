/*
 * Serializable set of tutorial emote sprites that is filled in the inspector. Each one defaults to
 * null.
 */
using System;
using UnityEngine;

namespace BrisaRa.Tutorial
{
    [Serializable]
    public class Emotes
    {
        public Sprite happyFace = null;
        public Sprite doneFace = null;
        public Sprite redFace = null;
        public Sprite egg = null;
    }
}
