/*
 * Starts or stops the title screen's leaf particle system according to the flag passed in.
 */
using UnityEngine;

public class CanvasTitleEffect : MonoBehaviour
{
    public ParticleSystem particleLeafFly;

    public void enableEffect(bool i_bEnable)
    {
        if(i_bEnable)
        {
            particleLeafFly.Play();
        }
        else
        {
            particleLeafFly.Stop();
        }
    }
}
