// Stand-in for the engine's animator controller asset: the names of its layers, the base layer first.
namespace UnityEngine
{
    public partial class RuntimeAnimatorController
    {
        internal static readonly string[] s_BaseLayerOnly = { "Base Layer" };
        internal string[] m_Layers = s_BaseLayerOnly;
    }
}
