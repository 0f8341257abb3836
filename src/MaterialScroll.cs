/*
 * Scrolls the renderer's main texture by setting its offset from elapsed time on each physics
 * step.
 */
using UnityEngine;

public class MaterialScroll : MonoBehaviour
{
    Material materialThis;

    public float fScrollSpeedHorizon = -0.1f;
    public float fScrollSpeedVertical = -0.1f;

    void Awake()
    {
        materialThis = GetComponent<Renderer>().material;
    }

    void FixedUpdate()
    {
        // The offset is absolute, not accumulated: at 10 seconds with both speeds at -0.1, the
        // offset is (-1, -1).
        materialThis.mainTextureOffset = new Vector2(fScrollSpeedHorizon * Time.time, fScrollSpeedVertical * Time.time);
    }
}
