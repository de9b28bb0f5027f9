using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    // The loading screen's Show/Hide branch on the fader's status and rely on its callback running once per fade.
    public class CanvasGroupFaderTests
    {
        [Fact]
        public void FadeRunsOverFramesToItsStatus_AndAReplacedFadeDropsItsCallback()
        {
            var go = new GameObject("loading screen");
            var fader = go.AddComponent<CanvasGroupFader>();
            var group = go.GetComponent<CanvasGroup>();
            Assert.NotNull(group);
            var done = new List<string>();

            fader.initialiseFader(0f, 0.5f, 0f, 1f, () => done.Add("in"));
            Assert.Equal(CanvasGroupFader.Status.FadingIn, fader.CurrentStatus);
            EngineLoop.RunFrames(3);
            Assert.InRange(group.alpha, 0.01f, 0.99f);

            // Hiding mid-fade: the fade-in's callback never runs, the fade-out's runs once it lands.
            fader.initialiseFader(0f, 0.1f, 1f, 0f, () => done.Add("out"));
            Assert.Equal(CanvasGroupFader.Status.FadingOut, fader.CurrentStatus);
            EngineLoop.RunFrames(30);
            Assert.Equal(CanvasGroupFader.Status.FadedOut, fader.CurrentStatus);
            Assert.Equal(0f, group.alpha);
            Assert.Equal(new[] { "out" }, done);

            // No delay and no duration lands at once, before any frame.
            fader.initialiseFader(0f, 0f, 0f, 1f, () => done.Add("instant"));
            Assert.Equal(CanvasGroupFader.Status.FadedIn, fader.CurrentStatus);
            Assert.Equal(new[] { "out", "instant" }, done);
            Object.Destroy(go);
        }

        // A stencil mask image hands the UI the same material on every rebuild, and destroys it with itself.
        [Fact]
        public void StencilMaskImageKeepsOneMaterialForRenderingUntilItIsDestroyed()
        {
            var mask = new GameObject("mask").AddComponent<VfxUIMask>();
            var material = mask.materialForRendering;
            Assert.Same(material, mask.materialForRendering);

            Object.DestroyImmediate(mask.gameObject);
            EngineLoop.RunFrames(1);
            Assert.True(material == null);
        }
    }
}
