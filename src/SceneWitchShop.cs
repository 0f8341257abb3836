/*
 * Sets up the witch shop scene and plays its opening. Awake prepares the asset bundle manager,
 * then the dialog and the button array. Start fades the black screen out and runs a timed
 * coroutine that shows the title and then the description and buttons.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class SceneWitchShop : MonoBehaviour
{
    public WitchShopDialog witchShopDialog;
    public ButtonArrayMoveAnimation buttonArrayAnimationMove;
    public ScaleEnlargeAnimation scaleEnlargeAnimationWitchDescription;

    public CanvasStageTitleShow canvasSceneTitleShow;
    public WitchShopAssetBundlesManager witchShopAssetBundlesManager;

    private void Awake()
    {
        // Prepared before the dialog and the buttons.
        witchShopAssetBundlesManager.doAwake();

        witchShopDialog.doAwake();
        buttonArrayAnimationMove.doAwake();
    }
    // Use this for initialization
    void Start()
    {
        StartCoroutine(waitFramePlayShopAnimation());
        FadeBlackScreen.instance.fade(false);
    }

    /// <summary>
    /// Shows the title 0.2 s after Start, using the current stage name, and shows the description
    /// and buttons 0.3 s later, 0.5 s after Start.
    /// </summary>
    private IEnumerator waitFramePlayShopAnimation()
    {
        yield return new WaitForSeconds(0.2f);
        canvasSceneTitleShow.showAll(true, SettingsOverScenes.instance.StageNow.ToString(), "道具購買", true, true);

        yield return new WaitForSeconds(0.3f);
        scaleEnlargeAnimationWitchDescription.setPublicActive(true);
        buttonArrayAnimationMove.setActive(true);
    }
}
