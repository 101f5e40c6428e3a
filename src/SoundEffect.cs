/*
 * Plays a given clip on the assigned AudioSource, replacing whatever it held.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour
{
    [SerializeField]
    AudioSource source;
    public void SetClip(AudioClip clip)
    {
        source.clip = clip;
        source.Play();
    }

}
