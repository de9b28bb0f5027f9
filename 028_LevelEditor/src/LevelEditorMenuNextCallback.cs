/*
 * Button callback that broadcasts an empty event when the next button is pressed.
 */
using Events;
using UnityEngine;

public class LevelEditorMenuNextCallback : MonoBehaviour
{
    public void OnNextButton()
    {
        Broadcaster.Instance.Broadcast(new LevelEditorMenuNextEvent());
    }
}

public class LevelEditorMenuNextEvent : IEvent
{
}
