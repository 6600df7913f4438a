using UnityEngine;

public class DelayedDestroy : MonoBehaviour
{
    public float Delay = 1;

    private float time = 0;

    // Use this for initialization
    void Start()
    {
        time = 0;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;

        // Removes the whole GameObject, not just this component, once the delay has passed.
        if (time > Delay)
        {
            Destroy(gameObject);
        }
    }
}
