/*
 * Animates the inventory screen in and out. doAwake records the shown positions of the tabs panel
 * and content, then moves them off screen to the right and left. It also builds paused, reusable
 * tweens back to those positions and to full icon scale. setActive slides the tabs panel in or out
 * and blocks raycasts until moveSpeed seconds pass, after which the screen is hidden if it was
 * closed. setDescriptActive opens or closes the description by playing the content and icon tweens
 * forward or backward.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PackageAnimation : MonoBehaviour
{
    /// <summary>
    /// Duration in seconds of every tween and of the wait before hiding.
    /// </summary>
    public float moveSpeed = 0.3f;

    public RectTransform canvasPosition;

    public RectTransform moveLeftContent;
    public RectTransform scaleIcon;
    public RectTransform rectTransformTabsPanel;
    public RectTransform rectTransformBg;
    public CanvasStageTitleShow canvasSceneTitleShow;
    private RectTransform rectTransformThis;

    private Vector3 startPositionTabsPanel;
    private Vector3 startPositionContent;
    private Vector3 hideTabsPanel;
    private Vector3 hideContent;
    private Vector3 startDescriptParent;


    private Tweener tweenMoveRightTabsPanel;
    private Tweener tweenerScaleIcon, tweenerMoveLeftContent;


    private bool b_Active, b_DescActive;
  

    private void init()
    {
        rectTransformThis = GetComponent<RectTransform>();
        // Must run before init_Hide moves these elements, or the shown positions would be lost.
        startPositionTabsPanel = rectTransformTabsPanel.localPosition;
        startPositionContent = moveLeftContent.localPosition;
    }

    private void init_Hide()
    {
        hideTabsPanel = StaticAlnozaAnimation.GetTargetPosition(canvasPosition, startPositionTabsPanel, MoveDirection.Move.Right);
        hideContent = StaticAlnozaAnimation.GetTargetPosition(canvasPosition, startPositionContent, MoveDirection.Move.Left);
        rectTransformTabsPanel.localPosition = hideTabsPanel;
        moveLeftContent.localPosition = hideContent;
        rectTransformBg.localPosition = StaticFunctionEvbetec.s_positionHide;
        rectTransformThis.localPosition = StaticFunctionEvbetec.s_positionHide;
        scaleIcon.localScale = Vector3.zero;       
    }

    private void tweener_Init()
    {
        // SetUpdate(true) runs the tweens regardless of Time.timeScale. SetAutoKill(false) keeps
        // them after they finish, so they can be played forward and backward any number of times.
        tweenMoveRightTabsPanel = rectTransformTabsPanel.DOLocalMove(startPositionTabsPanel, moveSpeed).SetUpdate(true).SetAutoKill(false).SetEase(Ease.OutBack).Pause();

        tweenerMoveLeftContent = moveLeftContent.DOLocalMove(startPositionContent, moveSpeed).SetUpdate(true).SetAutoKill(false).SetEase(Ease.OutBack).Pause();

        tweenerScaleIcon = scaleIcon.DOScale(1f, moveSpeed).SetUpdate(true).SetAutoKill(false).SetEase(Ease.OutBack).Pause();

    }

    private void playThis()
    {
      
            // Registers onBackClick with the title bar's back button each time the screen opens or
            // closes.
            canvasSceneTitleShow.addBackClickAction(onBackClick);
        

       
        rectTransformThis.localPosition = Vector3.zero;

        rectTransformBg.localPosition = Vector3.zero;

        StartCoroutine(waitMoveOver());

    }

    private IEnumerator waitMoveOver()
    {
        yield return new WaitForSeconds(moveSpeed);

        hideThis();
        FadeBlackScreen.instance.blockRaycaster(transform, false);
    }

    /// <summary>
    /// 假如不是激活時才會呼叫
    /// </summary>
    private void hideThis()
    {
        // Reads the current flag, so reopening the screen during the wait keeps it visible.
        if (!b_Active)
        {
            rectTransformThis.localPosition = StaticFunctionEvbetec.s_positionHide;
            rectTransformBg.localPosition = StaticFunctionEvbetec.s_positionHide;
        }
    }

    /// <summary>
    /// 請在 Awake 然後執行 InventoryTabsController initial
    /// </summary>
    public void doAwake()
    {
        init();
        init_Hide();

        tweener_Init();
    }

    /// <summary>
    /// 背包啟動方法
    /// </summary>
    public void setActive(bool i_active)
    {
        // Raycasts stay blocked until waitMoveOver ends, moveSpeed seconds later.
        FadeBlackScreen.instance.blockRaycaster(transform, true);

        b_Active = i_active;

        if (b_Active)
        {
            //表面開啟 要先顯示 0,0
            //b_DescActive 默認false
            rectTransformThis.localPosition = Vector3.zero;

            canvasSceneTitleShow.showSceneTitleAndHidTimeAndWeather(b_Active,"背包", "使用道具",true,true);
            playThis();
            tweenMoveRightTabsPanel.PlayForward();
        }
        else
        {
            //每次動畫需加入回歸原始值
            tweenMoveRightTabsPanel.Goto(9999, false);
            // Goto(9999) has just placed the tabs tween at its end, the shown position, so
            // backward play starts from there.
            playThis();
            tweenMoveRightTabsPanel.PlayBackwards();
        }
    }

    /// <summary>
    /// 啟動道具使用介面
    /// </summary>
    public void setDescriptActive(bool i_DescActive)
    {
        // InventoryTabsController also reads this flag to decide whether a click must open the
        // description.
        b_DescActive = i_DescActive;
        if (i_DescActive)
        {
            tweenerScaleIcon.PlayForward();
            tweenerMoveLeftContent.PlayForward();
        }
        else if (!i_DescActive)
        {
            tweenerScaleIcon.PlayBackwards();
            tweenerMoveLeftContent.PlayBackwards();
        }
    }
    /// <summary>
    /// 返回現在道具使用介面的狀態
    /// true = 啟動 , false = 關閉
    /// </summary>
    public bool checkDescriptActive()
    {
        return b_DescActive;
    }

    /// <summary>
    /// Closing order: the tabs panel goes out, then the description, then the title bar restores
    /// time and weather.
    /// </summary>
    public void onBackClick()
    {
        setActive(false);
        setDescriptActive(false);
        canvasSceneTitleShow.hideSceneTitleAndShowTimeAndWeather(false);
    }

}
