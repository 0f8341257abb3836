/*
 * Forwards a fade direction, true for in, to the FadeBlackScreen singleton.
 */
using UnityEngine;

public class FadeBlackScreenPlay : MonoBehaviour
{
    public void fadeInBlackScreen(bool i_bIn)
    {
        FadeBlackScreen.instance.fade(i_bIn);
    }
}
