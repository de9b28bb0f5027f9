/*
 * Attaches a list of UITween animations to a UI object and plays them by id or by name, sizing
 * screen-space moves with the root canvas rect. Before each play it records the starting value of
 * every animated component, keeping only the first value seen per component and type. Only one
 * tween runs at a time, since starting another kills the current one. On disable the running tween
 * is killed, the recorded values are written back and the record is emptied.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace BrisaRa.Tweening
{
    
    [DefaultExecutionOrder(UITweenData.DefaultExecutionOrder)]
    public class UITweenData : MonoBehaviour
    {
        internal const int DefaultExecutionOrder = 0;
        
        [SerializeReference] [HideInInspector]public List<UITween> Animations;
        [HideInInspector] public int IdIndex;

        /// <summary>
        /// Last tween started; killed before another starts and on disable.
        /// </summary>
        private Tweener _currentTween;
        
        //cache canvas component rect for screen space conversion
        private RectTransform _rootCanvasRectTransform;
        
        //cache the component and its initial values so we can restore them on disable
        private List<DefaultPrefabValue> _defaultPrefabValues = new List<DefaultPrefabValue>();
        
        public UITweenData()
        {
            Animations = new List<UITween>();
        }

        /// <summary>
        /// OnEnable and Start both try to cache the canvas, so a first attempt that finds none is
        /// retried.
        /// </summary>
        private void OnEnable()
        {
            if (_rootCanvasRectTransform == null)
            {
                CacheCanvasRect();
            }
        }

        private void Start()
        {
            if (_rootCanvasRectTransform == null)
            {
                CacheCanvasRect();
            }
        }

        public void CheckForDefaultValuesList()
        {
            if (_defaultPrefabValues == null)
            {
                _defaultPrefabValues = new List<DefaultPrefabValue>();
            }
        }
        
        /// <summary>
        /// Uses the root of the nearest parent canvas; if none is found the field stays null and
        /// PlayAnimation plays nothing.
        /// </summary>
        public void CacheCanvasRect()
        {
            var canvas = GetComponentInParent<Canvas>();
            if (canvas != null && canvas.rootCanvas != null)
            {
                _rootCanvasRectTransform = canvas.rootCanvas.gameObject.GetComponent<RectTransform>();
            }
        }

        //the API
        public void PlayAnimation(TweenTrigger trigger)
        {
            // Matches by UniqueId and uses the trigger's delay. Values are saved and the current
            // tween killed even when no canvas is cached, and the search then goes on to later
            // matches.
            foreach (var anim in Animations)
            {
                if (anim.UniqueId == trigger.AnimationID)
                {
                    SavePrefabInitialValues(anim);
                    _currentTween?.Kill();
                    
                    if (_rootCanvasRectTransform != null)
                    {
                        _currentTween = anim.Play(trigger.Delay, _rootCanvasRectTransform.rect.size);
                        return;
                    }
                }
            }
        }
        
        public void PlayAnimation(string animationName, float delay)
        {
            // Same flow as the TweenTrigger overload but matching AnimationName; the first match
            // with a cached canvas is played.
            foreach (var anim in Animations)
            {
                if (anim.AnimationName == animationName)
                {
                    SavePrefabInitialValues(anim);
                    _currentTween?.Kill();
                    
                    if (_rootCanvasRectTransform != null)
                    {
                        _currentTween = anim.Play(delay, _rootCanvasRectTransform.rect.size);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Caching each layer here samples Keyframe0 before the tween starts; Play then clears the
        /// caches so TweenUpdate samples again on first use.
        /// </summary>
        private void SavePrefabInitialValues(UITween anim)
        {
            for (int i = 0; i < anim.Preset.Layers.Count; i++)
            {
                anim.CacheComponentValues(i);
                SaveSinglePrefabValue(anim.LayerProxies[i].LayerComponent, anim.LayerProxies[i].Keyframe0, anim.Preset.Layers[i].Type);
            }
        }

        /// <summary>
        /// Keeps the first value per component and type, so replaying mid-animation does not
        /// replace the original with a partly tweened value. A null component is still added and
        /// later skipped on reset.
        /// </summary>
        private void SaveSinglePrefabValue(Component component, Vector3 value, UITweenType type)
        {
            bool contains = false;
            foreach (var v in _defaultPrefabValues)
            {
                if (component == v.Comp && type == v.Type)
                {
                    contains = true;
                }
            }
            if (!contains)
            {
                _defaultPrefabValues.Add(new DefaultPrefabValue(component, value, type));
            }
        }

        /// <summary>
        /// Writes saved values back by type; GenericAttribute values are not restored. Each check
        /// compares the exact runtime type, so subclasses of RectTransform, Image or CanvasGroup
        /// are skipped.
        /// </summary>
        public void ResetToDefaultPrefabValues()
        {
            foreach (var low in _defaultPrefabValues)
            {
                if (low == null || low.Comp == null) continue;
                switch (low.Type)
                {
                    
                    case UITweenType.GenericAttribute:
                        break;
                    case UITweenType.Move:
                        if (low.Comp.GetType() != typeof(RectTransform))
                        {
                            break;
                        }
                        ((RectTransform)low.Comp).anchoredPosition = low.Value;
                        break;
                    case UITweenType.Rotate:
                        if (low.Comp.GetType() != typeof(RectTransform))
                        {
                            break;
                        }
                        ((RectTransform)low.Comp).rotation = Quaternion.Euler(low.Value);
                        break;
                    case UITweenType.Scale:
                        if (low.Comp.GetType() != typeof(RectTransform))
                        {
                            break;
                        }
                        ((RectTransform)low.Comp).localScale = low.Value;
                        break;
                    // Fade restores only alpha and Color only RGB, keeping the other channels as
                    // they are now.
                    case UITweenType.Fade:
                        if (low.Comp.GetType() != typeof(Image))
                        {
                            break;
                        }
                        ((Image)low.Comp).color = new Color(((Image)low.Comp).color.r, ((Image)low.Comp).color.g, ((Image)low.Comp).color.b, low.Value.x);
                        break;
                    case UITweenType.Color:
                        if (low.Comp.GetType() != typeof(Image))
                        {
                            break;
                        }
                        ((Image)low.Comp).color = new Color(low.Value.x, low.Value.y, low.Value.z, ((Image)low.Comp).color.a);
                        break;
                    case UITweenType.CanvasGroupAlpha:
                        if (low.Comp.GetType() != typeof(CanvasGroup))
                        {
                            break;
                        }
                        ((CanvasGroup)low.Comp).alpha = low.Value.x;
                        break;
                }
            }
        }

        /// <summary>
        /// Replaces the list without restoring anything, unlike OnDisable.
        /// </summary>
        public void ClearSavedPrefabValues()
        {
            _defaultPrefabValues = new List<DefaultPrefabValue>();
        }

        /// <summary>
        /// The tween is killed before restoring so no further update overwrites the restored
        /// values.
        /// </summary>
        private void OnDisable()
        {
            _currentTween?.Kill();
            ResetToDefaultPrefabValues();
            _defaultPrefabValues.Clear();
        }

        /// <summary>
        /// One saved starting value; Value holds position, Euler angles, scale, RGB, or alpha in x,
        /// depending on Type.
        /// </summary>
        private class DefaultPrefabValue
        {
            public Component Comp;
            public Vector3 Value;
            public UITweenType Type;

            public DefaultPrefabValue(Component component, Vector3 value, UITweenType type)
            {
                Comp = component;
                Value = value;
                Type = type;
            }
        }
    }
}
