/*
 * Carries two public flags, effectActivated and effectRemoved, that EffectCoverPanel reads, and
 * pauses this object's particle system on Start if one is attached.
 */
using UnityEngine;

public class EffectCoverObject : MonoBehaviour {

    public bool effectActivated = false;
    public bool effectRemoved = false;

    void Start ()
    {
        if (GetComponent<ParticleSystem>() != null)
        {
            GetComponent<ParticleSystem>().Pause();
        }
    }

    void OnTriggerEnter(Collider other)
    {
    }
}
