/*
 * Drives UI animations from one DOTween tween that moves a normalized Progression from 0 to 1 over
 * the preset's duration; each update fires due triggers and applies every layer's interpolation to
 * its target. UITweenLayer holds a layer's settings and maps overall progression into an eased
 * local value, while UITweenLayerProxy holds the per-instance target, its resolved component and
 * the value sampled from it. Play or PrepareTween must run first: it builds the tween, wires its
 * update, step and completion callbacks, and clears proxy caches so components are looked up and
 * sampled again on their first update in range. Proxy lists are matched to the preset's Triggers
 * and Layers by index.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.Tweening
{
    /// <summary>
    /// Settings for one animated property: its slice of overall progression, start and end values,
    /// easing or a custom curve, and per-axis flags choosing sampled starts or offset ends.
    /// </summary>
    [Serializable]
    public class UITweenLayer
    {
        public UITweenType Type;
        /// <summary>
        /// x and y are the start and end of this layer within the overall 0–1 progression.
        /// </summary>
        public Vector2 DurationRange = new Vector2(0,1);
        public UITweenTrigger[] Triggers;
        public string GenericAttribute;
        /// <summary>
        /// Fade, CanvasGroupAlpha and GenericAttribute layers use only the x component of these
        /// states.
        /// </summary>
        public Vector3 InitialState;
        public Vector3 FinalState;
        public Ease Easing = Ease.Linear;
        
        public bool UseCustomCurve;
        public CustomCurveDefinition CustomCurveDefinition;
        /// <summary>
        /// Index into CustomCurveDefinition.customCurves, read only when UseCustomCurve is set.
        /// </summary>
        public int CustomCurveIndex;
        
        
        /// <summary>
        /// Sample flags make an axis start from a sampled value; FromSample flags make the final
        /// value an offset added to the proxy's Keyframe0.
        /// </summary>
        public bool SampleX = false;
        public bool SampleY = false;
        public bool SampleZ = false;
        public bool FromSampleX = false;
        public bool FromSampleY = false;
        public bool FromSampleZ = false;
        /// <summary>
        /// When set, Move treats InitialState and FinalState as percentages of the root canvas
        /// size.
        /// </summary>
        public bool ScreenSpace = false;
        
        /// <summary>
        /// Returns 0 before the range and 1 after it; inside, it remaps to 0–1 and shapes the
        /// result with the custom curve or the DOTween ease. Example: range (0.2, 0.6) and
        /// progression 0.4 give a relative 0.5, which Ease.Linear returns unchanged.
        /// </summary>
        public float GetLocalProgression(float progression)
        {
            if (progression < DurationRange.x)
            {
                return 0;
            }
            if (progression > DurationRange.y)
            {
                return 1;
            }
            
            float relativeProgression = Remap(progression, DurationRange.x, DurationRange.y, 0, 1);

            if (UseCustomCurve)
            {
                // Curve output is not clamped, and the update methods use unclamped lerps, so a
                // curve above 1 overshoots the final state.
                return CustomCurveDefinition.customCurves[CustomCurveIndex].Curve.Evaluate(relativeProgression);
            }
            // Duration is passed as 1 because the time is already normalized; overshoot and period
            // come from DOTween's global defaults.
            return EaseManager.Evaluate(Easing, null, relativeProgression, 1, DOTween.defaultEaseOvershootOrAmplitude, DOTween.defaultEasePeriod);
        }
        
        /// <summary>
        /// Linear map from [from1, to1] to [from2, to2]; e.g. 0.4 from [0.2, 0.6] to [0, 1] gives
        /// (0.2 / 0.4) × 1 + 0 = 0.5.
        /// </summary>
        public float Remap(float value, float from1, float to1, float from2, float to2) {
            return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
        }
    }

    /// <summary>
    /// Per-instance runtime data for one layer, kept at the same list index as its preset layer.
    /// </summary>
    [Serializable]
    public class UITweenLayerProxy
    {
        /// <summary>
        /// A GameObject for most layer types; GenericAttribute layers use it directly as the
        /// Component whose property is animated.
        /// </summary>
        public UnityEngine.Object Target; 
        /// <summary>
        /// Value sampled when the component is cached; FromSample offsets and the values
        /// UITweenData restores are built from it.
        /// </summary>
        public Vector3 Keyframe0;
        /// <summary>
        /// Null means not yet cached, and TweenUpdate then caches it on demand.
        /// </summary>
        public Component LayerComponent;
        /// <summary>
        /// Cleared once a layer passes its range end so it stops updating, unless the preset loops.
        /// </summary>
        public bool IsActive = false;
        public UITweenLayerProxy(GameObject layerTarget)
        {
            Target = layerTarget;
        }
    }

    [Serializable]
    public class UITween
    {
        public UITweenPreset Preset;
        public string AnimationName;
        public List<UITweenTriggerProxy> TriggerProxies;
        public List<UITweenLayerProxy> LayerProxies;
        /// <summary>
        /// UITweenData matches this against TweenTrigger.AnimationID.
        /// </summary>
        public int UniqueId;
        
        /// <summary>
        /// Root canvas size passed to Play; screen-space moves scale their percentages by it.
        /// </summary>
        private Vector2 _canvasResolution;
        
        /// <summary>
        /// True during the reverse half of a Yoyo loop, so triggers measure their position from the
        /// other end.
        /// </summary>
        private bool _isBackwards;

        /// <summary>
        /// Single-entry reflection cache shared by GetGenericAttribute and SetGenericAttribute,
        /// keyed by component type and property name.
        /// </summary>
        private Type typeCache;
        private PropertyInfo propertyCache; 
        
        public Tweener GetTweener()
        {
            return _mainTween;
        }
        
        public float GetProgression()
        {
            return Progression;
        }
        
        /// <summary>
        /// Set to 0 by PrepareTween and then driven to 1 by the main tween's setter.
        /// </summary>
        [Range(0.0f, 1.0f)] public float Progression = 0;
        private Tweener _mainTween = null;
        
        public UITween()
        {
            LayerProxies = new List<UITweenLayerProxy>();
            TriggerProxies = new List<UITweenTriggerProxy>();
        }

        /// <summary>
        /// Runs on each tween update. Triggers fire once each when progression passes their
        /// position and are re-armed at each step end. A layer updates while progression is inside
        /// its range, and the first update past the end applies its final value once more and
        /// deactivates it; layers before their range start are left untouched.
        /// </summary>
        public void TweenUpdate()
        {
            // Loops over the preset's trigger count, so TriggerProxies must hold at least as many
            // entries.
            for (int i = 0; i < Preset.Triggers.Count; i++)
            {
                if (TriggerProxies[i].Triggered) continue;

                // Example: in a reversed Yoyo step, Progression 0.3 counts as 0.7, so a trigger at
                // 0.6 fires.
                var fraction = _isBackwards ? (1 - Progression) : Progression;
                if (fraction >= Preset.Triggers[i].ProgressionPosition)
                {
                    TriggerProxies[i].Action.Invoke();
                    TriggerProxies[i].Triggered = true;
                }
            }
            
            for (int i = 0; i < Preset.Layers.Count; i++)
            {
                // Looping presets keep updating finished layers, since their range comes round
                // again on the next cycle.
                if (!LayerProxies[i].IsActive && !Preset.Loop) continue;
                if ((Progression >= Preset.Layers[i].DurationRange.x) && (Progression <= Preset.Layers[i].DurationRange.y))
                {
                    if (LayerProxies[i].LayerComponent == null)
                    {
                        // Lazy caching samples Keyframe0 from the component's value at this
                        // moment, not when the tween was built.
                        CacheComponentValues(i);
                    }
                    SwitchUpdateType(i);
                }
                else if (Progression >= Preset.Layers[i].DurationRange.y)
                {
                    if (LayerProxies[i].LayerComponent == null)
                    {
                        CacheComponentValues(i);
                    }
                    // Past the end GetLocalProgression returns 1, so this last update snaps the
                    // layer to its final value before it is switched off.
                    LayerProxies[i].IsActive = false;
                    SwitchUpdateType(i);
                }
            }
        }

        /// <summary>
        /// Dispatches layer id to the update method for its type; a type not listed does nothing.
        /// </summary>
        private void SwitchUpdateType(int id)
        {
            var proxy = LayerProxies.Count + 1 >= id ? LayerProxies[id] : LayerProxies[0];
            var preset = Preset.Layers[id];
            
            switch (preset.Type)
            {
                case UITweenType.GenericAttribute:
                    GenericAttributeUpdate(id);
                    break;
                case UITweenType.Move:
                    MoveUpdate(preset, proxy);
                    break;
                case UITweenType.Rotate:
                    RotateUpdate(preset, proxy);
                    break;
                case UITweenType.Scale:
                    ScaleUpdate(preset, proxy);
                    break;
                case UITweenType.Fade:
                    FadeUpdate(preset, proxy);
                    break;
                case UITweenType.Color:
                    ColorUpdate(preset, proxy);
                    break;
                case UITweenType.CanvasGroupAlpha:
                    CanvasGroupAlphaUpdate(preset, proxy);
                    break;
            }
        }

        /// <summary>
        /// Animates one float property through reflection using only the x components; with SampleX
        /// the start is Keyframe0.x plus InitialState.x.
        /// </summary>
        private void GenericAttributeUpdate(int id)
        {
            if (LayerProxies[id].LayerComponent == null) return;
            
            float initial = Preset.Layers[id].SampleX ? LayerProxies[id].Keyframe0.x + Preset.Layers[id].InitialState.x : Preset.Layers[id].InitialState.x;
            float final = Preset.Layers[id].FromSampleX ? LayerProxies[id].Keyframe0.x + Preset.Layers[id].FinalState.x : Preset.Layers[id].FinalState.x;

            SetGenericAttribute(ref LayerProxies[id].LayerComponent, Preset.Layers[id].GenericAttribute,  Mathf.LerpUnclamped(initial, final, Preset.Layers[id].GetLocalProgression(Progression)));
        }
        
        /// <summary>
        /// SampleX/Y/Z read the live localScale as the start on every call rather than the cached
        /// keyframe; FromSample axes end at Keyframe0 plus FinalState.
        /// </summary>
        private void ScaleUpdate(UITweenLayer preset, UITweenLayerProxy proxy)
        {
            RectTransform rect = (RectTransform)proxy.LayerComponent;
            
            float iX = preset.SampleX ? rect.localScale.x : preset.InitialState.x;
            float iY = preset.SampleY ? rect.localScale.y : preset.InitialState.y;
            float iZ = preset.SampleZ ? rect.localScale.z : preset.InitialState.z;
            Vector3 initial = new Vector3(iX, iY, iZ);
            
            float fX = preset.FromSampleX ? proxy.Keyframe0.x + preset.FinalState.x : preset.FinalState.x;
            float fY = preset.FromSampleY ? proxy.Keyframe0.y + preset.FinalState.y : preset.FinalState.y;
            float fZ = preset.FromSampleZ ? proxy.Keyframe0.z + preset.FinalState.z : preset.FinalState.z;
            Vector3 final =new Vector3(fX, fY, fZ);

            if (proxy.LayerComponent != null)
            {
                rect.localScale = Vector3.LerpUnclamped(initial, final, preset.GetLocalProgression(Progression));
            }
        }

        /// <summary>
        /// Works on anchoredPosition in two dimensions, so the z components of the states are
        /// ignored.
        /// </summary>
        private void MoveUpdate(UITweenLayer preset, UITweenLayerProxy proxy)
        {
            RectTransform rect = (RectTransform)proxy.LayerComponent;

            float iX = preset.SampleX ? rect.anchoredPosition.x : preset.InitialState.x;
            float iY = preset.SampleY ? rect.anchoredPosition.y : preset.InitialState.y;
            Vector2 initial = new Vector2(iX, iY);
            
            float fX = preset.FromSampleX ? proxy.Keyframe0.x + preset.FinalState.x : preset.FinalState.x;
            float fY = preset.FromSampleY ? proxy.Keyframe0.y + preset.FinalState.y : preset.FinalState.y;
            Vector2 final = new Vector2(fX, fY);

            // Screen-space states are percentages of the canvas: with a 1920-wide canvas,
            // InitialState.x of 50 gives 50 × 19.2 = 960. Sample and FromSample axes add that to
            // Keyframe0 instead of reading the live position.
            if (preset.ScreenSpace)
            {
                float ssiX = preset.SampleX ? proxy.Keyframe0.x + (preset.InitialState.x * (_canvasResolution.x / 100)) : preset.InitialState.x * (_canvasResolution.x/100); 
                float ssiY = preset.SampleY ? proxy.Keyframe0.y + (preset.InitialState.y * (_canvasResolution.y / 100)) : preset.InitialState.y * (_canvasResolution.y/100);  
                initial = new Vector2(ssiX, ssiY);
                
                float ssfX = preset.FromSampleX ? proxy.Keyframe0.x + (preset.FinalState.x * (_canvasResolution.x / 100)) : preset.FinalState.x * (_canvasResolution.x/100); 
                float ssfY = preset.FromSampleY ? proxy.Keyframe0.y + (preset.FinalState.y * (_canvasResolution.y / 100)) : preset.FinalState.y * (_canvasResolution.y/100); 
                final = new Vector2(ssfX, ssfY);
            }

            if (proxy.LayerComponent != null)
            {
                rect.anchoredPosition = Vector2.LerpUnclamped(initial, final, preset.GetLocalProgression(Progression));
            }
        }

        /// <summary>
        /// Interpolates Euler angles component-wise and converts back to a world rotation, so
        /// angles are not wrapped: 0 to 270 passes 135 at the midpoint instead of turning 90 the
        /// other way.
        /// </summary>
        private void RotateUpdate(UITweenLayer preset, UITweenLayerProxy proxy)
        {
            RectTransform rect = (RectTransform)proxy.LayerComponent;

            float iX = preset.SampleX ? rect.eulerAngles.x : preset.InitialState.x;
            float iY = preset.SampleY ? rect.eulerAngles.y : preset.InitialState.y;
            float iZ = preset.SampleZ ? rect.eulerAngles.z : preset.InitialState.z;
            Vector3 initial = new Vector3(iX, iY, iZ);
            
            float fX = preset.FromSampleX ? proxy.Keyframe0.x + preset.FinalState.x : preset.FinalState.x;
            float fY = preset.FromSampleY ? proxy.Keyframe0.y + preset.FinalState.y : preset.FinalState.y;
            float fZ = preset.FromSampleZ ? proxy.Keyframe0.z + preset.FinalState.z : preset.FinalState.z;
            Vector3 final =new Vector3(fX, fY, fZ);
 
            if (proxy.LayerComponent != null)
            {
                rect.rotation = Quaternion.Euler(Vector3.LerpUnclamped(initial, final, preset.GetLocalProgression(Progression)));
            }
        }

        /// <summary>
        /// Changes only the Image alpha from the x components; SampleX starts from the live alpha.
        /// </summary>
        private void FadeUpdate(UITweenLayer preset, UITweenLayerProxy proxy)
        {
            if (proxy.LayerComponent != null)
            {
                Color i = ((Image)proxy.LayerComponent).color;
                i.a = Mathf.LerpUnclamped(preset.SampleX ? i.a : preset.InitialState.x, preset.FromSampleX ? proxy.Keyframe0.x + preset.FinalState.x : preset.FinalState.x, preset.GetLocalProgression(Progression));
                ((Image)proxy.LayerComponent).color = i;
            }
        }
        
        /// <summary>
        /// Unlike Fade, SampleX here starts from Keyframe0.x plus InitialState.x, an offset from
        /// the cached alpha.
        /// </summary>
        private void CanvasGroupAlphaUpdate(UITweenLayer preset, UITweenLayerProxy proxy)
        {
            if (proxy.LayerComponent != null)
            {
                var a = ((CanvasGroup)proxy.LayerComponent).alpha;
                a = Mathf.LerpUnclamped(preset.SampleX ? proxy.Keyframe0.x + preset.InitialState.x : preset.InitialState.x, preset.FromSampleX ? proxy.Keyframe0.x + preset.FinalState.x : preset.FinalState.x, preset.GetLocalProgression(Progression));
                ((CanvasGroup)proxy.LayerComponent).alpha = a;
            }
        }

        /// <summary>
        /// Interpolates RGB only; the alpha is carried over unchanged from the live colour into
        /// both ends.
        /// </summary>
        private void ColorUpdate(UITweenLayer preset, UITweenLayerProxy proxy)
        {
            if (proxy.LayerComponent != null)
            {
                Color i = ((Image)proxy.LayerComponent).color;
                i = new Color(preset.SampleX ? i.r : preset.InitialState.x, preset.SampleY ? i.g : preset.InitialState.y, preset.SampleZ ? i.b : preset.InitialState.z, i.a);
                
                Color o = new Color(preset.FromSampleX ? proxy.Keyframe0.x + preset.FinalState.x : preset.FinalState.x, preset.FromSampleY ? proxy.Keyframe0.y + preset.FinalState.y : preset.FinalState.y, preset.FromSampleZ ? proxy.Keyframe0.z + preset.FinalState.z : preset.FinalState.z, i.a);
                ((Image)proxy.LayerComponent).color = Color.LerpUnclamped(i, o, preset.GetLocalProgression(Progression));
            }
        }
        
        /// <summary>
        /// The target itself is taken as the Component, and Keyframe0.x receives the property's
        /// current value.
        /// </summary>
        private void GenericAttributeCache(UITweenLayerProxy layerProxy, UITweenLayer layer)
        {
            layerProxy.LayerComponent = layerProxy.Target as Component;
            // The property must be exactly float, since the unboxing cast in GetGenericAttribute
            // throws for any other type.
            layerProxy.Keyframe0.x = GetGenericAttribute<float>(ref layerProxy.LayerComponent, layer.GenericAttribute);
        }
        
        /// <summary>
        /// Reads a public property by name through the shared reflection cache.
        /// </summary>
        public T GetGenericAttribute<T>(ref Component component, string attributeName) 
        {
            CheckGenericCache(component, attributeName);
            return (T)propertyCache.GetValue(component);
        }
        
        public void SetGenericAttribute<T>(ref Component component, string attributeName, T value) 
        {
            CheckGenericCache(component, attributeName);
            propertyCache.SetValue(component, value);
        }

        /// <summary>
        /// The lookup is redone only when the component type or property name changes, so layers
        /// that alternate targets repeat it each time. If the property is not found, propertyCache
        /// becomes null and the following GetValue or SetValue throws.
        /// </summary>
        private void CheckGenericCache(Component component, string attributeName)
        {
            if (typeCache != null && propertyCache != null && typeCache == component.GetType() && propertyCache.Name == attributeName)
            {
                return;
            }
            
            typeCache = component.GetType();
            propertyCache = typeCache.GetProperty(attributeName);
        }

        /// <summary>
        /// Each cache method sets LayerComponent only when the target has the component; otherwise
        /// it stays null and TweenUpdate tries again on the next update.
        /// </summary>
        private void MoveCache(UITweenLayerProxy layerProxy, GameObject layerProxyTarget)
        {
            if (layerProxyTarget.TryGetComponent(out RectTransform rect))
            {
                layerProxy.LayerComponent = rect;
                layerProxy.Keyframe0 = rect.anchoredPosition;
            }
        }

        private void RotateCache(UITweenLayerProxy layerProxy, GameObject layerProxyTarget)
        {
            if (layerProxyTarget.TryGetComponent(out RectTransform rect))
            {
                layerProxy.LayerComponent = rect;
                layerProxy.Keyframe0 = rect.rotation.eulerAngles;
            }
        }
        
        private void ScaleCache(UITweenLayerProxy layerProxy, GameObject layerProxyTarget)
        {
            if (layerProxyTarget.TryGetComponent(out RectTransform rect))
            {
                layerProxy.LayerComponent = rect;
                layerProxy.Keyframe0 = rect.localScale;
            }
        }
        
        private void FadeCache(UITweenLayerProxy layerProxy, GameObject layerProxyTarget)
        {
            if (layerProxyTarget.TryGetComponent(out Image image))
            {
                layerProxy.LayerComponent = image;
                // Alpha is copied into all three keyframe components so the update methods can
                // read it from x.
                layerProxy.Keyframe0 = new Vector3(image.color.a, image.color.a, image.color.a);
            }
        }
        
        private void CanvasGroupAlphaCache(UITweenLayerProxy layerProxy, GameObject layerProxyTarget)
        {
            if (layerProxyTarget.TryGetComponent(out CanvasGroup canvasGroup))
            {
                layerProxy.LayerComponent = canvasGroup;
                layerProxy.Keyframe0 = new Vector3(canvasGroup.alpha, canvasGroup.alpha, canvasGroup.alpha);
            }
        }

        private void ColourCache(UITweenLayerProxy layerProxy, GameObject layerProxyTarget)
        {
            if (layerProxyTarget.TryGetComponent(out Image image))
            {
                layerProxy.LayerComponent = image;
                // RGB goes into x, y and z to match the Color layer's per-axis FromSample offsets.
                layerProxy.Keyframe0 = new Vector3(image.color.r, image.color.g, image.color.b);
            }
        }

        /// <summary>
        /// Called when the whole tween finishes; re-arms triggers and resets the direction so the
        /// next play runs forwards.
        /// </summary>
        public void TweenComplete()
        {
            ResetTriggers();
            _isBackwards = false;
        }

        /// <summary>
        /// Called at the end of each loop cycle; triggers are re-armed, and for Yoyo the direction
        /// flips so trigger positions mirror Progression.
        /// </summary>
        public void TweenStepComplete()
        {
            ResetTriggers();
            
            if (Preset.LoopType == LoopType.Yoyo) _isBackwards = !_isBackwards;
        }

        private void ResetTriggers()
        {
            for (int i = 0; i < TriggerProxies.Count; i++)
            {
                TriggerProxies[i].Triggered = false;
            }
        }

        /// <summary>
        /// Kills every running DOTween tween, not just this one, without completing them, then
        /// rebuilds this tween.
        /// </summary>
        public void PreparePreview()
        {
            DOTween.KillAll(false);
            PrepareTween();
        }

        public void StopPreview()
        {
            DOTween.KillAll(false);
        }
        
        /// <summary>
        /// _mainTween is null until PrepareTween has run.
        /// </summary>
        public void KillTween()
        {
            _mainTween.Kill();
        }
        
        /// <summary>
        /// Builds a linear tween of Progression from 0 to 1 over DurationInSeconds and wires its
        /// callbacks; ResetProxyData then forces each layer to re-cache its component and keyframe
        /// on first update. A looping preset repeats without end (-1 loops) using its LoopType.
        /// </summary>
        public void PrepareTween()
        {
            // Reset first so the getter starts the new tween from 0 even after an earlier play.
            Progression = 0;
            _mainTween = DOTween.To(()=>Progression, x=>Progression = x, 1, Preset.DurationInSeconds);
            _mainTween.OnUpdate(()=>TweenUpdate());
            _mainTween.OnStepComplete(()=> TweenStepComplete());
            _mainTween.OnComplete(() => TweenComplete());
            _mainTween.SetEase(Ease.Linear);
            ResetProxyData();
            
            if (Preset.Loop)
            {
                _mainTween.SetLoops(-1, Preset.LoopType);
            }
            
            ResetTriggers();
        }
        
        /// <summary>
        /// Resolves the component for layer id from its target and samples its current value into
        /// Keyframe0. A target that is not a GameObject stops here for every type except
        /// GenericAttribute, which uses the target as a Component.
        /// </summary>
        public void CacheComponentValues(int id)
        {
            var proxy = LayerProxies[id];
            
            var go = proxy.Target as GameObject;
            if ((go == null) && Preset.Layers[id].Type != UITweenType.GenericAttribute)
            {
                return;
            }

            switch (Preset.Layers[id].Type)
            {
                case UITweenType.GenericAttribute:
                    GenericAttributeCache(proxy, Preset.Layers[id]);
                    break;
                case UITweenType.Move:
                    MoveCache(proxy, go);
                    break;
                case UITweenType.Rotate:
                    RotateCache(proxy, go);
                    break;
                case UITweenType.Scale:
                    ScaleCache(proxy, go);
                    break;
                case UITweenType.Fade:
                    FadeCache(proxy,  go);
                    break;
                case UITweenType.Color:
                    ColourCache(proxy,  go);
                    break;
                case UITweenType.CanvasGroupAlpha:
                    CanvasGroupAlphaCache(proxy,  go);
                    break;
            }
        }
        
        /// <summary>
        /// Drops cached components and re-activates all layers for a fresh run.
        /// </summary>
        public void ResetProxyData()
        {
            foreach (var proxy in LayerProxies)
            {
                proxy.LayerComponent = null;
                proxy.IsActive = true;
            }
        }

        /// <summary>
        /// Stores the canvas size for screen-space moves, rebuilds the tween, rewinds it to the
        /// start, applies the delay and starts it; the tween is returned so the caller can kill it.
        /// </summary>
        public Tweener Play(float delay, Vector2 canvasRes)
        {
            _canvasResolution = canvasRes;
            PrepareTween();
            _mainTween.Goto(0);
            _mainTween.SetDelay(delay);
            _mainTween.Play();
            return _mainTween;
        }
    }
}
