/*
 * Drives the local position, rotation and scale, and a colour's alpha, from AnimationCurves
 * sampled with a progress value from 0 to 1, either looping or playing once. Position and rotation
 * curves give offsets from the pose captured in Start, while scale and alpha curves give the
 * values themselves. Each group is applied only when its Animate flag is set, and Restart rewinds
 * the clock and resumes a one-shot run that has stopped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CurveAnimator : MonoBehaviour
{
    [Serializable]
    public class ValueGroup
    {
        public bool Animate = false;
        public float AxisScale = 1.0f;
        public AnimationCurve X = new AnimationCurve();
        public AnimationCurve Y = new AnimationCurve();
        public AnimationCurve Z = new AnimationCurve();
    }

    [Serializable]
    public class SimpleValueGroup
    {
        public bool Animate = false;
        public float AxisScale = 1.0f;
        public AnimationCurve A = new AnimationCurve();
    }

    public float AnimationTime = 1f;
    public bool Loop = true;

    public ValueGroup Movement = new ValueGroup();
    public ValueGroup Rotation = new ValueGroup();
    public ValueGroup Scale = new ValueGroup();

    public SimpleValueGroup Transparency = new SimpleValueGroup();

    public bool TransparencyUsesImage = false;

    private Vector3 startPosition;
    /// <summary>
    /// Kept as Euler angles so each axis's curve offset can be added in degrees.
    /// </summary>
    private Vector3 startRotation;

    private bool running = true;

    /// <summary>
    /// Seconds into the current cycle. It is advanced only after this frame's sample is taken, so
    /// the first frame samples the curves at 0.
    /// </summary>
    private float currentTime = 0;

    // Use this for initialization
    void Start()
    {   
        startPosition = this.transform.localPosition;
        startRotation = this.transform.localRotation.eulerAngles;
    }

    public void Restart()
    {
        currentTime = 0;
        running = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (running)
        {
            if (Loop)
            {
                // Wraps the clock into the cycle; with AnimationTime 1, a clock of 1.02 becomes
                // 0.02.
                currentTime = currentTime % AnimationTime;
            }
            else
            {
                // In one-shot mode the clock is pinned to the end and updating stops, but the end
                // pose is still applied this frame because apercent becomes 1.
                if (currentTime > AnimationTime)
                {
                    currentTime = AnimationTime;
                    running = false;
                }
            }

            float apercent = Mathf.Clamp01(currentTime / AnimationTime);

            currentTime += Time.deltaTime;

            if (Movement.Animate)
            {
                Vector3 vsmovement = new Vector3();
                vsmovement.x = startPosition.x + (Movement.X.Evaluate(apercent) * Movement.AxisScale);
                vsmovement.y = startPosition.y + (Movement.Y.Evaluate(apercent) * Movement.AxisScale);
                vsmovement.z = startPosition.z + (Movement.Z.Evaluate(apercent) * Movement.AxisScale);
                this.transform.localPosition = vsmovement;
            }

            if (Rotation.Animate)
            {
                Vector3 vsrotation = new Vector3();
                // Curve values count whole turns: a value of 0.25 with AxisScale 1 adds 90 degrees
                // to the starting angle.
                vsrotation.x = startRotation.x + (Rotation.X.Evaluate(apercent) * Rotation.AxisScale * 360);
                vsrotation.y = startRotation.y + (Rotation.Y.Evaluate(apercent) * Rotation.AxisScale * 360);
                vsrotation.z = startRotation.z + (Rotation.Z.Evaluate(apercent) * Rotation.AxisScale * 360);
                Quaternion newQuaternion = new Quaternion();
                newQuaternion.eulerAngles = vsrotation;
                this.transform.localRotation = newQuaternion;
            }

            if (Scale.Animate)
            {
                Vector3 scale = new Vector3();
                // Scale is not relative to the starting scale, so a curve sitting at 0 collapses
                // the object; the curves must hold the wanted scale itself.
                scale.x = (Scale.X.Evaluate(apercent) * Scale.AxisScale);
                scale.y = (Scale.Y.Evaluate(apercent) * Scale.AxisScale);
                scale.z = (Scale.Z.Evaluate(apercent) * Scale.AxisScale);
                this.transform.localScale = scale;
            }

            if (Transparency.Animate)
            {
                // Only alpha is replaced. The current colour is read first from the Image or from
                // the renderer's material, so its RGB is kept.
                Color c;
                if(TransparencyUsesImage)
                {
                    c = GetComponent<Image>().color;
                }
                else
                {
                    c = GetComponent<Renderer>().material.color;
                }
                c.a = Transparency.A.Evaluate(apercent) * Transparency.AxisScale;
                if(TransparencyUsesImage)
                {
                    GetComponent<Image>().color = c;
                }
                else
                {
                    GetComponent<Renderer>().material.color = c;
                }
            }
        }
    }
}
