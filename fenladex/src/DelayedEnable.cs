using UnityEngine;

public class DelayedEnable : MonoBehaviour
{
    public MonoBehaviour DelayedBehaviour;
    public float Delay = 1;

    private float time;

    // Use this for initialization
    void Start()
    {
        // The target is disabled in Start, after its own Awake and OnEnable may already have run.
        DelayedBehaviour.enabled = false;
        time = 0;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        if (time >= Delay)
        {
            DelayedBehaviour.enabled = true;
            // Only this component is removed, and the target stays enabled.
            Destroy(this);
        }
    }
}
