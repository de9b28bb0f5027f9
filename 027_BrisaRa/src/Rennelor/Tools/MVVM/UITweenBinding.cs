/*
 * Base for bindings that play one configured tween on a sibling UITweenData when a bound value
 * passes a comparison against a stored value. Subclasses implement HandleChanged and call
 * PlayTween.
 */
using BrisaRa.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Rennelor.Tools.MVVM
{
    [RequireComponent(typeof(UITweenData))]
    public abstract class UITweenBinding<T> : PropertyBinding<T>
    {
        [SerializeField] protected CompareType _compareType;
        [SerializeField] protected T _valueToCompare;
        
        [Header("Tween")]
        [SerializeField] protected UITweenData _uiTweenData;
        [SerializeField] protected TweenTrigger _tweenTrigger;
        
        private void OnValidate()
        {
            // Fills the reference from the same GameObject when it is unset; RequireComponent
            // ensures one exists there.
            if (!_uiTweenData) _uiTweenData = GetComponent<UITweenData>();
        }
        
        protected void PlayTween()
        {
            _uiTweenData.PlayAnimation(_tweenTrigger);
        }
    }
}
