/*
 * Fades a set of UI graphics between transparent and opaque with a coroutine, starting fully
 * transparent from Awake. The fadeIn flag records the current target, so FadeIn and FadeOut are
 * ignored while a fade runs or when already in that state.
 */
using System.Collections;
using Rennelor.Tools.Utils;
using UnityEngine;
using UnityEngine.UI;

public class FadeUIGraphics : MonoBehaviour
{
	enum State
	{
		FadeIn,
		FadeOut,
	}

	[SerializeField]
	private Graphic[] _fadeGraphics = null;

	public float fadeInDuration = 0.5f;
	public float fadeOutDuration = 0.5f;
	
	private bool isFading = false;
	private bool fadeIn = false;

	void Awake()
	{
		SetAlpha(0);
		isFading = false;
	}

	private void SetAlpha(float alpha)
	{
		for(int i = 0; i < _fadeGraphics.Length; i++)
		{
			_fadeGraphics[i].SetAlpha(alpha);
		}
			
	}

	public void FadeIn()
	{
		if(!isFading && !fadeIn)
		{
			fadeIn = true;
			StartCoroutine(FadeTo(1.0f, 0.0f, fadeInDuration));
		}
	}

	public void FadeOut()
	{
		if(!isFading && fadeIn)
		{
			fadeIn = false;
			StartCoroutine(FadeTo(0.0f, 1.0f, fadeOutDuration));
		}
	}

	/// <summary>
	/// Alpha runs from 'from' to 'to'; with duration 0.5 and 0.1 second frames it steps 0.2, 0.4
	/// and so on, and the final SetAlpha lands exactly on the target.
	/// </summary>
	private IEnumerator FadeTo(float to, float from, float duration)
	{
		isFading = true;

		float elapsed = 0;

		while(elapsed < duration)
		{
			elapsed += Time.deltaTime;
			float alpha = Mathf.Lerp(from, to, elapsed / duration);
			SetAlpha(alpha);
			yield return CoroutineUtils.WaitForEndOfFrame;
		}

		SetAlpha(to);
		isFading = false;
	}
}
