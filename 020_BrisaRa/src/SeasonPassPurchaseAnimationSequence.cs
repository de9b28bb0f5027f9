/*
 * Each time the object is enabled, plays the Spine appear animation once on track 0, then after a
 * fixed 2.9 seconds swaps in the looping animation. Disabling stops the pending swap, so
 * re-enabling always restarts from appear.
 */
using System.Collections;
using Rennelor.Tools.Utils;
using Spine.Unity;
using UnityEngine;

public class SeasonPassPurchaseAnimationSequence : MonoBehaviour
{
    public Spine.Unity.AnimationReferenceAsset appear;
    public Spine.Unity.AnimationReferenceAsset loop;

    private SkeletonGraphic skeletonAnimation;

    void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonGraphic>();
    }

    private void OnEnable()
    {
        skeletonAnimation.AnimationState.SetAnimation(0, appear, false);
        StartCoroutine(StartLoop());
    }

    IEnumerator StartLoop()
    {
        yield return CoroutineUtils.WaitForSeconds.Get(2.9f);
        skeletonAnimation.AnimationState.SetAnimation(0, loop, true);
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
