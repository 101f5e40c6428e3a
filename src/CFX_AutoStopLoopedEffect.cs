/*
 * Counts down effectDuration from each enable, then stops the ParticleSystem and its children once
 * and disables any CFX_Demo_Translate on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f;
    private float timeLeft;

    void OnEnable()
    {
        // Reset here so that re-enabling the object replays the full duration.
        timeLeft = effectDuration;
    }

    void Update()
    {
        if (timeLeft > 0)
        {
            timeLeft -= Time.deltaTime;

            // This runs once, because timeLeft is now ≤ 0 and the outer check skips later frames.
            if (timeLeft <= 0)
            {
                this.GetComponent<ParticleSystem>().Stop(true);
                var translate = this.gameObject.GetComponent<CFX_Demo_Translate>();
                if (translate != null)
                {
                    translate.enabled = false;
                }
            }
        }
    }
}
