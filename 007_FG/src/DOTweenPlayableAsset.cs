/*
 * A Timeline clip asset whose length comes from its serialized tween data; each playable it
 * creates is built from the template behaviour.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable, CreateAssetMenu]
public class DOTweenPlayableAsset : PlayableAsset, ITimelineClipAsset
{
    [SerializeField]
    private DOTweenPlayable.TweenData _data;
    [SerializeField]
    private DOTweenPlayable template = new DOTweenPlayable();

    public override double duration => _data.Duration;
    public ClipCaps clipCaps => ClipCaps.None;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
    {
        var playable = ScriptPlayable<DOTweenPlayable>.Create(graph, template);
        // Assigned after creation so each playable receives this clip's duration, direction and
        // transition type.
        playable.GetBehaviour().PlayableTweenData = _data;
        return playable;
    }
}
