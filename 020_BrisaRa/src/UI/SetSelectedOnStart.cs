/*
 * Selects its own GameObject in Start, if an EventSystem exists; the class is marked obsolete.
 */
using UnityEngine;
using UnityEngine.EventSystems;
#pragma warning disable

namespace UI
{
    [System.Obsolete("Functionality expanded upon in AutoSelected")]
    public class SetSelectedOnStart : MonoBehaviour
    {
        private void Start()
        {
            EventSystem.current?.SetSelectedGameObject(gameObject);
        }
    }
}
