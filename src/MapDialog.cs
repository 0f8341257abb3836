/// <summary>
/// 地圖上詢問進入場景的對話框，任何場景皆可用不同MapDialogData顯示不同文字。
/// </summary>
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A button label paired with the action to run when that option is chosen; a null action makes the
/// option close the dialog without running anything.
/// </summary>
public class MapDialogOption
{
    public string strText;
    public UnityAction unityAction;

    public MapDialogOption(string i_strText, UnityAction i_unityAction)
    {
        strText = i_strText;
        unityAction = i_unityAction;
    }
}

/// <summary>
/// Prompt text plus its options; show only accepts it when the option count equals the dialog's
/// number of option slots.
/// </summary>
public class MapDialogData
{
    public string strText;
    public MapDialogOption[] optionAr;

    public MapDialogData(string i_strText, MapDialogOption[] i_optionAr)
    {
        strText = i_strText;
        optionAr = i_optionAr;
    }
}

/// <summary>
/// Shows a prompt that scales up from vector2StartScale and, once an option is picked, plays the
/// same tween backwards and runs the chosen action only after it ends. doStart must run before show
/// or onSelectOption, since it creates the tween, the wait and the per-slot events.
/// </summary>
public class MapDialog : MonoBehaviour
{
    [SerializeField]
    private Text text;
    [SerializeField]
    private GameObject[] gameObjectOptionAr;
    [SerializeField]
    private Transform transformButtonCancel;
    [SerializeField]
    private Transform transformDialog;

    [SerializeField]
    private Ease easeTween = Ease.Linear;
    [SerializeField]
    private Vector2 vector2StartScale = Vector2.zero;
    [SerializeField]
    private float fDurationTween = 0.2f;
    /// <summary>
    /// Built once with autokill off and reused: played forward by show and backward by
    /// onSelectOption.
    /// </summary>
    private Tweener tweenerShow;
    
    private WaitForSeconds waitTweenOver;
    /// <summary>
    /// -1 means no pending option; doAction resets it after each run.
    /// </summary>
    private int iOptionIndexNow = -1;
    private UnityEvent[] unityEventOptionAr;
    private MapDialogOption[] mapDialogOptionAr;
    /// <summary>
    /// True from show until onSelectOption; the wait coroutine hides the dialog and runs the action
    /// only when it is false.
    /// </summary>
    private bool bShowing;

    public void doStart()
    {
        transform.parent.gameObject.SetActive(true);
        this.gameObject.SetActive(true);
        transformDialog.localScale = vector2StartScale;

        // SetUpdate(true) makes the tween ignore Time.timeScale, and Pause keeps it still until
        // show restarts it.
        tweenerShow = transformDialog.DOScale(1, fDurationTween).
                          SetEase(easeTween).
                          SetUpdate(true).
                          SetAutoKill(false).
                          Pause();

        waitTweenOver = new WaitForSeconds(fDurationTween);

        unityEventOptionAr = new UnityEvent[gameObjectOptionAr.Length];
        if (unityEventOptionAr.Length > 0)
        {
            for (int i = 0, c = unityEventOptionAr.Length; i < c; i++)
            {
                unityEventOptionAr[i] = new UnityEvent();
            }
        }

        // No options are stored yet, so this only moves the dialog off screen and clears the
        // index.
        hideAndDoAction();//一開始就關閉
    }


    /// <summary>
    /// Example: Player sends two options, so the dialog needs exactly two objects in
    /// gameObjectOptionAr or the call is ignored.
    /// </summary>
    public void show(MapDialogData i_data, Vector3 i_localPosition)
    {
        if (i_data.optionAr.Length <= 0 || i_data.optionAr.Length != gameObjectOptionAr.Length)
            return;
        bShowing = true;
        transformDialog.localPosition = i_localPosition;
        transformButtonCancel.localPosition = Vector3.zero;

        text.text = i_data.strText;
        mapDialogOptionAr = i_data.optionAr;

        tweenerShow.Restart();
        StartCoroutine(waitTweenOverAndDoAction());
    }

    public void onSelectOption(int i_iIndex)
    {
        // Indices outside the option slots are ignored, leaving the dialog open.
        if (i_iIndex < 0 || i_iIndex >= gameObjectOptionAr.Length)
            return;
        bShowing = false;
        iOptionIndexNow = i_iIndex;

        //點擊時直接跳到後面開始反播，並且在動畫結束時，執行事件
        tweenerShow.Goto(9999);//超過便跳到最後的動畫
        tweenerShow.PlayBackwards();
        StartCoroutine(waitTweenOverAndDoAction());
    }

    private IEnumerator waitTweenOverAndDoAction()
    {
        // Blocks raycasts on this transform for the tween's duration so no other click lands
        // mid-animation.
        FadeBlackScreen.instance.blockRaycaster(transform, true);
        yield return waitTweenOver;

        //如果show等待時被通知，則停止執行事件
        if (!bShowing)
            hideAndDoAction();

        FadeBlackScreen.instance.blockRaycaster(transform, false);
    }

    /// <summary>
    /// Moves the dialog and cancel button to the shared hide position, runs the pending action,
    /// then lifts the raycast block; the null check covers calls when FadeBlackScreen.instance is
    /// not set.
    /// </summary>
    private void hideAndDoAction()
    {
        transformDialog.localPosition = StaticFunctionEvbetec.s_positionHide;
        transformButtonCancel.localPosition = StaticFunctionEvbetec.s_positionHide;
        doAction();

        if (FadeBlackScreen.instance != null)
            FadeBlackScreen.instance.blockRaycaster(transform, false);
    }

    /// <summary>
    /// Runs the first option's action right away, without showing or animating the dialog; null or
    /// empty option arrays do nothing.
    /// </summary>
    public void doActionYes(MapDialogData i_data)
    {
        if (i_data.optionAr == null)
            return;

        if (i_data.optionAr.Length == 0)
            return;

        mapDialogOptionAr = i_data.optionAr;
        iOptionIndexNow = 0;
        doAction();
    }

    /// <summary>
    /// Routes the chosen action through that slot's UnityEvent after clearing old listeners, so
    /// only the current action runs; clearing the stored options afterwards makes a repeated call a
    /// no-op.
    /// </summary>
    private void doAction()
    {
        if (mapDialogOptionAr != null)
        {
            if (mapDialogOptionAr[iOptionIndexNow] != null)
            {
                if (mapDialogOptionAr[iOptionIndexNow].unityAction != null)
                {
                    unityEventOptionAr[iOptionIndexNow].RemoveAllListeners();
                    unityEventOptionAr[iOptionIndexNow].AddListener(mapDialogOptionAr[iOptionIndexNow].unityAction);
                    unityEventOptionAr[iOptionIndexNow].Invoke();
                }
            }
        }

        mapDialogOptionAr = null;
        iOptionIndexNow = -1;
    }
}
