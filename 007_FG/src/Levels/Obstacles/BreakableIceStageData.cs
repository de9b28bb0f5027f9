using System;
using FG.Common;
using UnityEngine;

namespace Levels.Obstacles
{
    /// <summary>
    /// The look and sound of one crack stage of a breakable ice tile.
    /// </summary>
    [Serializable]
    public class BreakableIceStageData
    {
        public Mesh[] tileMeshes;
        public Texture normalTexture;
        public float rimPower;
        public string crackAudioKey;
        public ParticleSystemPool crackVFXPool;
    }
}
