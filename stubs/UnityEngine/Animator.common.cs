// Stand-in for the engine's Animator, by parameter hash: no clip drives any parameter by a curve.
namespace UnityEngine
{
    public partial class Animator
    {
        public bool IsParameterControlledByCurve(int id) => false;
    }
}
