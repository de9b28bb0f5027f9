/*
 * Removes itself outside the level editor; inside it, Start finds the spawn-basket responder in
 * the parents and subscribes to its reset event. OnEnable and OnDisable then add and remove that
 * subscription, with _bSubscribed preventing double adds. When the event fires, the ball returns
 * to primed only if it is active and still subscribed.
 */
using FG.Common;
using FG.Common.Fraggle;
using Levels.Obstacles;
using MIVAREX.Utility;
using UnityEngine;

[RequireComponent(typeof(COMMON_BlastBall))]
public class LevelEditorCommonBlastBall : MonoBehaviour
{
    private static bool IsInLevelEditor => Singleton<FraggleCommonManager>.HasInstance && Singleton<FraggleCommonManager>.Instance.IsInLevelEditor;
    private LevelEditorCommonSpawnBasketResponder _basketResponder;
    private COMMON_BlastBall _blastBall;
    private bool _bSubscribed;

    private void Start()
    {
        _blastBall = GetComponent<COMMON_BlastBall>();

        if (!IsInLevelEditor)
        {
            Destroy(this);
        }
        else
        {
            _basketResponder = GetComponentInParent<LevelEditorCommonSpawnBasketResponder>();
            GDbg.assert(_basketResponder != null, 
                $"[{nameof(LevelEditorCommonBlastBall)}] Could not find {(nameof(LevelEditorCommonSpawnBasketResponder))}. You may be using LevelEditor Blast Ball in legacy level.");
            _basketResponder.OnResetActiveObject += TryResetToPrimed;
            _bSubscribed = true;
        }
    }

    private void OnEnable()
    {
        // On first activation OnEnable runs before Start, so _basketResponder is still null here
        // and Start does the first subscription; this path covers later re-enables.
        if (IsInLevelEditor && !_bSubscribed && _basketResponder)
        {
            _basketResponder.OnResetActiveObject += TryResetToPrimed;
            _bSubscribed = true;
        }
    }

    private void OnDisable()
    {
        if (IsInLevelEditor && _bSubscribed && _basketResponder)
        {
            _basketResponder.OnResetActiveObject -= TryResetToPrimed;
            _bSubscribed = false;
        }
    }

    private void TryResetToPrimed()
    {
        if (gameObject.activeSelf && _bSubscribed)
        {
            _blastBall.ResetToPrimed();
        }
    }
}
