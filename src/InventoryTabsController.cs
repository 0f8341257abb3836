/*
 * Builds the inventory grid from saved items and sorts it into tabs. On doAwake it loads the save
 * file and creates one ItemDisplay per saved entry, using data looked up from the item asset
 * bundle. It then shows the tab whose toggle is on. Switching tabs reparents the matching items
 * into that tab's content object and moves every other panel off screen. Clicking an item fills
 * the shared description panel and asks PackageAnimation to open it if it is closed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 管理
/// </summary>
public class InventoryTabsController : MonoBehaviour
{
    /// <summary>
    /// 生成物件的預製物ItemDisplay
    /// </summary>
    public GameObject gameObjectItem;
    /// <summary>
    /// 物件生成位置商人，消耗品，道具，特殊道具
    /// </summary>
    public GameObject[] gameObjectContents;
    /// <summary>
    /// 打開部分 因為有兩個 格子Layout 同時啟動會導至顯示錯誤位置
    /// </summary>
    public GridLayoutGroupActive gridLayoutGroupActiveThis;
    /// <summary>
    /// 顯示 : 商人，消耗品，道具，特殊道具
    /// </summary>
    public RectTransform[] rectTransformPanels;

    /// <summary>
    /// Index i of toggles, rectTransformPanels and gameObjectContents refers to the same tab, and
    /// index 0 gathers every item.
    /// </summary>
    public Toggle[] toggles;
    /// <summary>
    /// 轉場，移動的動畫
    /// </summary>
    public PackageAnimation packageAnimation;
    /// <summary>
    /// 道具說明
    /// </summary>
    public DescriptionPanelDisplay descriptionPanelDisplay;

    /// <summary>
    /// 紀錄ＡＳＳＥＴ路徑名稱
    /// </summary>
    private string strAssetItemID = string.Empty;

    private Vector3 vectorHidePanel;
    /// <summary>
    /// Parallel to saveItemsDatas in save order. It stays null when the save has no items, which
    /// sortOutItems checks for.
    /// </summary>
    private ItemDisplay[] itemDisplays;
    private List<CommodityItemData> saveItemsDatas;
    private int panelIndex;

    private void loadItemdatas()
    {
        Savedata loadSaveData = FileSaveLoadJson.Load<Savedata>("Savedata", "Test.sav");
        if (loadSaveData == null)
        {
            //尚未存檔 默認生成一個 savedata 節省code量
            loadSaveData = new Savedata();
        }
        saveItemsDatas = loadSaveData.commodityItemDataList;
    }

    /// <summary>
    /// Uses the static asset bundle lookup, so the bundle must already be loaded; PackageManager
    /// calls PackageAssetBundlesManager.doAwake before this runs.
    /// </summary>
    private void configureToContentParter()
    {
        if (saveItemsDatas.Count <= 0 || saveItemsDatas == null)
        {
            gridLayoutGroupActiveThis.setActiveForAll(false);
            return;
        }
        itemDisplays = new ItemDisplay[saveItemsDatas.Count];

        for (int i = 0; i < saveItemsDatas.Count; i++)
        {
            GameObject obj = Instantiate(gameObjectItem);

            //預設物件都歸類於此
            obj.transform.SetParent(gameObjectContents[0].transform);

            ItemDisplay itemDisplay = obj.GetComponent<ItemDisplay>();

            RectTransform rectTransform = obj.GetComponent<RectTransform>();

            //將隱慳ID 轉換成 "ID_XXX" 也就是ASSET檔下的名稱
            ItemAsset itemAssetData = PackageAssetBundlesManager.getItemDataToAssetName(string.Format("ID_{0}", saveItemsDatas[i].iId));

            // The lookup key is "ID_" plus the saved ID, so iId 12 looks up asset "ID_12"; the
            // saved count becomes the shown quantity.
            itemDisplay.setItemDataToAssetBundle(itemAssetData, saveItemsDatas[i].iCount);

            itemDisplay.eventSenderPointerClick.Register(onItemPointerClick);

            itemDisplays[i] = itemDisplay;

            // SetParent keeps the world transform by default, so the local scale is reset to one
            // after parenting under the content object.
            rectTransform.localScale = Vector3.one;
        }

        // The grid helper is switched on and at once off, so the new children get laid out without
        // the grids staying active together.
        gridLayoutGroupActiveThis.setActiveForAll(true);
        gridLayoutGroupActiveThis.setActiveForAll(false);
    }

    /// <summary>
    /// The first toggle that is on picks the starting tab; if no toggle is on, no panel is moved.
    /// </summary>
    private void tabsPanelInit()
    {
        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].isOn)
            {
                panelIndex = i;
                showPanel();
                return;
            }
        }
    }

    private void showPanel()
    {
        if (saveItemsDatas.Count > 0)
        {
            sortOutItems();
        }
        for (int i = 0; i < rectTransformPanels.Length; i++)
        {
            if (panelIndex == i)
            {
                rectTransformPanels[i].localPosition = Vector3.zero;
            }
            else
            {
                rectTransformPanels[i].localPosition = vectorHidePanel;
            }
        }
    }
    /// <summary>
    /// 將道具悲不同種類進行設定位置
    /// </summary>
    private void sortOutItems()
    {
        if (itemDisplays == null)
            return;
        for (int i = 0; i < itemDisplays.Length; i++)
        {
            // Tab 0 gathers every item back. Other tabs take only the items whose ItemType value
            // equals the tab index, so tab 2 takes items with type value 2, and the rest stay
            // under their current parent.
            if (panelIndex == 0)
            {
                itemDisplays[i].transform.SetParent(gameObjectContents[panelIndex].transform);
            }
            else
            {
                if ((int)itemDisplays[i].itemType == panelIndex)
                {
                    itemDisplays[i].transform.SetParent(gameObjectContents[panelIndex].transform);
                }
            }
            //把順序排好
            itemDisplays[i].transform.SetSiblingIndex(i);
        }
        // Switches only this tab's grid helper on and then off, so the reparented items are placed
        // once.
        gridLayoutGroupActiveThis.setActiveForIndex(true, panelIndex);
        gridLayoutGroupActiveThis.setActiveForIndex(false, panelIndex);

    }
    /// <summary>
    /// 進來執行一次
    /// </summary>
    public void doAwake()
    {
        vectorHidePanel = StaticFunctionEvbetec.s_positionHide;

        loadItemdatas();

        configureToContentParter();

        tabsPanelInit();

    }

    /// <summary>
    /// 傳入哪個面板 Toggle Event
    /// </summary>
    public void setActive(int i_panelIndex)
    {
        panelIndex = i_panelIndex;
        showPanel();
    }
    /// <summary>
    /// 道具內容物點擊呼叫
    /// </summary>
    public void onItemPointerClick(ItemDisplay itemDisplay)
    {
        bool b_Descript = packageAnimation.checkDescriptActive();

        // Clicking the same item while the description is open refreshes nothing. For example,
        // ID_3 then ID_3 returns early, while ID_3 then ID_5 refreshes the panel without replaying
        // the open animation.
        if (strAssetItemID == itemDisplay.strAssetName)
        {
            if (b_Descript)
            {
                //展開道具面板不會重新被執行
                return;
            }
        }

        strAssetItemID = itemDisplay.strAssetName;

        descriptionPanelDisplay.setDisplay(itemDisplay);

        if (!b_Descript)
        {
            packageAnimation.setDescriptActive(true);
        }
    }

    public void usingItem() { }


}
