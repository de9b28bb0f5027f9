/*
 * Checks components that play UI tween presets. Bool and int bindings compare the bound value and,
 * on a match, play the preset through a trigger that refers to tween id 7. A looping trigger
 * replays its animation after LoopTime. An AppearTween plays when its object is enabled. BuildMenu
 * builds a canvas holding the view model and a button whose preset scales it from one to two. It
 * then sets the binding's private fields and runs one frame so the binding has started before any
 * value changes.
 */
using System.Collections.Generic;
using BrisaRa.Tweening;
using DG.Tweening;
using Rennelor.Tools.MVVM;
using UnityEngine;
using Xunit;

namespace Tests.UI
{
    public class UITweenBindingTests
    {
        public class MenuViewModel : ViewModel
        {
            private bool _highlighted;
            public bool Highlighted { get => _highlighted; set { _highlighted = value; RaisePropertyChanged(nameof(Highlighted)); } }

            private int _stars;
            public int Stars { get => _stars; set { _stars = value; RaisePropertyChanged(nameof(Stars)); } }
        }

        /// <summary>
        /// Returns the view model to drive and the button whose scale shows whether the tween
        /// played.
        /// </summary>
        private static (MenuViewModel vm, RectTransform button) BuildMenu<TBinding>(string property, CompareType compare, object valueToCompare, float duration)
            where TBinding : PropertyBinding
        {
            var canvas = new GameObject("canvas");
            canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
            canvas.AddComponent<Canvas>();
            var vm = canvas.AddComponent<MenuViewModel>();

            var go = new GameObject("button");
            var rect = go.AddComponent<RectTransform>();
            rect.SetParent(canvas.transform);

            var preset = ScriptableObject.CreateInstance<UITweenPreset>();
            preset.DurationInSeconds = duration;
            // OutBack overshoots past its end value, which is why the mid-tween check allows
            // scales up to 2.5.
            preset.Layers.Add(new UITweenLayer { Type = UITweenType.Scale, InitialState = Vector3.one, FinalState = new Vector3(2f, 2f, 2f), Easing = Ease.OutBack });

            var binding = go.AddComponent<TBinding>();
            // Adding the binding leaves a UITweenData on the same object; the code reads it
            // without adding one.
            var data = go.GetComponent<UITweenData>();
            // UniqueId 7 is the id the TweenTrigger below refers to.
            var tween = new UITween { Preset = preset, UniqueId = 7, AnimationName = "Pop" };
            // The layer animates the button's own transform.
            tween.LayerProxies.Add(new UITweenLayerProxy(go));
            data.Animations.Add(tween);

            Fields.Set(binding, "_sourcePropertyName", property);
            Fields.Set(binding, "_dataAdapterWrapper", new PropertyBinding.DataAdapterWrapper { adapters = new DataAdapterBase[0] });
            Fields.Set(binding, "_compareType", compare);
            Fields.Set(binding, "_valueToCompare", valueToCompare);
            Fields.Set(binding, "_uiTweenData", data);
            // The trigger names tween 7, the Pop animation added above.
            Fields.Set(binding, "_tweenTrigger", new TweenTrigger(7, 0f, null));
            // Lets the binding start before the test changes any value.
            EngineLoop.RunFrames(1);
            return (vm, rect);
        }

        [Fact]
        public void BoundValuePlaysThePresetToItsEndValue()
        {
            var (vm, button) = BuildMenu<UITweenBoolBinding>(nameof(MenuViewModel.Highlighted), CompareType.Equal, true, 0.5f);

            // False doesn't equal the compare value true, so nothing plays and the scale stays at
            // one.
            vm.Highlighted = false;
            EngineLoop.RunFrames(5);
            Assert.Equal(Vector3.one, button.localScale);

            vm.Highlighted = true;
            EngineLoop.RunFrames(10);
            // Ten frames in, the tween is past its start but not yet at its end value.
            Assert.InRange(button.localScale.x, 1.01f, 2.5f);
            Assert.NotEqual(new Vector3(2f, 2f, 2f), button.localScale);

            // Thirty more frames finish it at the final scale.
            EngineLoop.RunFrames(30);
            Assert.Equal(new Vector3(2f, 2f, 2f), button.localScale);

            // Disabling puts back the values saved before the first play.
            button.gameObject.SetActive(false);
            // The scale is restored at once on deactivation, with no frame run.
            Assert.Equal(Vector3.one, button.localScale);
        }

        [Fact]
        public void LoopingTriggerPlaysItsLoopAnimationAgainAfterLoopTime()
        {
            var canvas = new GameObject("canvas");
            canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
            canvas.AddComponent<Canvas>();
            var go = new GameObject("spinner");
            var rect = go.AddComponent<RectTransform>();
            rect.SetParent(canvas.transform);
            var preset = ScriptableObject.CreateInstance<UITweenPreset>();
            preset.DurationInSeconds = 0.1f;
            preset.Layers.Add(new UITweenLayer { Type = UITweenType.Scale, InitialState = Vector3.one, FinalState = new Vector3(2f, 2f, 2f), Easing = Ease.Linear });
            var data = go.AddComponent<UITweenData>();
            var tween = new UITween { Preset = preset, UniqueId = 7, AnimationName = "Pulse" };
            tween.LayerProxies.Add(new UITweenLayerProxy(go));
            data.Animations.Add(tween);
            var trigger = go.AddComponent<UITweenTriggerComponent>();
            trigger.TargetTweenComponent = data;
            trigger.LoopAnims = new List<TweenTrigger> { new TweenTrigger(7, 0f, null) };
            trigger.EnableLoop = true;
            // The loop animation should restart about 0.5 seconds after it first plays.
            trigger.LoopTime = 0.5f;

            // RunUntil steps frames until the condition holds, up to the given cap, and reports
            // whether it did.
            Assert.True(EngineLoop.RunUntil(() => rect.localScale.x > 1f, 60));
            // Time when the scale first grows, taken as the start of the first play.
            float firstPlay = Time.time;
            Assert.True(EngineLoop.RunUntil(() => rect.localScale.x == 2f, 30));
            // With linear easing, a scale dropping below 2 after reaching it means the animation
            // has restarted.
            Assert.True(EngineLoop.RunUntil(() => rect.localScale.x < 2f, 60));
            // The gap between plays is expected to lie within 0.05 seconds of LoopTime.
            Assert.InRange(Time.time - firstPlay, 0.45f, 0.55f);
            Object.DestroyImmediate(canvas);
        }

        [Fact]
        public void AppearTweenPlayedOnEnableEndsVisibleAtItsRestingScale()
        {
            // An appear tween as a score list or toast carries it, with its defaults: scale and fade, played on enable.
            var go = new GameObject("toast");
            // Inactive while its components are added, so enabling it starts the appear tween once
            // everything is in place.
            go.SetActive(false);
            go.AddComponent<RectTransform>();
            var group = go.AddComponent<CanvasGroup>();
            go.AddComponent<AppearTween>();
            go.SetActive(true);

            EngineLoop.RunFrames(30);
            // The appear tween ends fully opaque at its resting scale of one.
            Assert.Equal(1f, group.alpha);
            Assert.Equal(Vector3.one, go.transform.localScale);
            Object.DestroyImmediate(go);
        }

        [Fact]
        public void IntBindingComparesWithTheStoredValueOnTheLeft()
        {
            // Lesser plays when the stored value is less than the new one; binding hands over 0 first.
            var (vm, button) = BuildMenu<UITweenIntBinding>(nameof(MenuViewModel.Stars), CompareType.Lesser, 5, 0.1f);

            // The stored value is 5 and the new value is 3. Since 5 < 3 is false, nothing plays.
            vm.Stars = 3;
            EngineLoop.RunFrames(12);
            Assert.Equal(Vector3.one, button.localScale);

            // 5 < 8 is true, so the preset plays and ends at scale 2.
            vm.Stars = 8;
            EngineLoop.RunFrames(12);
            Assert.Equal(new Vector3(2f, 2f, 2f), button.localScale);
        }
    }
}
