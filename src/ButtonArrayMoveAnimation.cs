/*
 * Slides a set of child RectTransforms in from one screen edge, one after another, and sends them
 * out again either back the way they came or onward to the mirrored position. doAwake must run
 * first. init moves each button to a computed position past the chosen edge and records both that
 * position and its original one; init_tweener then builds paused, reusable tweens between them.
 * setActive sets bActive, and onActive picks which tween set to play, with rewindSwitch recording
 * whether a show has happened since the last hide. The callback overload of setActive attaches
 * play and finish callbacks to the first and last buttons' tweens.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonArrayMoveAnimation : MonoBehaviour
{
    private RectTransform rectTransformThis;

    private bool bIsAwaked;

    private Vector3[] vectorMoveTo;

    private Vector3[] vectorInitButtons;

    private Tweener[] tweenerShowMoveButton;

    private Tweener[] tweenerShowMoveButtonOut;

    /// <summary>
    /// 反向返回 顯示狀態
    /// </summary>
    private bool rewindSwitch;

    private bool bActive;

    [Tooltip("動畫飛進方向")]
    public MoveMode moveMode = MoveMode.Left;
    /// <summary>
    /// 要移動的物件
    /// </summary>
    public RectTransform[] rectButtons;

    /// <summary>
    /// 動畫曲線
    /// </summary>
    [Tooltip("動畫曲線")]
    public Ease ease = Ease.InSine;

    /// <summary>
    /// 進場時 間隔(延遲)
    /// </summary>
    public float showInterval = 0.2f;
    /// <summary>
    /// 進場時 速度
    /// </summary>
    public float showSpeed = 0.3f;

    /// <summary>
    /// true = 進場過後退場 false = 單向進退場
    /// </summary>
    [Tooltip("開啟 反向飛出去")]
    public bool isOutEnd;
    /// <summary>
    /// 反向飛出去 Ease 
    /// </summary>
    [Tooltip("反向飛出去 Ease ")]
    public Ease backEase = Ease.InSine;

    public bool isKillThis = true;

    private void Awake()
    {
        doAwake();
    }

    private void init()
    {
        float setWidth = 1920;
        float setHeight = 1050;
        // Half of the reference width scaled to the screen. When Screen.width exceeds 1920 this
        // reduces to Screen.width / 2, so 2560 gives 1280. Otherwise it is 1920 * (1920 /
        // Screen.width) / 2, so 1920 gives 960 and 1280 gives 1440. Height uses 1050 the same way.
        float fHalfWidth = setWidth < Screen.width ? (setWidth * (Screen.width / setWidth)) / 2f : (setWidth * (setWidth / Screen.width)) / 2f;
        float fHalfHeight = setHeight < Screen.height ? (setHeight * (Screen.height / setHeight)) / 2f : (setHeight * (setHeight / Screen.height)) / 2f;

        float initX = rectTransformThis.localPosition.x;
        float initY = rectTransformThis.localPosition.y;

        //移動過去的位置+初始化的位置
        float targetX = initX >= 0 ? fHalfWidth - initX : fHalfWidth + initX;
        // Both branches of targetX and targetY reduce to half size minus the container's absolute
        // offset.
        float targetY = initY >= 0 ? fHalfHeight - initY : fHalfHeight + initY;

        vectorInitButtons = new Vector3[rectButtons.Length];
        vectorMoveTo = new Vector3[rectButtons.Length];
        for (int i = 0; i < rectButtons.Length; i++)
        {
            Vector3 initVector = rectButtons[i].localPosition;

            //取得元件大小
            float width = rectButtons[i].rect.width;
            float height = rectButtons[i].rect.height;

            Vector3 targetPosition = Vector3.zero;

            switch (moveMode)
            {
                case MoveMode.Top:
                    targetPosition = initY < 0 ? new Vector3(initVector.x, fHalfHeight + Mathf.Abs(initY) + height, initVector.z) : new Vector3(initVector.x, targetY + height, initVector.z);
                    break;
                case MoveMode.Left:
                    // Left case, worked through with half width 960 and button width 200:
                    // container x 100 gives x = -(960 + 100 + 200) = -1260, and container x -100
                    // gives -(860 + 200) = -1060. The button's own y and z are kept.
                    targetPosition = initX < 0 ? new Vector3((targetX + width) * -1, initVector.y, initVector.z) : new Vector3((fHalfWidth + Mathf.Abs(initX) + width) * -1, initVector.y, initVector.z);
                    break;
                case MoveMode.Right:
                    targetPosition = initX < 0 ? new Vector3(fHalfWidth + Mathf.Abs(initX) + width, initVector.y, initVector.z) : new Vector3(targetX + width, initVector.y, initVector.z);
                    break;
                case MoveMode.Bottom:
                    targetPosition = initY < 0 ? new Vector3(initVector.x, (targetY + height) * -1, initVector.z) : new Vector3(initVector.x, (fHalfHeight + Mathf.Abs(initY) + height) * -1, initVector.z);
                    break;

            }

            //把初始的元件位置存起來
            rectButtons[i].localPosition = targetPosition;
            vectorMoveTo[i] = targetPosition;
            vectorInitButtons[i] = initVector;
        }
    }

    private void init_tweener()
    {
        float delayTime = 0f;
        tweenerShowMoveButton = new Tweener[rectButtons.Length];
        if (isOutEnd)
        {
            tweenerShowMoveButtonOut = new Tweener[rectButtons.Length];
        }
        for (int i = 0; i < rectButtons.Length; i++)
        {
            // 計算每個按鈕的延遲時間
            tweenerShowMoveButton[i] = rectButtons[i].DOLocalMove(vectorInitButtons[i], showSpeed).SetEase(ease).SetDelay(delayTime).SetUpdate(true).SetAutoKill(false).Pause();
            // The out tween targets the negation of the whole start vector, so x, y and z all flip
            // sign: a start of (-1260, 40, 0) leaves towards (1260, -40, 0).
            if (isOutEnd)
            {
                tweenerShowMoveButtonOut[i] = rectButtons[i].DOLocalMove(-vectorMoveTo[i], showSpeed).SetEase(backEase).SetDelay(delayTime).SetUpdate(true).SetAutoKill(false).Pause();
            }
            // Each following button starts showInterval later, e.g. 0, 0.2 and 0.4 s for three
            // buttons at the default. SetUpdate(true) makes these delays and moves ignore
            // Time.timeScale.
            delayTime += showInterval;

            if (isKillThis)
            {
                tweenerShowMoveButton[i].SetId(StaticFunctionEvbetec.s_strTweenIdAutoKillOnChangeScene);
                if (isOutEnd) { tweenerShowMoveButtonOut[i].SetId(StaticFunctionEvbetec.s_strTweenIdAutoKillOnChangeScene); }
            }
        }
    }

    private void onActive()
    {
        if (bActive)
        {
            rewindSwitch = true;
            for (int i = 0; i < tweenerShowMoveButton.Length; i++)
            {
                tweenerShowMoveButton[i].Restart();
            }
        }
        else
        {
            for (int i = 0; i < tweenerShowMoveButton.Length; i++)
            {
                if (isOutEnd)
                {
                    // Rewind resets the out tween to its beginning before replaying it;
                    // rewindSwitch limits this to the first hide after a show.
                    if (rewindSwitch) { tweenerShowMoveButtonOut[i].Rewind(); }
                    tweenerShowMoveButtonOut[i].PlayForward();
                }
                else
                {
                    // Without isOutEnd, the show tween is sent to the position given to Goto and
                    // then played backwards, returning each button to its start point.
                    tweenerShowMoveButton[i].Goto(9999);
                    tweenerShowMoveButton[i].PlayBackwards();
                }
            }
            rewindSwitch = false;
        }
    }

    public void doAwake()
    {
        if (bIsAwaked) { return; }
        rectTransformThis = GetComponent<RectTransform>();

        init();
        init_tweener();
        bIsAwaked = true;
    }

    public void setActive(bool i_bActive)
    {
        bActive = i_bActive;
        onActive();
    }

    /// <summary>
    /// Callbacks go on the first button's tween for play and on the last one's for completion; the
    /// last has the longest delay and, with equal durations, finishes last. DOTween's OnPlay and
    /// OnStepComplete replace any earlier callback, so passing null clears them. rectButtons must
    /// hold at least one entry, or the indexing throws. A call with only the bool picks the
    /// overload without callbacks.
    /// </summary>
    public void setActive(bool i_bActive, TweenCallback i_callBack_Play = null, TweenCallback i_callBack_Complete = null)
    {
        int firstTweenIndex = 0;
        int lastTweenIndex = tweenerShowMoveButton.Length - 1;

        bActive = i_bActive;

        if (bActive)
        {
            // bActive 為 true，使用 tweenerShowMoveButton 設置回調
            tweenerShowMoveButton[firstTweenIndex].OnPlay(i_callBack_Play);
            tweenerShowMoveButton[lastTweenIndex].OnStepComplete(i_callBack_Complete);
        }
        else if (isOutEnd)
        {
            // bActive 為 false 且 isOutEnd 為 true，使用 tweenerShowMoveButtonOut 設置回調
            tweenerShowMoveButtonOut[firstTweenIndex].OnPlay(i_callBack_Play);
            tweenerShowMoveButtonOut[lastTweenIndex].OnStepComplete(i_callBack_Complete);
        }
        else
        {
            // bActive 為 false 且 isOutEnd 為 false，使用 tweenerShowMoveButton 設置回調
            tweenerShowMoveButton[firstTweenIndex].OnPlay(i_callBack_Play);
            tweenerShowMoveButton[lastTweenIndex].OnStepComplete(i_callBack_Complete);
        }

        onActive();
    }

    public enum MoveMode
    {
        Top,
        Left,
        Right,
        Bottom
    }

}
