using UnityEngine;
using UnityEngine.UI;

public class SaveDataController : MonoBehaviour
{
    public GameObject gSaveDataObject;

    public Transform tContentParent;

    public GridLayoutGroupActive gridLayoutGroupActive;

    private SaveDataModel[] saveDataModels;
    private SaveDataDisplay[] saveDataDisplays;

    private int iIndexMaster = 0;

    private void loadSaveData()
    {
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

            if (l_saveDataModelMaster.bIsOpen)
            {
                l_saveDataDisplayMaster.maskActive(false);
            }

            int l_Index = i;
            l_buttonMaster.onClick.AddListener(() => { onClickSaveData(l_Index); });

            saveDataDisplays[i] = l_saveDataDisplayMaster;

            l_gMaster.transform.SetParent(tContentParent);
        }

        gridLayoutGroupActive.setActiveForAll(true);
        gridLayoutGroupActive.setActiveForAll(false);
    }

    private void confirmAction()
    {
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
        iIndexMaster = i_Index;
        CommonDialogAction.instance.show(null);
    }
}
