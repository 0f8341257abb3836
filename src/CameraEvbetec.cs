/*
 * In Awake, centres the camera on the screen in pixel coordinates and sets its orthographic size
 * to half the screen height, so one world unit maps to one pixel. It stores the camera's offset
 * from centre in static fields that getScreenMove reads. Start shows or hides the screen-size
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraEvbetec : MonoBehaviour
{
    private static float	s_fScreenMoveX;
	private static float	s_fScreenMoveY;
	private static Transform s_transformThis;

	public Text				txtScreenSize;
	public bool				bShowScreenSize;
	

	private void Awake()
	{
		initialize();
	}

	private void initialize()
	{
		s_transformThis = this.transform;
		float halfWidth = Screen.width * 0.5f;
		float halfHeight = Screen.height * 0.5f;

		// reposition camera
        s_transformThis.position = new Vector3(halfWidth, halfHeight, s_transformThis.position.z);
        // Runs right after centring, so both offsets come out zero here.
        countScreenMove();
        //set camera screen size if orthographic
        GetComponent<Camera>().orthographicSize = Screen.height * 0.5f;
    }

    private static void countScreenMove()
    {
        // camera assume move from center of screen
        s_fScreenMoveX = s_transformThis.position.x - Screen.width * 0.5f;
        s_fScreenMoveY = s_transformThis.position.y - Screen.height * 0.5f;
    }

	private void Start()
	{
		if (txtScreenSize != null)
		{
			if (bShowScreenSize)
			{
				txtScreenSize.gameObject.SetActive(true);
				txtScreenSize.text = Screen.width.ToString() + "x" + Screen.height.ToString();
			}
			else
			{
				txtScreenSize.gameObject.SetActive(false);
			}
		}
	}

	static public Vector2 getScreenMove()
	{
		return new Vector2(s_fScreenMoveX, s_fScreenMoveY);
	}
}
