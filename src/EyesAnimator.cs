/*
 * Decrements the animator's iWinkCount integer by one each time this state is entered.
 */
using UnityEngine;

public class EyesAnimator : StateMachineBehaviour {

	public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
		int iNum = animator.GetInteger("iWinkCount");
		iNum--;
        animator.SetInteger ("iWinkCount",iNum);
	}

}
