/*
 * Waits until the end of the first frame after Start, then activates the assigned object.
 */
using System.Collections;
using UnityEngine;

public class EnableAfterOneFrame : MonoBehaviour
{
    [SerializeField] private GameObject _objectToEnable;
    
    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        _objectToEnable.SetActive(true);
    }
}
