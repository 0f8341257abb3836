/*
 * Snaps a ScrollRect to a grid of evenly spaced pages: after a drag ends or the wheel turns, the
 * normalized position is rounded to the nearest page or stepped by one, clamped into the grid, and
 * a reusable tweener eases the scroll there while eventPageNow reports the page. doAwake must run
 * before any page call, since it caches the components, step size and tweener.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class ScrollRectTweenCenter : MonoBehaviour, IEndDragHandler, IScrollHandler
{
    public bool bAutoAwake = true;
    public bool bMouseScrollIsHorizontal = true;
    public Vector2Int XYAmount = new Vector2Int(2, 2); //水平垂直個數
    public Vector2Int defaultCenterIndex = Vector2Int.zero;
    public EventSenderT<Vector2Int> eventPageNow = new EventSenderT<Vector2Int>();
    private ScrollRect scrollRect;
    private RectTransform rectTransformScrollRect;
    private RectTransform rectTransformViewPort;
    private RectTransform rectTransformContent;
    /// <summary>
    /// Normalized distance between neighbouring pages per axis; 5 pages across gives 1/(5-1) =
    /// 0.25, and a single page gives 0.
    /// </summary>
    private Vector2 vector2StepValue = Vector2.zero;
    private Vector2Int pageNow = Vector2Int.zero;
    private Vector3 vector3PivotOffset = Vector3.zero;
    private Vector3 vector3TargetLocalPosition = Vector3.zero;
    private Vector3 vector3Difference = Vector3.zero;
    private Vector2 vector2NormalizedPositionNew = Vector2.zero;
    private Tweener tweenerNormalizedPosition;
    /// <summary>
    /// Set by the first wheel event and cleared in Update once the wheel stops, so one wheel
    /// gesture turns exactly one page.
    /// </summary>
    private bool bIgnoreScrollUntilStop;
    private void Awake()
    {
        if (bAutoAwake)
        {
            doAwake(XYAmount);
        }
    }
    public void doAwake(Vector2Int i_XYAmount)
    {
        XYAmount = i_XYAmount;
        scrollRect = GetComponent<ScrollRect>();
        rectTransformScrollRect = GetComponent<RectTransform>();
        rectTransformViewPort = scrollRect.viewport.GetComponent<RectTransform>();
        rectTransformContent = scrollRect.content.GetComponent<RectTransform>();
        // Inertia is off so the content stops where the drag is released and the snap tween starts
        // from there.
        scrollRect.inertia = false;
        vector2StepValue.x = XYAmount.x <= 1 ? 0f : 1f / (XYAmount.x - 1);
        vector2StepValue.y = XYAmount.y <= 1 ? 0f : 1f / (XYAmount.y - 1);
        // Built paused and never auto-killed so it can be restarted with new endpoints;
        // SetUpdate(true) runs it on unscaled time, so it still moves when timeScale is zero.
        tweenerNormalizedPosition = DOTween.To(() => scrollRect.normalizedPosition, tween => scrollRect.normalizedPosition = tween, vector2NormalizedPositionNew, 0.25f).SetUpdate(true).SetAutoKill(false).Pause();
    }
    private void Start()
    {
        // Snaps the starting scroll position to the nearest page on the first frame.
        OnEndDrag(null);
    }
    private Vector3 getWidgetWorldPoint(RectTransform i_rectTransformItem)
    {
        //pivot position + item size has to be included
        vector3PivotOffset.x = (0.5f - i_rectTransformItem.pivot.x) * i_rectTransformItem.rect.size.x;
        vector3PivotOffset.y = (0.5f - i_rectTransformItem.pivot.y) * i_rectTransformItem.rect.size.y;
        // The offset moves the point from the pivot to the rect's centre: pivot x 0 on a 200-wide
        // item gives +100.
        vector3TargetLocalPosition = i_rectTransformItem.localPosition + vector3PivotOffset;
        return i_rectTransformItem.parent.TransformPoint(vector3TargetLocalPosition);
    }
    private Vector3 getWorldPointInWidget(RectTransform i_rectTransformItem, Vector3 i_vector3WorldPoint)
    {
        return i_rectTransformItem.InverseTransformPoint(i_vector3WorldPoint);
    }
    public void loadPage(bool i_bTween = true)
    {
        // Clamps each axis into 0..XYAmount-1 so prev and next calls at an edge stay on the edge
        // page.
        if (pageNow.x < 0)
        {
            pageNow.x = 0;
        }
        else if (pageNow.x >= XYAmount.x - 1)
        {
            pageNow.x = XYAmount.x - 1;
        }
        if (pageNow.y < 0)
        {
            pageNow.y = 0;
        }
        else if (pageNow.y >= XYAmount.y - 1)
        {
            pageNow.y = XYAmount.y - 1;
        }
        if (i_bTween)
        {
            // A duration of -1 keeps the 0.25 seconds set in doAwake; the tween starts from the
            // current position.
            tweenerNormalizedPosition.ChangeValues(scrollRect.normalizedPosition, new Vector2(vector2StepValue.x * pageNow.x, vector2StepValue.y * pageNow.y), -1f).SetEase(Ease.OutQuad).Restart();
        }
        else
        {
            scrollRect.normalizedPosition = new Vector2(vector2StepValue.x * pageNow.x, vector2StepValue.y * pageNow.y);
        }
        eventPageNow.DoSomething(pageNow);
    }
    public void centerOnItemTween(RectTransform i_rectTransformItem)
    {
        countNormalizedPositionNew(i_rectTransformItem);
        tweenerNormalizedPosition.ChangeValues(scrollRect.normalizedPosition, vector2NormalizedPositionNew, -1f).SetEase(Ease.OutCubic).Restart();
    }
    public void centerOnItemInstant(RectTransform i_rectTransformItem)
    {
        countNormalizedPositionNew(i_rectTransformItem);
        scrollRect.normalizedPosition = vector2NormalizedPositionNew;
    }
    private void countNormalizedPositionNew(RectTransform i_rectTransformItem)
    {
        // Gap between the viewport's centre and the item's centre, both in the scroll rect's local
        // space.
        vector3Difference = getWorldPointInWidget(rectTransformScrollRect, getWidgetWorldPoint(rectTransformViewPort)) - getWorldPointInWidget(rectTransformScrollRect, getWidgetWorldPoint(i_rectTransformItem));
        vector3Difference.z = 0f;
        // The gap is divided by the scrollable length: content 1000 wide, viewport 400, item
        // centre 150 to the right gives -150 / 600, so x rises by 0.25 before clamping to 0..1.
        vector2NormalizedPositionNew = new Vector2(
            Mathf.Clamp01(scrollRect.normalizedPosition.x - (vector3Difference.x / (rectTransformContent.rect.width - rectTransformViewPort.rect.width))),
            Mathf.Clamp01(scrollRect.normalizedPosition.y - (vector3Difference.y / (rectTransformContent.rect.height - rectTransformViewPort.rect.height))));
    }
    /// <summary>
    /// Takes BaseEventData, the type an EventTrigger entry passes; the class lists no pointer-up
    /// interface, so this runs only when called.
    /// </summary>
    public void OnPointerUp(BaseEventData i_data)
    {
        // scrollRect stays null until doAwake runs, so these handlers do nothing before then.
        if (scrollRect == null)
        {
            return;
        }
        countPageNow();
        loadPage();
    }
    public void OnEndDrag(PointerEventData i_data)
    {
        if (scrollRect == null)
        {
            return;
        }
        countPageNow();
        loadPage();
    }
    void Update()
    {
        if (Mathf.Abs(Input.mouseScrollDelta.y) < 0.01f)
        {
            bIgnoreScrollUntilStop = false;
        }
    }
    public void OnScroll(PointerEventData i_data)
    {
        if (scrollRect == null)
        {
            return;
        }
        if (bIgnoreScrollUntilStop)
        {
            return;
        }
        bIgnoreScrollUntilStop = true;
        Vector2 v2Delta = i_data.scrollDelta;
        // Wheel up goes to the previous page and wheel down to the next, on the axis picked by
        // bMouseScrollIsHorizontal; a zero y delta just re-snaps.
        if (v2Delta.y > 0f)
        {
            if (bMouseScrollIsHorizontal)
            {
                prevPageX();
            }
            else
            {
                prevPageY();
            }
        }
        else if (i_data.scrollDelta.y < 0f)
        {
            if (bMouseScrollIsHorizontal)
            {
                nextPageX();
            }
            else
            {
                nextPageY();
            }
        }
        else
        {
            loadPage();
        }
    }
    private void countPageNow()
    {
        // Rounds position over step to the nearest page: with 5 pages, x 0.6 / 0.25 = 2.4 gives
        // page 2, and loadPage then moves to 0.5.
        pageNow = new Vector2Int(Mathf.RoundToInt(scrollRect.normalizedPosition.x / vector2StepValue.x), (Mathf.RoundToInt(scrollRect.normalizedPosition.y / vector2StepValue.y)));
    }
    public void prevPageX()
    {
        pageNow.x -= 1;
        loadPage();
    }
    public void nextPageX()
    {
        pageNow.x += 1;
        loadPage();
    }
    public void prevPageY()
    {
        pageNow.y -= 1;
        loadPage();
    }
    public void nextPageY()
    {
        pageNow.y += 1;
        loadPage();
    }
    public void setPageX(int i_iPageX)
    {
        setPage(new Vector2Int(i_iPageX, pageNow.y));
    }
    public void setPageY(int i_iPageY)
    {
        setPage(new Vector2Int(pageNow.x, i_iPageY));
    }
    public void setPageX(int i_iPageX, bool i_bTween)
    {
        setPage(new Vector2Int(i_iPageX, pageNow.y), i_bTween);
    }
    public void setPageY(int i_iPageY, bool i_bTween)
    {
        setPage(new Vector2Int(pageNow.x, i_iPageY), i_bTween);
    }
    public void setPage(Vector2Int i_page, bool i_bTween = true)
    {
        pageNow = i_page;
        loadPage(i_bTween);
    }
}
