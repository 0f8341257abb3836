/*
 * Counts fSubTime down every physics step and raises evtTimeOver when it reaches zero. It then
 * reloads fBlackTime if bLoop is set, or parks at 0, which stops the ticking until a reset. The
 * timer starts stopped, so call start() or resetRun() first.
 */
using UnityEngine;

public class TimeCount : MonoBehaviour {
	public float fSubTime;
	public float fBlackTime = 1.0f;
	public bool bLoop = true;
	private bool bStop = true;
	public EventSender evtTimeOver = new EventSender();

    void Awake()
    {
		fSubTime = fBlackTime;
    }

	void Start()
	{

	}

	void FixedUpdate()
	{
		if (fSubTime == 0 || bStop)
			return;

		fSubTime -= Time.deltaTime;

		if (fSubTime <= 0)
		{
			fSubTime = (bLoop) ? fBlackTime : 0;
			evtTimeOver.DoSomething();
		}
	}

	/// <summary>
	/// This only changes later reloads; the running count goes on until reset() or resetRun().
	/// </summary>
	public void setTime (float i_fTime)
	{
		fBlackTime = i_fTime;
	}

	public void reset()
	{
		fSubTime = fBlackTime;
	}

	public void resetRun()
	{
		fSubTime = fBlackTime;
		bStop = false;
	}

	public void start()
	{
		bStop = false;
	}

	public void stop()
	{
		bStop = true;
	}

	public void end()
	{
		fBlackTime = 0;
		bStop = false;
	}

	public void setAutoReset(bool i_bSwitch)
	{
		bLoop = i_bSwitch;
	}

    public bool isTimeEnd()
    {
		return fSubTime == 0 ? true : false;
	}
}
