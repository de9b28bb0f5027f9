namespace Albenia.Framework.ScriptableObjects.GameEvent
{
    using UnityEngine;
    using UnityEngine.Events;

    /// <summary>
    /// Listens to game event assets while enabled; the response set up on the component runs each
    /// time one of them is raised.
    /// </summary>
    public class ScriptableObjectGameEventListener : MonoBehaviour
    {
        [SerializeField] private ScriptableObjectGameEvent[] _gameEvents = new ScriptableObjectGameEvent[0];
        [SerializeField] private UnityEvent _response = new UnityEvent();

        protected virtual void OnEnable()
        {
            foreach (ScriptableObjectGameEvent gameEvent in _gameEvents)
            {
                if (gameEvent != null)
                {
                    gameEvent.RegisterListener(this);
                }
            }
        }

        protected virtual void OnDisable()
        {
            foreach (ScriptableObjectGameEvent gameEvent in _gameEvents)
            {
                if (gameEvent != null)
                {
                    gameEvent.UnregisterListener(this);
                }
            }
        }

        public virtual void OnEventRaised(ScriptableObjectGameEvent gameEvent)
        {
            _response.Invoke();
        }
    }
}
