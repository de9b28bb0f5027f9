using System;

/// <summary>
/// The DOTween clip for a UI element on a DoTweenTrack: the track binds a RectTransform, and the clip slides it in
/// or out across its canvas edge as a DOTweenPlayableAsset does.
/// </summary>
[Serializable]
public class DOTweenUIElementPlayableAsset : DOTweenPlayableAsset
{
}
