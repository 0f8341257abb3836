/*
 * Slides the level buttons out along x in a staggered fan, or back to x 0. Once the last button's
 * tween completes, it raises eventShowLevelBtn with the new shown state.
 */
using DG.Tweening;
using UnityEngine;

public class ShowLevelBtn : MonoBehaviour
{
    private float inteval;
    private Tweener tweener;
    public bool ShowBtnCheck_Flag;
    public RectTransform[] levelBtn;
    private float moveTime = 0.1f;

    public EventSenderT<bool> eventShowLevelBtn = new EventSenderT<bool>();

    public void Show_BtnExpand()
    {
        inteval = 0;
        moveTime = 0.1f;
        // The flag turns true only when the expand animation ends, so a call made mid-animation
        // starts the tweens over.
        if (ShowBtnCheck_Flag)
        {
            return;
        }
        for (int i = 0; i < levelBtn.Length; i++)
        {
            inteval += 300;
            // Button i moves to x 300*(i+1) over 0.1+0.2*(i+1) seconds. For three buttons that is
            // x 300, 600 and 900 in 0.3, 0.5 and 0.7 s, so the last tween, which fires the event,
            // finishes last.
            tweener = levelBtn[i].DOLocalMoveX(inteval, moveTime = moveTime + 0.2f);
            if (i == levelBtn.Length - 1)
            {
                tweener.OnComplete(() =>
                {
                    ShowBtnCheck_Flag = true;
                    eventShowLevelBtn.DoSomething(ShowBtnCheck_Flag);
                });
            }
        }
    }

    public void Hide_BtnExpand()
    { 
        for (int i = 0; i < levelBtn.Length; i++)
        {
            // Every button returns to x 0 in 0.1 s; an empty levelBtn array raises no event and
            // leaves the flag unchanged.
            tweener = levelBtn[i].DOLocalMoveX(0,0.1f);
            if (i == levelBtn.Length - 1)
            {
                tweener.OnComplete(() =>
                {
                    ShowBtnCheck_Flag = false;
                    eventShowLevelBtn.DoSomething(ShowBtnCheck_Flag);
                });
            }
        }
    }
}
