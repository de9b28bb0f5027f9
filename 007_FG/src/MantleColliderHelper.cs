/*
 * Pools capsule colliders, parents each one under a given transform, aligns it to a character, and
 * makes every character whose collider shares that parent ignore collisions with all of those
 * colliders. A lazily created singleton hands out MantleColliderHelperData entries. It either
 * reuses a returned entry from the queue or builds a new inactive collider, then calls Setup,
 * records the entry in the per-parent list and sets the ignore pairs. Returning an entry undoes
 * those pairs, reparents the collider under the helper and queues it for reuse.
 */
using System.Collections.Generic;

using UnityEngine;

public sealed class MantleColliderHelperData
{
    public CapsuleCollider Collider { get; private set; }

    public FallGuysCharacterController Character { get; private set; }

    public Transform ParentTransform { get; private set; }

    public Transform ColliderCachedTransform { get; private set; }

    public MantleColliderHelperData(CapsuleCollider collider)
    {
        Collider = collider;

        ColliderCachedTransform = collider.transform;
    }

    /// <summary>
    /// Used on return: the collider moves under the given transform and the owner is dropped, while
    /// the collider and its cached transform are kept for reuse.
    /// </summary>
    public void Clear(Transform newParent)
    {
        Character = null;

        SetParent(newParent);
    }

    private void SetParent(Transform newParent)
    {
        ParentTransform = newParent;

        ColliderCachedTransform.SetParent(ParentTransform);
    }

    public void Setup(Transform parentTransform, FallGuysCharacterController character)
    {
        SetParent(parentTransform);

        Character = character;

        // Snaps the collider to the character's current pose after reparenting, so it starts where
        // the character stands.
        ColliderCachedTransform.SetPositionAndRotation(Character.CachedTransform.position, Character.CachedTransform.rotation);
    }

    public void Dispose()
    {
        Collider = null;
        Character = null;
        ParentTransform = null;
        ColliderCachedTransform = null;
    }
}

public sealed class MantleColliderHelper : MonoBehaviour
{
    /// <summary>
    /// A height of 1.4 with a centre at y 0.7 puts the capsule from y 0 to 1.4 in local space, so
    /// its base sits at the transform's origin; direction 1 is the Y axis.
    /// </summary>
    private const float _colliderHeight = 1.4f;
    private const int _colliderDirection = 1;
    private const float _colliderRadius = 0.6f;

    private readonly Queue<MantleColliderHelperData> _availableCollidersData = new Queue<MantleColliderHelperData>(5);
    /// <summary>
    /// Keyed by parent transform; each list holds the entries currently handed out under that
    /// parent and is the set used to pair up collision ignores.
    /// </summary>
    private readonly Dictionary<Transform, List<MantleColliderHelperData>> _inUseCollidersDataByParent = new Dictionary<Transform, List<MantleColliderHelperData>>();

    private static MantleColliderHelper _instance = null;
    private static readonly Vector3 _colliderCenterPosition = new Vector3(0, 0.7f, 0);

    private const string _colliderDefaultName = "MantleCollider";

    public static MantleColliderHelperData RegisterColliderWithData(FallGuysCharacterController character, Transform parentTransform)
    {
        if (_instance == null)
        {
            _instance = new GameObject("MantleColliderHelper").AddComponent<MantleColliderHelper>();
        }

        return _instance.RegisterColliderWithDataInternal(character, parentTransform);
    }

    public static void UnregisterColliderData(MantleColliderHelperData colliderHelperData)
    {
        // Relies on an instance existing, which only RegisterColliderWithData creates.
        _instance.ReturnColliderInternal(colliderHelperData);
    }

    private MantleColliderHelperData RegisterColliderWithDataInternal(FallGuysCharacterController character, Transform parentTransform)
    {
        MantleColliderHelperData colliderData = null;

        if (_availableCollidersData.Count > 0)
        {
            colliderData = _availableCollidersData.Dequeue();

        }
        else
        {
            CapsuleCollider collider = new GameObject(_colliderDefaultName).AddComponent<CapsuleCollider>();
            collider.gameObject.layer = LayersConsts.NOT_GRABBABLE_INT;

            collider.center = _colliderCenterPosition;
            collider.height = _colliderHeight;
            collider.direction = _colliderDirection;
            collider.radius = _colliderRadius;

            // Created inactive; it is activated only after its ignore pairs are set.
            collider.gameObject.SetActive(false);

            colliderData = new MantleColliderHelperData(collider);
        }

        colliderData.Setup(parentTransform, character);

        SetIgnoreCollisionsWithOtherPlayersOnSameBlock(colliderData, true);

        return colliderData;
    }

    private void SetIgnoreCollisionsWithOtherPlayersOnSameBlock(MantleColliderHelperData helperData, bool ignore)
    {
        if (ignore)
        {
            if (_inUseCollidersDataByParent.TryGetValue(helperData.ParentTransform, out List<MantleColliderHelperData> parentMantleColliders))
            {
                parentMantleColliders.Add(helperData);
                // The new entry is added before this loop, so it is paired with itself as well as
                // with every other entry under the same parent, in both directions.
                foreach (MantleColliderHelperData parentMantleColliderHelperData in parentMantleColliders)
                {
                    helperData.Character.IgnoreCollisions(parentMantleColliderHelperData.Collider, true);
                    parentMantleColliderHelperData.Character.IgnoreCollisions(helperData.Collider, true);
                }
            }
            else
            {
                _inUseCollidersDataByParent.Add(helperData.ParentTransform, new List<MantleColliderHelperData>(5)
                {
                    helperData
                });

                // First entry for this parent: its character only needs to ignore its own
                // collider.
                helperData.Character.IgnoreCollisions(helperData.Collider, true);
            }

            helperData.Collider.gameObject.SetActive(true);
        }
        else
        {
            // Deactivated before the pairs are undone. The entry is still in the list during the
            // loop, so its self-pair is reverted too. The list stays in the dictionary even when
            // it becomes empty.
            helperData.Collider.gameObject.SetActive(false);
            if (_inUseCollidersDataByParent.TryGetValue(helperData.ParentTransform, out List<MantleColliderHelperData> parentMantleColliders))
            {
                foreach (MantleColliderHelperData parentMantleColliderHelperData in parentMantleColliders)
                {
                    helperData.Character.IgnoreCollisions(parentMantleColliderHelperData.Collider, false);
                    parentMantleColliderHelperData.Character.IgnoreCollisions(helperData.Collider, false);
                }
                parentMantleColliders.Remove(helperData);
            }
        }
    }

    private void ReturnColliderInternal(MantleColliderHelperData colliderHelperData)
    {
        SetIgnoreCollisionsWithOtherPlayersOnSameBlock(colliderHelperData, false);
        // Clear runs after the ignores are undone, because the lookup above needs the entry's
        // parent and character.
        colliderHelperData.Clear(this.transform);
        _availableCollidersData.Enqueue(colliderHelperData);
    }

    private void OnDestroy()
    {
        foreach (List<MantleColliderHelperData> parentMantleColliders in _inUseCollidersDataByParent.Values)
        {
            foreach (MantleColliderHelperData parentMantleColliderHelperData in parentMantleColliders)
            {
                parentMantleColliderHelperData.Dispose();
            }
        }
        _inUseCollidersDataByParent.Clear();

        foreach (MantleColliderHelperData helperData in _availableCollidersData)
        {
            helperData.Dispose();
        }
        _availableCollidersData.Clear();

        _instance = null;
    }
}
