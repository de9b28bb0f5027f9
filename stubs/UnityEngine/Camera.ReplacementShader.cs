// Stand-in for the engine's camera (continued): the replacement shader is held; nothing is rendered with it.
namespace UnityEngine
{
    public partial class Camera
    {
        internal Shader replacementShader { get; private set; }
        internal string replacementTag { get; private set; }

        public void SetReplacementShader(Shader shader, string replacementTag)
        {
            replacementShader = shader;
            this.replacementTag = replacementTag;
        }
    }
}
