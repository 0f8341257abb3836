/*
 * Starts the shop scene. Awake initializes the asset bundle manager, the dialog and the button row
 * in that order. Start fades the black screen and runs a coroutine that, after short waits, shows
 * the description scale animation and moves the button row in.
 */
using System.Collections;
using System.Collections.Generic;
using Fungus;
using UnityEngine;

public class SceneSpaewifeShop : MonoBehaviour
{
    public WitchShopDialog witchShopDialog;
    public ButtonArrayMoveAnimation buttonArrayAnimationMove;
    public ScaleEnlargeAnimation scaleEnlargeAnimationWitchDescription;
    public SceneTitleType sceneTitle;
    public WitchShopAssetBundlesManager witchShopAssetBundlesManager;
    #region AWAKE
    void Awake()
    {
        witchShopAssetBundlesManager.doAwake();
        witchShopDialog.doAwake();
        buttonArrayAnimationMove.doAwake();
    }
    #endregion

    #region ACTIVE
    void Start()
    {
        StartCoroutine(waitFramePlayShopAnimation());
        FadeBlackScreen.instance.fade(false);
    }
    IEnumerator waitFramePlayShopAnimation()
    {
        // The two waits add up to half a second before the animations start.
        yield return new WaitForSeconds(0.2f);
        yield return new WaitForSeconds(0.3f);
        scaleEnlargeAnimationWitchDescription.setPublicActive(true);
        buttonArrayAnimationMove.setActive(true);
    }
    #endregion
}
