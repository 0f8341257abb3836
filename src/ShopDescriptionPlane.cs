/*
 * Description panel for one commodity. init looks up a CommodityAsset by name and, if one is
 * found, fills the description, title and icon; an unknown name leaves the UI unchanged.
 * closeShopDialogResetAll clears the name, the asset and the description text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopDescriptionPlane : MonoBehaviour {

    public Text textDesription;
    public Text textTitleName;

    public Image imageCommodityIcon;

    private CommodityAsset commodityAsset;
    private string assetName = string.Empty;

    private void setDescriptionUI()
    {
        textDesription.text = commodityAsset.Description;
        textTitleName.text = commodityAsset.TitleName;
        imageCommodityIcon.sprite = commodityAsset.SpriteIcon;
    }

    public void init(string i_strAssetName)
    {
        assetName = i_strAssetName;
        // Uses the static bundle, so WitchShopAssetBundlesManager must have loaded it before init
        // is called.
        commodityAsset = WitchShopAssetBundlesManager.getCommodityAssetData(assetName);
        if (commodityAsset == null)
            return;
        setDescriptionUI();
    }

    public void resetDescriptTextEmpty()
    {
        textDesription.text = string.Empty;
    }

    public void closeShopDialogResetAll()
    {
        assetName = string.Empty;
        commodityAsset = null;
        resetDescriptTextEmpty();
    }
}
