/*
 * Fades a map in and out and keeps a player marker and two switch buttons in step with it. doStart
 * builds one reusable paused fade tween, starts the tilemap button managers, sets the first map,
 * registers for scroll-wheel input and hides the map. Button, switch and scroll input all lead to
 * playShowAnimation, which plays the tween forward or backward and runs waitTweenMapOver. That
 * coroutine blocks raycasts and input for the tween's length and, after a hide, parks the content
 * off-screen. While any source is in disableControlSourceHashSet, every entry point returns early.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CanvasZoomMap : MonoBehaviour
{
    [SerializeField]
    private Sprite[] sprite2DMapAr;

    [SerializeField]
    private Transform transformContent;
    public CanvasGroup canvasGroup;
    [SerializeField]
    private Image imageMap;

    [SerializeField]
    private CanvasScalerMatchMode canvasScalerMatchMode;

    public Navigation4TilemapButtonZoomManager[] navigation4TilemapButtonZoomManagerAr;

    [SerializeField]
    private Transform[] transformSwitchButtonAr;
    [SerializeField]
    private Text textSwitchButton;

    private WaitForSeconds waitTweenOver;

    private Vector3 positionHideSwitchButtonStart;
    private Vector3 positionHideSwitchButtonEnd;

    private Tweener tweenerShowMap;
    [SerializeField]
    private float fDurationTween = 0.2f;

    [SerializeField]
    private Player player;

    [SerializeField]
    private Animator animatorPlayerZoom;

    private bool bShowing;

    HashSet<Transform> disableControlSourceHashSet = new HashSet<Transform>();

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

    public void doStart()
    {
        gameObject.SetActive(true);
        canvasGroup.alpha = 0;
        // SetAutoKill(false) keeps the tween alive for Restart and PlayBackwards on later toggles.
        // SetUpdate(true) runs it independently of Time.timeScale.
        tweenerShowMap =
            canvasGroup.DOFade(1f, fDurationTween)
                .SetEase(Ease.Linear)
                .SetUpdate(true)
                .SetAutoKill(false)
                .Pause();
        positionHideSwitchButtonStart = transformSwitchButtonAr[0].parent.transform.localPosition;
        RectTransform rect = transformSwitchButtonAr[0].parent.transform.GetComponent<RectTransform>();
        positionHideSwitchButtonEnd = new Vector3(0f, positionHideSwitchButtonStart.y - rect.rect.height);
        // A single wait of the tween's length, reused by every waitTweenMapOver run.
        waitTweenOver = new WaitForSeconds(fDurationTween);

        if (navigation4TilemapButtonZoomManagerAr.Length > 0)
        {
            for (int i = 0, max = navigation4TilemapButtonZoomManagerAr.Length; i < max; i++)
            {
                navigation4TilemapButtonZoomManagerAr[i].doAwake();
            }
        }

        animatorPlayerZoom.SetInteger("iDirection", -2);
        animatorPlayerZoom.SetBool("bWalking", true);

        setMap(0);

        InputManager.instance.eventMouseScrollWheel.Register(onMouseScrollWheel);
        
        hide();
    }

    public void setMap(int i_iIndex)
    {
        // The image takes the sprite's native size, and that size becomes the scaler's reference
        // resolution, so the map's pixel size drives the canvas scaling. i_iIndex must be a valid
        // index into sprite2DMapAr.
        imageMap.sprite = sprite2DMapAr[i_iIndex];
        imageMap.SetNativeSize();
        canvasScalerMatchMode.setReferenceResolution(new Vector2(imageMap.rectTransform.sizeDelta.x, imageMap.rectTransform.sizeDelta.y));
    }

    public void onButtonIndex(string i_strIndex)
    {
        if (disableControlSourceHashSet.Count > 0)
        {
            return;
        }
        // Whatever index is passed, an unblocked call hides the map.
        playShowAnimation(false);
    }

    public void onSwitchButton()
    {
        if (disableControlSourceHashSet.Count > 0)
        {
            return;
        }
        if (!bShowing)
        {
            playShowAnimation(true);
        }
        else {
            playShowAnimation(false);
        }
    }

    public void onMouseScrollWheel(InputMouseScrollData i_data)
    {
        if (disableControlSourceHashSet.Count > 0)
        {
            return;
        }
        // A negative scroll shows a hidden map and a positive one hides a shown map. Any other
        // combination does nothing.
        if (i_data.fScroll < 0 && !bShowing)
        {
            playShowAnimation(true);
        }
        else if (i_data.fScroll > 0 && bShowing)
        {
            playShowAnimation(false);
        }
        else
        {
            return;
        }
    }

    public void playShowAnimation(bool i_bShow)
    {
        if (disableControlSourceHashSet.Count > 0)
        {
            return;
        }
        if (i_bShow)
        {

            bShowing = true;
            loadSwitchButton();
            // The marker is moved to the player's current local position on every show.
            animatorPlayerZoom.transform.parent.transform.localPosition = player.transform.localPosition;
            transformContent.localPosition = Vector3.zero;
            tweenerShowMap.Restart();
            StartCoroutine(waitTweenMapOver());
        }
        else {
            bShowing = false;
            // Jumping past the end first sets the alpha to 1. PlayBackwards then always fades from
            // fully shown to 0, even if a show was cut short.
            tweenerShowMap.Goto(999f, false);
            tweenerShowMap.PlayBackwards();
            StartCoroutine(waitTweenMapOver());
        }
    }

    private IEnumerator waitTweenMapOver()
    {
        // Adding itself to the blocking set makes every entry point, including playShowAnimation,
        // ignore input until the wait ends, so show and hide cannot overlap.
        FadeBlackScreen.instance.blockRaycaster(transform, true);
        setDisable(transform, true);
        yield return waitTweenOver;
        if (!bShowing)
        {
            hide();
        }
        FadeBlackScreen.instance.blockRaycaster(transform, false);
        setDisable(transform, false);
    }

    private void hide()
    {
        loadSwitchButton();
        transformContent.localPosition = StaticFunctionEvbetec.s_positionHide;
        animatorPlayerZoom.transform.parent.transform.localPosition = StaticFunctionEvbetec.s_positionHide;

        FadeBlackScreen.instance.blockRaycaster(transform, false);
    }

    private void loadSwitchButton()
    {
        // Button 0 is visible while the map is hidden and button 1 while it is shown. The other
        // button is parked at s_positionHide.
        if (bShowing)
        {
            transformSwitchButtonAr[0].localPosition = StaticFunctionEvbetec.s_positionHide;
            transformSwitchButtonAr[1].localPosition = Vector3.zero;
        }
        else {
            transformSwitchButtonAr[0].localPosition = Vector3.zero;
            transformSwitchButtonAr[1].localPosition = StaticFunctionEvbetec.s_positionHide;
        }
    }

}
