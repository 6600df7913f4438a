/*
 * Base class for GUI tweens that run in an In or an Out direction. Subclasses implement StartAnim
 * and must call Complete when a run ends. Complete raises Done, then either starts the Out run
 * once automatically, on AnimOutOverride if one is set, or destroys the object when
 * DestroyWhenDone is set. With TriggerOnStart, the In run begins in Start.
 */
using DG.Tweening;
using UnityEngine;

namespace fenladex.gui
{
    public abstract class Anim : MonoBehaviour
    {
        public enum InOut
        {
            In,
            Out
        }

        [Header("Triggers")]
        public bool TriggerOnStart = true;

        public bool AutoAnimOut = false;
        public bool DestroyWhenDone = false;

        [Header("Easing")]
        public Ease EaseIn = Ease.OutCubic;
        public Ease EaseOut = Ease.InCubic;

        [Header("Timings")]
        public float Delay = 0;
        public float DelayOut = 0;
        public float Duration = 0.5f;

        public bool SnapToFromPos = true;

        [Header("Other")]
        public Anim AnimOutOverride;

        private bool autoAnimOutDone = false;

        // Use this for initialization
        void Start()
        {
            if (TriggerOnStart)
            {
                StartAnim(InOut.In);
            }
        }

        public abstract void StartAnim(InOut inOut);

        public abstract void StartAnim(InOut inOut, bool immediate);

        public delegate void DoneHandler();

        public event DoneHandler Done;

        protected void Complete()
        {
            if(Done!=null)
            {
                Done();
            }
            // autoAnimOutDone limits the automatic Out to one run. On the next Complete this
            // branch is skipped and the DestroyWhenDone branch is reached instead.
            if (AutoAnimOut&&!autoAnimOutDone)
            {
                autoAnimOutDone = true;
                if (AnimOutOverride != null)
                {
                    AnimOutOverride.StartAnim(Anim.InOut.Out);
                }
                else
                {
                    StartAnim(Anim.InOut.Out);
                }
            }
            else if (DestroyWhenDone)
            {
                Destroy(gameObject);
            }
        }
    }
}
