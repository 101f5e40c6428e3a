using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f;
    private float d;

    void OnEnable()
    {
        // The countdown restarts each time the object is enabled.
        d = effectDuration;
    }

    void Update()
    {
        if (d > 0)
        {
            d -= Time.deltaTime;

            // This runs once, because d is now ≤ 0 and the outer check skips later frames.
            if (d <= 0)
            {
                this.GetComponent<ParticleSystem>().Stop(true);
                var Comp = this.gameObject.GetComponent<CFX_Demo_Translate>();
                if (Comp != null)
                {
                    Comp.enabled = false;
                }
            }
        }
    }
}
