/*
 * Drives the map navigation panel: it centers the panel, wakes its zoom managers, and tracks
 * whether the main animation is shown so repeat requests don't replay it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapNavigationAnimationManager : MonoBehaviour
{
    public DialogMoveAnimation mainAnimation;
    public CanvasStageTitleShow canvasSceneTitleShow;
    public Navigation4TilemapButtonZoomManager[] navigation4TilemapButtonZoomManagerAr;
    public Button buttonClose_NoAnimation;
    public Scrollbar scrollbar;

    bool bShowMain;

    /// <summary>
    /// The index string is ignored; every button closes the map through the close button's onClick.
    /// </summary>
    public void onButtonIndex(string i_strIndex)
    {
        buttonClose_NoAnimation.onClick.Invoke();
    }

    /// <summary>
    /// Resets the panel to local origin before waking each zoom manager.
    /// </summary>
    public void doAwake()
    {
        transform.GetComponent<RectTransform>().localPosition = Vector3.zero;
        if (navigation4TilemapButtonZoomManagerAr.Length > 0)
        {
            for (int i = 0, l = navigation4TilemapButtonZoomManagerAr.Length; i < l; i++)
            {
                //城市捷線圖會用到
                navigation4TilemapButtonZoomManagerAr[i].doAwake();
            }
        }
    }

    public void showPanelMain(bool i_bShowMain)
    {
        // Acts only when the requested state differs from bShowMain, so repeated calls do not
        // restart the animation.
        if (i_bShowMain && !bShowMain)
        {
            bShowMain = !bShowMain;
            mainAnimation.setActive(true);
        }
        else if (!i_bShowMain && bShowMain)
        {
            bShowMain = !bShowMain;
            mainAnimation.setActive(false);
        }
    }

    //地圖瞬間回初始位置
    public void gotoAnimationEnd()
    {
        // Jumps to the animation end and marks the panel hidden, but only while it is shown.
        if (bShowMain)
        {
            bShowMain = !bShowMain;
            mainAnimation.gotoAnimationEnd();
        }
    }
}
