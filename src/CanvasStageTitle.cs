/*
 * Drives a persistent scene header made of a title panel, a back button and a time-and-weather
 * panel, sliding each between its editor-placed position and a spot beside the canvas. Awake keeps
 * one instance, records the shown positions, parks every panel off-screen, and then builds four
 * reusable paused tweens toward those positions. setActive is the main entry: a SceneTitleType
 * picks which panels move, and the animation flag picks between playing tweens and jumping them to
 * an end. After an animated change a coroutine waits showSpeed seconds and, when hiding, may run a
 * trailing time-and-weather tween.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CanvasStageTitle : MonoBehaviour
{
    public static CanvasStageTitle instance;
    public CanvasTimeAndWeather canvasTimeAndWeather;
    public RectTransform rectCanvas, rectTitleContent, rectTimeAndWeather, rectBackBtn;
    public Button backButton;
    public Text textTitle, textContent;
    [SerializeField]
    Transform transformHide;
    public float showSpeed = 0.5f;

    /// <summary>
    /// Shown positions recorded from the layout at startup; both time-and-weather entries take the
    /// same value, so the two time-and-weather tweens end at the same point.
    /// </summary>
    Vector3 positionTitle, positionBackBtn, positionTimeAndWeather_HideTitleIScene, positionTimeAndWeather_ShowTitleIScene;
    /// <summary>
    /// Off-screen positions computed from the canvas rect: title and time-and-weather beside the
    /// left edge, back button beside the right.
    /// </summary>
    Vector3 hideLeftTitle, hideRightBack, hideLeftTimeAndWeather;
    string strTitleDefault = string.Empty;

    bool bActive;
    /// <summary>
    /// Built once in init from showSpeed, so later edits to showSpeed change neither this wait nor
    /// the tween durations; it follows scaled time, while the tweens ignore the time scale.
    /// </summary>
    WaitForSeconds waitSetpComplete;

    Tweener tweenerTitle, tweenerBackBtn, tweenerTimeAndWeather_ShowTitle, tweenerTimeAndWeather_HideTitle;
    SceneTitleType sceneTitleType;

    /// <summary>
    /// Text put back into the title by resetTextTitleAndClearContent, which setActive calls on
    /// every deactivation; empty until assigned.
    /// </summary>
    public string TitleDefault
    {
        get { return strTitleDefault; }
        set { strTitleDefault = value; }
    }

    void Awake()
    {
        if (!checkSingleton()) {
            
            return; 
        }

        // init must run before tweener_Init: the tweens move toward the positions init records,
        // and init leaves each panel off-screen so showing starts from outside.
        init();

        tweener_Init();
    }

    void init()
    {
        positionTimeAndWeather_HideTitleIScene = rectTimeAndWeather.localPosition;
        positionTimeAndWeather_ShowTitleIScene = rectTimeAndWeather.localPosition;
        positionTitle = rectTitleContent.localPosition;
        positionBackBtn = rectBackBtn.localPosition;
        hideLeftTimeAndWeather = StaticAlnozaAnimation.GetTargetPosition(rectCanvas, positionTimeAndWeather_ShowTitleIScene, MoveDirection.Move.Left);
        hideLeftTitle = StaticAlnozaAnimation.GetTargetPosition(rectCanvas, rectTitleContent.localPosition, MoveDirection.Move.Left);
        hideRightBack = StaticAlnozaAnimation.GetTargetPosition(rectCanvas, rectBackBtn.localPosition, MoveDirection.Move.Right);

        rectTitleContent.localPosition = hideLeftTitle;
        rectBackBtn.localPosition = hideRightBack;
        rectTimeAndWeather.localPosition = hideLeftTimeAndWeather;
        waitSetpComplete = new WaitForSeconds(showSpeed);
    }

    void hideThis()
    {
        // Only this mode has a trailing step: it replays the time-and-weather tween toward its
        // shown position.
        if(sceneTitleType == SceneTitleType.HideSceneTitleAndShowTimeAndWeather)
        {
            tweenerTimeAndWeather_HideTitle.Restart();
        }
        
    }
    public void resetTextTitleAndClearContent()
    {
       textTitle.text = strTitleDefault;
       textContent.text = string.Empty;
    }

    void clearTextTitle()
    {
        textTitle.text = string.Empty;
        textContent.text = string.Empty;
    }

    void tweener_Init()
    {
        // Each tween is created paused with auto-kill off so it can be restarted, jumped and
        // reversed many times; SetUpdate(true) lets it run even when Time.timeScale is zero.
        tweenerTitle = rectTitleContent.DOLocalMove(positionTitle, showSpeed, false)
                                .SetEase(Ease.OutBack)
                                .SetUpdate(true)
                                .SetAutoKill(false)
                                .Pause();

        tweenerBackBtn = rectBackBtn.DOLocalMove(positionBackBtn, showSpeed, false)
                               .SetEase(Ease.OutBack)
                               .SetUpdate(true)
                               .SetAutoKill(false)
                               .Pause();

        tweenerTimeAndWeather_ShowTitle = rectTimeAndWeather.DOLocalMove(positionTimeAndWeather_ShowTitleIScene, showSpeed, false)
                                               .SetEase(Ease.OutBack)
                                               .SetUpdate(true)
                                               .SetAutoKill(false)
                                               .Pause();

        tweenerTimeAndWeather_HideTitle = rectTimeAndWeather.DOLocalMove(positionTimeAndWeather_HideTitleIScene, showSpeed, false)
                                             .SetEase(Ease.OutBack)
                                             .SetUpdate(true)
                                             .SetAutoKill(false)
                                             .Pause();
    }

    IEnumerator waitForAnimationComplete(bool i_bActive)
    {
        // Waits one show duration so the main tweens finish before the trailing step.
        yield return waitSetpComplete;

        if (!i_bActive)
        {
            hideThis();
        }
    }

    public void showAll(bool i_bShow)
    {
        // Moves the whole header container rather than single panels and leaves tween state
        // untouched.
        transformHide.localPosition = i_bShow ? Vector3.zero : StaticFunctionEvbetec.s_positionHide;

    }

    public void removeAllBackClickAction() {
        backButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// An unknown i_sceneTitleType returns early from either branch, skipping the coroutine and the
    /// final text reset, after state and listener removal have already happened.
    /// </summary>
    public void setActive(bool i_bActive, SceneTitleType i_sceneTitleType, string i_SceneTitleName = "", string i_SceneContent = "", bool i_bAnimation = true, bool i_bBackBtn = true)
    {
        bActive = i_bActive;
        sceneTitleType = i_sceneTitleType;
        // Listeners are dropped first so no earlier action stays attached once the header is
        // hidden.
        if (!bActive) { removeAllBackClickAction(); }
        if (i_bAnimation)
        {
            switch (i_sceneTitleType)
            {
                case SceneTitleType.AllShow:
                    textTitle.text = i_SceneTitleName;
                    textContent.text = i_SceneContent;
                    tweenerTitle.Restart();

                    if (i_bBackBtn)
                    {
                        if (bActive)
                        { tweenerBackBtn.Restart(); }
                        else 
                        {
                            // Goto past the duration clamps to the tween end, the shown position,
                            // and PlayBackwards then slides the button back toward its start; with
                            // showSpeed 0.5 the jump lands at 0.5 s and the reverse takes 0.5 s.
                            tweenerBackBtn.Goto(9999f, false);
                            tweenerBackBtn.PlayBackwards();
                        }
                    }

                    tweenerTimeAndWeather_ShowTitle.Restart();
                    break;

                case SceneTitleType.ShowSceneTitleAndHideTimeAndWeather:
                    textTitle.text = i_SceneTitleName;
                    textContent.text = i_SceneContent;
                    tweenerTitle.Restart();

                    if (i_bBackBtn)
                    {
                        if (bActive)
                        { tweenerBackBtn.Restart(); }
                        else
                        {
                            tweenerBackBtn.Goto(9999f, false);
                            tweenerBackBtn.PlayBackwards();
                        }
                    }

                    rectTimeAndWeather.localPosition = hideLeftTimeAndWeather;

                    break;

                // The title slides out; time-and-weather is not moved here but, when deactivating,
                // is replayed by hideThis once the coroutine's wait ends.
                case SceneTitleType.HideSceneTitleAndShowTimeAndWeather:
                    tweenerTitle.Goto(9999f, false);
                    tweenerTitle.PlayBackwards();

                    if (i_bBackBtn)
                    {
                        if (bActive)
                        { tweenerBackBtn.Restart(); }
                        else
                        {
                            tweenerBackBtn.Goto(9999f, false);
                            tweenerBackBtn.PlayBackwards();
                        }
                    }

                    break;

                case SceneTitleType.AllShowExceptBackBtn:
                    textTitle.text = i_SceneTitleName;
                    textContent.text = i_SceneContent;
                    // Title and time-and-weather jump straight to their shown state even in the
                    // animated branch; only the back button animates.
                    tweenerTitle.Goto(9999f, false);
                    tweenerTimeAndWeather_ShowTitle.Goto(9999f, false);

                    if (i_bBackBtn)
                    {
                        if (bActive)
                        { tweenerBackBtn.Restart(); }
                        else
                        {
                            tweenerBackBtn.Goto(9999f, false);
                            tweenerBackBtn.PlayBackwards();
                        }
                    }
                    break;

                // Every panel snaps off-screen without tweening, even though animation was
                // requested.
                case SceneTitleType.AllHide:
                    rectTitleContent.localPosition = hideLeftTitle;
                    rectBackBtn.localPosition = hideRightBack;
                    rectTimeAndWeather.localPosition = hideLeftTimeAndWeather;
                    break;

                default:
                    return;
            }

            // Started after every handled type; the bActive value is captured now, not reread when
            // the wait ends.
            StartCoroutine(waitForAnimationComplete(bActive));

        }
        else
        {
            switch (i_sceneTitleType) {
                case SceneTitleType.AllShow:
                    textTitle.text = i_SceneTitleName;
                    textContent.text = i_SceneContent;
                    // Without animation each panel is jumped to its tween end (shown) or to time 0
                    // (start); here i_bBackBtn alone picks between those for the back button,
                    // whatever i_bActive is.
                    tweenerTitle.Goto(9999f, false);

                    if (i_bBackBtn)
                    {
                        tweenerBackBtn.Goto(9999f, false);
                    }
                    else { 
                        tweenerBackBtn.Goto(0f, false); 
                    }

                    tweenerTimeAndWeather_ShowTitle.Goto(9999f, false);
                    break;

                case SceneTitleType.ShowSceneTitleAndHideTimeAndWeather:
                    textTitle.text = i_SceneTitleName;
                    textContent.text = i_SceneContent;
                    tweenerTitle.Goto(9999f, false);

                    if (i_bBackBtn)
                    {
                        tweenerBackBtn.Goto(9999f, false);
                    }
                    else
                    {
                        tweenerBackBtn.Goto(0f, false);
                    }

                    rectTimeAndWeather.localPosition = hideLeftTimeAndWeather;
                    break;

                case SceneTitleType.HideSceneTitleAndShowTimeAndWeather:
                    // Title and back button jump to their start, and both time-and-weather tweens
                    // jump to their common shown end.
                    tweenerTitle.Goto(0f, false);

                    tweenerBackBtn.Goto(0f, false);

                    tweenerTimeAndWeather_ShowTitle.Goto(9999f, false);
                    tweenerTimeAndWeather_HideTitle.Goto(9999f, false);

                    break;

                case SceneTitleType.AllHide:
                    rectTitleContent.localPosition = hideLeftTitle;
                    rectBackBtn.localPosition = hideRightBack;
                    rectTimeAndWeather.localPosition = hideLeftTimeAndWeather;


                    break;

                case SceneTitleType.AllShowExceptBackBtn:
                    textTitle.text = i_SceneTitleName;
                    textContent.text = i_SceneContent;
                    tweenerTitle.Goto(9999f, false);

                    tweenerTimeAndWeather_ShowTitle.Goto(9999f, false);

                    if (i_bBackBtn)
                    {
                        tweenerBackBtn.Goto(9999f, false);
                    }
                    else
                    {
                        tweenerBackBtn.Goto(0f, false);
                    }
                    break;

                default:
                    return;
            }
            
        }

        // Runs right after the tweens start, so on deactivation the text resets while panels are
        // still sliding out, overwriting any text the cases above wrote.
        if (!bActive) { resetTextTitleAndClearContent(); }

    }

    public void showCursorStatus(string strCursorStatus) {
        // Replaces only the content line; title text and panel positions stay as they are.
        textContent.text = strCursorStatus;
    }
    public void HideTitle()
    {
        // Unlike setActive(false, ...), this leaves the title text and the time-and-weather panel
        // as they are and starts no coroutine.
        bActive = false;
        removeAllBackClickAction();
        tweenerTitle.Goto(9999f, false);
        tweenerTitle.PlayBackwards();
        tweenerBackBtn.Goto(9999f, false);
        tweenerBackBtn.PlayBackwards();

    }


    public void addBackAction(UnityAction action)
    {
        // Clearing first means at most one listener added through here sits on the back button.
        removeAllBackClickAction(); 
        backButton.onClick.AddListener(action);
    }

    /// <summary>
    /// The first instance claims the static slot and is kept across scene loads; any later one
    /// destroys its game object and returns false, which stops Awake before init.
    /// </summary>
    bool checkSingleton()
    {

        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
            return true;
        }
        if (instance == this)
        {
            return true;
        }
        Destroy(gameObject);
        return false;
    }
}
