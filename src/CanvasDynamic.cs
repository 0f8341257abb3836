/*
 * Drives the title screen's intro tweens and the logo click effect. doAwake must run first to
 * cache the DOTweenBasic components under the start group; completeAll jumps each one to its end
 * and then runs onDOTweenComplete, which shows the logo shine and raises eventComplete.
 */
using UnityEngine;

public class CanvasDynamic : MonoBehaviour
{
    [SerializeField]
    private GameObject      gameObjectDOTweenStartGroup;
    private DOTweenBasic[]  dotweenBasicAr;
    public ShiningLineAnimation shiningLineAnimationLogo;
    public DOTweenScale dotweenScaleClickLogo;
    public DOTweenColor dotweenColorClickLogo;

    public EventSender      eventComplete = new EventSender();

    public void doAwake()
    {
        dotweenBasicAr = gameObjectDOTweenStartGroup.GetComponentsInChildren<DOTweenBasic>();
    }

    public void completeAll()
    {
        for(int i = 0, iMax = dotweenBasicAr.Length; i < iMax; i++)
        {
            dotweenBasicAr[i].Complete();
        }

        onDOTweenComplete();
    }

    public void onDOTweenComplete()
    {
        shiningLineAnimationLogo.setActive(true);
        eventComplete.DoSomething();
    }

    public void onClickLogo()
    {
        dotweenScaleClickLogo.Restart();
        // Plays the color tween from its end back toward its start.
        dotweenColorClickLogo.GotoEndAndPlayBackwards();
    }
}
