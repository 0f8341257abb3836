/*
 * Decides whether a gift offer is still open by fetching server time, and while it is open,
 * supplies a serial number and item. getTimeAndSN starts the chain. Each request repeats every
 * five seconds until a reply with code 100 arrives, and a flag makes only the first such reply
 * count. Listeners learn open or closed through eventGift and receive the serial and item pair
 * through eventGiftSNandItem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Active.Services;
using Active.Models;
using System;

namespace LanreLio
{
	/// <summary>
	/// Elratra server API轉傳的封裝
	/// </summary>
	public class ElratraNet : MonoBehaviour
	{
        bool bGetTimeSuccessfully = false;
        bool bGetSnSuccessfully = false;

        string strSnSaveKey = "SN_20181031";
        string strItemSaveKey = "Item_20181031";

        string strSN = string.Empty;
        string strItem = string.Empty;

        public EventSenderT<bool> eventGift = new EventSenderT<bool>();
        public EventSenderT<string[]> eventGiftSNandItem = new EventSenderT<string[]>();

        Active.Services.TimeService timeService = new Active.Services.TimeService();
        Active.Services.ActiveService activeService = new Active.Services.ActiveService();

        DateTime datetimeLimitTaiwan = new DateTime(2018, 11, 1, 0, 0, 0);
        /// <summary>
        /// Holds the server time once it arrives. addDateTimeNow advances it locally, so the cutoff
        /// can be checked without asking again.
        /// </summary>
        DateTime datetimeNow = DateTime.MinValue;

        private WaitForSeconds waitGetTimeRetry = new WaitForSeconds(5);
        private WaitForSeconds waitGetSnTimeRetry = new WaitForSeconds(5);

        #region MEMO
        /*
        时效为2018/11/01 零时零分 , 也就是2018/10/31 23:59:59秒后失效
        */
        #endregion

        IEnumerator waitUntilGetTimeData()
        {
            while (!bGetTimeSuccessfully)
            {//成功才結束
                timeService.getTimeData((Active.Models.TimeModel.Response res) =>
                {
                    if (res.code == 100)
                    {
                        onTimeData(res.data);
                    }
                });
                // The wait comes after every request, so a slow reply can overlap the next
                // request. The flag check in onTimeData keeps only the first reply.
                yield return waitGetTimeRetry;
            }
        }
        void onTimeData(TimeModel.TimeData i_timeData)
        {
            if (i_timeData == null)
            {
                return;
            }

            if (bGetTimeSuccessfully)
            {
                return;
            }
            bGetTimeSuccessfully = true;

            datetimeNow = StaticFunctionEvbetec.convertStringToDateTime(i_timeData.dateTime);
            // At or past the cutoff, the offer closes at once and nothing is loaded or requested.
            if (datetimeNow >= datetimeLimitTaiwan)
            {
                disableGift();
            }
            else
            {
                // The first tick comes after 60 seconds, and each tick adds 60 seconds to the
                // stored time. Once the time is past the cutoff, every later tick raises false
                // again.
                InvokeRepeating("addDateTimeNow", 60.0f, 60.0f);

                strSN = PlayerPrefsStorage.LoadData<string>(strSnSaveKey);
                strItem = PlayerPrefsStorage.LoadData<string>(strItemSaveKey);
                // When a serial is already saved, no request is made: listeners get the stored
                // pair and then true.
                if (string.IsNullOrEmpty(strSN))
                {
                    StartCoroutine(waitUntilGetSnData());
                }
                else
                {
                    eventGiftSNandItem.DoSomething(new string[]{ strSN ,strItem});
                    eventGift.DoSomething(true);
                }
            }

        }
        void addDateTimeNow()
        {
            datetimeNow = datetimeNow.AddSeconds(60.0f);
            if (datetimeNow >= datetimeLimitTaiwan)
            {
                disableGift();
            }
        }
        void disableGift()
        {
            eventGift.DoSomething(false);
        }


        IEnumerator waitUntilGetSnData()
        {
            while (!bGetSnSuccessfully)
            {//成功才結束
                activeService.getSnData((Active.Models.ActiveModel.Response res) =>
                {
                    if (res.code == 100)
                    {
                        onSnData(res.data);
                    }
                    else
                    {
                        // A failed reply reports false but the loop keeps retrying, so listeners
                        // may see false before a later true.
                        eventGift.DoSomething(false);
                    }
                });
                
                yield return waitGetSnTimeRetry;
            }
        }
        void onSnData(ActiveModel.ActiveData i_snData)
        {
            if(i_snData == null)
            {
                return;
            }

            if (bGetSnSuccessfully)
            {
                return;
            }
            bGetSnSuccessfully = true;

            strSN = i_snData.sn;
            strItem = i_snData.item;

            // Saved so that later sessions reuse this serial instead of asking again.
            PlayerPrefsStorage.SaveData<string>(strSnSaveKey, strSN);
            PlayerPrefsStorage.SaveData<string>(strItemSaveKey, strItem);

            eventGiftSNandItem.DoSomething(new string[] { strSN, strItem });
            eventGift.DoSomething(true);
        }

        public void getTimeAndSN()
        {
            StartCoroutine(waitUntilGetTimeData());
        }
    }
}
