/*
 * Holds the points of one drawn stroke and mirrors them into a LineRenderer, skipping positions
 * too close to the last point.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Line : MonoBehaviour
{
    public LineRenderer lineRenderer;
    private List<Vector2> points;
    [SerializeField]
    private float minDistThreshold = 0.1f;
    public void UpdateLine(Vector2 position)
    {
        // The list is created on the first call, so GetPoints returns null until a point exists.
        if (points == null)
        {
            points = new List<Vector2>();
            SetPoint(position);
        }
        else if (Vector2.Distance(points.Last(), position) > minDistThreshold)
        {
            SetPoint(position);
        }
        
    }

    private void SetPoint(Vector2 newPoint)
    {
        points.Add(newPoint);
        lineRenderer.positionCount = points.Count;
        lineRenderer.SetPosition(points.Count - 1, newPoint);
    }

    public List<Vector2> GetPoints()
    {
        return points;
    }
}
