/*
 * Makes the linked tree fall when a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class TreeFallTrigger : MonoBehaviour
{
    [SerializeField]
    private TreeFall tree;
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            tree.Fall();
        }
    }
}
