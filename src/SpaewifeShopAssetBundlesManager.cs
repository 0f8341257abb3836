using UnityEngine;
using UnityEngine.Events;

public class SpaewifeShopAssetBundlesManager : MonoBehaviour
{
    #region Function

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    #endregion
}
