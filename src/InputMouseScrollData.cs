/*
 * Plain data holder that pairs a scroll amount with the screen position where it happened.
 */
using UnityEngine;

public class InputMouseScrollData
{
    /// <summary>
    /// Zero unless set, i.e. no scroll.
    /// </summary>
    public float fScroll;
    public Vector3 mouseScreenPosition = Vector3.zero;

    public InputMouseScrollData()
    {

    }

    public InputMouseScrollData(float i_fScroll, Vector3 i_mouseScreenPosition)
    {
        fScroll = i_fScroll;
        mouseScreenPosition = i_mouseScreenPosition;
    }
}
