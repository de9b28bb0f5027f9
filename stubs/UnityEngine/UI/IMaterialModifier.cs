// Stand-in for the engine's UI material-modifier interface: a component that may replace the
// material a graphic renders with.
namespace UnityEngine.UI
{
    public interface IMaterialModifier
    {
        Material GetModifiedMaterial(Material baseMaterial);
    }
}
