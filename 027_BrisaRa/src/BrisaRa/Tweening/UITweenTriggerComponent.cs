/*
 * Plays lists of tween triggers on a target UITweenData in response to Unity lifecycle callbacks,
 * pointer and selection events, a repeating timer and explicit calls. Each Unity callback checks
 * its Enable flag and then goes through PlayAnimations(UITweenTriggerType), which picks the
 * matching list. Each entry in that list fires an optional one-shot sound and then its tween.
 * Selection shares the mouse-over flag and list with pointer enter, and deselection shares the
 * mouse-leave ones with pointer exit.
 */
using System.Collections.Generic;
using BrisaRa.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BrisaRa.Tweening
{
	/// <summary>
	/// Order 1 makes OnEnable, Start and Update run after scripts left at the default order 0.
	/// </summary>
	[DefaultExecutionOrder(1)]
	public class UITweenTriggerComponent : MonoBehaviour, IPointerClickHandler, ISelectHandler, IPointerEnterHandler, IPointerExitHandler, IDeselectHandler
	{
		public UITweenData TargetTweenComponent;
		public bool EnableOnClick;
		public bool EnableOnMouseOver;

		public bool EnableOnMouseLeave;

		public bool EnableOnActive;
		public bool EnableLoop;
		public bool EnableOnStart;
		public bool EnableOnDemand;

		public List<TweenTrigger> OnClickAnims;
		public List<TweenTrigger> MouseOverAnims;
		public List<TweenTrigger> MouseLeaveAnims;
		public List<TweenTrigger> OnActiveAnims;
		public List<TweenTrigger> LoopAnims;
		public List<TweenTrigger> OnStartAnims;
		public List<TweenTrigger> OnDemandAnims;

		public float LoopTime = 0f;

		private static bool _tweenToolEnabled;
		private float _loopElapsed;

		/// <summary>
		/// Replaces null lists with empty ones and leaves existing lists and their entries
		/// untouched, so the private PlayAnimations has a list to walk.
		/// </summary>
		public void InitialiseLists()
		{
			if (OnClickAnims == null)
			{
				OnClickAnims = new List<TweenTrigger>();
			}

			if (MouseOverAnims == null)
			{
				MouseOverAnims = new List<TweenTrigger>();
			}

			if (MouseLeaveAnims == null)
			{
				MouseLeaveAnims = new List<TweenTrigger>();
			}

			if (OnActiveAnims == null)
			{
				OnActiveAnims = new List<TweenTrigger>();
			}

			if (LoopAnims == null)
			{
				LoopAnims = new List<TweenTrigger>();
			}

			if (OnStartAnims == null)
			{
				OnStartAnims = new List<TweenTrigger>();
			}
		}

		void Start()
		{
			if (EnableOnStart)
			{
				PlayAnimations(UITweenTriggerType.OnStart);
			}
		}

		// while enabled, play the loop animations every LoopTime
		void Update()
		{
			// The && short-circuits, so time only accumulates while looping is enabled. The reset
			// drops any overshoot: with LoopTime 1 and 0.6 s frames, the loop fires at 1.2 s and
			// restarts from 0. With LoopTime 0 it fires every frame.
			if (EnableLoop && (_loopElapsed += Time.deltaTime) >= LoopTime)
			{
				_loopElapsed = 0f;
				PlayAnimations(UITweenTriggerType.OnLoop);
			}
		}

		#region Standaloene Editor

		/// <summary>
		/// Uses the mouse-over flag and animations, so gaining focus plays the same tweens as
		/// hovering.
		/// </summary>
		public void OnSelect(BaseEventData eventData)
		{
			if (EnableOnMouseOver)
			{
				PlayAnimations(UITweenTriggerType.OnSelect);
			}
		}

		public void OnDeselect(BaseEventData eventData)
		{
			if (EnableOnMouseLeave)
			{
				PlayAnimations(UITweenTriggerType.OnDeselect);
			}
		}

		#endregion

		// if component is enabled, play on active animations
		void OnEnable()
		{
			// Passes the list directly, giving the same entries as the OnActive trigger type.
			if (EnableOnActive)
			{
				PlayAnimations(OnActiveAnims);
			}
		}

		#region IPointerClickHandler

		public void OnPointerClick(PointerEventData eventData)
		{
			if (EnableOnClick)
			{
				PlayAnimations(UITweenTriggerType.PointerClick);
			}
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			if (EnableOnMouseOver)
			{
				PlayAnimations(UITweenTriggerType.PointerEnter);
			}
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			if (EnableOnMouseLeave)
			{
				PlayAnimations(UITweenTriggerType.PointerExit);
			}
		}

		#endregion

		/// <summary>
		/// Maps a trigger type to its list; selection reuses the pointer-enter list and deselection
		/// the pointer-exit list. Types without a case play nothing. This entry point does not
		/// check the Enable flags.
		/// </summary>
		public void PlayAnimations(UITweenTriggerType triggerType, bool skipSFX = false)
		{
			switch (triggerType)
			{
				case UITweenTriggerType.OnActive:
					PlayAnimations(OnActiveAnims, skipSFX);
					break;
				case UITweenTriggerType.OnStart:
					PlayAnimations(OnStartAnims, skipSFX);
					break;
				case UITweenTriggerType.OnDemand:
					PlayAnimations(OnDemandAnims, skipSFX);
					break;
				case UITweenTriggerType.OnLoop:
					PlayAnimations(LoopAnims, skipSFX);
					break;
				case  UITweenTriggerType.PointerEnter:
					PlayAnimations(MouseOverAnims, skipSFX);
					break;
				case  UITweenTriggerType.PointerExit:
					PlayAnimations(MouseLeaveAnims, skipSFX);
					break;
				case  UITweenTriggerType.PointerClick:
					PlayAnimations(OnClickAnims, skipSFX);
					break;
				case  UITweenTriggerType.OnSelect:
					PlayAnimations(MouseOverAnims, skipSFX);
					break;
				case  UITweenTriggerType.OnDeselect:
					PlayAnimations(MouseLeaveAnims, skipSFX);
					break;
				case  UITweenTriggerType.PointerDown:
					break;
				case  UITweenTriggerType.PointerUp:
					break;
			}
		}

		// play on demand animation
		public void PlayOnDemandAnimation(string animationName, bool skipSFX = false)
		{
			// Looks the animation up by name on the target instead of walking OnDemandAnims.
			this.TargetTweenComponent.PlayAnimation(animationName, 0f);
		}

		/// <summary>
		/// Entries play in list order. Each one sends its audio event as a one-shot at the world
		/// origin, unless skipSFX is set or the event is empty, and then starts its tween on
		/// TargetTweenComponent.
		/// </summary>
		private void PlayAnimations(List<TweenTrigger> anims, bool skipSFX = false)
		{
			foreach (TweenTrigger anim in anims)
			{
				if (!skipSFX)
				{
					if (!anim.AudioEvent.IsNullOrEmpty())
					{
						AudioManager.PlayOneShot(anim.AudioEvent, Vector3.zero);
					}
				}

				this.TargetTweenComponent.PlayAnimation(anim);
			}
		}
	}
}
