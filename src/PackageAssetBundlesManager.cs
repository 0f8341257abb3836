/*
 * Loads the items asset bundle from StreamingAssets once into a static field. Item assets are then
 * served from it by name through a static lookup.
 */
using System.IO;
using UnityEngine;
public class PackageAssetBundlesManager : MonoBehaviour
{
    /// <summary>
    /// 之前在呼叫是採用Resources方法  這邊採用原生功能
    /// </summary>

    public GameObject commodityObjectTest;
    private GameObject gameObjectItem;

    private ItemAsset[] itemAssets;
    private static AssetBundle assetBundleItems;

    private void loadAssetbundleItems()
    {
        // The bundle is static, so later instances reuse the one already loaded.
        if (assetBundleItems != null)
            return;

        //MyBulletsBulid 開頭為固定 假如不是使用Asset 路徑 ，路徑必須要適用路徑開啟
        string strFolderPath = Path.Combine(Application.streamingAssetsPath, AssetBundlesManager.s_strAssetFolder);

        assetBundleItems = AssetBundle.LoadFromFile(Path.Combine(strFolderPath, "items"));

        if (assetBundleItems == null)
            return;

    }

    public void doAwake()
    {
        loadAssetbundleItems();
    }
    /// <summary>
    /// 使用道具複寫方法 參數為ASSET 檔名包含副檔名
    /// </summary>
    /// <param name="i_strAssetName">ASSET 檔名</param>
    public static ItemAsset getItemDataToAssetName(string i_strAssetName)
    {
        // Requires doAwake to have loaded the bundle. A name with no matching asset returns a new
        // empty ItemAsset instead of null.
        ItemAsset itemAsset = assetBundleItems.LoadAsset<ItemAsset>(i_strAssetName);

        if (itemAsset == null)
            return new ItemAsset();
        return itemAsset;
    }
}
