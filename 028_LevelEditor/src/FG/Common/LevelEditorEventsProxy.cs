/*
 * Declares the level-editor event types sent through the Events broadcaster. Every type but one
 * carries no data, so a listener learns only that the named change happened and must read the
 * current state from elsewhere. The one exception carries the world-space UI element now in the
 * reticle.
 */
using Events;

namespace FG.Common
{
    public class OnTotalBuildPointsChanged : IEvent
    {
    }

    public class OnUsedBuildPointsChanged : IEvent
    {
    }

    public class OnPreviewBuildPointsChanged : IEvent
    {
    }

    public class OnCarouselObjectChanged : IEvent
    {
    }

    public class OnHighlightBuildPointsChanged : IEvent
    {
    }

    public class OnHighlightObjectChanged : IEvent
    {
    }

    public class OnMultiSelectionChanged : IEvent
    {
    }

    public class OnReticleModeChanged : IEvent
    {
    }

    public class OnSelectedObjectUpdated : IEvent
    {
    }

    public class OnReticleSubModeChanged : IEvent
    {
    }

    public class OnParameterMenuContextChanged : IEvent
    {
    }

    public class OnWorldSpaceUIInReticleChanged : IEvent
    {
        public LevelEditorWorldSpaceUI LevelEditorWorldSpaceUI;

        /// <summary>
        /// Stores the reference unchanged; nothing here rejects null, so listeners should allow for
        /// a null field.
        /// </summary>
        public OnWorldSpaceUIInReticleChanged(LevelEditorWorldSpaceUI levelEditorWorldSpaceUI)
        {
            LevelEditorWorldSpaceUI = levelEditorWorldSpaceUI;
        }
    }

    public class OnDrawableShowObjectInfoChanged : IEvent
    {
    }

    public class OnFinishLinePlaced : IEvent
    {
    }

    public class OnFinishLineRemoved : IEvent
    {
    }

    public class OnStartLinePlaced : IEvent
    {
    }

    public class OnStartLineRemoved : IEvent
    {
    }

    public class OnObstaclePlaced : IEvent
    {
    }

    public class OnObstacleRemoved : IEvent
    {
    }

    public class OnHexSpawnPointsPlaced : IEvent
    {
    }

    public class OnHexSpawnPointsRemoved : IEvent
    {
    }

    public class OnBuildNavigationSetupComplete : IEvent
    {
    }
}
