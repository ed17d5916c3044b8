/*
 * Provides coroutine helpers that ease a CanvasGroup's alpha or a Slider's value to a target over
 * a duration, stepping once per frame. They must be run with StartCoroutine. Each one snaps to the
 * exact target at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.SoltaRix.game
{
    public static class UIExtension
    {
        /// <summary>
        /// 透明度过度
        /// </summary>
        public static IEnumerator FadeToAlpha(this CanvasGroup canvasGroup, float alpha, float duration)
        {
            var time = 0.0f;
            var originalAlpha = canvasGroup.alpha;
            // With a duration of zero or less, the loop is skipped, so there is no division by
            // zero and the value jumps straight to the target.
            while (time < duration)
            {
                time += Time.deltaTime;
                canvasGroup.alpha = Mathf.Lerp(originalAlpha, alpha, time / duration);
                yield return new WaitForEndOfFrame();
            }

            canvasGroup.alpha = alpha;
        }

        public static IEnumerator SmoothValue(this Slider slider, float value, float duration, Action completeCallback = null)
        {
            var time = 0.0f;
            var originalValue = slider.value;
            while (time < duration)
            {
                time += Time.deltaTime;
                // Lerp clamps t to 1, so the last frame never overshoots the target.
                slider.value = Mathf.Lerp(originalValue, value, time / duration);
                yield return new WaitForEndOfFrame();
            }

            slider.value = value;
            // The callback fires only after the final value is set.
            if (completeCallback != null)
            {
                completeCallback();
            }
        }
    }
}
