/*
 * Pairs each serialized event definition with its network handler, and uses the pair's array index
 * as the shared id. Awake writes that index into each handler. Emitters look up the index from a
 * definition and send through the handler found at that index, and on receipt the handler calls
 * ExecuteEvent with its index to run the matching definition.
 */
using System;
using UnityEngine;
using FG.Common.Fraggle;
using FG.Common.LevelEvents.Definitions;
using FG.Common.LevelEvents.Handlers;

namespace FG.Common.LevelEvents
{
    [Serializable]
    public class LevelEvent
    {
        [SerializeField] private LevelEventDefinition _definition;
        [SerializeField] private LevelEventHandler _handler;

        public LevelEventDefinition Definition()
        {
            return _definition;
        }

        public LevelEventHandler Handler()
        {
            return _handler;
        }
    }

    public class LevelEventManager : FGBehaviour
    {
        public static LevelEventManager Instance;

        [SerializeField] private LevelEvent[] _levelEvents;

        protected void Awake()
        {
            // The static Instance always points at the most recently awakened manager and is
            // cleared on destroy.
            Instance = this;

            for (int i = 0; i < _levelEvents.Length; i++)
            {
                // The handler's DefinitionIndex is what routes its incoming events back to this
                // slot.
                _levelEvents[i].Handler().DefinitionIndex = i;
            }
        }

        private void OnDestroy()
        {
            Instance = null;

            for (int i = 0; i < _levelEvents.Length; i++)
            {
                // Definitions are closed when the manager goes away. Null definitions are skipped.
                _levelEvents[i].Definition()?.Close();
            }
        }

        public bool ShouldEmitEvents()
        {
            return GameState.IsGameServer ||
                   //Only emit if we're in the level editor
                   (FraggleCommonManager.HasInstance && FraggleCommonManager.Instance.IsInLevelEditor);
        }

        public int GetEventDefinitionIndex(LevelEventDefinition eventDefinition)
        {
            for (int i = 0; i < _levelEvents.Length; ++i)
            {
                // Matches by reference and returns the first match, or -1 when there is none.
                if (_levelEvents[i].Definition() == eventDefinition)
                {
                    return i;
                }
            }

            return -1;
        }

        public LevelEventHandler GetHandlerAt(int index)
        {
            return index >= 0 && index < _levelEvents.Length ? _levelEvents[index].Handler() : null;
        }

        public void ExecuteEvent(int definitionIndex, LevelEventDefinitionData data)
        {
            // Out-of-range indices, including -1, are ignored silently.
            if (definitionIndex >= 0 && definitionIndex < _levelEvents.Length)
            {
                _levelEvents[definitionIndex].Definition()?.Execute(data);
            }
        }
    }
}
