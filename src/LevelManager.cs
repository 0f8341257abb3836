/*
 * Handles the difficulty and image-change dialogs. Five levels map to square grids of 3, 5, 7, 9
 * and 11 cells per side. onChangelevel stores a pending level and configures the shared dialog;
 * dialog_Yes starts a mask; changeLevel later applies the pending level to the puzzle and timer.
 * onChangeImage does the same for a new picture through SceneSlidingPuzzle.imageCGReset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class LevelManager : MonoBehaviour
{
    class levelModel
    {
        public levelModel(int grid, int level)
        {
            Grid = grid;
            Level = level;
        }
        public int Grid { get; set; }
        public int Level { get; set; }
    }
    public RectTransform[] levelBtnAr;
    public RectTransform levelMask;
    public PanelManger panelManger;
    public AutoGrid autoGrid;
    public WinManger winManger;
    public RectTransform rectTransformBlock;
    public LevelTimeManger timeManger;
    public SceneSlidingPuzzle slidingPuzzle;
    public Image[] imagesBtn;
    public Sprite[] btn_c;
    public Sprite[] btn_o;

    public CanvasGroup[] canvasGroupStars;
    levelModel[] levelModels;
    levelModel levelModelStanby;

    UnityAction actionYes;
    UnityAction actionNo;
    Tweener tweener;
    int changeCGIndex;

    public EventSenderT<bool> eventMoveSwitch = new EventSenderT<bool>();

    public void doAwake()
    {
        // Level index i uses a grid of 2i+3 per side; 11 per side matches AutoGrid's 121-object
        // pool.
        levelModels = new levelModel[5];
        for (int i = 0; i < 5; i++)
        {
            switch (i)
            {
                case 0://3
                    levelModels[i] = new levelModel(3, 0);
                    break;
                case 1:// 5
                    levelModels[i] = new levelModel(5, 1);
                    break;
                case 2:// 7
                    levelModels[i] = new levelModel(7, 2);
                    break;
                case 3:
                    levelModels[i] = new levelModel(9, 3);
                    break;
                case 4:// 11
                    levelModels[i] = new levelModel(11, 4);
                    break;
                default:
                    break;
            }
        }
    }

    public void onChangeImage(int cgIndex)
    {
        // Kept until the player confirms, when changeImage_Yes uses it.
        changeCGIndex = cgIndex;
        AudioManager.playSE(7);
        string message = string.Format("切換圖片");

        actionYes = changeImage_Yes;
        actionNo = changeImage_No;
        panelManger.doAction_CreateYes(actionYes).doAction_CreateNo(changeImage_No).setMessage(message);

        DoozyUI.UIManager.ShowUiElement("DialogPanel", "DialogUI");
    }

    public void changeImage_Yes()
    {
        slidingPuzzle.imageCGReset(changeCGIndex);
        AudioManager.playSE(9);
        DoozyUI.UIManager.HideUiElement("DialogPanel", "DialogUI");
        DoozyUI.UIManager.HideUiElement("cgList", "DialogUI", true);
        DoozyUI.UIManager.ShowUiElement("changeImageMask", "Game");
    }

    public void changeImage_No()
    {
        // Declining the image change keeps input and timer switched off.
        slidingPuzzle.onMoveSwitch(false);
        timeManger.TimeSwitch(false);
    }


    public void onChangelevel(int level)
    {
        resetStars();
        // Only the chosen level's star is visible; level must be a valid index for
        // canvasGroupStars and levelModels.
        canvasGroupStars[level].alpha = 1;
        levelModelStanby = levelModels[level];
        eventMoveSwitch.DoSomething(false);

        string message = string.Format("切換難度\n");

        actionYes = dialog_Yes;
        actionNo = dialog_No;
        // Only configures the dialog's buttons and text; this method does not show the dialog.
        panelManger.doAction_CreateYes(actionYes).doAction_CreateNo(actionNo).setMessage(message);


    }

    public void dialog_Yes()
    {

        // Clears the Yes listeners so repeated clicks while the mask plays do nothing.
        panelManger.removeAction();
        AudioManager.playSE(9);
        DoozyUI.UIManager.ShowUiElement("changeMask", "Game");
    }

    public void dialog_No()
    {
        slidingPuzzle.onMoveSwitch(true);
        timeManger.TimeSwitch(true);
    }

    public void changeLevel()
    {

        // Requires an earlier onChangelevel; otherwise levelModelStanby is null.
        int grid = levelModelStanby.Grid;
        openBtnSprite(levelModelStanby.Level);
        slidingPuzzle.ResetGame(grid, grid, levelModelStanby.Level, false);
        timeManger.init_Time();

    }

    public void resetStars()
    {
        for (int i = 0; i < canvasGroupStars.Length; i++)
        {
            canvasGroupStars[i].alpha = 0;
        }
    }
    public void openBtnSprite(int btnIndex)
    {
        resetBtnImageSprite();
        // Every button gets its closed sprite, then one gets its open sprite; imagesBtn, btn_c and
        // btn_o must be parallel arrays.
        imagesBtn[btnIndex].sprite = btn_o[btnIndex];
    }

    public void resetBtnImageSprite()
    {
        for (int i = 0; i < imagesBtn.Length; i++)
        {
            imagesBtn[i].sprite = btn_c[i];
        }
    }


}
