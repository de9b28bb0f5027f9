/*
 * At Awake, if no EventSystem is found, creates one with a StandaloneInputModule and forces that
 * module active so UI input is handled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemChecker : MonoBehaviour
{
    private void Awake()
    {
        if (!FindObjectOfType<EventSystem>())
        {
            GameObject eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();

            StandaloneInputModule inputModule = eventSystem.AddComponent<StandaloneInputModule>();
            inputModule.forceModuleActive = true;
        }
    }
}
