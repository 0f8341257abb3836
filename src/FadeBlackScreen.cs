/*
 * Keeps one persistent full-screen Image that fades between transparent and black, and reports the
 * start and end of each fade through eventFade. fade records the direction, cancels any pending
 * completion wait, and reports fading with raycasts blocked. It may restart one of two prebuilt
 * paused tweens, then waits the configured time and reports completion. Raycast blocking is shared
 * through a set of source transforms.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Payload of eventFade. bIsFading is true when a fade starts and false when its wait has ended.
/// </summary>
public class FadeData
{
    public bool bIn = true;
    public bool bIsFading = true;

    public FadeData(bool i_bIn, bool i_bIsFading)
    {
        bIn = i_bIn;
        bIsFading = i_bIsFading;
    }
}

public class FadeBlackScreen : MonoBehaviour
{
    public static FadeBlackScreen instance;

    [SerializeField] private Image imageFadeBlackScreen;

    public bool bTween = false;
    public EventSenderT<FadeData> eventFade = new EventSenderT<FadeData>();

    private bool bIn = true;
    private Color colorAlpha = new Color(0, 0, 0, 0);

    private Tweener tweenerFadeBlackScreenIn;
    private Tweener tweenerFadeBlackScreenOut;

    private WaitForSeconds waitCompleteFadeIn;
    private WaitForSeconds waitCompleteFadeOut;

    /// <summary>
    /// The first instance persists across scene loads. A later copy destroys its GameObject and
    /// returns false, so its Awake stops before building tweens.
    /// </summary>
    private bool checkSingleton()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
            return true;
        }
        else if (instance == this)
        {
            return true;
        }
        else
        {
            Destroy(gameObject);
        }

        return false;
    }

    private void Awake()
    {
        if (!checkSingleton())
        {
            return;
        }

        // 漸入漸出使用同個數值，預設一般速度
        setFadeTime(SceneManagerAVG.s_floatFadeTimeDictionary[SceneManagerAVG.FadeTime.Normal], SceneManagerAVG.s_floatFadeTimeDictionary[SceneManagerAVG.FadeTime.Normal]);
    }

    /// <summary>
    /// 分別設置漸入漸出速度，值越小速度越快
    /// </summary>
    public void setFadeTime(float i_fTimeIn, float i_fTimeOut)
    {
        // Both tweens are linear, run on unscaled time, start from fixed values, and are kept
        // alive and paused so fade can restart them. colorAlpha is black with zero alpha.
        tweenerFadeBlackScreenOut = imageFadeBlackScreen.DOColor(colorAlpha, i_fTimeOut).ChangeStartValue(Color.black, -1).SetEase(Ease.Linear).SetUpdate(true).SetAutoKill(false).Pause();
        tweenerFadeBlackScreenIn = imageFadeBlackScreen.DOColor(Color.black, i_fTimeIn).ChangeStartValue(colorAlpha, -1).SetEase(Ease.Linear).SetUpdate(true).SetAutoKill(false).Pause();
        imageFadeBlackScreen.color = colorAlpha;

        waitCompleteFadeIn = new WaitForSeconds(i_fTimeIn);
        waitCompleteFadeOut = new WaitForSeconds(i_fTimeOut);
    }

    /// <summary>
    /// 等待淡入或淡出完成
    /// </summary>
    private IEnumerator waitUntilFadeStepComplete()
    {
        // Reads the field bIn when the coroutine starts and reports completion on timer, not from
        // the tween.
        if (bIn)
        {
            yield return waitCompleteFadeIn;
            setFading(bIn, false);
        }
        else
        {
            yield return waitCompleteFadeOut;
            setFading(bIn, false);
        }
    }

    private IEnumerator loadAsyncScene(string i_strScene)
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(i_strScene, LoadSceneMode.Additive);

        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }

    private void setFading(bool i_bIn, bool i_bFading)
    {
        // Only a finished fade-out releases this object's block. For example, fade(true) blocks,
        // its completion still blocks, and only fade(false) finishing removes the block.
        if (!i_bIn && !i_bFading)
        {
            blockRaycaster(transform, false);
        }
        else
        {
            blockRaycaster(transform, true);
        }

        eventFade.DoSomething(new FadeData(i_bIn, i_bFading));
    }

    private System.Collections.Generic.HashSet<Transform> blockingRaycasterSourceHashSet = new System.Collections.Generic.HashSet<Transform>();

    public void blockRaycaster(Transform i_transformSource, bool i_bBlocking)
    {
        if (i_bBlocking)
        {
            blockingRaycasterSourceHashSet.Add(i_transformSource);
        }
        else
        {
            blockingRaycasterSourceHashSet.Remove(i_transformSource);
        }

        // The set ignores a repeated add, so one release per source clears it. Other sources keep
        // raycastTarget true.
        imageFadeBlackScreen.raycastTarget = blockingRaycasterSourceHashSet.Count != 0 ? true : false;
    }

    /// <summary>
    /// 淡入 true，淡出 false
    /// </summary>
    public void fade(bool i_bIn)
    {
        bIn = i_bIn;
        // 前一次尚未完成的等待作廢，完成只由這次回報
        StopAllCoroutines();

        setFading(bIn, true);

        if (bIn)
        {
            // With bTween false the image does not animate, but the same start and completion
            // reports still happen.
            if (bTween)
            {
                tweenerFadeBlackScreenIn.Restart();
                StartCoroutine(waitUntilFadeStepComplete());
            }
            else
            {
                StartCoroutine(waitUntilFadeStepComplete());
            }
        }
        else
        {
            if (bTween)
            {
                tweenerFadeBlackScreenOut.Restart();
                StartCoroutine(waitUntilFadeStepComplete());
            }
            else
            {
                StartCoroutine(waitUntilFadeStepComplete());
            }
        }
    }
}
