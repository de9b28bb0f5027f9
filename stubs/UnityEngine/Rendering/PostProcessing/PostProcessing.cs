// Stand-in for the engine's post-processing stack: profiles hold their effect settings (found by type, switched on
// and off, their parameters set and read back); volumes and layers hold a profile and settings; nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public enum PostProcessEvent { BeforeTransparent = 0, BeforeStack = 1, AfterStack = 2 }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class PostProcessAttribute : Attribute
    {
        public readonly Type renderer;
        public readonly PostProcessEvent eventType;
        public readonly string menuItem;
        public readonly bool allowInSceneView;
        public PostProcessAttribute(Type renderer, PostProcessEvent eventType, string menuItem, bool allowInSceneView = true)
        {
            this.renderer = renderer;
            this.eventType = eventType;
            this.menuItem = menuItem;
            this.allowInSceneView = allowInSceneView;
        }
    }

    public abstract class ParameterOverride
    {
        public bool overrideState;
        internal ParameterOverride Clone() => (ParameterOverride)MemberwiseClone();
    }

    public class ParameterOverride<T> : ParameterOverride
    {
        public T value;
        public static implicit operator T(ParameterOverride<T> prop) => prop.value;
    }

    [Serializable] public sealed class BoolParameter : ParameterOverride<bool> { }
    [Serializable] public sealed class FloatParameter : ParameterOverride<float> { }
    [Serializable] public sealed class IntParameter : ParameterOverride<int> { }
    [Serializable] public sealed class ColorParameter : ParameterOverride<Color> { }
    [Serializable] public sealed class TextureParameter : ParameterOverride<Texture> { }

    /// <summary>An effect's settings in a profile; <c>active</c> switches it in the profile, <c>enabled</c> is its own
    /// parameter.</summary>
    [Serializable]
    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
        public BoolParameter enabled = new BoolParameter { value = false };

        /// <summary>A copy whose parameters are its own (the volume's instance profile is made of these).</summary>
        internal PostProcessEffectSettings CloneWithParameters()
        {
            PostProcessEffectSettings copy = Instantiate(this);
            foreach (System.Reflection.FieldInfo field in GetType().GetFields())
                if (field.GetValue(this) is ParameterOverride parameter) field.SetValue(copy, parameter.Clone());
            return copy;
        }
    }

    public enum AmbientOcclusionMode { ScalableAmbientObscurance, MultiScaleVolumetricObscurance }
    public enum ScreenSpaceReflectionPreset { Lower, Low, Medium, High, Higher, Ultra, Overkill, Custom }
    [Serializable] public sealed class AmbientOcclusionModeParameter : ParameterOverride<AmbientOcclusionMode> { }
    [Serializable] public sealed class ScreenSpaceReflectionPresetParameter : ParameterOverride<ScreenSpaceReflectionPreset> { }

    [Serializable] public sealed class Bloom : PostProcessEffectSettings { }
    [Serializable] public sealed class MotionBlur : PostProcessEffectSettings { }
    [Serializable] public sealed class DepthOfField : PostProcessEffectSettings { }
    [Serializable] public sealed class AmbientOcclusion : PostProcessEffectSettings
    {
        public AmbientOcclusionModeParameter mode = new AmbientOcclusionModeParameter { value = AmbientOcclusionMode.MultiScaleVolumetricObscurance };
    }
    [Serializable] public sealed class ScreenSpaceReflections : PostProcessEffectSettings
    {
        public ScreenSpaceReflectionPresetParameter preset = new ScreenSpaceReflectionPresetParameter { value = ScreenSpaceReflectionPreset.Medium };
        public IntParameter maximumIterationCount = new IntParameter { value = 16 };
        public FloatParameter thickness = new FloatParameter { value = 8f };
    }
    [Serializable] public sealed class ColorGrading : PostProcessEffectSettings
    {
        public TextureParameter externalLut = new TextureParameter();
    }

    public abstract class PostProcessEffectRenderer
    {
        public abstract void Render(PostProcessRenderContext context);
    }

    public abstract class PostProcessEffectRenderer<T> : PostProcessEffectRenderer where T : PostProcessEffectSettings
    {
        public T settings { get; internal set; }
    }

    public sealed class PropertySheet
    {
        public MaterialPropertyBlock properties { get; } = new MaterialPropertyBlock();
        public Material material { get; }
        internal PropertySheet(Material material) { this.material = material; }
    }

    public sealed class PropertySheetFactory
    {
        private readonly Dictionary<Shader, PropertySheet> m_Sheets = new Dictionary<Shader, PropertySheet>();

        /// <summary>One sheet per shader, made on first use.</summary>
        public PropertySheet Get(Shader shader)
        {
            if (shader == null) throw new ArgumentException("Invalid shader (null)");
            if (!m_Sheets.TryGetValue(shader, out PropertySheet sheet))
                m_Sheets[shader] = sheet = new PropertySheet(new Material(shader));
            return sheet;
        }
    }

    public sealed class PostProcessRenderContext
    {
        public CommandBuffer command;
        public RenderTargetIdentifier source;
        public RenderTargetIdentifier destination;
        public PropertySheetFactory propertySheets;
    }

    public static class RuntimeUtilities
    {
        /// <summary>
        /// This stub ignores pass and clear and queues one plain Blit with the sheet's material,
        /// while the stack draws a full-screen triangle with that shader pass and clears the target
        /// when asked.
        /// </summary>
        public static void BlitFullscreenTriangle(this CommandBuffer cmd, RenderTargetIdentifier source, RenderTargetIdentifier destination, PropertySheet propertySheet, int pass, bool clear = false)
            => cmd.Blit(source, destination, propertySheet.material);
    }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public T GetSetting<T>() where T : PostProcessEffectSettings
        {
            foreach (PostProcessEffectSettings effect in settings)
                if (effect is T t) return t;
            return null;
        }

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = GetSetting<T>();
            return outSetting != null;
        }
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile sharedProfile;
        public float weight = 1f;
        private PostProcessProfile m_InternalProfile;

        /// <summary>The volume's own copy of its shared profile, made on first use (as the engine does).</summary>
        public PostProcessProfile profile
        {
            get
            {
                if (m_InternalProfile == null)
                {
                    m_InternalProfile = ScriptableObject.CreateInstance<PostProcessProfile>();
                    if (sharedProfile != null)
                        foreach (PostProcessEffectSettings item in sharedProfile.settings)
                            m_InternalProfile.settings.Add(item.CloneWithParameters());
                }
                return m_InternalProfile;
            }
            set => m_InternalProfile = value;
        }
    }

    [Serializable]
    public sealed class FastApproximateAntialiasing
    {
        public bool fastMode;
    }

    [Serializable]
    public sealed class SubpixelMorphologicalAntialiasing
    {
        public enum Quality { Low = 0, Medium = 1, High = 2 }
        public Quality quality = Quality.High;
    }

    public sealed class PostProcessLayer : MonoBehaviour
    {
        public enum Antialiasing { None, FastApproximateAntialiasing, SubpixelMorphologicalAntialiasing, TemporalAntialiasing }

        public Antialiasing antialiasingMode = Antialiasing.None;
        public FastApproximateAntialiasing fastApproximateAntialiasing = new FastApproximateAntialiasing();
        public SubpixelMorphologicalAntialiasing subpixelMorphologicalAntialiasing = new SubpixelMorphologicalAntialiasing();
    }
}
