/*
 * Decides from server time whether a gift offer is open and, if so, hands a serial and item pair
 * to listeners through eventGiftSNandItem and eventGift. getTimeAndSN polls TimeService every 5
 * seconds until a code-100 reply arrives; onTimeData then either disables the gift or starts a
 * local minute clock and reads the saved pair. With no saved serial, a second 5-second retry loop
 * fetches it from ActiveService and stores it.
 */
using Active.Services;
using Active.Models;
using UnityEngine;
using System;
using System.Collections;

namespace AVG
{
    public class ElratraNet : MonoBehaviour
    {
        public EventSenderT<bool>       eventGift = new EventSenderT<bool>();
        /// <summary>
        /// Serial first, item second; raised just before eventGift(true).
        /// </summary>
        public EventSenderT<string[]>   eventGiftSNandItem = new EventSenderT<string[]>();

        private TimeService             timeService = new TimeService();
        private System.DateTime         datetimeLimitTaiwan = new System.DateTime(2018, 11, 1, 0, 0, 0);
        /// <summary>
        /// MinValue until the first accepted time reply.
        /// </summary>
        private System.DateTime         datetimeNow = System.DateTime.MinValue;
        private bool                    bGetTimeSuccessfully = false;

        public void getTimeAndSN()
        {
            StartCoroutine(waitUntilGetTimeData());
        }

        private IEnumerator waitUntilGetTimeData()
        {
            while (!bGetTimeSuccessfully)
            {
                // Each pass sends a new request without waiting for earlier replies, so several
                // may arrive; the bGetTimeSuccessfully check in onTimeData keeps only the first.
                timeService.getTimeData((TimeModel.Response res) => {
                    if (res.code == 100)
                    {
                        onTimeData(res.data);
                    }
                });

                yield return waitGetTimeRetry;
            }
        }

        private void onTimeData(TimeModel.TimeData i_timeData)
        {
            if (i_timeData == null)
                return;
            if (bGetTimeSuccessfully)
                return;

            bGetTimeSuccessfully = true;
            datetimeNow = StaticFunctionEvbetec.convertStringToDateTime(i_timeData.dateTime);

            if (datetimeNow >= datetimeLimitTaiwan)
            {
                disableGift();
            }
            else
            {
                // datetimeNow then advances 60 seconds per tick instead of asking the server
                // again; a server time 30 seconds before the limit crosses it on the first tick.
                InvokeRepeating("addDateTimeNow", 60, 60);

                strSN = PlayerPrefsStorage.LoadData<string>(strSnSaveKey);
                strItem = PlayerPrefsStorage.LoadData<string>(strItemSaveKey);

                // A saved serial skips the network request; an empty or missing one starts the
                // serial retry loop.
                if (string.IsNullOrEmpty(strSN))
                {
                    StartCoroutine(waitUntilGetSnData());
                }
                else
                {
                    eventGiftSNandItem.DoSomething(new string[] { strSN, strItem });
                    eventGift.DoSomething(true);
                }
            }            
        }

        private void addDateTimeNow()
        {
            datetimeNow = datetimeNow.AddSeconds(60);
            if (datetimeNow >= datetimeLimitTaiwan)
            {
                disableGift();
            }
        }

        private string                  strSnSaveKey = "SN_20181031";
        private string                  strItemSaveKey = "Item_20181031";
        private string                  strSN = string.Empty;
        private string                  strItem = string.Empty;
        private bool                    bGetSnSuccessfully = false;

        private ActiveService           activeService = new ActiveService();

        private WaitForSeconds          waitGetSnTimeRetry = new WaitForSeconds(5f);

        private IEnumerator waitUntilGetSnData()
        {
            while (!bGetSnSuccessfully)
            {
                // A code other than 100 raises eventGift(false) on every attempt while the retries
                // continue.
                activeService.getSnData((ActiveModel.Response res) => {
                    if (res.code == 100)
                    {
                        onSnData(res.data);
                    }
                    else
                    {
                        eventGift.DoSomething(false);
                    }
                });

                yield return waitGetSnTimeRetry;
            }
        }

        private void onSnData(ActiveModel.ActiveData i_snData)
        {
            if (i_snData == null)
                return;
            if (bGetSnSuccessfully)
                return;

            bGetSnSuccessfully = true;
            strSN = i_snData.sn;
            strItem = i_snData.item;

            // The saved values let the next run's onTimeData skip ActiveService.
            PlayerPrefsStorage.SaveData<string>(strSnSaveKey, strSN);
            PlayerPrefsStorage.SaveData<string>(strItemSaveKey, strItem);

            eventGiftSNandItem.DoSomething(new string[] { strSN, strItem });
            eventGift.DoSomething(true);
        }

        private WaitForSeconds waitGetTimeRetry = new WaitForSeconds(5f);

        /// <summary>
        /// Used both when the first server time is already past the limit and by the minute clock.
        /// </summary>
        private void disableGift()
        {
            eventGift.DoSomething(false);
        }
    }
}
