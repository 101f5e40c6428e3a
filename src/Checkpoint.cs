using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    [SerializeField]
    private Transform checkPointTransform;

    /// <summary>
    /// Only objects tagged Player change the checkpoint, and that object must carry PlayerMovement.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // Checks if the collider is marked with tag
        if (other.CompareTag("Player"))
        {
            // Updates the checkpoint transform
            other.gameObject.GetComponent<PlayerMovement>().checkpoint = checkPointTransform;
        }
    }


}
