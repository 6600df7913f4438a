/*
 * Destroys this object after its particle system's duration, unless the system loops.
 */
using UnityEngine;

public class AutoDestroyingParticleFx : MonoBehaviour
{
    void Start()
    {
        ParticleSystem p = GetComponent<ParticleSystem>();
        if(p.loop == false)
        {
            Destroy(gameObject, p.duration);
        }
    }
}
