/*
 * Estimates real time from HTTP Date response headers. getWebTime starts one request coroutine per
 * host. Each reply whose parsed date is at least one minute past the last accepted date replaces
 * that date, sets bGetTimeSuccessfully and raises eventDateToLocalTime. Several hosts can raise
 * the event in one round.
 */
using System;
using System.Collections;
using UnityEngine;

public class GetWebTime : MonoBehaviour
{
	private string[] strHostAr = new string[]
	{
		"http://www.ntsc.ac.cn",
		"http://www.baidu.com",
		"http://nist.time.gov",
		"http://www.taobao.com",
		"http://www.beijing-time.org",
		"http://www.360.cn"
	};

	public bool bGetTimeSuccessfully;

	private DateTime dateToLocalTime = new DateTime(2017, 1, 1);

	private TimeSpan timeSpanWWW;

	private TimeSpan timeSpanIgnore = new TimeSpan(0, 1, 0);

	public EventSenderT<DateTime> eventDateToLocalTime = new EventSenderT<DateTime>();


	/// <summary>
	/// 获取时间
	/// </summary>
	public bool getWebTime()
	{
		this.bGetTimeSuccessfully = false;
		for (int i = 0; i < this.strHostAr.Length; i++)
		{
			base.StartCoroutine(this.waitAndGetHeaders(this.strHostAr[i]));
		}
		// The coroutines only set the flag after their request yields, so this returns false;
		// callers must poll the flag or listen to the event.
		return this.bGetTimeSuccessfully;
	}


	private IEnumerator waitAndGetHeaders(string l_strHost)
	{
		this.timeSpanWWW = DateTime.Now - DateTime.MinValue;
		// The query holds the time elapsed since DateTime.MinValue, so each request URL differs
		// from earlier ones.
		string url = string.Format("{0}?{1}", l_strHost, this.timeSpanWWW);
		using (WWW www = new WWW(url))
		{
			yield return www;

			if (string.IsNullOrEmpty(www.error) && www.responseHeaders.ContainsKey("DATE"))
			{
				string text = www.responseHeaders["DATE"];
				// Dropping the weekday before the comma leaves the day, month, year, time and zone
				// for Convert to parse.
				if (text.Contains(","))
				{
					string[] array = text.Split(new char[]
					{
						','
					}, StringSplitOptions.RemoveEmptyEntries);
					if (array.Length >= 2)
					{
						text = array[1];
					}
				}
				// A header that Convert cannot parse is ignored without raising anything.
				try
				{
					DateTime dateTime = Convert.ToDateTime(text).ToLocalTime();
					if (dateTime <= this.dateToLocalTime)
					{
						yield break;
					}
					TimeSpan timeSpan = dateTime - this.dateToLocalTime;
					// Replies less than one minute ahead of the stored date are skipped, so
					// near-identical answers from other hosts do not raise the event again.
					if (timeSpan < this.timeSpanIgnore)
					{
						yield break;
					}
					this.dateToLocalTime = dateTime;
					this.bGetTimeSuccessfully = true;
					this.eventDateToLocalTime.DoSomething(dateTime);
				}
				catch (Exception)
				{
				}
			}
		}
		yield break;
	}
}
