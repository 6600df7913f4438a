/*
 * Slides a RectTransform along one axis of its anchored 3D position, tweened with DOTween, between
 * From and the coordinate it held on the first StartAnim call. In moves from From to that
 * coordinate and Out moves back, each with its own ease and delay. The other two axes are left
 * where they are.
 */
using DG.Tweening;
using UnityEngine;

namespace fenladex.gui
{
    [RequireComponent(typeof (RectTransform))]
    public class SlideInOut : Anim
    {
        public enum Axis
        {
            X,
            Y,
            Z
        }

        public Axis SlideAxis;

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
            RectTransform rect = GetComponent<RectTransform>();

            // The resting coordinate is read once, so a panel laid out in place becomes the In
            // target. For example, resting at x 0 with From -800, In slides from -800 to 0 and Out
            // slides from 0 back to -800.
            if (!toSet)
            {
                toSet = true;

                if (SlideAxis == Axis.X)
                {
                    To = rect.anchoredPosition3D.x;
                }
                else if (SlideAxis == Axis.Y)
                {
                    To = rect.anchoredPosition3D.y;
                }
                else if (SlideAxis == Axis.Z)
                {
                    To = rect.anchoredPosition3D.z;
                }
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

            // Both endpoints copy the current position and overwrite only the slid axis, so the
            // other axes keep the values they have when the run starts.
            Vector3 startPos = rect.anchoredPosition3D;
            Vector3 finishPos = startPos;

            if (SlideAxis == Axis.X)
            {
                startPos.x = start;
                finishPos.x = finish;
            }
            else if (SlideAxis == Axis.Y)
            {
                startPos.y = start;
                finishPos.y = finish;
            }
            else if (SlideAxis == Axis.Z)
            {
                startPos.z = start;
                finishPos.z = finish;
            }

            // Killing the previous tween, before a jump to the end too, stops two slides from competing
            // and keeps its OnComplete from firing.
            if (tween != null)
            {
                tween.Kill();
            }

            //set to end?
            if (immediate)
            {
                rect.anchoredPosition3D = finishPos;
                Complete();
                return;
            }

            //set starting position
            if (SnapToFromPos)
            {
                // Without SnapToFromPos the tween starts from wherever the rect is now, so an Out
                // that interrupts an In carries on from there rather than jumping to To first.
                rect.anchoredPosition3D = startPos;
            }

            //setup tween
            TweenParams tParam = new TweenParams();
            tParam.SetEase(ease);
            tParam.SetDelay(delay);

            // DOTween runs this tween from the current position, so finishPos is the only endpoint
            // it needs; startPos takes effect only through the snap above.
            tween = rect.DOAnchorPos3D(finishPos, Duration).SetAs(tParam).OnComplete(Complete);
        }
    }
}
