/*
 * Drives the open and close animations of the settings main panel and the member-binding panel.
 * Two flags track whether each panel is showing. Each show method only animates when the requested
 * state differs from that flag, so repeated calls do not replay an animation.
 */
using DG.Tweening;
using UnityEngine;

public class SettingAnimationManager : MonoBehaviour
{
    public DialogMoveAnimation mainAnimation;
    public ScaleEnlargeAnimation bindingAnimation;

    public CanvasStageTitleShow canvasSceneTitleShow;

    /// <summary>
    /// Both start false, so the first call with false does nothing.
    /// </summary>
    private bool bShowMain;
    private bool bShowBinding;

    void Awake()
    {
        // 因為 CanvasStage 可能放在 CanvasMain 的 oage (也有 SettingAnimationManager)，為了防呆
        GetComponent<RectTransform>().localPosition = Vector3.zero;
    }

    /// <summary>
    /// 呼叫 mainAnimation 的動畫
    /// </summary>
    public void showPanelMain(bool i_bShowMain)
    {
        // Calling with true while the panel is already showing, or with false while it is hidden,
        // does nothing.
        if (i_bShowMain == true && bShowMain == false)
        {
            bShowMain = !bShowMain;
            mainAnimation.setActive(true);
        }
        else if (i_bShowMain == false && bShowMain == true)
        {
            bShowMain = !bShowMain;
            mainAnimation.setActive(false);
        }
    }

    /// <summary>
    /// 呼叫 bindingAnimations 的動畫
    /// </summary>
    public void showPanelBinding(bool i_bShowBinding)
    {
        if (i_bShowBinding == true && bShowBinding == false)
        {
            bShowBinding = !bShowBinding;
            // Registers a back action each time the panel opens. The action clears the flag and
            // closes both the panel and the title directly, without the else branch.
            canvasSceneTitleShow.addBackClickAction(() =>
            {
                bShowBinding = false;
                bindingAnimation.setActive(false);
                canvasSceneTitleShow.showAll(false);
            });
            // Shows the title without its back button.
            canvasSceneTitleShow.showAllExceptBackBtn(true, "綁定會員", "登入與註冊", true, true);
            bindingAnimation.setActive(true);
        }
        else if (i_bShowBinding == false && bShowBinding == true)
        {
            // Closing this way leaves the title as it is; only the back action hides it.
            bShowBinding = !bShowBinding;
            bindingAnimation.setActive(false);
        }
    }
}
