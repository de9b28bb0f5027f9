// Stand-in for the engine's LOD and LODGroup: the levels are held and their bounds taken from the renderers.
namespace UnityEngine
{
    public enum LODFadeMode { None = 0, CrossFade = 1, SpeedTree = 2 }

    public struct LOD
    {
        public float screenRelativeTransitionHeight;
        public float fadeTransitionWidth;
        public Renderer[] renderers;
        public LOD(float screenRelativeTransitionHeight, Renderer[] renderers)
        {
            this.screenRelativeTransitionHeight = screenRelativeTransitionHeight;
            fadeTransitionWidth = 0f;
            this.renderers = renderers;
        }
    }

    public partial class LODGroup : Component
    {
        private LOD[] m_LODs = new LOD[0];
        public bool enabled { get; set; } = true;
        public LODFadeMode fadeMode { get; set; }
        public bool animateCrossFading { get; set; }
        public Vector3 localReferencePoint { get; set; }
        public float size { get; set; } = 1f;
        public int lodCount => m_LODs.Length;
        public LOD[] GetLODs() => (LOD[])m_LODs.Clone();
        public void SetLODs(LOD[] lods) => m_LODs = (LOD[])lods.Clone();
        /// <summary>
        /// This does nothing here; in Unity it forces the given level, or returns to automatic
        /// selection when the index is -1.
        /// </summary>
        public void ForceLOD(int index) { }
        public void RecalculateBounds()
        {
            Bounds? b = null;
            foreach (LOD lod in m_LODs)
                foreach (Renderer r in lod.renderers ?? new Renderer[0])
                {
                    if (r == null) continue;
                    if (b == null) b = r.bounds; else { Bounds e = b.Value; e.Encapsulate(r.bounds); b = e; }
                }
            if (b == null) return;
            localReferencePoint = transform.InverseTransformPoint(b.Value.center);
            Vector3 s = b.Value.size;
            size = Mathf.Max(s.x, Mathf.Max(s.y, s.z));
        }
    }
}
