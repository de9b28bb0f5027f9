// Stand-in for the engine's CommandBuffer: a named list of draw commands that no renderer ever runs; it counts them.
using System;

namespace UnityEngine.Rendering
{
    public struct RenderTargetIdentifier
    {
        private readonly BuiltinRenderTextureType m_Type;
        private readonly int m_NameID;
        public RenderTargetIdentifier(BuiltinRenderTextureType type) { m_Type = type; m_NameID = -1; }
        public RenderTargetIdentifier(int nameID) { m_Type = BuiltinRenderTextureType.PropertyName; m_NameID = nameID; }
        public static implicit operator RenderTargetIdentifier(BuiltinRenderTextureType type) => new RenderTargetIdentifier(type);
        public static implicit operator RenderTargetIdentifier(int nameID) => new RenderTargetIdentifier(nameID);
        public override string ToString() => m_Type == BuiltinRenderTextureType.PropertyName ? $"Type {m_Type} NameID {m_NameID}" : $"Type {m_Type}";
    }

    public partial class CommandBuffer : IDisposable
    {
        public string name { get; set; } = string.Empty;
        public int sizeInBytes { get; private set; }

        /// <summary>
        /// Each call only adds a fixed 16 to sizeInBytes and records nothing, so the size counts
        /// calls rather than the bytes of real commands as in Unity.
        /// </summary>
        private void Add() => sizeInBytes += 16;
        public void Clear() => sizeInBytes = 0;
        public void Dispose() => Clear();
        public void Release() => Clear();
        public void GetTemporaryRT(int nameID, int width, int height, int depthBuffer, FilterMode filter) => Add();
        public void ReleaseTemporaryRT(int nameID) => Add();
        public void SetRenderTarget(RenderTargetIdentifier rt) => Add();
        public void ClearRenderTarget(bool clearDepth, bool clearColor, Color backgroundColor) => Add();
        public void DrawRenderer(Renderer renderer, Material material) => Add();
        public void DrawRenderer(Renderer renderer, Material material, int submeshIndex) => Add();
        public void DrawRenderer(Renderer renderer, Material material, int submeshIndex, int shaderPass) => Add();
        public void SetGlobalTexture(int nameID, RenderTargetIdentifier value) => Add();
        public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest) => Add();
        public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest, Material mat) => Add();
    }
}
