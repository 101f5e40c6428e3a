/*
 * Plays the fall clip when any collider enters this trigger, whatever its tag.
 */
using UnityEngine;

public class TreeTrigger : MonoBehaviour
{
    [SerializeField]
    private SoundEffect soundEffect;

    [SerializeField] 
    private AudioClip fallAudioClip;
    void OnTriggerEnter(Collider other)
    {
        soundEffect.SetClip(fallAudioClip);
    }
}
