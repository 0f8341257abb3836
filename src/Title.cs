/*
 * Title scene entry. Awake registers changeScene on the manager's event before Start begins the
 * title animation, so the touch transition can load build index 2. canvasTitleAutoRWD chooses the
 * CanvasScaler match mode from the screen shape.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour
{
    public CanvasScaler canvasScalerTitle;
    public TilteManager tilteManager;
    // Use this for initialization
    private void Awake()
    {
        tilteManager.eventSenderChangeScene.Register(changeScene);
    }
    private void Start()
    {
        AudioManager.playBGM(0);
        tilteManager.doStart();
    }
    public void changeScene()
    {
        SceneManager.LoadScene(2);
    }
    private void canvasTitleAutoRWD()
    {
        float width = Screen.width;
        float height = Screen.height;
        // Compares the screen width with the width a 1080:1960 layout needs at this height. For
        // 1080x2400, the needed width is about 1322, which is more than 1080, so the scaler
        // matches height (1). For 1440x1960 it matches width (0).
        float WH = height / 1960;
        float aspectWH = 1080 * WH;
        if (aspectWH < width)
        {
            canvasScalerTitle.matchWidthOrHeight = 0;
        }
        else
        {
            canvasScalerTitle.matchWidthOrHeight = 1;
        }
    }
}
