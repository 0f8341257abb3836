using System.Collections.Generic;
using UnityEngine;

public class PauseData
{
	/// <summary>
	/// 暂停或继续
	/// </summary>
	public bool bPause;

	/// <summary>
	/// 指令来源
	/// </summary>
	public string strSource;

	/// <summary>
	/// Initializes a new instance of the PauseData class.
	/// </summary>
	public PauseData(bool i_bPause, string i_strSource)
	{
		bPause = i_bPause;
		strSource = i_strSource;
	}
}

public class TimeScaleManager : MonoBehaviour
{
	/// <summary>
	/// 此暂停队列。
	/// *内容为空代表继续游戏
	/// </summary>
	public List<string> strPauseList = new List<string>();

	/// <summary>
	/// 最大值。
	/// </summary>
	public float fTimeScaleMax = 8f;

	/// <summary>
	/// 最小值。
	/// </summary>
	public float fTimeScaleMin = 0.25f;

	/// <summary>
	/// 暂存的时间缩放值。
	/// </summary>
	private float fTimeScaleTemp = 1f;


	public void initialize()
	{
		this.strPauseList = new List<string>();
		this.fTimeScaleTemp = (Time.timeScale = 1f);
	}

	/// <summary>
	/// 暂停
	/// </summary>
	public void pause(PauseData i_pauseData)
	{
		if (i_pauseData.bPause)
		{
			if (!this.strPauseList.Exists((string item) => item == i_pauseData.strSource))
			{
				this.strPauseList.Add(i_pauseData.strSource);
				if (Time.timeScale != 0f)
				{
					this.fTimeScaleTemp = Time.timeScale;
					Time.timeScale = 0f;
				}
			}
		}
		else
		{
			this.strPauseList.Remove(i_pauseData.strSource);
			if (this.strPauseList.Count == 0)
			{
				Time.timeScale = this.fTimeScaleTemp;
			}
		}
	}

	/// <summary>
	/// 切换暂停
	/// </summary>
	public void switchPause(string i_strSource)
	{
		if (Time.timeScale > 0f)
		{
			this.pause(new PauseData(true, i_strSource));
		}
		else
		{
			this.pause(new PauseData(false, i_strSource));
		}
	}

	/// <summary>
	/// 根据输入加速或减速
	/// </summary>
	/// <param name="i_bUp">If set to <c>true</c> up.</param>
	public void addGameSpeed(bool i_bUp)
	{
		if (i_bUp)
		{
			this.fTimeScaleTemp *= 2f;
			if (this.fTimeScaleTemp > this.fTimeScaleMax)
			{
				this.fTimeScaleTemp = this.fTimeScaleMax;
			}
		}
		else
		{
			this.fTimeScaleTemp *= 0.5f;
			if (this.fTimeScaleTemp < this.fTimeScaleMin)
			{
				this.fTimeScaleTemp = this.fTimeScaleMin;
			}
		}
		if (Time.timeScale != 0f)
		{
			Time.timeScale = this.fTimeScaleTemp;
		}
	}
}
