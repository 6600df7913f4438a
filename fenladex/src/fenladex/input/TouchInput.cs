/*
 * Presents touches as an array of TouchPoint values rebuilt every frame in Update. On devices
 * without touch support, the left mouse button stands in for them. It registers itself with
 * Dependencies in Awake so other code can read Touches, Touch and TouchCount. An Ended point gets
 * StationaryTapCount 1 when it lifts within Screen.dpi × 0.2 pixels (a fifth of an inch) of where
 * it went down. The mouse counts as Moved only past a tenth of an inch per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace fenladex.input
{
    public class TouchInput : MonoBehaviour
    {
        public struct TouchPoint
        {
            public Vector2 Position;
            public TouchPhase Phase;
            public int FingerId;
            public int TapCount;
            public int StationaryTapCount;
        }

        private bool hasTouch;

        private TouchPoint[] touches = new TouchPoint[0];

        private Vector2 lastMousePos;

        private float movedLimit, tapLimit;

        /// <summary>
        /// A single shared press point. With several fingers, the latest Began overwrites it, so
        /// every finger's tap test measures from that last press.
        /// </summary>
        private Vector2 downAt;

        void Awake()
        {
            Dependencies.Set(this);
            hasTouch = Input.touchSupported;
            // Screen.dpi is 0 when Unity cannot determine it; both limits are then 0, so no tap is
            // ever detected.
            movedLimit = Screen.dpi*0.1f;
            tapLimit = Screen.dpi * 0.2f;

            Debug.Log("hasTouch " + hasTouch);
        }

        /// <summary>
        /// Disabling also empties the points, so readers see no touches while Update is stopped.
        /// </summary>
        public void Enable(bool enable)
        {
            enabled = enable;
            if (!enabled)
            {
                touches = new TouchPoint[0];
            }
        }

        /// <summary> Quickly make the touch update as end so it doesnt lag behind</summary> 
        public void EndAndLaterClearTouches()
        {
            StartCoroutine(EndAndLaterClearTouchesDo());
        }

        /// <summary>
        /// Marks every current point Ended at once, so readers treat the touches as finished
        /// straight away, then empties the array a frame later.
        /// </summary>
        private IEnumerator EndAndLaterClearTouchesDo()
        {
            for (int i = 0; i < touches.Length; i++)
            {
                touches[i].Phase = TouchPhase.Ended;
            }
            yield return null;
            touches = new TouchPoint[0];
        }


        // Update is called once per frame
        void Update()
        {
            if (hasTouch)
            {
                if (Input.touchCount != touches.Length)
                {
                    // The array is reused while the touch count is unchanged. An array taken
                    // earlier from Touches can therefore show newer values, while the mouse and
                    // no-input paths always allocate a new one.
                    touches = new TouchPoint[Input.touchCount];
                }
                int size = 0;
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch t = Input.GetTouch(i);
                    TouchPoint tp = new TouchPoint();

                    tp.Position = t.position;
                    tp.Phase = t.phase;
                    tp.FingerId = t.fingerId;
                    tp.TapCount = t.tapCount;

                    if (tp.Phase == TouchPhase.Began)
                    {
                        downAt = tp.Position;
                    }

                    if (tp.Phase == TouchPhase.Ended)
                    {                       
                        if (Vector2.Distance(downAt, tp.Position) < tapLimit)
                        {
                            tp.StationaryTapCount = 1;
                        }
                    }

                    touches[size++] = tp;
                }
            }
            else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
            {
                TouchPoint tp = new TouchPoint();

                tp.Position = Input.mousePosition;
                tp.FingerId = 0;

                // Moved or Stationary is judged against the mouse position of the previous held
                // frame; a press or release then overrides the phase.
                if (Vector2.Distance(lastMousePos, tp.Position) > movedLimit)
                {
                    tp.Phase = TouchPhase.Moved;
                }
                else
                {
                    tp.Phase = TouchPhase.Stationary;
                }

                if (Input.GetMouseButtonDown(0))
                {
                    tp.Phase = TouchPhase.Began;
                    downAt = tp.Position;
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    tp.Phase = TouchPhase.Ended;

                    if (Vector2.Distance(downAt, tp.Position) < tapLimit)
                    {
                        tp.StationaryTapCount = 1;
                    }
                }

                touches = new TouchPoint[1];
                touches[0] = tp;
                lastMousePos = tp.Position;
            }
            else
            {
                touches = new TouchPoint[0];
            }
        }

        public TouchPoint[] Touches
        {
            get
            {
                return touches;
            }
        }

        public TouchPoint Touch
        {
            get
            {
                // Throws when there are no touches, so TouchCount must be checked first.
                return touches[0];
            }
        }

        public bool HasTouch
        {
            get
            {
                return hasTouch;
            }
        }

        public int TouchCount
        {
            get
            {
                return touches.Length;
            }
        }
    }
}
