/*
 * Base for paged tutorial dialogs: show opens the panel at a page and records first-seen pages in
 * a set shared across scenes, setPage scrolls to a page and refreshes the counter and arrows, and
 * hideAnimation closes the panel and reports the newly seen page after a wait. bShowing keeps one
 * showing active at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class PageDialog : MonoBehaviour
{
    [Tooltip("頁數")]
    public Text textPage;
    protected int iPageNow;
    protected int iPageCount;
    [Tooltip("偏移變換，用來在 Editor 隱藏不顯示")]
    public RectTransform rectTransformOffset;
    [Tooltip("內容的變換，用來自動計算有多少子物件")]
    public Transform transformContent;
    [Tooltip("捲動漸變置中")]
    public ScrollRectTweenCenter scrollRectTweenCenter;
    [Tooltip("主面板動畫")]
    public DialogMoveAnimation mainAnimation;
    [Tooltip("滾動條，可以不設")]
    public Scrollbar scrollbar;

    protected bool bShowing;

    protected bool bPageTurnable = true;
    [Tooltip("換頁按鈕")]
    public Button[] buttonPageAr = new Button[2];
    public EventSenderT<int> eventNewPageShowed = new EventSenderT<int>();
    /// <summary>
    /// -1 means no new page was seen during the current showing.
    /// </summary>
    protected int iNewPageShowed = -1;
    protected WaitForSeconds waitTweenOver;
    /// <summary>
    /// Takes only the x of the page pair, the same Vector2Int type that
    /// ScrollRectTweenCenter.eventPageNow sends.
    /// </summary>
    protected void onPageNow(Vector2Int i_page)
    {
        iPageNow = i_page.x;
        loadPage();
    }
    protected void loadPage()
    {
        // Shows a one-based counter: iPageNow 0 with 3 pages reads "1 / 3"; the back button hides
        // on the first page and the forward button on the last.
        textPage.text = string.Format("{0} / {1}", (iPageNow + 1).ToString(), iPageCount);
        buttonPageAr[0].gameObject.SetActive(iPageNow != 0);
        buttonPageAr[1].gameObject.SetActive(iPageNow != iPageCount - 1);
    }
    public void show(int i_iPage)
    {
        show(i_iPage, true, true);
    }
    public void show_Unrepeatable(int i_iPage)
    {
        show(i_iPage, true, false);
    }
    public void showOnlyOnePage(int i_iPage)
    {
        show(i_iPage, false, true);
    }
    public void showOnlyOnePage_Unrepeatable(int i_iPage)
    {
        show(i_iPage, false, false);
    }
    public void show(int i_iPage, bool i_bPageTurnable, bool i_bRepeatable)
    {
        if (bShowing)
        {
            return;
        }
        // Unrepeatable calls skip any page already in the shared set, so that tutorial opens at
        // most once.
        if (!i_bRepeatable && SettingsOverScenes.instance.TutorialShowedIndexHashSet.Contains(i_iPage))
        {
            return;
        }
        bShowing = true;
        // Only a first sighting is recorded, so reopening a seen page leaves iNewPageShowed at -1
        // and fires no event on hide.
        if (!SettingsOverScenes.instance.TutorialShowedIndexHashSet.Contains(i_iPage))
        {
            iNewPageShowed = i_iPage;
            SettingsOverScenes.instance.TutorialShowedIndexHashSet.Add(i_iPage);
        }
        if (scrollbar != null)
        {
            scrollbar.value = 1;
        }
        iPageNow = i_iPage;
        setPage(iPageNow, i_bPageTurnable, false);
        mainAnimation.setActive(true);
    }
    public void hideAnimation()
    {
        if (!bShowing)
        {
            return;
        }
        bShowing = false;
        StartCoroutine(waitAndHide());
    }
    protected IEnumerator waitAndHide()
    {
        mainAnimation.setActive(false);
        // The event fires only after this wait, and the field resets to -1 so it fires once per
        // showing.
        yield return waitTweenOver;
        if (iNewPageShowed != -1)
        {
            eventNewPageShowed.DoSomething(iNewPageShowed);
            iNewPageShowed = -1;
        }
    }
    public void addPage(int i_iAdd)
    {
        setPage(iPageNow + i_iAdd, true, true);
    }
    public void setPage(int i_iPage)
    {
        setPage(i_iPage, true, false);
    }
    public void setOnlyOnePage(int i_iPage)
    {
        setPage(i_iPage, false, false);
    }
    public void setPage(int i_iPage, bool i_bPageTurnable, bool i_bTween)
    {
        // Indices outside 0..iPageCount-1 are ignored, which is what stops addPage from turning
        // past either end.
        if (i_iPage >= iPageCount || i_iPage < 0)
        {
            return;
        }
        bPageTurnable = i_bPageTurnable;
        if (bPageTurnable)
        {
            iPageNow = i_iPage;
            loadPage();
            textPage.transform.parent.localPosition = Vector3.zero;
        }
        else
        {
            // In one-page mode the counter's parent is moved to a hide position instead of being
            // disabled, and iPageNow keeps the caller's value.
            textPage.transform.parent.localPosition = StaticFunctionEvbetec.s_positionHide;
        }
        scrollRectTweenCenter.setPageX(i_iPage, i_bTween);
    }
}
