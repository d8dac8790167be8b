/*
 * Fades a RawImage's color from fromColor to toColor as a PercentTween step. Awake caches the
 * image, and onTweenStart computes the difference once per run. onTween subtracts a curve-scaled
 * share of that difference, and both the normal end and a skip pin the color to toColor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Percent
{
    public class ColorTween : PercentTween
    {
        // 컬러 Tween에 사용될 변수
        public Color fromColor;
        public Color toColor;

        private RawImage image;
        private Color deltaColor;

        void Awake()
        {
            image = GetComponent<RawImage>();
        }

        protected override void onTweenStart(float startTime)
        {
            // 타이머 시작시 최초 한번만 계산.
            deltaColor = fromColor - toColor;
        }

        /// <summary>
        /// With a curve value of 0 the result is fromColor, and with 1 it is fromColor - (fromColor
        /// - toColor) = toColor; for an alpha running from 0 to 1, a curve value of 0.5 gives alpha
        /// 0.5.
        /// </summary>
        protected override void onTween(float startTime)
        {
            // FromColor ~ ToColor 점진적 색상 변화.
            image.color = fromColor - (deltaColor * animCurve.Evaluate(getProgress(startTime)));
        }

        protected override void onTweenEnd(float startTime)
        {
            // 최종 색상값으로 픽스.
            image.color = toColor;
        }

        internal override void toEndFrame()
        {
            image.color = toColor;
        }
    }
}
