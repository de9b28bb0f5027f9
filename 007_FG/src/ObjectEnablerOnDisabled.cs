/*
 * Reactivates a configurable list of GameObjects whenever this component is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectEnablerOnDisabled : MonoBehaviour
{
    [SerializeField]
    List<GameObject> _objectsToEnableOnDisabled = new List<GameObject>();

    public void AddObjectToEnableOnDisabled(GameObject gameobject)
    {
        _objectsToEnableOnDisabled.Add(gameobject);
    }

    public void ClearObjectsToEnableOnDisabled()
    {
        _objectsToEnableOnDisabled.Clear();
    }

    void OnDisable()
    {
        foreach (var o in _objectsToEnableOnDisabled)
        {
            // Destroyed entries compare equal to null through Unity's overloaded equality and are
            // skipped.
            if (o != null)
            {
                o.SetActive(true);
            }
        }
    }
}
