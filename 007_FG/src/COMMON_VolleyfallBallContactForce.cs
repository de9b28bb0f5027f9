/*
 * A contact force for a volleyball-style ball that scales its forward push on a player by how many
 * times in a row the same group entity has touched it. The entity is looked up from the player's
 * net ID. Each repeat hit moves to the next entry of _forwardForcesOnConsecutiveHits before the
 * base class applies the reaction.
 */
using System.Collections.Generic;
using FG.Common;
using static FG.Common.VsGroup;
using UnityEngine;

public class COMMON_VolleyfallBallContactForce : COMMON_ContactForce
{
    public EntityVsGroupManager EntityVsGroupManager;

    [SerializeField] private List<float> _forwardForcesOnConsecutiveHits;

    private int _lastEntityCollisionId;
    private int _consecutiveBounces;

    protected override void Awake()
    {
        base.Awake();

        _collisionType = CollisionType.FallGuy;
        _applyForwardFallGuyForce = true;

        ResetLastEntity();
    }

    public void ResetLastEntity()
    {
        // The value -1 stands for no previous entity, so the next touch starts a fresh streak.
        _lastEntityCollisionId = -1;
        _consecutiveBounces = 0;
    }

    protected override void DoCollisionReaction(FallGuysCharacterController fgcc)
    {
        if (EntityVsGroupManager.TryGetEntityFromPlayerNetId(fgcc.NetObject.NetID, out Entity entity))
        {
            if (_forwardForcesOnConsecutiveHits.IsNullOrEmpty() == false)
            {
                if (entity.Id != _lastEntityCollisionId)
                {
                    _lastEntityCollisionId = entity.Id;
                    _consecutiveBounces = 0;
                }
                else
                {
                    _consecutiveBounces++;
                }

                // The index stops at the last entry. With three forces, the first touch uses index
                // 0, and the third and any later touches by the same entity use index 2.
                var forceIndex = Mathf.Min(_forwardForcesOnConsecutiveHits.Count - 1, _consecutiveBounces);
                _fallGuyForwardForce = _forwardForcesOnConsecutiveHits[forceIndex];
            }
        }

        base.DoCollisionReaction(fgcc);
    }
}
