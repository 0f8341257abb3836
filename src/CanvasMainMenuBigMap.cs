/*
 * Opens a menu at the mouse position on a mouse-up and closes it on the next one or from its
 * cancel and option buttons. Input is gated by a set of blocking sources: any Transform added
 * through setDisable blocks every entry point until setEnable removes it. The menu's tween joins
 * and leaves that set through the eventPlayingTween callback registered in doAwake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CanvasMainMenuBigMap : MonoBehaviour
{
    public MenuButtonMovesAnimation menuButtonMovesAnimation;
    [SerializeField]
    private Transform transformBigMap;
    public GameObject gameObjectCanvasShowDialog;

    private bool bShow;

    /// <summary>
    /// Because this is a HashSet, a source added twice is removed by one call. Input is ignored
    /// while the set holds anything.
    /// </summary>
    private HashSet<Transform> disableControlSourceHashSet = new HashSet<Transform>();

    public Image collider2DBanBelowControl;

    public MapNavigationAnimationManager mapNavigationAnimationManager;

    public void doAwake()
    {
        gameObject.SetActive(true);
        gameObjectCanvasShowDialog.SetActive(true);
        menuButtonMovesAnimation.doAwake();
        menuButtonMovesAnimation.gameObject.SetActive(true);
        menuButtonMovesAnimation.transform.localPosition = StaticFunctionEvbetec.s_positionHide;

        
        // Before this registration the menu is parked at s_positionHide.
        menuButtonMovesAnimation.eventPlayingTween.Register(onMenuTweenStartOrEnd);


        mapNavigationAnimationManager.doAwake();
    }

    public void setDisable(Transform i_transformSource)
    {
        setDisable(i_transformSource, true);
    }

    public void setEnable(Transform i_transformSource)
    {
        setDisable(i_transformSource, false);
    }

    public void setDisable(Transform i_transformSource, bool i_bDisable)
    {
        if (i_bDisable)
        {
            disableControlSourceHashSet.Add(i_transformSource);
        }
        else {
            disableControlSourceHashSet.Remove(i_transformSource);
        }
    }

    /// <summary>
    /// While a tween plays, the menu transform is itself a blocking source. When a hide tween
    /// finishes, the menu is parked off-screen again.
    /// </summary>
    private void onMenuTweenStartOrEnd(bool i_bStart)
    {
        setDisable(menuButtonMovesAnimation.transform, i_bStart);
        if (!bShow &&
            !i_bStart)
        {
            menuButtonMovesAnimation.transform.localPosition = StaticFunctionEvbetec.s_positionHide;
        }
    }
    public void onMouseUp(InputMouseClickData i_data)
    {
        // Only clicks with iButton 1 toggle the menu. When showing, the menu first moves to the
        // click position and then switches.
        if (disableControlSourceHashSet.Count > 0
         || i_data.iButton != 1)
        {
            return;
        }
        bShow = !bShow;
        if (bShow)
        {
            menuButtonMovesAnimation.transform.localPosition = i_data.mouseScreenPosition;
        }
        menuButtonMovesAnimation.onSwitchButton();
    }

    public void hideMenuFromLeftClickCancelButton()
    {
        if (disableControlSourceHashSet.Count > 0)
        {
            return;
        }
        bShow = false;
        menuButtonMovesAnimation.onSwitchButton();
    }
    /// <summary>
    /// After hiding, the given transform stays a blocking source until setEnable is called with it.
    /// </summary>
    public void hideMenuFromLeftClickOption(Transform i_transform)
    {
        if (disableControlSourceHashSet.Count > 0)
        {
            return;
        }
        bShow = false;
        menuButtonMovesAnimation.onSwitchButton();
        setDisable(i_transform, true);
    }
}
