/*
 * Decides whether a new login day has begun using time fetched through GetWebTime rather than the
 * device clock, and raises eventDatetimeLoginNew when it has. onDatetimeLastLogin starts fetching,
 * onWebTime judges the result and arms a once-a-minute check, and checkNextDay fetches again once
 * the next day has arrived on the local clock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LastLoginDate : MonoBehaviour
{
    public EventSenderT<System.DateTime> eventDatetimeLoginNew = new EventSenderT<System.DateTime>();

    System.DateTime datetimeLastLogin;
    public GetWebTime getWebTime;

    WaitForSeconds waitGetWebTimeRetry = new WaitForSeconds(3f);
    System.DateTime datetimeLocalNextDay;

    void Awake()
    {
        getWebTime.eventDateToLocalTime.Register(onWebTime);
    }

    public void onDatetimeLastLogin(System.DateTime i_datetimeLastLogin)
    {
        datetimeLastLogin = i_datetimeLastLogin;
        StartCoroutine(waitUntilGetWebTime());
    }

    /// <summary>
    /// Retries every 3 seconds until the GetWebTime flag turns true. The flag is cleared first so
    /// that a result from an earlier fetch does not end the loop.
    /// </summary>
    IEnumerator waitUntilGetWebTime()
    {
        getWebTime.bGetTimeSuccessfully = false;
        while (!getWebTime.bGetTimeSuccessfully)
        {
            getWebTime.getWebTime();
            yield return waitGetWebTimeRetry;
        }
    }

    void onWebTime(System.DateTime i_dateTimeWeb)
    {
        // A day counts as new only after a full 24 hours. A last login at 10:00 and a web time of
        // 09:00 the next day does not count.
        if (i_dateTimeWeb >= datetimeLastLogin.AddDays(1))
        {
            datetimeLastLogin = i_dateTimeWeb;
            eventDatetimeLoginNew.DoSomething(datetimeLastLogin);
        }
        System.DateTime datetime = new System.DateTime(i_dateTimeWeb.Year, i_dateTimeWeb.Month, i_dateTimeWeb.Day);
        datetime = datetime.AddDays(1);
        // Takes the seconds left until the web date's next midnight, adds one minute, and lays
        // that onto the local clock. A web time of 23:30 gives a target 1860 seconds from now.
        datetimeLocalNextDay = System.DateTime.Now.AddSeconds((float)((datetime - i_dateTimeWeb).TotalSeconds + 60));
        // Clears earlier checks so that repeated web results do not stack several polling loops.
        CancelInvoke();
        InvokeRepeating("checkNextDay", 60, 60);
    }

    void checkNextDay()
    {
        if (System.DateTime.Now >= datetimeLocalNextDay)
        {
            CancelInvoke();
            StartCoroutine(waitUntilGetWebTime());
        }
    }
}
