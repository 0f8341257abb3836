/*
 * Scrolls a tiled RawImage texture sideways each fixed step by shifting its UV rectangle, wrapping
 * the offset between 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class RawImageRepeat : MonoBehaviour
{
    public float fScrollSpeedRate = 1f;
    private float fScrollSpeed;
    RawImage rawImageThis;
    Rect rectUV;
    private void Awake()
    {
        rawImageThis = GetComponent<RawImage>();
        // The repeat count is the screen width in textures: a 1920-pixel screen and a 512-pixel
        // texture give a width of 3.75 tiles.
        rectUV = new Rect(0f, 0f, (float)Screen.width / rawImageThis.texture.width, 1f);
        rawImageThis.uvRect = rectUV;
        fScrollSpeed = rectUV.width / Screen.width * fScrollSpeedRate;
    }
    private void FixedUpdate()
    {
        rectUV.x += fScrollSpeed;
        if (fScrollSpeed > 0f && rectUV.x >= 1f)
        {
            rectUV.x = 0f;
        }
        else if (fScrollSpeed < 0f && rectUV.x <= 0f)
        {
            rectUV.x = 1f;
        }
        rawImageThis.uvRect = rectUV;
    }
}
