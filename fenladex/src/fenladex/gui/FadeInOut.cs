/*
 * Fades a CanvasGroup's alpha with DOTween between From and the alpha it had on the first
 * StartAnim call. In goes from From to that alpha and Out goes back to From, each with its own
 * ease and delay. A new call replaces any fade still running.
 */
using DG.Tweening;
using UnityEngine;

namespace fenladex.gui
{
    [RequireComponent(typeof(CanvasGroup))]
    [RequireComponent(typeof(RectTransform))]
    public class FadeInOut : Anim
    {
        public float From;
        float To;

        private Tweener tween;
        private bool toSet = false;

        public override void StartAnim(InOut inOut)
        {
            StartAnim(inOut, false);
        }

        public override void StartAnim(InOut inOut, bool immediate)
        {
            CanvasGroup cg = GetComponent<CanvasGroup>();

            // To is captured lazily on the first call, so the alpha set in the editor becomes the
            // visible target. Later calls reuse it even if the alpha has since changed.
            if (!toSet)
            {
                toSet = true;
                To = cg.alpha;
            }

            float finish;
            float start;
            Ease ease;
            float delay;

            if (inOut == InOut.In)
            {
                ease = EaseIn;
                finish = To;
                start = From;
                delay = Delay;
            }
            else
            {
                ease = EaseOut;
                finish = From;
                start = To;
                delay = DelayOut;
            }

            // Killing the previous tween, before a jump to the end too, stops two fades from competing
            // and keeps its OnComplete from firing.
            if (tween != null)
            {
                tween.Kill();
            }

            //set to end?
            if (immediate)
            {
                // An immediate run sets the end value and calls Complete within this call, so Done
                // and any automatic Out or destroy happen at once.
                cg.alpha = finish;
                Complete();
                return;
            }

            //set starting position
            if (SnapToFromPos)
            {
                cg.alpha = start;
            }

            //setup tween
            TweenParams tParam = new TweenParams();
            tParam.SetEase(ease);
            tParam.SetDelay(delay);

            tween = cg.DOFade(finish, Duration).SetAs(tParam).OnComplete(Complete);
        }
    }
}
