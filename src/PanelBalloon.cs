/*
 * Pops a panel up at the cursor when a mouse button is released inside a screen region and hides
 * it on a release elsewhere. Start turns the marker object's renderer bounds into that region,
 * flipping y against iHeigth, then destroys the marker and hides the panel.
 */
using UnityEngine;

public class PanelBalloon : MonoBehaviour
{
    public int iWidth;
    public int iHeigth;

    public GameObject objBackground;
    public GameObject objActiveRect;
    public int iButtionType;

    Rect rectActive = new Rect();

    // Use this for initialization
    void Start()
    {
        Bounds objBounds = objActiveRect.GetComponent<Renderer>().bounds;
        float fY = iHeigth - objBounds.size.z + objBounds.max.z;
        rectActive.Set(objBounds.min.x, fY, objBounds.size.x, objBounds.size.z);

        Destroy(objActiveRect);
        objActiveRect = null;

        onClose();
    }
	
	// Update is called once per frame
	void Update()
    {
        if (Input.GetMouseButtonUp(iButtionType))
        {            
            if (rectActive.Contains(Input.mousePosition))
            {
                onOpen(Input.mousePosition.x, Input.mousePosition.y);
            }
            else
            {
                onClose();
            }
        }
	}

    public void onOpen()
    {
        gameObject.SetActive(true);
    }

    public void onOpen(float i_fX, float i_fY)
    {
        Vector3 v3Size = objBackground.GetComponent<Renderer>().bounds.size;
        // Opens toward the side with room: with iWidth 800, background width 200 and a click at x
        // 700, 600 < 700, so the centre goes to 600.
        float fX = iWidth - v3Size.x < i_fX ? i_fX - v3Size.x / 2 : i_fX + v3Size.x / 2;

        // Mouse y grows upward; it is flipped to top-down before the same test, and the result is
        // negated into world z.
        i_fY = iHeigth - i_fY;
        float fY = iHeigth - v3Size.z < i_fY ? i_fY - v3Size.z / 2 : i_fY + v3Size.z / 2;
        gameObject.transform.position = new Vector3(fX, gameObject.transform.position.y, -fY);
        onOpen();
    }

    public void onClose()
    {
        gameObject.SetActive(false);
    }
}
