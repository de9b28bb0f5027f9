// Stand-in for Spine's engine integration: the UI skeleton graphic and animation reference assets.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class AnimationReferenceAsset : ScriptableObject
    {
    }

    public partial class SkeletonGraphic : MaskableGraphic
    {
        public string startingAnimation;
        public bool startingLoop;

        public AnimationState AnimationState { get; } = new AnimationState();

        public Skeleton Skeleton { get; } = new Skeleton();
    }
}
