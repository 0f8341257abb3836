/*
 * Zooms an orthographic camera relative to a base size, taken in Awake as half the screen height,
 * and sends every new size out through eventOrthographicSize.
 */
using UnityEngine;

public class OrthograhicResize : MonoBehaviour
{
    [SerializeField]
    private Camera cameraThis;  
    private float fOrthographicSizeOriginal;
    public bool bLoadOnStart;

    public EventSenderT<float> eventOrthographicSize = new EventSenderT<float>();
    private void Awake()
	{
        loadCamera();
    }

	private void loadCamera()
    {
        fOrthographicSizeOriginal = Screen.height * 0.5f;
    }

    private void Start()
    {
        if (bLoadOnStart)
        {
            loadOrthographicSizeDefault();
        }
    }

    private void setOrthographicSize(float i_fScale)
    {
        if(cameraThis.orthographic == false)
            return;
        // The size is rounded to whole units: on a 1080-pixel screen, a scale of 1.25 gives 540 *
        // 1.25 = 675.
        float fCameraSize = Mathf.RoundToInt(fOrthographicSizeOriginal * i_fScale);

        cameraThis.orthographicSize = fCameraSize;
        eventOrthographicSize.DoSomething(fCameraSize);
    }

    public void loadOrthographicSizeDefault()
    {
        cameraThis.orthographicSize = fOrthographicSizeOriginal;
        eventOrthographicSize.DoSomething(fOrthographicSizeOriginal);
    }

    public void setOrthographicScale(float i_fScale)
    {
        float fScale = 0f;
        // Positive steps grow the scale linearly from 1, while zero or negative steps halve it per
        // step: 1 gives 2, 0 gives 1, and -1 gives 0.5.
        if (i_fScale > 0)
        {
            fScale = 1f + i_fScale;
        }
        else
        {
            fScale = Mathf.Pow(2f, i_fScale);
        }

        setOrthographicSize(fScale);
    }
}
