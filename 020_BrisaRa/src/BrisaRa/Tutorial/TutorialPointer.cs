/*
 * Loops a pointer back and forth between two local positions with eased tweens, each tween's
 * completion starting the opposite one. With auto-play set, the loop begins whenever the component
 * is enabled.
 */
using DG.Tweening;
using UnityEngine;

namespace BrisaRa.Tutorial
{
	[ExecuteInEditMode]
	public class TutorialPointer : MonoBehaviour
	{
		#region Inspector
		[SerializeField]
		private float _animationTime = 1f;
	
		[SerializeField]
		private Vector3 _startPoint;
	
		[SerializeField]
		private Vector3 _endPoint;
	
		[SerializeField]
		private Ease _easeType = Ease.InQuart;

		[SerializeField]
		private bool _autoPlayOnEnable = false;

		#endregion

		#region Unity
		private void OnEnable()
		{
			if (_autoPlayOnEnable)
			{
				Ping();
			}
		}

		#endregion

		/// <summary>
		/// Ping and Pong restart each other on completion, so a single call keeps the loop going.
		/// </summary>
		private void Ping()
		{
			var tween = transform.DOLocalMove(_endPoint, _animationTime).SetEase(_easeType);
			tween.onComplete = Pong;
		}

		private void Pong()
		{
			var tween = transform.DOLocalMove(_startPoint, _animationTime).SetEase(_easeType);
			tween.onComplete = Ping;
		}
	}
}
