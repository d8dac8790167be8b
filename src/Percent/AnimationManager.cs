/*
 * Plays the promotion's show and hide tweens (the images fading in and out), or jumps them to
 * their end when animation is skipped.
 */
using UnityEngine;

namespace Percent
{
    public class AnimationManager : MonoBehaviour
    {
        public PercentTween[] showTweens;
        public PercentTween[] hideTweens;

        internal void playShowAnimation()
        {
            foreach (PercentTween tween in showTweens) tween.play();
        }

        internal void showAnimationToEnd()
        {
            foreach (PercentTween tween in showTweens) tween.toEndFrame();
        }

        internal void playHideAnimation()
        {
            foreach (PercentTween tween in hideTweens) tween.play();
        }

        internal void hideAnimationToEnd()
        {
            foreach (PercentTween tween in hideTweens) tween.toEndFrame();
        }
    }
}
