/*
 * Collectable effect hooks: Hide, Spawn and Collect.
 */
namespace Levels.ScoreZone
{
    public interface ICollectableVFX
    {
        void Hide();
        void Spawn();
        void Collect();
    }
}
