/*
 * Runs the title scene: the background tween reveals the New Game object, a first screen click
 * skips the intro tweens, and a later click plays the logo effect and starts a new game. Starting
 * fades to black, hides this scene's cameras and canvas, adds the BigMap scene if it is not
 * loaded, waits for it to finish starting, and then hands over to SceneManagerAVG.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTitle : MonoBehaviour
{
    public Camera           cameraThis;
    public Camera           cameraTitleEffect;
    public CanvasGroup      canvasGroupAll;
    public CanvasDynamic    canvasDynamic;
    public CanvasTitleEffect canvasTitleEffect;
    public DOTweenColor     dotweenColorBg;

    private bool            bDOTweenComplete = false;
    private WaitForSeconds  waitForClickLogo;

    public Transform        transformNewGame;
    private bool            bNewGame = false;

    private int             iBgmIndex = (int)AudioLibrary.BGM.開頭;
    private WaitForSeconds  waitForFadeOut;

    private SceneManagerAVG.SceneName       sceneNameLoadNow = SceneManagerAVG.SceneName.Error;

    private void Awake()
    {
        Screen.SetResolution(1920, 1080, true);

        // Both waits are built here because their lengths come from other objects; the click wait
        // matches the logo scale tween, so startNewGame follows the end of that animation.
        waitForFadeOut = new WaitForSeconds(SceneManagerAVG.s_floatFadeTimeDictionary[SceneManagerAVG.FadeTime.Normal]);
        waitForClickLogo = new WaitForSeconds(canvasDynamic.dotweenScaleClickLogo.fDuration);

        transformNewGame.localPosition = StaticFunctionEvbetec.s_positionHide;

        // Registering here means completeAll, through eventComplete, sets bDOTweenComplete.
        canvasDynamic.eventComplete.Register(onDOTweenComplete);
        canvasDynamic.doAwake();
    }

    private void Start()
    {
        SettingsOverScenes.instance.DebugBigMap = false;

        dotweenColorBg.setOnCompleteEvent(()=> {
            transformNewGame.localPosition = Vector3.zero;
        });
        show();
    }

    public void checkLogin()
    {
        // The button stays hidden while the login check runs and reappears only if the check
        // passes.
        transformNewGame.localPosition = StaticFunctionEvbetec.s_positionHide;
        MemberSaveDataManager.instance.startGameToLoginCheck((bool bCheck) => {
            if (bCheck)
                transformNewGame.localPosition = Vector3.zero;
        });
    }

    private void show()
    {
        AudioManager.playBGM(iBgmIndex);
        dotweenColorBg.Restart();
    }

    public void eableControlAll(bool i_bEnable)
    {
        canvasGroupAll.interactable = i_bEnable;
        canvasGroupAll.blocksRaycasts = i_bEnable;
    }

    public void onDOTweenComplete()
    {
        bDOTweenComplete = true;
        canvasTitleEffect.enableEffect(true);
    }

    public void onClickScreen()
    {
        // Before the intro finishes, a click only completes it, which sets bDOTweenComplete
        // through eventComplete; the next click proceeds.
        if (bDOTweenComplete)
        {
            eableControlAll(false);
            StartCoroutine(waitClickLogo());
        }
        else
        {
            canvasDynamic.completeAll();
        }
    }

    private IEnumerator waitClickLogo()
    {
        canvasDynamic.onClickLogo();
        yield return waitForClickLogo;
        startNewGame();
    }

    public void startNewGame()
    {
        bNewGame = true;
        StartCoroutine(waitFadeOut());
        MemberSaveDataManager.instance.memberAnimationManager.LoadingAnimation.setActive(true);
    }

    private IEnumerator waitFadeOut()
    {
        eableControlAll(false);
        FadeBlackScreen.instance.fade(true);
        yield return waitForFadeOut;
        // Zeroing the culling masks and the canvas alpha keeps this scene from drawing over the
        // additively loaded BigMap.
        cameraThis.cullingMask = 0;
        cameraTitleEffect.cullingMask = 0;
        canvasGroupAll.alpha = 0;
        StartCoroutine(loadAsyncScene());
    }

    private IEnumerator loadAsyncScene()
    {
        SceneManagerAVG.SceneName l_sceneName = SceneManagerAVG.SceneName.BigMap;
        bool l_bLoaded = SceneManager.GetSceneByName(l_sceneName.ToString()).isLoaded;
        
        if (l_bLoaded == false)
        {
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(SceneManagerAVG.SceneName.BigMap.ToString(), LoadSceneMode.Additive);

            while (!asyncLoad.isDone)
            {
                yield return null;
            }

            // A finished load is not enough: the loop also waits for SceneBigMap to exist and
            // report Started, then one more frame, before the loading animation is hidden.
            while (SceneBigMap.instance == null || !SceneBigMap.instance.Started)
                yield return null;
            yield return null;
        }
        MemberSaveDataManager.instance.memberAnimationManager.LoadingAnimation.setActive(false);
        loadScenePrepareDone();
    }

    private void loadScenePrepareDone()
    {
        if (bNewGame)
        {
            sceneNameLoadNow = SceneManagerAVG.SceneName.Flowcharts_Newbie;
            // startNewGame sets bNewGame before the fade, so a load begun there takes this branch.
            SceneManagerAVG.instance.restartNewGameTrial(SceneManagerAVG.SceneName.Title);
        }
        else
        {
            SceneManagerAVG.instance.changeScene(SceneManagerAVG.SceneName.Title, sceneNameLoadNow);
        }
    }
}
