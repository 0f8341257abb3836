/*
 * Redraws the LineRenderer every frame as a sine wave that slides along x over time.
 */
using UnityEngine;

public class LineRendererMathfSin : MonoBehaviour
{
    LineRenderer lineRenderer;

    public int lengthOfLineRenderer = 20;

    void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.positionCount = lengthOfLineRenderer;
    }

    void Update()
    {
        {
            for (int i = 0; i < lengthOfLineRenderer; i++)
            {
                // Point i sits at x = i and y = sin(i + time). At time 0, point 0 is at (0, 0),
                // and the whole wave shifts as Time.time grows.
                Vector3 pos = new Vector3(i * 1, Mathf.Sin(i + Time.time), 0);
                lineRenderer.SetPosition(i, pos);
            }
        }
    }
}
