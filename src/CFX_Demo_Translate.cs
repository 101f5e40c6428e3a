/*
 * Sets a random local rotation at Start, then moves the object each frame along axis in its own
 * space.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
    public float speed = 30f;
    public bool gravity;
    public Vector3 rotation = Vector3.forward;
    public Vector3 axis = Vector3.forward;
    private Vector3 dir;

    void Start()
    {
        dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));            
        // With the default rotation, only the z angle stays random.
        dir.Scale(rotation);
        transform.localEulerAngles = dir;
    }
    void Update()
    {
        transform.Translate(axis * speed * Time.deltaTime, Space.Self);
    }
}
