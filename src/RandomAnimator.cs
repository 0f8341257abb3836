/*
 * On state entry, sets a random playback speed, clears bWinkComplete and picks a fresh wink count
 * for the animator.
 */
using UnityEngine;

public class RandomAnimator : StateMachineBehaviour {
    
    public float fSpeendMin = 0.2f;
    public float fSpeendMax = 1.0f;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
		float fSpeed = UnityEngine.Random.Range(fSpeendMin,fSpeendMax);
        // The integer overload of Range excludes its maximum, so this yields 1 or 2.
        int iWinkCount = UnityEngine.Random.Range(1,3);

		animator.SetFloat("fSpeed",fSpeed);
		animator.SetBool("bWinkComplete",false);
		animator.SetInteger("iWinkCount",iWinkCount);
	}

}
