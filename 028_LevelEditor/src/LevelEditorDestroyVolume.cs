using UnityEngine;
using Events;

/// <summary>
/// Tells listeners that a placed object hit a destroy volume, even when that object is not
/// activated.
/// </summary>
public class LEPOContactWithDestroyVolumeEvent : IEvent
{
    public LevelEditorPlaceableObject LEPO { get; private set; }

    public LEPOContactWithDestroyVolumeEvent(LevelEditorPlaceableObject lepo)
    {
        LEPO = lepo;
    }
}

/// <summary>
/// Removes whatever enters its trigger, except players and objects that are currently selected or
/// being edited.
/// </summary>
public class LevelEditorDestroyVolume : MonoBehaviour
{
    [SerializeField]
    private Collider _destroyVolume;

    private void Start()
    {
        // Without a trigger collider OnTriggerEnter would never fire, so the object disables
        // itself to make the setup fault obvious.
        if(_destroyVolume == null)
        {
            MIVAREX.Utility.GDbg.DebugLogError($"LevelEditorDestroyVolume ({name}) had no associated collision volume - disabling GameObject", this);
            gameObject.SetActive(false);
            return;
        }

        if(!_destroyVolume.isTrigger)
        {
            MIVAREX.Utility.GDbg.DebugLogError($"LevelEditorDestroyVolume ({name}) collision volume is not marked as a trigger - disabling GameObject", this);
            gameObject.SetActive(false);
            return;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            MIVAREX.Utility.GDbg.DebugLogError($"Player has hit the destroy volume - this shouldn't happen.");
            return;
        }

        // Early out if the object has the selection layer, the destroy would have been handled elsewhere
        if (other.gameObject.layer == LevelEditorPlaceableObject.SelectionLayer)
        {
            return;
        }

        // The lookup uses the root because the collider may belong to a child of the placed
        // object.
        LevelEditorPlaceableObject otherLEPO = other.transform.root.gameObject.GetComponent<LevelEditorPlaceableObject>();
        if(otherLEPO != null)
        {            
            LevelEditorMovableObject otherActiveObject = otherLEPO.GetComponentInChildren<LevelEditorMovableObject>();
            if( Albenia.Framework.Helpers.IsNotNull(otherActiveObject) )
            {
                // Raise an event so that LiveOpsChallengeManager can listen in on the event - this is important for Hamsterball balls that are not activated
                // That way we can prevent balls from activating but still get the effect of it 
                Broadcaster.Instance.Broadcast(new LEPOContactWithDestroyVolumeEvent(otherLEPO));
                // An active movable object is only ended, not destroyed, so it can still be reset
                // later.
                otherActiveObject.EndActiveObject();
            }
            else
            {
                // Check if we're in edit mode object
                BrisaRa.LevelEditorStateReticleBase reticle = FG.Common.LevelEditorManager.Instance.GetReticleBase();
                if (Albenia.Framework.Helpers.IsNotNull(reticle)
                    && (reticle.MultiSelect.ContainsInSelection(otherLEPO)
                    || reticle.MultiSelect.ContainsInSelection(otherLEPO.ParentObject)
                    || reticle.GetCurrentDrawable() == otherLEPO))
                {                
                    return;
                }

                // Else not active in level editor, destroy the object            
                FG.Common.LevelEditorManager.Instance.UnregisterObject(otherLEPO);
                otherLEPO.OnPreDestroy();
                Albenia.Framework.Helpers.SafeDestroy(otherLEPO.gameObject);
            }
        }
        else
        {
            LevelEditorDestroyVolumeTarget volumeTarget = other.gameObject.GetComponent<LevelEditorDestroyVolumeTarget>();
            GameObject objectToDestroy = null;
            if (Albenia.Framework.Helpers.IsNull(volumeTarget))
            {
                // With no target marker, the whole root hierarchy is destroyed.
                objectToDestroy = other.transform.root.gameObject;
            }
            else if(Albenia.Framework.Helpers.IsNotNull(volumeTarget.TransformToDelete))
            {
                objectToDestroy = volumeTarget.TransformToDelete.gameObject;
            }
            else
            {
                objectToDestroy = volumeTarget.gameObject;
            }

            // Is not a level editor object - destroy it
            Albenia.Framework.Helpers.SafeDestroy(objectToDestroy);
        }
    }
}
