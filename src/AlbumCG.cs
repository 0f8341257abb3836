/*
 * Shows a grid of album images that are each locked or unlocked. doAwake builds one model per
 * CGStateAr entry, pairing it with the lock CanvasGroup at the same index, then unlocks the
 * entries whose indices are listed in gameManger.Album. Clicking an image records clickIndex and
 * opens a dialog. For an unlocked image, the yes action switches the sliding puzzle to that image;
 * for a locked one, it spends 5 Money to unlock it, and with less than 5 the lock shakes instead.
 * The yes callbacks read the shared clickIndex, so they always act on the most recently clicked
 * image.
 */
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using DG.Tweening;
using Newtonsoft.Json;

public class AlbumCG : MonoBehaviour {

    /// <summary>
    /// Per-image state: the shown Image, the overlay CanvasGroup that covers it while locked, and
    /// whether it has been unlocked.
    /// </summary>
    class CGModel
    {
        public Image image;
        public CanvasGroup lockGroup;
        public bool bUnlocked;
        public CGModel(Image i_image,CanvasGroup i_lockGroup,bool i_bUnlocked)
        {
            image = i_image;
            lockGroup = i_lockGroup;
            bUnlocked = i_bUnlocked;
        }
    }

    private CGModel[] thisCGModels;
    private int clickIndex;
    private GameManger gameManger;
    private UnityEngine.Events.UnityAction dialogYesAction;

    //set parms
    public GameObject[] CGStateAr;
    public CanvasGroup[] canvasGrouplocks;
    public PanelManger panelManger;
    public SceneSlidingPuzzle sceneSlidingPuzzle;
    public MoneyManager moneyManager;

    private Transform transformLock;
    private bool shakeEffect;

    public void doAwake(GameManger i_gameManger) {

        this.gameManger = i_gameManger;
        // canvasGrouplocks needs at least as many entries as CGStateAr, because the loop reads
        // index i from both arrays.
        thisCGModels = new CGModel[CGStateAr.Length];
        for (int i = 0; i < CGStateAr.Length; i++)
            thisCGModels[i] = new CGModel(CGStateAr[i].GetComponent<Image>(), canvasGrouplocks[i] , false);

        for(int i = 0; i < gameManger.Album.Length; i++)
        {
            // Album holds indices as strings, and each must parse as an int from 0 to
            // CGStateAr.Length - 1, or Parse or the array access throws; for example "3" unlocks
            // the fourth image.
            int index = int.Parse(gameManger.Album[i]);
            thisCGModels[index].image.color = Color.white;
            thisCGModels[index].lockGroup.alpha = 0;
            thisCGModels[index].bUnlocked = true;
        }
    }

    /// <summary>
    /// Applies the same three unlock steps as doAwake, to the image chosen by the last clickToImage
    /// call.
    /// </summary>
    private void OpenAlbumLock()
    {
        thisCGModels[clickIndex].image.color = Color.white;
        thisCGModels[clickIndex].lockGroup.alpha = 0;
        thisCGModels[clickIndex].bUnlocked = true;
    }

    public void clickToImage(int index)
    {
        string dialogMessage = string.Empty;
        // Stored before branching, because the dialog's yes callback runs later and has no index
        // argument.
        clickIndex = index;
        if (thisCGModels[index].bUnlocked)
        {
            dialogMessage = "切換圖片\r\n<color=#FF3333><size=50>(拼圖重置)</size></color>";
            dialogYesAction = onCangeLevelImage;
        }
        else
        {
            // Unlocking costs 5: with Money 4 the lock shakes and no dialog opens; with Money 5
            // the unlock dialog appears.
            if (gameManger.Money < 5)
            {
                LockShakeEffect(index);
                return;
            }
            dialogMessage = string.Format("解鎖消耗 鑽石x5\n<color=#FF3333><size=50>(持有 鑽石x{0})</size></color>", gameManger.Money);
            dialogYesAction = onCreateImage;
        }
        panelManger.doAction_CreateYes(dialogYesAction).setMessage(dialogMessage);
        UIManager.ShowUiElement("DialogPanel", "DialogUI");

    }

    public void onCangeLevelImage()
    {
        panelManger.removeAction();
        AudioManager.playSE(1);
        sceneSlidingPuzzle.onChangePuzzleGame(clickIndex);
        UIManager.HideUiElement("DialogPanel", "DialogUI");
        UIManager.HideUiElement("Book", "Album");
    }

    public void onCreateImage()
    {
        panelManger.removeAction();
        AudioManager.playSE(1);
        // SetAlbun gets the index as a string, the same form doAwake later parses back; 5 is then
        // taken through onSetMoney before the overlay is removed.
        gameManger.SetAlbun(clickIndex.ToString());
        moneyManager.onSetMoney(-5);
        OpenAlbumLock();
    }

    public void LockShakeEffect(int index)
    {
        // shakeEffect is cleared only in the tween's OnComplete, so clicks during the 0.5 s shake
        // start no second tween.
        if (shakeEffect)
            return;

        shakeEffect = true;
        AudioManager.playSE(9);
        transformLock = thisCGModels[index].lockGroup.transform;
        transformLock.DOShakePosition(0.5f, 10, 10, 90, false, true).OnComplete(() => { shakeEffect = false; });
    }

}
