/*
 * Base for level events stored as assets. A subclass runs Execute with its own data subclass, can
 * override Close to release shared state, and can override DrawGizmoPreview for editor previews.
 */
using UnityEngine;

namespace FG.Common.LevelEvents.Definitions
{
    public abstract class LevelEventDefinition : ScriptableObject
    {
        /// <summary>
        /// Prefix for the asset creation menus of every event subclass.
        /// </summary>
        public const string MenuPath = "Fall Guys/Levels/Events/";

        public abstract void Execute(LevelEventDefinitionData data);

        public virtual void Close()
        {
            //Just to be overriden
        }

        public virtual void DrawGizmoPreview(Transform transform)
        {
            //Just to be overriden
        }
    }

    public abstract class LevelEventDefinitionData
    {
    }
}
