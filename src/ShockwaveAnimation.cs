/*
 * Scales each shockwave rectangle from zero to scale in turn, each start delayed by delay seconds
 * more than the previous one; with the defaults, three rectangles start at 0, 0.2 and 0.4 seconds,
 * each growing for 0.4 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class ShockwaveAnimation : MonoBehaviour
{
    public Vector3          scale;
    public RectTransform[]  rectShockWave;
    public float            speed = 0.4f;
    public float            delay = 0.2f;
    public Ease             easing = Ease.OutBack; 

    public void setActive()
    {
        float floatDelay = 0f;
        for (int i = 0;i < rectShockWave.Length;i++)
        {
            rectShockWave[i].localScale = Vector3.zero;
            rectShockWave[i].DOScale(scale, speed).SetDelay(floatDelay).SetEase(easing).SetAutoKill();
            floatDelay += delay;
        }        
    }
}
