/*
 * Holds a particle effect paused from Awake and plays it every frame while isPick is set, or once
 * when PlayParticle is called.
 */
using UnityEngine;

public class SeedPickUpble : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem particleSystem;

    [SerializeField]
    private bool isPick;
    private void Awake()
    {
        particleSystem.Pause();
    }
    // Update is called once per frame
    void Update()
    {
        if (isPick)
        {
            PlayParticle();
        }
    }

    public void PlayParticle()
    {
        particleSystem.Play();
    }
}
