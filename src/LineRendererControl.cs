/*
 * Draws a fixed six-point test path with the LineRenderer on the same GameObject as soon as the
 * component wakes.
 */
using UnityEngine;

public class LineRendererControl : MonoBehaviour
{
    LineRenderer lineRenderer;

    Vector3[] vec3TestAr = new Vector3[] {
        new Vector3( 0f, 0f, 0f),new Vector3(100f, 0f, 0f),
        new Vector3( 100f, 100f, 0f),new Vector3(-100f, 100f, 0f),
        new Vector3( -100f, -100f, 0f),new Vector3(100f, -100f, 0f) };

    void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
        setLineRendererPosition(vec3TestAr);
    }

    /// <summary>
    /// Sets positionCount before writing the points so SetPosition indices stay in range. An empty
    /// array leaves no points.
    /// </summary>
    void setLineRendererPosition(Vector3[] i_vec3Ar)
    {
        lineRenderer.positionCount = i_vec3Ar.Length;
        for (int i = 0; i < i_vec3Ar.Length; i++)
        {
            lineRenderer.SetPosition(i, i_vec3Ar[i]);
        }
    }
}
