/*
 * Buy panel for one shop commodity. setBuyDisplay fills the texts and icon from a CommodityAsset
 * and builds a list of its items. The quantity count stays between 1 and 99 and changes by tapping
 * or holding the plus and minus buttons: pointer down arms timers, and once timeLeft has run out
 * Update steps the count every timeInterval until pointer up. onClickBuy multiplies each item's
 * count by the quantity and merges the items into the saved inventory file, then closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class CommodityBuy : MonoBehaviour
{

    public ScaleEnlargeAnimation scaleAnimation;

    public Image imageIcon;
    public Text textDescript;
    public Text textPrice;
    public Text textCount;
    public Text textTitleName;

    private int price;
    private int count = 1;

    private int buyPrice;
    private bool isDown;
    private bool b_isAdd;

    /// <summary>
    /// Hold delay before auto-repeat begins (0.5 s) and the repeat period (0.05 s); the temp fields
    /// are the running countdowns reloaded from these.
    /// </summary>
    private float timeLeft = 0.5f;
    private float timeInterval = 0.05f;

    private float tempTimeLeft;
    private float tempTimeInterval;
    List<CommodityItemData> commodityItemBuyList = new List<CommodityItemData>();

    //三大用途：
    //1.用來設定價格數字uI 
    //2.用來設定按鈕down 用的 count數量加少
    //3.用來設定按鈕Up
    private void setPriceDisplay()
    {
        // For example, price 30 and count 3 give buyPrice 90.
        buyPrice = price * count;
        textPrice.text = buyPrice.ToString();
        textCount.text = count.ToString();
    }

    // Update 
    //每一張楨更新 用來長按商品的數量增加或減少，來更新uI文字 以及花費
    void Update()
    {
        if (isDown)
        {
            //多秒後才開始更新，相當flag true?
            tempTimeLeft -= Time.deltaTime;
            if (tempTimeLeft <= 0)
            {
                tempTimeInterval -= Time.deltaTime;
                //每一跳頓更新一次 商品的總數以及 
                if (tempTimeInterval <= 0)
                {
                    // At most one step per frame, since the interval is reloaded after each step;
                    // held for 1 s this gives about ten steps after the 0.5 s delay.
                    onCommodityAddorLessCount(b_isAdd);
                    tempTimeInterval = timeInterval;
                }
            }
        }
    }

    public void setBuyDisplay(CommodityAsset i_commodityAsset)
    {
        // Each newly shown commodity starts at quantity 1, so textPrice shows the single price.
        count = 1;

        price = i_commodityAsset.Price;
        textCount.text = count.ToString();
        imageIcon.sprite = i_commodityAsset.SpriteIcon;
        textDescript.text = i_commodityAsset.Description;
        textPrice.text = i_commodityAsset.Price.ToString();
        textTitleName.text = i_commodityAsset.TitleName;

        //是否需要重置設定 道具，或者重新指向清單 
        commodityItemBuyList = new List<CommodityItemData>(i_commodityAsset.ItemDatas.Length);
        if (i_commodityAsset.ItemDatas.Length > 0)
        {
            for (int i = 0; i < i_commodityAsset.ItemDatas.Length; i++)
            {
                commodityItemBuyList.Add(new CommodityItemData(i_commodityAsset.ItemDatas[i]));
            }
        }
    }

    //計算商品層數 
    public void onCommodityAddorLessCount(bool isAdd)
    {
        if (isAdd)
        {
            count++;
            // Clamps the quantity to the range 1 to 99.
            if (count >= 99)
            {
                count = 99;
            }
        }
        else
        {
            count--;
            if (count <= 1)
            {
                count = 1;
            }
        }
        setPriceDisplay();
    }

    //按下去時 isAdd是否為加法，或是選取UI物件時需要用到
    public void onCommodityDownAddorLessCount(bool isAdd)
    {
        // Only arms the repeat timers; Update takes the steps once the delay has passed.
        b_isAdd = isAdd;
        tempTimeLeft = timeLeft;
        tempTimeInterval = timeInterval;
        isDown = true;
    }

    //按下增加或減少數量 關閉說明長按動作
    public void onCommodityUpAddorLessCount()
    {
        isDown = false;
        tempTimeLeft = timeLeft;
        tempTimeInterval = timeInterval;
    }

    //真正購買的地方案下去時 1.錢在這裡扣除(後面再看怎麼調用一樣的腳本比較好) 
    //2.放入分數上限 至儲存背包  
    public void onClickBuy()
    {
        // A null load result is replaced with a new Savedata, so a first purchase still has an
        // inventory list to write into.
        Savedata saveData = FileSaveLoadJson.Load<Savedata>("Savedata", "Test.sav");

        if (saveData == null)
        {
            saveData = new Savedata();
        }

        // With an empty saved inventory, the bought list itself becomes the inventory after each
        // iCount is scaled; for example iCount 2 at quantity 3 stores 6.
        if (saveData.commodityItemDataList.Count == 0)
        {
            if (commodityItemBuyList.Count == 0)
            {
                // There is nothing to store, so the panel closes without writing the file.
                commodityItemBuyList = null;
                scaleAnimation.setPublicActive(false);
                return;
            }

            for (int i = 0; i < commodityItemBuyList.Count; i++)
            {
                commodityItemBuyList[i].iCount *= count;
            }

            saveData.commodityItemDataList = commodityItemBuyList;
        }
        else
        {
            int foundIndex;
            for (int i = 0; i < commodityItemBuyList.Count; i++)
            {
                // Items are matched by iId. An unseen id is appended with iCount * count; a known
                // one is increased, for example saved 4 plus iCount 2 at quantity 3 gives 10.
                foundIndex = saveData.commodityItemDataList.FindIndex(item => item.iId == commodityItemBuyList[i].iId);
                if (foundIndex == -1)
                {
                    saveData.commodityItemDataList.Add(new CommodityItemData(commodityItemBuyList[i].iId, commodityItemBuyList[i].iCount * count));
                    continue;
                }
                saveData.commodityItemDataList[foundIndex].iCount += commodityItemBuyList[i].iCount * count;
            }
        }

        FileSaveLoadJson.Save(saveData, "Savedata", "Test.sav");

        commodityItemBuyList = null;
        scaleAnimation.setPublicActive(false);
    }
}
