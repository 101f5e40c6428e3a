/*
 * Records one mouse stroke while isTimeActive is set: a press creates a Line from linePrefab, each
 * frame adds the cursor's world point, and a release ends the stroke and raises DrawingFinished.
 * LineReset destroys the stroke and disables the component, so callers must set isTimeActive and
 * re-enable it first.
 */
using System;
using UnityEngine;

public class LineGenerator : MonoBehaviour
{
    public GameObject linePrefab;
    public Line activeLine;
    public bool isTimeActive = false;

    public event Action DrawingFinished;
    void Start()
    {
        LineReset();
    }

    public void LineReset()
    {
        isTimeActive = false;
        if (activeLine != null)
        {
            Destroy(activeLine.gameObject);
        }
        activeLine = null;
        this.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isTimeActive)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Debug.Log("LineGenerator: Begin draw");
                GameObject go = Instantiate(linePrefab, transform);
                activeLine = go.GetComponent<Line>();

            }
            if (Input.GetMouseButtonUp(0))
            {
                Debug.Log("LineGenerator: end draw");
                isTimeActive = false;
                DrawingFinished?.Invoke();
            }
            if (activeLine != null)
            {
                Vector3 mousePosition = Input.mousePosition;
                // The depth passed to ScreenToWorldPoint is the camera's z distance to this
                // object, so points land on its plane.
                float dist = Camera.main.transform.position.z - this.transform.position.z;
                Vector2 point = Camera.main.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, Mathf.Abs(dist)));
                activeLine.UpdateLine(point);
            }

        }
    }
}
