using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AudioSource))]
public class CollisionSound : MonoBehaviour
{
    /// <summary> The minimum magnitude the collision must be to play the sound - filters out accidental collisions. </summary> 
    public float MagnitudeThreshold = 2;
    /// <summary> Whether or not the volume of the sound should be adjusted to the collision's force. </summary> 
    public bool ScaleVolume = true;
    /// <summary> What collision magnitude should be to play the sound at maximum volume. </summary> 
    public float MagnitudeMax = 4;
    private AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Plays the audio source if the magnitude of the collision is at least the magnitude threshold.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        // The test is strictly greater, so a hit exactly at the threshold stays silent.
        if (collision.relativeVelocity.magnitude > MagnitudeThreshold)
        {
            if (ScaleVolume)
            {
                float mag = collision.relativeVelocity.magnitude;
                // Maps threshold..max onto volume 0..1. With the defaults 2 and 4, a speed of 3
                // gives 0.5. Volume is graded only when MagnitudeMax exceeds MagnitudeThreshold.
                audioSource.volume = Mathf.Clamp01((mag - MagnitudeThreshold)/(MagnitudeMax - MagnitudeThreshold));
            }

            audioSource.Play();
        }
    }
}
