/*
 * Animates the title screen. doStart fades the whole group in over 0.8 seconds, then starts the
 * card fade loop, shows the logo and touch elements, and starts an endless light yoyo.
 * onStartScene activates the mask, stops all BGM, plays sound 0, fades out and enlarges the touch
 * prompt, and then fires eventSenderChangeScene.
 */
using UnityEngine;
using DoozyUI;
using DG.Tweening;
using UnityEngine.UI;

public class TilteManager : MonoBehaviour
{
    public CanvasGroup canvasGroupTitleManager;
    public CanvasGroup canvasGroupCard;
    public CanvasGroup canvasGroupTouch;
    public CanvasGroup canvasGroupLight;
    public RectTransform rectTransformTouch;
    public AudioManagerCall audioManagerCall;
    public UIElement uIElementLogo;
    public UIElement uIElementTouch;
    public GameObject gameObjectMask;
    public EventSender eventSenderChangeScene = new EventSender();
    
    // Use this for initialization
    public void doStart()
    {
        ShowTitleScene();
    }
    private void ShowTitleScene()
    {
        canvasGroupTitleManager.DOFade(1, 0.8f)
                    .SetEase(Ease.InQuad)
                    .OnComplete(() =>
                    {
                        cardLoopControl(true);
                        uIElementLogo.Show(false);
                        uIElementTouch.Show(false);
                        //舞台灯光
                        canvasGroupLight.DOFade(0.5f, 1)
                                        .SetEase(Ease.InQuad)
                                        .SetLoops(-1, LoopType.Yoyo)
                                        .SetId(SceneManagerAVG.SceneName.LanreLio.ToString());
                    });

    }
    /// <summary>
    /// 卡片循环事件
    /// </summary>
    /// <param name="isStart"></param>
    public void cardLoopControl(bool isStart)
    {
        if (isStart)
        {
            //卡片轮播
            canvasGroupCard.alpha = 0;
            canvasGroupCard.DOFade(1,1.5f)
                            .SetEase(Ease.InSine)
                            .SetLoops(-1,LoopType.Yoyo)
                            .SetId(SceneManagerAVG.SceneName.LanreLio.ToString());   
        }
        else
        {
            //卡片轮播_End
            canvasGroupCard.alpha = 0;
            // Killing by id ends every tween tagged with the LanreLio scene name. That includes
            // the light loop here and StartControl's bobbing loop, not just the card fade.
            DOTween.Kill(SceneManagerAVG.SceneName.LanreLio.ToString());
        }
    }

    public void onStartScene()
    {
        gameObjectMask.SetActive(true);
        AudioManager.stopBGMAll();
        AudioManager.playSE(0);
        //卡片 和 按键取消
        canvasGroupTouch.DOFade(0, 0.5f);
        //放大touch
        rectTransformTouch.DOScale(2, 0.5f)
                                    .SetEase(Ease.InSine)
                                    .OnComplete(() =>
                                    {
                                        eventSenderChangeScene.DoSomething();
                                    });
    }
}
