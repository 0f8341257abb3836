/*
 * Runs an ordering minigame on a canvas: a random set of dishes is shown as the guest's order, and
 * the player must click each ordered dish before a timer tween runs out. init wires one
 * OrderGameSub per child of foodCollidersParent to checkGuestOrder, and doStart assigns their
 * sprites. StartOrderGame picks the order, shuffles the button positions and starts the dialog and
 * timer. Each click is checked against the remaining order IDs. Finishing the order, a wrong pick
 * or the timeout stops the timer and sends a Fungus message (Good, Bad or TimeOut) to the order
 * flowchart.
 */
using Fungus;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static StageLibrary.SmallGame;
/// <summary>
/// 小遊戲打工
/// </summary>
public class OrderGameManger : MonoBehaviour {

    /// <summary>
    /// Each child needs a Button and an Image, with children 1, 2 and 3 holding the menu icon,
    /// correct mark and wrong mark images.
    /// </summary>
    public Transform foodCollidersParent;

    public Flowchart flowchartCommon;

    public Flowchart flowchartOrderGame;

    public Image SayMaskBg;

    public SayDialog sayDialog;

    public DOTweenColor doTweenTimeBarColor;

    public DOTweenScale doTweenTimeBarScale;

    public Image imageAngryIcon;

    private DOTweenScale doTweenAngryIconScale;

    public Image imageSuccess;

    private DOTweenMove DOTweenMoveComplete;
    private DOTweenScale DOTweenScaleComplete;


    /// <summary>
    /// Slots for the order's menu icons. There must be at least as many slots as dishes in the
    /// order, or the order is rejected.
    /// </summary>
    public Image[] topicFoodIcons;

    public CanvasGroup canvasGroupTopicDialog;

    public GridLayoutGroup gridOrderLayoutGroup;

    public DOTweenMove doTweenMoveTopicDialog;

    public GridLayoutGroup gridTopicFoodLayoutGroup;

    [Header("如果開啟從大地圖進去技固帕內部 選單都會有打工選項")]
    public bool isDebug;

    private OrderGameSub[] orderGameSubs;



    private string sayGuestOrderMessage;

    /// <summary>
    /// Random.Range with ints excludes the maximum, so an order holds 1 to 5 dishes.
    /// </summary>
    private const int randomOrderMin = 1;

    private const int randomOrderMax = 6;

    private Transform[] foodPositions;

    private RectTransform thisCanvasRect;


    /// <summary>
    /// IDs of ordered dishes not yet clicked. A correct click removes its ID, and an empty list
    /// means the order is done.
    /// </summary>
    private List<int> checkIDAr = new List<int>();

    private Vector3 vector3Show = new Vector3(960f,540f,0f);

    private void Awake() {
        init();
        // The canvas starts hidden off screen, with the order dialog transparent and the angry and
        // success images hidden until a round starts.
        thisCanvasRect.localPosition = StaticFunctionEvbetec.s_positionHide;
        canvasGroupTopicDialog.alpha = 0;

        StaticAlnozaFunction.ToHideColor(imageAngryIcon);
        hideSuccess();
    }

    private void init() {
        thisCanvasRect = GetComponent<RectTransform>();

        int iChildCount = foodCollidersParent.transform.childCount;

        orderGameSubs = new OrderGameSub[iChildCount];

        foodPositions = new Transform[iChildCount];
        doTweenAngryIconScale = imageAngryIcon.GetComponent<DOTweenScale>();

        DOTweenMoveComplete = imageSuccess.GetComponent<DOTweenMove>();
        DOTweenScaleComplete = imageSuccess.GetComponent<DOTweenScale>();

        RectTransform rectCache;
        Image imageFoodIconCache, imageMenuIconRaycastCache;
        Button buttonFoodCache;
        Image imageCorrectCache,imageWrongCache;

        for (int i = 0; i < iChildCount; i++) {
            rectCache = foodCollidersParent.GetChild(i).GetComponent<RectTransform>();
            foodPositions[i] = rectCache.transform;
            buttonFoodCache = rectCache.GetComponent<Button>();
            imageFoodIconCache = rectCache.GetComponent<Image>();
            imageMenuIconRaycastCache = rectCache.GetChild(1).GetComponent<Image>();
            imageCorrectCache = rectCache.GetChild(2).GetComponent<Image>();
            imageWrongCache = rectCache.GetChild(3).GetComponent<Image>();

            // The sub's ID is its child index, which is also its index in orderGameSubs, so
            // checkGuestOrder can index the array by the clicked ID.
            orderGameSubs[i] = new OrderGameSub(i, imageMenuIconRaycastCache, null, buttonFoodCache);
            orderGameSubs[i].setCorrectIconAndTween(imageCorrectCache, imageCorrectCache.GetComponent<DOTweenScale>());
            orderGameSubs[i].setWrongIconAndTween(imageWrongCache,imageWrongCache.GetComponent<DOTweenScale>());
            orderGameSubs[i].addButtonLisner(checkGuestOrder);

        }
    }
    /// <summary>
    /// 初始化賦予菜色啚片
    /// </summary>
    private void loadSmallGameSubFoodSpriteAndName() {

        if(orderGameSubs == null || orderGameSubs.Length == 0) {
            return;
        }
        // Enum name i supplies the sprite for sub i, and the same name with Bt replaced by Icon
        // supplies its menu icon. The loop stops at the first missing sprite, or when the names
        // outnumber the subs.
        string[] stringsCache = Enum.GetNames(typeof(OrderSpriteName));

        for (int i = 0,iMax = stringsCache.Length; i < iMax; i++) {
            if (orderGameSubs.Length - 1 < i) {
                return;
            }

            string strCache = stringsCache[i].Replace("Bt", "Icon");
            Sprite spriteCache = AssetBundlesManager.getSmallGameSprite(stringsCache[i]);
            Sprite spriteCacheToMeunIcon = AssetBundlesManager.getSmallGameSprite(strCache);

            if(spriteCache == null) {
                return;
            }

            orderGameSubs[i].setFoodSpriteAndName(spriteCache, spriteCacheToMeunIcon);
        }
     
    }

    private void randomFoodIconColliderPosition() {

        // Only the Transform array is shuffled and orderGameSubs keeps its order. IDs therefore
        // stay tied to their buttons while the sibling order, and with it each button's grid
        // place, changes.
        foodPositions = foodPositions.OrderBy(x => Guid.NewGuid()).ToArray();

        int iCache = 0;
        foreach (var i in foodPositions) {
            if(iCache > foodPositions.Length) {
                return;
            }
            i.SetSiblingIndex(iCache);
            iCache++;
        }
        //如果不重新排列就無法點選
        gridOrderLayoutGroup.enabled = true;
        // The grid is enabled just long enough to place the children in their new sibling order,
        // then switched off after the yield.
        StartCoroutine(waitFramCloseGridLayoutGroup());
        return;
   }

    private IEnumerator waitFramCloseGridLayoutGroup() {
        yield return new WaitFrames();
        gridOrderLayoutGroup.enabled = false;
    }

    /// <summary>
    /// 隨機訂單 成功就返回 true
    /// </summary>
    private bool randomGuestOrderID() {

        if(orderGameSubs == null || orderGameSubs.Length == 0) {
            return false;
        }

        int iRandom = UnityEngine.Random.Range(randomOrderMin, randomOrderMax);

        // With six subs any draw fits; with fewer subs, a draw larger than their count rejects the
        // order.
        if(iRandom > orderGameSubs.Length)
            return false;

        //重置ID Ar
        checkIDAr = new List<int>();

        //隨機 後拿規定ID與Sprite
        List<OrderGameSub> orderGameSubsToCheckArCache = orderGameSubs.
              OrderBy(x => Guid.NewGuid()).
              Take(iRandom).
              ToList();

        //因為新增訂單需要重置所以才取得起家就先執行呼叫重新設定
        hideTopicIcon();

        // The icons were already hidden above, so a rejected order leaves no icons showing and
        // checkIDAr empty.
        if (topicFoodIcons.Length < orderGameSubsToCheckArCache.Count) {
            return false;
        }

        // A draw of 3 picks three distinct subs at random, stores their IDs and shows their menu
        // icons in slots 0 to 2.
        for (int i = 0, iMax = orderGameSubsToCheckArCache.Count; i < iMax; i++) {
            checkIDAr.Add(orderGameSubsToCheckArCache[i].FoodID);
            topicFoodIcons[i].sprite = orderGameSubsToCheckArCache[i].SpriteMenuIcon;
            topicFoodIcons[i].gameObject.SetActive(true);
        }
        //需要再重新刷新一次layout
        gridTopicFoodLayoutGroup.enabled = true;
        StartCoroutine(waitCloseGridTopicLyoutGroup());

        return true;
    }

    private IEnumerator waitCloseGridTopicLyoutGroup() {
        yield return new WaitFrames();
        gridTopicFoodLayoutGroup.enabled = false;
    }

    /// <summary>
    /// Called by every food button with its own ID. A correct pick that empties the list plays the
    /// success effect and ends the round. A correct pick with dishes still left marks the button
    /// and turns off raycasts on its icon image. Any other ID, including one already removed, ends
    /// the round as a wrong answer.
    /// </summary>
    private void checkGuestOrder(int i_iID) {
        if (checkIDAr.Contains(i_iID)) {
          
            checkIDAr.Remove(i_iID);

            if(checkIDAr.Count == 0) {
                PlaySuccess();
                orderGameSubs[i_iID].playCorrect();
                stopAndResetTimeGame();

                flowchartOrderGame.SendFungusMessage("Good");
              
            }
            else {
             
                orderGameSubs[i_iID].playCorrect();
                orderGameSubs[i_iID].closeRaycastAndDarkenImage();
            }
        }
        else {
            orderGameSubs[i_iID].playWrong();
            
            stopAndResetTimeGame();
            flowchartOrderGame.SendFungusMessage("Bad");
          
        }

    
    }

    /// <summary>
    /// 開場播放DOTween
    /// </summary>
    private void playTopicMenuAndStartTime() {
        canvasGroupTopicDialog.alpha = 1;
        // The timer starts only once the order dialog finishes its move tween.
        doTweenMoveTopicDialog.setOnCompleteEvent(() => {
            timeBarStart();
        });
        doTweenMoveTopicDialog.Restart();
    }
    /// <summary>
    /// 開始壓力條
    /// </summary>
    private void timeBarStart() {
        
        doTweenTimeBarColor.Restart();
        
        doTweenTimeBarScale.Restart();
        // Hooks the angry icon to the timer's start and the timeout handler to its end.
        doTweenTimeBarScale.setOnStartEvent(timeStartEvent);
        doTweenTimeBarScale.setOnCompleteEvent(timeOutEvent);
       
    }

    private void timeStartEvent() {
        doTweenAngryIconScale.Restart();
        doTweenAngryIconScale.setOnStartEvent(() => {
            StaticAlnozaFunction.ToShowColor(imageAngryIcon);
        });
    }
    /// <summary>
    /// 壓力條走完會呼叫
    /// </summary>
    private void timeOutEvent() {
        stopAndResetTimeGame();
        flowchartOrderGame.SendFungusMessage("TimeOut");
    }
    /// <summary>
    /// 結束與重置壓力條
    /// </summary>
    private void timeResetAndPause() {
  
        // Restarting and then pausing returns both tweens to their first frame and holds them
        // there.
        doTweenTimeBarColor.Restart();
        doTweenTimeBarScale.Restart();

        doTweenTimeBarColor.Pause();
        doTweenTimeBarScale.Pause();
    }

    /// <summary>
    /// 當訂單問題重新隨機時 會全部隱藏之前問題 在重新開啟需要的
    /// </summary>
    private void hideTopicIcon() {
        foreach (var i in topicFoodIcons) {
            i.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 結束遊戲 ＆ 重置壓力條位置
    /// </summary>
    private void stopAndResetTimeGame() {
        StaticAlnozaFunction.ToHideColor(imageAngryIcon);
        doTweenAngryIconScale.Pause();
        canvasGroupTopicDialog.alpha = 0;
        timeResetAndPause();
    }
    /// <summary>
    /// 重置 按鈕射線掃瞄&壓暗&gif
    /// </summary>
    private void resetAndHideButton() {
        foreach (var i in orderGameSubs) {
            i.resetImageRaycastAnDarken();
            i.hideCorrect();
            i.hideWrong();
        }
    }
    /// <summary>
    /// 播放標誌文字與DOtween
    /// </summary>
    private void PlaySuccess() {
        StaticAlnozaFunction.ToShowColor(imageSuccess);
        DOTweenMoveComplete.Restart();
        DOTweenScaleComplete.Restart();

    }
    private void hideSuccess() {
        StaticAlnozaFunction.ToHideColor(imageSuccess);
    }

    public void doStart() {
        loadSmallGameSubFoodSpriteAndName();
    }
    /// <summary>
    /// Button內使用特別呼叫Flowchart執行 Say 填入Message
    /// </summary>
    public void StartOrderGame() {
       
        // If no order can be built, the rest of the round setup is skipped.
        if (!randomGuestOrderID()) {
            return;
        }
       
        hideSuccess();
        resetAndHideButton();
        randomFoodIconColliderPosition();
        thisCanvasRect.localPosition = vector3Show;
        sayDialog.Say(string.Empty, true, false, true, false, false,null,null);

        playTopicMenuAndStartTime();
    }
    /// <summary>
    /// 因為把管理者放在別的GameControl下 使得 假如重複玩小遊戲時他會一直shwo 所以要讓小遊戲結束回合呼叫此方法
    /// </summary>
    public void hideThisCanvas() {
        thisCanvasRect.localPosition = StaticFunctionEvbetec.s_positionHide;
    }

    /// <summary>
    /// 如果開啟 大地圖時設定為開啟 固定寓館打工
    /// </summary>
    public void checkOpenOrderGameMenu() {
        // Only isDebug decides the result: true sends OrderGameOpen to the common flowchart,
        // otherwise OrderGameClose is sent.
        bool isShow = false;
      
        DateTime dateTimeNow = CanvasStageTitle.instance.canvasTimeAndWeather.DateTimeNow;

        if (isDebug)
            isShow = true;
       


        if (isShow) {
            flowchartCommon.SendFungusMessage("OrderGameOpen");
        }
        else {
            flowchartCommon.SendFungusMessage("OrderGameClose");
        }
    }
}
