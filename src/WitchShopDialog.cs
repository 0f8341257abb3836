/*
 * Slides the shop's content panels in and out. doAwake computes rightHidden from this object's
 * width, parks every panel there at alpha 0, and prebuilds a paused show tween and hide tween per
 * panel so they can be restarted. A caller sets tweenerIndex with setTweenerIndex before
 * setActive. setActive blocks raycasts. Showing registers the back action, positions the
 * background, sets the title and slides the panel to zero. Hiding slides it out and then resets
 * it. Coroutines unblock raycasts after 0.3 s or 0.2 s, matching the tween lengths.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class WitchShopDialog : MonoBehaviour {

    public CommodityManager commodityManager;
    public ScaleEnlargeAnimation commodityBuyAnimation; 
    public CanvasStageTitleShow canvasSceneTitleShow;
    public Transform[] transformPlane;
    public Transform transformBg;
    public CanvasGroup[] canvasGroupPlanes;
    private RectTransform thisRectTransform;
    /// <summary>
    /// For example, a width of 1080 gives (1080 * -1) + 2 = -1078, placing a panel just off the
    /// left edge.
    /// </summary>
    float rightHidden = 0;

    private bool bActive = false;

    //動畫使用 Tweener型別
    private Tweener[] tweenerMoveShow;//物件移動字並秀出
    private Tweener[] tweenerMoveHiden;//物件移動自並隱藏

    //設定是傳入的 Index
    private int tweenerIndex;

    //隱藏每個物件
    void hideAllPlane()
    {
        for (int i = 0; i < transformPlane.Length; i++)
        {
            transformPlane[i].localPosition = new Vector3(rightHidden, 0, 0);
            canvasGroupPlanes[i].alpha = 0;
        }
    }

    void hideThis()
    {
        // Only the current panel is reset: the hide tween left it at Screen.width, and this
        // returns it to rightHidden ready for the next show.
        transformPlane[tweenerIndex].localPosition = new Vector3(rightHidden, 0, 0);
        canvasGroupPlanes[tweenerIndex].alpha = 0;

        //隱藏底盤
        transformBg.localPosition = StaticFunctionEvbetec.s_positionHide;
        //呼叫切換UI隱藏
        canvasSceneTitleShow.showAll(false, SettingsOverScenes.instance.StageNow.ToString(), "道具購買",false,true);
    }

    private void showPlay()
    {
        //開啟透明度選取物件
        canvasGroupPlanes[tweenerIndex].alpha = 1f;

        //呼叫切換UI秀出自身
        string l_strStageTitle = string.Empty;
        // Only indices 0 to 3 have titles; any other index returns before the title update and
        // before starting the coroutine that unblocks raycasts.
        switch (tweenerIndex)
        {
            
            case 0:
                l_strStageTitle = "禮包";
                break;
            case 1:
                l_strStageTitle = "道具";
                break;
            case 2:
                l_strStageTitle = "日記";
                break;
            case 3:
                l_strStageTitle = "造型";
                break;
            default:
                return;
        }

        canvasSceneTitleShow.showAll(true, l_strStageTitle, "道具購買", false, true);

        StartCoroutine(waitShowOver());
    }

    IEnumerator waitShowOver()
    {
        // 0.3 s matches the show tween's duration.
        yield return new WaitForSeconds(0.3f);
        FadeBlackScreen.instance.blockRaycaster(this.transform, false);
    }

    private void hidePlay()
    {
        StartCoroutine(waitHideOver());
    }

    IEnumerator waitHideOver()
    {
        // 0.2 s matches the hide tween, so the panel is reset only after it has slid out.
        yield return new WaitForSeconds(0.2f);
        hideThis();
        FadeBlackScreen.instance.blockRaycaster(this.transform, false);
    }

    public void doAwake()
    {
        thisRectTransform = this.transform.GetComponent<RectTransform>();
        //計算寬度 右邊消失 (-)(UIRectTransform參照Size) + (-)(side)
         rightHidden = (thisRectTransform.rect.width * -1) + 2;

        //隱藏各個物件面板 移至左邊
        hideAllPlane();
        tweenerMoveShow = new Tweener[transformPlane.Length];
        tweenerMoveHiden = new Tweener[transformPlane.Length];
        for (int i = 0; i < transformPlane.Length; i++)
        {
            // SetUpdate(true) runs the tween on unscaled time, SetAutoKill(false) keeps it for
            // reuse through Restart, and Pause stops it from playing when created.
            tweenerMoveShow[i] = transformPlane[i].DOLocalMove(Vector3.zero, 0.3f, false).SetEase(Ease.InOutCubic).SetUpdate(true).SetAutoKill(false).Pause<Tweener>();
            tweenerMoveHiden[i] = transformPlane[i].DOLocalMoveX((float)Screen.width, 0.2f, false).SetEase(Ease.InBack).SetUpdate(true).SetAutoKill(false).Pause<Tweener>();
        }
    }

    public void setTweenerIndex(int i_Index)
    {
        tweenerIndex = i_Index;
    }

    public void setActive(bool i_bActive)
    {
        // Raycasts are blocked in both directions until the show or hide coroutine clears the
        // block.
        FadeBlackScreen.instance.blockRaycaster(this.transform, true);
        bActive = i_bActive;
        if (bActive)
        {
            //運行時廣播
            canvasSceneTitleShow.addBackClickAction(this.onBackClick);

            //顯示底盤
            this.transform.localPosition = Vector3.zero;
            transformBg.localPosition = Vector3.zero;
            //呼叫 sceneTitle 切換UI時 黑布保持正確 ，否則紅布會Block住下面三個Title
            showPlay();
            //移至定位
            tweenerMoveShow[tweenerIndex].Restart(true);
        }
        else
        {
            hidePlay();
            tweenerMoveHiden[tweenerIndex].Restart(true);
            // Also moves the commodity selection border off screen.
            commodityManager.closeShopDialogResetAll();
        }
    }

    //返回時: 先關閉購買欄位, 再關閉商店視窗, 最後回到 BigMap
    public void onBackClick()
    {
        // Closes one layer per press: the buy panel if it is open, then the shop dialog, and
        // otherwise it loads the BigMap scene.
        if (commodityBuyAnimation.b_active)
        {
            commodityBuyAnimation.setPublicActive(false);
        }//如果兩個flag同時開啟的話, 往下層關閉視窗  
        else if (bActive)
        {
            setActive(false);
        }
        else
        {
            //關閉所有視窗 並且 直接跳到 Bigmap
            SceneManager.LoadSceneAsync("BigMap");
        }
    }
}
