/*
 * Fades a set of UI graphics between transparent and opaque with a coroutine that lerps alpha
 * every frame, then sets whether they catch raycasts once the fade ends. Awake starts them hidden.
 * Fade-in sets raycasts as requested, while fade-out and the instant hide turn them off.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Rennelor.Tools.Utils;

[RequireComponent(typeof(Image))]
public class TweenFade : MonoBehaviour {
 public float fadeInDuration;
 public float fadeOutDuration;
 [SerializeField]
 private Graphic[] _fadeGraphics;
 private WaitForEndOfFrame _wait = CoroutineUtils.WaitForEndOfFrame;

 private void Awake()
 {
   SetAlpha(0);
 }
 private void SetAlpha(float alpha)
 {
   for (int i = 0; i < _fadeGraphics.Length; i++)
   {
     _fadeGraphics[i].SetAlpha(alpha);
   }
 }

 private IEnumerator FadeTo(float to, float from, float duration, Action onComplete)
 {
   float elapsed = 0.0f;
   // With a duration of zero or less the loop is skipped and alpha jumps straight to the target.
   while (elapsed < duration)
   {
     elapsed += Time.deltaTime;
     // Lerp clamps t to 1, so an overshooting last frame cannot pass the target; the SetAlpha
     // after the loop pins the exact end value.
     float alpha = Mathf.Lerp(from, to, elapsed / duration);
     SetAlpha(alpha);
     yield return _wait;
   }
   SetAlpha(to);
   onComplete?.Invoke();
   yield break;
 }

 public void FadeIn(Action OnComplete, bool canBeSelectedByCursor = true)
 {
   StartCoroutine(FadeTo(1.0f, 0.0f, fadeInDuration, () =>
   {
     OnComplete();
     SetRaycast(canBeSelectedByCursor);
   }));
 }

 public void FadeOut(Action OnComplete)
 {
   StartCoroutine(FadeTo(0.0f, 1.0f, fadeOutDuration, () =>
   {
     OnComplete();
     SetRaycast(false);
   }));
 }

 public void FadeOutInstantly()
 {
   SetAlpha(0);
   SetRaycast(false);
 }

 private void SetRaycast(bool value)
 {
   for (int i = 0; i < _fadeGraphics.Length; i++)
   {
     _fadeGraphics[i].raycastTarget = value;
   }
 }
 /// <summary>
 /// Leaves raycastTarget as it was, unlike FadeOutInstantly.
 /// </summary>
 public void FadeInInstantly()
 {
   SetAlpha(1f);
 }
}
