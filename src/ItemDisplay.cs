/*
 * Holds one inventory slot's data copied from an ItemAsset and shows its count and icon. Clicks
 * are forwarded through an event sender that InventoryTabsController subscribes to.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 道具說明
/// </summary>
public class ItemDisplay : MonoBehaviour
{
    /// <summary>
    /// 道具數量
    /// </summary>
     public Text textCount;
    /// <summary>
    /// 道具圖片
    /// </summary>
    public Image imageIcon;
    public EventSenderT<ItemDisplay> eventSenderPointerClick = new EventSenderT<ItemDisplay>();

    [HideInInspector] public int icount;
    [HideInInspector] public string strAssetName;
    [HideInInspector] public string strDescription;
    [HideInInspector] public string strItemName;
    [HideInInspector] public ItemType itemType;
    [HideInInspector] public Sprite spriteIcon;

    public void setItemDataToAssetBundle(ItemAsset i_Asset, int iCount)
    {
        // A null asset leaves the slot's previous values and UI untouched.
        if (i_Asset == null) return;
        // Rebuilt in the same "ID_{n}" form that is used as the asset key; a count of 3 displays
        // as "x3".
        strAssetName = string.Format("ID_{0}", i_Asset.iID);
        icount = iCount;
        strItemName = i_Asset.strName;
        strDescription = i_Asset.strDescription;
        spriteIcon = i_Asset.spriteIcon;
        itemType = i_Asset.type;

        textCount.text = string.Format("x{0}", icount);
        imageIcon.sprite = spriteIcon;

    }

    /// <summary>
    /// 呼叫入殖包ＵＩ事件
    /// </summary>
    public void onPointerClick()
    {
        eventSenderPointerClick.DoSomething(this);
    }

}
