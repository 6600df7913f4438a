using UnityEngine;

public class DestroyOnStart : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // The object is removed on its first Start, after its Awake and OnEnable have run.
        Destroy(gameObject);
    }
}
