/*
 * Registers an outline post-process effect that runs after the stack and also in scene view. It
 * blits the source to the destination through pass 0 of the "VFX/PP_Outline" shader, and passes
 * _MainTex only when the settings hold a texture.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[Serializable]
[PostProcess(typeof(VFXPP_OutlinePPSRenderer), PostProcessEvent.AfterStack, "VFXPP_Outline", true)]
public sealed class VFXPP_OutlinePPSSettings : PostProcessEffectSettings
{
    [Tooltip("Screen")]
    public TextureParameter _MainTex = new TextureParameter();
}

public sealed class VFXPP_OutlinePPSRenderer : PostProcessEffectRenderer<VFXPP_OutlinePPSSettings>
{
    public override void Render(PostProcessRenderContext context)
    {
        PropertySheet sheet = context.propertySheets.Get(Shader.Find("VFX/PP_Outline"));

        if (settings._MainTex.value != null)
        {
            sheet.properties.SetTexture("_MainTex", settings._MainTex);
        }

        context.command.BlitFullscreenTriangle(context.source, context.destination, sheet, 0);
    }
}
