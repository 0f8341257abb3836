/*
 * Opens and closes the save screen, driving its dialog animation and the title bar. The back
 * button closes an open common dialog first, then the screen.
 */
using DG.Tweening;
using UnityEngine;
public class SaveDataAnimationManager : MonoBehaviour {
    public DialogMoveAnimation saveAnimation;
    public CanvasStageTitleShow canvasSceneTitleShow;
    private bool bActive;
   
    private void hideThis() {
        saveAnimation.setActive(false, null);
        // Restores the default title from CanvasStageTitle with an empty second text.
        canvasSceneTitleShow.showAllExceptBackBtn(false, CanvasStageTitle.instance.TitleDefault, string.Empty, false, false);
    }

    public void setActive(bool i_bActive) {
        bActive = i_bActive;
        if (i_bActive) {

            // Registers the back handler each time the screen opens.
            canvasSceneTitleShow.addBackClickAction(onBackAction);
            canvasSceneTitleShow.showAllExceptBackBtn(i_bActive, "存檔", "遊戲紀錄", true, true);
            saveAnimation.setActive(true, null);
        }
        else {
            hideThis();
        }
    }

    /// <summary>
    /// CommonDialogAction.cs 此方法會複寫所以此方法放於子物件中
    /// </summary>
    private void onBackAction() {
        if (CommonDialogAction.instance.getActive()) {
            CommonDialogAction.instance.hide();
        }
        else if (bActive) {
            setActive(false);

        }

    }



}
