using System;
using UnityEngine;
using UnityEngine.Timeline;

//Orange colored track only accepting RectTransforms and DOTween playable assets.

[Serializable]
[TrackColor(1, 0.4f, 0)]
[TrackBindingType(typeof(RectTransform))]
[TrackClipType(typeof(DOTweenUIElementPlayableAsset))]
[TrackClipType(typeof(DOTweenPlayableAsset))]
public class DoTweenTrack : TrackAsset
{
    
}
