/*
 * Wraps one food button of the ordering minigame. It holds the button's fixed ID, the icon image
 * that shows the food sprite, the menu icon used in the order dialog, and the correct and wrong
 * mark images with their scale tweens. OrderGameManger builds one per button and sets the marks
 * and click listener during init. The sprites are assigned later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OrderGameSub {
    private readonly int iID;
    private Image imageFoodIcon;
    /// <summary>
    /// Null until setFoodSpriteAndName runs, because the constructor receives null for it.
    /// </summary>
    private Sprite spriteMenuIcon;
    private Button buttonFoodCollider;

    private Image imageCorrect;
    private DOTweenScale doTweenScaleCorrect;

    private Image imageWrong;
    private DOTweenScale doTweenWrongScale;

    public OrderGameSub(int iID,Image imageFoodIcon,Sprite spriteMenuIcon,Button buttonFoodCollider) {
        this.iID = iID;
        this.imageFoodIcon = imageFoodIcon;
        this.spriteMenuIcon = spriteMenuIcon;
        this.buttonFoodCollider = buttonFoodCollider;
    }
    /// <summary>
    /// Menu用的Icon
    /// </summary>
    public Sprite SpriteMenuIcon {
        get { return spriteMenuIcon; }
    }
    /// <summary>
    /// get ID
    /// </summary>
    public int FoodID {
        get { return iID; }
    }
    /// <summary>
    /// 設定食物圖案和食物名稱
    /// </summary>
    /// <param name="i_FoodIconImage"> 擺放位置圖案</param>
    /// <param name="i_SpriteMenuIcon">只做為菜單用的圖片 Menu Icon</param>
    public void setFoodSpriteAndName(Sprite i_FoodIconImage, Sprite i_SpriteMenuIcon) {
        imageFoodIcon.sprite = i_FoodIconImage;
        spriteMenuIcon = i_SpriteMenuIcon;
    }
    /// <summary>
    /// 設定產生的Icon且附上tween
    /// </summary>
    public void setWrongIconAndTween(Image i_ImageWrong, DOTweenScale i_DotweenWrongScale) {
        imageWrong = i_ImageWrong;
        doTweenWrongScale = i_DotweenWrongScale;
    }
    /// <summary>
    /// 設定產生的Icon且附上tween
    /// </summary>
    public void setCorrectIconAndTween(Image i_ImageCorrect,DOTweenScale doTweenScaleCorrect) {
        imageCorrect = i_ImageCorrect;
        this.doTweenScaleCorrect = doTweenScaleCorrect;
    }
    /// <summary>
    /// 設定Button方法 如果有呼叫此方法將會移除掉舊的綁定事件
    /// </summary>
    /// <param name="i_onClickAction">返回自己這個物件ID 如f果有需要在返回其他可以直接改此方法</param>
    public void addButtonLisner(UnityAction<int> i_onClickAction) {
      
        // Removing first means repeated calls leave only the newest listener added from code. The
        // lambda passes this sub's ID, so the callback knows which button fired.
        buttonFoodCollider.onClick.RemoveAllListeners();
        buttonFoodCollider.onClick.AddListener(()=> {
            i_onClickAction(iID);
        });
        
    }

    /// <summary>
    /// Shows the mark and replays its scale tween from the start. hideWrong and hideCorrect only
    /// hide the image and leave the tween as it is.
    /// </summary>
    public void playWrong() {
        StaticAlnozaFunction.ToShowColor(imageWrong);
        doTweenWrongScale.Restart();
    }

    public void hideWrong() {
        StaticAlnozaFunction.ToHideColor(imageWrong);
    }

    public void playCorrect() {
     
        StaticAlnozaFunction.ToShowColor(imageCorrect);
        doTweenScaleCorrect.Restart();
    }

    public void hideCorrect() {
        StaticAlnozaFunction.ToHideColor(imageCorrect);
    }

    /// <summary>
    /// 封閉射線掃瞄
    /// </summary>
    public void closeRaycastAndDarkenImage() {
        // Used after a correct pick; resetImageRaycastAnDarken turns raycasts back on at the start
        // of the next round.
        imageFoodIcon.raycastTarget = false;
    }

    public void resetImageRaycastAnDarken() {
        imageFoodIcon.raycastTarget = true;
    }
}
