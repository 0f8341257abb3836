/*
 * Fills the shop's tab pages and opens the buy panel. doAwake caches each tab content's
 * GridLayoutGroup and ContentSizeFitter, and it must run before configurItemsToContentParter,
 * which uses those arrays. That method clones one tile per CommodityAsset, registers its click
 * handler, and parents it under the tab its witchShopCommodityTab selects. The layout components
 * are then enabled and switched off at the end of the frame, so the tiles keep the positions laid
 * out once. A tile click moves one shared border under that tile and opens commodityBuy;
 * closeShopDialogResetAll moves the border off screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CommodityManager : MonoBehaviour {

    [Header("所有Tabs的 Content 注意: 順序會影響商品位置")]
    public GameObject[] tabsContent;
    private GridLayoutGroup[] gridLayoutGroups;
    private ContentSizeFitter[] contentSizeFitters;

    public Transform transformCommodityBorder;
    public CommodityBuy commodityBuy;

    private CommodityAsset tempCommodityAsset;
    private GameObject gameObjectCommodity;
    private CommodityDisplay commodityDisplay;
    private bool isBlockClick;

    //設定 對應物件Tabbroder 排列順序
    private void setContentGridOrderbyGroup()
    {
        // Both arrays are created even when there are no tabs, so the later enable and disable
        // loops run zero times instead of hitting null.
        gridLayoutGroups = new GridLayoutGroup[tabsContent.Length];
        contentSizeFitters = new ContentSizeFitter[tabsContent.Length];
        if (tabsContent.Length == 0)
            return;

        for (int i = 0; i < tabsContent.Length; i++)
        {
            gridLayoutGroups[i] = tabsContent[i].GetComponent<GridLayoutGroup>();
            contentSizeFitters[i] = tabsContent[i].GetComponent<ContentSizeFitter>();
        }
    }

    //放置物件到對應的Tabs
    public void configurItemsToContentParter(CommodityAsset[] i_commodityAssets,GameObject i_gameObjectCommdity)
    {
        if (i_commodityAssets.Length == 0 || i_gameObjectCommdity == null)
            return;
        for (int i = 0; i < i_commodityAssets.Length; i++)
        {
            //設定物件
            tempCommodityAsset = i_commodityAssets[i];
            // Instantiate without a parent, so the clone sits at the scene root until the switch
            // parents it.
            gameObjectCommodity = Instantiate(i_gameObjectCommdity);


            commodityDisplay = gameObjectCommodity.GetComponent<CommodityDisplay>();
            commodityDisplay.CommodityAsset = tempCommodityAsset;
            commodityDisplay.eventClickCommodity.Register(this.onClickCommodity);



            //依序放置商品至Tabs
            switch (tempCommodityAsset.witchShopCommodityTab)
            {
                case WitchShopCommodityTab.Kindness:
                    gameObjectCommodity.transform.SetParent(tabsContent[0].transform);
                    break;
                case WitchShopCommodityTab.Fun:
                    gameObjectCommodity.transform.SetParent(tabsContent[1].transform);
                    break;
                case WitchShopCommodityTab.Common:
                    gameObjectCommodity.transform.SetParent(tabsContent[2].transform);
                    break;
                case WitchShopCommodityTab.Consumables:
                    gameObjectCommodity.transform.SetParent(tabsContent[3].transform);
                    break;
                case WitchShopCommodityTab.ItemFun:
                    gameObjectCommodity.transform.SetParent(tabsContent[4].transform);
                    break;
                case WitchShopCommodityTab.Note:
                    gameObjectCommodity.transform.SetParent(tabsContent[5].transform);
                    break;
                case WitchShopCommodityTab.Cloud:
                    gameObjectCommodity.transform.SetParent(tabsContent[6].transform);
                    break;
                case WitchShopCommodityTab.Fashion:
                    gameObjectCommodity.transform.SetParent(tabsContent[7].transform);
                    break;
                case WitchShopCommodityTab.Swim:
                    gameObjectCommodity.transform.SetParent(tabsContent[8].transform);
                    break;
                // Tab values not listed skip the rest of this iteration, so that tile keeps its
                // click registration but gets no tab parent or scale reset.
                default:
                    continue;
            }

            // SetParent(Transform) keeps the world transform by default, which can leave a changed
            // local scale under the canvas; this resets it to 1.
            gameObjectCommodity.transform.localScale = Vector3.one;
        }

        //在GridLayoutGroup 與 ContentSizeFitter 完成初始化後 不需要更新顯示
        //避免商品移至UC面板排序錯誤
        gridLayoutGroupsEnabledReset(true);
        gridLayoutGroupsEnabledReset(false);
    }

    //reset 時為 true
    private void gridLayoutGroupsEnabledReset(bool isOpen)
    {
        if (isOpen)
        {
            for (int i = 0; i < gridLayoutGroups.Length; i++)
            {
                gridLayoutGroups[i].enabled = true;
                contentSizeFitters[i].enabled = true;
            }
        }
        else
        {
            StartCoroutine(waitFrameToEndGirdLayoutGroup());
        }
    }

    IEnumerator waitFrameToEndGirdLayoutGroup()
    {
        // Waits until the frame's rendering, and the layout rebuild before it, has finished before
        // disabling the components.
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < gridLayoutGroups.Length; i++)
        {
            contentSizeFitters[i].enabled = false;
            gridLayoutGroups[i].enabled = false;
        }
    }

    /// <summary>
    /// Puts the shared border under the clicked tile as its first sibling, so it draws behind the
    /// tile's other children, centred and at scale 1.
    /// </summary>
    private void showParentCommodityBorder(Transform parent_Transform)
    {
        //改變父物件 
        transformCommodityBorder.SetParent(parent_Transform);
        //移至第一
        transformCommodityBorder.SetAsFirstSibling();
        //恢復原本位至
        transformCommodityBorder.localPosition = Vector3.zero;
        //秀出邊框
        transformCommodityBorder.localScale = Vector3.one;
    }

    //隱藏 neutral 物件
    private void hideParentCommodityBorder()
    {
        // Hidden by moving it to a shared off-screen position rather than deactivating it, so
        // showParentCommodityBorder only has to move it back.
        transformCommodityBorder.localPosition = StaticFunctionEvbetec.s_positionHide;
    }

    public void doAwake()
    {
        setContentGridOrderbyGroup();
    }

    public void onClickCommodity(CommodityDisplay i_commodityDisplay)
    {
        //防呆Bug: 短時間點兩下可能跳兩個視窗  
        if (isBlockClick)
            return;

        isBlockClick = true;

        showParentCommodityBorder(i_commodityDisplay.transform);

        // setBuyDisplay resets the quantity to 1 and builds the item list before the panel
        // animates open.
        commodityBuy.setBuyDisplay(i_commodityDisplay.CommodityAsset);
        commodityBuy.scaleAnimation.setPublicActive(true);

        isBlockClick = false;
    }

    //當關閉視窗時
    public void closeShopDialogResetAll()
    {
        hideParentCommodityBorder();
    }
}
