/*
 * Obstacle contract with an AllowsAINavigation flag and an AINavigationAllowed event whose
 * handlers receive a bool.
 */
using System;

namespace Levels.Obstacles
{
    public interface IAINavigationObstacle
    {
        event Action<bool> AINavigationAllowed;

        bool AllowsAINavigation { get; }
    }
}
