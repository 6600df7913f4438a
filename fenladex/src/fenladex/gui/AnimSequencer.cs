/*
 * Staggers the In and Out delays of the Anim components on direct children, in child order, so
 * they start one after another.
 */
using UnityEngine;

namespace fenladex.gui
{
    public class AnimSequencer : MonoBehaviour
    {
        [Space]
        public bool SequenceIns = false;
        public bool SequenceOuts = false;

        [InspectorButton("SequenceDo")]
        public bool SequenceNow = false;

        public bool SequenceAtRuntime = true;

        [Space]
        public float DelayInStart = 0.2f;
        public float DelayInInterval = 0.2f;
        public float DelayOutStart = 0.2f;
        public float DelayOutInterval = 0.2f;


        /// <summary> Runs once on start. </summary> 
        void Awake()
        {
            // Running in Awake lets the delays be written before the children's Start calls begin
            // their In runs.
            if(SequenceAtRuntime)
            {
                SequenceDo();
            }
        }

        /// <summary>
        /// With the defaults, the first, second and third children that carry an Anim get In delays
        /// of 0.2, 0.4 and 0.6. Children without an Anim are skipped and do not advance the delay.
        /// SequenceIns and SequenceOuts pick which delay is written, but both counters always
        /// advance.
        /// </summary>
        private void SequenceDo()
        {
            Transform t = transform;

            float dIn = DelayInStart;
            float dOut = DelayOutStart;
            for (int i = 0; i < t.childCount; i++)
            {
                Anim anim = t.GetChild(i).GetComponent<Anim>();
                if (anim == null)
                {
                    continue;
                }

                if (SequenceIns)
                {
                    anim.Delay = dIn;
                }
                if (SequenceOuts)
                {
                    anim.DelayOut = dOut;
                }

                dIn += DelayInInterval;
                dOut += DelayOutInterval;
            }
        }
    }
}
