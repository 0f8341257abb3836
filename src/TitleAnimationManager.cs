/*
 * Turns the leaf particles and the CG alpha animation on or off together and passes completion
 * callbacks through to that alpha animation; bActive records the last requested state.
 */
using UnityEngine;

public class TitleAnimationManager : MonoBehaviour
{
    public AlphaAnimation       alphaCGAnimation;
    public ParticleSystem       particleLeafFly;
    private bool                bActive = false;

    public void setActive(bool i_bActive)
    {
        bActive = i_bActive;
        if(bActive)
        {
            particleLeafFly.Play();
            alphaCGAnimation.setActive(true);
        }
        else
        {
            particleLeafFly.Stop();
            alphaCGAnimation.setActive(false);
        }
    }

    public void addAnimationComplete(System.Action i_OnComplete)
    {
        alphaCGAnimation.addCompleteAnimation(i_OnComplete);
    }
}
