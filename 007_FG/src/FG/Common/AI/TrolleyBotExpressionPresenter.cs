/*
 * Cross-fades a mesh between expression frames using shader properties, driven by a remote call so
 * every peer plays the change. InvokeTrolleyBotExpressionRMI sends the index to
 * ChangeTrolleyBotExpression. That method moves the previous target frame into the current slot,
 * resets progress, and runs a coroutine that raises progress to 1. Any fade already running is
 * stopped first.
 */
using System.Collections;
using FG.Common.Network;
using FG.Common.Audio;
using UnityEngine;

namespace FG.Common.AI
{
	public class TrolleyBotExpressionPresenter : RMIBehaviour
	{
		[SerializeField]
		private float _expressionChangeDuration = 0.8f;

		[SerializeField]
		private MeshRenderer _meshRenderer;

		[SerializeField]
		private TrolleyBotAudio _trolleyBotAudio;

		private const string CurrentFrameVariableName = "_CurrentFrame";
		private const string NextFrameVariableName = "_NextFrame";
		private const string PlaybackProgressVariableName = "_Progress";

		private MaterialPropertyBlock _matPropertyBlock;
		private Coroutine _expressionLerpCoroutine = null;
		private int _indexChangeExpression;

		protected override void Awake()
		{
			base.Awake();
			_matPropertyBlock = new MaterialPropertyBlock();
			// Reads the renderer's existing block so properties already on it survive each
			// SetPropertyBlock.
			_meshRenderer.GetPropertyBlock(_matPropertyBlock);
		}

		#region Tell Clients To Change Expression

		protected override void RegisterRemoteMethods()
		{
			// The returned index is what InvokeTrolleyBotExpressionRMI uses to address this
			// method.
			_indexChangeExpression = RegisterRemoteMethod("ChangeTrolleyBotExpression", typeof(System.Action<float>));
		}

		private void ChangeTrolleyBotExpression(float nextExpressionIndex)
		{
			// The old target becomes the start frame, so a change made mid-fade jumps to that
			// target instead of blending from the partial mix.
			var lastIndex = _matPropertyBlock.GetFloat(NextFrameVariableName);
			_matPropertyBlock.SetFloat(CurrentFrameVariableName, lastIndex);
			_matPropertyBlock.SetFloat(NextFrameVariableName, nextExpressionIndex);
			_matPropertyBlock.SetFloat(PlaybackProgressVariableName, 0);
			_meshRenderer.SetPropertyBlock(_matPropertyBlock);

			if (_expressionLerpCoroutine != null) 
			{
				StopCoroutine(_expressionLerpCoroutine);
			}
			
			_expressionLerpCoroutine = StartCoroutine(LerpExpressionOnChange());

			if (_trolleyBotAudio != null)
			{
				_trolleyBotAudio.OnExpressionChanged((int)nextExpressionIndex);
			}
		}

		private IEnumerator LerpExpressionOnChange()
		{
			// With a duration of 0.8, progress is timer/0.8 each frame. The call after the loop
			// pins it to exactly 1.
			for (float timer = 0; timer < _expressionChangeDuration; timer += Time.deltaTime)
			{
				UpdateExpressionLerp(timer / _expressionChangeDuration);
				yield return null;
			}

			UpdateExpressionLerp(1);
			_expressionLerpCoroutine = null;
		}

		private void UpdateExpressionLerp(float progress)
		{
			_matPropertyBlock.SetFloat(PlaybackProgressVariableName, Mathf.Clamp01(progress));
			_meshRenderer.SetPropertyBlock(_matPropertyBlock);
		}

		public void InvokeTrolleyBotExpressionRMI(float expressionIndex)
		{
			InvokeMethodEverywhere(_indexChangeExpression, expressionIndex);
		}

		#endregion
	}
}
