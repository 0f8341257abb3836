/*
 * Raises eventAlarm every fTimeMax seconds unless bPause is set. It counts unscaled time in
 * Update, or scaled time in FixedUpdate when bFixedUpdate is set.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
	public EventSender eventAlarm = new EventSender();

	public bool bFixedUpdate;

	public bool bPublishEventOnStart;

	private float fTimeNow;

	public float fTimeMax = 1f;

	public bool bPause;


	private void Start()
	{
		if (this.bPublishEventOnStart)
		{
			this.eventAlarm.DoSomething();
		}
		this.resetTimeNow(0f);
	}


	private void Update()
	{
		if (!this.bFixedUpdate)
		{
			if (!this.bPause)
			{
				this.addTime();
			}
		}
	}


	private void FixedUpdate()
	{
		if (this.bFixedUpdate)
		{
			if (!this.bPause)
			{
				this.addTime();
			}
		}
	}


	private void addTime()
	{
		this.fTimeNow += ((!this.bFixedUpdate) ? Time.unscaledDeltaTime : Time.deltaTime);
		if (this.fTimeNow >= this.fTimeMax)
		{
			// Subtracting keeps the overshoot: with fTimeMax 1 and fTimeNow 1.2, the next period
			// starts at 0.2.
			this.fTimeNow -= this.fTimeMax;
			this.eventAlarm.DoSomething();
		}
	}


	public void resetTimeNow(float i_fTimeNow = 0f)
	{
		this.fTimeNow = i_fTimeNow;
	}
}
