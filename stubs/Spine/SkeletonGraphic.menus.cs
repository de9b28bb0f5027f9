// Stand-in for Spine's UI skeleton graphic: freezing and a manual update; no pose is computed, so an update draws nothing new.
namespace Spine.Unity
{
    public partial class SkeletonGraphic
    {
        /// <summary>While set, the graphic does not update on its own.</summary>
        public bool freeze;

        public void Update(float deltaTime)
        {
        }
    }
}
