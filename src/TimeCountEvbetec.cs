/*
 * Counts fTimeRemaining down in FixedUpdate and raises evtTimeUp when it reaches zero, restarting
 * from fTimeStart if bLoop is set.
 */
using UnityEngine;

public class TimeCountEvbetec : MonoBehaviour
{

	public float fTimeStart;

	public float fTimeRemaining;

	public bool bLoop;

	public EventSender evtTimeUp = new EventSender();


	public void initialize()
	{
		this.fTimeRemaining = this.fTimeStart;
		this.enabled = true;
	}


	private void FixedUpdate()
	{
		// Clamping the overshoot keeps a finished, non-looping timer idle at zero.
		if (this.fTimeRemaining < 0f)
		{
			this.fTimeRemaining = 0f;
		}
		if (this.fTimeRemaining > 0f)
		{
			this.fTimeRemaining -= Time.deltaTime;
			if (this.fTimeRemaining <= 0f)
			{
				this.evtTimeUp.DoSomething();
				if (this.bLoop)
				{
					this.fTimeRemaining = this.fTimeStart;
				}
			}
		}
	}

}
