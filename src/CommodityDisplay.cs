/*
 * One shop tile. Assigning CommodityAsset copies its title, its price formatted as "{n} NTD" and
 * its icon into the UI. OnPointerClick passes the tile to eventClickCommodity listeners, such as
 * the handler CommodityManager registers.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommodityDisplay : MonoBehaviour {

    private CommodityAsset commodityAsset;

    public Text textTitleName;
    public Text textPrice;
    public Image imageIcon;

    public EventSenderT<CommodityDisplay> eventClickCommodity = new EventSenderT<CommodityDisplay>();

    public CommodityAsset CommodityAsset
    {
        get
        {
            return commodityAsset;
        }
        set
        {
            // A null value keeps the previous asset and leaves the UI as it is.
            if (value == null)
                return;
            commodityAsset = value;
            textTitleName.text = commodityAsset.TitleName;

            textPrice.text = string.Format("{0} NTD",commodityAsset.Price);
            imageIcon.sprite = commodityAsset.SpriteIcon;
        }
    }

    public void OnPointerClick()
    {
        eventClickCommodity.DoSomething(this);
    }
}
