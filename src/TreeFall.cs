/*
 * Clears isKinematic and pushes the body along the object's right axis.
 */
using UnityEngine;

public class TreeFall : MonoBehaviour
{
    [SerializeField]
    private Rigidbody rb; 

    [SerializeField]
    private float force;

    public void Fall()
    {
        rb.isKinematic = false;
        rb.AddForce(transform.right * force);
    }
}
