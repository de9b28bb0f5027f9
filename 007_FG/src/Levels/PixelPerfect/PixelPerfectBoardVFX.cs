/*
 * Drives the board's completion fanfare. StartFanfare runs a coroutine that swaps the screen
 * overlay to the fanfare property block and repeatedly inverts both of the board's screens for the
 * given duration. StopFanfare ends that coroutine and restores the normal block.
 * SetScreenOverlayRenderer must run first, since it builds both property blocks from the overlay
 * renderer.
 */
using MIVAREX.Utility;
using System.Collections;
using UnityEngine;

namespace Levels.PixelPerfect
{
    public class PixelPerfectBoardVFX : MonoBehaviour
    {
        [SerializeField] private PixelPerfectBoard _board;

        [SerializeField] private PixelPerfectScreenVFXSO _normalPropBlockConfig;
        [SerializeField] private PixelPerfectScreenVFXSO _fanfarePropBlockConfig;

        [SerializeField, Tooltip("The number of times the pixel will turn on and off each second.")]
        private float _pixelFlashFrequency = 1.0f;

        private Renderer _screenOverlayRenderer;
        private Coroutine _fanfareRoutine;

        public void SetScreenOverlayRenderer(Renderer renderer)
        {
            _screenOverlayRenderer = renderer;
            _normalPropBlockConfig.Initialise(_screenOverlayRenderer);
            _fanfarePropBlockConfig.Initialise(_screenOverlayRenderer);
        }

        public void StartFanfare(float duration)
        {
            // The handle is kept so StopFanfare can end the flashing.
            _fanfareRoutine = StartCoroutine(FlashPixels(duration));
        }
        
        public void StopFanfare()
        {
            if (_fanfareRoutine != null)
            {
                StopCoroutine(_fanfareRoutine);
            }
            else
            {
                GDbg.DebugLogWarning("[PixelPerfectBoardVFX][StopFanfare] - [DO NOT IGNORE] - FanFareRoutine was null. This should not happen and most likely the StartFanFare RMI failed to be invoked locally");
            }
            // Restored even when no routine was found, so the overlay returns to its normal look
            // either way.
            _screenOverlayRenderer.SetPropertyBlock(_normalPropBlockConfig.PropertyBlock);
        }

        private IEnumerator FlashPixels(float duration)
        {
            _screenOverlayRenderer.SetPropertyBlock(_fanfarePropBlockConfig.PropertyBlock);

            float totalFlashTime = 0.0f;
            // Half a period, since each on and each off is one inversion: a frequency of 1 gives
            // 0.5 s between inversions, and 2 gives 0.25 s.
            float flashWait = 1.0f / _pixelFlashFrequency / 2;
            // Starting at the full wait makes the first inversion happen on the first frame.
            float timeSinceLastFlash = flashWait;

            while (totalFlashTime < duration)
            {
                if (timeSinceLastFlash >= flashWait)
                {
                    InvertPixels(_board.DisplayScreen);
                    InvertPixels(_board.InputScreen);
                    // Keeps the overshoot past the wait instead of resetting to zero, so long
                    // frames do not shift the rhythm.
                    timeSinceLastFlash %= flashWait;
                }

                totalFlashTime += Time.deltaTime;
                timeSinceLastFlash += Time.deltaTime;
                yield return null;
            }
        }

        private void InvertPixels(BinaryPixelArray screen)
        {
            // The bitwise complement of the whole value flips every pixel at once.
            screen.Value = ~screen.Value;
        }
    }
}
