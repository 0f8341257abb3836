/*
 * Base for components that drive one DOTween tweener on their own GameObject and raise timed
 * UnityEvents next to it. A subclass builds the tweener in Awake and then calls initialize, which
 * applies the shared settings, can hide the object, and either restarts or pauses the tweener. The
 * public playback methods put a hidden object back, drive the tweener, and replace any running
 * event coroutine. Events are fired by WaitForSeconds timers built from fDelay and fDuration, not
 * by tween callbacks.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public abstract class DOTweenBasic : MonoBehaviour
{
    protected Tweener tweener = null;

    [Tooltip("動畫秒數，不可為 0")] public float fDuration = 1f;
    [Tooltip("喚醒時是否播放")] public bool bPlayOnAwake = false;
    [Tooltip("Update 或 FixedUpdate")] public bool bIgnoreTimeScale = true;
    [Tooltip("初始化時是否隱藏")] public bool bHideOnInitialize = false;
    [Tooltip("漸變曲線")] public Ease ease = Ease.Linear;
    [Tooltip("延遲")] public float fDelay = 0f;
    [Tooltip("循環次數（-1 = 無限）")] public int iLoop = 1;
    [Tooltip("循環模式")] public LoopType loopType = LoopType.Restart;
    [Tooltip("交換起點與終點值")] public bool bSwitchStartAndEndValue = false;
    [Tooltip("設置刪除模式")] public SetKillMode setKillMode = SetKillMode.SetId;
    [Tooltip("設置刪除用Id，僅在 SetId 模式有效")] public string strSetId = string.Empty;

    [Tooltip("開始時事件，僅在 Restart 有效")] public UnityEvent onStart = new UnityEvent();
    [Tooltip("結束時事件，僅在 Restart 有效")] public UnityEvent onComplete = new UnityEvent();
    [Tooltip("每次開始時事件，不論正著反著播，每次循環都執行")] public UnityEvent onStepStart = new UnityEvent();
    [Tooltip("每次結束時事件，不論正著反著播，每次循環都執行")] public UnityEvent onStepComplete = new UnityEvent();

    /// <summary>
    /// Both are built once in initialize, so changing fDelay or fDuration later does not change
    /// event timing.
    /// </summary>
    protected WaitForSeconds waitDelay;
    protected WaitForSeconds waitStepComplete;

    public enum SetKillMode
    {
        AutoKillOnComplete = 1,
        SetIdAutoKillOnChangeScene,
        SetId,
    }

    protected void initialize()
    {
        waitDelay = new WaitForSeconds(fDelay);
        waitStepComplete = new WaitForSeconds(fDuration);

        // The tweener must already exist here. A true SetUpdate flag makes the tween ignore
        // Unity's time scale, and an iLoop of -1 means infinite loops to DOTween.
        tweener.SetDelay(fDelay).SetEase(ease).SetUpdate(bIgnoreTimeScale).SetLoops(iLoop, loopType);
        switch (setKillMode)
        {
            case SetKillMode.AutoKillOnComplete:
                tweener.SetAutoKill(true);
                break;

            case SetKillMode.SetIdAutoKillOnChangeScene:
                // Every tween in this mode shares one id from StaticFunctionEvbetec, so DOTween
                // can address all of them together by that id.
                tweener.SetAutoKill(false).SetId(StaticFunctionEvbetec.s_strTweenIdAutoKillOnChangeScene);
                break;

            case SetKillMode.SetId:
                tweener.SetAutoKill(false);
                // With an empty id the tween gets no id, but it is still kept alive after it
                // completes.
                if (!string.IsNullOrEmpty(strSetId))
                {
                    tweener.SetId(strSetId);
                }
                break;
        }

        if (bHideOnInitialize)
        {
            // The real position is saved here and written back by checkRecoverHide on the next
            // playback call.
            positionBeforeHide = transform.position;
            transform.position = StaticFunctionEvbetec.s_positionHide;
        }

        if (bPlayOnAwake)
        {
            Restart();
        }
        else
        {
            tweener.Pause();
        }
    }

    /// <summary>
    /// Runs first in Restart, GotoEndAndPlayBackwards, Rewind and Complete, but not in Pause. It
    /// writes the saved position back on every such call while bHideOnInitialize is set.
    /// </summary>
    private void checkRecoverHide()
    {
        if (bHideOnInitialize)
        {
            transform.position = positionBeforeHide;
        }
    }

    /// <summary>
    /// Timeline for Restart with fDelay 0.5, fDuration 1 and iLoop 2: onStart at 0.5 s, step start
    /// and complete at 0.5/1.5 s and again at 1.5/2.5 s, then onComplete at 2.5 s.
    /// </summary>
    protected IEnumerator waitRestartEvent()
    {
        yield return waitDelay;
        onStart.Invoke();
        yield return StartCoroutine(waitStepEvent());
        onComplete.Invoke();
    }

    protected IEnumerator waitStepEvent()
    {
        // A negative count becomes int.MaxValue, zero runs a single step, and a positive count
        // runs that many steps.
        int l_iLoop = iLoop;

        if (l_iLoop < 0)
        {
            l_iLoop = int.MaxValue;
        }
        else if (l_iLoop == 0)
        {
            l_iLoop = 1;
        }

        // For a negative iLoop the increment is 0, so the counter never reaches the limit and
        // steps repeat until the coroutine is stopped.
        for (int i = 0; i < l_iLoop; i += iLoop < 0 ? 0 : 1)
        {
            onStepStart.Invoke();
            yield return waitStepComplete;
            onStepComplete.Invoke();
        }
    }

    private Vector3 positionBeforeHide;

    public void Restart()
    {
        checkRecoverHide();
        tweener.Restart();
        // Stopping first keeps timers left from an earlier play from firing events in the middle
        // of the new sequence.
        StopAllCoroutines();
        StartCoroutine(waitRestartEvent());
    }

    public void GotoEndAndPlayBackwards()
    {
        checkRecoverHide();
        // With false, Goto only places the tween at that time without playing it; PlayBackwards
        // then runs it toward its start.
        tweener.Goto(9999, false);
        tweener.PlayBackwards();

        StopAllCoroutines();
        // Only step events run here: there is no delay wait, no onStart and no onComplete.
        StartCoroutine(waitStepEvent());
    }

    public void Rewind()
    {
        checkRecoverHide();
        tweener.Rewind();
        // Stopping the coroutines drops pending events, so none fire after a rewind. Complete
        // below does the same and raises no onComplete.
        StopAllCoroutines();
    }

    public void Complete()
    {
        checkRecoverHide();
        tweener.Complete();
        StopAllCoroutines();
    }

    public void Pause()
    {
        tweener.Pause();
        // Pending events are dropped, and nothing here resumes them.
        StopAllCoroutines();
    }

    /// <summary>
    /// 設定並替換 tween 開始時播放的第 unityAction 個方法，當 unityAction 為 null 時清除所有開始事件
    /// </summary>
    public void setOnStartEvent(UnityAction i_unityAction)
    {
        // RemoveAllListeners removes only listeners added from code; listeners set in the
        // Inspector stay.
        onStart.RemoveAllListeners();
        addOnStartEvent(i_unityAction);
    }

    /// <summary>
    /// 在 tween 播放時添加要播放的方法，注意！當前已經開始播放所以由下一次開始生效
    /// </summary>
    public void addOnStartEvent(UnityAction i_unityAction)
    {
        onStart.AddListener(i_unityAction);
    }

    /// <summary>
    /// 設定並替換 tween 結束時播放的第 unityAction 個方法，當 unityAction 為 null 時清除所有結束事件
    /// </summary>
    public void setOnCompleteEvent(UnityAction i_unityAction)
    {
        onComplete.RemoveAllListeners();
        addOnCompleteEvent(i_unityAction);
    }

    /// <summary>
    /// 添加 tween 結束時要播放的方法
    /// </summary>
    public void addOnCompleteEvent(UnityAction i_unityAction)
    {
        onComplete.AddListener(i_unityAction);
    }

    /// <summary>
    /// 設定並替換 tween 開始「播放範圍」時，播放的第 unityAction 個方法
    /// </summary>
    public void setOnStepStartEvent(UnityAction i_unityAction)
    {
        onStepStart.RemoveAllListeners();
        addOnStepStartEvent(i_unityAction);
    }

    /// <summary>
    /// 添加 tween 開始「播放範圍」時要播放的方法
    /// </summary>
    public void addOnStepStartEvent(UnityAction i_unityAction)
    {
        onStepStart.AddListener(i_unityAction);
    }

    /// <summary>
    /// 設定並替換 tween 結束「播放範圍」時，播放的第 unityAction 個方法
    /// </summary>
    public void setOnStepCompleteEvent(UnityAction i_unityAction)
    {
        onStepComplete.RemoveAllListeners();
        addOnStepCompleteEvent(i_unityAction);
    }

    /// <summary>
    /// 添加 tween 結束「播放範圍」時要播放的方法
    /// </summary>
    public void addOnStepCompleteEvent(UnityAction i_unityAction)
    {
        onStepComplete.AddListener(i_unityAction);
    }
}
