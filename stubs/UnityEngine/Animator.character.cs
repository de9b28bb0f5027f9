// Stand-in for the engine's Animator (members the character's animation code calls): no controller ships, so no
// parameter is driven by a curve.
namespace UnityEngine
{
    public partial class Animator
    {
        public bool IsParameterControlledByCurve(int id) => false;
    }
}
