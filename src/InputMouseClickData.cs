/*
 * Plain data holder that pairs a mouse button index with the screen position of a click.
 */
using UnityEngine;

public class InputMouseClickData
{
    /// <summary>
    /// -1 marks no button; Unity's button indices start at 0.
    /// </summary>
    public int iButton = -1;
    public Vector3 mouseScreenPosition = Vector3.zero;

    public InputMouseClickData()
    {

    }

    public InputMouseClickData(int i_iButton, Vector3 i_mouseScreenPosition)
    {
        iButton = i_iButton;
        mouseScreenPosition = i_mouseScreenPosition;
    }
}
