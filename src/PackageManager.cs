/*
 * Starts the inventory in order: load the item bundle, build the item tabs that read from it, then
 * set up the animations.
 */
using UnityEngine;
/// <summary>
/// 
/// 管理道具欄
/// </summary>
public class PackageManager : MonoBehaviour {

    public PackageAssetBundlesManager packageAssetBundlesManager;

    public PackageAnimation packageAnimation;

    public InventoryTabsController inventoryTabsController;


    private void Awake() {

        packageAssetBundlesManager.doAwake();
        inventoryTabsController.doAwake();
        packageAnimation.doAwake();
    }

}
