/*
 * Loads save slots from a JSON file in the save directory, or builds three blank closed slots when
 * the load returns null, then creates one display prefab per slot under the content parent and
 * wires each slot's button to its index. A click stores that index and opens the shared
 * confirmation dialog. Confirming overwrites that slot with the current stage, in-game date, real
 * save time and stored money, then writes the whole array back and refreshes that one display.
 * doAwake must run first, since it fills both arrays and creates the buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SaveDataController : MonoBehaviour
{
    public GameObject gSaveDataObject;

    public Transform tContentParent;

    public GridLayoutGroupActive gridLayoutGroupActive;

    private SaveDataModel[] saveDataModels;
    private SaveDataDisplay[] saveDataDisplays;

    /// <summary>
    /// Slot picked by the last click; confirmAction overwrites this entry.
    /// </summary>
    private int iIndexMaster = 0;

    private string strDirectory = "Savedata";
    private string strFileName = "SaveData.sav";

    private void loadSaveData()
    {
        saveDataModels = FileSaveLoadJson.Load<SaveDataModel[]>(strDirectory, strFileName);
        // A loaded array is used as is, so its length sets how many slots appear.
        if (saveDataModels != null)
        {
            return;
        }
        // Fallback slots have bIsOpen false, so insertSaveData leaves their masks as the prefab
        // has them.
        saveDataModels = new SaveDataModel[3];
        saveDataModels[0] = new SaveDataModel(0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, false);
        saveDataModels[1] = new SaveDataModel(0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, false);
        saveDataModels[2] = new SaveDataModel(0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, false);
    }
    private void insertSaveData()
    {
        saveDataDisplays = new SaveDataDisplay[saveDataModels.Length];

        for (int i = 0; i < saveDataModels.Length; i++)
        {
            GameObject l_gMaster = Instantiate(gSaveDataObject);
            SaveDataDisplay l_saveDataDisplayMaster = l_gMaster.GetComponent<SaveDataDisplay>();
            Button l_buttonMaster = l_gMaster.GetComponent<Button>();
            SaveDataModel l_saveDataModelMaster = saveDataModels[i];

            // Only slots already written get their mask hidden.
            if (l_saveDataModelMaster.bIsOpen)
            {
                l_saveDataDisplayMaster.maskActive(false);
            }
            showSaveData(l_saveDataDisplayMaster, l_saveDataModelMaster);

            // Each iteration gets its own copy because a lambda capturing i would see its final
            // value, so with three slots every button would pass 3.
            int l_Index = i;
            l_buttonMaster.onClick.AddListener(() => { onClickSaveData(l_Index); });

            saveDataDisplays[i] = l_saveDataDisplayMaster;

            l_gMaster.transform.SetParent(tContentParent);
        }

        gridLayoutGroupActive.setActiveForAll(true);
        gridLayoutGroupActive.setActiveForAll(false);
    }

    private void showSaveData(SaveDataDisplay i_saveDataDisplay, SaveDataModel i_saveDataModel)
    {
        i_saveDataDisplay.textSceneName.text = i_saveDataModel.strSceneName;
        i_saveDataDisplay.textGameDate.text = i_saveDataModel.strGameDate;
        i_saveDataDisplay.textSaveDate.text = i_saveDataModel.strSaveDate;
        i_saveDataDisplay.textMoney.text = i_saveDataModel.strMoney;
        i_saveDataDisplay.textNumbering.text = i_saveDataModel.strNumbering;
    }

    private void confirmAction()
    {
        DateTime l_dateTimeGame = CanvasStageTitle.instance.canvasTimeAndWeather.DateTimeNow;
        // In-game clock text with hour and minute padded to two digits, so 9:05 shows as 09:05.
        string l_strGameDate = string.Format("{0} 星期{1} {2}:{3}", StaticFunctionEvbetec.convertDateToStringZhTw(l_dateTimeGame), StaticFunctionEvbetec.convertDayOfWeekToStringZhTw(l_dateTimeGame), l_dateTimeGame.Hour.ToString("00"), l_dateTimeGame.Minute.ToString("00"));
        // Numbering is one-based, so index 0 shows 1. The save date comes from the real clock and
        // money from the money PlayerPrefs key. The slot is marked open.
        saveDataModels[iIndexMaster] = new SaveDataModel(iIndexMaster, SettingsOverScenes.instance.StageNow.ToString(), l_strGameDate, DateTime.Now.ToString("yyyy/MM/dd HH:mm"), PlayerPrefs.GetInt("money").ToString(), (iIndexMaster + 1).ToString(), null, true);
        // The entire slot array is rewritten, not just the changed entry.
        FileSaveLoadJson.Save(saveDataModels, strDirectory, strFileName);
        showSaveData(saveDataDisplays[iIndexMaster], saveDataModels[iIndexMaster]);
        // Hides the mask so a slot that was blank now shows as used.
        saveDataDisplays[iIndexMaster].maskActive(false);
        CommonDialogAction.instance.hide();
    }

    private void closeAction()
    {
        CommonDialogAction.instance.hide();
    }

    public void doAwake()
    {
        loadSaveData();
        insertSaveData();
    }

    public void onClickSaveData(int i_Index)
    {
        CommonDialogAction.instance.addButtonAction("存檔", "確定要儲存當前紀錄?\n這將會覆蓋此存檔格紀錄", confirmAction, closeAction);
        // Set before show so confirmAction reads the slot that was clicked.
        iIndexMaster = i_Index;
        CommonDialogAction.instance.show(null);
    }
}
