/*
 * Loads the "commodity" asset bundle from StreamingAssets into a static field, then reads every
 * CommodityAsset and the tile prefab from it, or uses commodityObjectTest when one is set. doAwake
 * passes these to commodityManager, and the static getCommodityAssetData serves lookups by name
 * while the bundle is loaded.
 */
using UnityEngine;
using System.IO;

public class WitchShopAssetBundlesManager : MonoBehaviour
{

    public CommodityManager commodityManager;
    public GameObject commodityObjectTest;
    private GameObject gameObjectCommdity;
    private CommodityAsset[] commodityAssets;

    private static AssetBundle assetBundleCommodity;

    //讀取 ebundle 先不分開載入
    private void loadAssetbundleCommodity()
    {
        // The bundle is static, so the file is loaded only while the field is null.
        if (assetBundleCommodity != null)
            return;
        string l_pathName = Path.Combine(Application.streamingAssetsPath, AssetBundlesManager.s_strAssetFolder);
        assetBundleCommodity = AssetBundle.LoadFromFile(Path.Combine(l_pathName, "commodity"));
        commodityAssets = assetBundleCommodity.LoadAllAssets<CommodityAsset>();

        if (commodityObjectTest == null)
        {
            gameObjectCommdity = assetBundleCommodity.LoadAsset<GameObject>("Commodity");
        }
        else
        {
            gameObjectCommdity = commodityObjectTest;
        }
    }

    void OnDestroy()
    {
        unloadAssetAll();
    }

    public void doAwake()
    {
        loadAssetbundleCommodity();
        commodityManager.doAwake();
        commodityManager.configurItemsToContentParter(commodityAssets, gameObjectCommdity);
    }

    public static CommodityAsset getCommodityAssetData(string i_strCommodityName)
    {
        return assetBundleCommodity.LoadAsset<CommodityAsset>(i_strCommodityName);
    }

    public void unloadAssetAll()
    {
        // Unload(false) frees the bundle but keeps objects already loaded from it alive.
        assetBundleCommodity.Unload(false);
    }
}
