/*
 * Base of the module's tweens, run in unscaled time. play calls onTweenStart once, then onTween
 * every frame until getProgress reaches 1, then onTweenEnd. toEndFrame jumps to the final state
 * without playing.
 */
using System.Collections;
using UnityEngine;

namespace Percent
{
    public class PercentTween : MonoBehaviour
    {
        public AnimationCurve animCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        public float duration = 0.3f;

        internal void play()
        {
            StopAllCoroutines();
            StartCoroutine(playTween());
        }

        private IEnumerator playTween()
        {
            float startTime = Time.unscaledTime;
            onTweenStart(startTime);
            while (getProgress(startTime) < 1f)
            {
                onTween(startTime);
                yield return null;
            }
            onTweenEnd(startTime);
        }

        /// <summary>시작 시각부터 지난 시간의 비율 (0 ~ 1).</summary>
        protected float getProgress(float startTime)
        {
            return duration <= 0f ? 1f : Mathf.Clamp01((Time.unscaledTime - startTime) / duration);
        }

        protected virtual void onTweenStart(float startTime) { }
        protected virtual void onTween(float startTime) { }
        protected virtual void onTweenEnd(float startTime) { }
        internal virtual void toEndFrame() { }
    }
}
