/*
 * Win screen: it shows the solved CG, stops music, timer and swipes, records the time, pays the
 * level's reward, and runs a staged fade-and-zoom into the win panel. winnerHide restores the
 * positions and fades.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WinManger : MonoBehaviour
{
    public Image CG;
    public MoneyManager moneyManager;
    public RectTransform rectTransformGrid;
    public LevelTimeManger levelTimeManger;
    public LevelManager levelManager;

    [Header("Dotween效果")] 
    public CanvasGroup canvasGroupParts;
    public CanvasGroup canvasGroupGrid;
    public Transform transformBackBtn;

    public EventSenderT<bool> eventMoveSwitch = new EventSenderT<bool>();

    public void onChangeCGWinner(Texture2D texture2D)
    {
        // The sprite spans the whole texture, with its pivot at the bottom-left corner.
        var sprite = Sprite.Create(
            texture2D,
            new Rect(0.0f, 0.0f, texture2D.width, texture2D.height),
            new Vector2(0.0f, 0.0f));

        CG.sprite = sprite;
    }

    public void winnerShow()
    {
        AudioManager.stopBGMAll();
        levelTimeManger.TimeSwitch(false);
        // SceneSlidingPuzzle registers onMoveSwitch on this event, so false stops swipes reaching
        // the grid.
        eventMoveSwitch.DoSomething(false);

        levelTimeManger.TimeSwitch(false);
        levelTimeManger.WinnerSetTime();
        // The reward comes from the ButtonLevelClick on the current level's button, so nowLevel
        // must be a valid index into levelBtnAr.
        moneyManager.onSetMoney(levelManager.levelBtnAr[levelTimeManger.nowLevel].GetComponent<ButtonLevelClick>().WinnerMoney);
       
        transform.localPosition = new Vector2(960f, 540f);
        // Timeline after the 0.2 s parts fade: the grid zooms to 2x over 0.8 s and fades out from
        // 0.6 s to 1.4 s. At 0.8 s this panel starts a 0.5 s fade in that shows win_P, and the
        // grid scale snaps back to 1.
        canvasGroupParts.DOFade(0, 0.2f).OnComplete(() =>
        {
            AudioManager.playSE(3);

            rectTransformGrid.DOScale(2.0f, 0.8f).SetEase(Ease.InQuart).OnComplete(() =>
            {
                GetComponent<CanvasGroup>().DOFade(1f, .5f).OnStart(() =>
                {
                    DoozyUI.UIManager.ShowUiElement("win_P", "win");
                    AudioManager.playSE(12);
                });
                rectTransformGrid.DOScale(1, 0);
            });
            canvasGroupGrid.DOFade(0, 0.8f).SetDelay(0.6f);
        });
    }

    public void winnerBack()
    {
        transformBackBtn.DOLocalMoveX(760f, 0.2f);
    }

    public void winnerHide()
    {
        DoozyUI.UIManager.ShowUiElement("changeImageMask", "Game");//換圖
        GetComponent<CanvasGroup>().DOFade(0f, .1f).OnComplete(() =>
        {
            transform.localPosition = new Vector2(960, -1000);
            transformBackBtn.DOLocalMoveX(1280,0f);
            canvasGroupParts.DOFade(1, 0.2f);
        });
        // Grid alpha returns to 1 at once, without waiting for this panel's fade.
        canvasGroupGrid.alpha = 1;
    }
}
